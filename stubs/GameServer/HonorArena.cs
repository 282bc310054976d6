// Stand-in for the game server: the honor (glory) arena (17/xx). Seasons follow each other from
// settings.honorArenaBegin: sign-up, group fights, final, each as long as the settings say. The entrants
// are this server's players within RefGeneral GloryArena_ArenaRankLimit of the arena ranking, in arena
// order; until the final begins a player may back one entrant with gold or crystal (a vote).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The honor arena entrant this player backed, in which season (0: none), and the prize it promises. </summary>
        public long honorVoteCid;
        public int honorVoteServerId;
        public long honorVoteSeason;
        public int honorVotePrize;
    }

    public partial class GameServerStub
    {
        private const int HonorSignUp = 0;
        private const int HonorGroup = 1;
        private const int HonorFinal = 2;

        private void RegisterHonorArena()
        {
            On("GetGloryArenaInfo", OnGetGloryArenaInfo);
            On("GetGloryArenaRankList", OnGetGloryArenaRankList);
            On("GetGloryArenaPlayerInfo", OnGetGloryArenaPlayerInfo);
            On("GloryArenaInvest", OnGloryArenaInvest);
            // The server keeps no honor arena fights, so no player has a fight to review.
            On("QueryGloryArenaFightReviewList", (c, p) => c.Reply(p, new c2g.S_QueryGloryArenaFightReviewList.data()));
        }

        /// <summary> The stage now (sign-up, group, final), the season's number (from 1) and the seconds to the stage's and to the final's start. </summary>
        private int HonorStage(out long season, out int toSwitch, out int toFinal)
        {
            long begin = settings.honorArenaBegin > 0 ? settings.honorArenaBegin : Program.OpenTime;
            long[] ends = { settings.honorArenaSignUpSeconds, settings.honorArenaSignUpSeconds + settings.honorArenaGroupSeconds, 0 };
            ends[2] = Math.Max(1, ends[1] + settings.honorArenaFinalSeconds);
            long since = Math.Max(0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - begin);
            season = since / ends[2] + 1;
            long into = since % ends[2];
            int stage = into < ends[0] ? HonorSignUp : into < ends[1] ? HonorGroup : HonorFinal;
            toSwitch = (int)(ends[stage] - into);
            toFinal = (int)Math.Max(0, ends[1] - into);
            return stage;
        }

        /// <summary> The season's entrants: this server's players in arena order, within the arena rank limit. </summary>
        private static List<Player> HonorEntrants(Player p)
        {
            return ArenaRanked(p).Take((int)General("GloryArena_ArenaRankLimit", 100)).ToList();
        }

        /// <summary> The stage (17/01); a player not entered sees the rank limit while the fights run. </summary>
        private void OnGetGloryArenaInfo(Connection conn, NetworkPacket packet)
        {
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            core.ProtoEnum.GloryArenaStatus status = stage == HonorSignUp ? core.ProtoEnum.GloryArenaStatus.REGISTER_RANK
                : stage == HonorGroup ? core.ProtoEnum.GloryArenaStatus.GloryArenaFighting
                : core.ProtoEnum.GloryArenaStatus.GloryArenaFighting_Final;
            if (stage != HonorSignUp && conn.player != null && !HonorEntrants(conn.player).Contains(conn.player))
            {
                status = core.ProtoEnum.GloryArenaStatus.GloryArenaRankLimit;
            }
            conn.Reply(packet, new c2g.S_GetGloryArenaInfo.data { status = status, switchtime = toSwitch, investtime = toFinal });
        }

        private static c2g.S_GloryArenaRankList.rankPlayer HonorRankPlayer(Player o, int rank)
        {
            return new c2g.S_GloryArenaRankList.rankPlayer { cid = o.id, serverId = o.serverId, rank = rank, name = o.name, icon = o.iconId };
        }

        /// <summary> The entrants ranked (17/02), the entrant the player backed this season and the prize it promises. </summary>
        private void OnGetGloryArenaRankList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            HonorStage(out season, out toSwitch, out toFinal);
            List<Player> entrants = HonorEntrants(p);
            c2g.S_GloryArenaRankList.data reply = new c2g.S_GloryArenaRankList.data { investPlayer = new c2g.S_GloryArenaRankList.rankPlayer() };
            for (int i = 0; i < entrants.Count; i++)
            {
                reply.curRankList.Add(HonorRankPlayer(entrants[i], i + 1));
            }
            Player backed;
            if (p.honorVoteSeason == season && Store.players.TryGetValue(p.honorVoteCid, out backed))
            {
                reply.investPlayer = HonorRankPlayer(backed, entrants.IndexOf(backed) + 1);
                reply.investReward = p.honorVotePrize;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// The player's honor rank and fights (17/06): RefGeneral GloryArena_MaxFightTimes fights left, no cooldown; the
        /// opponents are the four other entrants nearest in rank.
        /// </summary>
        private void OnGetGloryArenaPlayerInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            List<Player> entrants = HonorEntrants(p);
            int mine = entrants.IndexOf(p);
            c2g.S_GetGloryArenaPlayerInfo.data reply = new c2g.S_GetGloryArenaPlayerInfo.data
            {
                rank = mine + 1,
                fightTimes = (int)General("GloryArena_MaxFightTimes", 5),
            };
            if (mine >= 0)
            {
                foreach (Player o in entrants.Where(x => x != p).OrderBy(x => Math.Abs(entrants.IndexOf(x) - mine)).Take(4))
                {
                    reply.defenders.Add(new core.RankSystemInfo.data { cid = o.id, rank = entrants.IndexOf(o) + 1, icon = o.iconId, name = o.name });
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A vote (17/05): once a season and before the final, an entrant backed with up to GloryArena_InvestMaxGold gold
        /// (moneyType 2) or GloryArena_InvestMaxCrystal crystal (4); it promises the stake divided by the currency's ratio.
        /// </summary>
        private void OnGloryArenaInvest(Connection conn, NetworkPacket packet)
        {
            c2g.C_GloryArenaInvest.data req = packet.GetPacketData<c2g.C_GloryArenaInvest.data>();
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            bool gold = req.moneyType == PrizeGold;
            int max = (int)General(gold ? "GloryArena_InvestMaxGold" : "GloryArena_InvestMaxCrystal", 0);
            Player backed = HonorEntrants(p).FirstOrDefault(x => x.id == req.cid && x.serverId == req.serverId);
            if (stage == HonorFinal || p.honorVoteSeason == season || backed == null || (!gold && req.moneyType != PrizeCrystal)
                || req.amount <= 0 || req.amount > max || !Pay(conn, gold, req.amount))
            {
                conn.Reply(packet, new c2g.S_GloryArenaInvest.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            double ratio = General(gold ? "GloryArena_InvestRatioGold" : "GloryArena_InvestRatioCrystal", 1);
            p.honorVoteCid = backed.id;
            p.honorVoteServerId = backed.serverId;
            p.honorVoteSeason = season;
            p.honorVotePrize = (int)Math.Round(req.amount / Math.Max(0.01, ratio));
            conn.Reply(packet, new c2g.S_GloryArenaInvest.data { result = core.ProtoEnum.WorldServerResult.SUCCESS, prize = p.honorVotePrize });
        }
    }
}
