// Stand-in for the game server: the arena fight against a listed opponent (06/30 begin, 06/10 its
// result), the fights' records and replays (06/11, 06/12), the day's fights bought again (06/32) and the fight
// cooldown reset (06/31).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The arena fight begun and not yet committed (0: none) and its defender. </summary>
        public long arenaFightId;
        public long arenaDefender;
        public int arenaRowWin;
        public int arenaTotalWin;
        /// <summary> The guess chest's score: each arena fight adds to it, a full chest starts again. </summary>
        public int arenaChestScore;
        /// <summary> When the arena fight cooldown ends (unix seconds). </summary>
        public long arenaFightFree;
        /// <summary> The arena fights this player attacked in or defended, newest last (06/11). </summary>
        public List<core.SimpleFightReview.data> arenaRecords = new List<core.SimpleFightReview.data>();
    }

    public partial class GameServerStub
    {
        // Daily counters (Player.daily) of the arena: fights used since the last buy, buys of fights.
        private const int DailyArenaFights = 2000;
        private const int DailyArenaFightBuys = 2002;
        private const int DailyArenaCDResets = 2003;

        private static long nextFightId = 1;

        private void RegisterArenaFight()
        {
            On("BeginArenaFight", OnBeginArenaFight);
            On("SaveArenaFightReview", OnSaveArenaFightReview);
            On("ResetArenaDailyFightCount", OnResetArenaDailyFightCount);
            On("ResetArenaFightCooldown", OnResetArenaFightCooldown);
            On("ReadArenaFightReview", (c, p) =>
            {
                core.FightReviewInfo.data review;
                fightReviews.TryGetValue(p.GetPacketData<c2g.C_ReadArenaFightReview.data>().fightId, out review);
                c.Reply(p, new c2g.S_ReadArenaFightReview.data { result = review != null ? core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCEED : core.ProtoEnum.GeneralErrorResult.kNotActive, fightReview = review });
            });
        }

        /// <summary> Arena fights left today: the VIP level's DailyArenaFightCount (RefVIP) less those used since the last buy. </summary>
        private static int ArenaFightsLeft(Player p)
        {
            return DailyLeft(p, DailyArenaFights, "DailyArenaFightCount");
        }

        /// <summary> What is left today of the VIP level's allowance (a RefVIP column) that a daily counter uses up. </summary>
        private static int DailyLeft(Player p, int counter, string vipColumn)
        {
            ResetDaily(p);
            int used;
            p.daily.TryGetValue(counter, out used);
            return Math.Max(0, Tables.Int(VipRow(p), vipColumn, 0) - used);
        }

        private static void UseDaily(Player p, int counter)
        {
            int used;
            p.daily.TryGetValue(counter, out used);
            p.daily[counter] = used + 1;
        }

        private static Dictionary<string, string> VipRow(Player p)
        {
            return Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString());
        }

        /// <summary> A player's arena standing as 06/01 answers it. </summary>
        private static c2g.S_QueryPlayerArenaInfo.data PlayerArenaInfo(Player p)
        {
            int buys, resets;
            p.daily.TryGetValue(DailyArenaFightBuys, out buys);
            p.daily.TryGetValue(DailyArenaCDResets, out resets);
            return new c2g.S_QueryPlayerArenaInfo.data
            {
                cId = p.id,
                score = p.arenaScore,
                ranking = ArenaRanked(p).IndexOf(p) + 1,
                rowWin = p.arenaRowWin,
                totalWin = p.arenaTotalWin,
                todayFightCount = ArenaFightsLeft(p),
                todayResetFightCountTimes = buys,
                todayResetCDCounts = resets,
                completeTime = p.arenaFightFree,
            };
        }

        /// <summary>
        /// A fight against another player of this server, with a fight left today: the fight's id, which its
        /// result (06/10) names. The client fetches the defender's arena team itself (06/34).
        /// </summary>
        private void OnBeginArenaFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_BeginArenaFight.data req = packet.GetPacketData<c2g.C_BeginArenaFight.data>();
            Player p = conn.player;
            Player defender;
            if (p == null || req.cid == p.id || !Store.players.TryGetValue(req.cid, out defender) || defender.serverId != p.serverId
                || ArenaFightsLeft(p) == 0)
            {
                conn.Reply(packet, new c2g.S_BeginArenaFight.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, defenderCid = req.cid });
                return;
            }
            p.arenaFightId = nextFightId++;
            p.arenaDefender = defender.id;
            UseDaily(p, DailyArenaFights);
            conn.Reply(packet, new c2g.S_BeginArenaFight.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, defenderCid = defender.id, fightId = p.arenaFightId });
        }

        /// <summary>
        /// The arena fight's result (review.result 0: the attacker won), recorded for both sides; the cooldown
        /// (settings.arenaFightCD) starts. A win adds settings.arenaWinScore to the
        /// arena score, a loss takes settings.arenaLoseScore (not below 0); the prize is the RefReward row
        /// settings.arenaWinReward or arenaLoseReward. The guess chest gains RefGeneral GuessChestWinScore or
        /// GuessChestLoseScore and starts again past GuessChestReqScore. The new standing (06/01) goes before the
        /// reply, which the result window reads the score before the fight from.
        /// </summary>
        private void OnSaveArenaFightReview(Connection conn, NetworkPacket packet)
        {
            c2g.C_SaveArenaFightReview.data req = packet.GetPacketData<c2g.C_SaveArenaFightReview.data>();
            Player p = conn.player;
            if (p == null || req.fightID == 0 || req.fightID != p.arenaFightId || req.review == null)
            {
                conn.Reply(packet, new c2g.S_SaveArenaFightReview.data { success = false });
                return;
            }
            bool win = req.review.result == 0;
            p.arenaFightId = 0;
            ArenaLastSeason(p);
            long before = p.arenaScore;
            p.arenaScore = Math.Max(0, p.arenaScore + (win ? settings.arenaWinScore : -settings.arenaLoseScore));
            // Both sides' records of the fight, each with its own result as the record window reads it (0 won, 1 lost);
            // the review is kept for their replays.
            Player defender = Store.players[p.arenaDefender];
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            fightReviews[req.fightID] = req.review;
            p.arenaFightFree = now / 1000 + settings.arenaFightCD;
            p.arenaRecords.Add(new core.SimpleFightReview.data { saveTime = now, fightId = req.fightID, result = (core.ProtoEnum.FightResult)(win ? 0 : 1), fightType = core.ProtoEnum.FightType.FT_ACTIVE, scoreDelta = (int)Math.Abs(p.arenaScore - before), sideInfo = ArenaPlayer(defender, 0), ourInfo = ArenaPlayer(p, 0) });
            defender.arenaRecords.Add(new core.SimpleFightReview.data { saveTime = now, fightId = req.fightID, result = (core.ProtoEnum.FightResult)(win ? 1 : 0), fightType = core.ProtoEnum.FightType.FT_PASSIVE, sideInfo = ArenaPlayer(p, 0), ourInfo = ArenaPlayer(defender, 0) });
            p.arenaRowWin = win ? p.arenaRowWin + 1 : 0;
            p.arenaTotalWin += win ? 1 : 0;
            int required = Math.Max(1, (int)General("GuessChestReqScore", 3));
            p.arenaChestScore += (int)General(win ? "GuessChestWinScore" : "GuessChestLoseScore", 0);
            if (p.arenaChestScore > required)
            {
                p.arenaChestScore -= required;
            }
            List<core.FightPrize.data> prizes = new List<core.FightPrize.data>();
            GiveReward(conn, win ? settings.arenaWinReward : settings.arenaLoseReward, prizes);
            conn.Send(0x06, 0x01, PlayerArenaInfo(p));
            conn.Reply(packet, new c2g.S_SaveArenaFightReview.data
            {
                success = true,
                addScore = (int)(p.arenaScore - before),
                addGold = prizes.Where(x => x.prizeType == PrizeGold).Sum(x => x.amount),
                addExp = prizes.Where(x => x.prizeType == PrizeTeamExp).Sum(x => x.amount),
                gcScore = p.arenaChestScore,
            });
        }

        private void OnQueryArenaFightReviewList(Connection conn, NetworkPacket packet)
        {
            c2g.S_QueryArenaFightReviewList.data reply = new c2g.S_QueryArenaFightReviewList.data();
            reply.reviews.AddRange(conn.player.arenaRecords);
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Buys the day's arena fights again: within the VIP level's DailyArenaFightCanBuy (RefVIP), for RefCrystalPrice
        /// RefreshArenaFightCountPrice of the row of the buys made today. The client reads no reply: the standing
        /// (06/01) is pushed.
        /// </summary>
        private void OnResetArenaDailyFightCount(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                return;
            }
            ResetDaily(p);
            int buys;
            p.daily.TryGetValue(DailyArenaFightBuys, out buys);
            Dictionary<string, string> price = Tables.Row("RefCrystalPrice", "Index", buys.ToString());
            if (buys < Tables.Int(VipRow(p), "DailyArenaFightCanBuy", 0) && price != null && Pay(conn, false, Tables.Int(price, "RefreshArenaFightCountPrice", 0)))
            {
                p.daily[DailyArenaFightBuys] = buys + 1;
                p.daily[DailyArenaFights] = 0;
            }
            conn.Send(0x06, 0x01, PlayerArenaInfo(p));
        }

        /// <summary> Ends the fight cooldown (06/31) for RefCrystalPrice RefreshArenaFightCDPrice of the resets made today; the standing (06/01) is pushed. </summary>
        private void OnResetArenaFightCooldown(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            ResetDaily(p);
            int resets;
            p.daily.TryGetValue(DailyArenaCDResets, out resets);
            bool ok = p.arenaFightFree > DateTimeOffset.UtcNow.ToUnixTimeSeconds() && Pay(conn, false, CrystalPrice(resets, "RefreshArenaFightCDPrice"));
            if (ok)
            {
                UseDaily(p, DailyArenaCDResets);
                p.arenaFightFree = 0;
                conn.Send(0x06, 0x01, PlayerArenaInfo(p));
            }
            conn.Reply(packet, new c2g.S_ResetArenaFightCooldown.data { res = ok ? core.ProtoEnum.GeneralErrorResult.Success : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }
    }
}
