using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A level's fight, run by the game's own rules from the tables' values, and what the server makes of its result.</summary>
    public class CombatTests
    {
        const string Map = "UI Root/RiskLevelsWindow/UISv_Map/Panel_Normal/Scene_1/";
        // A fighter's life bar, shown while it is on the field.
        const string LifeBar = "UI Root/UI3DWidgetRoot/LifeBar(Clone)\n";
        const string Win = "UI Root/WinWindow/";
        const string Info = "UI Root/LevelInfoWindow/Comtainer_Normal/";
        const string Elite = "UI Root/RiskLevelsWindow/UISv_Map/Panel_Difficult/Scene_1/Level_201";
        const string Hell = "UI Root/RiskLevelsWindow/UISv_Map/Panel_Ghost/Scene_1/Level_501";
        const string Note = "UI Root/CommentLevelWindow/Panel/Table/0000000000/";
        const string Box = "UI Root/RiskLevelsWindow/Tge_RewardBox/Container_Reward/Reward/Container_RewardBox0";
        const string Prompt = "UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]";

        [Fact]
        public void TheFirstLevelsFightIsWonByItselfItsBossFoughtTheMapShowsItsStarsAndTheNextLevelAndItSweeps()
        {
            Servers.Start();
            System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => Servers.RunHost(Servers.ToCity("Combat1") +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                "click " + Map + "Level_101\nwait 2\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 14\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 3\ndump\n" +
                "click UI Root/BossAppearWindow/Btn_Go\nwait 10\n" +
                "click UI Root/BossLevelWindow/Btn_Fight\nwait 3\ndump\n" +
                "click UI Root/BossLevelInfoWindow/Btn_Fight\nwait 14\ndump\n" +
                "click UI Root/BossLevelResultWindow/Container_Btn/Btn_Home\nwait 10\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 3\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Btn_Boss\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/MainWindow/Btn_Activity\nwait 3\nclick UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_FlameGold\nwait 1\ndump\n" +
                "click UI Root/ActivityWindow/Btn_Close\nwait 1\n" +
                "click UI Root/MainWindow/Btn_Boss\nwait 3\nclick UI Root/BossLevelWindow/UISv_MySelf/Panel/UIGrid/a*/Btn_Receive\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\ndump\n" +
                "click " + Box + "\nwait 1\nclick UI Root/StarRewardViewWindow/Btn_Receive\nwait 1\ndump\n" +
                "click " + Map + "Level_101\nwait 2\n" +
                "click UI Root/LevelInfoWindow/Comtainer_Normal/Btn_Sweeping\nwait 4\ndump\n" +
                "click UI Root/LevelInfoWindow/Comtainer_Normal/Btn_ManySweeping\nwait 1\ndump\n"));
            // The boss beaten, the role has had 80 of the day's evolve stones (RefGeneral LimitBossEvolveStone 100) from other prizes.
            GameServer.Player player = ChallengeTests.WaitForPlayer("Combat1", x => x.bossPrizes.Count > 0);
            lock (GameServer.Listener.Gate)
            {
                player.daily[(int)DailyRefresh_ValueType.BossEvolveStone] = 80;
            }
            string[] dumps = run.Result.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The new role's card beats the level's monster with no loss: the server keeps 3 stars and
            // gives the level's prize (RefReward 3: 100 gold, 50 team experience, 5 potions, a refine stone), the
            // experience also to the card in battle.
            Assert.Contains(Win + "Container_Gold/Lbl_Gold = \"100\"", dumps[1]);
            Assert.Contains(Win + "Container_Level/Lbl_Exp = \"[b]50\"", dumps[1]);
            Assert.Contains(Win + "UISv_Reward/RoleList/UISpr_Role_0/UIPrg_Exp/Lbl_Content = \"[b]经验 +50\"", dumps[1]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[1]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"5\"", dumps[1]);
            Assert.Equal(3, player.levelStars[101]);
            // Its fight began with the level's story (RefStorylineData 1: RefDialogue 2), whose id the
            // client keeps in its data slot SG_STORY_DATA.
            Assert.Contains("UI Root/DialogueGuideWindow/Lbl_Dialogue = \"Combat1，前面就是第一关。\"", dumps[1]);
            Assert.Equal("1", player.clientData[(int)GameSettingMgr.eGameSetting.SG_STORY_DATA]);

            // The fight found a boss (RefBossLevel 901, its card's HP at grade 1: 250 + 40): the result
            // chain shows it, its window lists it, its fight is won and commits the damage.
            Assert.Contains("UI Root/BossAppearWindow/Btn_Go", dumps[2]);
            Assert.Contains("UI Root/BossLevelInfoWindow/Lbl_BossName = \"水晶守卫\"", dumps[3]);
            Assert.Contains("UI Root/BossLevelInfoWindow/UIPrg_BossHp/Lbl_Content = \"290/290\"", dumps[3]);
            Assert.Contains("UI Root/BossLevelResultWindow/Lbl_Damage = \"290\"", dumps[4]);
            Assert.Contains("UI Root/BossLevelResultWindow/Win_Title", dumps[4]);
            // The boss fight gives the week's trial hero (RefWorldBoss WeeklyHeroID 1030, the role's card) its skill's buff with nothing logged.
            Assert.DoesNotContain("未知的buff类型", run.Result);
            // The beaten boss leaves its prize under the city's boss button.
            Assert.Matches("UI Root/BossLevelWindow/UISv_MySelf/Panel/UIGrid/a[0-9]+/Lbl_Name = \"水晶守卫\"", dumps[5]);
            Assert.Empty(player.bosses);
            Assert.Contains("UI Root/BossLevelWindow/Group_EvolveStone/Lbl_Value = \"80/100\"", dumps[5]);
            // Its prize (RefReward 4: 30 evolve stones, item 100) gives only the 20 left to the day's limit, counted in the day's
            // value, and the reward window tells of the limit.
            Assert.Contains("UI Root/BossLevelWindow/Group_EvolveStone/Lbl_Value = \"100/100\"", dumps[7]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/Lbl_Tips = \"进化石已达上限\"", dumps[7]);
            Assert.Equal(20, player.items[100]);
            Assert.Empty(player.bossPrizes);
            // Opened after the arena, the boss window's back button reads its own name and closes it.
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back = \"首领关卡\"", dumps[5]);
            Assert.DoesNotContain("UI Root/BossLevelWindow\n", dumps[6]);
            // The fight's flame gold (RefBossLevel FlameGold) ranks the role, the one that fought a boss, in the flame gold activity.
            Assert.Contains("UI Root/ActivityFlameGold/Information/Lbl_Score = \"20\"", dumps[6]);
            // Its rank counts the server's roles with more flame gold, or as much and made before it (another run's boss fights).
            int rank = 1 + GameServer.Store.players.Values.Count(x => x.serverId == player.serverId && x.flameGold > 0 && (x.flameGold > 20 || (x.flameGold == 20 && x.id < player.id)));
            Assert.Contains("UI Root/ActivityFlameGold/Information/Lbl_Rank = \"第" + rank + "名\"", dumps[6]);
            Assert.Contains("UI Root/ActivityFlameGold/UISv_Rank/Panel/UIGrid/Item" + rank + "/Prefab_PlayerGroup/Lbl_Name = \"Combat1\"", dumps[6]);
            Assert.Contains("UI Root/ActivityFlameGold/UISv_Rank/Panel/UIGrid/Item" + rank + "/Prefab_PlayerGroup/Lbl_Score = \"积分20\"", dumps[6]);

            // The map shows the chapter's stars won and the second level as the one to play; the
            // level's (6) and the boss's (5) energy are taken and the prizes' gold given (the boss's 200).
            Assert.Contains("UI Root/RiskLevelsWindow/Tge_RewardBox/Lbl_StarTag = \"3/3\"", dumps[8]);
            Assert.Contains(Map + "Level_102/Spt_Select\n", dumps[8]);
            Assert.Contains("Group_Strength/Lbl_Value = \"[FFFFFF]50[-]/61\"", dumps[8]);
            Assert.Contains("Group_Gold/Lbl_Value = \"10300\"", dumps[8]);
            // The chapter's 3 stars open its star chest (RefScene LevelPrizeStar 3, LevelPrize: RefReward 2), taken once.
            Assert.Contains(Box + "/Lbl_State = \"可领取\"", dumps[8]);
            Assert.Contains(Box + "/Lbl_State = \"已领取\"", dumps[9]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/8000010/Lbl_Name = \"体力药水\"", dumps[9]);
            Assert.Single(player.starRewards);
            dumps = dumps.Skip(2).ToArray();

            // Won with 3 stars, the level sweeps: one sweep (a free one of the day) gives the level's
            // prize again, its experience raising the team to level 2 (RefTeamexp: 100), and takes a try.
            const string Sweep = "UI Root/SweepResultWindow/Panel/Table/2147483647/";
            Assert.Contains(Sweep + "Lbl_SweepTime = \"第1次扫荡\"", dumps[8]);
            Assert.Contains(Sweep + "Lbl_Gold = \"100\"", dumps[8]);
            Assert.Contains(Sweep + "Lbl_Exp = \"50\"", dumps[8]);
            Assert.Contains(Sweep + "Grid/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[8]);
            Assert.Contains("UI Root/LevelUpWindow/Lbl_LevelNext = \"2\"", dumps[8]);
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Normal/Lbl_HowMany = \"[FFFFFF]8[-]/10\"", dumps[8]);
            Assert.Equal(2, player.teamLevel);
            // Repeated sweeps need a VIP level the new role lacks: refused with its text.
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"VIP等级不足\"", dumps[9]);
        }

        [Fact]
        public void ASecondLevelWonShowsItsOwnPrizeAndGoldDropTheCardsLevelAndManySweepsOpenFromVipOneUntilTheEnergyIsShort()
        {
            Servers servers = Servers.Start();
            string home = Servers.NewHome();
            // A role of team level 2: the two wins' experience (100 of RefTeamexp's 200) opens no level-up window.
            int teamLevel = servers.settings.newPlayer["teamLevel"];
            servers.settings.newPlayer["teamLevel"] = 2;
            string screen, left, saved;
            SocialTests.HostRun host = new SocialTests.HostRun(home);
            try
            {
                screen = host.Step(Servers.ToCity("Combat2") +
                    "click UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                    "click " + Map + "Level_101\nwait 2\n" +
                    "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 14\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\n" +
                    "click " + Win + "Container_Btn/Btn_NextLevel\nwait 5\n" +
                    "click " + Map + "Level_102\nwait 2\ndump\n");
                screen += host.Step("click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 6\ndump\nwait 1\ndump\nwait 1\ndump\nwait 1\ndump\nwait 1\ndump\n" +
                    "wait 9\ndump\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\n" +
                    "click " + Win + "Container_Btn/Btn_NextLevel\nwait 5\ndump\n" +
                    "click " + Map + "Level_102\nwait 2\n" +
                    "click UI Root/LevelInfoWindow/Comtainer_Normal/Btn_ManySweeping\nwait 2\ndump\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\nclick UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                    "click UI Root/RiskLevelsWindow/Tge_Difficult\nwait 1\nclick " + Elite + "\nwait 2\n" +
                    "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 12\ndump\nclick UI Root/LoseWindow/Container_Btn/Btn_Damage\nwait 1\ndump\n" +
                    "click UI Root/LoseWindow/Container_Btn2/Btn_Divination\nwait 5\ndump\n");
                screen += host.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\nclick UI Root/MainWindow/Btn_Activity\nwait 2.5\n" +
                    "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_SevenLogin\nwait 0.7\n" +
                    "click UI Root/ActivitySevenLogin/UISv_Login/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\nclick UI Root/ActivityWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/MainWindow/Btn_Boss\nwait 3\nclick UI Root/BossLevelWindow/Btn_Fight\nwait 3\nclick UI Root/BossLevelInfoWindow/Btn_Fight\n");
                left = LeftOnceOver(host);
                saved = host.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Team\nwait 3\n" +
                    "click UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card2\nwait 1\nclick UI Root/CardTeamWindow/Btn_Save\nwait 2\ndump\n");
                screen += host.Step(
                    "click UI Root/MainWindow/Btn_GuanQia\nwait 3\nclick UI Root/RiskLevelsWindow/Tge_Normal\nwait 1\nclick " + Map + "Level_102\nwait 2\n" +
                    "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 3\ndump\nclick UI Root/CombatWindow/Container_Select/Select/People1\nwait 1\ndump\n");
                left += LeftOnceOver(host);
            }
            finally
            {
                host.Dispose();
                servers.settings.newPlayer["teamLevel"] = teamLevel;
            }
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = GameServer.Store.FindPlayerByName("Combat2");

            // The first win's card experience (card Lv 2) is pushed: the next level's team shows it, under its own title.
            Assert.Contains("UI Root/LevelInfoWindow/Lbl_Title = \"第二关\"", dumps[1]);
            Assert.Contains("UI Root/LevelInfoWindow/RoleList/UISpr_Role_0/OwnCard/Lbl_Level = \"Lv.2\"", dumps[1]);
            // Level 102's first monster (RefRefreshMob 10201) is no boss: its share of the level's gold
            // (100 over 2 monsters) drops and counts on the combat window before the boss comes.
            Assert.Contains("UI Root/CombatWindow/Money/Lbl_Money = \"50\"", string.Join(string.Empty, dumps, 2, 5));
            // The second win's result window shows its own prize and chest, and its buttons work.
            Assert.Contains(Win + "Container_Gold/Lbl_Gold = \"100\"", dumps[7]);
            Assert.Contains(Win + "Container_Level/Lbl_Exp = \"[b]50\"", dumps[7]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[7]);
            Assert.Contains("UI Root/RiskLevelsWindow/Tge_RewardBox", dumps[8]);
            Assert.DoesNotContain(Win, dumps[8]);
            // Many sweeps open from VIP 1 (RefVIP CanCleanSweep): at VIP 0 the button is refused
            // before the price of the sweeps past the free ones is asked.
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Normal/Btn_ManySweeping/Lbl_Num = \"扫荡3次\"", dumps[9]);
            Assert.DoesNotContain("UI Root/SystemPromptWindow", dumps[9]);
            Assert.Equal(1, player.levelAttempts[102]);
            // Level 102 won opens the elite level 201, whose monster (RefRefreshMob 20101: card 1130) beats the new role's card:
            // the fight is lost (nothing kept), the lose window's damage button shows the card's damage and its
            // divination button leads to the city's divination window.
            Assert.Contains("UI Root/LoseWindow/Tex_Title", dumps[10]);
            Assert.DoesNotContain(Win, dumps[10]);
            Assert.False(player.levelStars.ContainsKey(201));
            Assert.Matches("UI Root/ElementDamageWindow/UISv_Dps/Panel/UIGrid/Prefab_Damage\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9]", dumps[11]);
            Assert.Contains("UI Root/DivinationWindow/Grid/Container_Normal", dumps[12]);
            Assert.DoesNotContain("UI Root/LoseWindow", dumps[12]);
            // The team saved with the seven-day login's hero (1033, of RefGeneral MaxCardStarLevel's 7 stars) second, the city
            // shows it there, all its stars lit, and its model, with nothing thrown.
            const string Second = "UI Root/MainWindow/TeamRoleInfo_1/";
            Assert.Contains(Second + "Lbl_Name = \"圣骑士\"", saved);
            Assert.Contains(Second + "UIGrid_Star/Spt_Star7\n", saved);
            Assert.Contains(Second + "Point_Avatar/NGUIModelPreview", saved);
            Assert.DoesNotContain("Exception", saved);
            // With the seven-day login's hero (1033, no active skill: no skill button) second in the team, the leader picked in
            // level 102's fight (People1) takes the leader's icon from the first card's skill button.
            const string Leader = "UI Root/CombatWindow/Grid_Skill/Btn_Skill_4/Spt_LeaderIcon";
            Assert.Contains(Leader, dumps[13]);
            Assert.Contains("UI Root/CombatWindow/Container_Select/Select/People1", dumps[13]);
            Assert.DoesNotContain(Leader, dumps[14]);
            Assert.Contains("UI Root/CombatWindow/Grid_Skill/Btn_Skill_4/UIPrg_Hp", dumps[14]);
            // The fight with the boss the first win found (RefBossLevel 901 at grade 2: 250 + 40 x 2 HP), then that level's, each over
            // but left by the pause window before its result was sent, end there: their loss alone is reported (no damage to the
            // boss, no try nor energy of the level taken), their windows are back with no result window over them, and nothing is thrown.
            string[] leftDumps = left.Split(new[] { "> dump" }, StringSplitOptions.None);
            Assert.Contains("UI Root/PauseWindow\n", leftDumps[1]);
            Assert.DoesNotContain(LifeBar, leftDumps[1]);
            Assert.Contains("UI Root/BossLevelInfoWindow/UIPrg_BossHp/Lbl_Content = \"330/330\"", leftDumps[2]);
            Assert.DoesNotContain("UI Root/BossLevelResultWindow", leftDumps[2]);
            Assert.Equal(330, player.bosses.Single().hp);
            Assert.Contains("UI Root/PauseWindow\n", leftDumps[3]);
            Assert.DoesNotContain(LifeBar, leftDumps[3]);
            Assert.Contains("UI Root/LevelInfoWindow/Lbl_Title = \"第二关\"", leftDumps[4]);
            Assert.DoesNotContain(Win, leftDumps[4]);
            Assert.DoesNotContain("UI Root/LoseWindow", leftDumps[4]);
            Assert.DoesNotContain("Exception", left);

            // At VIP 1 (as a purchase would raise it), the next login: level 101's story, played, is
            // not played again; the 3 tries left of level 102 sweep at once (energy 6 each, free:
            // RefVIP DailyFreeLevelSweep 5), its tries are bought again (RefCrystalPrice
            // BuyEliteLevelChallengeCost) and sweep, 2 past the free ones (BuyLevelSweep 10 + 20),
            // the next buy is refused (RefVIP DailyEliteLevelResetRepeatLimit: 1 at VIP 1), and
            // what energy is left (2) is refused the next fight by the client's check; a sweep bought
            // (RefGeneral OnceBuySweep 1) continues the sweeps' prices (40), the next lacks crystal.
            // 50 experience short of team level 3 (RefTeamexp: 200), the win levels the team: the
            // level-up window shows over the result and closes on a tap beside it, and the result goes on. (The boss fight left
            // took its 5 energy.)
            player.vipLevel = 1;
            player.exp = 150;
            player.levelStars[201] = 1;
            player.levelAttempts[201] = 2;
            player.levelAttempts[501] = 2;
            player.activity += 12 + 6 + 5;
            player.crystal += 50;
            player.cards.ForEach(c => c.level = 30);
            screen = Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\nclick UI Root/RiskLevelsWindow/Tge_Difficult\nwait 1\nclick " + Elite + "\nwait 2\ndump\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 12\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\nclick " + Win + "Container_Btn/Btn_NextLevel\nwait 5\n" +
                "click " + Elite + "\nwait 2\nclick " + Info + "Btn_BuyTimes\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\nclick UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                "click UI Root/RiskLevelsWindow/Tge_Ghost\nwait 1\nclick " + Hell + "\nwait 2\ndump\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 12\ndump\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\nclick " + Win + "Container_Btn/Btn_NextLevel\nwait 5\n" +
                "click " + Hell + "\nwait 2\nclick UI Root/LevelInfoWindow/Comtainer_Goust/Btn_Comment\nwait 1\nclick UI Root/CommentLevelWindow/Btn_AddComment\nwait 1\n" +
                "click UI Root/ChangeCommentLevelWindow/Btn_Confirm\nwait 1\ndump\n" +
                "type UI Root/ChangeCommentLevelWindow/Spt_EdgeMiddle 先打掉首领\ndump\nclick UI Root/ChangeCommentLevelWindow/Btn_Confirm\nwait 1\ndump\n" +
                "click " + Note + "Btn_Praise\nwait 1\ndump\nclick " + Note + "Btn_Praise\nwait 1\ndump\nclick UI Root/CommentLevelWindow/Btn_Close\nwait 1\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n" +
                "click UI Root/RiskLevelsWindow/Tge_Normal\nwait 1\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                "click " + Map + "Level_101\nwait 2\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 14\n" +
                "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\ndump\nclick UI Root/LevelUpWindow/CloseOnBlur(Clone)\nwait 1\n" +
                "click " + Win + "Container_Btn/Btn_NextLevel\nwait 5\n" +
                "click " + Map + "Level_102\nwait 2\n" +
                "click " + Info + "Btn_ManySweeping\nwait 3\nclick UI Root/SweepResultWindow/Container_Ok/Btn_OK\nwait 1\n" +
                "click " + Info + "Btn_BuyTimes\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\n" +
                "click " + Info + "Btn_ManySweeping\nwait 1\ndump\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 3\n" +
                "click " + Info + "Btn_BuyTimes\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                "click " + Map + "Level_101\nwait 2\n" +
                "click UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 3\ndump\n" +
                "click " + Info + "Container_SweepTime/Btn_BuySweepTimes\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\n" +
                "click " + Info + "Container_SweepTime/Btn_BuySweepTimes\nwait 1\ndump\n", home);
            dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // Elite level 201 (its RefLevel Intro shown) has RefVIP DailyEliteLevelRepeatLimit's tries (3 at VIP 1), 2 of them used: a level 30
            // card kills its boss (RefLevel BossID 1130) and wins it, its chest shown; its tries used up are bought again.
            Assert.Contains(Info + "Lbl_HowMany = \"[FFFFFF]1[-]/3\"", dumps[1]);
            Assert.Contains(Info + "Lbl_Explain = \"击败精英守卫\"", dumps[1]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[2]);
            Assert.Contains(Win + "UISv_Reward/RoleList/UISpr_Role_0/Lbl_Lv = \"[b]30\"", dumps[2]);
            Assert.Contains(Info + "Lbl_HowMany = \"[FF0000]0[-]/3\"", dumps[3]);
            Assert.Contains(Prompt + "花费20钻石重置挑战次数？今日已重置0次[-]\"", dumps[3]);
            Assert.Contains(Info + "Lbl_HowMany = \"[FFFFFF]3[-]/3\"", dumps[4]);
            // Elite level 201 won opens the scene's hell (RefScene HellCondition): its level 501 (RefVIP DailyHellLevelRepeatLimit
            // tries) is won, and a note written on it is liked and the like taken back.
            Assert.Contains("UI Root/LevelInfoWindow/Lbl_Title = \"炼狱第一关\"", dumps[5]);
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Goust/Lbl_HowMany = \"[FFFFFF]3[-]/3\"", dumps[5]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Name = \"体力药水\"", dumps[6]);
            Assert.True(player.levelStars.ContainsKey(501));
            Assert.Contains(Note + "Lbl_Name = \"Combat2\"", dumps[9]);
            Assert.Contains(Note + "Lbl_Comment = \"先打掉首领\"", dumps[9]);
            Assert.Contains(Note + "Btn_Praise/Lbl_Num = \"0\"", dumps[9]);
            Assert.Contains(Note + "Btn_Praise/Lbl_Num = \"1\"", dumps[10]);
            Assert.Contains(Note + "Btn_Praise/Lbl_Num = \"0\"", dumps[11]);
            // The note window's confirm, tapped before a note is typed, sent no empty note.
            Assert.DoesNotMatch("(?m)^UI Root/CommentLevelWindow/Panel/Table/[0-9]+/Lbl_Comment$", dumps[9]);
            // Its title counts down from the input's 50 characters (its prefab): all 50 on the empty note, 45 once 5 are typed.
            Assert.Contains("UI Root/ChangeCommentLevelWindow/Lbl_Title = \"还可输入[FFFFFF]50[-]字\"", dumps[7]);
            Assert.Contains("UI Root/ChangeCommentLevelWindow/Lbl_Title = \"还可输入[FFFFFF]45[-]字\"", dumps[8]);
            // Its tries used up (the server counted two fought before the win), the hell level's fight offers a reset at
            // RefCrystalPrice BuyHellLevelChallengeCost (RefVIP DailyHellLevelResetRepeatLimit: 1 at VIP 1), which gives its tries again.
            Assert.Contains(Prompt + "花费30钻石重置挑战次数？今日已重置0次[-]\"", dumps[12]);
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Goust/Lbl_HowMany = \"[FFFFFF]3[-]/3\"", dumps[13]);
            dumps = dumps.Skip(13).ToArray();
            Assert.Contains(Win + "Container_Gold/Lbl_Gold = \"100\"", dumps[1]);
            Assert.DoesNotContain("UI Root/DialogueGuideWindow", dumps[1]);
            Assert.Contains("UI Root/LevelUpWindow/Lbl_LevelNext = \"3\"", dumps[1]);
            Assert.Contains(Prompt + "花费20钻石重置挑战次数？今日已重置0次[-]\"", dumps[2]);
            Assert.Contains(Info + "Lbl_HowMany = \"[FFFFFF]4[-]/4\"", dumps[3]);
            Assert.Contains(Prompt + "扫荡券不足，是否花费30钻石扫荡？[-]\"", dumps[3]);
            Assert.Contains(Prompt + "今日购买次数已用完，提升VIP等级可购买更多次数[-]\"", dumps[4]);
            Assert.Equal(4, player.levelAttempts[102]);
            Assert.Equal(2, player.activity);
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Normal/Lbl_HowMany = \"[FFFFFF]8[-]/10\"", dumps[5]);
            Assert.DoesNotContain("UI Root/CombatWindow", dumps[5]);
            Assert.DoesNotContain("UI Root/SystemPromptWindow", dumps[5]);
            Assert.Equal(2, player.levelAttempts[101]);
            Assert.Contains(Prompt + "是否花费40钻石购买1次扫荡次数？[-]\"", dumps[6]);
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"钻石不足\"", dumps[7]);
            Assert.Equal(150 - 20 - 30 - 20 - 30 - 40, player.crystal);
        }

        /// <summary>
        /// The fight under way, paused, is let on a quarter second at a time (resumed and paused again) until its fighters leave
        /// the field (it is over, its result waits to be sent), then left by the pause window's exit: its last frame, then the exit.
        /// </summary>
        static string LeftOnceOver(SocialTests.HostRun host)
        {
            string frame = string.Empty;
            bool fighting = false;
            for (int i = 0; i < 120 && !(fighting && !frame.Contains(LifeBar)); i++)
            {
                fighting |= frame.Contains(LifeBar);
                frame = SocialTests.Screen(host.Step("click UI Root/PauseWindow/UIButtonEx_Resume\nwait 0.25\nclick UI Root/CombatWindow/Btn_Pause\ndump\n"));
            }
            return frame + host.Step("click UI Root/PauseWindow/UIButtonEx_Exit\nwait 4\ndump\n");
        }

        /// <summary>Level 101's fight made the current dungeon, the shipped tables loaded.</summary>
        static NormalDungeon StartLevelFight()
        {
            TableTests.LoadShippedTables();
            if (Launch.inst == null)
            {
                // The hits settle in a coroutine run on the Launch object, as in the game.
                new GameObject("Launch").AddComponent<Launch>();
            }
            NormalDungeon dungeon = new NormalDungeon();
            dungeon.Init(101, string.Empty, string.Empty);
            dungeon.ReStart();
            Singleton<DungeonMgr>.Instance.CurDungeon = dungeon;
            return dungeon;
        }

        /// <summary>Card 1030 at level 1 put on the field as the player's attacking fighter.</summary>
        static PlayerFightObj AddPlayerCard(ObjectControlMgr fighters)
        {
            CardInfo card = new CardInfo();
            card.SetRefData(1030, 1);
            PlayerFightObj player = new PlayerFightObj();
            player.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, 0, true, 0, 0, 1);
            fighters.AddObj(player, FightGroupType.Attack, false);
            return player;
        }

        [Fact]
        public void AnAttackLandsOnItsTargetAtItsClipsCastEventAndTheClipsEndLetsTheFighterAttackAgain()
        {
            NormalDungeon dungeon = StartLevelFight();
            ObjectControlMgr fighters = Singleton<ObjectControlMgr>.Instance;
            Player view = null;
            try
            {
                CardInfo card = new CardInfo();
                card.SetRefData(1030, 1);
                PlayerFightObj player = new PlayerFightObj();
                player.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, 0, true, 0, 0, 1);
                MobFightObj mob = new MobFightObj();
                mob.Init(Singleton<SidCreatMgr>.Instance.GetSid(), 1002);
                MobFightObj other = new MobFightObj();
                other.Init(Singleton<SidCreatMgr>.Instance.GetSid(), 1130);
                fighters.AddObj(player, FightGroupType.Attack, false);
                fighters.AddObj(mob, FightGroupType.Defend);
                fighters.AddObj(other, FightGroupType.Defend);

                // A touch on the mob (the touch listener's SELECT_OBJ) picks it and starts the card's normal attack
                // (RefSkillInfo 1) at it: nothing lands before its clip casts.
                Req.SendMsg(ReqType.SELECT_OBJ, mob.sid, mob.RefreshId);
                player.commandMng.Tick();
                Assert.Same(mob, player.ai.selectTarget);
                Assert.Equal(player.normalAttackId, player.skillInfoMng.castSkillId);
                Assert.Equal(mob.MaxHP, mob.CurHP);

                // The clip's cast event hits the one target (a single-target range) for the caster's
                // attack less the target's defense (OnceFactor 10000: once), lessened by the target's
                // defense share d as d/(1+d), within the random 5%.
                Req.SendMsg(ReqType.SkillCast, player.sid);
                float damage = (player.CurAtk - mob.baseDef) * (1 - mob.DefensePer / (1 + mob.DefensePer));
                Assert.InRange(mob.MaxHP - mob.CurHP, (int)(damage * 0.95f), damage * 1.05f);
                Assert.Equal(other.MaxHP, other.CurHP);
                Assert.False(player.skillInfoMng.CanCast(player.normalAttackId));
                // The attack gives its energy (RefGeneral EnergyRecoveryAttack 5), short of the active skill's (RefSkillInfo 102 RageCost 100).
                Assert.Equal(5, player.CurEnergy);
                Assert.False(player.skillInfoMng.CanCast(player.activeSkillId));

                // The clip's end event ends the attack: the fighter's command may take the next one.
                Req.SendMsg(ReqType.AnimEndEvent, player.sid);
                Assert.False(player.InAttack);
                Assert.Equal(0, player.skillInfoMng.castSkillId);

                // The combat window's leader picker (ReqType ChangeLeader) makes the picked fighter the leader.
                PlayerFightObj partner = new PlayerFightObj();
                partner.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, 1, false, 1, 0, 1);
                fighters.AddObj(partner, FightGroupType.Attack, false);
                dungeon.playerFightObj = player;
                Req.SendMsg(ReqType.ChangeLeader, partner.sid);
                Assert.Same(partner, dungeon.playerFightObj);

                // The week's trial hero (RefWorldBoss WeeklyHeroID 1030) is given its skill (WeeklySkillID 1704) as the trial's and the
                // boss's fights give it: its buff adds 5% to the fighter's attack.
                float attack = player.CurAtk;
                player.skillInfoMng.AddOneSkill(RefWorldBoss.GetWeeklySkillId(1030), 1);
                player.skillInfoMng.CreatBrithBuff(RefWorldBoss.GetWeeklySkillId(1030), 1, false);
                Assert.Equal(attack * 1.05f, player.CurAtk, 2);

                // A touch on the other mob picks it; past the active skill's cooldown (RefSkillInfo 102 Skillcd 10 s) an
                // energy drop (95) fills the card's energy and its skill button (ReqType Skill) casts its active skill at
                // the one picked, at its clip's cast for twice the attack (OnceFactor 20000), taking the energy.
                Req.SendMsg(ReqType.SELECT_OBJ, other.sid, other.RefreshId);
                for (float start = Time.time; Time.time < start + 10.5f; )
                {
                    HostLoop.RunFrame(0.25f);
                }
                Req.SendMsg(ReqType.FightReqPickUpDropEnergy, 9500);
                Req.SendMsg(ReqType.Skill, player.sid, player.activeSkillId);
                player.commandMng.Tick();
                Assert.Equal(player.activeSkillId, player.skillInfoMng.castSkillId);
                Req.SendMsg(ReqType.SkillCast, player.sid);
                damage = 2 * (player.CurAtk - other.baseDef) * (1 - other.DefensePer / (1 + other.DefensePer));
                Assert.InRange(other.MaxHP - other.CurHP, (int)(damage * 0.95f), damage * 1.05f);
                Assert.Equal(0, player.CurEnergy);

                // A touch on the ground (the touch listener's HERO_MOVE) moves the leader in focus to it (the card casting
                // its active skill goes on with it).
                view = new GameObject("Leader").AddComponent<Player>();
                view.gameObject.AddComponent<OrbitFollowCameraCtrl>();
                view.sid = partner.sid;
                Singleton<FocusActor>.Instance.Target = view;
                Req.SendMsg(ReqType.HERO_MOVE, new Vector3(0, 0, 5));
                Assert.IsType<Command.FixedTimeMove>(partner.commandMng.current);

                // A clip's end or a move's stop that comes after the stage has cleared itself (no current dungeon)
                // still ends the fighter's attack or move.
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
                Req.SendMsg(ReqType.AnimEndEvent, player.sid);
                Req.SendMsg(ReqType.NotifyStop, partner.sid);
                Assert.False(player.InAttack);
                Assert.False(partner.InMove);
            }
            finally
            {
                fighters.Clear();
                Singleton<FocusActor>.Instance.Target = null;
                if (view != null)
                {
                    UnityEngine.Object.DestroyImmediate(view.gameObject);
                }
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }

        [Fact]
        public void ANegativeSkillResistanceRaisesTheDamageAHitDoes()
        {
            StartLevelFight();
            ObjectControlMgr fighters = Singleton<ObjectControlMgr>.Instance;
            try
            {
                PlayerFightObj player = AddPlayerCard(fighters);
                MobFightObj mob = new MobFightObj();
                mob.Init(Singleton<SidCreatMgr>.Instance.GetSid(), 1130);
                fighters.AddObj(mob, FightGroupType.Defend);

                // A normal-skill resistance of -0.5 adds half again to the hit, as a negative defense share does.
                mob.normalSkillDefPer = -0.5f;
                Req.SendMsg(ReqType.SELECT_OBJ, mob.sid, mob.RefreshId);
                player.commandMng.Tick();
                Req.SendMsg(ReqType.SkillCast, player.sid);
                float damage = 1.5f * (player.CurAtk - mob.baseDef) * (1 - mob.DefensePer / (1 + mob.DefensePer));
                Assert.InRange(mob.MaxHP - mob.CurHP, (int)(damage * 0.95f), damage * 1.05f);
            }
            finally
            {
                fighters.Clear();
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }

        [Fact]
        public void ACommandStartedBehindTheHeadIsCancelledByAClearAndAnUnstartedDashIsRemoved()
        {
            StartLevelFight();
            ObjectControlMgr fighters = Singleton<ObjectControlMgr>.Instance;
            try
            {
                PlayerFightObj player = AddPlayerCard(fighters);

                // A move under way, a team rush put in front of it (as the auto battle's PushFront does), then a clear
                // (a tap on the ground, a knock back): the move under way is stopped.
                player.commandMng.Push(new Command.Move(new Vector3(0, 0, 5)));
                player.commandMng.Tick();
                Assert.True(player.InMove);
                player.commandMng.PushFront(new Command.SpeedUpMove(new Vector3(0, 0, 3), 2f));
                player.commandMng.Clear();
                Assert.False(player.InMove);

                // A double-tap dash queued and not yet begun, taken off when an enemy is noticed (RemoveCurrent).
                player.commandMng.Push(new Command.DoubleClickMove(new Vector3(0, 0, 5), 2f));
                Assert.IsType<Command.DoubleClickMove>(player.commandMng.RemoveCurrent());
                Assert.False(player.commandMng.hasCommand);
            }
            finally
            {
                fighters.Clear();
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }

        [Fact]
        public void AnImprisonedFighterStopsWhereItStandsAndIsNotShownDead()
        {
            StartLevelFight();
            ObjectControlMgr fighters = Singleton<ObjectControlMgr>.Instance;
            int deaths = 0;
            int stops = 0;
            BroadcastCallBack onDie = _objs => deaths++;
            BroadcastCallBack onStop = _objs => stops++;
            Send.RegisterMsg(SendType.CmdDie, onDie);
            Send.RegisterMsg(SendType.CmdStopMove, onStop);
            try
            {
                MobFightObj mob = new MobFightObj();
                mob.Init(Singleton<SidCreatMgr>.Instance.GetSid(), 1130);
                fighters.AddObj(mob, FightGroupType.Defend);

                // An imprisonment buff put on and taken off (BuffObj sets and clears InImprisonment): the fighter
                // lives on and its view is stopped, not sent to its death.
                mob.InImprisonment = true;
                Assert.False(mob.CanMove());
                mob.InImprisonment = false;
                Assert.False(mob.IsDeath());
                Assert.Equal(0, deaths);
                Assert.Equal(2, stops);
            }
            finally
            {
                Send.UnregisterMsg(SendType.CmdDie, onDie);
                Send.UnregisterMsg(SendType.CmdStopMove, onStop);
                fighters.Clear();
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }

        /// <summary>The activity tower's fight, its patch of a monster (MobExtraHandle) called as the monster is made.</summary>
        class TowerFight : EndlessDungeon
        {
            public void Patch(MobFightObj mob)
            {
                MobExtraHandle(mob);
            }
        }

        [Fact]
        public void AnActivityTowerMonsterTakesItsCardsDodgeAndCritResistAtTheFloorsMonsterLevel()
        {
            StartLevelFight();
            RefCard card = RefCard.GetCardData(1130);
            int[] old = { card.Dodge, card.DodgeUp, card.CritResistRate, card.CritResistRateUp, Singleton<CombatMgr>.Instance.currentLevelID };
            try
            {
                // Floor 2 of RefLevelTower is of monster level 2; the card's dodge 5% and crit resist 3%,
                // each 1% more a level.
                card.Dodge = 500;
                card.DodgeUp = 100;
                card.CritResistRate = 300;
                card.CritResistRateUp = 100;
                Singleton<CombatMgr>.Instance.currentLevelID = 2;
                TowerFight fight = new TowerFight();
                fight.entrance = TowerEntranceType.Tower;
                MobFightObj mob = new MobFightObj();
                mob.Init(Singleton<SidCreatMgr>.Instance.GetSid(), 1130);
                fight.Patch(mob);
                Assert.Equal(0.07f, mob.doDge, 4);
                Assert.Equal(0.05f, mob.critResistRate, 4);
            }
            finally
            {
                card.Dodge = old[0];
                card.DodgeUp = old[1];
                card.CritResistRate = old[2];
                card.CritResistRateUp = old[3];
                Singleton<CombatMgr>.Instance.currentLevelID = old[4];
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }

        /// <summary>The world boss's fight, its patch of a fighter (AddDoubleDamage) called as its team is made.</summary>
        class WorldBossFight : WorldBossDungeon
        {
            public WorldBossFight() : base(1f)
            {
            }

            public void Patch(BaseFightObj obj)
            {
                AddDoubleDamage(obj);
            }
        }

        [Fact]
        public void AWorldBossFighterOfTheDaysSecondHeroGetsThatHerosDailySkill()
        {
            TableTests.LoadShippedTables();
            WorldBossInfo info = Singleton<WorldBossMgr>.Instance.worldBossInfo;
            int[] old = { info.weeklyHeroRefId, info.dailyHeroRefId_1, info.dailyHeroRefId_2 };
            if (Launch.inst == null)
            {
                new GameObject("Launch").AddComponent<Launch>();
            }
            WorldBossFight fight = new WorldBossFight();
            Singleton<DungeonMgr>.Instance.CurDungeon = fight;
            try
            {
                // The day's heroes 1031 and 1029: only 1029 has a daily skill (RefWorldBoss DailySkillID 1704, 5% attack).
                info.weeklyHeroRefId = 1030;
                info.dailyHeroRefId_1 = 1031;
                info.dailyHeroRefId_2 = 1029;
                CardInfo card = new CardInfo();
                card.SetRefData(1029, 1);
                PlayerFightObj fighter = new PlayerFightObj();
                fighter.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, 0, true, 0, 0, 1);
                Singleton<ObjectControlMgr>.Instance.AddObj(fighter, FightGroupType.Attack, false);
                float attack = fighter.CurAtk;
                fight.Patch(fighter);
                Assert.Equal(attack * 1.05f, fighter.CurAtk, 2);
            }
            finally
            {
                info.weeklyHeroRefId = old[0];
                info.dailyHeroRefId_1 = old[1];
                info.dailyHeroRefId_2 = old[2];
                Singleton<ObjectControlMgr>.Instance.Clear();
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
            }
        }
    }
}
