using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CrystalNetClient;


using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The activity window opened from the city's activity button: the tabs of the activities the
    /// server runs (its RefActivity rows), each tab's panel and its claim or draw through the server.
    /// </summary>
    public class ActivityTests
    {
        const string Tabs = "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*";

        /// <summary>Opens the tab whose name ends in the activity's kind, then clicks a button of its window.</summary>
        static string Claim(string tab, string window, string button, double wait = 1)
        {
            return Tabs + tab + "\nwait 0.7\nclick UI Root/" + window + "/" + button + "\nwait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
        }

        static void AssertTab(string screen, string kind, string title)
        {
            Assert.Matches("UI Root/ActivityWindow/UISv_ActivityList/Panel/[^/\\n]*" + kind + "/Background/Lbl_NewName = \"" + Regex.Escape(title) + "\"", screen);
        }

        static System.Collections.Generic.List<int> Claimed(GameServer.Player p, int activity)
        {
            System.Collections.Generic.List<int> list;
            return p.activityClaimed.TryGetValue(activity, out list) ? list : new System.Collections.Generic.List<int>();
        }

        [Fact]
        public void LoginPrizesAndGiftsAreTakenOnceAndTheFateDrawTurnsAPrizeForTheHeroTheSevenDayLoginGave()
        {
            Servers servers = Servers.Start();
            const string Bar = "UI Root/PlayerResourceBarWindow/Container_Main/";

            string screen = Servers.RunHost(Servers.ToCity("Act1") +
                "click UI Root/MainWindow/Btn_Activity\nwait 3\ndump\n" +
                Claim("eAT_SevenLogin", "ActivitySevenLogin", "UISv_Login/Panel/UIGrid/a0000000001/Btn_Get") +
                Tabs + "eAT_LevelReward\nwait 0.7\ndump\nclick UI Root/ActivityLevelReward/UISv_Level/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\n" +
                Claim("eAT_Unfixed", "ActivityFestival", "UISv_Login/Panel/UIGrid/a0000000001/Btn_Get") +
                Claim("eAT_ExclusiveActivity", "ActivityLimitGift", "Btn_Go") +
                Claim("eAT_Vip", "ActivityVipGift", "Btn_Go") +
                Claim("NewServerTheSeven", "ActivityNewServer", "Container_Info/Btn_Go") + "dump\n" +
                Claim("eAT_PlayerReturn", "ActivityPlayerReturn", "UISv_Reward/Panel/UIGrid/a0000000001/Btn_Get") +
                Claim("eAT_QuickLevel", "ActivityQuickLevel", "Btn_Green") +
                Claim("eAT_LevelUp", "ActivityInvestment", "Container_Before/Btn_Green") +
                "click UI Root/ActivityInvestment/Container_After/UISv_List/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\n" +
                Claim("eAT_InvestmentEn", "ActivityInvestmentEn", "Container_Before/Btn_Green") +
                "click UI Root/ActivityInvestmentEn/Container_After/UISv_List/Panel/UIGrid/a0000000001/Btn_Get\nwait 1.5\ndump\n" +
                Claim("eAT_FateDrawCard", "ActivityFate", "Btn_Select") +
                "click UI Root/FateSelectHeroWindow/UISv_CardList/Panel/UIGrid/Card1\n" +
                "click UI Root/FateSelectHeroWindow/Btn_Go\nwait 2\n" +
                "click UI Root/ActivityFate/Reward/Reward3/Back\nwait 2\ndump\n" +
                Claim("eAT_Vip", "ActivityVipGift", "Btn_Rule", 0.5) + "click UI Root/VipGiftRewardRuleWindow/Btn_Daily\nwait 0.5\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // A tab for each activity the server runs, titled from its row (RefActivity Title, RefLanguage).
            AssertTab(dumps[1], "eAT_SevenLogin", "七日登录");
            AssertTab(dumps[1], "eAT_LevelReward", "等级奖励");
            AssertTab(dumps[1], "eAT_Unfixed", "节日登录");
            AssertTab(dumps[1], "eAT_ExclusiveActivity", "限时礼包");
            AssertTab(dumps[1], "eAT_Vip", "VIP豪礼");
            AssertTab(dumps[1], "NewServerTheSeven", "新服七日");
            AssertTab(dumps[1], "eAT_PlayerReturn", "神龙回归");
            AssertTab(dumps[1], "eAT_QuickLevel", "冲刺等级");
            AssertTab(dumps[1], "eAT_LevelUp", "等级投资");
            AssertTab(dumps[1], "eAT_InvestmentEn", "英雄投资");
            AssertTab(dumps[1], "eAT_FateDrawCard", "命运抽牌");
            AssertTab(dumps[1], "eAT_SingIn", "每日签到");
            // The level reward's buttons: level 1's prize to take, level 5's for a higher level.
            Assert.Contains("ActivityLevelReward/UISv_Level/Panel/UIGrid/a0000000001/Btn_Get/Lbl_Content = \"领取\"", dumps[2]);
            Assert.Contains("ActivityLevelReward/UISv_Level/Panel/UIGrid/a0000000005/Btn_Get/Lbl_Content = \"等级不足\"", dumps[2]);

            // Gold: seven-day login day 1 (RefReward 2311: 1000 and card 1033), level 1, VIP 0, new server day 1,
            // returning day 1 and sprint level (101: 1000 each). Crystal: festival day 1 (102: +20), the plan
            // bought (-50) and its level 1 (RefInvest: +50), the new plan bought (RefInvestmentreward: -50)
            // and its day 1 (102: +20).
            Assert.Contains(Bar + "Group_Gold/Lbl_Value = \"" + (servers.settings.newPlayer["money"] + 6000) + "\"", dumps[4]);
            Assert.Contains(Bar + "Group_Crystal/Lbl_Value = \"" + (servers.settings.newPlayer["crystal"] - 10) + "\"", dumps[4]);
            Assert.Contains("ActivityInvestmentEn/Container_After/UISv_List/Panel/UIGrid/b0000000001/RewardList/5000002/Lbl_Num = \"20\"", dumps[4]);
            Assert.Contains("ActivityInvestmentEn/Container_After/UISv_List/Panel/UIGrid/a0000000002/Btn_Get/Lbl_Content = \"已错过\"", dumps[4]);
            // The new server's first day, claimed, shows done at once (the panel its claim answers redraws the tab): no button claims it again.
            Assert.Contains("UI Root/ActivityNewServer/Container_Info/Spt_Done\n", dumps[3]);
            Assert.DoesNotContain("UI Root/ActivityNewServer/Container_Info/Btn_Go", dumps[3]);
            GameServer.Player p = GameServer.Store.FindPlayerByName("Act1");
            foreach (int activity in new[] { 1, 2, 1009, 1016 })
            {
                Assert.Equal(new[] { 1 }, Claimed(p, activity));
            }
            Assert.Equal(new[] { 0 }, Claimed(p, 1013));
            // The exclusive gift's two potions went to the bag.
            Assert.True(p.items[10] >= 2);

            // The hero from the seven-day login (its max star 7) is chosen; the card turned at position 3 is one of the row's prizes.
            Assert.Contains(p.cards, c => c.cardId == 1033);
            Assert.Contains(3, p.fate.drawnAt);
            Assert.Matches("UI Root/ActivityFate/Reward/Reward3/Front/[0-9]+/Lbl_Name = \"(金币|钻石|体力药水|小宝箱)\"", dumps[5]);
            Assert.Contains("UI Root/ActivityFate/Lbl_Time = \"今日剩余次数 [FF0000]0[-]\"", dumps[5]);
            // The VIP gift's rules, daily tab: the gifts of VIP 0 and the next level (RefVipAward 2000 + level).
            const string Daily = "UI Root/VipGiftRewardRuleWindow/UISv_VipGift/";
            Assert.Contains(Daily + "Spt_1/Lbl_Vip = \"VIP0\"", dumps[6]);
            Assert.Contains(Daily + "Spt_1/Panel/UIGrid/3000001/Lbl_Num = \"1000\"", dumps[6]);
            Assert.Contains(Daily + "Spt_2/Lbl_Vip = \"VIP1\"", dumps[6]);
            Assert.Contains(Daily + "Spt_2/Panel/UIGrid/5000002/Lbl_Num = \"10\"", dumps[6]);
            // Its week tab's list is hidden meanwhile: one list a tab.
            Assert.DoesNotContain("UI Root/VipGiftRewardRuleWindow/UISv_WelfareGift/", dumps[6]);
        }

        [Fact]
        public void DrawsTradesAndSpendingGiveTheirPrizesAndTheRechargeAndRankingPanelsShowTheServersStages()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Act2") +
                "click UI Root/MainWindow/Btn_Activity\nwait 3\n" +
                Claim("CrystalDraw", "ActivityCrystalDraw", "Btn_Go", 1.5) + "dump\n" +
                Claim("eAT_Turntable", "ActivityRuntableDraw", "Btn_DrawOnce", 1.5) +
                Claim("eAT_TreasureHunt", "ActivitySearch", "Grid/Btn_DrawOnce", 3) + "dump\nclick UI Root/OpenChestsWindow/Btn_Confirm\n" +
                Claim("eAT_ExclusiveActivity", "ActivityLimitGift", "Btn_Go") +
                Claim("eAT_Festival", "ActivityCollect", "UISv_Reward/Panel/UIGrid/a0000000001/Btn_Get") +
                Claim("eAT_SamTradeClub", "ActivityExchangeEn", "UISv_List/Panel/UIGrid/01/Btn_Exchange") +
                Claim("eAT_AgateActivity", "ActivityBuy", "Btn_Buy") +
                Claim("eAT_SaltEquip", "ActivityArmoryEn", "UISv_List/Panel/UIGrid/1/Btn_Buy") + "dump\n" +
                Claim("eAT_ConsumeReward", "ActivityConsumeGift", "UISv_Reward/Panel/UIGrid/001000010/Btn_Get") +
                Claim("eAT_ConsumeActivity", "ActivityConsumeDraw", "Btn_Go", 1.5) + "dump\n" +
                Tabs + "eAT_AccumRecharge\nwait 2\ndump\n" +
                Tabs + "eAT_CallFriend\nwait 2\ndump\n" +
                Tabs + "eAT_RebateActivity\nwait 1\ndump\n" +
                Tabs + "eAT_PowerCompetition\nwait 1\ndump\n" +
                Tabs + "eAT_Turntable\nwait 0.7\nclick UI Root/GetRewardWindow/Btn_OK\nwait 2\ndump\n" +
                "click UI Root/ActivityRuntableDraw/Btn_DrawTen\nwait 1.5\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 0.5\nclick UI Root/ActivityRuntableDraw/Btn_DrawTen\nwait 1\ndump\n" +
                Claim("eAT_AgateActivity", "ActivityBuy", "Btn_Buy") + "click UI Root/ActivityBuy/Btn_Buy\nwait 1\ndump\n" +
                Tabs + "eAT_LevelRank\nwait 1\ndump\n" +
                Tabs + "eAT_DrawCardActivity\nwait 0.7\ndump\nclick UI Root/ActivityDivination/Btn_DrawOnce\nwait 2\ndump\n" +
                "wait 3.5\nclick UI Root/DivinationResultWindow/Panel_Cards/Btn_Confirm\nwait 1\ndump\n" +
                Tabs + "eAT_TreasureHunt\nwait 0.7\nclick UI Root/ActivitySearch/Btn_Rank\nwait 1\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player p = GameServer.Store.FindPlayerByName("Act2");

            // The day's free crystal draw is used: the next costs the row's Price.
            Assert.Contains("UI Root/ActivityCrystalDraw/Btn_Go/Lbl_Cost = \"100\"", dumps[1]);
            Assert.Contains("UI Root/GetRewardWindow", dumps[1]);
            // The turntable's free draw counts in the day's counters; one hunt is counted.
            Assert.Equal(1, p.daily[(int)DailyRefresh_ValueType.TURNTABLE]);
            Assert.Equal(1, p.activityCount[2001]);
            // The hunt's effects fly to its bar and the result window shows the prize drawn.
            Assert.Matches("UI Root/OpenChestsWindow/Reward\\(Clone\\)/Lbl_Name = \"(金币|钻石|体力药水|小宝箱)\"", dumps[2]);
            // The free hunt used, the hunt's button shows the price the server takes for it (RefGeneral TreasyreOnceCost).
            Assert.Contains("UI Root/ActivitySearch/Grid/Btn_DrawOnce/Lbl_Cost = \"100\"", dumps[2]);

            // Festival collection and trade club each took a potion (of the two the exclusive gift gave);
            // agate (10 crystal) and salt equipment (half of 20) were bought: 20 crystal spent.
            Assert.Contains("UI Root/ActivityArmoryEn/UISv_List/Panel/UIGrid/1/Btn_Buy/Lbl_Content = \"已购买\"", dumps[3]);
            foreach (int activity in new[] { 1010, 1025, 1023 })
            {
                Assert.Equal(new[] { 1 }, Claimed(p, activity));
            }
            // The 20 crystal spent reach the spending prize of 10 and two of the spending draws (one a 10): one drawn.
            Assert.Equal(new[] { 1 }, Claimed(p, 1030));
            Assert.Equal(1, p.activityCount[1008]);
            Assert.Contains("UI Root/ActivityConsumeDraw/Information/Lbl_SurplusTime = \"[FEEA00]1[-][FEEA00]/5\"", dumps[4]);
            Assert.Contains("UI Root/ActivityConsumeDraw/Lbl_Time = \"1\"", dumps[4]);

            // Recharge stages stand unreached (no payment is confirmed); the window has closed the spending draw.
            Assert.Contains("UI Root/ActivityRechargeGift/Information/Lbl_DiamondNumber = \"0\"", dumps[5]);
            Assert.Matches("ActivityRechargeGift/UISv_Reward/Panel/UIGrid/[^/]+/Lbl_Text = \"累计充值60钻石\"", dumps[5]);
            Assert.DoesNotContain("UI Root/ActivityConsumeDraw", dumps[5]);
            // Calling friends shows the role's invitation code.
            Assert.Contains("UI Root/ActivityCallFriend/Lbl_Code = \"" + p.id.ToString("X") + "\"", dumps[6]);
            Assert.Contains("UI Root/ActivityRebateStore/Spt_LeftBg/Lbl_NewName = \"金币商店内全部商品8折\"", dumps[7]);
            // The power competition ranks the role by its team's card (1030 at level 1, RefGeneral power factors 1, 1, 0.1:
            // 300 + 10.5 attack, 50 + 5.2 defence, 1000 + 50.5 life).
            Assert.Contains("UI Root/ActivityPowerRank/Info/Lbl_Score = \"471\"", dumps[8]);
            Assert.DoesNotContain("UI Root/ActivityPowerRank/Info/Lbl_Rank = \"0\"", dumps[8]);
            // Each rank's row shows its player's power in the title's {0}, as the level race's its level.
            Assert.Matches("ActivityPowerRank/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Score = \"战力[1-9][0-9]*\"", dumps[8]);
            // The turntable's ten draw takes its price (Stages[0]: 9000 gold) and gives ten prizes, shown together; the
            // gold among them is on the bar. Short of the price again, a second ten draw is refused.
            Func<string, int> gold = dump => int.Parse(Regex.Match(dump, "Group_Gold/Lbl_Value = \"(\\d+)\"").Groups[1].Value);
            Assert.DoesNotContain("UI Root/GetRewardWindow\n", dumps[9]);
            MatchCollection prizes = Regex.Matches(dumps[10], "GetRewardWindow/AttachmentExample/\\w+Grid/(\\d+)/Lbl_Num = \"(\\d+)\"");
            Assert.Equal(10, prizes.Count);
            int goldWon = prizes.Cast<Match>().Where(m => m.Groups[1].Value == "3000001").Sum(m => int.Parse(m.Groups[2].Value));
            Assert.Equal(gold(dumps[9]) - 9000 + goldWon, gold(dumps[10]));
            if (gold(dumps[10]) < 9000)
            {
                Assert.Matches("UI Root/CenterTipsWindow/[^\\n]* = \"金币不足\"", dumps[11]);
                Assert.Equal(gold(dumps[10]), gold(dumps[11]));
            }
            // The agate's last row bought, a click past it is answered: the tab shows it sold out.
            Assert.Equal(new[] { 1, 2 }, Claimed(p, 1022));
            Assert.Contains("UI Root/ActivityBuy/Spt_Finish\n", dumps[12]);
            // The level race shows the time left of its RefActivity row and its prizes by rank (RefReward 101, 102).
            Assert.Contains("UI Root/ActivityLevelRank/Lbl_Time = \"6d ", dumps[13]);
            Assert.Contains("UI Root/ActivityLevelRank/UISv_Rank/Panel/UIGrid/Item1/RewardList/Prefab_Reward0/Lbl_Num = \"1000\"", dumps[13]);
            Assert.Contains("UI Root/ActivityLevelRank/UISv_Rank/Panel/UIGrid/Item2/RewardList/Prefab_Reward0/Lbl_Num = \"20\"", dumps[13]);
            // The first rank's row shows its player's level (the role's own row on a server of its own).
            string first = Regex.Match(dumps[13], "ActivityLevelRank/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Name = \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("ActivityLevelRank/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Score = \"等级" + GameServer.Store.FindPlayerByName(first).teamLevel + "\"", dumps[13]);
            // The divination draw is the card draw of RefRandomCard's Activity row: a card is added and revealed.
            Assert.Contains("UI Root/DivinationResultWindow/Panel_Cards", dumps[15]);
            Assert.Equal(2, p.cards.Count);
            // Before it the role has no divination points and is unranked; the card drawn scores the row's
            // points (Stages[1]: 10), which rank it (the one that draws them) first in the tab and its rows.
            Assert.Contains("UI Root/ActivityDivination/Info/Lbl_Score = \"当前积分：0\"", dumps[14]);
            Assert.Contains("UI Root/ActivityDivination/Info/Lbl_Rank = \"未进入前3名\"", dumps[14]);
            Assert.Contains("UI Root/ActivityDivination/Info/Lbl_Score = \"当前积分：10\"", dumps[16]);
            Assert.Contains("UI Root/ActivityDivination/Info/Lbl_Rank = \"第1名\"", dumps[16]);
            Assert.Contains("UI Root/ActivityDivination/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Name = \"Act2\"", dumps[16]);
            Assert.Contains("UI Root/ActivityDivination/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Score = \"积分10\"", dumps[16]);
            // The hunt's ranking window lists the role by its one hunt (the hunts to rank: Stages[1], 1), with the rank prizes.
            Assert.Contains("UI Root/ActivitySearchRankWindow/Lbl_LimitTip = \"寻宝1次以上可上榜\"", dumps[17]);
            Assert.Contains("UI Root/ActivitySearchRankWindow/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Name = \"Act2\"", dumps[17]);
            Assert.Contains("UI Root/ActivitySearchRankWindow/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Score = \"积分1\"", dumps[17]);
            Assert.Contains("UI Root/ActivitySearchRankWindow/UISv_Rank/Panel/UIGrid/Item2/RewardList/Prefab_Reward0/Lbl_Num = \"20\"", dumps[17]);
            // No panel shows a RefLanguage id for its text (the turntable's name, the salt equipment's goods).
            Assert.DoesNotMatch("= \"(\\[\\w+\\])*[A-Za-z]\\w*_\\w+\"", screen);
        }

        static void Receive(ushort main, ushort sub, object body)
        {
            PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(main, sub, body));
        }

        [Fact]
        public void AnIconPushShowsTheTabOfItsRowsKindAndMarksTheTodoOfTheNumberTheServerSent()
        {
            HostLoop.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            IEnumerator init = PluginSingleton<RefDataMgr>.Instance.Init();
            while (init.MoveNext())
            {
            }
            ActivityMgr activities = PluginSingleton<ActivityMgr>.Instance;
            activities.Init();
            try
            {
                // RefActivity 1029 is the fate draw; the server numbers its todo by the first commit's eAT_FateDraw.
                Receive(0x0c, 0x11, new c2g.S_UpdateActivityIcon.data { activity = 1029, showType = core.ProtoEnum.IconShowType.IST_Forever, todoType = 27, hasTodo = true });
                Assert.Equal(core.ProtoEnum.IconShowType.IST_Forever, activities.GetIconShowType(ActivityType.eAT_FateDrawCard));
                Assert.True(activities.CheckHasActivityTODO(eActivityType.eAT_FateDrawCard));
                // A push of an activity no row names changes no icon.
                Receive(0x0c, 0x11, new c2g.S_UpdateActivityIcon.data { activity = 4242, showType = core.ProtoEnum.IconShowType.IST_Forever, todoType = 9, hasTodo = true });
                Assert.Equal(core.ProtoEnum.IconShowType.Hide, activities.GetIconShowType(ActivityType.eAT_DrawCardActivity));
            }
            finally
            {
                activities.Clear();
            }
        }

        [Fact]
        public void ALevelRewardUpdateChangesTheStageTheWindowsRowHoldsAndAPickedLoginPrizeMovesTheDay()
        {
            ActivityMgr activities = PluginSingleton<ActivityMgr>.Instance;
            activities.Init();
            try
            {
                c2g.S_RequireLevelReward.data list = new c2g.S_RequireLevelReward.data();
                list.rewardList.Add(new core.StageAwardInfo.data { stage = 5, lv = 5, rewardID = 101, status = 1 });
                Receive(0x0a, 0x01, list);
                StageRewardInfo row = activities.levelRewardList[5];
                Receive(0x0a, 0x04, new c2g.S_UpdateLevelReward.data { reward = new core.StageAwardInfo.data { stage = 5, lv = 5, rewardID = 101, status = 2 } });
                Assert.Same(row, activities.levelRewardList[5]);
                Assert.Equal(FetchStatus.FetchStatus_Complete, row.status);

                // Day 2 of the seven-day login, day 1 taken: picking day 2 up marks it and today's as taken.
                c2g.S_LoginPrizeInfo.data prizes = new c2g.S_LoginPrizeInfo.data();
                core.LoginPrizeInfo.data seven = new core.LoginPrizeInfo.data { id = 1 };
                seven.prizeList.AddRange(new[] { 101, 102, 103 });
                seven.pickedUp.Add(1);
                seven.canPickUp.Add(1);
                prizes.prizeInfoList.Add(seven);
                Receive(0x02, 0x77, prizes);
                Receive(0x02, 0x78, new c2g.S_PickUpLoginPrize.data { prizeId = 1, day = 2 });
                Assert.Equal(new[] { 1, 1 }, activities.sevenLoginData.pickedUp);
                Assert.Equal(new[] { 0 }, activities.sevenLoginData.canPickUp);
                Assert.Null(activities.loginPrizes);
            }
            finally
            {
                activities.Clear();
            }
        }
    }
}
