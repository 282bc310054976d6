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
            // All-receive takes the welcome mail (RefMail 1, a prize mail) and shows its prize.
            string all = Servers.RunHost(Servers.ToCity("Bag1") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Mail\nwait 3\n" +
                "click UI Root/MailWindow/Btn_AllReceive\nwait 3\ndump\n", home);
            lock (Listener.Gate)
            {
                Store.AddMail(Store.FindPlayerByName("Bag1"), 1);
            }

            // A mail's row (named by its send time, unread rows first) opened and taken alone.
            string screen = Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Mail\nwait 3\n" +
                "click UI Root/MailWindow/UISv_MailBox/Panel/UIGrid/0*/Btn_Function\nwait 2\ndump\n" +
                "click UI Root/ActivityRewardWindow/Btn_Get\nwait 3\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick UI Root/MailWindow/Btn_Return\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 4\ndump\n", home);

            Assert.Equal(10, Store.FindPlayerByName("Bag1").items[10]);
            Assert.DoesNotContain("UI Root/MailWindow/UISv_MailBox/Panel/UIGrid/0", all);
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);
            // The mail lists its prize before it is taken; taken, alone or with the others, its prize shows.
            Assert.Contains("UI Root/ActivityRewardWindow/AttachmentExample/ItemGrid/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[1]);
            Assert.Contains("UI Root/ActivityRewardWindow/AttachmentExample/CurrencyGrid/Currency(Clone)/Lbl_Name = \"金币\"", dumps[1]);
            // Its currency grid lays out five to a line (the window's prefab), so placing the items divides by no zero.
            Assert.DoesNotContain("DivideByZeroException", screen);
            foreach (string taken in new[] { all, dumps[2] })
            {
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/8000010/Lbl_Num = \"5\"", taken);
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"100\"", taken);
            }
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Name = \"体力药水\"", screen);
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Num = \"10\"", screen);
        }
    }
}
