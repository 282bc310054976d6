// Stand-in for the game server: the activities of recharging and spending crystal. No payment is
// ever confirmed here (the store stand-in answers unpaid), so the player's recharge stays 0 and the
// recharge activities show their stages unreached; the spending ones count the crystal the player
// pays (Pay) and give their prizes and draws. The rebate store only points at the market.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Crystal paid for anything since the role was made (the spending activities count it). </summary>
        public int crystalSpent;
    }

    public partial class GameServerStub
    {
        private static readonly Random activityRandom = new Random();

        private void RegisterActivityRecharge()
        {
            activityPanels["eAT_GiftRecharge"] = (c, row) => c.Send(0x0c, 0x24, AccumRechargePanel(row));
            activityPanels["eAT_GetCard"] = (c, row) => c.Send(0x0c, 0x40, AccumRechargeCardPanel(row));
            activityPanels["eAT_DailyRecharge"] = (c, row) => c.Send(0x0c, 0x28, OnceRechargePanel(row));
            activityPanels["eAT_DailyRecharge2"] = (c, row) => c.Send(0x16, 0x30, DailyRechargePanel(row));
            On("DailyRechargeAwardPanel", (c, p) => c.Reply(p, DailyRechargePanel(PlayerActivity(c, "eAT_DailyRecharge2"))));
            activityPanels["eAT_ChargeActivity"] = (c, row) => c.Send(0x0c, 0x33, RechargeLotteryPanel(row));
            activityPanels["eAT_RebateActivity"] = (c, row) => c.Send(0x0c, 0x2c, RebateStorePanel(row));
            activityPanels["eAT_GiftConsume"] = (c, row) => c.Send(0x47, 0x03, ConsumeActivities(c.player, row));
            On("QueryConsumeActivity", (c, p) => c.Reply(p, ConsumeActivities(c.player, PlayerActivity(c, "eAT_GiftConsume"))));
            On("RequestConsumeActivity", OnRequestConsumeActivity);
            activityPanels["eAT_ConsumeActivity"] = (c, row) => c.Send(0x47, 0x01, ConsumeLotteryPanel(c.player, row));
            On("SubmitConsumeLottery", OnSubmitConsumeLottery);
        }

        // ---- recharge: stages of Stages crystal recharged, prizes Rewards; the recharge is 0 ----

        private static core.ARActivityInfo.data RechargeInfo(Dictionary<string, string> row)
        {
            return new core.ARActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), recharge = 0, title = row["Title"] };
        }

        private static core.StageAwardInfo.data RechargeStage(int amount, int rewardId)
        {
            core.StageAwardInfo.data stage = new core.StageAwardInfo.data { stage = amount, lv = amount, rewardID = rewardId, status = 0 };
            stage.itemList.AddRange(PrizeItems(rewardId));
            return stage;
        }

        private static c2g.S_AccumRechargePanel.data AccumRechargePanel(Dictionary<string, string> row)
        {
            c2g.S_AccumRechargePanel.data panel = new c2g.S_AccumRechargePanel.data { info = RechargeInfo(row) };
            List<int> amounts = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < amounts.Count && i < rewards.Count; i++)
            {
                panel.awardList.Add(RechargeStage(amounts[i], rewards[i]));
            }
            return panel;
        }

        /// <summary> One stage whose prize is a card the player picks among the reward's items. </summary>
        private static c2g.S_AccumRechargeCardPanel.data AccumRechargeCardPanel(Dictionary<string, string> row)
        {
            return new c2g.S_AccumRechargeCardPanel.data { info = RechargeInfo(row), award = RechargeStage(Ints(row, "Stages")[0], Ints(row, "Rewards")[0]) };
        }

        private static c2g.S_OnceRechargePanel.data OnceRechargePanel(Dictionary<string, string> row)
        {
            c2g.S_OnceRechargePanel.data panel = new c2g.S_OnceRechargePanel.data { info = new core.ORActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), recharge = 0, title = row["Title"] } };
            List<int> amounts = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < amounts.Count && i < rewards.Count; i++)
            {
                core.ORActivityAward.data award = new core.ORActivityAward.data { rewardID = rewards[i], stage = amounts[i], status = 0 };
                award.itemList.AddRange(PrizeItems(rewards[i]));
                panel.awardList.Add(award);
            }
            return panel;
        }

        /// <summary> A prize a day (Rewards) for recharging Stages[0] crystal that day. </summary>
        private static c2g.S_DailyRechargeAwardPanel.data DailyRechargePanel(Dictionary<string, string> row)
        {
            c2g.S_DailyRechargeAwardPanel.data panel = new c2g.S_DailyRechargeAwardPanel.data();
            if (row == null)
            {
                return panel;
            }
            int openDay = (int)((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - ActivityBegin(row)) / 86400) + 1;
            panel.info = new core.DRActivityInfo.data { openDay = openDay, dtEnd = (int)ActivityEnd(row), activity = RechargeInfo(row) };
            List<int> rewards = Ints(row, "Rewards");
            for (int day = 1; day <= rewards.Count; day++)
            {
                core.DailyRechargeAward.data award = new core.DailyRechargeAward.data { day = day, recharge = Ints(row, "Stages")[0], status = 0 };
                award.itemList.AddRange(PrizeItems(rewards[day - 1]));
                panel.awardList.Add(award);
            }
            return panel;
        }

        /// <summary> The grids of a lottery (numbered from 0): the first item of each reward of the row. </summary>
        private static List<core.DrawItem.data> DrawGrids(Dictionary<string, string> row)
        {
            List<core.DrawItem.data> grids = new List<core.DrawItem.data>();
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < rewards.Count; i++)
            {
                grids.Add(new core.DrawItem.data { gridNo = i, pondNum = 1, item = PrizeItems(rewards[i])[0] });
            }
            return grids;
        }

        /// <summary> A draw for each Stages[0] crystal recharged, Stages[1] a day at most. </summary>
        private static c2g.S_RechargeLotteryPanel.data RechargeLotteryPanel(Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            c2g.S_RechargeLotteryPanel.data panel = new c2g.S_RechargeLotteryPanel.data
            {
                info = new core.RLActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), needRecharge = limits[0], lotteryMax = limits[1], title = row["Title"], state = row["Title"], pondNum = 1 },
            };
            panel.itemList.AddRange(DrawGrids(row));
            return panel;
        }

        /// <summary> The rebate store: the market (StoreType Stages[0]) sells at Price percent for the activity's days. </summary>
        private static c2g.S_RebateStorePanel.data RebateStorePanel(Dictionary<string, string> row)
        {
            long day = new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            core.RSActivityInfo.data info = new core.RSActivityInfo.data
            {
                aid = ActivityId(row),
                title = row["Title"],
                beginTime = (int)ActivityBegin(row),
                endTime = (int)ActivityEnd(row),
                beginRebate = (int)day,
                endRebate = (int)(day + 86400 - 1),
                store = Ints(row, "Stages")[0],
                discount = Tables.Int(row, "Price", 100),
            };
            info.goodTypes.AddRange(Ints(row, "Rewards"));
            return new c2g.S_RebateStorePanel.data { info = info };
        }

        /// <summary>
        /// The rebate store's percent of the price of a store's goods of a discount type now, as its panel
        /// announces it (the store, the goods types, the days and the day's hours); 0 when none applies.
        /// </summary>
        private static int RebatePercent(int storeType, int discountType)
        {
            Dictionary<string, string> row = ActivityRow("eAT_RebateActivity");
            if (row == null)
            {
                return 0;
            }
            core.RSActivityInfo.data info = RebateStorePanel(row).info;
            Func<int, DateTime> local = seconds => DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
            DateTime now = DateTime.Now;
            bool on = info.store == storeType && info.goodTypes.Contains(discountType) && now >= local(info.beginTime) && now < local(info.endTime)
                && now.TimeOfDay >= local(info.beginRebate).TimeOfDay && now.TimeOfDay < local(info.endRebate).TimeOfDay;
            return on ? info.discount : 0;
        }

        // ---- spending: prizes at Stages crystal spent (Rewards) ----

        /// <summary> Crystal was paid: the spending activities count it and tell the client (47/02, 47/06). </summary>
        private static void CrystalSpent(Connection conn, int price)
        {
            conn.player.crystalSpent += price;
            conn.Send(0x47, 0x02, new c2g.S_NotifyComsumeValue.data { consumeValues = conn.player.crystalSpent });
            Dictionary<string, string> lottery = ActivityRow("eAT_ConsumeActivity");
            if (lottery != null)
            {
                conn.Send(0x47, 0x06, new c2g.S_UpdateConsumeLottery.data { info = ConsumeLotteryInfo(conn.player, lottery) });
            }
        }

        private static c2g.S_QueryComsumeActivity.data ConsumeActivities(Player p, Dictionary<string, string> row)
        {
            c2g.S_QueryComsumeActivity.data reply = new c2g.S_QueryComsumeActivity.data();
            if (p == null || row == null)
            {
                return reply;
            }
            reply.isOpen = true;
            reply.beginDay = (int)ActivityBegin(row);
            reply.endDay = (int)ActivityEnd(row);
            reply.title = row["Title"];
            reply.consumeValues = p.crystalSpent;
            List<int> limits = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < limits.Count && i < rewards.Count; i++)
            {
                reply.activityList.Add(new core.ConsumeActivityInfo.data { id = i + 1, consumeLimit = limits[i], rewards = rewards[i], achieved = Claimed(p, ActivityId(row)).Contains(i + 1) ? 1 : 0 });
            }
            return reply;
        }

        private void OnRequestConsumeActivity(Connection conn, NetworkPacket packet)
        {
            c2g.C_RequestConsumeActivity.data req = packet.GetPacketData<c2g.C_RequestConsumeActivity.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_GiftConsume");
            core.ConsumeActivityInfo.data stage = ConsumeActivities(conn.player, row).activityList.FirstOrDefault(a => a.id == req.id);
            bool ok = stage != null && ClaimStage(conn, ActivityId(row), stage.id, stage.rewards, conn.player.crystalSpent >= stage.consumeLimit);
            if (ok)
            {
                stage.achieved = 1;
            }
            conn.Reply(packet, new c2g.S_RequestConsumeActivity.data { success = ok, info = stage });
        }

        /// <summary> A draw for each Stages[0] crystal spent, Stages[1] in all; the grids are the row's Rewards. </summary>
        private static core.CLActivityInfo.data ConsumeLotteryInfo(Player p, Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            int used = Count(p, ActivityId(row));
            int earned = Math.Min(limits[1], p.crystalSpent / limits[0]);
            return new core.CLActivityInfo.data
            {
                beginTime = (int)ActivityBegin(row),
                endTime = (int)ActivityEnd(row),
                needConsume = limits[0] - p.crystalSpent % limits[0],
                lotteryRemain = Math.Max(0, earned - used),
                lotteryMax = limits[1],
                lotteryUsed = used,
                title = row["Title"],
                state = row["Title"],
                pondNum = 1,
            };
        }

        private static c2g.S_GetConsumeLotteryPanel.data ConsumeLotteryPanel(Player p, Dictionary<string, string> row)
        {
            c2g.S_GetConsumeLotteryPanel.data panel = new c2g.S_GetConsumeLotteryPanel.data { info = ConsumeLotteryInfo(p, row) };
            panel.itemList.AddRange(DrawGrids(row));
            return panel;
        }

        /// <summary> A consume draw (47/05): a grid at random, its reward given; the reply names the grid, then the counts (47/06). </summary>
        private void OnSubmitConsumeLottery(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_ConsumeActivity");
            if (row == null || ConsumeLotteryInfo(conn.player, row).lotteryRemain <= 0)
            {
                conn.Reply(packet, new c2g.S_SubmitConsumeLottery.data { ret = core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes });
                return;
            }
            List<int> rewards = Ints(row, "Rewards");
            int grid = activityRandom.Next(rewards.Count);
            conn.player.activityCount[ActivityId(row)] = Count(conn.player, ActivityId(row)) + 1;
            GiveReward(conn, rewards[grid]);
            conn.Reply(packet, new c2g.S_SubmitConsumeLottery.data { ret = core.ProtoEnum.GeneralErrorResult.OK, grid = grid });
            conn.Send(0x47, 0x06, new c2g.S_UpdateConsumeLottery.data { info = ConsumeLotteryInfo(conn.player, row) });
        }
    }
}
