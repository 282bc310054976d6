using System.Globalization;
using System.Text.RegularExpressions;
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
            Servers servers = Servers.Start();

            string screen = Servers.RunHost(
                "wait 8\nclick UI Root/GameLoginWindow/Btn_ChangeSever\nwait 2\n" +
                "click UI Root/SeverListWindow/ServerGrid/server2147483646\nwait 1\n" +
                "click UI Root/GameLoginWindow/Btn_Login\nwait 4\n" +
                "click UI Root/CreateRoleWindow/Btn_Begin\nwait 1\ndump\n" +
                "type UI Root/CreateRoleWindow/Ipt_InputName T\nwait 1\ndump\n" +
                "type UI Root/CreateRoleWindow/Ipt_InputName Tester7\n" +
                "click UI Root/CreateRoleWindow/Btn_Begin\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\ndump\n");

            // The client refuses the empty and the one-letter name itself, each with its text under
            // the name; the typed one is the role the server keeps.
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);
            Assert.Contains("UI Root/CreateRoleWindow/Lbl_Tpis = \"名字不能为空\"", dumps[1]);
            Assert.Contains("UI Root/CreateRoleWindow/Lbl_Tpis = \"名字长度不符合要求\"", dumps[2]);
            GameServer.Player player = Store.FindPlayerByName("Tester7");
            Assert.NotNull(player);
            Assert.Contains("Container_Main/Group_Player/Lbl_Name = \"Tester7\"", screen);
            Assert.Contains("Container_Main/Group_Player/Lbl_Lv = \"" + player.teamLevel + "\"", screen);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"" + player.money + "\"", screen);
            Assert.Contains("Container_Main/Group_Crystal/Lbl_Value = \"" + player.crystal + "\"", screen);

            // The Debug object the start made is kept into the city, and DebugBasic's overlay shows
            // the frames counted each second, the version, the platform and both servers used.
            Assert.Contains("\nOnGUI:\n", screen);
            string overlay = screen.Substring(screen.LastIndexOf("\nOnGUI:\n"));
            Match fps = Regex.Match(overlay, @"FPS:([0-9.]+)");
            Assert.True(float.Parse(fps.Groups[1].Value, CultureInfo.InvariantCulture) > 0f);
            Assert.Contains("Version:1.0.0", overlay);
            Assert.Contains("Platform:(android|", overlay);
            Assert.Contains("CenterServerIP:(" + servers.settings.host + ")", overlay);
            Assert.Contains("GameServerIP:(" + servers.settings.host + ")", overlay);
        }

        [Fact]
        public void SecondRunLogsInToTheSameRole()
        {
            Servers.Start();
            string home = Servers.NewHome();
            Servers.RunHost(Servers.ToCity("Again8"), home);
            int players = Store.players.Count;
            // The role holds experience dust, which the server keeps (as an experience trial pays it).
            Store.FindPlayerByName("Again8").expDust = 105;

            string screen = Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\ndump\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Cultivate\nwait 2\nclick UI Root/UpgradeCardWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 1\n" +
                "click UI Root/UpgradeCardWindow/Tge_Exp\nwait 1\ndump\n", home);

            Assert.Equal(players, Store.players.Count);
            Assert.DoesNotContain("UI Root/CreateRoleWindow", screen);
            Assert.Contains("Container_Main/Group_Player/Lbl_Name = \"Again8\"", screen);
            // The login's role (02/01) brings the dust held.
            Assert.Contains("Container_ExpDust/Lbl_ExpDustCount = \"105\"", screen);
        }

        [Fact]
        public void LogoutFromTheCityReturnsToTheLoginWindowAndLogsInToTheSameRole()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Back9") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Group_Player\nwait 2\n" +
                "click UI Root/PlayerDetialWindow/Btn_Logout\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 8\ndump\n" +
                "click UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\ndump\n");

            // The first dump is the login window with the server from the list; the second is the
            // city again, on the role the server kept for the account.
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);
            Assert.Equal(3, dumps.Length);
            Assert.Contains("UI Root/GameLoginWindow/Lbl_ServerName = \"1       Local\"", dumps[1]);
            Assert.DoesNotContain("\nUI Root/PlayerResourceBarWindow\n", dumps[1]);
            Assert.Contains("Container_Main/Group_Player/Lbl_Name = \"Back9\"", dumps[2]);
            Assert.DoesNotContain("UI Root/CreateRoleWindow", dumps[2]);
        }

        [Fact]
        public void ClearStopsTheThirdPlatformServerListFromRebuildingTheList()
        {
            // The platform SDK's list comes with its server-list switch on, as the message is sent then.
            VersionMgr versions = PluginSingleton<VersionMgr>.Instance;
            bool sdkList = versions.thirdplatformserverlist;
            versions.thirdplatformserverlist = true;
            LoginMgr login = Singleton<LoginMgr>.Instance;
            login.Init();
            login.Clear();
            login.serverList[7] = new ServerInfo();
            try
            {
                // After Clear the message no longer reaches LoginMgr, so the list it held stays.
                WinMsg.SendMsg(WinMsgType.GetSeverListFromThirdPlatForm);
                Assert.True(login.serverList.ContainsKey(7));
            }
            finally
            {
                login.serverList.Clear();
                versions.thirdplatformserverlist = sdkList;
            }
        }
    }
}
