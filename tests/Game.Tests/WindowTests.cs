/*
 * Runs the game client against local servers through scripts and checks what its windows show.
 * Each server test calls Servers.Start, then passes Servers.RunHost a script of newline-separated
 * click, type, wait and dump commands that begins with Servers.ToCity for a named player. The
 * asserts search the dump's `path = "text"` lines. The store-rating and KaKao friend-row tests
 * skip the servers: they build small GameObject trees by hand, call the window code directly, and
 * put back any static state they change in a finally block.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The city's windows, opened as a player opens them, showing what the server sent.</summary>
    public class WindowTests
    {
        /// <summary>
        /// Ends in a slash so a panel and button path can be appended to make one click command.
        /// </summary>
        const string Function = "click UI Root/MainWindow/Tge_Function/";

        [Fact]
        public void CardTeamShowsTheTeamAndCardsTheServerSent()
        {
            Servers.Start();

            // The wait comes between the click and the dump so the window has had time to fill in
            // the server's reply before the tree is dumped.
            string screen = Servers.RunHost(Servers.ToCity("Team1") + Function + "PanelHorizontal/Function/Btn_Team\nwait 4\ndump\n");

            Assert.Contains("UI Root/CardTeamWindow/Team/Battle1/OwnCard/Lbl_Level = \"Lv.1\"", screen);
            // The card list (WrapCardListViewer) shows the one card the server gave, in its first row.
            const string Row = "UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card1/";
            Assert.Contains(Row + "Lbl_Name = \"骑士\"", screen);
            Assert.Contains(Row + "Lbl_Level = \"Lv.1\"", screen);
            // With Card1 present and no Card2, the list holds exactly one card.
            Assert.DoesNotContain("UISv_CardList/Panel/UIGrid/Card2", screen);
        }

        [Fact]
        public void TasksShowTheDailyTaskAndItsPrizes()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Task1") + Function + "PanelVertical/Function/Btn_Task\nwait 4\ndump\n");

            // The row name 1_0000000001 is matched as it stands; Lbl_Now must read "0/3" for a
            // player who has just arrived.
            Assert.Contains("UISv_DailyTask/Panel/UIGrid/1_0000000001/Lbl_Now = \"0/3\"", screen);
            Assert.Contains("TaskReward(Clone)/Lbl_Num = \"100\"", screen);
        }

        [Fact]
        public void FriendsWindowShowsTheFriendCount()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Friend1") + Function + "PanelHorizontal/Function/Btn_Friend\nwait 4\ndump\n");

            // Checks the count label of a player who has just entered the city and has no friends
            // yet.
            Assert.Contains("UI Root/FriendsWindow/Content_Friends/Content_FriendsList/Lbl_FriendsNum = \"0/50\"", screen);
        }

        [Fact]
        public void WorldChatMessageComesBackFromTheServer()
        {
            Servers.Start();

            // Opens chat from the resource bar, types into the world group's input field, then
            // sends, waiting after each window change.
            string screen = Servers.RunHost(Servers.ToCity("Chat1") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Chat\nwait 3\n" +
                "type UI Root/ChatWindow/Group_World/Ipt_NewName Hello city\n" +
                "click UI Root/ChatWindow/Group_World/Btn_Send\nwait 3\ndump\n");

            // The text comes back wrapped in NGUI colour markup, so the assert includes the tags.
            Assert.Contains("/Lbl_Content = \"[38210c]Hello city[-]\"", screen);
            // The sender row carries the player's own name, so the line shown is the message that
            // came back from the server.
            Assert.Contains("/Prefab_PlayerGroup/Lbl_Name = \"Chat1\"", screen);
        }

        [Fact]
        public void CrystalPurchaseEndsUnpaid()
        {
            // The returned instance is kept so the test can read the starting crystal amount from
            // its settings.
            Servers servers = Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Buyer1") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Group_Crystal/Btn_Add\nwait 3\n" +
                "click UI Root/ShopBuyCrystalWindow/UISv_Item/Panel/UIGrid/ShopItem_Template(Clone)/Btn_Buy\nwait 4\ndump\n");

            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]Payment was not completed.[-]\"", screen);
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back = \"充值\"", screen);
            // Reads the player's record from the server store: an unpaid purchase must leave
            // crystal at the amount a new player starts with.
            Assert.Equal(servers.settings.newPlayer["crystal"], GameServer.Store.FindPlayerByName("Buyer1").crystal);
        }

        /// <summary>The store-rating prompt set up on its own prefab, as its window loads it.</summary>
        sealed class StoreScoreWindow : AppStoreScoreWindow
        {
            /// <summary>
            /// Sets the protected uiPrefab first, because OnInitUIControlLogic works on that
            /// prefab.
            /// </summary>
            public void Load(UnityEngine.GameObject prefab)
            {
                uiPrefab = prefab;
                OnInitUIControlLogic();
            }
        }

        [Fact]
        public void StoreScorePromptShowsItsKakaoTitle()
        {
            // The tables are loaded before the window is built, so the code the window runs can
            // read them.
            TableTests.LoadShippedTables();
            UnityEngine.GameObject prefab = new UnityEngine.GameObject("AppStoreScoreWindow");
            // The prefab gets children with the names the window's controls use: two buttons and a
            // title label.
            foreach (string name in new[] { "Btn_Good", "Btn_No" })
            {
                new UnityEngine.GameObject(name).AddComponent<UIButton>().transform.parent = prefab.transform;
            }
            UILabelEx title = new UnityEngine.GameObject("Lbl_Title").AddComponent<UILabelEx>();
            title.transform.parent = prefab.transform;
            StoreScoreWindow window = new StoreScoreWindow();
            window.Load(prefab);
            // krKaKao lives on a shared singleton, so its old value is saved and put back in the
            // finally block; otherwise later tests would still see it set.
            VersionMgr versions = PluginSingleton<VersionMgr>.Instance;
            bool kakao = versions.krKaKao;
            versions.krKaKao = true;
            try
            {
                // Runs the Android setup with the flag on, then checks only the title text.
                window.InitAndroid("http://127.0.0.1/score");
                Assert.Equal("给我们评分", title.text);
            }
            finally
            {
                versions.krKaKao = kakao;
            }
        }

        /// <summary>
        /// A row of the KaKao friend list, as its list viewer binds one (InitGroup, then SetData): the window manager is
        /// stood in only for FriendsWindow, whose list's background width the row reads, and CoDelegator runs the avatar loads.
        /// </summary>
        static void WithKaKaoFriendRow(System.Action<UnityEngine.GameObject> run)
        {
            TableTests.LoadShippedTables();
            // Builds the row tree by name. The head object carries both a sprite and a texture,
            // and Lbl_Time is placed under Btn_Give to match the Btn_Give/Lbl_Time path read
            // later.
            UnityEngine.GameObject row = new UnityEngine.GameObject("FriendInfo");
            UnityEngine.GameObject head = new UnityEngine.GameObject("Spt_LederHead");
            head.AddComponent<UISprite>();
            head.AddComponent<UITexture>();
            head.transform.parent = row.transform;
            new UnityEngine.GameObject("Spt_Bg").AddComponent<UISprite>().transform.parent = row.transform;
            foreach (string name in new[] { "Btn_Get", "Btn_Chat", "Btn_Check", "Btn_Give", "Btn_Delete" })
            {
                new UnityEngine.GameObject(name).AddComponent<UIButton>().transform.parent = row.transform;
            }
            new UnityEngine.GameObject("Lbl_Time").AddComponent<UILabel>().transform.parent = row.transform.Find("Btn_Give");
            foreach (string name in new[] { "Lbl_Info", "Lbl_Login" })
            {
                new UnityEngine.GameObject(name).AddComponent<UILabelEx>().transform.parent = row.transform;
            }
            // instance_ is private and static, so reflection is used to save it and replace it.
            // CreateInstance is called with nonPublic set to true so a non-public constructor can
            // be used.
            System.Reflection.FieldInfo windows = typeof(WindowManager).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            CoDelegator delegator = CoDelegator.Instance;
            object manager = windows.GetValue(null);
            windows.SetValue(null, System.Activator.CreateInstance(typeof(WindowManager), true));
            // A fresh CoDelegator is put on its own GameObject; the old one is put back after the
            // run.
            CoDelegator.Instance = new UnityEngine.GameObject("CoDelegator").AddComponent<CoDelegator>();
            try
            {
                run(row);
            }
            finally
            {
                windows.SetValue(null, manager);
                CoDelegator.Instance = delegator;
            }
        }

        [Fact]
        public void KaKaoFriendRowCountsDownToTheGiftRefreshLaterToday()
        {
            WithKaKaoFriendRow(row =>
            {
                // Gifts to this friend were sent today; they can be sent again two hours from now, before midnight or past it.
                int refresh = (int)System.DateTime.Now.TimeOfDay.TotalSeconds + 7200;
                KaKaoFriendInfoProxy proxy = new KaKaoFriendInfoProxy();
                proxy.InitGroup(row);
                proxy.SetData(new core.FriendInfo.data { cid = 2, name = "Ann", kakaoID = "k2", sendEnable = false, refreshTimeOffset = refresh });

                // Either string passes, because a second can pass between working out the offset
                // and formatting the label.
                Assert.Contains(row.transform.Find("Btn_Give/Lbl_Time").GetComponent<UILabel>().text, new[] { "02:00", "01:59" });
            });
        }

        [Fact]
        public void AKaKaoFriendRowObjectTakenByAnotherFriendDropsTheAvatarItShowed()
        {
            WithKaKaoFriendRow(row =>
            {
                // The list scrolls: the row object that showed Ann with her loaded avatar now shows Bob, whose avatar is not loaded.
                UITexture avatar = row.transform.Find("Spt_LederHead").GetComponent<UITexture>();
                KaKaoFriendInfoProxy ann = new KaKaoFriendInfoProxy();
                // The downloaded texture is set before binding, so Ann's row shows it on the
                // shared UITexture.
                ann.downLoadTex = new UnityEngine.Texture2D(1, 1);
                ann.InitGroup(row);
                ann.SetData(new core.FriendInfo.data { cid = 2, name = "Ann", kakaoID = "k2", sendEnable = true });
                Assert.Same(ann.downLoadTex, avatar.mainTexture);
                // Bob's proxy has no downloaded texture. Binding it to the same row object must
                // clear Ann's avatar rather than leave it showing.
                KaKaoFriendInfoProxy bob = new KaKaoFriendInfoProxy();
                bob.InitGroup(row);
                bob.SetData(new core.FriendInfo.data { cid = 3, name = "Bob", kakaoID = "k3", sendEnable = true });

                Assert.Null(avatar.mainTexture);
            });
        }
    }
}
