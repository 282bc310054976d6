using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>Daily tasks, achievements and the online reward, run through the server as a player runs them.</summary>
    public class TaskTests
    {
        const string Daily = "UI Root/MissionAndAchieveWindow/Container_Daily/UISv_DailyTask/Panel/UIGrid/";
        const string Achieve = "UI Root/MissionAndAchieveWindow/Container_Achieve/UISv_Achieve/Panel/UIGrid/";

        [Fact]
        public void TaskGoLeadsToItsPlaceItsPrizeAndTheAchievementAreClaimedAndTheOnlineRewardAfterItsTime()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Tsk1") +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Task\nwait 3\n" +
                "click " + Daily + "1_0000000004/Btn_Go\nwait 2\ndump\n" +
                "click UI Root/BuyGoldWindow/Btn_Exchange\nwait 2\n" +
                "click UI Root/BuyGoldWindow/Btn_Out\nwait 1\ndump\n" +
                "click " + Daily + "0_0000000004/Btn_Get\nwait 2\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\ndump\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Task\nwait 3\n" +
                "click UI Root/MissionAndAchieveWindow/Tge_Achieve\nwait 1\n" +
                "click " + Achieve + "0_0000000001/Btn_Get\nwait 2\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/MainWindow/Btn_OnlineTime\nwait 2\ndump\n" +
                "click UI Root/OnlineTimeWindow/CloseOnBlur(Clone)\nwait 1\ndump\nclick UI Root/MainWindow/Btn_OnlineTime\nwait 2\n" +
                "click UI Root/OnlineTimeWindow/Btn_Get\nwait 2\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The gold-buy task (RefTask 4) goes to the gold purchase.
            Assert.Contains("UI Root/BuyGoldWindow/Btn_Exchange", dumps[1]);
            // One buy finishes it and reaches the achievement's first stage: both wait to be claimed.
            Assert.Contains(Daily + "0_0000000004/Btn_Get", dumps[2]);
            Assert.Contains(Achieve + "0_0000000001/Btn_Get", dumps[2]);
            Assert.Contains("UI Root/MissionAndAchieveWindow/Tge_Daily/Lbl_TimeTip = \"1\"", dumps[2]);
            // The task's prize (RefReward 105: 300 gold) on top of the 1000 bought.
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"300\"", dumps[3]);
            Assert.Contains("Container_Back/Group_Gold/Lbl_Value = \"11300\"", dumps[3]);
            Assert.DoesNotContain(Daily + "0_0000000004", dumps[3]);
            // In the city the task button's mark counts the achievement waiting.
            Assert.Contains("UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Task/Lbl_Tag\n", dumps[4]);
            // The achievement's first prize (RefReward 106: 30 crystal); then its next stage, 1 of 5.
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/5000002/Lbl_Num = \"30\"", dumps[5]);
            Assert.Contains("Container_Back/Group_Crystal/Lbl_Value = \"120\"", dumps[5]);
            Assert.Contains(Achieve + "1_0000000001/Lbl_Now = \"1/5\"", dumps[6]);
            Assert.DoesNotContain(Achieve + "1_0000000001/Btn_Get", dumps[6]);
            // The online reward window closes on a tap beside it; twenty seconds online, the first online
            // reward (RefReward 107: 200 gold, an item).
            Assert.Contains("UI Root/OnlineTimeWindow/Container_Bg/Lbl_Title = \"在线奖励\"", dumps[7]);
            Assert.DoesNotContain("\nUI Root/OnlineTimeWindow\n", dumps[8]);
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"200\"", dumps[9]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"11500\"", dumps[9]);
        }

        [Fact]
        public void OnlineRewardsWaitTheirTimeInOrderAndAchievementStagesOpenTheirPrizesInTurn()
        {
            Servers servers = Servers.Start();
            using (GameLink link = new GameLink(servers, "Rule3"))
            {
                // The first reward waits its OnlineSeconds: fetched early it is refused.
                c2g.S_RefreshOnlineAwardInfo.data info = link.Request<c2g.S_RefreshOnlineAwardInfo.data>(c2g.make_C0c02_RefreshOnlineAwardInfo.Make(), 0x0c, 0x02);
                Assert.Equal(1, info.nextAwardID);
                Assert.InRange(info.remainTime, 1, 20);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNotActive, link.Request<c2g.S_FetchOnlineAward.data>(c2g.make_C0c01_FetchOnlineAward.Make(1), 0x0c, 0x01).ret);
                lock (GameServer.Listener.Gate)
                {
                    link.player.lastLogin -= 60;
                }
                // Its time passed: not another reward, then the first, and the second's wait begins.
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNotActive, link.Request<c2g.S_FetchOnlineAward.data>(c2g.make_C0c01_FetchOnlineAward.Make(2), 0x0c, 0x01).ret);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.GR_OK, link.Request<c2g.S_FetchOnlineAward.data>(c2g.make_C0c01_FetchOnlineAward.Make(1), 0x0c, 0x01).ret);
                info = link.Next(0x0c, 0x02).GetPacketData<c2g.S_RefreshOnlineAwardInfo.data>();
                Assert.Equal(2, info.nextAwardID);
                Assert.InRange(info.remainTime, 290, 300);

                // Achievement 1 (gold buys, stages 1 and 5): each stage reached opens its own prize once.
                lock (GameServer.Listener.Gate)
                {
                    link.player.crystal = 1000;
                }
                link.Request(c2g.make_C0272_Sacrifice.Make(), 0x02, 0x72);
                c2g.S_LoadAchievePrizeList.data prizes = link.Request<c2g.S_LoadAchievePrizeList.data>(c2g.make_C024b_LoadAchievePrizeList.Make(), 0x02, 0x4b);
                Assert.Equal(1, Assert.Single(prizes.prizeList).achieveCount);
                for (int i = 0; i < 4; i++)
                {
                    link.Request(c2g.make_C0272_Sacrifice.Make(), 0x02, 0x72);
                }
                prizes = link.Request<c2g.S_LoadAchievePrizeList.data>(c2g.make_C024b_LoadAchievePrizeList.Make(), 0x02, 0x4b);
                Assert.Equal(new[] { 1, 2 }, prizes.prizeList.ConvertAll(p => p.achieveCount).ToArray());
                c2g.S_LoadAchieveList.data list = link.Request<c2g.S_LoadAchieveList.data>(c2g.make_C0249_LoadAchieveList.Make(), 0x02, 0x49);
                Assert.Equal(1, list.achieveList[0].isCompleted);
                Assert.Equal(5, list.achieveList[0].completeCount);

                // A prize claimed once: a second claim of it is refused.
                long sid = prizes.prizeList[1].sId;
                Assert.True(link.Request<c2g.S_PickUpAchievePrize.data>(c2g.make_C024c_PickUpAchievePrize.Make(sid), 0x02, 0x4c).success);
                Assert.False(link.Request<c2g.S_PickUpAchievePrize.data>(c2g.make_C024c_PickUpAchievePrize.Make(sid), 0x02, 0x4c).success);
                Assert.Single(link.Request<c2g.S_LoadAchievePrizeLogList.data>(c2g.make_C024e_LoadAchievePrizeLogList.Make(), 0x02, 0x4e).prizeLogList);
            }
        }
    }
}
