using System;
using System.Collections.Generic;
using System.Linq;
using core.ProtoEnum;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The three-match puzzle and the TD mines, driven from the city as players drive them.</summary>
    public class ChallengeMoreTests
    {
        const string Puzzle = "UI Root/ThreeMatchWindow/";
        const string Select = "UI Root/TDSelectDiffcultWindow/";

        [Fact]
        public void TheOneKeyLinkScoresTheBoardAndATDMineIsChosenDefendedGarrisonedSweptAndRaided()
        {
            Servers.Start();
            using (SocialTests.HostRun a = new SocialTests.HostRun())
            using (SocialTests.HostRun b = new SocialTests.HostRun())
            {
                // Meanwhile a second role, Chm2, comes to the city and opens the mines' window, to raid Chm1's mine.
                b.Send(Servers.ToCity("Chm2") + "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n");
                string screen = a.Step(Servers.ToCity("Chm1") +
                    "click UI Root/MainWindow/Btn_Activity\nwait 3\n" +
                    "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*ThreeMatch\nwait 2\ndump\n" +
                    "click " + Puzzle + "Btn_OneKeyLine\nwait 0.5\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 7\ndump\n" +
                    "click UI Root/ActivityWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\ndump\n" +
                    "click UI Root/TDInfoWindow/Find/Btn_Find\nwait 1\n" +
                    "click UI Root/TDSelectWindow/01/Container/Btn_Common\nwait 2\ndump\n" +
                    "click " + Select + "00/BtnGrid/Btn_Start\nwait 1.5\n" +
                    "click UI Root/TDTeamWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/TDTeamWindow/Btn_EnterFight\nwait 3\ndump\nwait 8\ndump\n" +
                    "click UI Root/TDWinWindow/Container_Btn/Btn_NextLevel\nwait 5\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n" +
                    "click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\nwait 1\ndump\n" +
                    "click UI Root/TDInfoWindow/Container_State/Point1/Btn_Send\nwait 1\n" +
                    "click UI Root/TDDefenceWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/TDDefenceWindow/Btn_SaveTeam\nwait 1.5\ndump\n");
                string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
                GameServer.Player player = Store.FindPlayerByName("Chm1");
                int[] minesWon = player.tdMines.Select(m => m.refMineId).ToArray();
                b.Done();
                // Chm1 sweeps the mine it has won (12/28: taken at once, its second); Chm2 finds Chm1's first mine (12/16),
                // raids it with its card (12/21, automatic fight) to the result (12/22); Chm1's records list the raid (12/23).
                a.Send("click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0001\nwait 1\nclick UI Root/TDInfoWindow/Find/Btn_Find\nwait 1\n" +
                    "click UI Root/TDSelectWindow/01/Container/Btn_Common\nwait 2\ndump\nclick " + Select + "00/BtnGrid/Btn_Sweep\nwait 3\ndump\n");
                string[] raid = b.Step("click UI Root/TDInfoWindow/MineInfo/Btn_Steal\nwait 5\ndump\nclick UI Root/TDMapViewWindow/Btn_Fight\nwait 2\n" +
                    "click UI Root/TDStealWindow/UISv_CardList/PanelSelf/UIGrid/Card1\nwait 0.5\nclick UI Root/TDStealWindow/Btn_Fight\nwait 1\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 5\nclick UI Root/CombatWindow/Btn_Autofight\nwait 6\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                string[] swept = a.Done().Split(new[] { "> dump" }, StringSplitOptions.None);
                string records = SocialTests.Screen(a.Step("click " + Select + "Btn_Close\nwait 1\nclick UI Root/TDInfoWindow/MineInfo/Btn_Record\nwait 1\ndump\n"));

                // The puzzle opens on the server's board of 5 x 5 gems, with the day's 10 links and no score.
                Assert.Equal(25, CountGems(dumps[1]));
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：10\"", dumps[1]);
                Assert.Contains(Puzzle + "Lbl_Score = \"总积分：0\"", dumps[1]);
                // The one-key link takes a link and 10 crystal (RefFactor) and scores every gem of the
                // board to its colour; a new board of 25 gems comes down, and the chests whose
                // RefPuzzleBoxScore score is reached can be opened.
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：9\"", dumps[2]);
                Assert.Contains("Group_Crystal/Lbl_Value = \"90\"", dumps[2]);
                Assert.Contains(Puzzle + "Lbl_Score = \"总积分：25\"", dumps[2]);
                Assert.Equal(25, CountGems(dumps[2]));
                PuzzleColor[] colors = { PuzzleColor.BLUE, PuzzleColor.RED, PuzzleColor.PURPLE };
                for (int i = 0; i < colors.Length; i++)
                {
                    int score;
                    player.puzzleScores.TryGetValue(colors[i], out score);
                    Assert.Contains(Puzzle + "Container_Reward/UIPrg_Progress" + i + "/Lbl_Content = \"" + score + "\"", dumps[2]);
                    Assert.Equal(score >= 5, dumps[2].Contains(Puzzle + "Container_Reward/UIPrg_Progress" + i + "/Btn_Reward1/Spt_Open\n"));
                }
                Assert.Equal(25, player.puzzleScores.Values.Sum());

                // The mines' window: a new role holds no mine, so its list's one entry is the search for one.
                Assert.Contains("UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\n", dumps[3]);
                Assert.DoesNotContain("UIGrid/0001", dumps[3]);
                Assert.Contains("UI Root/TDInfoWindow/Find/Btn_Find", dumps[3]);
                // The normal crystal mines are the RefTDMine rows of that kind, the sweep hidden as none is won yet.
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：0/2\"", dumps[4]);
                Assert.Contains(Select + "00/Lbl_Num = \"100\"", dumps[4]);
                Assert.Contains(Select + "00/Lbl_Time = \"1小时\"", dumps[4]);
                Assert.Contains(Select + "00/Lbl_Dps = \"推荐战力：100\"", dumps[4]);
                Assert.DoesNotContain(Select + "00/BtnGrid/Btn_Sweep", dumps[4]);
                // The server lets the defence of mine 1 begin (12/27): the TD fight loads on the mine's
                // level, with its one wave (RefRefreshMob) against the card placed at the first point.
                Assert.Contains("UI Root/TDCombatWindow/Lbl_Wave = \"1/1\"", dumps[5]);
                Assert.Contains("UI Root/TDCombatWindow/Action/CurWave/Lbl_CurWave = \"第一波\"", dumps[5]);
                // The wave killed, the fight is won and the server gives the mine (12/26).
                Assert.Contains("UI Root/TDWinWindow/Lbl_Reward = \"第一关：守住了，矿洞已占领\"", dumps[6]);
                Assert.Equal(0, player.tdFighting);
                Assert.Equal(new[] { 1 }, minesWon);
                // Back in the city, the mines' window lists the mine, mining its RefTDMine output for its hour.
                Assert.Contains("UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000/Spt_Mining\n", dumps[7]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Lbl_RewardHour = \"100\"", dumps[7]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Lbl_ClearTime = \"00:59:", dumps[7]);
                // Its three points wait for a garrison; the card saved at the first (12/15) stands there.
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point1/Btn_Send\n", dumps[7]);
                Assert.Equal(new[] { player.initCardSid }, player.tdMines[0].teams[0]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point1/Btn_Mine/Spt_Portrait\n", dumps[8]);
                Assert.DoesNotContain("Point1/Btn_Send", dumps[8]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point2/Btn_CallFriend\n", dumps[8]);

                // Won before, the mine sweeps (RefVIP OpenMine_LimitNum: two mines at VIP 0): Chm1 holds two.
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：1/2\"", swept[1]);
                Assert.Contains(Select + "00/BtnGrid/Btn_Sweep\n", swept[1]);
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：[FF0000]2[-]/2\"", swept[2]);
                Assert.Equal(new[] { 1, 1 }, player.tdMines.Select(m => m.refMineId));
                // The raid: Chm1's mine with its garrison; the fight against it is won.
                Assert.Contains("UI Root/TDMapViewWindow/Lbl_LevelName = \"Crystal\"", raid[1]);
                Assert.Contains("UI Root/TDMapViewWindow/Container_Point/Point1/Spt_Portrait\n", raid[1]);
                Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameRight = \"Chm1\"", raid[2]);
                Assert.Contains("UI Root/ArenaResultWindow/TD_Win", raid[2]);
                // Chm1's defence records list the raid, by Chm2.
                Assert.Matches("UI Root/TDRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Prefab_PlayerGroup/Lbl_Name = \"Chm2\"", records);
            }
        }

        static int CountGems(string dump)
        {
            return dump.Split('\n').Count(line => line.StartsWith(Puzzle + "Container_Map/Row") && line.EndsWith("/Spt_Icon"));
        }
    }
}
