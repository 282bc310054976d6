// Stand-in for the game server: the guild war as the guild hall's war building shows it. The
// stronghold war is closed (the client waits for the finals); the finals are the four guilds of
// this server ranked first (level, then donations): the semifinals 1 against 4 and 2 against 3
// run on the first day of their fights, each guild's members on its battlefield with the points they won in
// fights against the other guild's members (each fight kept with its replay, listed on both points) and on
// the final's boss levels; from the next day the semifinals' winners fight the final and their losers the
// third place. During the
// sign-up hours (settings) the guilds of enough members sign up instead, paired in the eighth finals, whose
// battlefields and fights are then on.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The war final's fight begun and not yet committed (0: none) and its defender. </summary>
        public long finalFightId;
        public long finalDefender;
        /// <summary> The war final boss level begun and not yet committed (GuildFinalLevelType; 0: none). </summary>
        public int finalPveType;
    }

    /// <summary> A war final fight: the day and match it was fought in, both sides and their guilds, when, and the points the attacker won. </summary>
    public class GuildFinalFight
    {
        public long id;
        public DateTime day;
        public int matchType;
        public long attacker;
        public long defender;
        public long attackerGuild;
        public long defenderGuild;
        public bool won;
        public long time;
        public int points;
        /// <summary> The fight as the attacker's client reported it, for its replay. </summary>
        public core.FightReviewInfo.data review;
    }

    /// <summary> A war final boss fight (GuildFinalLevelType): the match it was fought in, the player and his guild, the monsters killed and the score. </summary>
    public class GuildFinalPve
    {
        public int matchType;
        public int type;
        public long player;
        public long guild;
        public int kills;
        public int score;
    }

    public partial class GameServerStub
    {
        public static readonly List<GuildFinalFight> finalFights = new List<GuildFinalFight>();
        private static readonly List<GuildFinalPve> finalPves = new List<GuildFinalPve>();

        private void RegisterGuildWar()
        {
            On("GuildWar_QueryGuildWarInfo", OnGuildWarQueryGuildWarInfo);
            On("GuildFinals_QueryMatchInfo", (c, p) => c.Reply(p, FinalMatchInfo(c.player)));
            On("GuildFinals_BattlefieldInfo", OnGuildFinalsBattlefieldInfo);
            On("GuildFinals_ChallengeInfo", OnGuildFinalsChallengeInfo);
            On("GuildFinals_BeginPVPFight", OnGuildFinalsBeginPVPFight);
            On("GuildFinals_CommitPVPFight", OnGuildFinalsCommitPVPFight);
            On("GuildFinals_PointFightRecords", OnGuildFinalsPointFightRecords);
            On("GuildWar_GuildRankList", OnGuildWarGuildRankList);
            On("GuildWar_SingleRankList", OnGuildWarSingleRankList);
            On("GuildFinals_PointFightDetail", OnGuildFinalsPointFightDetail);
            On("GuildFinals_BeginPVEFight", OnGuildFinalsBeginPVEFight);
            On("GuildFinals_CommitPVEFight", OnGuildFinalsCommitPVEFight);
        }

        /// <summary> The match a guild fights in (GuildMatchType: an eighth final during the sign-up, else a semifinal, after their day the final or third place), and the other guild of it; 0 and null for none. </summary>
        private int FinalMatch(long guildSid, out Guild other)
        {
            foreach (int type in FinalSignUpLeft() > 0 ? Enumerable.Range((int)GuildMatchType.EighthFinal1, 8)
                : FinalsOn() ? new[] { (int)GuildMatchType.FinalsMatch, (int)GuildMatchType.ThirdMatch } : new[] { (int)GuildMatchType.Semifinals14, (int)GuildMatchType.Semifinals23 })
            {
                List<Guild> pair = MatchGuilds(type);
                if (pair.Any(g => g.sid == guildSid))
                {
                    other = pair.First(g => g.sid != guildSid);
                    return type;
                }
            }
            other = null;
            return 0;
        }

        /// <summary> A match's fights: a semifinal's, the final's and the third place's of every day they are fought on, an eighth final's of today. </summary>
        private static IEnumerable<GuildFinalFight> MatchFights(int matchType)
        {
            return finalFights.Where(f => f.matchType == matchType && (f.day == DateTime.Today || matchType <= (int)GuildMatchType.ThirdMatch));
        }

        /// <summary> Today's fights of a match. </summary>
        private static IEnumerable<GuildFinalFight> FinalFights(int matchType)
        {
            return MatchFights(matchType).Where(f => f.day == DateTime.Today);
        }

        /// <summary> The points a player won in a match: his fights' and his boss fights' scores. </summary>
        private static int MatchPoints(int matchType, long playerId)
        {
            return MatchFights(matchType).Where(f => f.attacker == playerId).Sum(f => f.points)
                + finalPves.Where(f => f.matchType == matchType && f.player == playerId).Sum(f => f.score);
        }

        /// <summary> The finals are on from the day after the semifinals' first fight. </summary>
        private static bool FinalsOn()
        {
            return finalFights.Any(f => f.matchType <= (int)GuildMatchType.Semifinals23 && f.day < DateTime.Today);
        }

        /// <summary> A match's winner: the guild whose members won more points in it (the first of the pair on a tie); and the other. </summary>
        private Guild MatchWinner(int matchType, bool winner)
        {
            List<Guild> pair = MatchGuilds(matchType);
            if (pair.Count < 2)
            {
                return null;
            }
            int[] points = pair.Select(g => g.members.Keys.Sum(id => MatchPoints(matchType, id))).ToArray();
            return pair[(points[1] > points[0]) == winner ? 1 : 0];
        }

        /// <summary>
        /// The war's state (0a/10): the stronghold war is closed; the finals' match info follows
        /// (0a/50), which the war building opens its window from.
        /// </summary>
        private void OnGuildWarQueryGuildWarInfo(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, new c2g.S_GuildWar_QueryGuildWarInfo.data { state = (int)GuildWarState.Close });
            conn.Send(0x0a, 0x50, FinalMatchInfo(conn.player));
        }

        /// <summary> The guilds in the finals: the first four of this server's guild ranking. </summary>
        private static List<Guild> FinalGuilds()
        {
            return RankedGuilds().Take(4).ToList();
        }

        /// <summary> Seconds the final's sign-up (settings guildFinalSignUpBegin, guildFinalSignUpMinutes) runs on today; 0: not now. </summary>
        private int FinalSignUpLeft()
        {
            double left = settings.guildFinalSignUpBegin + settings.guildFinalSignUpMinutes - (DateTime.Now - DateTime.Today).TotalMinutes;
            return left > 0 && left <= settings.guildFinalSignUpMinutes ? (int)Math.Ceiling(left * 60) : 0;
        }

        /// <summary> The guilds signed up for the final: this server's of settings.guildFinalMembers members or more, in ranking order, sixteen at most. </summary>
        private List<Guild> SignedUpGuilds()
        {
            return RankedGuilds().Where(g => g.members.Count >= settings.guildFinalMembers).Take(16).ToList();
        }

        /// <summary> A match's two guilds: during the sign-up an eighth final's (the signed-up guilds in pairs), else a semifinal's; none for another. </summary>
        private List<Guild> MatchGuilds(int type)
        {
            int eighth = type - (int)GuildMatchType.EighthFinal1;
            if (FinalSignUpLeft() > 0)
            {
                List<Guild> pair = eighth >= 0 && eighth < 8 ? SignedUpGuilds().Skip(2 * eighth).Take(2).ToList() : new List<Guild>();
                return pair.Count == 2 ? pair : new List<Guild>();
            }
            List<Guild> guilds = FinalGuilds();
            if ((type == (int)GuildMatchType.FinalsMatch || type == (int)GuildMatchType.ThirdMatch) && guilds.Count == 4 && FinalsOn())
            {
                bool winners = type == (int)GuildMatchType.FinalsMatch;
                return new List<Guild> { MatchWinner((int)GuildMatchType.Semifinals14, winners), MatchWinner((int)GuildMatchType.Semifinals23, winners) };
            }
            int[] sides = type == (int)GuildMatchType.Semifinals14 ? new[] { 0, 3 } : type == (int)GuildMatchType.Semifinals23 ? new[] { 1, 2 } : new int[0];
            return guilds.Count < 4 ? new List<Guild>() : sides.Select(i => guilds[i]).ToList();
        }

        /// <summary>
        /// The finals (0a/50): during the sign-up hours the guilds of enough members are signed up (Sign), paired in the eighth
        /// finals, until the sign-up ends (a player's guild not among them has too few members: NotEnoughGuild);
        /// else with four guilds the semifinals are on (1 against 4, 2 against 3; the final and third place wait for their
        /// winners), and after their day the final and third place; with fewer, too few guilds.
        /// </summary>
        private c2g.S_GuildFinals_QueryMatchInfo.data FinalMatchInfo(Player p)
        {
            int signUp = FinalSignUpLeft();
            List<Guild> guilds = signUp > 0 ? SignedUpGuilds() : FinalGuilds();
            core.GWFinalMatchInfo.data info = new core.GWFinalMatchInfo.data
            {
                state = (int)(signUp > 0 ? (guilds.Any(g => p != null && g.sid == p.guildSid) ? GuildFinalState.Sign : GuildFinalState.NotEnoughGuild)
                    : guilds.Count < 4 ? GuildFinalState.NotEnough : FinalsOn() ? GuildFinalState.Finals : GuildFinalState.Semifinals),
                remainTime = signUp > 0 ? signUp : (int)SecondsToMidnight(),
                semifinal14 = new core.GWFinalMatchInfo.matchTeam(),
                semifinal23 = new core.GWFinalMatchInfo.matchTeam(),
                finalMatch = new core.GWFinalMatchInfo.matchTeam(),
                thirdMatch = new core.GWFinalMatchInfo.matchTeam(),
            };
            if (signUp > 0)
            {
                core.GWFinalMatchInfo.matchTeam[] eighths = Enumerable.Range(0, 8).Select(i => new core.GWFinalMatchInfo.matchTeam
                {
                    attackGuild = 2 * i < guilds.Count ? guilds[2 * i].sid : 0,
                    defendGuild = 2 * i + 1 < guilds.Count ? guilds[2 * i + 1].sid : 0,
                }).ToArray();
                info.eighthFinal1 = eighths[0];
                info.eighthFinal2 = eighths[1];
                info.eighthFinal3 = eighths[2];
                info.eighthFinal4 = eighths[3];
                info.eighthFinal5 = eighths[4];
                info.eighthFinal6 = eighths[5];
                info.eighthFinal7 = eighths[6];
                info.eighthFinal8 = eighths[7];
            }
            else if (guilds.Count == 4)
            {
                info.semifinal14 = new core.GWFinalMatchInfo.matchTeam { attackGuild = guilds[0].sid, defendGuild = guilds[3].sid };
                info.semifinal23 = new core.GWFinalMatchInfo.matchTeam { attackGuild = guilds[1].sid, defendGuild = guilds[2].sid };
                if (FinalsOn())
                {
                    info.semifinal14.winner = MatchWinner((int)GuildMatchType.Semifinals14, true).sid;
                    info.semifinal23.winner = MatchWinner((int)GuildMatchType.Semifinals23, true).sid;
                    info.finalMatch = new core.GWFinalMatchInfo.matchTeam { attackGuild = info.semifinal14.winner, defendGuild = info.semifinal23.winner };
                    info.thirdMatch = new core.GWFinalMatchInfo.matchTeam { attackGuild = MatchWinner((int)GuildMatchType.Semifinals14, false).sid, defendGuild = MatchWinner((int)GuildMatchType.Semifinals23, false).sid };
                }
            }
            info.guildList.AddRange(guilds.Select((g, i) => new core.GWFinalMatchInfo.guildInfo
            {
                sid = g.sid,
                serverId = settings.serverId,
                name = g.name,
                masterName = MasterName(g),
                icon = g.icon,
                level = GuildLevel(g),
                rank = i + 1,
                score = g.donate,
            }));
            return new c2g.S_GuildFinals_QueryMatchInfo.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, finalMatchInfo = info };
        }

        /// <summary>
        /// A match's battlefield (0a/51): each of its two guilds with its members, ranked by the
        /// points they won in the match, the fights its members won today and the monsters they killed on the boss levels.
        /// </summary>
        private void OnGuildFinalsBattlefieldInfo(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_GuildFinals_BattlefieldInfo.data>().type;
            List<Guild> sides = MatchGuilds(type);
            c2g.S_GuildFinals_BattlefieldInfo.data reply = new c2g.S_GuildFinals_BattlefieldInfo.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, matchType = type };
            if (sides.Count == 0)
            {
                reply.res = core.ProtoEnum.GeneralErrorResult.kNotActive;
                conn.Reply(packet, reply);
                return;
            }
            foreach (Guild g in sides)
            {
                core.GWBattlefieldInfo.data field = new core.GWBattlefieldInfo.data
                {
                    guildID = g.sid,
                    pvpCount = FinalFights(type).Count(f => f.attackerGuild == g.sid && f.won),
                    multiTrialCount = finalPves.Where(f => f.matchType == type && f.guild == g.sid && f.type == (int)GuildFinalLevelType.Multi).Sum(f => f.kills),
                    singleTrialCount = finalPves.Where(f => f.matchType == type && f.guild == g.sid && f.type == (int)GuildFinalLevelType.Single).Sum(f => f.kills),
                };
                field.memberList.AddRange(WarPointsRanked(Players(g.members.Keys), p => MatchPoints(type, p.id)));
                reply.guildBattleList.Add(field);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Players by the points they won, then the older role, as the arena lists show them, the points as score. </summary>
        private static IEnumerable<core.ArenaPlayerInfo.data> WarPointsRanked(IEnumerable<Player> players, Func<Player, int> points)
        {
            return players.Select(p => new { p, points = points(p) })
                .OrderByDescending(x => x.points).ThenBy(x => x.p.id)
                .Select((x, i) => { core.ArenaPlayerInfo.data row = ArenaPlayer(x.p, i + 1); row.score = x.points; return row; });
        }

        /// <summary> The war's guild ranking (0a/33): the guilds of the finals in order, as 0a/50 lists them. </summary>
        private void OnGuildWarGuildRankList(Connection conn, NetworkPacket packet)
        {
            c2g.S_GuildWar_GuildRankList.data reply = new c2g.S_GuildWar_GuildRankList.data();
            reply.guildList.AddRange(FinalMatchInfo(conn.player).finalMatchInfo.guildList);
            reply.myRank = reply.guildList.FindIndex(g => conn.player != null && g.sid == conn.player.guildSid) + 1;
            conn.Reply(packet, reply);
        }

        /// <summary> The war's player ranking (0a/34): this server's guild members by the points their final fights won. </summary>
        private void OnGuildWarSingleRankList(Connection conn, NetworkPacket packet)
        {
            c2g.S_GuildWar_SingleRankList.data reply = new c2g.S_GuildWar_SingleRankList.data();
            if (conn.player != null)
            {
                reply.playerList.AddRange(WarPointsRanked(ServerPlayers(conn.player).Where(x => x.guildSid != 0), x => finalFights.Where(f => f.attacker == x.id).Sum(f => f.points)));
                reply.myRank = reply.playerList.FindIndex(x => x.cid == conn.player.id) + 1;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// The player's challenges (0a/52): the fights he won today in his guild's match; no cooldowns. The arena team he
        /// fights them with (03/08), which the client has not asked for, goes before.
        /// </summary>
        private void OnGuildFinalsChallengeInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Guild other;
            int match = FinalMatch(p.guildSid, out other);
            conn.Send(0x03, 0x08, GetCardTeam(p, (int)TeamType.Arena));
            conn.Reply(packet, new c2g.S_GuildFinals_ChallengeInfo.data
            {
                res = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                winTimes = FinalFights(match).Count(f => f.attacker == p.id && f.won),
            });
        }

        /// <summary>
        /// A fight (0a/55) against a member of the other guild of the player's semifinal, while he has won fewer than
        /// RefGeneral GuildFinalPVPChallengeTime today: a fight id, which its result (0a/56) names. The client fetches the
        /// defender's arena team itself.
        /// </summary>
        private void OnGuildFinalsBeginPVPFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildFinals_BeginPVPFight.data req = packet.GetPacketData<c2g.C_GuildFinals_BeginPVPFight.data>();
            Player p = conn.player;
            Guild other;
            int match = FinalMatch(p.guildSid, out other);
            if (other == null || other.sid != req.guildId || !other.members.ContainsKey(req.playerId)
                || FinalFights(match).Count(f => f.attacker == p.id && f.won) >= (int)General("GuildFinalPVPChallengeTime", 5))
            {
                conn.Reply(packet, new c2g.S_GuildFinals_BeginPVPFight.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.finalFightId = nextFightId++;
            p.finalDefender = req.playerId;
            conn.Reply(packet, new c2g.S_GuildFinals_BeginPVPFight.data
            {
                res = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                fightID = p.finalFightId,
                serverId = settings.serverId,
                playerId = req.playerId,
            });
        }

        /// <summary>
        /// The fight's result (0a/56) is kept in the match: a win earns the attacker settings.guildFinalWinPoints points;
        /// the reply names his points before and after.
        /// </summary>
        private void OnGuildFinalsCommitPVPFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildFinals_CommitPVPFight.data req = packet.GetPacketData<c2g.C_GuildFinals_CommitPVPFight.data>();
            Player p = conn.player;
            Guild other;
            int match = FinalMatch(p.guildSid, out other);
            if (req.fightID == 0 || req.fightID != p.finalFightId || other == null)
            {
                conn.Reply(packet, new c2g.S_GuildFinals_CommitPVPFight.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            int before = MatchPoints(match, p.id);
            bool won = req.result == core.ProtoEnum.FightResult.WIN;
            finalFights.Add(new GuildFinalFight
            {
                id = p.finalFightId,
                day = DateTime.Today,
                matchType = match,
                attacker = p.id,
                defender = p.finalDefender,
                attackerGuild = p.guildSid,
                defenderGuild = other.sid,
                won = won,
                time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                points = won ? settings.guildFinalWinPoints : 0,
                review = req.fightReview,
            });
            p.finalFightId = 0;
            conn.Reply(packet, new c2g.S_GuildFinals_CommitPVPFight.data
            {
                ret = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                result = won ? 1 : 0,
                killCount = req.killCount,
                preScore = before,
                nowScore = before + (won ? settings.guildFinalWinPoints : 0),
            });
        }

        /// <summary> A point's fight records (0a/5a): the fights of the match its guild's members fought, the attacker first (result 0: he won). </summary>
        private void OnGuildFinalsPointFightRecords(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildFinals_PointFightRecords.data req = packet.GetPacketData<c2g.C_GuildFinals_PointFightRecords.data>();
            c2g.S_GuildFinals_PointFightRecords.data reply = new c2g.S_GuildFinals_PointFightRecords.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS };
            foreach (GuildFinalFight f in MatchFights(req.type).Where(x => x.attackerGuild == req.guildId || x.defenderGuild == req.guildId))
            {
                reply.fightDetail.Add(new core.SimpleFightReview.data
                {
                    saveTime = f.time,
                    fightId = f.id,
                    result = (core.ProtoEnum.FightResult)(f.won ? 0 : 1),
                    sideInfo = ArenaPlayer(Store.players[f.attacker], 0),
                    ourInfo = ArenaPlayer(Store.players[f.defender], 0),
                });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A war final fight's replay (0a/5b): the review its attacker's client reported with its result. </summary>
        private void OnGuildFinalsPointFightDetail(Connection conn, NetworkPacket packet)
        {
            long id = packet.GetPacketData<c2g.C_GuildFinals_PointFightDetail.data>().fightID;
            GuildFinalFight fight = finalFights.FirstOrDefault(f => f.id == id && f.review != null);
            conn.Reply(packet, new c2g.S_GuildFinals_PointFightDetail.data
            {
                result = fight == null ? core.ProtoEnum.GeneralErrorResult.kNotActive : core.ProtoEnum.GeneralErrorResult.SUCCESS,
                fightReview = fight == null ? null : fight.review,
            });
        }

        /// <summary>
        /// A boss level of the final (0a/57, GuildFinalLevelType: the level RefGeneral GuildFinalMultiLevelID or
        /// GuildFinalSingleLevelID names), for a member of a guild in a match.
        /// </summary>
        private void OnGuildFinalsBeginPVEFight(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_GuildFinals_BeginPVEFight.data>().type;
            Player p = conn.player;
            Guild other;
            FinalMatch(p.guildSid, out other);
            bool open = (type == (int)GuildFinalLevelType.Multi || type == (int)GuildFinalLevelType.Single) && other != null;
            p.finalPveType = open ? type : 0;
            conn.Reply(packet, new c2g.S_GuildFinals_BeginPVEFight.data { res = open ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, type = type });
        }

        /// <summary> The boss level's result (0a/58): its kills and score are kept in the player's match; the reply names his points before and after. </summary>
        private void OnGuildFinalsCommitPVEFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_GuildFinals_CommitPVEFight.data req = packet.GetPacketData<c2g.C_GuildFinals_CommitPVEFight.data>();
            Player p = conn.player;
            Guild other;
            int match = FinalMatch(p.guildSid, out other);
            if (p.finalPveType == 0 || p.finalPveType != req.guildFinalType || other == null)
            {
                conn.Reply(packet, new c2g.S_GuildFinals_CommitPVEFight.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            int before = MatchPoints(match, p.id);
            finalPves.Add(new GuildFinalPve { matchType = match, type = req.guildFinalType, player = p.id, guild = p.guildSid, kills = req.killCount, score = req.score });
            p.finalPveType = 0;
            conn.Reply(packet, new c2g.S_GuildFinals_CommitPVEFight.data
            {
                ret = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                killCount = req.killCount,
                preScore = before,
                nowScore = before + req.score,
            });
        }
    }
}
