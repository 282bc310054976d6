using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The bag, showing the items the server gave the player.</summary>
    public class BagTests
    {
        [Fact]
        public void WelcomeMailItemShowsInTheBagWithItsCount()
        {
            Servers.Start();
            string home = Servers.NewHome();
            string mails = Servers.RunHost(Servers.ToCity("Bag1") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Mail\nwait 3\ndump\n", home);
            // The mail's row is named by its send time; the player taps the row seen on the screen.
            string row = Regex.Match(mails, "UI Root/MailWindow/UISv_MailBox/Panel/UIGrid/([0-9]+)/Btn_Function").Groups[1].Value;

            string screen = Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Mail\nwait 3\n" +
                "click UI Root/MailWindow/UISv_MailBox/Panel/UIGrid/" + row + "/Btn_Function\nwait 2\ndump\n" +
                "click UI Root/ActivityRewardWindow/Btn_Get\nwait 3\n" +
                "click UI Root/MailWindow/UISv_MailBox/Panel/UIGrid/1" + row.Substring(1) + "/Btn_Function\nwait 2\ndump\n" +
                "click UI Root/MailWindow/Btn_Return\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 4\ndump\n", home);

            Assert.Equal(5, Store.FindPlayerByName("Bag1").items[10]);
            // The mail (RefMail 1, a prize-id mail) lists its prize before it is taken and when opened again after.
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);
            foreach (int taken in new[] { 1, 2 })
            {
                Assert.Contains("UI Root/ActivityRewardWindow/AttachmentExample/ItemGrid/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[taken]);
                Assert.Contains("UI Root/ActivityRewardWindow/AttachmentExample/CurrencyGrid/Currency(Clone)/Lbl_Name = \"金币\"", dumps[taken]);
            }
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Name = \"体力药水\"", screen);
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Num = \"5\"", screen);
        }
    }
}
