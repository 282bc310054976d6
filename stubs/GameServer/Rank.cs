// Stand-in for the game server: the ranking lists (team level, arena, the ranking window's guild power and
// donations, card atlas, world boss damage and maze) of this server's players, and the standings a ranking kept as
// its last season ended.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterRank()
        {
            On("OpenLvCompetitionUI", OnOpenLvCompetitionUI);
            On("QueryArenaRankingList", OnQueryArenaRankingList);
            On("GetRankSystemInfo", OnGetRankSystemInfo);
        }

        private static List<Player> ServerPlayers(Player p)
        {
            return Store.players.Values.Where(x => x.serverId == p.serverId).ToList();
        }

        /// <summary>
        /// The team level ranking (10/71): this server's players by team level (then experience),
        /// answered as the competition info (10/73, type 1) the client reads it from, with the level
        /// race's times and rank prizes (its eAT_LevelRank row) while it runs.
        /// </summary>
        private void OnOpenLvCompetitionUI(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_CompetitionInfo.data reply = new c2g.S_CompetitionInfo.data { type = 1 };
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelRank");
            if (row != null)
            {
                reply.beginTime = (int)ActivityBegin(row);
                reply.endTime = (int)ActivityEnd(row);
                reply.title = row["Title"];
                reply.rewardList.AddRange(RankAwards(row));
            }
            if (p != null)
            {
                List<Player> ranked = LevelOrder(p);
                for (int i = 0; i < ranked.Count; i++)
                {
                    Player o = ranked[i];
                    Guild guild;
                    Store.guilds.TryGetValue(o.guildSid, out guild);
                    reply.rankList.Add(new core.ActivityRankPlayer.data
                    {
                        cid = o.id,
                        name = o.name,
                        icon = o.iconId,
                        rank = i + 1,
                        score = o.teamLevel,
                        teamLv = o.teamLevel,
                        fightPower = Power(o),
                        guildName = guild == null ? string.Empty : guild.name,
                    });
                }
                reply.myRank = ranked.IndexOf(p) + 1;
                reply.myScore = p.teamLevel;
            }
            conn.Send(0x10, 0x73, reply);
        }

        /// <summary> This server's players in arena order: by arena score, then the older role first. </summary>
        private static List<Player> ArenaRanked(Player p)
        {
            return ServerPlayers(p).OrderByDescending(x => x.arenaScore).ThenBy(x => x.id).ToList();
        }

        /// <summary> A player as the arena lists show one, at this ranking. </summary>
        private static core.ArenaPlayerInfo.data ArenaPlayer(Player o, int ranking)
        {
            return new core.ArenaPlayerInfo.data
            {
                cid = o.id,
                serverId = o.serverId,
                name = o.name,
                guildName = GuildName(o),
                icon = o.iconId,
                borderId = o.borderId,
                teamLevel = o.teamLevel,
                vipLevel = o.vipLevel,
                fightPower = Power(o),
                ranking = ranking,
                score = o.arenaScore,
            };
        }

        /// <summary> The name of the player's guild, empty without one. </summary>
        private static string GuildName(Player o)
        {
            Guild guild;
            return Store.guilds.TryGetValue(o.guildSid, out guild) ? guild.name : string.Empty;
        }

        /// <summary> The season (from 1) that seasons of this length (seconds) from begin (unix seconds; 0: the server's opening) have reached, and when it began. </summary>
        private static long Season(long begin, long length, out long start)
        {
            begin = begin > 0 ? begin : Program.OpenTime;
            long season = Math.Max(0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - begin) / length + 1;
            start = begin + (season - 1) * length;
            return season;
        }

        /// <summary> Each ranking's (by name and server) season last seen, and the standings kept as the season before it ended. </summary>
        private static readonly Dictionary<string, KeyValuePair<long, object>> lastSeasons = new Dictionary<string, KeyValuePair<long, object>>();

        /// <summary>
        /// The standings a ranking kept as its last season ended: the first look at it in a later season (its list, or a
        /// fight about to move it) keeps the standings as they stand; the first season has none.
        /// </summary>
        private static List<T> LastSeason<T>(string ranking, long season, Func<List<T>> standings)
        {
            KeyValuePair<long, object> kept;
            if (!lastSeasons.TryGetValue(ranking, out kept))
            {
                kept = new KeyValuePair<long, object>(1, new List<T>());
            }
            if (kept.Key != season)
            {
                kept = new KeyValuePair<long, object>(season, standings());
            }
            lastSeasons[ranking] = kept;
            return (List<T>)kept.Value;
        }

        /// <summary> This server's players in arena order, as the arena ranking lists them. </summary>
        private static List<core.ArenaPlayerInfo.data> ArenaStandings(Player p)
        {
            return ArenaRanked(p).Select((o, i) => ArenaPlayer(o, i + 1)).ToList();
        }

        /// <summary> The arena's standings kept as its last season (a week of its weekly ranking, from settings.arenaSeasonBegin) ended. </summary>
        private List<core.ArenaPlayerInfo.data> ArenaLastSeason(Player p)
        {
            long start;
            return LastSeason("arena" + p.serverId, Season(settings.arenaSeasonBegin, 7 * 86400L, out start), () => ArenaStandings(p));
        }

        /// <summary> The arena ranking (06/05): this server's players in arena order, and the standings of its last season. </summary>
        private void OnQueryArenaRankingList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_QueryArenaRankingList.data reply = new c2g.S_QueryArenaRankingList.data();
            if (p != null)
            {
                reply.current.AddRange(ArenaStandings(p));
                reply.bak.AddRange(ArenaLastSeason(p));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// The ranking window's lists (10/75, by type): guilds by their members' power or their donations; this server's
        /// players by the card kinds they have owned (the card manual), the day's world boss damage, or the maze reached,
        /// then its stages cleared. The score in hisDonate, the value the client's ranking rows read.
        /// </summary>
        private void OnGetRankSystemInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_GetRankSystemInfo.data req = packet.GetPacketData<c2g.C_GetRankSystemInfo.data>();
            if (conn.player == null)
            {
                return;
            }
            c2g.S_GetRankSystemInfo.data reply = new c2g.S_GetRankSystemInfo.data { type = req.type };
            IEnumerable<Player> players = ServerPlayers(conn.player);
            Func<Player, long> score = x => x.manualCards.Count, then = x => 0;
            switch (req.type)
            {
                case core.ProtoEnum.RankSystemType.GuildPower:
                case core.ProtoEnum.RankSystemType.GuildDonate:
                    Func<Guild, long> guildScore = g => req.type == core.ProtoEnum.RankSystemType.GuildDonate ? g.donate : Players(g.members.Keys).Sum(x => (long)Power(x));
                    foreach (Guild g in Store.guilds.Values.OrderByDescending(guildScore).ThenBy(g => g.sid))
                    {
                        reply.rankList.Add(new core.RankSystemInfo.data { rank = reply.rankList.Count + 1, cid = g.sid, icon = g.icon, name = g.name, hisDonate = guildScore(g) });
                    }
                    conn.Reply(packet, reply);
                    return;
                case core.ProtoEnum.RankSystemType.WorldDamage:
                    players = players.Where(x => x.worldBossDay == DateTime.Today && x.worldBossDamage > 0);
                    score = x => x.worldBossDamage;
                    break;
                case core.ProtoEnum.RankSystemType.Search:
                    players = players.Where(x => x.mazeStages != null);
                    score = x => x.mazeId;
                    then = x => x.mazeStages.Count(stage => stage.cleared);
                    break;
            }
            foreach (Player o in players.OrderByDescending(score).ThenByDescending(then).ThenBy(x => x.id))
            {
                reply.playerList.Add(new core.RankSystemInfo.data { rank = reply.playerList.Count + 1, cid = o.id, icon = o.iconId, name = o.name, fightPower = Power(o), hisDonate = score(o) });
            }
            conn.Reply(packet, reply);
        }
    }
}
