using Xunit;

namespace Game.Tests
{
    /// <summary>The activity window opened from the city's activity button.</summary>
    public class ActivityTests
    {
        [Fact]
        public void ActivityWindowListsTheRunningActivitiesAndShowsTheFateDrawTheServerSent()
        {
            Servers.Start();

            const string Tabs = "UI Root/ActivityWindow/UISv_ActivityList/Panel/";
            string screen = Servers.RunHost(Servers.ToCity("Act1") + "click UI Root/MainWindow/Btn_Activity\nwait 3\n" +
                "click " + Tabs + "b0000000001eAT_FateDrawCard\nwait 2\ndump\n");

            // Fate draw and sign-in always stand; the server runs no login prize or level reward.
            Assert.Contains(Tabs + "b0000000001eAT_FateDrawCard/Background/Lbl_NewName = \"命运抽牌\"", screen);
            Assert.Contains(Tabs + "b0000000001eAT_SingIn/Background/Lbl_NewName = \"每日签到\"", screen);
            Assert.DoesNotContain("eAT_SevenLogin", screen);
            Assert.DoesNotContain("eAT_LevelReward", screen);
            // The fate draw's tab shows the draws left that the server answered (none at VIP 0).
            Assert.Contains("UI Root/ActivityFate/Lbl_Time = \"今日剩余次数 [FF0000]0[-]\"", screen);
        }
    }
}
