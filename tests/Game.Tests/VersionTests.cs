using System;
using System.IO;
using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The version check and the asset download at the start, the new-player guide over the city's
    /// buttons, and the guide's dialogue.
    /// </summary>
    public class VersionTests
    {
        /// <summary>An asset-version table as the center sends it (two lines before the column names).</summary>
        static string VersionReply(int version)
        {
            return "id\tsize\tpath\tversion\tdelay download\tpriority\nint\tint\tstring\tint\tbool\tint\n" +
                "ID\tSize\tPath\tVersion\tDelayDown\tPriority\n1\t9\tui/guide.unity3d\t" + version + "\t1\t3\n";
        }

        [Fact]
        public void ANewRoleDownloadsANewerAssetIsLedByTheGuideToItsDialogueAndRestartsOnAnotherAssetVersion()
        {
            const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";
            const string Line = "UI Root/DialogueGuideWindow/Lbl_Dialogue = ";
            Settings settings = Servers.Start().settings;
            string folder = Servers.NewHome();
            Directory.CreateDirectory(Path.Combine(folder, "android", "ui"));
            File.WriteAllText(Path.Combine(folder, "android", "assetversion_2.txt"), "ID\tSize\tPath\tVersion\tDelayDown\tPriority\n1\t9\tui/guide.unity3d\t2\t1\t3\n");
            File.WriteAllText(Path.Combine(folder, "android", "ui", "guide.unity3d"), "guide v2\n");
            File.WriteAllText(Path.Combine(folder, "v2.txt"), VersionReply(2));
            File.WriteAllText(Path.Combine(folder, "v3.txt"), VersionReply(3));
            settings.assetFolder = folder;
            settings.assetVersion = Path.Combine(folder, "v2.txt");
            settings.newPlayer["guideDone"] = 0;
            try
            {
                string home = Servers.NewHome();
                System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => Servers.RunHost("wait 5\n" +
                    "click UI Root/GameLoginWindow/Btn_ChangeSever\nwait 1\n" +
                    "click UI Root/SeverListWindow/ServerGrid/server2147483646\nwait 1\n" +
                    "click UI Root/GameLoginWindow/Btn_Login\nwait 3\n" +
                    "type UI Root/CreateRoleWindow/Ipt_InputName Ver1\n" +
                    "click UI Root/CreateRoleWindow/Btn_Begin\nwait 3\ndump\n" +
                    "click UI Root/DownLoadWindow/Btn_StartDownLoad\nwait 2\ndump\n" +
                    "click UI Root/DownLoadWindow/Btn_Finish\nwait 3\n" + Back + "dump\n" +
                    "click UI Root/GuideWindow/Container_Clone\nwait 1\ndump\nwait 8\ndump\n", home));
                // The server's assets change while the new role plays: its next check in the city reports them.
                for (int i = 0; i < 600 && Store.FindPlayerByName("Ver1") == null; i++)
                {
                    Thread.Sleep(50);
                }
                settings.assetVersion = Path.Combine(folder, "v3.txt");
                string[] dumps = run.Result.Split(new[] { "> dump" }, StringSplitOptions.None);

                // The asset the server lists is newer than any the client holds: the download window
                // offers it before the city, fetches it from the source and shows it done.
                Assert.Contains("UI Root/DownLoadWindow/Btn_StartDownLoad\n", dumps[1]);
                Assert.Contains("UI Root/DownLoadWindow/Btn_Finish\n", dumps[2]);
                Assert.DoesNotContain("UI Root/DownLoadWindow/Btn_Fail", dumps[2]);
                // In the city the guide's first step copies the city's hero button over its shade.
                Assert.DoesNotContain("DownLoadWindow", dumps[3]);
                Assert.DoesNotContain("游戏资源已更新", dumps[3]);
                Assert.Contains("UI Root/GuideWindow/Guide_1001/Btn_Hero(Clone)", dumps[3]);
                Assert.DoesNotContain("UI Root/MainWindow/Btn_Hero", dumps[3]);
                Assert.DoesNotContain("Guide_1002", dumps[3]);
                // A click moves on to the level button, with the NPC's hint; the server keeps the step.
                Assert.Contains("UI Root/GuideWindow/Guide_1002/Btn_GuanQia(Clone)", dumps[4]);
                Assert.DoesNotContain("UI Root/GuideWindow/Guide_1001/", dumps[4]);
                Assert.Contains("UI Root/NpcGuideWindow/Lbl_Dialogue = \"点这里进入关卡，开始冒险。\"", dumps[4]);
                GameServer.Player player = Store.FindPlayerByName("Ver1");
                Assert.Equal(1002, player.guideGroup);
                Assert.Equal("1001", player.guideFinished);
                // Another asset version than the one the client started with: restart.
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]游戏资源已更新，请重新启动游戏。[-]\"", dumps[5]);

                // The next start with the assets of the download keeps them and resumes at the saved
                // step, whose click leads to the talk.
                settings.assetVersion = Path.Combine(folder, "v2.txt");
                dumps = Servers.RunHost("wait 5\nclick UI Root/GameLoginWindow/Btn_Login\nwait 3\n" + Back + "dump\n" +
                    "click UI Root/GuideWindow/Container_Clone\nwait 2\ndump\n" +
                    "click UI Root/DialogueGuideWindow/Container\nwait 2\ndump\n" +
                    "click UI Root/DialogueGuideWindow/Container\nwait 1\ndump\n", home).Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.DoesNotContain("DownLoadWindow", dumps[0] + dumps[1]);
                Assert.Contains("UI Root/GuideWindow/Guide_1002/Btn_GuanQia(Clone)", dumps[1]);
                Assert.DoesNotContain("Btn_Hero(Clone)", dumps[1]);
                // The guide's last step is a talk: the player is named in the first line.
                Assert.Contains(Line + "\"Ver1，欢迎来到主城。\"", dumps[2]);
                Assert.Contains("UI Root/DialogueGuideWindow/Lbl_Dialogue/Lbl_RoleName = \"[FFFFFF]Ver1[-]\"", dumps[2]);
                Assert.DoesNotContain("UI Root/GuideWindow/", dumps[2]);
                Assert.Contains(Line + "\"英雄和关卡都在这里，出发吧！\"", dumps[3]);
                // A click after the last line closes it and ends the guide.
                Assert.DoesNotContain("DialogueGuideWindow", dumps[4]);
                Assert.DoesNotContain("UI Root/GuideWindow", dumps[4]);
                Assert.Equal("1001;1002;1003", player.guideFinished);
            }
            finally
            {
                settings.assetFolder = string.Empty;
                settings.assetVersion = string.Empty;
                settings.newPlayer["guideDone"] = 1;
            }
        }

        [Fact]
        public void TheExpansionFileDownloadWaitsWhileTheFileIsMissing()
        {
            // The download scene's screen; the SDK stand-in names no expansion file, so none is there yet.
            UnityEngine.GameObject screen = new UnityEngine.GameObject("ObbDownload");
            UISliderEx slider = new UnityEngine.GameObject("Slider").AddComponent<UISliderEx>();
            slider.transform.parent = screen.transform;
            new UnityEngine.GameObject("Lbl_Percent").AddComponent<UILabelEx>().transform.parent = slider.transform;
            UnityEngine.GameObject info = new UnityEngine.GameObject("Group_ProcessInfo");
            info.transform.parent = screen.transform;
            UILabelEx speed = new UnityEngine.GameObject("Lbl_Speed").AddComponent<UILabelEx>();
            speed.transform.parent = info.transform;
            new UnityEngine.GameObject("Texture_Bg1").transform.parent = screen.transform;
            new UnityEngine.GameObject("Texture_Bg2").transform.parent = screen.transform;
            try
            {
                screen.AddComponent<ObbDownload>();
                UnityEngine.HostLoop.RunFrame(0.1f);

                // The download's progress stays on screen and its wait starts: no Launch is loaded over it.
                Assert.True(info.activeInHierarchy);
                Assert.Equal("0KB/S", speed.text);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(screen);
            }
        }

        [Fact]
        public void TheGuideStartsAgainAfterItIsCleared()
        {
            TableTests.LoadShippedTables();
            GameGuideMgr guide = Singleton<GameGuideMgr>.Instance;
            guide.Init();
            guide.Clear();
            try
            {
                // As on a logout and a new login: the NPC hints are built again, without a duplicate id.
                guide.Init();
            }
            finally
            {
                guide.Clear();
            }
        }

        [Fact]
        public void AClickStepWhoseButtonIsMissingEndsAndTheNextStepFollows()
        {
            TableTests.LoadShippedTables();
            GameGuideMgr guide = Singleton<GameGuideMgr>.Instance;
            System.Func<string, bool> open = Session.CheckWindowHasOpen;
            // The city is open but its level button (step 1002's widget, ended on GuideEnd) is not there.
            Session.CheckWindowHasOpen = name => name == "MainWindow";
            // Roots an earlier test left in this process are set aside, so the guide looks in this one.
            System.Collections.Generic.List<UIRoot> others = new System.Collections.Generic.List<UIRoot>(UIRoot.list);
            others.ForEach(other => other.enabled = false);
            UnityEngine.GameObject root = new UnityEngine.GameObject("UI Root");
            root.AddComponent<UIRoot>();
            guide.Init();
            try
            {
                guide.ForceBeginGuide(1002);
                Assert.Contains(1002, guide.finishList);
                Assert.Equal(1003, guide.CurGuide.ID);
            }
            finally
            {
                guide.Clear();
                guide.ForceBeginGuide(0);
                guide.inGuideID = guide.inGuideGroup = false;
                guide.finishList.Clear();
                guide.triggerList.Clear();
                UnityEngine.Object.DestroyImmediate(root);
                others.ForEach(other => other.enabled = true);
                Session.CheckWindowHasOpen = open;
            }
        }
    }
}
