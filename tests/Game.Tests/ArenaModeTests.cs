using System;
using CrystalNetClient;
using Xunit;

namespace Game.Tests
{
    /// <summary>The challenge window's modes fought through the combat code: an element level and a trial, each to its result and its sweep.</summary>
    public class ArenaModeTests
    {
        const string Challenge = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 3\n";
        const string Bar = "UI Root/PlayerResourceBarWindow/Container_Back/";
        const string Ready = "UI Root/TrialReadyWindow/";

        [Fact]
        public void AnElementLevelIsWonThenSweptThenATrialsScoreIsPaidWithTheTeamsStarAdditionSweptAndItsScorePrizeClaimed()
        {
            Servers.Start();
            string screen = Servers.RunHost(Servers.ToCity("Modes1") + Challenge +
                "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_Element\nwait 2\n" +
                "click UI Root/ElementSelectWindow/Elements/00/Btn_Earth\nwait 2\n" +
                "click UI Root/ElementSelectDiffcultWindow/UISv_Diffcult/Panel/00000000\nwait 2\ndump\n" +
                "click UI Root/ElementWindow/Btn/Btn_Fight\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 12\ndump\n" +
                "click UI Root/ElementRewardWindow/3000001\nwait 1\n" +
                "click UI Root/SelectedItemTipWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                "click UI Root/WinWindow/Container_Btn/Btn_NextLevel\nwait 5\ndump\n" +
                "click UI Root/ElementSelectWindow/Elements/00/Btn_Earth\nwait 2\n" +
                "click UI Root/ElementSelectDiffcultWindow/UISv_Diffcult/Panel/00000000\nwait 2\ndump\n" +
                "click UI Root/ElementWindow/Btn/Btn_Sweep\nwait 3\ndump\n" +
                "click UI Root/ElementRewardWindow/3000001\nwait 1\n" +
                "click UI Root/SelectedItemTipWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                "click " + Bar + "Btn_Back\nwait 2\n" + Challenge +
                "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_Trial\nwait 2\n" +
                "click UI Root/TrialSelectWindow/Btn_Trial4/Container_Unlock\nwait 2\ndump\n" +
                "click UI Root/TrialReadyWindow/Btn/Btn_Fight\nwait 12\ndump\n" +
                "click UI Root/TrailEndWindow/Container_Btn/Btn_OneMoreTime\nwait 4\ndump\n" +
                "click UI Root/TrialReadyWindow/Btn/Btn_Sweep\nwait 3\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                "click UI Root/TrialReadyWindow/Reward/Btn_Get\nwait 2\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = GameServer.Store.FindPlayerByName("Modes1");

            // The group's Earth level (RefElementLevel 1, level 301) costs RefFactor ElementLevelActivityCost energy,
            // three fights a day (RefVIP ElementLevelCount).
            Assert.Contains("UI Root/ElementWindow/Lbl_Title = \"土之试炼\"", dumps[1]);
            Assert.Contains("UI Root/ElementWindow/Lbl_PowerNum = \"6\"", dumps[1]);
            Assert.Contains("UI Root/ElementWindow/Lbl_HowMany = \"3\"", dumps[1]);

            // Won, the level leaves its three RefReward prizes to pick one of after the win window.
            Assert.Contains("UI Root/WinWindow/Container_Btn/Btn_NextLevel", dumps[2]);
            Assert.Contains("UI Root/ElementRewardWindow/3000001/Lbl_Num = \"300\"", dumps[2]);
            Assert.Contains("UI Root/ElementRewardWindow/8000010/Lbl_Name = \"体力药水\"", dumps[2]);
            Assert.Contains("UI Root/ElementRewardWindow/5000002/Lbl_Num = \"15\"", dumps[2]);

            // The picked gold is given and the energy taken; back at the element picker nothing is left to pick.
            Assert.Contains(Bar + "Group_Gold/Lbl_Value = \"10300\"", dumps[3]);
            Assert.Contains(Bar + "Group_Strength/Lbl_Value = \"[FFFFFF]55[-]/61\"", dumps[3]);
            Assert.DoesNotContain("ElementRewardWindow", dumps[3]);
            Assert.Empty(player.elementToSelect);

            // The fight counted under the element's daily counter: one of three left, and the won level sweeps.
            Assert.Contains("UI Root/ElementWindow/Lbl_HowMany = \"2\"", dumps[4]);
            Assert.Contains("UI Root/ElementWindow/Btn/Btn_Sweep", dumps[4]);

            // The sweep is a won fight without the fight: its energy, a fight of the day, the level's prizes to pick.
            Assert.Contains("UI Root/ElementWindow/Lbl_HowMany = \"1\"", dumps[5]);
            Assert.Contains(Bar + "Group_Strength/Lbl_Value = \"[FFFFFF]49[-]/61\"", dumps[5]);
            Assert.Contains("UI Root/ElementRewardWindow/3000001/Lbl_Num = \"300\"", dumps[5]);

            // The experience trial (RefTrial 4, level 401): two fights a day, the team's one star gives 5%.
            Assert.Contains(Ready + "Lbl_AtkTime = \"今日剩余次数：2\"", dumps[6]);
            Assert.Contains(Ready + "RoleList/Lbl_StarReward = \"5%\"", dumps[6]);
            // The trial's heroes of the week (1030) and of the day (1029), RefWorldBoss's.
            Assert.Contains(Ready + "Container_RecomendList/UISpr_Week/Lbl_Buff = \"伤害×1\"", dumps[6]);
            Assert.Contains(Ready + "Container_RecomendList/UISpr_R1/Lbl_Buff = \"伤害×1\"", dumps[6]);

            // Its one monster (RefCard 1002, CardExp 100) scores 100, paid as experience dust with 5 on top; the
            // level's prize gives its team experience.
            const string End = "UI Root/TrailEndWindow/Container_Reward/";
            Assert.Contains(End + "Lbl_PointValue = \"100\"", dumps[7]);
            Assert.Contains(End + "Lbl_StarRewardValue = \"5\"", dumps[7]);
            Assert.Contains(End + "Lbl_ResultValue = \"105\"", dumps[7]);
            Assert.Contains("UI Root/TrailEndWindow/Container_Level/Lbl_Exp = \"[b]50\"", dumps[7]);

            // Fought once, the trial sweeps; its 100 reached the first score prize (RefTrialScoreRankPrize 1).
            Assert.Contains(Ready + "Btn/Btn_Sweep", dumps[8]);
            Assert.Contains(Ready + "Reward/Lbl_MaxNumber = \"单次最高：100\"", dumps[8]);
            Assert.Contains(Ready + "Reward/Lbl_Reward1 = \"100\"", dumps[8]);

            // The sweep pays the best fight again (105) and adds its score; the claimed prize pays its 100 experience
            // dust and leaves nothing to claim.
            Assert.Contains(Ready + "Lbl_AtkTime = \"今日剩余次数：0\"", dumps[9]);
            Assert.Contains(Ready + "Reward/Lbl_Number = \"累计积分：200\"", dumps[9]);
            Assert.Contains(Ready + "Reward/Lbl_Reward1 = \"0\"", dumps[9]);
            Assert.Equal(105 + 105 + 100, player.expDust);
            Assert.Equal(200, player.trialScores[4]);
        }

        [Fact]
        public void InTheJpElementModeTheChallengesOfTheQueriedActivityAreTheDaysAllowance()
        {
            VersionMgr version = PluginSingleton<VersionMgr>.Instance;
            ElementLevelMgr elements = Singleton<ElementLevelMgr>.Instance;
            bool jpElement = version.jpElement;
            version.jpElement = true;
            elements.Init();
            try
            {
                // The query reply (05/96) holds the activity with its three challenges: one pool for all elements, read as often as asked.
                c2g.S_QueryElemLevelInfo.data info = new c2g.S_QueryElemLevelInfo.data();
                info.elements.AddRange(new[] { (int)ElementType.Water, (int)ElementType.Fire });
                info.activityInfo.Add(new core.ElementActivityInfo.data { activity = 6, challengeTime = 3 });
                PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(0x05, 96, info));
                Assert.Equal(new[] { 3, 3, 3 }, new[] { elements.DailyChallengeTimes, elements.TotalChallengeCount, elements.DailyChallengeTimes });
            }
            finally
            {
                elements.Clear();
                version.jpElement = jpElement;
            }
        }
    }
}
