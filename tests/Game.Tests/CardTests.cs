using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A card's growth from a new role in the city, through the server: levelling a card up by
    /// eating another, star up, fate, the card manual and the guardians. Each job is read from the
    /// dump it ends in.
    /// </summary>
    public class CardTests
    {
        const string Function = "click UI Root/MainWindow/Tge_Function/";
        const string Draw = Function + "PanelHorizontal/Function/Btn_Divination\nwait 2\n" +
            "click UI Root/DivinationWindow/Grid/Container_Normal/Btn_Reverse/Panel/";
        const string DrawEnd = "click UI Root/DivinationResultWindow/Panel_Cards/Btn_Confirm\nwait 1\n" +
            "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";
        const string Hero = Function + "PanelVertical/Function/Btn_Hero\nwait 2\n";
        const string HeroClose = "click UI Root/CardDetailWindow/Btn_Close\nwait 2\n";
        const string Accept = "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n";
        const string Recast = Function + "PanelHorizontal/Function/Btn_Recyle\nwait 2\nclick UI Root/RecyleWindow/Tge_Relive\nwait 1\n" +
            "click UI Root/RecyleWindow/Content_Relive/UISv_CardList/Panel/UIGrid/Item1\nwait 1\nclick UI Root/RecyleWindow/Content_Relive/Btn_Relive\nwait 1\n";
        const string SevenDayHero = "click UI Root/MainWindow/Btn_Activity\nwait 2.5\n" +
            "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_SevenLogin\nwait 0.7\n" +
            "click UI Root/ActivitySevenLogin/UISv_Login/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\n";

        /// <summary> The screens the Host printed, one a dump, in order. </summary>
        static string[] Dumps(string output)
        {
            return Regex.Split(output, "^> dump\\r?$", RegexOptions.Multiline).Skip(1).ToArray();
        }

        /// <summary> Runs the commands for a new role the server's starting room gives this team level. </summary>
        static string RunAtTeamLevel(int teamLevel, string commands)
        {
            GameServer.Settings settings = Servers.Start().settings;
            int before = settings.NewPlayer("teamLevel", 1);
            settings.newPlayer["teamLevel"] = teamLevel;
            try
            {
                return Servers.RunHost(commands);
            }
            finally
            {
                settings.newPlayer["teamLevel"] = before;
            }
        }

        const string Awoken = "UI Root/CardDetailWindow/Container_Break/Spt_WakeUpFinish/";
        const string Rows = Awoken + "Container_Breakthrough/UISv_BG/Panel/UIGrid/";

        [Fact]
        public void ACardStarsUpAwakensLevelsUpByEatingCardsAndRaisesASkill()
        {
            // A role at team level 20 (the starting room's setting), so its starting card 1030 can
            // rise past level 1. The ten draw gives the pool cards the player holds fewest of: every
            // other pool card, then one more of each, a copy of 1030 among them; the seven-star 1033
            // shows on the rare panel (six seconds).
            string output = RunAtTeamLevel(20, Servers.ToCity("Grow1") +
                Draw + "Btn_DrawTen\nwait 16\n" + DrawEnd +
                Hero + "click UI Root/CardDetailWindow/Tge_Table/Tge_Break\nwait 1\n" +
                "click UI Root/CardDetailWindow/Container_Break/Container_Awake/Btn_WakeUp\nwait 0.3\ndump\n" + HeroClose +
                Hero + "click UI Root/CardDetailWindow/Container_Hero/Container_Evolve/Btn_Upgrade\nwait 5\ndump\n" +
                "click UI Root/CardDetailWindow/Tge_Table/Tge_Break\nwait 1\n" +
                "click UI Root/CardDetailWindow/Container_Break/Container_Awake/Btn_WakeUp\nwait 5\ndump\n" +
                HeroClose +
                Function + "PanelVertical/Function/Btn_Cultivate\nwait 2\n" +
                "click UI Root/UpgradeCardWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 1\n" +
                "click UI Root/UpgradeCardWindow/Content_UpGrade/Container_Select/Container_UseCard/Btn_QuickPutIn\nwait 1\n" +
                "click UI Root/UpgradeCardWindow/Content_UpGrade/Container_Select/Container_UseCard/Btn_Upgrade\nwait 5\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Hero + "click UI Root/CardDetailWindow/Tge_Table/Tge_Skill\nwait 1\n" +
                "click UI Root/CardDetailWindow/Container_Skill/Container_Skill/Btn_Upgrade\nwait 1\ndump\n" +
                HeroClose + Draw + "Btn_DrawTen\nwait 1\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" + Hero + "click UI Root/CardDetailWindow/Tge_Table/Tge_Break\nwait 1\ndump\n" +
                "click " + Rows + "0_0000000000/Container_Open/Btn_open\nwait 1.5\ndump\n" +
                "click " + Rows + "1_2147483646/Container_Detial/Btn_Exchange\nwait 1\n" +
                "click UI Root/UnderstandWindow/Btn_Reset\nwait 1\ndump\nclick UI Root/UnderstandWindow/Btn_Save\nwait 1.5\n" +
                "click UI Root/UnderstandWindow/Btn_Close\nwait 1\ndump\n" +
                "click " + Awoken + "Tge_CaptainSkill\nwait 0.5\ndump\nclick " + Awoken + "Container_CaptainSkill/Btn_UpGrade\nwait 1\ndump\n" +
                "click UI Root/CardDetailWindow/Tge_Table/Tge_Hero\nwait 0.5\nclick UI Root/CardDetailWindow/Tge_Table/Tge_Break\nwait 0.5\ndump\n" +
                "click " + Awoken + "Tge_ActiveSkill\nwait 0.5\nclick " + Awoken + "Container_ActiveSkill/Btn_UpGrade\nwait 1\ndump\n" +
                HeroClose + Hero + "click UI Root/CardDetailWindow/Tge_Table/Tge_Break\nwait 0.5\ndump\n" +
                HeroClose + Function + "PanelHorizontal/Function/Btn_Divination\nwait 2\n" +
                "click UI Root/DivinationWindow/Grid/Container_Rare/Btn_Reverse/Panel/Btn_DrawOnce\nwait 8\n" +
                "click UI Root/DivinationResultWindow/Panel_Cards/Btn_Confirm\nwait 1\ndump\n");
            string[] dumps = Dumps(output);
            GameServer.Player player = GameServer.Store.FindPlayerByName("Grow1");
            GameServer.Card card = player.cards.Single(c => c.sid == player.initCardSid);
            // At one star the awakening (two stars) is refused with its notice.
            const string Tip = "UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = ";
            Assert.Contains(Tip + "\"星级需达到2\"", dumps[0]);
            dumps = dumps.Skip(1).ToArray();

            // The detail opened again shows its hero tab alone. Star up: the copy of 1030 is eaten for its second star.
            Assert.DoesNotContain("\nUI Root/CardDetailWindow/Container_Break\n", dumps[0]);
            Assert.Contains("UI Root/StarUpSuccessWindow/After/Container_Star/Spt_Star2", dumps[0]);
            Assert.DoesNotContain("UI Root/StarUpSuccessWindow/Before/Container_Star/Spt_Star2", dumps[0]);
            Assert.Contains("UI Root/CardDetailWindow/CardViewPanel/CardPreview/Container_StarLevel/Spt_Star2", dumps[0]);
            // Awakening at two stars turns 1030 into 1130, whose stats the success window shows after 1030's.
            const string Num = "UI Root/WakeUpSuccessWindow/Container_Num/";
            Assert.Contains(Num + "Lbl_Atk = \"313\"", dumps[1]);
            Assert.Contains(Num + "Lbl_AtkNext = \"413\"", dumps[1]);
            // The card list shows the drawn cards, whose rune lists (RefCard QualityUpRuneList) name a rune set (RefCardRune 1801) for each quality, with no error.
            Assert.DoesNotContain("符文表不存在这个ID", output);
            Assert.Contains("UI Root/CardDetailWindow/Container_Break/Spt_WakeUpFinish", dumps[1]);
            // Upgrade: the eight other cards the quick put-in takes (not the seven-star 1033) give their
            // CardExp (100 each): 800 reaches level 6 with 50 of its 300 (RefCardExp); they are gone.
            const string Select = "UI Root/UpgradeCardWindow/Content_UpGrade/Container_Select/";
            Assert.Contains(Select + "BeforCardInfo/Lbl_RoleLevel = \"6\"", dumps[2]);
            Assert.Contains(Select + "UIPrg_Exp = \"50/300\"", dumps[2]);
            Assert.Contains("UI Root/UpgradeCardWindow/Lbl_CardAmount = \"[00FF00]2[-]/100\"", dumps[2]);
            // The resource bar's back button is the upgrade window's own (as the draw window's is), and leaves it.
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back = \"卡牌培养\"", dumps[2]);
            Assert.DoesNotContain("UI Root/UpgradeWindow", dumps[3]);
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back = \"占卜\"", dumps[4]);
            // The passive skill (slot 1, below the card's level) rises to level 2; the next costs 100 gold.
            const string Skill = "UI Root/CardDetailWindow/Container_Skill/";
            Assert.Contains(Skill + "Tge_Skill0/Lbl_Level = \"2\"", dumps[3]);
            Assert.Contains(Skill + "Container_Skill/Btn_Upgrade/Lbl_Gold = \"100\"", dumps[3]);
            Assert.Contains(Tip + "\"被动技能升级成功\"", dumps[3]);
            Assert.Equal(new[] { 1130, 2, 6, 50, 2 }, new[] { card.cardId, card.starLevel, card.level, card.exp, card.passiveSkillLv[0] });
            // Ten draw 9000, star up 300, awakening 100, 800 experience at GoldExpendFactor 0.5, skill 50.
            Assert.Equal(150, player.money);
            // A second ten draw without the gold is refused with its text.
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"金币不足\"", dumps[4]);
            // The awakened card breaks through (RefCardBreakCondition 103001: white quality, 20 crystal): its
            // first roll (RefCardBreakPreview 1) is attack +30; the next break's condition follows.
            Assert.Contains(Rows + "0_0000000000/Container_Open/Lbl_Title = \"第1次突破条件\"", dumps[5]);
            Assert.Contains(Rows + "0_0000000000/Container_Open/Lbl_Condition = \"白色\"", dumps[5]);
            Assert.Contains(Rows + "1_2147483646/Container_Detial/Lbl_Ability = \"+30\"", dumps[6]);
            Assert.Contains(Rows + "0_0000000000/Container_Open/Lbl_Title = \"第2次突破条件\"", dumps[6]);
            // Re-rolled for 10 crystal: life +200, kept.
            Assert.Contains("UI Root/UnderstandWindow/Lbl_TempPro = \"生命\"", dumps[7]);
            Assert.Contains(Rows + "1_2147483646/Container_Detial/Lbl_Title = \"生命\"", dumps[8]);
            // The leader (101) and active (102) skills rise from 1/2 to their maximum 2/2 (RefBreakSkill, 10 crystal each).
            Assert.Contains(Awoken + "Container_CaptainSkill/Lbl_CaptainSkillLevel = \"1/2\"", dumps[9]);
            // The awakened card's tabs show one panel each: the leader skill's tab hides the break-through list, the active skill's the leader skill.
            Assert.DoesNotContain(Awoken + "Container_Breakthrough\n", dumps[9]);
            Assert.DoesNotContain(Awoken + "Container_CaptainSkill\n", dumps[12]);
            // Back from the hero tab, and in the window opened again, the break tab shows its first sub-tab's panel alone.
            Assert.Contains(Awoken + "Container_Breakthrough\n", dumps[11]);
            Assert.DoesNotContain(Awoken + "Container_CaptainSkill\n", dumps[11]);
            Assert.Contains(Awoken + "Container_Breakthrough\n", dumps[13]);
            Assert.DoesNotContain(Awoken + "Container_ActiveSkill\n", dumps[13]);
            Assert.Contains(Awoken + "Container_CaptainSkill/Lbl_CaptainSkillLevel = \"2/2\"", dumps[10]);
            Assert.DoesNotContain(Awoken + "Container_CaptainSkill/Btn_UpGrade", dumps[10]);
            Assert.Contains(Awoken + "Container_ActiveSkill/Lbl_CaptainSkillLevel = \"2/2\"", dumps[12]);
            Assert.Equal(new[] { 173, 200, 2, 2 }, new[] { card.breaks.Single().breakPro, card.breaks.Single().proValue, card.leaderSkillLv, card.activeSkillLv });
            Assert.Equal(Servers.Start().settings.newPlayer["crystal"] - 50, player.crystal);
            // The crystal draws (settings rareDrawTimes 50) to a sure rare card count down with the free crystal draw,
            // while the first ten draw's hint stays.
            const string Rare = "UI Root/DivinationWindow/Grid/Container_Rare/";
            Assert.Contains(Rare + "Btn_Reverse/Panel/Lbl_BottomTips = \"50\"", dumps[4]);
            Assert.Contains(Rare + "Btn_Reverse/Panel/Lbl_BottomTips = \"49\"", dumps[14]);
            Assert.Contains(Rare + "Btn_Front/Panel/Lbl_FristTenTip", dumps[14]);
        }

        [Fact]
        public void FateOpensWithItsPartnerInTheTeamTheManualMarksOwnedCardsAGuardianIsRaisedAndJoinsTheTeamWithACheerCard()
        {
            // A role at team level 60, where two cheer slots are open (the server's 45/00). The starting
            // kit's chest (200 gold) gives the stamina potions the guardian's growth takes; the seven-day login
            // (RefReward 2311: 1000 gold) a third card.
            const string Train = "click UI Root/GuardianWindow/Module_Guardian/Train/Btn_Normal\nwait ";
            string[] dumps = Dumps(RunAtTeamLevel(60, Servers.ToCity("Team17") +
                Draw + "Btn_DrawOnce\nwait 8\n" + DrawEnd +
                Hero + "dump\n" + HeroClose +
                Function + "PanelHorizontal/Function/Btn_Team\nwait 3\n" +
                "click UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card2\nwait 1\ndump\n" +
                "click UI Root/CardTeamWindow/Btn_Save\nwait 2\n" +
                Hero + "dump\n" + HeroClose +
                Function + "PanelHorizontal/Function/Btn_Atlas\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Function + "PanelHorizontal/Function/Btn_Bag\nwait 2\nclick UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000011\n" +
                "click UI Root/BagWindow/Container_ItemDetial/Grid/Btn_Use\nwait 1\nclick UI Root/GetRewardWindow/Btn_OK\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Function + "PanelHorizontal/Function/Btn_Guardian\nwait 3\n" +
                "type UI Root/UpgradeGuardianNameWindow/Ipt_NewName Keeper\n" +
                "click UI Root/UpgradeGuardianNameWindow/Btn_Sure\nwait 1\n" +
                "click UI Root/GuardianWindow/Module_Guardian/Basis/Btn_On\nwait 1\ndump\n" +
                Train + "2\n" + Train + "3\ndump\n" + Train + "1\ndump\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/1Button_Cancel\n" +
                "click UI Root/GuardianWindow/Module_Guardian/Tame/Btn_Up\nwait 1\n" +
                "click UI Root/GuardianWindow/Module_Guardian/Growth/Btn_Up\nwait 1\ndump\n" +
                "click UI Root/GuardianWindow/Btn_Close\nwait 2\n" + SevenDayHero +
                Function + "PanelHorizontal/Function/Btn_Team\nwait 3\n" +
                "click UI Root/CardTeamWindow/Tge_Table/Tge_TeamView\nwait 1\n" +
                "click UI Root/CardTeamWindow/BattleView/Spt_Guardian\nwait 2\ndump\n" +
                "click UI Root/TeamGuardianWindow/Btn_Close\nclick UI Root/CardTeamWindow/Tge_Table/Tge_Cheer\nwait 1\n" +
                "click UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card3\nwait 1\nclick UI Root/CardTeamWindow/Btn_Save\nwait 2\n" +
                Function + "PanelHorizontal/Function/Btn_Team\nwait 3\nclick UI Root/CardTeamWindow/Tge_Table/Tge_Cheer\nwait 1\ndump\n" +
                "click UI Root/CardTeamWindow/Cheer/Cheer3/Lock\n" + Accept + "dump\n" +
                "click UI Root/CardTeamWindow/Btn_Back\nwait 1\n" + Hero + "click UI Root/CardDetailWindow/Tge_Table/Tge_Detail\nwait 1\ndump\n" +
                HeroClose + Function + "PanelHorizontal/Function/Btn_Atlas\nwait 3\n" +
                "click UI Root/CardManualWindow/Tge_Manual\nwait 1\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Function + "PanelHorizontal/Function/Btn_Guardian\nwait 3\nclick UI Root/GuardianWindow/Module_Guardian/Basis/Btn_Under\nwait 1\n" +
                "click UI Root/GuardianWindow/Btn_Close\nwait 2\n" + Recast.Replace("Tge_Relive\nwait 1\n", "Tge_Relive\nwait 1\nclick UI Root/RecyleWindow/Content_Relive/UISv_CardList/Tge_Guardian\nwait 1\n") +
                "dump\n" + Accept + "wait 3.5\ndump\n"));

            // Fate: 1030's bond with 1001 (RefCardFate) is shown closed, then opens with 1001 in the team.
            const string FateNum = "UI Root/CardDetailWindow/Container_Hero/Container_Fate/Lbl_Num = ";
            Assert.Contains(FateNum + "\"0/1\"", dumps[0]);
            Assert.Contains("UI Root/FateTipWindow/Container_FateTip/Lbl_FateName = \"并肩作战\"", dumps[1]);
            Assert.Contains(FateNum + "\"1/1\"", dumps[2]);
            // The manual: the Wei heroes it shows (RefCard IsShowCardManual: 1001, 1002, 1029-1033; not the gold market's
            // figure 410001), the two owned (1001 new, 1030) without the grey mask.
            const string Manual = "UI Root/CardManualWindow/Container_Card/";
            Assert.Contains(Manual + "Lbl_CollectNumber = \"2/7\"", dumps[3]);
            string[] grey = Regex.Matches(dumps[3], "UIGrid/(\\d+)/Spt_Gray").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "00000000", "00000002", "00000003", "00000005", "00000006" }, grey);
            Assert.Contains(Manual + "UISv_RoleContain/Panel/UIGrid/00000001/Spt_Sign_New", dumps[3]);
            // Two Wei heroes held reach the camp's first bonus (RefCampSkill 1703: its skill's hit +50), which the cards' hit adds.
            Assert.Contains(Manual + "Container_Buff/Lbl_Name = \"魏国之志\"\n" + Manual + "Container_Buff/Lbl_Level = \"LV1\"", dumps[3]);
            Assert.Contains(Manual + "Container_Buff/UIPrg_Level/Lbl_Content = \"2/2\"\n" + Manual + "Container_Buff/Lbl_Explain = \"魏国英雄命中 +50\"", dumps[3]);
            Assert.Contains("UI Root/CardDetailWindow/Container_Detail/Container_Attribute/Lbl_HitValueAdd = \"+50\"", dumps[11]);
            // The manual's other camps (West, Fight, Mystery: no card of theirs ships) reach their first bonus at the count their
            // level 0 shows, as the manual reads its rows: their skill's hit +50.
            TableTests.LoadShippedTables();
            foreach (CampType camp in new[] { CampType.West, CampType.Fight, CampType.Mystery })
            {
                CampSkillInfo bonus = new CampSkillInfo(camp, 2);
                Assert.Equal(new[] { 1, 50 }, new[] { bonus.campSkill.BuffLevel, bonus.GetCampSkillFixedValue(BuffType.Percision) });
            }
            // Guardians: the first comes with the unlock, is named and goes into battle.
            Assert.Contains("UI Root/GuardianWindow/Lbl_Name = \"Keeper\"", dumps[4]);

            // Trained twice (VIP 0's RefVIP DailyNormalTrainCount) for 1000 and 2000 gold (RefCrystalPrice
            // NormalGuardianCostGold): 10 experience each (TT_Normal) reach level 2, which doubles its growth
            // attack and unlocks its second skill; the third is refused.
            GameServer.Player player = GameServer.Store.FindPlayerByName("Team17");
            GameServer.Guardian keeper = player.guardians.Single();
            const string Guardian = "UI Root/GuardianWindow/Module_Guardian/";
            Assert.Contains(Guardian + "Growth/Value/1/Lbl_Start = \"10\"", dumps[4]);
            // What it gives its card: its growth's attack and defence (RefGuardian GrowBounsValue 10, 5 a level); no table gives it life.
            const string Effect = "UI Root/GuardianWindow/Effect/";
            Assert.Contains(Effect + "Lbl_Hp = \"0\"\n" + Effect + "Lbl_Atk = \"10\"\n" + Effect + "Lbl_Def = \"5\"", dumps[4]);
            Assert.Contains(Guardian + "Basis/Lbl_Lv = \"成长期\"", dumps[5]);
            Assert.Contains(Guardian + "Growth/Value/1/Lbl_Start = \"20\"", dumps[5]);
            // Its growth's preview: the next growth rate (1.2) at the level it has, as growing leaves the level.
            Assert.Contains(Guardian + "Growth/Value/1/Lbl_End = \"24\"", dumps[5]);
            Assert.Contains(Guardian + "Train/Btn_Normal/Lbl_Limit/Lbl_Limit1 = \"[FF0000]0[-]/2\"", dumps[5]);
            Assert.Contains("UI Root/UpgradeGuardianUpWindow/Skill/Lbl_Name = \"战意\"", dumps[5]);
            const string Up = "UI Root/UpgradeGuardianUpWindow/";
            Assert.Contains(Up + "Lbl_Num2 = \"10\"", dumps[5]);
            Assert.Contains(Up + "Lbl_NextNum2 = \"20\"", dumps[5]);
            Assert.Contains(Up + "Lbl_Num3 = \"5\"", dumps[5]);
            Assert.Contains(Up + "Lbl_NextNum3 = \"10\"", dumps[5]);
            Assert.Contains(Effect + "Lbl_Atk = \"20\"", dumps[5]);
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]今日培养次数已用完，是否前往充值提升VIP等级？[-]\"", dumps[6]);
            // Tamed (RefGuardiantame level 0: free) to a 1% shield; grown (RefGuardiangrowup level 0: a stamina
            // potion) to growth rate 1.2.
            Assert.Contains(Guardian + "Tame/Battle/Addition/Lbl_Current = \"1.00 %\"", dumps[7]);
            Assert.Contains("UI Root/GuardianWindow/Effect/Lbl_Damage = \"1.00 %\"", dumps[7]);
            Assert.Contains(Guardian + "Growth/Value/1/Lbl_Start = \"24\"", dumps[7]);
            Assert.Contains(Effect + "Lbl_Atk = \"24\"\n" + Effect + "Lbl_Def = \"12\"", dumps[7]);
            Assert.Equal(10000 + 200 - 3000 + 1000, player.money);
            // The team shows its guardian, whose team buff the taming raised (RefGuardian TeamBaseValue + TeamGrowthValue).
            Assert.Contains("UI Root/CardTeamWindow/BattleView/Spt_Guardian", dumps[8]);
            Assert.Contains("UI Root/TeamGuardianWindow/Teaminfor/TeamInfor1/Lbl_Effect = \"生命:1.10 %\"", dumps[8]);

            // The seven-day login's hero (1033) set in the first open cheer slot stays there after the team is saved.
            Assert.Contains("UI Root/CardTeamWindow/Cheer/Cheer1/OwnCard/Lbl_Level", dumps[9]);
            Assert.Equal(player.cards.Single(c => c.cardId == 1033).sid, player.teams[0].cheer[0]);
            // The third slot's lock shows RefCheerCondition's level, VIP and price, and is bought for its 60 crystal.
            const string Lock = "UI Root/CardTeamWindow/Cheer/Cheer3/Lock/";
            Assert.Contains(Lock + "Lbl_OpenLevel = \"战队等级64开启\"\n" + Lock + "Lbl_OpenVip = \"VIP6开启\"\n" + Lock + "Lbl_OpenCrystal = \"60\"", dumps[9]);
            Assert.DoesNotContain(Lock, dumps[10]);
            Assert.Equal(new[] { 2 }, player.boughtCheer);
            // Out of battle, the raised guardian is reborn for RefCardrebirthfactor PetMinCrystalCost (20): back to level 1, its
            // growth's stamina potion given back.
            Assert.Contains("UI Root/RecyleWindow/Content_Relive/Btn_Relive/Lbl_Spend = \"20\"", dumps[13]);
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]重生白虎需要20钻石，确定吗？[-]\"", dumps[13]);
            Assert.Contains("UI Root/RecyleSuccessWindow/UISv_Item/Panel/00000000/Lbl_Name = \"体力药水\"", dumps[14]);
            Assert.Equal(new[] { 1, 0, 0, 0, 2 }, new[] { keeper.level, keeper.exp, keeper.tameLevel, keeper.growLevel, player.items[10] });
            Assert.Equal(Servers.Start().settings.newPlayer["crystal"] - 60 - 20, player.crystal);
            // The equipment atlas counts the starting kit's sword among its kinds (02/39 unlockEquips).
            Assert.Contains("UI Root/CardManualWindow/Container_Equip/Lbl_CollectNumber = \"1/", dumps[12]);
        }

        [Fact]
        public void QualityUpRebirthInheritanceAGuardianFromChipsAndStarLanguage()
        {
            // A role at team level 20 (inheritance opens there). The free draw gives 1001; the
            // seven-day login's hero, 1033, comes at its highest star, 7, and breaks through to the
            // eighth (Star8Break), with five star language stones; the starting kit holds the five
            // runes of a card's first quality and ten chips of the second guardian.
            const string MaxStar = "click UI Root/MaxStarWindow/";
            const string Upgrade = MaxStar + "Panel_Top/Container_Upgrade/";
            const string Inherit = "click UI Root/UpgradeInheritWindow/Container_Card/";
            const string Select = "click UI Root/InheritSelectHeroWindow/UISv_CardList/Panel/UIGrid/Card1\n" +
                "click UI Root/InheritSelectHeroWindow/Btn_Go\nwait 1\n";
            string runes = string.Empty;
            for (int i = 1; i <= 5; i++)
            {
                runes += "click UI Root/CardDetailWindow/Container_Hero/Container_Rune/Rune" + i + "\nwait 0.5\n" +
                    "click UI Root/RuneItemWindow/Container_RuneDetial/Btn_Equip\nwait 0.5\n";
            }
            string qualityUp = Hero + "click UI Root/CardDetailWindow/UISv_CardList/Panel/UIGrid/Card2\nwait 1\n" + runes +
                "click UI Root/CardDetailWindow/Container_Hero/Btn_QualityUp\nwait 3\n";
            string[] dumps = Dumps(RunAtTeamLevel(20, Servers.ToCity("Star17") +
                Draw + "Btn_DrawOnce\nwait 5\n" + DrawEnd + qualityUp + "dump\n" +
                "click UI Root/QualityUpSuccessWindow/Btn_Sure\n" + HeroClose + Recast + "dump\n" + Accept + "wait 4\ndump\n" +
                "click UI Root/RecyleSuccessWindow/Btn_Sure\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1.5\n" +
                qualityUp + "click UI Root/QualityUpSuccessWindow/Btn_Sure\n" + HeroClose +
                Function + "PanelVertical/Function/Btn_Cultivate\nwait 1.5\n" +
                "click UI Root/UpgradeWindow/UISv_Type/Panel/UIGrid/Tge_Inherit\nwait 1\n" +
                Inherit + "Container_Card1\nwait 1\n" + Select + Inherit + "Container_Card2\nwait 1\n" + Select + "dump\n" +
                Inherit + "Btn_Sure\nwait 5.5\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1.5\n" +
                Function + "PanelHorizontal/Function/Btn_Guardian\nwait 2\n" +
                "type UI Root/UpgradeGuardianNameWindow/Ipt_NewName Keeper\n" +
                "click UI Root/UpgradeGuardianNameWindow/Btn_Sure\nwait 1\n" +
                "click UI Root/GuardianWindow/Tge_Chip\nwait 1\ndump\n" +
                "click UI Root/GuardianWindow/Module_Chip/Btn_Compound\nwait 2\ndump\n" +
                "click UI Root/GuardianWindow/Btn_Close\nwait 1.5\n" + SevenDayHero +
                Hero + "click UI Root/CardDetailWindow/UISv_CardList/Panel/UIGrid/Card2\nwait 1\n" +
                "click UI Root/CardDetailWindow/Container_Hero/Container_Star/Btn_Star\nwait 1.5\ndump\n" +
                Upgrade + "Tge_High\n" + Upgrade + "Btn_Ten\nwait 3\ndump\n" +
                MaxStar + "Panel_Top/Container_Open/Btn_Open\nwait 2.5\n" +
                Upgrade + "Tge_Normal\n" + Upgrade + "Btn_One\nwait 3\ndump\n" +
                MaxStar + "Btn_View\nwait 1\ndump\n" +
                "click UI Root/MaxStarEffectViewWindow/Btn_Close\n" + MaxStar + "Btn_Out\nwait 1\n" +
                "click UI Root/CardDetailWindow/UISv_CardList/Panel/UIGrid/Card3\nwait 1\n" +
                "click UI Root/CardDetailWindow/Container_Hero/Container_Rune/Rune1\nwait 0.5\ndump\n" +
                HeroClose + Function + "PanelHorizontal/Function/Btn_Team\nwait 3\n" +
                "click UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card1\nclick UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card3\n" +
                "click UI Root/CardTeamWindow/Btn_Save\nwait 2\n" + Recast + Accept + Accept + "dump\n"));
            GameServer.Player player = GameServer.Store.FindPlayerByName("Star17");
            GameServer.Card hero = player.cards.Single(c => c.cardId == 1033);
            GameServer.Card giver = player.cards.Single(c => c.cardId == 1001);
            GameServer.Card receiver = player.cards.Single(c => c.sid == player.initCardSid);

            // Quality up: 1001's five runes (RefCardRune 1801) raise it to green.
            Assert.Contains("UI Root/QualityUpSuccessWindow/After/Lbl_Level", dumps[0]);
            // Reborn, as the recycle window's prompt asks (RefCardrebirthfactor: green 10, one star 0, five runes of
            // quality R 1 each), it gets back its five runes, which raise it again.
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]重生剑士需要15钻石，确定吗？[-]\"", dumps[1]);
            Assert.Contains("UI Root/RecyleSuccessWindow/UISv_Item/Panel/00000004/Lbl_Name = \"坚韧符文\"", dumps[2]);
            // Inheritance: 1001, risen past quality 1 and in no team, gives; the starting card, as it came, receives.
            const string Attribute = "UI Root/UpgradeInheritWindow/Complete/Attribute/";
            Assert.Contains(Attribute + "Lbl_Name/Lbl_Start = \"剑士\"", dumps[3]);
            Assert.Contains(Attribute + "Lbl_Quality/Lbl_Start = \"白色\"", dumps[3]);
            Assert.Contains(Attribute + "Lbl_Quality/Lbl_End = \"绿色\"", dumps[3]);
            Assert.Contains("UI Root/UpgradeInheritEndWindow/Attribute/Lbl_Quality/Lbl_Quality = \"绿色\"", dumps[4]);
            Assert.Equal(new[] { 2, 1 }, new[] { receiver.quality, giver.quality });
            // Rebirth 15 crystal, star language 50, inheritance RefGeneral InheritCostCrystal 20.
            Assert.Equal(Servers.Start().settings.newPlayer["crystal"] - 85, player.crystal);

            // The second guardian's ten chips make it.
            Assert.Contains("UI Root/GuardianWindow/Module_Chip/Lbl_Num = \"10/10\"", dumps[5]);
            Assert.Contains("UI Root/GuardianCompoundWindow/Lbl_Prompt = \"恭喜获得守护灵玄武！\"", dumps[6]);
            Assert.Equal(new[] { 1, 2 }, player.guardians.Select(g => g.guardianId).ToArray());

            // Max star: the first point (attack, 10 to fill) opens empty; ten advanced tries at 5 crystal fill it.
            const string Info = "UI Root/MaxStarWindow/Container_Info/";
            const string Progress = Info + "UpgradeProgress/Info/";
            Assert.Contains(Progress + "Lbl_Content = \"0/10\"", dumps[7]);
            Assert.Contains(Progress + "Effect/Lbl_Name = \"攻击\"", dumps[7]);
            // The full point waits for its lighten: health +100 for two stones.
            Assert.Contains(Info + "OpenSkill/Effect/Lbl_Name = \"生命+100\"", dumps[8]);
            Assert.Contains("UI Root/MaxStarWindow/Panel_Top/Container_Open/Cost/00000000/Lbl_Num = \"[00FF00]5[-]/2\"", dumps[8]);
            Assert.Contains("UI Root/MaxStarWindow/Panel_Top/Container_Upgrade/Tge_High/Lbl_Cost = \"[FFFFFF]15[-]/5\"", dumps[8]);
            // Lightened, a normal try (one stone) begins the second point, defence.
            Assert.Contains(Progress + "Lbl_Content = \"1/10\"", dumps[9]);
            Assert.Contains(Progress + "Effect/Lbl_Name = \"防御\"", dumps[9]);
            Assert.Contains("UI Root/MaxStarWindow/Panel_Top/Container_Upgrade/Tge_Normal/Lbl_Cost = \"[FFFFFF]2[-]/1\"", dumps[9]);
            // The effects: the full point, the begun one and the lightened health.
            const string Effect = "UI Root/MaxStarEffectViewWindow/Upgrade_Effect/";
            Assert.Contains(Effect + "00000000/Lbl_Effect = \"+10\"", dumps[10]);
            Assert.Contains(Effect + "00000001/Lbl_Effect = \"+1\"", dumps[10]);
            Assert.Contains(Effect + "00000002/Lbl_Name = \"生命\"", dumps[10]);
            Assert.Equal(new[] { 2, 1, 1 }, new[] { hero.starLangLevel, hero.starLangValue, hero.lightenLevel });
            // Back in the card window, 1001's first rune slot (back at quality 1) opens the rune window.
            Assert.Contains("UI Root/RuneItemWindow/Container_RuneDetial/Lbl_Effect = \"[fff3da]攻击[-][00ff36]+20[-]\"", dumps[11]);
            // Its rune, spent on the quality up, is not held: the window offers its craft (RefRune CostMaterialList).
            Assert.Contains("UI Root/RuneItemWindow/Container_RuneDetial/Btn_MergeFormula\n", dumps[11]);
            // The starting card, out of the normal team but the first ladder team's (the ladder teams a role never set
            // hold the normal team's leader), is not reborn: the recycle window sends it to the ladder.
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]该卡牌在天梯队伍中，请先前往天梯调整队伍[-]\"", dumps[12]);
            Assert.Equal(2, receiver.quality);
        }

        [Fact]
        public void TheUpgradesExperienceIsReadAsTheClientReadsItAndStopsShortOfTheLevelAfterTheTeamLevel()
        {
            Tables.Init(string.Empty);
            HostLoop.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            IEnumerator init = PluginSingleton<RefDataMgr>.Instance.Init();
            while (init.MoveNext())
            {
            }

            // A card eaten gives what the upgrade window counts for it: CardExp and a share of all it holds.
            global::CardInfo eaten = new global::CardInfo();
            eaten.SetRefData(1001);
            eaten.level = 3;
            eaten.exp = 20;
            Assert.Equal(eaten.GetSpendExp(), GameServerStub.EatenExp(new Card { cardId = 1001, level = 3, exp = 20 }));

            // Experience carries over several levels, leaving what the window's preview leaves.
            Card card = new Card();
            GameServerStub.GainExp(card, 900, 20);
            Assert.Equal(RefCardExp.GetLevelByExp(900), card.level);
            Assert.Equal(900 - RefCardExp.GetTotalExp(card.level), card.exp);

            // Past the level after the team level it stops one point short, where the window shows Max.
            card = new Card { level = 2, exp = 10 };
            GameServerStub.GainExp(card, 10000, 3);
            Assert.Equal(3, card.level);
            Assert.Equal(RefCardExp.GetUpgradeExp(3) - 1, card.exp);
            GameServerStub.GainExp(card, 100, 3);
            Assert.Equal(new[] { 3, RefCardExp.GetUpgradeExp(3) - 1 }, new[] { card.level, card.exp });
        }

        [Fact]
        public void AClosedModelPreviewGivesItsRenderTextureBackForTheNextPreview()
        {
            TableTests.LoadShippedTables();
            ModelPreviewManager previews = ModelPreviewManager.Instance;
            RefCard card = RefCard.GetCardData(1001);

            // A card's preview renders to a temporary texture; destroyed, it returns it, so the next preview of its size reuses it.
            ModelPreview first = previews.CreateModelPreview(card, null);
            RenderTexture texture = first.camera.targetTexture;
            previews.DestroyModelPreview(first, null, null);
            ModelPreview second = previews.CreateModelPreview(card, null);
            try
            {
                Assert.NotNull(texture);
                Assert.Same(texture, second.camera.targetTexture);
                // Made again in place, the preview renders to a new texture and returns the one it had.
                second.CreateModelPreview(card, new Vector2(1024f, 1024f), null, null, 1f, false, false, false, null);
                Assert.NotSame(texture, second.camera.targetTexture);
                Assert.Same(texture, RenderTexture.GetTemporary(1024, 1024, 16));
                RenderTexture.ReleaseTemporary(texture);
            }
            finally
            {
                previews.DestroyModelPreview(second, null, null);
            }
        }

        [Fact]
        public void AGuardiansHpPercentRaisesTheCardsHp()
        {
            TableTests.LoadShippedTables();
            global::CardInfo card = new global::CardInfo();
            card.SetRefData(1030, 1);
            float hp = card.GetCardHp(TeamType.Normal);
            card.eqipGuardian = new GuardianInfo();
            card.eqipGuardian.growUpAttrProportionDic[BuffType.MaxHpPer] = 1000;

            // A guardian giving 10 % HP (1000 ten-thousandths) adds a tenth of the card's HP before percents.
            float basis = card.GetBasicHp() + card.GetFixedAdditionHP(TeamType.Normal);
            Assert.Equal(hp + 0.1f * basis, card.GetCardHp(TeamType.Normal), 2);
        }

        /// <summary> Gives the preview a loaded model whose animation holds only these clips (looping, as the preview plays them). </summary>
        static Animation GiveClips(ModelPreview preview, params string[] names)
        {
            Animation clips = new GameObject("Model").AddComponent<Animation>();
            clips.transform.parent = preview.standPoint.transform;
            clips.wrapMode = WrapMode.Loop;
            foreach (string name in names)
            {
                clips.AddClip(new AnimationClip(), name);
            }
            typeof(ModelPreview).GetField("anim", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(preview, clips);
            return clips;
        }

        [Fact]
        public void AClickOnAModelWithNoClipButItsIdleLeavesItIdle()
        {
            TableTests.LoadShippedTables();
            ModelPreview preview = ModelPreviewManager.Instance.CreateModelPreview(RefCard.GetCardData(1001), null);
            try
            {
                HostLoop.RunFrame(0.25f);
                Animation clips = GiveClips(preview, "Idle_1");
                clips.Play("Idle_1");
                // No clip from Victory_1 on: the click plays nothing and the idle goes on.
                preview.ClickAvatar(false);
                Assert.True(clips.IsPlaying("Idle_1"));
                // With one such clip the clicks reach it.
                clips.AddClip(new AnimationClip(), "Skill_1");
                preview.ClickAvatar(false);
                Assert.True(clips.IsPlaying("Skill_1"));
            }
            finally
            {
                ModelPreviewManager.Instance.DestroyModelPreview(preview, null, null);
            }
        }

        [Fact]
        public void APreviewsRandomIdleWaitsForItsModelAndSkipsAModelWithoutThatClip()
        {
            TableTests.LoadShippedTables();
            ModelPreview preview = ModelPreviewManager.Instance.CreateModelPreview(RefCard.GetCardData(1001), null);
            int failures = 0;
            Application.LogCallback count = (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception && stackTrace.Contains("ModelPreview.Update")) failures++;
            };
            Application.logMessageReceived += count;
            try
            {
                // A random idle asked for at once: the first frame's Update comes before the model has loaded.
                preview.EnableAutoRndIdle(true, 0, 1);
                HostLoop.RunFrame(0.25f);
                // A model holding no RandomIdle_1 keeps to its idle.
                Animation clips = GiveClips(preview, "Idle_1");
                HostLoop.RunFrame(0.25f);
                Assert.Equal(0, failures);
                Assert.True(clips.IsPlaying("Idle_1"));
            }
            finally
            {
                Application.logMessageReceived -= count;
                ModelPreviewManager.Instance.DestroyModelPreview(preview, null, null);
            }
        }

        [Fact]
        public void APreviewMadeAgainShowsItsNewRenderTextureOnItsCanvas()
        {
            TableTests.LoadShippedTables();
            RefCard card = RefCard.GetCardData(1001);
            UITexture canvas = new GameObject("Avatar").AddComponent<UITexture>();
            ModelPreview preview = ModelPreviewManager.Instance.CreateModelPreview(card, canvas);
            try
            {
                // The model loads a frame on and its canvas shows the preview's texture.
                HostLoop.RunFrame(0.25f);
                Assert.Same(preview.camera.targetTexture, canvas.mainTexture);
                // Made again at another size, the loaded model is kept and the canvas shows the new texture, not the one given back.
                preview.CreateModelPreview(card, new Vector2(512f, 256f), canvas, null, 1f, false, false, false, null);
                Assert.Equal(512, preview.camera.targetTexture.width);
                Assert.Same(preview.camera.targetTexture, canvas.mainTexture);
            }
            finally
            {
                ModelPreviewManager.Instance.DestroyModelPreview(preview, null, canvas);
                UnityEngine.Object.DestroyImmediate(canvas.gameObject);
            }
        }
    }
}
