using System;
using System.Collections.Generic;
using System.Linq;
using c2g;
using Xunit;

namespace Game.Tests
{
    /// <summary>The modes behind the city's Challenge button, each run from a new role to its result.</summary>
    public class ChallengeTests
    {
        const string Challenge = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n";
        const string Modes = "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_";
        const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";
        const string Shop = "UI Root/ShopStaticWindow/";

        [Fact]
        public void ATowerFloorFoughtGivesItsPrizeAndABuffASweepTheFloorsBelowTheBestAndAWorldBossAttackAndReviveRecordTheirDamage()
        {
            GameServer.Settings settings = Servers.Start().settings;
            int vip = settings.newPlayer["vipLevel"];
            int dreamCoins = settings.newPlayer["dreamCoins"];
            // The tower's sweep opens at VIP 1 (RefVIP CanEndlessCleanSweep); the role holds 100 dream coins for its shop.
            settings.newPlayer["vipLevel"] = 1;
            settings.newPlayer["dreamCoins"] = 100;
            string screen;
            GameServer.Player p;
            try
            {
                System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => Servers.RunHost(Servers.ToCity("Chal1") + Challenge + "dump\n" +
                    Modes + "ClimbTower\nwait 2\ndump\n" +
                    "click UI Root/ClimbTowerInforWindow/LevelPoint/Level1\nwait 1\n" +
                    "click UI Root/ClimbTowerPrepareWindow/Btn_Fight\nwait 13\ndump\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 1\n" +
                    "click UI Root/ClimbTowerBuffWindow/Btn_Buff2\nwait 1\n" +
                    "click UI Root/WinWindow/Container_Btn/Btn_NextLevel\nwait 6\n" +
                    "click UI Root/ClimbTowerPrepareWindow/Btn_Fight\nwait 13\ndump\n" +
                    "click UI Root/ClimbTowerBuffWindow/Btn_Buff1\nwait 1\n" +
                    "click UI Root/WinWindow/Container_Btn/Btn_NextLevel\nwait 6\n" +
                    "click UI Root/ClimbTowerPrepareWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/ClimbTowerInforWindow/Btn_WipeOut\nwait 0.5\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\ndump\n" + Back + Back + Challenge +
                    Modes + "WorldBoss\nwait 2\n" +
                    "click UI Root/WorldBossWindow/Btn_Fight\nwait 1\ndump\nwait 10\n" +
                    "click UI Root/WorldBossEndWindow/Btn_Return\nwait 5\n" + Challenge +
                    Modes + "WorldBoss\nwait 2\ndump\n" +
                    "click UI Root/WorldBossWindow/Tge_AutoEnter\nwait 0.5\n" +
                    "click UI Root/WorldBossWindow/Btn_ReviveNow\nwait 1.5\ndump\n" + Back + Challenge +
                    Modes + "ClimbTower\nwait 2\ndump\n" +
                    "click UI Root/ClimbTowerReward/Btn_AllReceive\nwait 1.5\ndump\n" +
                    "click UI Root/ClimbTowerInforWindow/Btn_Award\nwait 2\nclick " + Shop + "UISv_Item/Panel/0000000012\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick " + Shop + "UISv_Item/Panel/0000000013\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 1\ndump\n"));
                // The role fights the tower's first two floors in the run; its best floor is then the fifth, as a
                // role's that climbed five floors before a reset (the run climbs no further), so the floors
                // between are swept.
                p = WaitForPlayer("Chal1", x => x.endlessLevel == 2);
                lock (GameServer.Listener.Gate)
                {
                    p.endlessLevel = 5;
                }
                screen = run.Result;
            }
            finally
            {
                settings.newPlayer["vipLevel"] = vip;
                settings.newPlayer["dreamCoins"] = dreamCoins;
            }
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The challenge window lists the modes; the tower's card shows the best floor the server holds.
            Assert.Contains("UI Root/ChallengeWindow/UISv_Select/Panel/Container_ClimbTower/Lbl_Level = \"最高第0层\"", dumps[1]);
            // The tower shows its group (RefEndlessLevel) with the first floor to fight.
            Assert.Contains("UI Root/ClimbTowerInforWindow/TowerLevelInfor/Lbl_LevelName = \"第一重天\"", dumps[2]);
            Assert.Contains("UI Root/ClimbTowerInforWindow/LevelPoint/Level1/Spt_Open", dumps[2]);
            Assert.Contains("UI Root/ClimbTowerInforWindow/LevelPoint/Level2/Spt_Lock", dumps[2]);
            // The floor is won: its RefLevel prize (RefReward 104: 500 gold, 3 potions).
            Assert.Contains("UI Root/WinWindow/Container_Gold/Lbl_Gold = \"500\"", dumps[3]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"3\"", dumps[3]);
            // The buffs picked after each floor are kept for the next floors; the second floor's result
            // window (RefLevel 3002's prize: 300 gold) offers its buff and its button goes on to the third.
            Assert.Equal(new[] { 2, 1 }, p.endlessBuffs);
            Assert.Contains("UI Root/WinWindow/Container_Gold/Lbl_Gold = \"300\"", dumps[4]);
            Assert.Contains("UI Root/ClimbTowerBuffWindow/Btn_Buff1", dumps[4]);
            // With the best floor at 5, the sweep (VIP 1) runs over floors 3 to 5, 5 s a floor.
            Assert.Contains("UI Root/ClimbTowerInforWindow/Btn_Done\n", dumps[5]);
            Assert.Contains("UI Root/ClimbTowerInforWindow/Lbl_WipeOutLastTime = \"00:00:1", dumps[5]);

