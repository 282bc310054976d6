using CrystalNetClient;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The card detail window, opened from the city's Hero button, showing the card the server gave.</summary>
    public class CardDetailTests
    {
        [Fact]
        public void HeroButtonShowsTheServersCardWithItsTableValues()
        {
            const string Atlas = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Atlas\nwait 3\ndump\n";
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Detail1") +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Hero\nwait 3\ndump\n" +
                "click UI Root/CardDetailWindow/Tge_Table/Tge_Detail\nwait 1\ndump\n" +
                "click UI Root/CardDetailWindow/Btn_Close\nwait 1\n" + Atlas +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\nclick UI Root/MainWindow/Btn_Activity\nwait 2.5\n" +
                "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_SevenLogin\nwait 0.7\n" +
                "click UI Root/ActivitySevenLogin/UISv_Login/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\n" +
                "click UI Root/ActivityWindow/Btn_Close\nwait 1\n" + Atlas);
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);

            // The hero tab: the server's one card (RefCard 1030) at level 1 with no exp; RefCardExp gives 50 to level 2.
            const string Hero = "UI Root/CardDetailWindow/Container_Hero/";
            Assert.Contains(Hero + "Lbl_CardName = \"[FFFFFF]骑士+1\"", screen);
            Assert.Contains(Hero + "Lbl_CardLevel = \"1\"", screen);
            Assert.Contains(Hero + "Lbl_CardExp = \"0/50\"", screen);
            Assert.Contains("UI Root/CardDetailWindow/UISv_CardList/Lbl_CardAmount = \"[00FF00]1[-]/100\"", screen);
            Assert.Contains("UI Root/CardDetailWindow/UISv_CardList/Panel/UIGrid/Card1/Lbl_Level = \"Lv.1\"", screen);
            // The tabs show their names (each tab's `$` id).
            Assert.Contains("UI Root/CardDetailWindow/Tge_Table/Tge_Hero/Lbl_Content = \"英雄\"", screen);
            Assert.Contains("UI Root/CardDetailWindow/Tge_Table/Tge_Break/Checkmark1/Lbl_NewName = \"升星\"", screen);
            // The detail tab: base plus growth times level (RefCard MaxHp 1000 + 50.5, Attack 300 + 10.5, Defense 50 + 5.2).
            const string Attribute = "UI Root/CardDetailWindow/Container_Detail/Container_Attribute/";
            Assert.Contains(Attribute + "Lbl_LiveValue = \"1050\"", screen);
            Assert.Contains(Attribute + "Lbl_ATKValue = \"310\"", screen);
            Assert.Contains(Attribute + "Lbl_DefValue = \"55\"", screen);
            // One Wei hero held reaches no camp bonus (RefCampSkill: two), so the hit has no addition.
            Assert.Contains(Attribute + "Lbl_HitValueAdd\n", screen);
            // The start reads the camps' level-0 rows (RefCampSkill), which have no skill, without an error; the card
            // manual shows the Wei camp not yet active, one hero of the two (ObtainedCount) that activate it.
            Assert.DoesNotContain("error skillinfo key", screen);
            const string Buff = "UI Root/CardManualWindow/Container_Card/Container_Buff/";
            Assert.Contains(Buff + "Lbl_Level = \"LV0\"\n" + Buff + "UIPrg_Level\n" + Buff + "UIPrg_Level/Lbl_Content = \"1/2\"", dumps[3]);
            // The seven-day login's hero (1033), a Wei hero new to the manual, activates the camp's bonus at once.
            Assert.Contains(Buff + "Lbl_Level = \"LV1\"\n" + Buff + "UIPrg_Level\n" + Buff + "UIPrg_Level/Lbl_Content = \"2/2\"", dumps[4]);
        }

        /// <summary>The card detail window built on a blank prefab, as the game builds it, its packet handlers registered.</summary>
        class BreakView : CardDetailWindow
        {
            public void Build()
            {
                uiPrefab = (GameObject)Object.Instantiate(Resources.Load<GameObject>("test/Win_CardDetailWindow"));
                uiWindow = uiPrefab.GetComponent<BaseWindowInfo>();
                OnInitUIControlLogic();
                OnPreOpen();
            }

            /// <summary>The skill tab with a passive slot tapped (the slot's tap reaches the game's own window); gives the upgrade button.</summary>
            public Transform ViewPassive(int _index)
            {
                RefreshSkillInfo();
                ViewSkillDetail(RefSkillInfo.GetRefSkillInfo(currentCard.cardData.PassiveSkillID[_index]), _index, SkillState.CanLevelUp);
                return uiPrefab.transform.Find("Container_Skill/Container_Skill/Btn_Upgrade");
            }

            public void Close()
            {
                OnPreClose();
                Object.DestroyImmediate(uiPrefab);
            }
        }

        [Fact]
        public void ABreakReplyForAnotherCardLeavesTheInterfaceUndimmed()
        {
            TableTests.LoadShippedTables();
            GameObject effects = new GameObject("UIEffectControl");
            new GameObject("Shade").AddComponent<BoxCollider>().transform.parent = effects.transform;
            effects.AddComponent<UIEffectControl>();
            CardListMgr cards = PluginSingleton<CardListMgr>.Instance;
            CardInfo shown = new CardInfo();
            shown.SetRefData(1030, 1);
            shown.sId = 901;
            CardInfo other = new CardInfo();
            other.SetRefData(1030, 1);
            other.sId = 902;
            other.cardBreakInfos[1] = new CardBreakInfo(new core.CardBreakInfo.data { cardSid = 902, bId = 1 });
            cards.cardList.Add(shown);
            cards.cardList.Add(other);
            BreakView window = new BreakView();
            try
            {
                window.Build();
                window.currentCard = shown;

                // The break of the other card (its reply comes after the player turned to this one) is no row of
                // the card shown: its animation stops after the effect's half second, and lifts the shade it laid
                // over the interface.
                c2g.S_CardBreak.data reply = new c2g.S_CardBreak.data { res = core.ProtoEnum.GeneralErrorResult.GeneralErrorResult_OK };
                reply.cardBreakInfo = new core.CardBreakInfo.data { cardSid = 902, bId = 1 };
                PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(3, 55, reply));
                Assert.True(UIEffectControl.Instance.GetShade());
                for (float start = Time.time; Time.time < start + 1f; )
                {
                    HostLoop.RunFrame(0.25f);
                }
                Assert.False(UIEffectControl.Instance.GetShade());
            }
            finally
            {
                window.Close();
                cards.cardList.Remove(shown);
                cards.cardList.Remove(other);
                Object.DestroyImmediate(effects);
            }
        }

        [Fact]
        public void APassiveSkillWithABreakBonusUpgradesForTheGoldItsButtonShows()
        {
            TableTests.LoadShippedTables();
            PlayerInfo player = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
            int money = player.money, points = player.skillPoint;
            Session session = Session.session;
            CardInfo card = new CardInfo();
            card.SetRefData(1030, 1);
            card.sId = 903;
            card.level = 10;
            card.SetSkillRealLevel(0, 1);
            card.cardBreakInfos[1] = new CardBreakInfo(new core.CardBreakInfo.data { cardSid = 903, bId = 1, breakType = (int)BreakType.AddPassive1, proValue = 2 });
            BreakView window = new BreakView();
            try
            {
                window.Build();
                window.currentCard = card;
                Transform upgrade = window.ViewPassive(0);
                player.money = 50;
                player.skillPoint = 1;
                Session.session = new Session(true, "CardDetailTests");

                // Passive skill 101 at level 1 (its break adds two levels to its effect) costs what the button
                // shows and the server takes, 50 gold (RefSkillInfo UpgradeCost 50, UpgradeCostUp 50 a level):
                // with 50 gold the tap sends the upgrade.
                Assert.Equal("50", upgrade.Find("Lbl_Gold").GetComponent<UILabelEx>().text);
                EventDelegate.Execute(upgrade.GetComponent<UIButton>().onClick);
                Assert.Equal(1, Session.session.WaitCount);
            }
            finally
            {
                window.Close();
                Session.session = session;
                player.money = money;
                player.skillPoint = points;
            }
        }
    }
}
