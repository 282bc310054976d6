// Stand-in for the game server: the activities that give prizes for what the player reaches or
// buys: sprint level, investment plans (RefInvest, RefInvestmentreward), the exclusive gift, VIP
// gifts, the new server's seven days and the returning player's days. Panels are pushed at login
// and again after each claim, from the activity's RefActivity row.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Investment plans bought (Investment_Type, 0 for the single plan) and the day each was bought. </summary>
        public Dictionary<int, DateTime> plansBought = new Dictionary<int, DateTime>();
    }

    public partial class GameServerStub
    {
        private void RegisterActivityWelfare()
        {
            activityPanels["eAT_QuickLevel"] = (c, row) => c.Send(0x0c, 0x12, new c2g.S_QuickenLevelUpGiftPanel.data { info = SprintInfo(row), reward = SprintReward(c.player, row) });
            On("QuickenLevelUpRankList", OnQuickenLevelUpRankList);
            On("FetchQuickenLevelUpGift", OnFetchQuickenLevelUpGift);
            activityPanels["eAT_LevelUp"] = (c, row) => c.Send(0x0c, 0x16, InvestmentPanel(c.player, row));
            On("BuyInvestmentFund", OnBuyInvestmentFund);
            On("FetchInvestmentIncome", OnFetchInvestmentIncome);
            activityPanels["eAT_InvestmentEn"] = (c, row) => c.Send(0x0c, 0xb5, NewInvestmentPanel(c.player, row));
            On("BuyNewInvestmentFund", OnBuyNewInvestmentFund);
            On("FetchIncome", OnFetchIncome);
            activityPanels["eAT_ExclusiveActivity"] = (c, row) => c.Send(0x0c, 0x54, SignPrizePanel(c.player, row));
            On("AcceptSignPrize", OnAcceptSignPrize);
            activityPanels["eAT_Vip"] = (c, row) => c.Send(0x0c, 0x70, VipAwardPanel(c.player, row));
            On("FetchVipWelAward", (c, p) => OnFetchVipAward(c, p, false));
            On("FetchVipHorAward", (c, p) => OnFetchVipAward(c, p, true));
            activityPanels["eAT_NewServerPrize"] = (c, row) => c.Send(0x0c, 0x5a, NewServerPanel(c.player, row));
            On("ReceiveNewServerReward", OnReceiveNewServerReward);
            activityPanels["eAT_PlayerReturn"] = (c, row) => c.Send(0x10, 0x81, ReturnPlayerInfo(c.player, row));
            On("ReturnPlayerActivityInfo", (c, p) => c.Reply(p, ReturnPlayerInfo(c.player, ActivityRow("eAT_PlayerReturn"))));
            On("ReturnPlayerActivityAcceptPrize", OnReturnPlayerAcceptPrize);
        }

        /// <summary> The activity of a type the player asks about, when the server runs it and the player is in. </summary>
        private static Dictionary<string, string> PlayerActivity(Connection conn, string type)
        {
            return conn.player == null ? null : ActivityRow(type);
        }

        // ---- sprint level: Stages = team level, rank within; the prize when both are reached ----

        private static core.QLActivityInfo.data SprintInfo(Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            return new core.QLActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"], tlvLimit = limits[0], rankLimit = limits[1] };
        }

        /// <summary> This server's players by team level (then the older role), as the sprint and level rankings list them. </summary>
        private static List<Player> LevelOrder(Player p)
        {
            return ServerPlayers(p).OrderByDescending(x => x.teamLevel).ThenByDescending(x => x.exp).ThenBy(x => x.id).ToList();
        }

        private static core.QLActivityAward.data SprintReward(Player p, Dictionary<string, string> row)
        {
            List<int> limits = Ints(row, "Stages");
            int id = ActivityId(row);
            int rank = LevelOrder(p).IndexOf(p) + 1;
            core.QLActivityAward.data reward = new core.QLActivityAward.data { awardID = id, status = StageStatus(p, id, 0, p.teamLevel >= limits[0] && rank <= limits[1]) };
            reward.itemList.AddRange(PrizeItems(Ints(row, "Rewards")[0]));
            return reward;
        }

        private void OnQuickenLevelUpRankList(Connection conn, NetworkPacket packet)
        {
            c2g.S_QuickenLevelUpRankList.data reply = new c2g.S_QuickenLevelUpRankList.data();
            if (conn.player != null)
            {
                List<Player> ranked = LevelOrder(conn.player);
                for (int i = 0; i < ranked.Count; i++)
                {
                    reply.rankList.Add(new core.ActivityRankPlayer.data { cid = ranked[i].id, name = ranked[i].name, icon = ranked[i].iconId, rank = i + 1, score = ranked[i].teamLevel, teamLv = ranked[i].teamLevel });
                }
                reply.curRank = ranked.IndexOf(conn.player) + 1;
            }
            conn.Reply(packet, reply);
        }

        private void OnFetchQuickenLevelUpGift(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_QuickLevel");
            if (row == null)
            {
                return;
            }
            bool reached = SprintReward(conn.player, row).status == 1;
            bool ok = ClaimStage(conn, ActivityId(row), 0, Ints(row, "Rewards")[0], reached);
            conn.Reply(packet, new c2g.S_FetchQuickenLevelUpGift.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kLowLevel });
            conn.Send(0x0c, 0x14, new c2g.S_UpdateQuickenLevelUpGift.data { reward = SprintReward(conn.player, row) });
        }

        // ---- investment plan: bought with Price crystal; then each RefInvest level gives its Earnings in crystal ----

        private static c2g.S_InvestmentPlanPanel.data InvestmentPanel(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            bool bought = p.plansBought.ContainsKey(0);
            core.IPActivityInfo.data info = new core.IPActivityInfo.data { isBuyFund = bought ? 1 : 0, fundPrice = Tables.Int(row, "Price", 0), beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"] };
            c2g.S_InvestmentPlanPanel.data panel = new c2g.S_InvestmentPlanPanel.data { info = info };
            foreach (Dictionary<string, string> level in Tables.Rows("RefInvest"))
            {
                core.StageAwardInfo.data stage = InvestmentStage(p, id, level, bought);
                info.incomeTotal += stage.itemList[0].count;
                info.fetchedTotal += stage.status == 2 ? stage.itemList[0].count : 0;
                panel.awardList.Add(stage);
            }
            return panel;
        }

        private static core.StageAwardInfo.data InvestmentStage(Player p, int activity, Dictionary<string, string> level, bool bought)
        {
            int lv = Tables.Int(level, "Level", 0);
            int rewardId = Tables.Int(level, "ID", 0);
            core.StageAwardInfo.data stage = new core.StageAwardInfo.data { stage = lv, lv = lv, rewardID = rewardId, status = StageStatus(p, activity, rewardId, bought && p.teamLevel >= lv) };
            stage.itemList.Add(new core.UniformItem.data { itemID = 2, count = Tables.Int(level, "Earnings", 0) });
            return stage;
        }

        private void OnBuyInvestmentFund(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelUp");
            if (row == null)
            {
                return;
            }
            bool ok = !conn.player.plansBought.ContainsKey(0) && Pay(conn, false, Tables.Int(row, "Price", 0));
            if (ok)
            {
                conn.player.plansBought[0] = DateTime.Today;
                conn.Send(0x0c, 0x16, InvestmentPanel(conn.player, row));
            }
            conn.Reply(packet, new c2g.S_BuyInvestmentFund.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoPower });
        }

        private void OnFetchInvestmentIncome(Connection conn, NetworkPacket packet)
        {
            c2g.C_FetchInvestmentIncome.data req = packet.GetPacketData<c2g.C_FetchInvestmentIncome.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_LevelUp");
            Dictionary<string, string> level = Tables.Row("RefInvest", "ID", req.rewardID.ToString());
            if (row == null || level == null)
            {
                return;
            }
            core.StageAwardInfo.data stage = InvestmentStage(conn.player, ActivityId(row), level, conn.player.plansBought.ContainsKey(0));
            bool ok = stage.status == 1;
            if (ok)
            {
                Claimed(conn.player, ActivityId(row)).Add(req.rewardID);
                GiveItem(conn, 2, stage.itemList[0].count);
                conn.Send(0x0c, 0x16, InvestmentPanel(conn.player, row));
            }
            conn.Reply(packet, new c2g.S_FetchInvestmentIncome.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kLowLevel });
        }

        // ---- new investment: three plans of RefInvestmentreward (a prize a day for seven days from the purchase) ----

        private static c2g.S_NewInvestmentPanel.data NewInvestmentPanel(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            c2g.S_NewInvestmentPanel.data panel = new c2g.S_NewInvestmentPanel.data { info = new core.NIActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), activityName = row["Title"] } };
            foreach (Dictionary<string, string> day in Tables.Rows("RefInvestmentreward").OrderBy(r => Tables.Int(r, "ID", 0)))
            {
                int rewardId = Tables.Int(day, "ID", 0);
                int dayIdx = Tables.Int(day, "day", 0);
                DateTime bought;
                bool reached = p.plansBought.TryGetValue((int)PlanType(day), out bought) && (DateTime.Today - bought).Days + 1 >= dayIdx;
                core.StageAwardInfo.data stage = new core.StageAwardInfo.data { stage = rewardId, lv = dayIdx, rewardID = rewardId, status = StageStatus(p, id, rewardId, reached) };
                stage.itemList.AddRange(PrizeItems(Tables.Int(day, "rewardID", 0)));
                panel.awardList.Add(stage);
            }
            return panel;
        }

        private static Investment_Type PlanType(Dictionary<string, string> day)
        {
            return (Investment_Type)Enum.Parse(typeof(Investment_Type), day["type"], true);
        }

        /// <summary> Buys a plan (0c/b8): its first day's price in crystal; the panel again (0c/b5) is the answer. </summary>
        private void OnBuyNewInvestmentFund(Connection conn, NetworkPacket packet)
        {
            c2g.C_BuyNewInvestmentFund.data req = packet.GetPacketData<c2g.C_BuyNewInvestmentFund.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_InvestmentEn");
            Dictionary<string, string> first = Tables.Rows("RefInvestmentreward").FirstOrDefault(r => PlanType(r) == req.type && Tables.Int(r, "day", 0) == 1);
            if (row == null || first == null || conn.player.plansBought.ContainsKey((int)req.type) || conn.player.vipLevel < Tables.Int(first, "vipLv", 0))
            {
                return;
            }
            if (Pay(conn, false, Tables.Int(first, "price", 0)))
            {
                conn.player.plansBought[(int)req.type] = DateTime.Today;
                conn.Send(0x0c, 0xb5, NewInvestmentPanel(conn.player, row));
            }
        }

        /// <summary> A day of a bought plan (0c/b6): its RefReward, then the panel again. </summary>
        private void OnFetchIncome(Connection conn, NetworkPacket packet)
        {
            c2g.C_FetchIncome.data req = packet.GetPacketData<c2g.C_FetchIncome.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_InvestmentEn");
            if (row == null)
            {
                return;
            }
            core.StageAwardInfo.data stage = NewInvestmentPanel(conn.player, row).awardList.FirstOrDefault(s => s.rewardID == req.rewardID);
            Dictionary<string, string> day = Tables.Row("RefInvestmentreward", "ID", req.rewardID.ToString());
            if (stage != null && ClaimStage(conn, ActivityId(row), req.rewardID, Tables.Int(day, "rewardID", 0), stage.status == 1))
            {
                conn.Send(0x0c, 0xb5, NewInvestmentPanel(conn.player, row));
            }
        }

        // ---- exclusive gift: one prize, taken once ----

        private static c2g.S_SignPrizePannel.data SignPrizePanel(Player p, Dictionary<string, string> row)
        {
            c2g.S_SignPrizePannel.data panel = new c2g.S_SignPrizePannel.data
            {
                beginTime = (int)ActivityBegin(row),
                endTime = (int)ActivityEnd(row),
                title = row["Title"],
                status = StageStatus(p, ActivityId(row), 0, true),
                rewardGetBegin = (int)ActivityBegin(row),
                rewardGetEnd = (int)ActivityEnd(row),
            };
            panel.itemList.AddRange(PrizeItems(Ints(row, "Rewards")[0]));
            return panel;
        }

        private void OnAcceptSignPrize(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_ExclusiveActivity");
            if (row == null)
            {
                return;
            }
            bool ok = ClaimStage(conn, ActivityId(row), 0, Ints(row, "Rewards")[0], true);
            conn.Reply(packet, new c2g.S_AcceptSignPrize.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes });
            conn.Send(0x0c, 0x54, SignPrizePanel(conn.player, row));
        }

        // ---- VIP gifts: at each VIP level of Stages a free gift (Rewards) and one bought for Price crystal ----

        private static c2g.S_FetchVipAwardPanel.data VipAwardPanel(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            List<int> levels = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            int price = Tables.Int(row, "Price", 0);
            c2g.S_FetchVipAwardPanel.data panel = new c2g.S_FetchVipAwardPanel.data
            {
                info = new core.VipActivityInfo.data
                {
                    title = row["Title"],
                    welStatus = Claimed(p, id).Contains(p.vipLevel) ? (int)core.Time.Eparam.ACT_UFD_FETCH : (int)core.Time.Eparam.ACT_UFD_GET,
                    honorStatus = Claimed(p, -id).Contains(p.vipLevel) ? (int)core.Time.Eparam.ACT_UFD_FETCH : (int)core.Time.Eparam.ACT_UFD_GET,
                    beginTime = (int)ActivityBegin(row),
                    endTime = (int)ActivityEnd(row),
                },
            };
            for (int i = 0; i < levels.Count && i < rewards.Count; i++)
            {
                core.VipGiftAward.data welfare = new core.VipGiftAward.data { vipLevel = levels[i], rewardID = rewards[i] };
                welfare.itemList.AddRange(PrizeItems(rewards[i]));
                panel.welfareList.Add(welfare);
                core.VipGiftAward.data honor = new core.VipGiftAward.data { vipLevel = levels[i], rewardID = rewards[i], price = price * 2, rebatePrice = price };
                honor.itemList.AddRange(PrizeItems(rewards[i]));
                panel.honorList.Add(honor);
            }
            return panel;
        }

        /// <summary> The gift of the player's VIP level: the free one, or the one bought for Price crystal. </summary>
        private void OnFetchVipAward(Connection conn, NetworkPacket packet, bool bought)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_Vip");
            int index = Ints(row, "Stages").IndexOf(conn.player == null ? -1 : conn.player.vipLevel);
            if (row == null || index < 0)
            {
                return;
            }
            // The bought gift is kept apart from the free one of the same level (under the negative id).
            int key = bought ? -ActivityId(row) : ActivityId(row);
            bool ok = !Claimed(conn.player, key).Contains(conn.player.vipLevel) && (!bought || Pay(conn, false, Tables.Int(row, "Price", 0)))
                && ClaimStage(conn, key, conn.player.vipLevel, Ints(row, "Rewards")[index], true);
            core.ProtoEnum.GeneralErrorResult ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes;
            if (bought)
            {
                conn.Reply(packet, new c2g.S_FetchVipHorAward.data { ret = ret });
            }
            else
            {
                conn.Reply(packet, new c2g.S_FetchVipWelAward.data { ret = ret });
            }
            conn.Send(0x0c, 0x70, VipAwardPanel(conn.player, row));
        }

        // ---- new server's seven days: day i's task is team level Stages[i], open from the server's day i ----

        private static c2g.S_NewServerPanel.data NewServerPanel(Player p, Dictionary<string, string> row)
        {
            int id = ActivityId(row);
            int openDay = (DateTime.Today - DateTimeOffset.FromUnixTimeSeconds(Program.OpenTime).LocalDateTime.Date).Days + 1;
            List<int> levels = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_NewServerPanel.data panel = new c2g.S_NewServerPanel.data { info = new core.NSActivityInfo.data { beginTime = (int)ActivityBegin(row), endTime = (int)ActivityEnd(row), title = row["Title"], curOpenDay = openDay } };
            for (int i = 0; i < levels.Count && i < rewards.Count; i++)
            {
                core.NSTask.data task = new core.NSTask.data
                {
                    awardID = i + 1,
                    openDay = i + 1,
                    status = StageStatus(p, id, i + 1, i + 1 <= openDay && p.teamLevel >= levels[i]),
                    progress = Math.Min(p.teamLevel, levels[i]),
                    achieveCount = levels[i],
                    curCount = Math.Min(p.teamLevel, levels[i]),
                };
                task.itemList.AddRange(PrizeItems(rewards[i]));
                panel.taskList.Add(task);
            }
            return panel;
        }

        private void OnReceiveNewServerReward(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReceiveNewServerReward.data req = packet.GetPacketData<c2g.C_ReceiveNewServerReward.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_NewServerPrize");
            core.NSTask.data task = row == null ? null : NewServerPanel(conn.player, row).taskList.FirstOrDefault(t => t.awardID == req.awardID);
            // A day not reached or taken already is refused: the panel answers unchanged.
            if (task != null)
            {
                ClaimStage(conn, ActivityId(row), req.awardID, Ints(row, "Rewards")[req.awardID - 1], task.status == 1);
                conn.Send(0x0c, 0x5a, NewServerPanel(conn.player, row));
            }
        }

        // ---- returning player: a prize a day (Rewards) from the role's first day ----

        private static c2g.S_ReturnPlayerActivityInfo.data ReturnPlayerInfo(Player p, Dictionary<string, string> row)
        {
            c2g.S_ReturnPlayerActivityInfo.data info = new c2g.S_ReturnPlayerActivityInfo.data();
            if (p == null || row == null)
            {
                return info;
            }
            info.name = row["Title"];
            List<int> rewards = Ints(row, "Rewards");
            for (int day = 1; day <= rewards.Count; day++)
            {
                core.ReturnPlayerAward.data award = new core.ReturnPlayerAward.data { dayIdx = day, status = StageStatus(p, ActivityId(row), day, LoginDay(p) >= day) };
                award.itemList.AddRange(PrizeItems(rewards[day - 1]));
                info.awardList.Add(award);
            }
            return info;
        }

        private void OnReturnPlayerAcceptPrize(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReturnPlayerActivityAcceptPrize.data req = packet.GetPacketData<c2g.C_ReturnPlayerActivityAcceptPrize.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_PlayerReturn");
            List<int> rewards = Ints(row, "Rewards");
            bool ok = row != null && req.dayIdx >= 1 && req.dayIdx <= rewards.Count
                && ClaimStage(conn, ActivityId(row), req.dayIdx, rewards[req.dayIdx - 1], LoginDay(conn.player) >= req.dayIdx);
            conn.Reply(packet, new c2g.S_ReturnPlayerActivityAcceptPrize.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.OK : core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes, dayIdx = req.dayIdx });
        }
    }
}