            // The attack's damage: card 1030 (attack 300 + 10.5 a level) hits once a second for
            // WorldBossTotalTime (5 s); the combat window ranks the player first with that share
            // of the boss's life (card 1002 at level 80: 250 + 40 x 80).
            Assert.Contains("Container_RankPlayer/Lbl_Rank = \"1名\"", dumps[6]);
            Assert.Contains("Container_RankPlayer/Lbl_Atk = \"44.99%\"", dumps[6]);
            // The world boss window shows the day's total and the damage ranking.
            Assert.Contains("UI Root/WorldBossWindow/Lbl_AtkNum = \"1552\"", dumps[7]);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_Rank = \"1\"", dumps[7]);
            Assert.Contains("UI Root/WorldBossWindow/UISv_Rank/Panel/UIGrid/0000000000/Lbl_Name = \"Chal1\"", dumps[7]);
            Assert.Contains("UI Root/WorldBossWindow/UISv_Rank/Panel/UIGrid/0000000000/Lbl_DPS = \"1552\"", dumps[7]);
            // A revive within the wait takes the first RefCrystalPrice row's 10 crystal and attacks at once
            // (auto fight on: no combat scene).
            Assert.Equal(3104, p.worldBossDamage);
            Assert.Contains("Group_Crystal/Lbl_Value = \"90\"", dumps[8]);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_AtkNum = \"3104\"", dumps[8]);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_DpsTip = \"第2次攻击造成1552伤害\"", dumps[8]);

            // Back in the tower the sweep is over: its floors' prizes wait (RefLevel 3003-3005); taken, they
            // give 2 x 300 gold (to the 10800 the role held) and 30 crystal and the climb goes on from the
            // fifth floor.
            for (int floor = 3; floor <= 5; floor++)
            {
                Assert.Contains("/Lbl_Title = \"第" + floor + "层\"", dumps[9]);
            }
            // A gold floor's row shows its gold.
            Assert.Contains("/Lbl_Gold = \"300\"", dumps[9]);
            Assert.Contains("Group_Gold/Lbl_Value = \"11400\"", dumps[10]);
            Assert.Contains("Group_Crystal/Lbl_Value = \"120\"", dumps[10]);
            Assert.Equal(5, p.endlessCurrent);
            Assert.Contains("UI Root/ClimbTowerInforWindow/LevelPoint/Level4/Spt_Done", dumps[10]);
            // The tower's shop is the challenge store (RefGoodsInfo ChallengeStore) with the player's dream coins: its
            // first goods is bought for 50 of the 100, the 200 of the second is refused and the buy window stays.
            Assert.Contains(Shop + "UISv_Item/Panel/0000000013/Lbl_Name = \"小宝箱\"", dumps[11]);
            Assert.Contains(Shop + "UISv_Item/Panel/0000000012/Spt_LockMask", dumps[11]);
            Assert.Contains(Shop + "Lbl_CoinValue = \"50\"", dumps[11]);
            Assert.Contains("UI Root/SureBuyWindow/Btn_Sure", dumps[12]);
            Assert.Equal(50, p.dreamCoins);
        }

        [Fact]
        public void ADiceMoveGivesTheSquaresPrizeAMazeStepFightsItsGuardItsChestsAndRankingADivinationGivesACardAndAnAutoFightAttacks()
        {
            // The bandit's rival: the other player of the role's server (it kills the day's boss later).
            GameLink rival = new GameLink(Servers.Start(), "Chal2Foe");
            GameServer.Player foe = rival.player;
            // The role's auto fight opens at VIP 1 (RefGeneral AutoFightWorldBossVipLimit).
            Dictionary<string, int> newPlayer = Servers.Start().settings.newPlayer;
            int vip = newPlayer["vipLevel"];
            newPlayer["vipLevel"] = 1;
            string home = Servers.NewHome();
            System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => Servers.RunHost(Servers.ToCity("Chal2") + Challenge +
                Modes + "RichRisk\nwait 2\ndump\n" +
                "click UI Root/RichRiskWindow/Btn_Go\nwait 7\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick UI Root/RichRiskWindow/Btn_Rank\nwait 1\ndump\n" +
                "click UI Root/RichRiskRankWindow/Btn_Out\nclick UI Root/RichRiskWindow/Btn_Reward\nwait 1\ndump\n" +
                "click UI Root/RichRiskRewardWindow/Btn_Get\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/RichRiskRewardWindow/Btn_Out\n" + Back + Challenge +
                Modes + "RichRisk\nwait 2\nclick UI Root/RichRiskWindow/Btn/Btn_Mall\nwait 1\ndump\n" +
                "click UI Root/RichRiskShopWindow/UISv_Reward/Panel/UIGrid/Prefab_Reward(Clone)/Btn_Exchange\nwait 1\ndump\n" +
                "click UI Root/RichRiskShopWindow/CloseOnBlur(Clone)\nwait 1.5\ndump\n" + Back + Challenge +
                Modes + "RichRisk\nwait 2\nclick UI Root/RichRiskWindow/Btn/Btn_Boss\nwait 2\nclick UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\nclick UI Root/CardTeamWindow/Enemy/Btn_Fight\nwait 15\ndump\n" +
                "click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" + Challenge +
                Modes + "Search\nwait 2\nclick UI Root/SearchLevelWindow/Btn_Reward\nwait 1\ndump\n" +
                "click UI Root/SearchLevelWindow/Btn_Search\nwait 4\n" +
                "click UI Root/SearchLevelWindow/TeamRoleInfo/Btn_Enter\nwait 1\n" +
                "click UI Root/SearchLevelPrepareWindow/Btn_Start\nwait 13\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 1\n" +
                "click UI Root/SearchLevelResultWindow/Container_Btn/Btn_NextLevel\nwait 6\n" +
                Modes + "Search\nwait 2\ndump\n" +
                "click UI Root/SearchLevelWindow/Btn_Reward\nwait 1\n" +
                "click UI Root/SearchLevelRewardWindow/LevelPoint/Reward1\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 0.5\n" +
                "click UI Root/SearchLevelRewardWindow/LevelPoint/Boss/Btn_Reward\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 0.5\n" + Back + Challenge +
                Modes + "WorldBoss\nwait 2\n" +
                "click UI Root/WorldBossWindow/Tge_AutoEnter\nwait 1\ndump\nclick UI Root/WorldBossWindow/Tge_AutoEnter\nwait 0.5\n" + Back +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Divination\nwait 2\ndump\n" +
                "click UI Root/DivinationWindow/Grid/Container_Special/Btn_Front\nwait 2\n" +
                "click UI Root/SpecialDivinationWindow/Btn_DrawOnce\nwait 10\ndump\n" +
                "click UI Root/DivinationResultWindow/Panel_Cards/Btn_Confirm\nwait 1\ndump\n" + Back + Challenge + "dump\n" +
                Modes + "WorldBoss/Btn_PreFight\nwait 0.5\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\ndump\n", home));
            // The role's world boss is another server's than the first run's role attacks (each run counts
            // its own attacks on a boss of its own).
            GameServer.Player p;
            try
            {
                p = WaitForPlayer("Chal2", x => true);
            }
            finally
            {
                newPlayer["vipLevel"] = vip;
            }
            lock (GameServer.Listener.Gate)
            {
                p.serverId = foe.serverId = Servers.Start().settings.serverId + 32;
            }
            // The role's roll is over: it is then set on the board's shop square (RefRichRiskChapter 1's ninth).
            int rolled = WaitForPlayer("Chal2", x => x.richScore > 0).richScore;
            lock (GameServer.Listener.Gate)
            {
                p.richSquare = 8;
            }
            // The shop's goods bought, the role is set on the bandit's square (the eighth).
            WaitForPlayer("Chal2", x => x.richDone.Contains(8));
            lock (GameServer.Listener.Gate)
            {
                p.richSquare = 7;
            }
            // The role fights the maze's first stage in the run; the other four are then cleared, as a
            // role's that fought them all (the run fights no more), so the maze's chests open.
            WaitForPlayer("Chal2", x => x.mazeStages != null && x.mazeStages[0].cleared);
            int stage;
            lock (GameServer.Listener.Gate)
            {
                stage = p.mazePos;
                foreach (GameServer.MazeStage cleared in p.mazeStages)
                {
                    cleared.searched = cleared.cleared = true;
                    cleared.hp = cleared.hp.ToDictionary(kv => kv.Key, kv => 0);
                }
                p.mazePos = p.mazeStages.Count - 1;
            }
            // Its auto fight turned off after its attack, the rival kills the boss (an attack each wait): the day's
            // fight is over.
            WaitForPlayer("Chal2", x => x.worldBossDamage > 0 && !x.worldBossAutoFight);
            using (rival)
            {
                for (int i = 0; i < 3 && !rival.Request<S_FightWorldBoss.data>(make_C0702_FightWorldBoss.Make(), 0x07, 0x02).gotKiller; i++)
                {
                    foe.worldBossNextFight = DateTime.MinValue;
                }
            }
            string[] dumps = run.Result.Split(new[] { "> dump" }, StringSplitOptions.None);
            // Logged in again (to the server of its login), the role stands on chapter 1's shop square (its goods bought) with
            // the day's last free die and a die bought (VIP 1 buys two a day, RefVIP DailyRichRiskBuyDiceLimit): the free roll ends
            // the chapter, the bought one walks the next chapter's board and a third buy is refused. Then it leaves an element
            // level's fight by the pause window.
            int activity, booked;
            List<int> done;
            lock (GameServer.Listener.Gate)
            {
                done = p.richDone.ToList();
                booked = p.crystal;
                p.serverId = Servers.Start().settings.serverId;
                p.richSquare = 8;
                p.daily[GameServer.GameServerStub.DailyRichRiskRolled] = Servers.Start().settings.richRiskDice - 1;
                p.daily[(int)DailyRefresh_ValueType.RichRiskBuyDiceTime_128] = 1;
                p.crystal += 100;
                activity = p.activity;
            }
            const string Rich = "UI Root/RichRiskWindow/";
            string again;
            using (SocialTests.HostRun host = new SocialTests.HostRun(home))
            {
                again = host.Step("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" + Back + Challenge +
                    Modes + "RichRisk\nwait 2\ndump\nclick " + Rich + "Btn_Go\nwait 6\ndump\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 3\ndump\nclick " + Rich + "Btn_Go\nwait 7\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick " + Rich + "Btn_Go\nwait 1\ndump\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/1Button_Cancel\nwait 0.5\n" + Back + Challenge);
                again += host.Step(Modes + "Element\nwait 2\nclick UI Root/ElementSelectWindow/Elements/00/Btn_Earth\nwait 2\n" +
                    "click UI Root/ElementSelectDiffcultWindow/UISv_Diffcult/Panel/00000000\nwait 2\n" +
                    "click UI Root/ElementWindow/Btn/Btn_Fight\nwait 1\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 0.5\n" +
                    string.Concat(Enumerable.Repeat("click UI Root/CombatWindow/Btn_Pause\nwait 0.05\n", 60)) + "dump\n");
                // Paused as it begins, the fight is let on a frame at a time (resumed and paused again at once) until its
                // fighters leave the field: won, its result waits to be sent when the pause window's exit is taken.
                string frame = again;
                bool fighting = false;
                for (int i = 0; i < 300 && !(fighting && !frame.Contains("UI Root/UI3DWidgetRoot/LifeBar(Clone)\n")); i++)
                {
                    fighting |= frame.Contains("UI Root/UI3DWidgetRoot/LifeBar(Clone)\n");
                    frame = SocialTests.Screen(host.Step("click UI Root/PauseWindow/UIButtonEx_Resume\nclick UI Root/CombatWindow/Btn_Pause\ndump\n"));
                }
                again += frame + host.Step("click UI Root/PauseWindow/UIButtonEx_Exit\nwait 5\ndump\n");
            }
            string[] later = again.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The board of the first chapter (RefRichRiskChapter) with the day's five free dice.
            Assert.Contains("UI Root/RichRiskWindow/Lbl_ScoreBuff = \"掷骰前进，沿途拾取宝箱\"", dumps[1]);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Go/Lbl_Free = \"免费(5)\"", dumps[1]);
            Assert.Contains("UI Root/RichRiskWindow/Container_Map/Map/Line0/Row1/Prefab_Reward(Clone)", dumps[1]);
            // The roll (1 to 6) lands on a reward square, which gives its event's prize: the gold
            // chest (300 gold) on odd squares, the crystal chest (30 crystal) on even ones.
            Assert.InRange(rolled, 1, 6);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Go/Lbl_Free = \"免费(4)\"", dumps[2]);
            Assert.Contains(rolled % 2 == 1 ? "3000001/Lbl_Num = \"300\"" : "5000002/Lbl_Num = \"30\"", dumps[2]);
            // The move scores the squares it walked (the rank button said unranked before it): the ranking window (the
            // RichRiskRank row's prizes) shows the role's score and rank, and its row at that rank.
            Assert.Contains("UI Root/RichRiskWindow/Btn_Rank/Lbl_Rank = \"未上榜\"", dumps[1]);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Reward/Lbl_Info = \"积分：" + rolled + "\"", dumps[2]);
            Assert.Contains("UI Root/RichRiskRankWindow/Info/Lbl_Score = \"" + rolled + "\"", dumps[3]);
            string rank = System.Text.RegularExpressions.Regex.Match(dumps[3], "RichRiskRankWindow/Info/Lbl_Rank = \"第(\\d)名\"").Groups[1].Value;
            Assert.Contains("UI Root/RichRiskRankWindow/UISv_RankList/Panel/UIGrid/Item" + rank + "/Prefab_PlayerGroup/Lbl_Name = \"Chal2\"", dumps[3]);
            Assert.Contains("UI Root/RichRiskRankWindow/UISv_RankList/Panel/UIGrid/Item" + rank + "/Prefab_PlayerGroup/Lbl_Score = \"积分" + rolled + "\"", dumps[3]);

            // The score's prizes (the RichRiskRank row's Stages 1 and 50, its first Rewards 103 and 104): the first is
            // reached and taken (RefReward 103: 2 of item 10), the other waits.
            Assert.Contains("UI Root/RichRiskRewardWindow/Lbl_Score = \"" + rolled + "\"", dumps[4]);
            Assert.Contains("UI Root/RichRiskRewardWindow/UISv_RewardList/Panel/UIGrid/a00000001/Btn_Get", dumps[4]);
            Assert.Contains("UI Root/RichRiskRewardWindow/UISv_RewardList/Panel/UIGrid/a00000050", dumps[4]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/8000010/Lbl_Num = \"2\"", dumps[5]);
            Assert.Contains("UI Root/RichRiskRewardWindow/UISv_RewardList/Panel/UIGrid/b/Btn_GetDone", dumps[5]);
            Assert.Equal(new List<int> { 1 }, p.activityClaimed[1034]);
            // On the shop square the shop sells its goods once (RefRichRiskEvent 3: 30 crystal for 300 gold).
            Assert.Contains("UI Root/RichRiskShopWindow/UISv_Reward/Panel/UIGrid/Prefab_Reward(Clone)/Btn_Exchange", dumps[6]);
            Assert.Contains("UI Root/RichRiskShopWindow/UISv_Reward/Panel/UIGrid/Prefab_Reward(Clone)/Btn_GetDone", dumps[7]);
            Assert.Contains(8, done);
            // A tap beside the shop, on the tap catcher its window adds (closeOnBlur), closes it.
            Assert.Contains("\nUI Root/RichRiskShopWindow/CloseOnBlur(Clone)\n", dumps[7]);
            Assert.DoesNotContain("\nUI Root/RichRiskShopWindow\n", dumps[8]);
            // The goods also pay their score (RefRichRiskEvent ScoreReward, RefReward 109: 5).
            Assert.Contains("UI Root/RichRiskShopWindow/UISv_Reward/Panel/UIGrid/Prefab_Reward(Clone)/ConditionList/Reward2/Lbl_Num = \"5\"", dumps[6]);
            Assert.Contains("UI Root/RichRiskWindow/Btn_Reward/Lbl_Info = \"积分：" + (rolled + 5) + "\"", dumps[7]);

            // The bandit's square: its rival's team (the other player's), the role's own with a card put in, fought to
            // its result, which the server's answer shows (a win beats the bandit).
            Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameRight = \"Chal2Foe\"", dumps[9]);
            Assert.Contains(done.Contains(7) ? "UI Root/ArenaResultWindow/RichRisk_Win" : "UI Root/ArenaResultWindow/RichRisk_Lose", dumps[9]);
            // Its square shows the rival's figure, the card of its head icon (no card looked up under no id).
            Assert.DoesNotContain("refcard doesn't exist key : 0", run.Result);

            // Chapter 1's end asks for the next chapter's board (RefRichRiskChapter 2), whose squares the bought die walks: the
            // crystal chest (30) on its odd squares, the gold chest (300) on its even ones. Each bought die shows and takes its
            // RefCrystalPrice BuyRichRiskDicePrice (the second, 20); past the VIP limit the client refuses with its text.
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Lbl_Title = \"富翁小镇\"", later[1]);
            Assert.Contains(Rich + "Btn_Go/Lbl_Free = \"免费(1)\"", later[1]);
            // The end square's chapter prize (RefRichRiskReward 1: 500 to 1000 gold, 10 to 20 crystal) shows in the chest
            // window, whose confirm asks for the next board.
            Func<string, string, int> shown = (dump, group) => int.Parse(System.Text.RegularExpressions.Regex.Match(dump, group + "/Lbl_Value = \"(\\d+)\"").Groups[1].Value);
            int gold = shown(later[2], "Group_Gold") - shown(later[1], "Group_Gold"), gems = shown(later[2], "Group_Crystal") - shown(later[1], "Group_Crystal");
            Assert.InRange(gold, 500, 1000);
            Assert.InRange(gems, 10, 20);
            const string Chest = "UI Root/OpenChestsWindow/Reward(Clone)/";
            Assert.Contains(Chest + "Lbl_Num = \"" + gold + "\"\n" + Chest + "Spt_Quality\n" + Chest + "Lbl_Name = \"金币\"", later[2]);
            Assert.Contains(Chest + "Lbl_Num = \"" + gems + "\"\n" + Chest + "Spt_Quality\n" + Chest + "Lbl_Name = \"钻石\"", later[2]);
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Lbl_Title = \"黄金大道\"", later[3]);
            Assert.Contains(Rich + "Btn_Go/Lbl_Cost = \"20\"", later[3]);
            Assert.Equal(2, p.richChapter);
            Assert.InRange(p.richSquare, 1, 6);
            Assert.Contains(p.richSquare % 2 == 1 ? "5000002/Lbl_Num = \"30\"" : "3000001/Lbl_Num = \"300\"", later[4]);
            Assert.Equal(shown(later[3], "Group_Crystal") - 20 + (p.richSquare % 2 == 1 ? 30 : 0), shown(later[4], "Group_Crystal"));
            Assert.Equal(2, p.daily[(int)DailyRefresh_ValueType.RichRiskBuyDiceTime_128]);
            Assert.Contains("今日购买骰子次数已用完，VIP2每日可购买3次，是否前往充值？", later[5]);
            // The element level's fight, won but left by the pause window before its result was sent, ends there: its loss alone
            // is reported (no fight counted, no energy taken, no result window over the element window), and nothing is thrown.
            Assert.Contains("UI Root/PauseWindow\n", later[7]);
            Assert.DoesNotContain("UI Root/UI3DWidgetRoot/LifeBar(Clone)\n", later[7]);
            Assert.Contains("UI Root/ElementWindow", later[8]);
            Assert.DoesNotContain("UI Root/WinWindow", later[8]);
            Assert.False(p.daily.ContainsKey((int)DailyRefresh_ValueType.ELEMENTLEVEL_WOOD));
            Assert.Equal(activity, p.activity);
            Assert.DoesNotContain("Exception", again.Substring(again.IndexOf("> click UI Root/PauseWindow/UIButtonEx_Exit")));

            // The maze (RefSearchLevel) with the day's energy, its first stage searched and its guard
            // fought: the life lost comes off the energy, the stage's prize (300 gold) is given and the
            // next stage is the one to search.
            Assert.Contains("UI Root/SearchLevelWindow/LevelInfo/Lbl_Level = \"寻宝一层\"", dumps[10]);
            Assert.Contains("UI Root/SearchLevelWindow/UIPrg_Power/Lbl_Content = \"3000/3000\"", dumps[10]);
            // Its chest before the stage is cleared is refused with its text.
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"请先通关本层\"", dumps[10]);
            Assert.True(p.mazeStages[0].cleared);
            Assert.Equal(1, stage);
            Assert.InRange(p.mazeEnergy, 1, 2999);
            Assert.Contains("UI Root/SearchLevelResultWindow/Container_SearchLevel/UIPrg_Power/Lbl_Content = \"" + p.mazeEnergy + "/3000\"", dumps[11]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"300\"", dumps[11]);
            // The maze ranking lists the players by the maze reached and its stages cleared.
            Assert.Contains("UI Root/SearchLevelWindow/RankInfo/Spt_Rank1/Lbl_Name = \"Chal2\"", dumps[12]);
            Assert.Contains("UI Root/SearchLevelWindow/RankInfo/Spt_Rank1/Lbl_Pro = \"寻宝一层\"", dumps[12]);
            // The maze all cleared, its chests (RefSearchLevelReward 1) open: the first small one for 100 gold
            // gives its prize (RefReward 105: 300 gold) and the next is priced 200 (RefCrystalPrice); the
            // boss's, free the first time, gives RefReward 104 (500 gold, 3 potions) and costs 20 crystal next.
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"300\"", dumps[13]);
            Assert.Contains("UI Root/SearchLevelRewardWindow/LevelPoint/Reward2/Btn_Reward/Lbl_Cost = \"200\"", dumps[13]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"500\"", dumps[14]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/8000010/Lbl_Num = \"3\"", dumps[14]);
            Assert.Contains("UI Root/SearchLevelRewardWindow/LevelPoint/Boss/Btn_Reward/Lbl_Cost = \"20\"", dumps[14]);
            Assert.Equal(1, p.mazeChestPos);

            // Auto fight turned on with no wait: the server attacks for the player at once, without the
            // combat scene.
            Assert.Equal(1552, p.worldBossDamage);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_AutoFightTip = ", dumps[15]);
            Assert.Contains("UI Root/WorldBossWindow/Lbl_AtkNum = \"1552\"", dumps[15]);
            Assert.DoesNotContain("UI Root/WorldBossWindow/Btn_Fight", dumps[15]);

            // The server opens the special divination on its draw state: the divination window shows
            // it, its draw takes 100 crystal and gives the first of its cards the player lacks.
            Assert.Contains("UI Root/DivinationWindow/Grid/Container_Special/Btn_Front/Panel/Lbl_SpendNum = \"100\"", dumps[16]);
            Assert.Contains(p.cards, c => c.cardId == 1029);
            Assert.Contains("UI Root/DivinationResultWindow/Panel_Cards/CardView(Clone)/Lbl_CardName = \"[b]枪兵\"", dumps[17]);
            // Its luck (settings magicDrawLuck 10 a card) rises from 0 with the draw.
            Assert.Contains("UI Root/DivinationWindow/Grid/Container_Special/Btn_Front/Panel/Lbl_LuckValue = \"0%\"", dumps[16]);
            Assert.Contains("UI Root/SpecialDivinationWindow/Lbl_LuckValue = \"Divine1Divine0\"", dumps[18]);

            // The boss dead, the challenge window books the next day's auto fight for its price (RefGeneral
            // AutoFightWorldBossCost, crystal).
            string booking = "UI Root/ChallengeWindow/UISv_Select/Panel/Container_WorldBoss/";
            Assert.Contains(booking + "Btn_PreFight/Lbl_Cost = \"20\"", dumps[19]);
            int crystal = shown(dumps[19], "Group_Crystal");
            Assert.True(p.worldBossAutoFight);
            Assert.Equal(crystal - 20, booked);
            Assert.Contains("Group_Crystal/Lbl_Value = \"" + (crystal - 20) + "\"", dumps[20]);
            Assert.Contains(booking + "Lbl_PreFightTip", dumps[20]);
        }
        [Fact]
        public void WorldBossAttacksWaitTheirTimeTheLastLifeKillsAndDamagePrizesAreTakenOnce()
        {
            Servers servers = Servers.Start();
            using (GameLink first = new GameLink(servers, "Boss1"))
            using (GameLink second = new GameLink(servers, "Boss2"))
            {
                // The Host run attacks the boss of the settings' server: these two fight another server's
                // boss, whole at first; each attack takes 1552 of what is left.
                first.player.serverId = second.player.serverId = servers.settings.serverId + 24;
                long life = first.Request<S_QueryWorldBossInfo.data>(make_C0701_QueryWorldBossInfo.Make(), 0x07, 0x01).bossInfo.bossHp;
                Assert.True(life > 0);
                S_FightWorldBoss.data hit = first.Request<S_FightWorldBoss.data>(make_C0702_FightWorldBoss.Make(), 0x07, 0x02);
                Assert.Equal(Math.Min(life, 1552), hit.damage);
                Assert.Equal(60, hit.fightCD);
                life -= hit.damage;

                // A second attack within the wait is refused and adds nothing.
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes, first.Request<S_FightWorldBoss.data>(make_C0702_FightWorldBoss.Make(), 0x07, 0x02).res);
                Assert.Equal(hit.damage, first.player.worldBossDamage);

                // Attacks go on until one takes the last life: only that much counts, its attacker is the
                // killer and gets the boss's kill mail (RefMail 3); the dead boss refuses attacks.
                int mails = second.player.mails.Count;
                S_FightWorldBoss.data last = null;
                while (life > 0)
                {
                    second.player.worldBossNextFight = DateTime.MinValue;
                    last = second.Request<S_FightWorldBoss.data>(make_C0702_FightWorldBoss.Make(), 0x07, 0x02);
                    Assert.Equal(Math.Min(life, 1552), last.damage);
                    life -= last.damage;
                }
                Assert.True(last.gotKiller);
                Assert.Equal(3, second.player.mails.Last().mailId);
                Assert.Equal(mails + 1, second.player.mails.Count);
                first.player.worldBossNextFight = DateTime.MinValue;
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNoHp, first.Request<S_FightWorldBoss.data>(make_C0702_FightWorldBoss.Make(), 0x07, 0x02).res);

                // The ranking lists the day's damage, the most first, the killer marked.
                List<core.WorldBossDamageInfo.data> ranking = first.Request<S_WorldBossDamageList.data>(make_C0708_WorldBossDamageList.Make(), 0x07, 0x08).list;
                Assert.Equal(ranking.OrderByDescending(d => d.damage).Select(d => d.playername), ranking.Select(d => d.playername));
                Assert.Contains(ranking, d => d.playername == "Boss2" && d.isKiller && d.damage == second.player.worldBossDamage);

                // A damage prize (RefWorldBossDamageReward) is open once the day's damage reaches it and is
                // taken once.
                List<core.WorldBossRewardStatus.data> prizes = first.Request<S_WorldBossDamageRewardPanel.data>(make_C1621_WorldBossDamageRewardPanel.Make(), 0x16, 0x21).status;
                Assert.Equal(first.player.worldBossDamage >= 1000 ? 1 : 0, prizes.Single(s => s.damage == 1000).status);
                Assert.Equal(0, prizes.Single(s => s.damage == 5000).status);
                if (first.player.worldBossDamage >= 1000)
                {
                    int gold = first.player.money;
                    Assert.Equal(core.ProtoEnum.GeneralErrorResult.kAlterationSucc, first.Request<S_GetWorldBossReward.data>(make_C1622_GetWorldBossReward.Make(1000), 0x16, 0x22).result);
                    Assert.Equal(gold + 1000, first.player.money);
                    Assert.NotEqual(core.ProtoEnum.GeneralErrorResult.kAlterationSucc, first.Request<S_GetWorldBossReward.data>(make_C1622_GetWorldBossReward.Make(1000), 0x16, 0x22).result);
                }
                Assert.NotEqual(core.ProtoEnum.GeneralErrorResult.kAlterationSucc, first.Request<S_GetWorldBossReward.data>(make_C1622_GetWorldBossReward.Make(5000), 0x16, 0x22).result);
            }
        }

        [Fact]
        public void TowerFloorsGoInOrderARollStopsAtTheBoardsEndAndAMazeStageClearsOnlyWithItsGuardsDown()
        {
            Servers servers = Servers.Start();
            using (GameLink link = new GameLink(servers, "Climb1"))
            {
                GameServer.Player p = link.player;

                // Only the floor after the last cleared is fought; a lost floor ends the climb until the
                // day's reset (RefVIP EndlessRefreshCount: 1 at VIP 0), which starts again from the first.
                Assert.Equal(1, link.Request<S_EnterEndless.data>(make_C0543_EnterEndless.Make(), 0x05, 0x43).level);
                Assert.False(link.Request<S_CommitEndlessFight.data>(Commit(0, 2), 0x05, 0x44).success);
                Assert.True(link.Request<S_CommitEndlessFight.data>(Commit(0, 1), 0x05, 0x44).success);
                Assert.True(link.Request<S_CommitEndlessFight.data>(Commit(1, 2), 0x05, 0x44).success);
                Assert.Equal(default(core.ProtoEnum.EndlessResult), link.Request<S_EnterEndless.data>(make_C0543_EnterEndless.Make(), 0x05, 0x43).res);
                Assert.Equal(1, p.endlessLevel);
                Assert.True(link.Request<S_ResetEndlessLevel.data>(make_C054a_ResetEndlessLevel.Make(), 0x05, 0x4a).success);
                Assert.False(link.Request<S_ResetEndlessLevel.data>(make_C054a_ResetEndlessLevel.Make(), 0x05, 0x4a).success);
                Assert.Equal(1, link.Request<S_EnterEndless.data>(make_C0543_EnterEndless.Make(), 0x05, 0x43).level);
                Assert.Equal(core.ProtoEnum.EndlessResult.SUCCESS, link.Request<S_EnterEndless.data>(make_C0543_EnterEndless.Make(), 0x05, 0x43).res);

                // A roll past the board's last square stops on it: the chapter's prize (RefRichRiskReward 1:
                // 500 to 1000 gold, 10 to 20 crystal); the board asked for from there is the next chapter's.
                S_RichRiskMap.data board = link.Request<S_RichRiskMap.data>(make_C1740_RichRiskMap.Make(), 0x17, 0x40);
                core.RichRisk.NodeInfo end = board.nodes.Single(n => n.type == core.ProtoEnum.RichRiskNodeType.End);
                p.richSquare = board.nodes.Count - 2;
                p.richLuckyDice = 1;
                int gold = p.money, crystal = p.crystal;
                Assert.Equal(6, link.Request<S_RichRiskDice.data>(make_C1741_RichRiskDice.Make(true, 6), 0x17, 0x41).number);
                S_RichRiskSelectDest.data dest = link.Request<S_RichRiskSelectDest.data>(make_C1742_RichRiskSelectDest.Make(end.x, end.y), 0x17, 0x42);
                Assert.Equal(end.x, dest.dest.x);
                Assert.Equal(end.y, dest.dest.y);
                Assert.InRange(p.money - gold, 500, 1000);
                Assert.InRange(p.crystal - crystal, 10, 20);
                Assert.Equal(2, link.Request<S_RichRiskMap.data>(make_C1740_RichRiskMap.Make(), 0x17, 0x40).mapIndex);
                // After the last chapter's end the board starts again from the first chapter, so the score goes on.
                p.richSquare = link.Request<S_RichRiskMap.data>(make_C1740_RichRiskMap.Make(), 0x17, 0x40).nodes.Count - 1;
                Assert.Equal(1, link.Request<S_RichRiskMap.data>(make_C1740_RichRiskMap.Make(), 0x17, 0x40).mapIndex);

                // A maze stage is fought only once searched; a fight that leaves a guard standing keeps
                // the stage open with the guard's life left, the life the team lost comes off the energy.
                List<core.SearchLevelInfo.levelInfo> stages = link.Request<S_SearchLevel_LevelInfo.data>(make_C1906_SearchLevel_LevelInfo.Make(), 0x19, 0x06).levels;
                int level = stages[0].refId;
                core.SearchLevelInfo.mobInfo guard = stages[0].mobs[0];
                Assert.NotEqual(core.ProtoEnum.GeneralErrorResult.SUCCESS, link.Request<S_SearchLevel_EnterLevel.data>(make_C1907_SearchLevel_EnterLevel.Make(p.mazeId, level), 0x19, 0x07).result);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, link.Request<S_SearchLevel_OpenSmallLevel.data>(make_C1902_SearchLevel_OpenSmallLevel.Make(level), 0x19, 0x02).result);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, link.Request<S_SearchLevel_EnterLevel.data>(make_C1907_SearchLevel_EnterLevel.Make(p.mazeId, level), 0x19, 0x07).result);
                S_SearchLevel_CommitFight.data fight = link.Request<S_SearchLevel_CommitFight.data>(MazeCommit(p.mazeId, level, 400, guard.refreshId, 100), 0x19, 0x08);
                Assert.Equal(2600, fight.curEnergy);
                Assert.Empty(fight.prizeList);
                Assert.Equal(0, p.mazePos);
                Assert.Equal(100, link.Request<S_SearchLevel_LevelInfo.data>(make_C1906_SearchLevel_LevelInfo.Make(), 0x19, 0x06).levels[0].mobs[0].curHp);
                fight = link.Request<S_SearchLevel_CommitFight.data>(MazeCommit(p.mazeId, level, 100, guard.refreshId, 0), 0x19, 0x08);
                Assert.Equal(2500, fight.curEnergy);
                Assert.Equal(300, fight.prizeList.Single().amount);
                Assert.Equal(1, p.mazePos);
            }
        }

        /// <summary>The maze fight's result window on a blank prefab, as the game builds it, already taken as open.</summary>
        sealed class MazeResultView : SearchLevelResultWindow
        {
            public UnityEngine.GameObject Build()
            {
                uiPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("test/Win_SearchLevelResultWindow"));
                uiWindow = uiPrefab.GetComponent<BaseWindowInfo>();
                OnInitUIControlLogic();
                hasOpen = true;
                return uiPrefab;
            }
        }

        [Fact]
        public void AMazeResultCountsTheFightsTeamExperienceUpFromTheTotalBeforeIt()
        {
            TableTests.LoadShippedTables();
            PlayerInfo info = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
            MazeMgr maze = PluginSingleton<MazeMgr>.Instance;
            core.SearchLevelInfo.info mazeInfo = maze.mazeInfo;
            int teamLevel = info.teamLevel, exp = info.exp;
            // The player info already holds the fight's 50 team experience: level 2 and 30 of its 200
            // (RefTeamexp), 130 in all, so the fight started at 80, level 1 and 80 of its 100.
            info.teamLevel = 2;
            info.exp = 30;
            maze.mazeInfo = new core.SearchLevelInfo.info { sumEnergy = 3000 };
            MazeResultView window = new MazeResultView();
            UnityEngine.GameObject prefab = window.Build();
            try
            {
                List<core.FightPrize.data> prizes = new List<core.FightPrize.data>
                {
                    new core.FightPrize.data { prizeType = (int)PrizeType.Gold, prizeID = 1, amount = 300 },
                    new core.FightPrize.data { prizeType = (int)PrizeType.TeamExp, prizeID = 3, amount = 50 },
                };
                window.OpenWindow(0, 2500, 500, prizes);

                // The count-up opens at 0 on the experience bar as it stood before the fight.
                Assert.Equal("[b]0", prefab.transform.Find("Container_Level/Lbl_Exp").GetComponent<UILabelEx>().text);
                Assert.Equal("1", prefab.transform.Find("Container_Level/Lbl_TeamLv").GetComponent<UILabelEx>().text);
                Assert.Equal(0.8f, prefab.transform.Find("Container_Level/UIPrg_Exp").GetComponent<UIProgressBar>().value, 3);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(prefab);
                info.teamLevel = teamLevel;
                info.exp = exp;
                maze.mazeInfo = mazeInfo;
            }
        }

        static CrystalNetClient.NetworkPacket Commit(int res, int floor)
        {
            return make_C0544_CommitEndlessFight.Make(res, floor, 10, new List<long>(), new List<int>(), new List<int>(), new List<int>(), 1, new List<core.FightCheck.data>(), 0, 0);
        }

        /// <summary>The role of a Host run once the server holds it in the state asked (within the run's two minutes).</summary>
        internal static GameServer.Player WaitForPlayer(string name, Func<GameServer.Player, bool> state)
        {
            for (int i = 0; i < 2400; i++)
            {
                lock (GameServer.Listener.Gate)
                {
                    GameServer.Player p = GameServer.Store.FindPlayerByName(name);
                    if (p != null && state(p))
                    {
                        return p;
                    }
                }
                System.Threading.Thread.Sleep(50);
            }
            throw new TimeoutException(name);
        }

        static CrystalNetClient.NetworkPacket MazeCommit(int maze, int level, int lost, int guard, int guardLife)
        {
            List<core.SearchLevelInfo.mobInfo> mobs = new List<core.SearchLevelInfo.mobInfo> { new core.SearchLevelInfo.mobInfo { refreshId = guard, curHp = guardLife } };
            return make_C1908_SearchLevel_CommitFight.Make(maze, level, lost, new List<core.FightCheck.data>(), new List<long>(), mobs);
        }
    }
}
