using Xunit;

namespace Game.Tests
{
    /// <summary>The daily sign-in window that opens on entering the city.</summary>
    public class SignTests
    {
        [Fact]
        public void SigningInOnEntryMarksTheFirstDayAndGivesItsGold()
        {
            Servers servers = Servers.Start();
            // The city as ToCity reaches it, but before Back closes the sign-in window.
            string toCity = Servers.ToCity("Sign1").Replace("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n", string.Empty);

            string screen = Servers.RunHost(toCity + "click UI Root/ActSignWindow/Btn_Sign\nwait 3\ndump\n");

            // Day 1 of every month in the shipped RefSignInInfo is RefReward 101: 1000 gold.
            const string Day1 = "UI Root/ActSignWindow/UISv_SignList/Panel/00000000/";
            Assert.Contains(Day1 + "Lbl_SignEd", screen);
            Assert.DoesNotContain(Day1 + "Lbl_Day", screen);
            Assert.Contains("UI Root/ActSignWindow/UISv_SignList/Panel/00000001/Lbl_Day = \"第2天\"", screen);
            Assert.Contains("UI Root/ActSignWindow/Lbl_CountSignNUM = \"本月已签到1次\"", screen);
            Assert.Contains("UI Root/ActSignWindow/Lbl_Signed", screen);
            Assert.Contains("/Group_Gold/Lbl_Value = \"" + (servers.settings.newPlayer["money"] + 1000) + "\"", screen);
        }
    }
}
