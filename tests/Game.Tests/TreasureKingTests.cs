using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The treasure king tab of the activity window: picks score the cards on show, and the score prize is
    /// taken through the server; the activity tower's tab: its first floor fought, a buff picked and the next floor fought,
    /// which rank the role, a wounded card healed with a blood item, and a card fallen on the third floor revived, its list closed; the climb tower's team list.
    /// </summary>
    public class TreasureKingTests
    {
        [Fact]
        public void PicksOfTheCardsOnShowScoreTheReachedScorePrizeIsTakenAndTheActivityTowersFirstFloorIsFoughtToItsResult()
        {
            Servers servers = Servers.Start();
            const string Window = "UI Root/ActivityTreasure/";
            const string Climb = "UI Root/ClimbTowerPrepareWindow/";
            const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\n";
            string picks = string.Empty;
            for (int i = 1; i <= 5; i++)
            {
                picks += "click " + Window + "Select/Select" + i + "\nwait 1.3\n";
            }

            // The activity tower lists only cards of level 15 and more: the role starts with one.
            servers.settings.newPlayer["cardLevel"] = 15;
            string screen;
            try
            {
                string home = Servers.NewHome();
                string first = Servers.RunHost(Servers.ToCity("King1") +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_ClimbTower\nwait 2\n" +
                    "click UI Root/ClimbTowerInforWindow/LevelPoint/Level1\nwait 1\ndump\n" +
                    "click " + Climb + "UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\ndump\n" +
                    "click " + Climb + "UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\ndump\n" +
                    "click " + Climb + "Btn_Close\nwait 0.5\n" + Back + Back +
                    "click UI Root/MainWindow/Btn_Activity\nwait 2\n" +
                    "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_TreasureKing\nwait 1\ndump\n" +
                    picks + "dump\n" +
                    "click UI Root/ActivityTreasureReward/Btn_Signup\nwait 1\ndump\n" +
                    "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_ActivityTower\nwait 1\ndump\n" +
                    "click UI Root/ActivityTower/Information/Btn_Go\nwait 2\n" +
                    "click UI Root/ClimbTowerInforJpWindow/LevelPoint/Level1\nwait 2\ndump\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Fight\nwait 13\ndump\n" +
                    "click UI Root/ClimbTowerBuffWindow/Btn_Buff2\nwait 1\n" +
                    "click UI Root/WinWindow/Container_Btn/Btn_NextLevel\nwait 6\ndump\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Reback\nwait 1\ndump\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Close\nwait 5\n" +
                    "click UI Root/ClimbTowerInforJpWindow/LevelPoint/Level2\nwait 2\ndump\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Fight\nwait 13\ndump\n", home);
                // Logged in again, the role finds the tower's tab with its two floors won.
                screen = first + Servers.RunHost("wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" + Back + "wait 2\n" +
                    "click UI Root/MainWindow/Btn_Activity\nwait 2\nclick UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_ActivityTower\nwait 1\ndump\n" +
                    "click UI Root/ActivityTower/Information/Btn_Go\nwait 5\nclick UI Root/ClimbTowerInforJpWindow/LevelPoint/Level3\nwait 2\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Use\nwait 1\ndump\n" +
                    "click UI Root/TowerRebackListWindow/UISv_List/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2.5\ndump\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Fight\nwait 10\nclick UI Root/LoseWindow/Container_Btn/Btn_Return\nwait 6\n" +
                    "click UI Root/MainWindow/Btn_Activity\nwait 2\nclick UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_ActivityTower\nwait 1\n" +
                    "click UI Root/ActivityTower/Information/Btn_Go\nwait 5\nclick UI Root/ClimbTowerInforJpWindow/LevelPoint/Level3\nwait 2\n" +
                    "click UI Root/ClimbTowerPrepareEnWindow/Btn_Reback\nwait 1\ndump\n" +
                    "click UI Root/TowerRebackListWindow/UISv_List/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n", home);
            }
            finally
            {
                servers.settings.newPlayer.Remove("cardLevel");
            }
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player p = GameServer.Store.FindPlayerByName("King1");

            // The climb tower's team list shows the card that may climb (level 15 and more), in the team (the leader's slot);
            // a tap takes it out, a second puts it back, and the team is kept as the window closes.
            Assert.Contains(Climb + "UISv_CardList/Panel/UIGrid/Card1/Lbl_Level = \"Lv.15\"", dumps[1]);
            Assert.Contains(Climb + "UISv_CardList/Panel/UIGrid/Card1/Spt_Check", dumps[1]);
            Assert.DoesNotContain(Climb + "RoleList/UISpr_Role_0/OwnCard", dumps[2]);
            Assert.Contains(Climb + "RoleList/UISpr_Role_0/OwnCard/Lbl_Level = \"Lv.15\"", dumps[3]);
            Assert.Equal(p.initCardSid, p.teams[(int)TeamType.EndLess].battle[0]);

            // The tab titled from its RefActivity row; the panel's score prizes (Stages) and the day's picks (RefGeneral).
            Assert.Matches("UI Root/ActivityWindow/UISv_ActivityList/Panel/[^/\\n]*eAT_TreasureKing/Background/Lbl_NewName = \"寻宝之王\"", dumps[4]);
            Assert.Contains(Window + "UIPrg_RewardOther/Lbl_2 = \"100\"", dumps[4]);
            Assert.Contains(Window + "Lbl_Time = \"今日剩余次数 5/5\"", dumps[4]);

            // Five different cards of seven to pick from hold at least two of the four on show: each scores 10.
            Assert.Matches(Window + "Btn_Reward/Lbl_Time = \"当前积分：[2-6]0\"", dumps[5]);
            Assert.Contains(Window + "Lbl_Time = \"今日剩余次数 [FF0000]0[-]/5\"", dumps[5]);
            Assert.Equal(5, p.daily[(int)DailyRefresh_ValueType.TreasureKingSelectTimes]);
            // The prize window opened at the first score prize (10: RefReward 101, 1000 gold); its taking reached the bar.
            Assert.Contains("UI Root/ActivityTreasureReward/Reward/Reward1/Lbl_Num = \"1000\"", dumps[5]);
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Main/Group_Gold/Lbl_Value = \"" + (servers.settings.newPlayer["money"] + 1000) + "\"", dumps[6]);
            Assert.Contains("UI Root/ActivityTreasureReward/Reward/Reward1/Spt_Sure", dumps[6]);
            Assert.Equal(new[] { 10 }, p.activityClaimed[2002]);

            // The tower's tab before a floor is won: no floors, unranked.
            Assert.Contains("UI Root/ActivityTower/Information/Lbl_Score = \"0\"", dumps[7]);
            Assert.Contains("UI Root/ActivityTower/Information/Lbl_Rank = \"未上榜\"", dumps[7]);
            // The tower's first floor (RefLevelTower 1, on RefLevel 3001) is fought with the card picked, as the server lets it
            // (05/83), and won: the floor's prize (RefReward 101: 1000 gold) in the result window, the floor cleared.
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/Lbl_TitleLevel = \"第1层 ", dumps[8]);
            Assert.Contains("UI Root/WinWindow/Container_Gold/Lbl_Gold = \"1000\"", dumps[9]);
            // The won floor offers its buffs (RefLevelTower BuffListN, RefEndlessStarSkill); the one picked is kept by the
            // server and shows on the next floor, the boss floor 2, fought and won for its prize (RefReward 102: 20 crystal).
            Assert.Contains("UI Root/ClimbTowerBuffWindow/Btn_Buff2/Lbl_Content = \"防御提升\"", dumps[9]);
            Assert.Equal(new[] { 2 }, p.levelTowerBuffs);
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/Lbl_TitleLevel = \"第2层 ", dumps[10]);
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/Buff/Spt_Buff_0", dumps[10]);
            // Opened again from the floor list, the window shows the tower team kept (the card in the leader's slot), fought as it is.
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/RoleList/UISpr_Role_0/OwnCard/Lbl_Level = \"Lv.15\"", dumps[12]);
            // The first floor's fight leaves the card its life (05/80 sends its tower life, its bar shown); no card has fallen, so
            // the revive is refused; the second floor's fight leaves it its life too (its bar on the third floor's window).
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/UISv_CardList/Panel/UIGrid/Card1/UIPrg_Hp", dumps[10]);
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]请先选择卡牌[-]\"", dumps[11]);
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/UISv_CardList/Panel/UIGrid/Card1/UIPrg_Hp", dumps[15]);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"20\"", dumps[13]);
            Assert.Equal(2, p.levelTower);
            // The two floors won rank the role (the one that climbs the tower) first in the tab and in its rank rows.
            Assert.Contains("UI Root/ActivityTower/Information/Lbl_Score = \"2\"", dumps[14]);
            Assert.Contains("UI Root/ActivityTower/Information/Lbl_Rank = \"第1名\"", dumps[14]);
            Assert.Contains("UI Root/ActivityTower/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Name = \"King1\"", dumps[14]);
            Assert.Contains("UI Root/ActivityTower/UISv_Rank/Panel/UIGrid/Item1/Prefab_PlayerGroup/Lbl_Score = \"层数2\"", dumps[14]);
            // The new role's blood item (RefReward 1800) heals the card the second floor left wounded (listed with the item's
            // count on the third floor), as the server takes the item and keeps the card whole (-1).
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/Lbl_ItemNum = \"1\"", dumps[15]);
            Assert.Contains("UI Root/TowerRebackListWindow/UISv_List/Panel/UIGrid/Card1/Lbl_Level = \"Lv.15\"", dumps[15]);
            Assert.Equal(0, p.items[800019]);
            // The prepare window shows it at once (05/80 pushed): no blood item left, the card whole (no bar); the list closed.
            Assert.Contains("UI Root/ClimbTowerPrepareEnWindow/Lbl_ItemNum = \"0\"", dumps[16]);
            Assert.DoesNotContain("UI Root/ClimbTowerPrepareEnWindow/UISv_CardList/Panel/UIGrid/Card1/UIPrg_Hp", dumps[16]);
            Assert.DoesNotContain("UI Root/TowerRebackListWindow/", dumps[16]);
            // The third floor's monsters (RefLevelTower MonsterLevel 60) beat the card: fallen (05/84's life 0), it is listed to revive,
            // and revived (the first revive, free) it is whole again (-1), the list closed as the blood item's does; the floor is not cleared.
            Assert.Contains("UI Root/TowerRebackListWindow/Spt_Bg/Lbl_Title = \"复活\"", dumps[17]);
            Assert.Contains("UI Root/TowerRebackListWindow/UISv_List/Panel/UIGrid/Card1/Lbl_Level = \"Lv.15\"", dumps[17]);
            Assert.DoesNotContain("UI Root/TowerRebackListWindow/", dumps[18]);
            Assert.Equal(new[] { 1, -1, 2 }, new[] { p.levelTowerRevives, p.levelTowerLife[p.initCardSid], p.levelTower });
        }
    }
}
