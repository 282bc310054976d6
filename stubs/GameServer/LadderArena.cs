// Stand-in for the game server: the team (ladder) arena's teams, fights, log and ranking (0b/a1-c2). A
// fight is three rounds, one ladder team against the rival's team of the same number; two rounds won or
// lost decide it, or a round that a side has no team for (a bye), on the rounds won. Each week offers three
// free cards (RefCard rows in turn, the picker's three slots), of which
// the player picks RefGeneral LadderArenaFreeCount (0b/a6), usable in ladder teams; a ladder team never saved
// holds one of the player's cards or picked free cards.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public class LadderFight
    {
        public long id;
        public long attacker;
        public long defender;
        public int type;
        public List<int> rounds = new List<int>();
        /// <summary> Each round's fight review as the attacker's client committed it, for the log's replays. </summary>
        public List<core.FightReviewInfo.data> reviews = new List<core.FightReviewInfo.data>();
        public int saveTime;
    }

    public partial class Player
    {
        /// <summary> The ladder arena: the three teams (null until saved), grade progress (10000 a grade), wins, fights (win rates in 1/10000). </summary>
        public List<Team> ladderTeams;
        public int ladderProgress;
        public int ladderWins;
        public int ladderFights;
        public LadderFight ladderFight;
        /// <summary> The ladder's free cards picked (card ids) and the week (from the server's start) they were picked in. </summary>
        public List<int> ladderFreePicks = new List<int>();
        public int ladderFreeWeek;
    }

    public partial class GameServerStub
    {
        // A ranked fight's change of score and grade progress, won or lost.
        private const int LadderWinScore = 20;
        private const int LadderLoseScore = 10;
        private const int LadderWinProgress = 5000;
        private const int LadderLoseProgress = 2500;

        private static readonly List<LadderFight> ladderLog = new List<LadderFight>();

        private void RegisterLadderArena()
        {
            On("LadderArena_SaveTeamList", OnLadderSaveTeamList);
            On("LadderArena_BeginSearch", OnLadderBeginSearch);
            On("LadderArena_BeginFight", OnLadderBeginFight);
            On("LadderArena_CommitRoundResult", OnLadderCommitRoundResult);
            On("LadderArena_GiveUp", OnLadderGiveUp);
            On("LadderArena_FightRecordList", OnLadderFightRecordList);
            On("LadderArena_QueryFightRecordDetail", OnLadderFightRecordDetail);
            On("LadderArena_RankList", OnLadderRankList);
            On("LadderArena_OtherTeamList", OnLadderOtherTeamList);
            On("LadderArena_SelectFreeCard", OnLadderSelectFreeCard);
        }

        /// <summary> The week since the server's start. </summary>
        private static int LadderWeek()
        {
            return (int)((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Program.OpenTime) / (7 * 86400L));
        }

        /// <summary> The free cards the player picked this week (picks of an earlier week are dropped). </summary>
        private static List<Card> LadderFreeCards(Player p)
        {
            if (p.ladderFreeWeek != LadderWeek())
            {
                p.ladderFreeWeek = LadderWeek();
                p.ladderFreePicks.Clear();
            }
            return LadderOffer().Where(c => p.ladderFreePicks.Contains(c.cardId)).ToList();
        }

        /// <summary> The picked free cards and, while fewer than LadderArenaFreeCount are picked, the others offered. </summary>
        private static c2g.S_LadderArena_FreeCard.data LadderFreeCardInfo(Player p)
        {
            c2g.S_LadderArena_FreeCard.data reply = new c2g.S_LadderArena_FreeCard.data { ret = core.ProtoEnum.GeneralErrorResult.SUCCESS };
            List<Card> picked = LadderFreeCards(p);
            reply.selectFreeCard.AddRange(picked.Select(c => CardInfo(p, c)));
            if (picked.Count < General("LadderArenaFreeCount", 0))
            {
                reply.nextFreeCard.AddRange(LadderOffer().Where(c => !p.ladderFreePicks.Contains(c.cardId)).Select(c => CardInfo(p, c)));
            }
            return reply;
        }

        /// <summary> A free card picked (its sid) from the week's offer, while fewer than LadderArenaFreeCount are; the teams are pushed again (0b/b0). </summary>
        private void OnLadderSelectFreeCard(Connection conn, NetworkPacket packet)
        {
            int sid = packet.GetPacketData<c2g.C_LadderArena_SelectFreeCard.data>().sid;
            Player p = conn.player;
            c2g.S_LadderArena_FreeCard.data reply = LadderFreeCardInfo(p);
            if (!reply.nextFreeCard.Any(c => c.sId == sid))
            {
                conn.Reply(packet, new c2g.S_LadderArena_FreeCard.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.ladderFreePicks.Add(-sid);
            conn.Reply(packet, LadderFreeCardInfo(p));
            conn.Send(0x0b, 0xb0, LadderTeamList(p));
        }

        /// <summary> This week's offer: three rows of RefCard, the week's turn; sids are the negated card ids. </summary>
        private static List<Card> LadderOffer()
        {
            List<Dictionary<string, string>> rows = Tables.Rows("RefCard");
            int count = Math.Min(rows.Count, 3);
            int week = LadderWeek();
            List<Card> cards = new List<Card>();
            for (int i = 0; i < count; i++)
            {
                Dictionary<string, string> row = rows[(week * count + i) % rows.Count];
                int id = Tables.Int(row, "ID", 0);
                cards.Add(new Card { sid = -id, cardId = id, level = Tables.Int(row, "CardLevel", 1), starLevel = Tables.Int(row, "StarLevel", 1) });
            }
            return cards;
        }

        /// <summary> The ladder teams: as saved, else one card each, the normal team's first, then the free cards (no other card of the player's). </summary>
        private static List<Team> LadderTeams(Player p)
        {
            if (p.ladderTeams != null)
            {
                return p.ladderTeams;
            }
            Team normal = StoredTeam(p, 0);
            List<long> sids = normal.battle.Where(s => s != 0).Take(1).Concat(LadderFreeCards(p).Select(c => c.sid)).Distinct().ToList();
            List<Team> teams = new List<Team>();
            for (int i = 0; i < 3; i++)
            {
                Team team = new Team();
                if (i < sids.Count)
                {
                    team.battle.Add(sids[i]);
                }
                teams.Add(team);
            }
            return teams;
        }

        /// <summary> The ladder's season (from 1): seasons of settings.ladderSeasonDays (its length, in seconds) follow each other from settings.ladderSeasonBegin. </summary>
        private int LadderSeason(out long begin, out long length)
        {
            length = Math.Max(1, settings.ladderSeasonDays) * 86400L;
            return (int)Season(settings.ladderSeasonBegin, length, out begin);
        }

        /// <summary> The ladder's standings kept as its last season ended. </summary>
        private List<core.LadderPlayerInfo.data> LadderLastSeason(Player p)
        {
            long begin, length;
            return LastSeason("ladder" + p.serverId, LadderSeason(out begin, out length), () => LadderRanked(p).Select(LadderPlayer).ToList());
        }

        private static List<Player> LadderRanked(Player p)
        {
            return ServerPlayers(p).OrderByDescending(x => x.ladderScore).ThenBy(x => x.id).ToList();
        }

        private static core.LadderPlayerInfo.data LadderPlayer(Player o)
        {
            return new core.LadderPlayerInfo.data
            {
                cid = o.id,
                serverId = o.serverId,
                name = o.name,
                guildName = GuildName(o),
                icon = o.iconId,
                borderId = o.borderId,
                teamLevel = o.teamLevel,
                vipLevel = o.vipLevel,
                ranking = LadderRanked(o).IndexOf(o) + 1,
                score = o.ladderScore,
                totalWin = o.ladderWins,
                winRate = o.ladderFights == 0 ? 0 : o.ladderWins * 10000 / o.ladderFights,
                gradeProgress = o.ladderProgress,
            };
        }

        /// <summary> The ladder teams (0b/b0), which the client never asks for: pushed after the ladder info. </summary>
        private static c2g.S_LadderArena_TeamList.data LadderTeamList(Player p)
        {
            c2g.S_LadderArena_TeamList.data reply = new c2g.S_LadderArena_TeamList.data { ret = core.ProtoEnum.GeneralErrorResult.SUCCESS };
            foreach (Team team in LadderTeams(p))
            {
                core.LadderTeam.data t = new core.LadderTeam.data();
                t.battle.AddRange(team.battle);
                t.reserve.AddRange(team.reserve);
                reply.teamList.Add(t);
            }
            return reply;
        }

        /// <summary> Saves three teams of the player's cards and free cards, none in two teams; else the stored teams are answered. </summary>
        private void OnLadderSaveTeamList(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_SaveTeamList.data req = packet.GetPacketData<c2g.C_LadderArena_SaveTeamList.data>();
            Player p = conn.player;
            List<long> owned = p.cards.Select(c => c.sid).Concat(LadderFreeCards(p).Select(c => c.sid)).ToList();
            List<long> used = req.teamList.SelectMany(t => t.battle.Concat(t.reserve)).Where(s => s != 0).ToList();
            if (req.teamList.Count == 3 && used.All(owned.Contains) && used.Distinct().Count() == used.Count)
            {
                p.ladderTeams = req.teamList.Select(t => new Team { battle = t.battle.ToList(), reserve = t.reserve.ToList() }).ToList();
            }
            conn.Reply(packet, LadderTeamList(p));
        }

        /// <summary> A player's three teams as a fight reads them: the teams' sids in turn and those cards. </summary>
        private static c2g.S_LadderArena_BeginSearch.teamDetail LadderTeamDetail(Player o)
        {
            c2g.S_LadderArena_BeginSearch.teamDetail detail = new c2g.S_LadderArena_BeginSearch.teamDetail { guardianInfo = BattleGuardian(o), guildPVPLv = GuildPvpLevel(o) };
            List<Card> cards = o.cards.Concat(LadderFreeCards(o)).ToList();
            foreach (Team team in LadderTeams(o))
            {
                detail.teamList.Add(team.battle.Count > 0 ? team.battle[0] : 0);
            }
            detail.cardList.AddRange(cards.Where(c => detail.teamList.Contains(c.sid)).Select(c => CardInfo(o, c)));
            detail.equipList.AddRange(WornEquips(o, detail.teamList));
            return detail;
        }

        /// <summary> The rival: another player of this server, nearest in ladder score, the latest to join first; the fight waits for its start (0b/b6). </summary>
        private void OnLadderBeginSearch(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_BeginSearch.data req = packet.GetPacketData<c2g.C_LadderArena_BeginSearch.data>();
            Player p = conn.player;
            Player rival = ServerPlayers(p).Where(x => x != p).OrderBy(x => Math.Abs(x.ladderScore - p.ladderScore)).ThenByDescending(x => x.id).FirstOrDefault();
            if (rival == null)
            {
                conn.Reply(packet, new c2g.S_LadderArena_BeginSearch.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.ladderFight = new LadderFight { id = nextFightId++, attacker = p.id, defender = rival.id, type = req.type };
            conn.Reply(packet, new c2g.S_LadderArena_BeginSearch.data
            {
                ret = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                fightID = p.ladderFight.id,
                opponentInfo = LadderPlayer(rival),
                fightInfo = LadderTeamDetail(rival),
            });
        }

        private void OnLadderBeginFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_BeginFight.data req = packet.GetPacketData<c2g.C_LadderArena_BeginFight.data>();
            LadderFight fight = conn.player.ladderFight;
            bool ok = fight != null && fight.id == req.fightID;
            conn.Reply(packet, new c2g.S_LadderArena_BeginFight.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, fightID = req.fightID });
        }

        /// <summary>
        /// A round's result: undecided (0) until two rounds are won (1) or lost (2), or a bye ends it. A ranked fight
        /// (type 2) then moves the ladder score and grade progress; the fight goes into the log, the new standing is pushed (0b/a1).
        /// </summary>
        private void OnLadderCommitRoundResult(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_CommitRoundResult.data req = packet.GetPacketData<c2g.C_LadderArena_CommitRoundResult.data>();
            LadderFight fight = conn.player.ladderFight;
            if (fight == null || fight.id != req.fightID || req.fightRound != fight.rounds.Count + 1)
            {
                conn.Reply(packet, new c2g.S_LadderArena_CommitRoundResult.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            fight.rounds.Add(req.result == core.ProtoEnum.FightResult.WIN ? 1 : 2);
            fight.reviews.Add(req.fightReview);
            int won = fight.rounds.Count(r => r == 1);
            int lost = fight.rounds.Count - won;
            // The client fights the next round while the fight is undecided; a round that a side has no team for is
            // not fought but a bye (0, as the log shows it), which ends the fight: won on more rounds won, else lost.
            bool bye = won < 2 && lost < 2 && new[] { fight.attacker, fight.defender }.Any(id => LadderTeams(Store.players[id])[fight.rounds.Count].battle.FirstOrDefault() == 0);
            if (bye)
            {
                fight.rounds.Add(0);
            }
            conn.Reply(packet, EndLadderFight(conn, won >= 2 || bye && won > lost ? 1 : lost >= 2 || bye ? 2 : 0));
        }

        /// <summary> Giving up loses the fight. </summary>
        private void OnLadderGiveUp(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_GiveUp.data req = packet.GetPacketData<c2g.C_LadderArena_GiveUp.data>();
            LadderFight fight = conn.player.ladderFight;
            if (fight == null || fight.id != req.fightID)
            {
                conn.Reply(packet, new c2g.S_LadderArena_GiveUp.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            c2g.S_LadderArena_CommitRoundResult.data end = EndLadderFight(conn, 2);
            conn.Reply(packet, new c2g.S_LadderArena_GiveUp.data
            {
                ret = end.ret, fightResult = end.fightResult, rankBefore = end.rankBefore, rankNow = end.rankNow, scoreBefore = end.scoreBefore, scoreNow = end.scoreNow,
                progressBefore = end.progressBefore, progressNow = end.progressNow, seasonWin = end.seasonWin, winRate = end.winRate,
            });
        }

        /// <summary> The fight's standing before and after; a decided fight (1 won, 2 lost) is scored and logged. </summary>
        private c2g.S_LadderArena_CommitRoundResult.data EndLadderFight(Connection conn, int result)
        {
            Player p = conn.player;
            c2g.S_LadderArena_CommitRoundResult.data reply = new c2g.S_LadderArena_CommitRoundResult.data
            {
                ret = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                fightResult = result,
                rankBefore = LadderRanked(p).IndexOf(p) + 1,
                scoreBefore = p.ladderScore,
                progressBefore = p.ladderProgress,
            };
            if (result != 0)
            {
                LadderFight fight = p.ladderFight;
                p.ladderFight = null;
                fight.saveTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                ladderLog.Add(fight);
                if (fight.type == 2)
                {
                    LadderLastSeason(p);
                    p.ladderFights++;
                    p.ladderWins += result == 1 ? 1 : 0;
                    p.ladderScore = Math.Max(0, p.ladderScore + (result == 1 ? LadderWinScore : -LadderLoseScore));
                    p.ladderProgress = Math.Max(0, p.ladderProgress + (result == 1 ? LadderWinProgress : -LadderLoseProgress));
                }
                conn.Send(0x0b, 0xa1, new c2g.S_LadderArena_UpdatePlayerInfo.data { ladderInfo = LadderPlayer(p) });
            }
            reply.rankNow = LadderRanked(p).IndexOf(p) + 1;
            reply.scoreNow = p.ladderScore;
            reply.progressNow = p.ladderProgress;
            reply.seasonWin = p.ladderWins;
            reply.winRate = p.ladderFights == 0 ? 0 : p.ladderWins * 10000 / p.ladderFights;
            return reply;
        }

        /// <summary> The player's fights, as attacker or defender, with each round's result. </summary>
        private void OnLadderFightRecordList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_LadderArena_FightRecordList.data reply = new c2g.S_LadderArena_FightRecordList.data();
            foreach (LadderFight fight in ladderLog.Where(f => f.attacker == p.id || f.defender == p.id))
            {
                core.LadderFightRecordInfo.data record = new core.LadderFightRecordInfo.data
                {
                    fightId = fight.id,
                    attacker = LadderPlayer(Store.players[fight.attacker]),
                    defender = LadderPlayer(Store.players[fight.defender]),
                    roundAmount = fight.rounds.Count,
                    saveTime = fight.saveTime,
                };
                record.roundResult.AddRange(fight.rounds);
                reply.recordList.Add(record);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A logged fight's round (from 1) replayed: the review its commit carried. </summary>
        private void OnLadderFightRecordDetail(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_QueryFightRecordDetail.data req = packet.GetPacketData<c2g.C_LadderArena_QueryFightRecordDetail.data>();
            LadderFight fight = ladderLog.FirstOrDefault(f => f.id == req.fightId);
            bool ok = fight != null && req.round >= 1 && req.round <= fight.reviews.Count && fight.reviews[req.round - 1] != null;
            conn.Reply(packet, new c2g.S_LadderArena_FightRecordDetail.data
            {
                result = ok ? core.ProtoEnum.GeneralErrorResult.GENERAL_ERROR_SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive,
                fightReview = ok ? fight.reviews[req.round - 1] : null,
            });
        }

        /// <summary> This server's players by ladder score (the season's ranking), and the standings of its last season. </summary>
        private void OnLadderRankList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_LadderArena_RankList.data reply = new c2g.S_LadderArena_RankList.data();
            List<Player> ranked = LadderRanked(p);
            reply.rankList.AddRange(ranked.Select(LadderPlayer));
            reply.preRankList.AddRange(LadderLastSeason(p));
            reply.curRank = ranked.IndexOf(p) + 1;
            conn.Reply(packet, reply);
        }

        private void OnLadderOtherTeamList(Connection conn, NetworkPacket packet)
        {
            c2g.C_LadderArena_OtherTeamList.data req = packet.GetPacketData<c2g.C_LadderArena_OtherTeamList.data>();
            Player o;
            if (!Store.players.TryGetValue(req.cid, out o))
            {
                conn.Reply(packet, new c2g.S_LadderArena_OtherTeamList.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            conn.Reply(packet, new c2g.S_LadderArena_OtherTeamList.data { ret = core.ProtoEnum.GeneralErrorResult.SUCCESS, fightInfo = LadderTeamDetail(o) });
        }
    }
}
