using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start and the login jobs, run as a player runs them: the Host as its own process with
    /// the stand-in servers, commands typed in, the screen read back with dump.
    /// </summary>
    public class LoginTests
    {
        const string ToCreateRole =
            "wait 8\n" +
            "click UI Root/GameLoginWindow/Btn_ChangeSever\n" +
            "wait 2\n" +
            "click UI Root/SeverListWindow/ServerGrid/server2147483646\n" +
            "wait 1\n" +
            "click UI Root/GameLoginWindow/Btn_Login\n" +
            "wait 4\n";

        [Fact]
        public void StartEntersTheLoginStageWithTheServerFromTheList()
        {
            Servers.Start();

            string screen = Servers.RunHost("wait 8\ndump\n");

            Assert.Contains("Launch Start End", screen);
            Assert.Contains("UI Root/GameLoginWindow/Btn_Login", screen);
            Assert.Contains("UI Root/GameLoginWindow/Lbl_ServerName = \"1       Local\"", screen);
        }

        [Fact]
        public void NewPlayerCreatesTheRoleTypedInAndReachesTheCity()
        {
            Servers.Start();

            string screen = Servers.RunHost(ToCreateRole +
                "click UI Root/CreateRoleWindow/Btn_Begin\nwait 1\ndump\n" +
                "type UI Root/CreateRoleWindow/Ipt_InputName Tester7\n" +
                "click UI Root/CreateRoleWindow/Btn_Begin\nwait 6\ndump\n");

            // The client refuses the empty name itself; the typed one is the role the server keeps.
            Assert.Contains("UI Root/CreateRoleWindow/Lbl_Tpis = \"$nameempty\"", screen);
            GameServer.Player player = Store.FindPlayerByName("Tester7");
            Assert.NotNull(player);
            Assert.Contains("Group_Gold/Lbl_Value = \"" + player.money + "\"", screen);
            Assert.Contains("Group_Crystal/Lbl_Value = \"" + player.crystal + "\"", screen);
        }

        [Fact]
        public void SecondRunLogsInToTheSameRole()
        {
            Servers.Start();
            string home = Servers.NewHome();
            Servers.RunHost(ToCreateRole + "type UI Root/CreateRoleWindow/Ipt_InputName Again8\nclick UI Root/CreateRoleWindow/Btn_Begin\nwait 6\n", home);
            int players = Store.players.Count;

            string screen = Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\ndump\n", home);

            Assert.Equal(players, Store.players.Count);
            Assert.DoesNotContain("UI Root/CreateRoleWindow", screen);
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Group_Gold/Lbl_Value", screen);
        }
    }
}
