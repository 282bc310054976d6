// Stand-in for the game server: the drawing activities. Each draws among its row's Rewards (RefReward
// ids, one a grid or card) at random and gives the drawn prize: the crystal draw, the turntable, the
// treasure hunt (with prizes at hunt counts), the fate draw (eight cards for a chosen hero, rounds a
// day from RefVIP FateDrawCardNumAdd, prices from RefCrystalPrice), and the time-limited divination
// (its panel and its points' ranking; its draws are the card draw's, type Activity of RefRandomCard).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    /// <summary> A fate draw round: the chosen hero, the eight prizes (RefReward ids) and the position each was drawn at (0: not yet). </summary>
    public class FateRound
    {
        public long cardSid;
        public List<int> rewards = new List<int>();
        public int[] drawnAt = new int[8];
        public int refreshNum;
    }

    public partial class Player
    {
        public FateRound fate = new FateRound();
    }

    public partial class GameServerStub
    {
        private void RegisterActivityDraw()
        {
            activityPanels["eAT_CrystalDraw"] = (c, row) => c.Send(0x0c, 0xaa, CrystalDrawPanel(c.player, row));
            On("CrystalDrawPartInfo", (c, p) => { if (PlayerActivity(c, "eAT_CrystalDraw") != null) c.Reply(p, CrystalDrawPanel(c.player, ActivityRow("eAT_CrystalDraw"))); });
            On("CrystalDraw", OnCrystalDraw);
            activityPanels["eAT_Turntable"] = (c, row) => c.Send(0x17, 0x71, TurnDrawPanel(row));
            On("TurnDraw_OneDraw", OnTurnDrawOne);
            On("TurnDraw_TenDraw", OnTurnDrawTen);
            activityPanels["eAT_TreasureHunt"] = (c, row) => c.Send(0x0c, 0x95, TreasureHuntPanel(c.player, row));
            On("QueryTreasureHuntRank", OnQueryTreasureHuntRank);
            On("SubmitTreasureHunt", OnSubmitTreasureHunt);
            On("FetchHuntNumAward", OnFetchHuntNumAward);
            activityPanels["eAT_DrawCardActivity"] = (c, row) => c.Send(0x0c, 0x1a, TimeDivinationInfo(row));
            On("QueryTimeDivinationRank", OnQueryTimeDivinationRank);
            On("FateDrawInfo", (c, p) => c.Reply(p, new c2g.S_FateDrawInfo.data { info = FateInfo(c.player) }));
            On("RequestFateAwardList", OnRequestFateAwardList);
            On("FateDrawCard", OnFateDrawCard);
            On("EndFateDrawCard", OnEndFateDrawCard);
        }

        /// <summary> Draws of an activity today, kept among the daily counters under 10000 + the activity id. </summary>
        private static int DrawsToday(Player p, int activity)
        {
            ResetDaily(p);
            int count;
            p.daily.TryGetValue(10000 + activity, out count);
            return count;
        }

        private static void CountDrawToday(Player p, int activity)
        {
            p.daily[10000 + activity] = DrawsToday(p, activity) + 1;
        }

        // ---- crystal draw: Stages = free draws a day, the ten-draw price; Price = one draw ----

        private static c2g.S_CrystalDrawPanel.data CrystalDrawPanel(Player p, Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            c2g.S_CrystalDrawPanel.data panel = new c2g.S_CrystalDrawPanel.data
            {
                beginTime = (int)ActivityBegin(row),
                endTime = (int)ActivityEnd(row),
                title = row["Title"],
                freeDrawNum = Math.Max(0, limits[0] - DrawsToday(p, ActivityId(row))),
                onceCrystalConsume = Tables.Int(row, "Price", 0),
                tenCrystalConsume = limits[1],
                lastWinner = string.Empty,
            };
            panel.drawItemList.AddRange(DrawGrids(row));
            return panel;
        }

        /// <summary> One draw (free while the day's free draws last, else Price crystal) or ten (Stages[1] crystal). </summary>
        private void OnCrystalDraw(Connection conn, NetworkPacket packet)
        {
            c2g.C_CrystalDraw.data req = packet.GetPacketData<c2g.C_CrystalDraw.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_CrystalDraw");
            if (row == null)
            {
                return;
            }
            int id = ActivityId(row);
            bool free = !req.isTen && CrystalDrawPanel(conn.player, row).freeDrawNum > 0;
            if (!free && !Pay(conn, false, req.isTen ? Ints(row, "Stages")[1] : Tables.Int(row, "Price", 0)))
            {
                conn.Reply(packet, new c2g.S_CrystalDraw.data { ret = core.ProtoEnum.GeneralErrorResult.kNoPower, isTen = req.isTen });
                return;
            }
            CountDrawToday(conn.player, id);
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_CrystalDraw.data reply = new c2g.S_CrystalDraw.data { ret = core.ProtoEnum.GeneralErrorResult.OK, isTen = req.isTen };
            for (int i = 0; i < (req.isTen ? 10 : 1); i++)
            {
                int grid = activityRandom.Next(rewards.Count);
                reply.gridNos.Add(grid);
                GiveReward(conn, rewards[grid]);
            }
            reply.awards = rewards[reply.gridNos[0]];
            reply.freeNum = CrystalDrawPanel(conn.player, row).freeDrawNum;
            conn.Reply(packet, reply);
        }

        // ---- turntable: sixteen grids; RefFactor TurntableDrawFreeCount free draws a day, then Price gold ----

        private static c2g.S_TurnDrawPanel.data TurnDrawPanel(Dictionary<string, string> row)
        {
            c2g.S_TurnDrawPanel.data panel = new c2g.S_TurnDrawPanel.data
            {
                panelInfo = new core.TurnDrawPanelInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), oneDrawPrice = Tables.Int(row, "Price", 0), tenDrawPrice = Ints(row, "Stages")[0] },
                luckName = Tables.Row("RefLanguage", "ID", row["Title"])["zhCN"],
            };
            panel.drawList.AddRange(DrawGrids(row));
            return panel;
        }

        private void OnTurnDrawOne(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_Turntable");
            if (row == null)
            {
                return;
            }
            int turntable = (int)DailyRefresh_ValueType.TURNTABLE;
            ResetDaily(conn.player);
            int used;
            conn.player.daily.TryGetValue(turntable, out used);
            bool free = used < Tables.Int(Tables.Row("RefFactor", "ID", "TurntableDrawFreeCount"), "Value", 0);
            if (!free && !Pay(conn, true, Tables.Int(row, "Price", 0)))
            {
                conn.Reply(packet, new c2g.S_TurnDraw_OneDraw.data { result = core.ProtoEnum.GeneralErrorResult.kNoPower });
                return;
            }
            if (free)
            {
                conn.player.daily[turntable] = used + 1;
                conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = turntable, value = used + 1 } });
            }
            List<int> rewards = Ints(row, "Rewards");
            int grid = activityRandom.Next(rewards.Count);
            GiveReward(conn, rewards[grid]);
            // aid counts the grids from 1.
            conn.Reply(packet, new c2g.S_TurnDraw_OneDraw.data { result = core.ProtoEnum.GeneralErrorResult.OK, aid = grid + 1 });
        }

        /// <summary> Ten draws for the ten-draw price (Stages[0] gold): ids are the ten grids drawn, from 1. </summary>
        private void OnTurnDrawTen(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_Turntable");
            if (row == null)
            {
                return;
            }
            if (!Pay(conn, true, Ints(row, "Stages")[0]))
            {
                conn.Reply(packet, new c2g.S_TurnDraw_TenDraw.data { result = core.ProtoEnum.GeneralErrorResult.kNoPower });
                return;
            }
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_TurnDraw_TenDraw.data reply = new c2g.S_TurnDraw_TenDraw.data { result = core.ProtoEnum.GeneralErrorResult.OK };
            for (int i = 0; i < 10; i++)
            {
                int grid = activityRandom.Next(rewards.Count);
                GiveReward(conn, rewards[grid]);
                reply.ids.Add(grid + 1);
            }
            reply.lastAid = reply.ids[9];
            conn.Reply(packet, reply);
        }

        // ---- treasure hunt: Stages = free hunts a day, the hunts that rank, then hunt counts with a prize; the prices of one hunt and ten
        // are RefGeneral's TreasyreOnceCost and TreasyreTenCost, which the client's window shows ----

        private static c2g.S_TreasureHuntPanel.data TreasureHuntPanel(Player p, Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            int id = ActivityId(row);
            c2g.S_TreasureHuntPanel.data panel = new c2g.S_TreasureHuntPanel.data
            {
                beginTime = (int)ActivityBegin(row),
                endTime = (int)ActivityEnd(row),
                title = row["Title"],
                freeNum = Math.Max(0, limits[0] - DrawsToday(p, id)),
                huntNum = Count(p, id),
                onceCost = (int)General("TreasyreOnceCost", 0),
                tenCost = (int)General("TreasyreTenCost", 0),
                maxStage = limits[limits.Count - 1],
                limitNum = limits[1],
            };
            panel.numAwards.AddRange(HuntNumAwards(p, row));
            panel.rankAwards.AddRange(RankAwards(row, 6 + limits.Count));
            return panel;
        }

        /// <summary> The prizes at hunt counts: Stages from the third on, each with the Rewards entry after the grids' eight (the rank prizes follow them). </summary>
        private static List<core.HuntNumAward.data> HuntNumAwards(Player p, Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            List<core.HuntNumAward.data> awards = new List<core.HuntNumAward.data>();
            for (int i = 2; i < limits.Count && 6 + i < rewards.Count; i++)
            {
                core.HuntNumAward.data award = new core.HuntNumAward.data { stage = limits[i], status = StageStatus(p, ActivityId(row), limits[i], Count(p, ActivityId(row)) >= limits[i]) };
                award.itemList.AddRange(PrizeItems(rewards[6 + i]));
                awards.Add(award);
            }
            return awards;
        }

        /// <summary> The hunt ranking (0c/96): the players by hunts, from Stages[1] hunts on. </summary>
        private void OnQueryTreasureHuntRank(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureHunt");
            c2g.S_QueryTreasureHuntRank.data reply = new c2g.S_QueryTreasureHuntRank.data();
            if (row != null)
            {
                ActivityRank(conn.player, x => Count(x, ActivityId(row)) >= Ints(row, "Stages")[1] ? Count(x, ActivityId(row)) : 0, reply.rankList);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> One hunt (free while the day's free hunts last, else its price in crystal) or ten: prizes among the first eight Rewards. </summary>
        private void OnSubmitTreasureHunt(Connection conn, NetworkPacket packet)
        {
            c2g.C_SubmitTreasureHunt.data req = packet.GetPacketData<c2g.C_SubmitTreasureHunt.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureHunt");
            if (row == null)
            {
                return;
            }
            int id = ActivityId(row);
            bool ten = req.type == 10;
            c2g.S_TreasureHuntPanel.data prices = TreasureHuntPanel(conn.player, row);
            bool free = !ten && prices.freeNum > 0;
            if (!free && !Pay(conn, false, ten ? prices.tenCost : prices.onceCost))
            {
                conn.Reply(packet, new c2g.S_TreasureHuntSubmit.data { ret = core.ProtoEnum.GeneralErrorResult.kNoPower });
                return;
            }
            if (free)
            {
                CountDrawToday(conn.player, id);
            }
            List<int> rewards = Ints(row, "Rewards");
            int rewardId = 0;
            for (int i = 0; i < (ten ? 10 : 1); i++)
            {
                rewardId = rewards[activityRandom.Next(Math.Min(8, rewards.Count))];
                GiveReward(conn, rewardId);
            }
            conn.player.activityCount[id] = Count(conn.player, id) + (ten ? 10 : 1);
            c2g.S_TreasureHuntPanel.data panel = TreasureHuntPanel(conn.player, row);
            c2g.S_UpdateHuntNumAwardStatus.data update = new c2g.S_UpdateHuntNumAwardStatus.data();
            update.numAwards.AddRange(panel.numAwards);
            conn.Send(0x0c, 0x9a, update);
            conn.Reply(packet, new c2g.S_TreasureHuntSubmit.data { ret = core.ProtoEnum.GeneralErrorResult.OK, opType = req.type, itemList = rewardId, freeNum = panel.freeNum, huntNum = panel.huntNum });
        }

        private void OnFetchHuntNumAward(Connection conn, NetworkPacket packet)
        {
            c2g.C_FetchHuntNumAward.data req = packet.GetPacketData<c2g.C_FetchHuntNumAward.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureHunt");
            int index = Ints(row, "Stages").IndexOf(req.stage);
            bool ok = row != null && index >= 2
                && ClaimStage(conn, ActivityId(row), req.stage, Ints(row, "Rewards")[6 + index], Count(conn.player, ActivityId(row)) >= req.stage);
            c2g.S_UpdateHuntNumAwardStatus.data update = new c2g.S_UpdateHuntNumAwardStatus.data();
            if (row != null)
            {
                update.numAwards.AddRange(HuntNumAwards(conn.player, row));
            }
            conn.Send(0x0c, 0x9a, update);
            conn.Reply(packet, new c2g.S_FetchHuntNumAward.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes, num = req.stage });
        }

        // ---- time-limited divination: Stages = the card shown (a RefUniformItem id), points a draw, rank and points for a prize ----

        private static c2g.S_TimeDivinationInfo.data TimeDivinationInfo(Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            return new c2g.S_TimeDivinationInfo.data
            {
                info = new core.TDCActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), showCardId = limits[0], scoreBasic = limits[1], rankLimit = limits[2], scoreLimit = limits[3], title = row["Title"] },
            };
        }

        /// <summary> A draw of the divination's cards (the card draw's Activity row, Hero.cs) scores Stages[1] points a card. </summary>
        private static void DivinationPoints(Player p, int cards)
        {
            Dictionary<string, string> row = ActivityRow("eAT_DrawCardActivity");
            if (row != null)
            {
                p.activityCount[ActivityId(row)] = Count(p, ActivityId(row)) + Ints(row, "Stages")[1] * cards;
            }
        }

        /// <summary> The divination ranking (0c/1b): the players by points; the prizes by rank (Rewards). </summary>
        private void OnQueryTimeDivinationRank(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_DrawCardActivity");
            c2g.S_QueryTimeDivinationRank.data reply = new c2g.S_QueryTimeDivinationRank.data();
            if (row != null)
            {
                reply.rank = ActivityRank(conn.player, x => Count(x, ActivityId(row)), reply.rankList);
                reply.score = Count(conn.player, ActivityId(row));
                reply.rewards.AddRange(RankAwards(row));
            }
            conn.Reply(packet, reply);
        }

        // ---- fate draw: a round for a chosen hero, its eight prizes the row's Rewards in a random order ----

        private static core.FateDrawInfo.data FateInfo(Player p)
        {
            core.FateDrawInfo.data info = new core.FateDrawInfo.data();
            Dictionary<string, string> row = ActivityRow("eAT_FateDrawCard");
            if (p == null || row == null)
            {
                return info;
            }
            FateRound round = p.fate;
            int rounds = Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "FateDrawCardNumAdd", 0);
            info.cardSid = round.cardSid;
            info.drawNum = round.drawnAt.Count(at => at > 0);
            info.remainDrawNum = Math.Max(0, rounds - DrawsToday(p, ActivityId(row)));
            info.refreshNum = round.refreshNum;
            for (int i = 0; i < round.rewards.Count; i++)
            {
                core.UniformItem.data item = PrizeItems(round.rewards[i])[0];
                // A drawn prize tells the position it was turned at.
                item.limit = round.drawnAt[i];
                info.awardList.Add(item);
                info.awardStatus.Add(round.drawnAt[i] > 0 ? 1 : 0);
            }
            return info;
        }

        private static int FatePrice(int index, string column)
        {
            List<Dictionary<string, string>> rows = Tables.Rows("RefCrystalPrice");
            Dictionary<string, string> price = rows.FirstOrDefault(r => Tables.Int(r, "Index", -1) == index) ?? rows.LastOrDefault();
            return Tables.Int(price, column, 0);
        }

        /// <summary>
        /// Prizes for a hero (0c/ad): a new round (the hero chosen, or the same one again) takes one of the
        /// day's rounds; a refresh deals the prizes again for RefCrystalPrice FateAwardRefresh crystal.
        /// </summary>
        private void OnRequestFateAwardList(Connection conn, NetworkPacket packet)
        {
            c2g.C_RequestFateAwardList.data req = packet.GetPacketData<c2g.C_RequestFateAwardList.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_FateDrawCard");
            Player p = conn.player;
            bool ok = row != null && p.cards.Any(c => c.sid == req.cardSid);
            if (ok && req.refresh)
            {
                ok = p.fate.cardSid == req.cardSid && p.fate.drawnAt.All(at => at == 0) && Pay(conn, false, FatePrice(p.fate.refreshNum, "FateAwardRefresh"));
                if (ok)
                {
                    p.fate.refreshNum++;
                }
            }
            else if (ok)
            {
                ok = FateInfo(p).remainDrawNum > 0;
                if (ok)
                {
                    CountDrawToday(p, ActivityId(row));
                    p.fate = new FateRound { cardSid = req.cardSid };
                }
            }
            if (ok)
            {
                p.fate.rewards = Ints(row, "Rewards").OrderBy(r => activityRandom.Next()).Take(8).ToList();
                p.fate.drawnAt = new int[8];
            }
            conn.Reply(packet, new c2g.S_RequestFateAwardList.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes, info = FateInfo(p) });
        }

        /// <summary> Turns the card at a position (0c/ae): an undrawn prize at random, for RefCrystalPrice FateDrawAward crystal of the draws made. </summary>
        private void OnFateDrawCard(Connection conn, NetworkPacket packet)
        {
            c2g.C_FateDrawCard.data req = packet.GetPacketData<c2g.C_FateDrawCard.data>();
            FateRound round = conn.player == null ? null : conn.player.fate;
            List<int> left = round == null ? new List<int>() : Enumerable.Range(0, round.rewards.Count).Where(i => round.drawnAt[i] == 0).ToList();
            if (round == null || round.cardSid == 0 || left.Count == 0 || round.drawnAt.Contains(req.pos)
                || !Pay(conn, false, FatePrice(round.drawnAt.Count(at => at > 0), "FateDrawAward")))
            {
                conn.Reply(packet, new c2g.S_FateDrawCard.data { ret = core.ProtoEnum.GeneralErrorResult.kNoPower, info = FateInfo(conn.player) });
                return;
            }
            int drawn = left[activityRandom.Next(left.Count)];
            round.drawnAt[drawn] = req.pos;
            GiveReward(conn, round.rewards[drawn]);
            core.UniformItem.data award = PrizeItems(round.rewards[drawn])[0];
            award.limit = req.pos;
            conn.Reply(packet, new c2g.S_FateDrawCard.data { ret = core.ProtoEnum.GeneralErrorResult.OK, info = FateInfo(conn.player), award = award });
        }

        /// <summary> Gives the round up (0c/af): the hero may be chosen again. </summary>
        private void OnEndFateDrawCard(Connection conn, NetworkPacket packet)
        {
            if (conn.player != null)
            {
                conn.player.fate = new FateRound();
            }
            conn.Reply(packet, new c2g.S_EndFateDrawCard.data { ret = core.ProtoEnum.GeneralErrorResult.OK, info = FateInfo(conn.player) });
        }
    }
}
