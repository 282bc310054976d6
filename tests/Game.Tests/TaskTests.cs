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
                "click " + Daily + "1_0000000003/Btn_Go\nwait 2\ndump\n" +
                "click UI Root/BuyGoldWindow/Btn_Exchange\nwait 2\n" +
                "click UI Root/BuyGoldWindow/Btn_Out\nwait 1\ndump\n" +
                "click " + Daily + "0_0000000003/Btn_Get\nwait 2\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                "click UI Root/MissionAndAchieveWindow/Tge_Achieve\nwait 1\n" +
                "click " + Achieve + "0_0000000001/Btn_Get\nwait 2\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/MainWindow/Btn_OnlineTime\nwait 2\n" +
                "click UI Root/OnlineTimeWindow/Btn_Get\nwait 2\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The gold-buy task (RefTask 3) goes to the gold purchase.
            Assert.Contains("UI Root/BuyGoldWindow/Btn_Exchange", dumps[1]);
            // One buy finishes it and reaches the achievement's first stage: both wait to be claimed.
            Assert.Contains(Daily + "0_0000000003/Btn_Get", dumps[2]);
            Assert.Contains(Achieve + "0_0000000001/Btn_Get", dumps[2]);
            Assert.Contains("UI Root/MissionAndAchieveWindow/Tge_Daily/Lbl_TimeTip = \"1\"", dumps[2]);
            // The task's prize (RefReward 105: 300 gold) on top of the 1000 bought.
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"300\"", dumps[3]);
            Assert.Contains("Container_Back/Group_Gold/Lbl_Value = \"11300\"", dumps[3]);
            Assert.DoesNotContain(Daily + "0_0000000003", dumps[3]);
            // The achievement's first prize (RefReward 106: 30 crystal); then its next stage, 1 of 5.
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/5000002/Lbl_Num = \"30\"", dumps[4]);
            Assert.Contains("Container_Back/Group_Crystal/Lbl_Value = \"120\"", dumps[4]);
            Assert.Contains(Achieve + "1_0000000001/Lbl_Now = \"1/5\"", dumps[5]);
            Assert.DoesNotContain(Achieve + "1_0000000001/Btn_Get", dumps[5]);
            // Twenty seconds online: the first online reward (RefReward 107: 200 gold, an item).
            Assert.Contains("GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"200\"", dumps[6]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"11500\"", dumps[6]);
        }
    }
}
