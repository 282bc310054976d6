using Xunit;

namespace Game.Tests
{
    /// <summary>The city's card windows, opened as a player opens them, showing what the server sent.</summary>
    public class HeroTests
    {
        const string Function = "click UI Root/MainWindow/Tge_Function/";

        [Fact]
        public void CultivateAndDivinationShowTheServersStateAndAFreeDrawGivesACard()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Hero1") +
                Function + "PanelVertical/Function/Btn_Cultivate\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Function + "PanelHorizontal/Function/Btn_Divination\nwait 3\ndump\n" +
                "click UI Root/DivinationWindow/Grid/Container_Normal/Btn_Reverse/Panel/Btn_DrawOnce\nwait 12\ndump\n");

            // The cultivate button opens the card level-up tab, listing the one card the server gave.
            Assert.Contains("UI Root/UpgradeCardWindow/Lbl_CardAmount = \"[00FF00]1[-]/100\"", screen);
            // The draw window opens on the server's draw state: today's free draws (RefRandomCard FreeTimes) and costs.
            const string Normal = "UI Root/DivinationWindow/Grid/Container_Normal/Btn_Reverse/Panel/";
            Assert.Contains(Normal + "Lbl_SpendOne = \"免费\"", screen);
            Assert.Contains(Normal + "Lbl_SpendTen = \"9000\"", screen);
            Assert.Contains("Grid/Container_Rare/Btn_Reverse/Panel/Lbl_SpendTen = \"900\"", screen);
            // The free draw gives a card from the table's pool: the server adds it, the result shows it.
            Assert.Equal(2, GameServer.Store.FindPlayerByName("Hero1").cards.Count);
            Assert.Matches("UI Root/DivinationResultWindow/.*Lbl_CardName = \"\\[b\\][^\"]+\"", screen);
        }
    }
}
