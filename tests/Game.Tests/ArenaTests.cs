using Xunit;

namespace Game.Tests
{
    /// <summary>The arena select window and the arena it opens, driven as a player drives them.</summary>
    public class ArenaTests
    {
        const string Select = "UI Root/ArenaSelectWindow/";

        [Fact]
        public void ArenaSelectFillsTheCentredPanelAndTheArenaListsTheServersOpponents()
        {
            Servers.Start();
            Servers.RunHost(Servers.ToCity("ArFoe1"));

            string screen = Servers.RunHost(Servers.ToCity("Arena1") +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 4\ndump\n" +
                "click " + Select + "Btn_Right\nwait 2\nclick " + Select + "Btn_Right\nwait 2\n" +
                "click " + Select + "Btn_Right\nwait 2\ndump\n" +
                "click " + Select + "Btn_Right\nwait 2\n" +
                "click " + Select + "UISv_Select/Panel/Container_Arena\nwait 4\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);

            // The arena card is centred first; three steps right (sky, honor, ladder) centre the
            // ladder card, which shows the season the server sent.
            const string Season = "Container_LadderArena/Container_Info/Lbl_Time = \"第1赛季:";
            Assert.DoesNotContain(Season, dumps[1]);
            Assert.Contains(Season, dumps[2]);
            // One more step wraps round to the arena card; a tap opens the arena, with the player
            // ranked just above among the opponents.
            Assert.Matches("UI Root/ArenaPrepareWindow/Spt_Opponent[1-3]/Prefab_PlayerGroup/Lbl_Name = \"ArFoe1\"", dumps[3]);
        }
    }
}
