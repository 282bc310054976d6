using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using core.ProtoEnum;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The three-match puzzle (its chests, ranking and log), a finger's drag on a card list, the TD mines and the gold trial, driven from the city as players drive them.</summary>
    public class ChallengeMoreTests
    {
        const string Puzzle = "UI Root/ThreeMatchWindow/";
        const string Select = "UI Root/TDSelectDiffcultWindow/";
        const string Cards = "UI Root/CardDetailWindow/UISv_CardList/Panel/UIGrid/";

        [Fact]
        public void TheOneKeyLinkScoresTheBoardADragLinksGemsAReachedChestPaysIntoTheLogTheRankingListsTheScoresAndScrollsTheCardsATDMineIsChosenDefendedGarrisonedSweptAndRaidedAndTheGoldTrialPays()
        {
            Servers servers = Servers.Start();
            using (SocialTests.HostRun a = new SocialTests.HostRun())
            using (SocialTests.HostRun b = new SocialTests.HostRun())
            {
                // A second role, Chm2, comes to the city first, its starting card at level 15, to raid Chm1's mine garrisoned with
                // Chm1's starting card at level 1: the raid is won whatever the fight's rolls. Meanwhile it opens the mines' window.
                servers.settings.newPlayer["cardLevel"] = 15;
                // Its 60 crystal fall short of the day's third search (RefGeneral TD_SearchCost 40) once it has searched twice and bought a fight.
                int crystal = servers.settings.newPlayer["crystal"];
                servers.settings.newPlayer["crystal"] = 60;
                try
                {
                    b.Step(Servers.ToCity("Chm2"));
                }
                finally
                {
                    servers.settings.newPlayer.Remove("cardLevel");
                    servers.settings.newPlayer["crystal"] = crystal;
                }
                // On its way it asks for the world boss's auto fight at VIP 0.
                b.Send("click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_WorldBoss\nwait 2\nclick UI Root/WorldBossWindow/Tge_AutoEnter\nwait 0.5\ndump\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\nclick UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n");
                string shown = a.Step(Servers.ToCity("Chm1") +
                    "click UI Root/MainWindow/Btn_Activity\nwait 3\n" +
                    "click UI Root/ActivityWindow/UISv_ActivityList/Panel/*ThreeMatch\nwait 2\ndump\n" +
                    "click " + Puzzle + "Btn_OneKeyLine\nwait 0.5\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 7\ndump\n");
                string[] puzzle = shown.Split(new[] { "> dump" }, StringSplitOptions.None);
                // The first colour whose first chest (5 points) the 25 points reached.
                int open = Enumerable.Range(0, 3).First(i => puzzle[2].Contains(Puzzle + "Container_Reward/UIPrg_Progress" + i + "/Btn_Reward1/Spt_Open\n"));
                // The link's new gems fall a row each 0.2 s once its effects have played; on a busy machine the board is looked at again until they are down.
                string linked = SocialTests.Screen(a.Step("swipe " + string.Join(";", Chain(shown)) + "\nwait 3\ndump\n"));
                for (int i = 0; i < 5 && CountGems(linked) < 25; i++)
                {
                    linked = SocialTests.Screen(a.Step("wait 1\ndump\n"));
                }
                string chests = linked + a.Step("click " + Puzzle + "Container_Reward/UIPrg_Progress" + open + "/Btn_Reward1\nwait 1\nclick UI Root/ThreeMatchRewardWindow/Btn_Get\nwait 2\ndump\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 0.5\nclick " + Puzzle + "Btn_Rank\nwait 1\ndump\n" +
                    "click UI Root/ThreeMatchRankWindow/Btn_Out\nwait 0.5\nclick " + Puzzle + "Btn_RewardLog\nwait 1\ndump\n" +
                    "click UI Root/ThreeMatchLogWindow/Btn_Close\nwait 0.5\n");
                // The day's links bought (17/63), then one more asked for.
                string[] links = a.Step("click " + Puzzle + "Lbl_Time/Btn_Add\nwait 1\ndump\nclick UI Root/ThreeMatchTimeBuyWindow/Btn_Buy\nwait 1\n" +
                    "click " + Puzzle + "Lbl_Time/Btn_Add\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/1Button_Cancel\nwait 0.5\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                string[] cards = (chests + a.Step("click UI Root/ActivityWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Divination\nwait 2\n" +
                    "click UI Root/DivinationWindow/Grid/Container_Normal/Btn_Reverse/Panel/Btn_DrawTen\nwait 16\n" +
                    "click UI Root/DivinationResultWindow/Panel_Cards/Btn_Confirm\nwait 1\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Hero\nwait 2\ndump\n" +
                    "drag " + Cards + "Card1 -600 0\nwait 0.5\ndump\n" +
                    "click " + Cards + "Card1\nwait 1\ndump\n" +
                    "drag " + Cards + "Card1 -2000 0\nwait 2\ndump\ndrag " + Cards + "Card1 2000 0\nwait 2\nclick " + Cards + "Card1\nwait 1\ndump\n" +
                    "click UI Root/CardDetailWindow/Btn_Close\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Divination\nwait 2\n" +
                    "click UI Root/DivinationWindow/Grid/Container_Rare/Btn_Reverse/Panel/Btn_DrawTen\nwait 1\ndump\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n")).Split(new[] { "> dump" }, StringSplitOptions.None);
                string[] dumps = a.Step("click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\ndump\n" +
                    "click UI Root/TDInfoWindow/Find/Btn_Find\nwait 1\n" +
                    "click UI Root/TDSelectWindow/01/Container/Btn_Common\nwait 2\ndump\n" +
                    "click " + Select + "00/BtnGrid/Btn_Start\nwait 1.5\nclick UI Root/TDTeamWindow/Btn_EnterFight\nwait 0.5\ndump\n" +
                    "click UI Root/TDTeamWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/TDTeamWindow/Btn_EnterFight\nwait 2\ndump\nwait 9\ndump\n" +
                    "click UI Root/TDWinWindow/Container_Btn/Btn_NextLevel\nwait 5\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n" +
                    "click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\nwait 1\ndump\n" +
                    "click UI Root/TDInfoWindow/Container_State/Point1/Btn_Send\nwait 1\ndump\n" +
                    "click UI Root/TDDefenceWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/TDDefenceWindow/Btn_SaveTeam\nwait 1.5\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                GameServer.Player player = Store.FindPlayerByName("Chm1");
                int[] minesWon = player.tdMines.Select(m => m.refMineId).ToArray();
                string bossWindow = b.Done();
                // Chm1 sweeps the mine it has won (12/28: taken at once, its second); Chm2 finds Chm1's first mine (12/16),
                // raids it with its card (12/21, automatic fight) to the result (12/22); Chm1's records list the raid (12/23).
                a.Send("click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0001\nwait 1\nclick UI Root/TDInfoWindow/Find/Btn_Find\nwait 1\n" +
                    "click UI Root/TDSelectWindow/01/Container/Btn_Common\nwait 2\ndump\nclick " + Select + "00/BtnGrid/Btn_Sweep\nwait 3\ndump\n");
                // Chm2's raid takes the last of the day's TD fights (RefGeneral DailyTDActivity).
                lock (Listener.Gate)
                {
                    Store.FindPlayerByName("Chm2").daily[GameServerStub.DailyTDRaids] = 4;
                }
                string[] raid = b.Step("click UI Root/TDInfoWindow/MineInfo/Btn_Steal\nwait 5\ndump\nclick UI Root/TDMapViewWindow/Btn_Fight\nwait 2\n" +
                    "click UI Root/TDStealWindow/UISv_CardList/PanelSelf/UIGrid/Card1\nwait 0.5\nclick UI Root/TDStealWindow/Btn_Fight\nwait 1\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 5\nclick UI Root/CombatWindow/Btn_Autofight\nwait 6\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                int raided = Store.FindPlayerByName("Chm2").crystal;
                // The map's fight, none left, offers one for its crystal; bought, the fight goes on to the team.
                string[] tdBought = b.Step("click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\nclick UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\ndump\n" +
                    "click UI Root/TDInfoWindow/MineInfo/Btn_Steal\nwait 5\n" +
                    "click UI Root/TDMapViewWindow/Btn_Fight\nwait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\nclick UI Root/TDMapViewWindow/Btn_Fight\nwait 1\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                // The map's search, short of crystal, tells so and sends no 12/16 (the stand-in logs each request it gets).
                string log;
                string refused = Logged(b, "click UI Root/TDStealWindow/Btn_Close\nwait 1\nclick UI Root/TDMapViewWindow/Btn_Search\nwait 1\ndump\n", out log);
                string[] swept = a.Done().Split(new[] { "> dump" }, StringSplitOptions.None);
                string records = SocialTests.Screen(a.Step("click " + Select + "Btn_Close\nwait 1\nclick UI Root/TDInfoWindow/MineInfo/Btn_Record\nwait 1\ndump\n"));
                // The raid's review (12/24) opens the damage statistics; Chm1's first mine, its mining time ended, gives its output (12/18).
                string review = SocialTests.Screen(a.Step("click UI Root/TDRecordWindow/UISv_RecordList/Panel/UIGrid/*/Btn_Damage\nwait 1\ndump\n"));
                List<TDMine> held = player.tdMines.ToList();
                held[0].end = DateTime.Now;
                string collected = SocialTests.Screen(a.Step("click UI Root/TDRecordWindow/Btn_Out\nwait 1\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n" +
                    "click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\nwait 1\nclick UI Root/TDInfoWindow/OutPut/Btn_Get\nwait 1\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n"));
                int money = player.money;
                string trial = SocialTests.Screen(a.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                    "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_Trial\nwait 2\n" +
                    "click UI Root/TrialSelectWindow/Btn_Trial5/Container_Unlock\nwait 2\n" +
                    "click UI Root/TrialReadyWindow/Btn/Btn_Fight\nwait 7\ndump\n"));
                int scored = player.trialScores[5], fought = player.money;
                string sweep = SocialTests.Screen(a.Step("click UI Root/TrailEndWindow/Container_Btn/Btn_OneMoreTime\nwait 6\n" +
                    "click UI Root/TrialReadyWindow/Btn/Btn_Sweep\nwait 4\ndump\n"));

                // The world boss's auto fight at VIP 0 is refused with the client's message (RefGeneral AutoFightWorldBossVipLimit 1).
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"VIP等级不足\"", bossWindow);
                Assert.False(Store.FindPlayerByName("Chm2").worldBossAutoFight);

                // The puzzle opens on the server's board of 5 x 5 gems, with the day's 10 links and no score.
                Assert.Equal(25, CountGems(puzzle[1]));
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：10\"", puzzle[1]);
                Assert.Contains(Puzzle + "Lbl_Score = \"总积分：0\"", puzzle[1]);
                // The one-key link takes a link and 10 crystal (RefFactor) and scores every gem of the
                // board to its colour; a new board of 25 gems comes down, and the chests whose
                // RefPuzzleBoxScore score is reached can be opened.
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：9\"", puzzle[2]);
                Assert.Contains("Group_Crystal/Lbl_Value = \"90\"", puzzle[2]);
                Assert.Contains(Puzzle + "Lbl_Score = \"总积分：25\"", puzzle[2]);
                Assert.Equal(25, CountGems(puzzle[2]));
                // A finger dragged over three gems of one colour links them (17/61): a link is taken, the
                // three score a point each to their colour, and three new gems fall into the board.
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：8\"", cards[1]);
                Assert.Contains(Puzzle + "Lbl_Score = \"总积分：28\"", cards[1]);
                Assert.Equal(new[] { 0, 0, 3 }, Scores(cards[1]).Zip(Scores(puzzle[2]), (after, before) => after - before).OrderBy(d => d));
                Assert.Equal(25, CountGems(cards[1]));
                PuzzleColor[] colors = { PuzzleColor.BLUE, PuzzleColor.RED, PuzzleColor.PURPLE };
                for (int i = 0; i < colors.Length; i++)
                {
                    int score;
                    player.puzzleScores.TryGetValue(colors[i], out score);
                    Assert.Equal(score, Scores(cards[1])[i]);
                    Assert.Equal(score >= 5, cards[1].Contains(Puzzle + "Container_Reward/UIPrg_Progress" + i + "/Btn_Reward1/Spt_Open\n"));
                }
                Assert.Equal(28, player.puzzleScores.Values.Sum());
                // The chest opened pays its RefPuzzleBoxScore prize (RefReward 101: 1000 gold) once and shows opened; the
                // ranking lists the players by score from RefGeneral ThreeMatchRankMinScore (20): Chm1 alone; the log
                // tells of the last link (the drag's three gems, three points) and lists the chests' prizes.
                Assert.Contains("Group_Gold/Lbl_Value = \"" + (servers.settings.newPlayer["money"] + 1000) + "\"", cards[2]);
                Assert.Contains(Puzzle + "Container_Reward/UIPrg_Progress" + open + "/Btn_Reward1/Spt_Opened\n", cards[2]);
                Assert.Equal(new[] { 1 + 3 * open }, player.puzzleBoxes);
                Assert.Contains("UI Root/ThreeMatchRankWindow/UISv_RankList/Panel/UIGrid/0/Prefab_PlayerGroup/Lbl_Name = \"Chm1\"", cards[3]);
                Assert.Contains("UI Root/ThreeMatchRankWindow/UISv_RankList/Panel/UIGrid/0/Prefab_PlayerGroup/Lbl_Score = \"28\"", cards[3]);
                // The ranking's prizes (RefPuzzlerankingprize, each band's mail's prize): the first place's gold, then a band's places.
                Assert.Contains("UI Root/ThreeMatchRankWindow/UISv_RewradList/Panel/UIGrid/0/RewardList/Prefab_Reward0/Lbl_Num = \"1500\"", cards[3]);
                Assert.Contains("UI Root/ThreeMatchRankWindow/UISv_RewradList/Panel/UIGrid/1/Lbl_Other = \"2ArenaRank~10\"", cards[3]);
                Assert.DoesNotContain("UISv_RankList/Panel/UIGrid/1/", cards[3]);
                Assert.Contains("UI Root/ThreeMatchLogWindow/UISv_RewradAll/Panel/UIGrid/00000000/Lbl_Num = \"1000\"", cards[4]);
                Assert.Contains("UI Root/ThreeMatchLogWindow/RewardNow/Lbl_Score = \"本次连击3个，获得3积分\"", cards[4]);
                // VIP 0 buys two links a day (RefVIP BuyPuzzleLinkTimes) for 10 and 20 crystal (RefCrystalPrice BuyPuzzleLinkTimes);
                // bought, the two are added to the links left and a third is refused with the VIP prompt.
                Assert.Contains("UI Root/ThreeMatchTimeBuyWindow/Btn_Buy/Lbl_Cost = \"30\"", links[1]);
                Assert.Contains(Puzzle + "Lbl_Time = \"剩余连击次数：10\"", links[2]);
                Assert.Contains("Group_Crystal/Lbl_Value = \"60\"", links[2]);
                Assert.Contains("今日购买次数已用完，提升VIP等级可增加次数，是否前往充值？", links[2]);
                Assert.DoesNotContain("今日购买次数已用完，提升VIP等级可增加次数，是否前往充值？", links[1]);
                Assert.DoesNotContain("UI Root/ThreeMatchTimeBuyWindow", links[2]);

                // After a ten draw (its seven-star 1033 held six seconds on the rare panel) the hero list holds 11 cards
                // in its five rows, the first (the team's card) selected. A drag of six rows shows the last cards; the first has left the rows, and a click
                // on the first row picks the list's last card, 1001 (by quality, star, level and id down).
                Assert.Contains("UI Root/CardDetailWindow/UISv_CardList/Lbl_CardAmount = \"[00FF00]11[-]/100\"", cards[5]);
                Assert.Contains(Cards + "Card1/Spt_Select\n", cards[5]);
                Assert.DoesNotContain("/CardPreview/Lbl_CardName = \"[b]剑士\"", cards[5]);
                Assert.DoesNotMatch("(?m)^" + Regex.Escape(Cards) + ".*/Spt_Select$", cards[6]);
                Assert.Contains(Cards + "Card1/Spt_Select\n", cards[7]);
                Assert.Contains("UI Root/CardDetailWindow/CardViewPanel/CardPreview/Lbl_CardName = \"[b]剑士\"", cards[7]);
                // Dragged far past its end, the list springs back to its last rows (the last card, picked, in the
                // first row); dragged back as far, to its first rows, whose first row is the team's card again.
                Assert.Contains(Cards + "Card1/Spt_Select\n", cards[8]);
                Assert.Contains("UI Root/CardDetailWindow/CardViewPanel/CardPreview/Lbl_CardName = \"[b]骑士\"", cards[9]);
                // The crystal ten draw (RefRandomCard Rare TenCost 900, no rebate running) is refused for the 60 crystal held, with its text.
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"钻石不足\"", cards[10]);
                Assert.DoesNotContain("UI Root/DivinationResultWindow", cards[10]);

                // The mines' window: a new role holds no mine, so its list's one entry is the search for one.
                Assert.Contains("UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\n", dumps[1]);
                Assert.DoesNotContain("UIGrid/0001", dumps[1]);
                Assert.Contains("UI Root/TDInfoWindow/Find/Btn_Find", dumps[1]);
                // The normal crystal mines are the RefTDMine rows of that kind, the sweep hidden as none is won yet.
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：0/2\"", dumps[2]);
                Assert.Contains(Select + "00/Lbl_Num = \"1000\"", dumps[2]);
                Assert.Contains(Select + "00/Lbl_Time = \"1小时\"", dumps[2]);
                Assert.Contains(Select + "00/Lbl_Dps = \"推荐战力：100\"", dumps[2]);
                Assert.DoesNotContain(Select + "00/BtnGrid/Btn_Sweep", dumps[2]);
                // The defence with no card, fewer than RefGeneral TD_MineGarrison_CardMinNum, is refused with its text.
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"出战卡牌数量不足\"", dumps[3]);
                Assert.DoesNotContain("UI Root/LoadingWindow", dumps[3]);
                // The server lets the defence of mine 1 begin (12/27): the TD fight loads on the mine's
                // level, with its one wave (RefRefreshMob) against the card placed at the first point.
                Assert.Contains("UI Root/TDCombatWindow/Lbl_Wave = \"1/1\"", dumps[4]);
                Assert.Contains("UI Root/TDCombatWindow/Action/CurWave/Lbl_CurWave = \"第一波\"", dumps[4]);
                // The wave killed, the fight is won and the server gives the mine (12/26).
                Assert.Contains("UI Root/TDWinWindow/Lbl_Reward = \"第一关：守住了，矿洞已占领\"", dumps[5]);
                Assert.Equal(0, player.tdFighting);
                Assert.Equal(new[] { 1 }, minesWon);
                // Back in the city, the mines' window lists the mine, mining its RefTDMine output for its hour.
                Assert.Contains("UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000/Spt_Mining\n", dumps[6]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Lbl_RewardHour = \"1000\"", dumps[6]);
                // The output gathered so far shows beside it (income and leftTotoIncome).
                Assert.Matches("UI Root/TDInfoWindow/Container_State/Lbl_Reward = \"[0-9]+\"", dumps[6]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Lbl_ClearTime = \"00:59:", dumps[6]);
                // Its three points wait for a garrison; the card saved at the first (12/15) stands there.
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point1/Btn_Send\n", dumps[6]);
                Assert.Equal(new[] { player.initCardSid }, held[0].teams[0]);
                // The garrison window tells the card level a garrison takes (RefGeneral TD_MineGarrison_CardLv).
                Assert.Contains("UI Root/TDDefenceWindow/Lbl_Explain = \"1级以上的卡牌可出战\"", dumps[7]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point1/Btn_Mine/Spt_Portrait\n", dumps[8]);
                Assert.DoesNotContain("Point1/Btn_Send", dumps[8]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point2/Btn_CallFriend\n", dumps[8]);

                // Won before, the mine sweeps (RefVIP OpenMine_LimitNum: two mines at VIP 0): Chm1 holds two.
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：1/2\"", swept[1]);
                Assert.Contains(Select + "00/BtnGrid/Btn_Sweep\n", swept[1]);
                Assert.Contains(Select + "Lbl_Now = \"已占领矿洞：[FF0000]2[-]/2\"", swept[2]);
                Assert.Equal(new[] { 1, 1 }, held.Select(m => m.refMineId));
                // The raid: Chm1's mine with its garrison; the fight against it is won.
                Assert.Contains("UI Root/TDMapViewWindow/Lbl_LevelName = \"水晶\"", raid[1]);
                Assert.Contains("UI Root/TDMapViewWindow/Container_Point/Point1/Spt_Portrait\n", raid[1]);
                // Its loot shown (its output 1000 x RefGeneral TD_RobGetRate x its OutputNumber, both in ten-thousandths), paid
                // when the raid is won (12/22): experience dust, the crystal mine's output.
                Assert.Contains("UI Root/TDMapViewWindow/Lbl_Resource = \"50\"", raid[1]);
                Assert.Contains("UI Root/ArenaResultWindow/TD_Win/23000004/Lbl_Num = \"50\"", raid[2]);
                Assert.Contains("UI Root/ArenaResultWindow/TD_Win/23000004/Lbl_Name = \"经验之尘\"", raid[2]);
                Assert.Equal(50, Store.FindPlayerByName("Chm2").expDust);
                // Its search, the day's first, cost the first crystal price of RefGeneral TD_SearchCost.
                Assert.Equal(60 - 10, raided);
                Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameRight = \"Chm1\"", raid[2]);
                Assert.Contains("UI Root/ArenaResultWindow/TD_Win", raid[2]);
                // The raid took Chm2's last TD fight: the map's fight offers one for RefCrystalPrice BuyTdActivityPrice (VIP 0
                // buys one a day, RefVIP TDActivityBuyTimes); bought (12/12), the raid goes on to its team.
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]花费20钻石购买矿洞次数？\\n今日已购买0次[-]\"", tdBought[2]);
                Assert.DoesNotContain("UI Root/TDStealWindow\n", tdBought[2]);
                Assert.Contains("UI Root/TDStealWindow\n", tdBought[3]);
                // The mines' window opened again prices the next search by the day's searches (12/10): TD_SearchCost's second.
                Assert.Contains("UI Root/TDInfoWindow/MineInfo/Btn_Steal/Lbl_Cost = \"20\"", tdBought[1]);
                // The day's second search costs TD_SearchCost's second price (20), the fight bought 20.
                Assert.Equal(raided - 20 - 20, Store.FindPlayerByName("Chm2").crystal);
                Assert.Contains("UI Root/TDMapViewWindow/Btn_Search/Lbl_Cost = \"40\"", refused);
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"钻石不足\"", refused);
                Assert.DoesNotContain(" -> 12/16 ", log);
                // Chm1's defence records list the raid, by Chm2.
                Assert.Matches("UI Root/TDRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Prefab_PlayerGroup/Lbl_Name = \"Chm2\"", records);
                // Its review shows the fight's damage statistics as Chm2's client reported them.
                Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Player/Lbl_Name = \"Chm2\"", review);
                Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Enemy/Lbl_Name = \"Chm1\"", review);
                Assert.Matches("Container_Player/UISv_Dps/Panel/UIGrid/Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9]", review);
                // The raided mine, finished, gives its output less the loot, and is gone.
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/23000004/Lbl_Num = \"950\"", collected);
                Assert.Equal(950, player.expDust);
                Assert.DoesNotContain(held[0], player.tdMines);

                // The gold trial (RefTrial 5): its chest's damage scores RefGeneral TrialScoreDamageFactor (0.1) of it,
                // paid as gold with the star addition, beside the level's prize (RefReward 3: 100 gold).
                const string End = "UI Root/TrailEndWindow/Container_Reward/";
                int damage = int.Parse(trial.Split(End + "Lbl_PointValue = \"")[1].Split('"')[0]);
                int paid = int.Parse(trial.Split(End + "Lbl_ResultValue = \"")[1].Split('"')[0]);
                Assert.True(damage > 0);
                Assert.Contains(End + "Lbl_PointRewardValue = \"" + damage / 10 + "\"", trial);
                Assert.Equal(damage / 10, scored);
                Assert.True(paid >= damage / 10);
                Assert.Equal(money + paid + 100, fought);
                // Its sweep pays the same again and shows it; the day's last fight is used and the damage adds up.
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000000/Lbl_Num = \"" + paid + "\"", sweep);
                Assert.Contains("UI Root/TrialReadyWindow/Lbl_AtkTime = \"今日剩余次数：0\"", sweep);
                Assert.Contains("UI Root/TrialReadyWindow/Reward/Lbl_Number = \"累计伤害：" + 2 * scored + "\"", sweep);
                Assert.Equal(fought + paid + 100, player.money);

                // Chm2's day's searches counted anew, the mines' window, opened again, prices the next at the 10 crystal it holds (12/10).
                // Its steal searches (12/16); or, while the second search's target is still due (TDRaidSeconds), opens that target's
                // map, whose search does (after a search that found a mine and took the 10, the map's next, 20, is refused unsent): one
                // search either way. Chm1's one mine still mining, swept, has no garrison, which a raid could not fight (the client builds
                // it from the garrisoned teams): it is not the mine found (another role's garrisoned mine may be; none, the search is refused).
                lock (Listener.Gate)
                {
                    Store.FindPlayerByName("Chm2").daily[GameServerStub.DailyTDSearches] = 0;
                }
                string searched;
                Logged(b, "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\nclick UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n" +
                    "click UI Root/TDInfoWindow/MineInfo/Btn_Steal\nwait 1\nclick UI Root/TDMapViewWindow/Btn_Search\nwait 1\n", out searched);
                Assert.Empty(held[1].teams);
                Assert.Contains(" -> 12/16 ", searched);
                Assert.Contains(" <- 12/16 ", searched);
                Assert.NotEqual(held[1].mineId, Store.FindPlayerByName("Chm2").tdRaidMine);
            }
        }

        /// <summary>A step of the run, with what the stand-in logged meanwhile (each request it gets, each message it sends).</summary>
        static string Logged(SocialTests.HostRun run, string commands, out string log)
        {
            System.IO.TextWriter console = Console.Out;
            System.IO.StringWriter logged = new System.IO.StringWriter();
            Console.SetOut(System.IO.TextWriter.Synchronized(logged));
            try
            {
                return run.Step(commands);
            }
            finally
            {
                Console.SetOut(console);
                log = logged.ToString();
            }
        }

        /// <summary>The scores by colour (blue, red, purple) the bars' labels show.</summary>
        static int[] Scores(string dump)
        {
            return Enumerable.Range(0, 3).Select(i => int.Parse(Regex.Match(dump, Regex.Escape(Puzzle + "Container_Reward/UIPrg_Progress" + i + "/Lbl_Content = \"") + "(\\d+)").Groups[1].Value)).ToArray();
        }

        /// <summary>Three gems of one colour on the last dump's board, each one of the eight around the one before,
        /// as the paths a finger drags through (a column's gems bottom up; NAME#N, as copies of a gem share its name).</summary>
        static IEnumerable<string> Chain(string output)
        {
            string dump = output.Substring(output.LastIndexOf("> dump"));
            List<string>[] board = Enumerable.Range(0, 5).Select(c => Regex.Matches(dump, "^" + Regex.Escape(Puzzle + "Container_Map/Row" + c + "/") + "(Prefab_Type\\d)$", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).ToList()).ToArray();
            var cells = Enumerable.Range(0, 5).SelectMany(c => Enumerable.Range(0, board[c].Count).Select(r => (c, r))).ToList();
            Func<(int c, int r), (int c, int r), bool> linked = (a, b) => a != b && Math.Abs(a.c - b.c) <= 1 && Math.Abs(a.r - b.r) <= 1 && board[a.c][a.r] == board[b.c][b.r];
            var chain = (from a in cells from b in cells where linked(a, b) from d in cells where d != a && linked(b, d) select new[] { a, b, d }).FirstOrDefault();
            return (chain ?? new (int c, int r)[0]).Select(g => Puzzle + "Container_Map/Row" + g.c + "/" + board[g.c][g.r] + "#" + board[g.c].Take(g.r + 1).Count(n => n == board[g.c][g.r]));
        }

        static int CountGems(string dump)
        {
            return dump.Split('\n').Count(line => line.StartsWith(Puzzle + "Container_Map/Row") && line.EndsWith("/Spt_Icon"));
        }
    }
}
