using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The modes behind the city's Challenge button, each run from a new role to its result.</summary>
    public class ChallengeTests
    {
        const string Challenge = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n";
        const string Modes = "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_";
        const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";

        [Fact]
        public void ATowerFloorFoughtGivesItsPrizeAndABuffAndAWorldBossAttackRecordsItsDamageAndRanking()
        {
            Servers.Start();
            string screen = Servers.RunHost(Servers.ToCity("Chal1") + Challenge + "dump\n" +
                Modes + "ClimbTower\nwait 2\ndump\n" +
                "click UI Root/ClimbTowerInforWindow/LevelPoint/Level1\nwait 1\n" +
                "click UI Root/ClimbTowerPrepareWindow/Btn_Fight\nwait 13\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 1\n" +
                "click UI Root/ClimbTowerBuffWindow/Btn_Buff2\nwait 1\n" +
                "click UI Root/WinWindow/Container_Btn/Btn_NextLevel\nwait 6\n" +
                "click UI Root/ClimbTowerPrepareWindow/Btn_Close\nwait 1\n" + Back + Back + Challenge +
                Modes + "WorldBoss\nwait 2\n" +
                "click UI Root/WorldBossWindow/Btn_Fight\nwait 4\ndump\nwait 7\n" +
                "click UI Root/WorldBossEndWindow/Btn_Return\nwait 5\n" + Challenge +
                Modes + "WorldBoss\nwait 2\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player p = GameServer.Store.FindPlayerByName("Chal1");

            // The challenge window lists the modes; the tower's card shows the best floor the server holds.
            Assert.Contains("UI Root/ChallengeWindow/UISv_Select/Panel/Container_ClimbTower/Lbl_Level = \"最高第0层\"", dumps[1]);
            // The tower shows its group (RefEndlessLevel) with the first floor to fight.
            Assert.Contains("UI Root/ClimbTowerInforWindow/TowerLevelInfor/Lbl_LevelName = \"第一重天\"", dumps[2]);
            Assert.Contains("UI Root/ClimbTowerInforWindow/LevelPoint/Level1/Spt_Open", dumps[2]);
            Assert.Contains("UI Root/ClimbTowerInforWindow/LevelPoint/Level2/Spt_Lock", dumps[2]);
            // The floor is won: its RefLevel prize (RefReward 104: 500 gold, 3 potions), the floor kept.
            Assert.Contains("UI Root/WinWindow/Container_Gold/Lbl_Gold = \"500\"", dumps[3]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"3\"", dumps[3]);
            Assert.Equal(1, p.endlessLevel);
            // The buff picked of the floor's one-star list is kept for the next floors.
            Assert.Equal(new[] { 2 }, p.endlessBuffs);

            // The attack's damage: card 1030 (attack 300 + 10.5 a level) hits once a second for
            // WorldBossTotalTime (5 s); the combat window ranks the player first with that share
            // of the boss's life (card 1002 at level 50: 250 + 40 x 50).
            Assert.Equal(1552, p.worldBossDamage);
            Assert.Contains("Container_RankPlayer/Lbl_Rank = \"1名\"", dumps[4]);
            Assert.Contains("Container_RankPlayer/Lbl_Atk = \"68.98%\"", dumps[4]);
            // The world boss window shows the day's total and the damage ranking.
            Assert.Contains("UI Root/WorldBossWindow/Lbl_AtkNum = \"1552\"", dumps[5]);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_Rank = \"1\"", dumps[5]);
            Assert.Contains("UI Root/WorldBossWindow/UISv_Rank/Panel/UIGrid/0000000000/Lbl_Name = \"Chal1\"", dumps[5]);
            Assert.Contains("UI Root/WorldBossWindow/UISv_Rank/Panel/UIGrid/0000000000/Lbl_DPS = \"1552\"", dumps[5]);
        }

        [Fact]
        public void ADiceMoveGivesTheSquaresPrizeAMazeStepFightsItsGuardAndASpecialDivinationGivesACard()
        {
            Servers.Start();
            string screen = Servers.RunHost(Servers.ToCity("Chal2") + Challenge +
                Modes + "RichRisk\nwait 2\ndump\n" +
                "click UI Root/RichRiskWindow/Btn_Go\nwait 7\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" + Back + Challenge +
                Modes + "Search\nwait 2\ndump\n" +
                "click UI Root/SearchLevelWindow/Btn_Search\nwait 4\n" +
                "click UI Root/SearchLevelWindow/TeamRoleInfo/Btn_Enter\nwait 1\n" +
                "click UI Root/SearchLevelPrepareWindow/Btn_Start\nwait 13\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 1\n" +
                "click UI Root/SearchLevelResultWindow/Container_Btn/Btn_NextLevel\nwait 6\n" + Back +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Divination\nwait 2\ndump\n" +
                "click UI Root/DivinationWindow/Grid/Container_Special/Btn_Front\nwait 2\n" +
                "click UI Root/SpecialDivinationWindow/Btn_DrawOnce\nwait 10\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player p = GameServer.Store.FindPlayerByName("Chal2");

            // The board of the first chapter (RefRichRiskChapter) with the day's five free dice.
            Assert.Contains("UI Root/RichRiskWindow/Lbl_ScoreBuff = \"掷骰前进，沿途拾取宝箱\"", dumps[1]);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Go/Lbl_Free = \"免费(5)\"", dumps[1]);
            Assert.Contains("UI Root/RichRiskWindow/Container_Map/Map/Line0/Row1/Prefab_Reward(Clone)", dumps[1]);
            // The roll (1 to 6) lands on a reward square, which gives its event's prize: the gold
            // chest (300 gold) on odd squares, the crystal chest (30 crystal) on even ones.
            Assert.InRange(p.richSquare, 1, 6);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Go/Lbl_Free = \"免费(4)\"", dumps[2]);
            Assert.Contains(p.richSquare % 2 == 1 ? "3000001/Lbl_Num = \"300\"" : "5000002/Lbl_Num = \"30\"", dumps[2]);

            // The maze (RefSearchLevel) with the day's energy, its first stage searched and its guard
            // fought: the life lost comes off the energy, the stage's prize (300 gold) is given and the
            // next stage is the one to search.
            Assert.Contains("UI Root/SearchLevelWindow/LevelInfo/Lbl_Level = \"寻宝一层\"", dumps[3]);
            Assert.Contains("UI Root/SearchLevelWindow/UIPrg_Power/Lbl_Content = \"3000/3000\"", dumps[3]);
            Assert.True(p.mazeStages[0].cleared);
            Assert.Equal(1, p.mazePos);
            Assert.InRange(p.mazeEnergy, 1, 2999);
            Assert.Contains("UI Root/SearchLevelResultWindow/Container_SearchLevel/UIPrg_Power/Lbl_Content = \"" + p.mazeEnergy + "/3000\"", dumps[4]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"300\"", dumps[4]);

            // The server opens the special divination on its draw state: the divination window shows
            // it, its draw takes 100 crystal and gives the first of its cards the player lacks.
            Assert.Contains("UI Root/DivinationWindow/Grid/Container_Special/Btn_Front/Panel/Lbl_SpendNum = \"100\"", dumps[5]);
            Assert.Contains(p.cards, c => c.cardId == 1029);
            Assert.Contains("UI Root/DivinationResultWindow/Panel_Cards/CardView(Clone)/Lbl_CardName = \"[b]Card_1029_Name\"", dumps[6]);
        }
    }
}
