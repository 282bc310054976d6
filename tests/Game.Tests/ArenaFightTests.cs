using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The arenas' fights and their results, driven from a new role in the city against other roles of the server.</summary>
    public class ArenaFightTests
    {
        const string Pvp = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 3\n";
        const string Select = "UI Root/ArenaSelectWindow/UISv_Select/Panel/";
        const string Sky = "UI Root/SkyArenaWindow/";
        const string Shop = "UI Root/ShopStaticWindow/";
        // A tap centres the sky arena's card, the next opens it (one does both when it is centred).
        const string SkyArena = "click " + Select + "Container_SkyArena\nwait 2\nclick " + Select + "Container_SkyArena\nwait 2\n";

        /// <summary>Another role of this server with a starting card (1030 unless named) in its team, as a new role has.</summary>
        static GameServer.Player Foe(string name, int card = 1030)
        {
            Servers servers = Servers.Start();
            GameServer.Player foe = Store.FindPlayerByName(name);
            if (foe == null)
            {
                foe = Store.AddPlayer(0, servers.settings.serverId, name, servers.settings);
                GameServer.Team team = new GameServer.Team();
                team.battle.Add(Store.AddCard(foe, card).sid);
                foe.teams[0] = team;
            }
            return foe;
        }

        static string[] Dumps(string screen)
        {
            return screen.Split(new[] { "> dump" }, StringSplitOptions.None);
        }

        [Fact]
        public void AnArenaFightChangesScoreAndRankAndASkyArenaRunIsFoughtGivenUpAndSwept()
        {
            Foe("ArFoe2");
            // The role holds 150 fame for the sky arena's shop.
            Servers servers = Servers.Start();
            int fame = servers.settings.newPlayer["fame"];
            servers.settings.newPlayer["fame"] = 150;
            string screen;
            try
            {
                screen = Servers.RunHost(Servers.ToCity("ArFgt1") +
                    Pvp + "click " + Select + "Container_Arena\nwait 3\n" +
                    "click UI Root/ArenaPrepareWindow/Spt_Opponent1/Btn_Challenge\nwait 15\n" +
                    "click UI Root/ArenaResultWindow/Container_Btn/Btn_Damage\nwait 1\ndump\n" +
                    "click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" +
                    Pvp + "click " + Select + "Container_Arena\nwait 3\n" +
                    "click UI Root/ArenaPrepareWindow/Btn_Viewreward\nwait 1\ndump\n" +
                    "click UI Root/ArenaPrepareWindow/Btn_Reset\nwait 1\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                    "click UI Root/ArenaPrepareWindow/Btn_Record\nwait 1\nclick UI Root/ArenaRecordWindow/UISv_RecordList/Panel/UIGrid/*/Btn_Playback\nwait 1\ndump\n" +
                    "click UI Root/ArenaRecordWindow/Btn_Out\nwait 1\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    Pvp + SkyArena +
                    "click " + Sky + "Btn/Btn_Fight\nwait 2\ndump\n" +
                    "click UI Root/SkyArenaSelectWindow/Spt_Opponent1/Btn_Challenge\nwait 15\ndump\n" +
                    "click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" +
                    Pvp + SkyArena +
                    "click " + Sky + "Btn_GiveUp\nwait 1\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 3\n" +
                    "click " + Sky + "Btn/Btn_Sweep\nwait 3\ndump\n" +
                    "click " + Sky + "Btn_Shop\nwait 2\nclick " + Shop + "UISv_Item/Panel/0000000007\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick " + Shop + "UISv_Item/Panel/0000000008\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 1\ndump\n");
            }
            finally
            {
                servers.settings.newPlayer["fame"] = fame;
            }
            string[] dumps = Dumps(screen);
            GameServer.Player player = Store.FindPlayerByName("ArFgt1");

            // The fight ran through the combat code: each side's card dealt damage, and the result
            // shows the score the server added to the score before the fight (a loss takes none
            // from 0), with the gold of the prize.
            Assert.Matches("Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9][0-9]*\"", dumps[1]);
            Assert.Matches("Prefab_DamageEnemy\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9][0-9]*\"", dumps[1]);
            Assert.Contains("UI Root/ArenaResultWindow/Container_Score/Lbl_Add = \"" + player.arenaScore + "\"", dumps[1]);
            Assert.Contains("UI Root/ArenaResultWindow/Container_Score/Lbl_Now = \"0\"", dumps[1]);
            Assert.Contains("UI Root/ArenaResultWindow/Lbl_Gold = \"" + (player.arenaScore > 0 ? 1000 : 500) + "\"", dumps[1]);
            // Back in the arena: the new score and rank, one fight of the day's five used; the
            // grades' daily prizes list their gold and crystal.
            Assert.Contains("UI Root/ArenaPrepareWindow/Lbl_Integrate/UIPrg_Integrate/Lbl_Content = \"" + player.arenaScore + "\"", dumps[2]);
            Assert.Contains("UI Root/ArenaPrepareWindow/Lbl_FightTime = \"4/5\"", dumps[2]);
            int rank = 1 + Store.players.Values.Count(x => x.serverId == player.serverId && (x.arenaScore > player.arenaScore || (x.arenaScore == player.arenaScore && x.id < player.id)));
            Assert.Contains("UI Root/ArenaPrepareWindow/Lbl_Ranking = \"" + rank + "\"", dumps[2]);
            Assert.Contains("UISv_RankList/Panel/UIGrid/9999999/Lbl_Gold = \"500\"", dumps[2]);
            Assert.Contains("UISv_RankList/Panel/UIGrid/9999990/Lbl_Crystal = \"50\"", dumps[2]);
            // The ranking's prizes (RefArenaRankingPrize, each band's mail's prize): the first place's gold, then a band's places.
            Assert.Contains("UISv_RankList/Panel/UIRankGrid/00000001/Lbl_Gold = \"5000\"", dumps[2]);
            Assert.Contains("UISv_RankList/Panel/UIRankGrid/00000002/Lbl_Rank = \"2ArenaRank~10\"", dumps[2]);

            // After the fight its cooldown (settings arenaFightCD) runs, with its reset's price (RefCrystalPrice
            // RefreshArenaFightCDPrice); reset, it is gone for the 10 crystal and the opponents can be refreshed again.
            Assert.Contains("UI Root/ArenaPrepareWindow/Lbl_Time = \"00:0", dumps[2]);
            Assert.Contains("UI Root/ArenaPrepareWindow/Btn_Reset/Lbl_ResetCost = \"10\"", dumps[2]);
            Assert.DoesNotContain("UI Root/ArenaPrepareWindow/Lbl_Time", dumps[3]);
            Assert.Contains("UI Root/ArenaPrepareWindow/Btn_Refresh\n", dumps[3]);
            Assert.Contains("Group_Crystal/Lbl_Value = \"90\"", dumps[3]);
            // The fight shows in the arena's records, against its defender; its replay opens the fight's damage statistics.
            Assert.Matches("UI Root/ArenaRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Prefab_PlayerGroup/Lbl_Name = \"" + player.arenaRecords[0].sideInfo.name + "\"", dumps[3]);
            Assert.Matches("UI Root/ArenaRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Spt_State/Lbl_Grades = \"" + (player.arenaScore > 0 ? "\\+" + player.arenaScore : "-0") + "\"", dumps[3]);
            Assert.DoesNotContain("UI Root/ArenaDamageStatisticsWindow", dumps[2]);
            Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Player/Lbl_Name = \"ArFgt1\"", dumps[3]);
            Assert.Matches("Container_Player/UISv_Dps/Panel/UIGrid/Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9]", dumps[3]);

            // The sky arena's rivals show their name and team level; the fight ran to its result window and
            // counted in the run. Giving up ends the run with its win count's prize (RefTJArenaGrade: 200 gold
            // and a potion a win more); the day's other run is then swept at that win count.
            const string Rival = "UI Root/SkyArenaSelectWindow/Spt_Opponent1/Prefab_PlayerGroup/";
            string rival = System.Text.RegularExpressions.Regex.Match(dumps[4], Rival + "Lbl_Name = \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains(Rival + "Lbl_Lv = \"" + Store.FindPlayerByName(rival).teamLevel + "\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/Lbl_SkyGold", dumps[5]);
            Assert.Equal(player.tjWinTotal, player.tjBestWin);
            string gold = (200 * (player.tjBestWin + 1)).ToString();
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"" + gold + "\"", dumps[6]);
            Assert.Matches("UI Root/SkyArenaSweepWindow/Panel/Table/[0-9]+/Lbl_Gold = \"" + gold + "\"", dumps[6]);
            Assert.Contains(Sky + "Lbl_FightTime = \"[ff0000]0[-]\"", dumps[6]);

            // The sky arena's shop is the arena shop (RefGoodsInfo ArenaStore) with the player's fame: its first goods
            // is bought for 100 of the 150, the 300 of the second is refused and the buy window stays.
            Assert.Contains(Shop + "UISv_Item/Panel/0000000008/Lbl_Name = \"小宝箱\"", dumps[7]);
            Assert.Contains(Shop + "UISv_Item/Panel/0000000007/Spt_LockMask", dumps[7]);
            Assert.Contains(Shop + "Lbl_CoinValue = \"50\"", dumps[7]);
            // The prices the 50 left can't pay turn red without a shortage tip; the refused buy shows one.
            Assert.DoesNotContain("声望不足", dumps[7]);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(dumps[8], "= \"声望不足\""));
            Assert.Contains("UI Root/SureBuyWindow/Btn_Sure", dumps[8]);
            Assert.Equal(50, player.fame);
        }

        [Fact]
        public void ATeamArenaQualifyingFightOfThreeTeamsIsScoredAndLogged()
        {
            // The second rival, of a won fight's score, fields the weakest card in each ladder team, so the fight is won
            // in two rounds. The first, nearest in score, the latest role of the server, is new with the weakest card: it
            // never opened the ladder, so its ladder teams are its card and two empty teams.
            GameServer.Player foe = Foe("ArFoe3");
            foe.ladderScore = 20;
            Foe("ArFoe5", 1002);
            foe.ladderTeams = new System.Collections.Generic.List<GameServer.Team>();
            for (int i = 0; i < 3; i++)
            {
                GameServer.Team team = new GameServer.Team();
                team.battle.Add(Store.AddCard(foe, 1002).sid);
                foe.ladderTeams.Add(team);
            }
            const string Ladder = "click " + Select + "Container_LadderArena\nwait 2\nclick " + Select + "Container_LadderArena\nwait 3\n";
            const string Row = "click UI Root/TeamArenaTeamWindow/UISv_CardList/Panel/UIGrid/Card";
            const string Rule = "UI Root/TeamArenaRewardRuleWindow/";
            const string Pick = "click UI Root/TeamArenaChooseWindow/Card1\nwait 1\nclick UI Root/SelectedItemTipWindow/Grid_Btn/2Button_Accept\nwait 1\n";
            const string Search = "click UI Root/TeamArenaWindow/Btn_Open\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 6\ndump\nclick UI Root/TeamArenaRivalWindow/Btn_EnterFight\n";
            const string Back = "dump\nclick UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" + Pvp + Ladder;
            string screen = Servers.RunHost(Servers.ToCity("LdFgt1") +
                Pvp + Ladder + "dump\n" + Pick + Pick + "dump\n" +
                "click UI Root/TeamArenaWindow/Btn_Change\nwait 2\n" +
                Row + "1\nwait 1\n" + Row + "3\nwait 1\n" + Row + "1\nwait 1\n" +
                "click UI Root/TeamArenaTeamWindow/Btn_Right\nwait 1\n" + Row + "3\nwait 1\n" +
                "click UI Root/TeamArenaTeamWindow/Btn_EnterFight\nwait 2\n" +
                Search + "wait 20\n" + Back + Search + "wait 26\n" + Back + "click UI Root/TeamArenaWindow/Btn_Log\nwait 2\ndump\n" +
                "click UI Root/TeamArenaLogWindow/UISv_RecordList/Panel/UIGrid/*/Single_Record2/Container_Fight/Btn_Playback\nwait 1\ndump\n" +
                "click UI Root/TeamArenaWindow/Btn_Rank\nwait 2\ndump\n" +
                "click UI Root/TeamArenaRankWindow/UISv_RankList/Panel/UIGrid/Item2\nwait 1\nclick UI Root/TeamArenaDetailsWindow/Btn_Blacklist\nwait 1\n" +
                "click UI Root/TeamArenaWindow/Btn_Reward\nwait 1\ndump\nclick " + Rule + "Btn_Daily\nwait 0.5\ndump\nclick " + Rule + "Btn_Out\nwait 0.5\n" +
                "click UI Root/TeamArenaWindow/Btn_Shop\nwait 2\ndump\n");
            string[] dumps = Dumps(screen);
            GameServer.Player player = Store.FindPlayerByName("LdFgt1");

            // The picker opens with the week's three offered cards, none picked of the two (RefGeneral LadderArenaFreeCount);
            // one picked, it offers the other two alone; two picked, it closes and the server keeps them.
            Assert.Contains("UI Root/TeamArenaChooseWindow/Spt_Bg/Lbl_Tips = \"0/2\"", dumps[1]);
            Assert.Matches("UI Root/TeamArenaChooseWindow/Card3/Lbl_Name = \"[^\"]+\"", dumps[1]);
            Assert.Contains("UI Root/TeamArenaChooseWindow/Spt_Bg/Lbl_Tips = \"1/2\"", dumps[2]);
            Assert.DoesNotContain("UI Root/TeamArenaChooseWindow/Card3", dumps[2]);
            Assert.DoesNotContain("UI Root/TeamArenaChooseWindow", dumps[3]);
            Assert.Equal(2, player.ladderFreePicks.Count);
            // The window opens on the qualifying mode; a team holds one card each (the role's and the
            // week's free cards), so the teams are not full, which the player accepts.
            Assert.Contains("UI Root/TeamArenaWindow/Btn_Open", dumps[2]);
            // The team window lists the week's free cards (first) and the role's card: the first free card,
            // team 2's, taken out of it, the role's card out of team 1, the free card picked into team 1 and
            // the role's card into team 2 are saved; the server keeps them and the arena reopened shows them.
            Assert.True(player.ladderTeams[0].battle[0] < 0);
            Assert.Equal(player.cards[0].sid, player.ladderTeams[1].battle[0]);
            const string Power = "UI Root/TeamArenaWindow/Prafab_Temp{0}/Lbl_Power = \"{1}\"";
            Func<int, string> power = team => System.Text.RegularExpressions.Regex.Match(dumps[2], string.Format(Power, team, "([0-9]+)")).Groups[1].Value;
            Assert.Contains(string.Format(Power, 1, power(2)), dumps[5]);
            Assert.Contains(string.Format(Power, 2, power(1)), dumps[5]);
            // The rival window shows the first rival, then the second with its team level.
            Assert.Contains("UI Root/TeamArenaRivalWindow/Prefab_PlayerGroup/Lbl_Name = \"ArFoe5\"", dumps[3]);
            Assert.Contains("UI Root/TeamArenaRivalWindow/Prefab_PlayerGroup/Lbl_Name = \"ArFoe3\"", dumps[5]);
            Assert.Contains("UI Root/TeamArenaRivalWindow/Prefab_PlayerGroup/Lbl_Lv = \"" + foe.teamLevel + "\"", dumps[5]);
            // The first rival has no team for the second round, a bye that ends the fight on the first, won; two rounds
            // won decide the second. The server scores each and the result window shows the score and grade progress it
            // sent (a won fight: 20, and 5000 of a grade's 10000).
            Assert.Equal(2, player.ladderFights);
            Assert.Equal(2, player.ladderWins);
            Assert.Contains("UI Root/ArenaResultWindow/TeamArena/Lbl_Integral = \"20\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/TeamArena/Container_Grade/Lbl_Progress = \"50.00 %\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/TeamArena/Lbl_WinRate = \"100 %\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/TeamArena/Lbl_Integral = \"" + player.ladderScore + "\"", dumps[6]);
            // The log lists the fights against the rivals, the first's second round a bye.
            Assert.Matches("UI Root/TeamArenaLogWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Round_Record/Lbl_Rival = \"ArFoe3\"", dumps[7]);
            string first = System.Text.RegularExpressions.Regex.Match(dumps[7], "UIGrid/([0-9]+)/Round_Record/Lbl_Rival = \"ArFoe5\"").Groups[1].Value;
            Assert.Contains("UIGrid/" + first + "/Single_Record2/Lbl_Off", dumps[7]);
            // The second fight's second round replays to its damage statistics (the review its commit carried).
            Assert.DoesNotContain("UI Root/ArenaDamageStatisticsWindow", dumps[7]);
            Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Player/Lbl_Name = \"LdFgt1\"", dumps[8]);
            Assert.Matches("Container_Player/UISv_Dps/Panel/UIGrid/Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9]", dumps[8]);
            // The ranking (0b/c0) lists the server's roles in rows of the list, the winner with its score.
            const string Rank = "UI Root/TeamArenaRankWindow/UISv_RankList/Panel/UIGrid/Item[0-9]/";
            Assert.Matches(Rank + "Prefab_PlayerGroup/Lbl_Name = \"LdFgt1\"", dumps[9]);
            Assert.Matches(Rank + "Lbl_Record/Lbl_Number = \"" + player.ladderScore + "\"", dumps[9]);
            Assert.Matches(Rank + "Prefab_PlayerGroup/Lbl_Name = \"(?!LdFgt1\")[^\"]+\"", dumps[9]);
            // A player of the ranking, the second row (the winner heads it), put on the black list from its details.
            string second = System.Text.RegularExpressions.Regex.Match(dumps[9], "UIGrid/Item2/Prefab_PlayerGroup/Lbl_Name = \"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(new[] { Store.FindPlayerByName(second).id }, player.blacklist);
            // The prize window opens on the season's prizes (RefLadderSeasonPrize), its daily tab lists each grade's (RefLadderGrade
            // DailyReward: grade N's mail gives N x 1000 gold), each tab alone.
            Assert.Contains(Rule + "UISv_RankList/Panel/UIRankGrid/00000002/Lbl_Rank = \"赛季前十名\"", dumps[10]);
            Assert.DoesNotContain(Rule + "UISv_RankList/Panel/UIGrid", dumps[10]);
            for (int grade = 1; grade <= 4; grade++)
            {
                Assert.Contains(Rule + "UISv_RankList/Panel/UIGrid/" + (int.MaxValue - grade) + "/UIGrid/Container_Item0/Lbl_Num = \"" + grade * 1000 + "\"", dumps[11]);
            }
            Assert.DoesNotContain(Rule + "UISv_RankList/Panel/UIRankGrid", dumps[11]);
            // The window's shop is the ladder shop (RefGoodsInfo StoreType_GloryArena), as the arena select window's.
            Assert.Contains(Shop + "UISv_Item/Panel/0000000009/Lbl_Name = \"小宝箱\"", dumps[12]);
        }

        [Fact]
        public void TheSkyArenaFightsCountdownShowsTheTimeLeftAndTurnsRedUnderTenSeconds()
        {
            TableTests.LoadShippedTables();
            // The combat window's sky arena header (Lbl_VS): the names, powers and countdown labels.
            UnityEngine.GameObject vs = new UnityEngine.GameObject("Lbl_VS");
            foreach (string name in new[] { "Lbl_ChallengerName", "Lbl_LeiZhuName", "Lbl_ChallengerPower", "Lbl_LeiZhuPower", "Lbl_Time" })
            {
                UnityEngine.GameObject label = new UnityEngine.GameObject(name);
                label.transform.SetParent(vs.transform, false);
                label.AddComponent<UILabelEx>();
            }
            UILabelEx time = vs.transform.Find("Lbl_Time").GetComponent<UILabelEx>();
            TweenAlpha blink = time.gameObject.AddComponent<TweenAlpha>();
            ArenaCombatMgr arena = Singleton<ArenaCombatMgr>.Instance;
            CardTeamData defenders = arena.defenderTeam;
            arena.defenderTeam = new CardTeamData();
            System.Collections.Generic.List<CardInfo> none = new System.Collections.Generic.List<CardInfo>();
            Singleton<DungeonMgr>.Instance.CurDungeon = new ManualArenaDungeon(none, none, null, none, none, null);
            ManualArenaPorxy header = new ManualArenaPorxy(vs);
            try
            {
                // The fight's clock (ChangeBattleTime, each second) counts the label down; under 10 seconds it is red and blinks.
                header.Show(true);
                Send.SendMsg(SendType.ChangeBattleTime, 42);
                Assert.Equal("00:00:42", time.text);
                Assert.Equal(UnityEngine.Color.white, time.color);
                Send.SendMsg(SendType.ChangeBattleTime, 9);
                Assert.Equal("00:00:09", time.text);
                Assert.Equal(UnityEngine.Color.red, time.color);
                Assert.True(blink.enabled);
            }
            finally
            {
                header.Show(false);
                arena.defenderTeam = defenders;
                Singleton<DungeonMgr>.Instance.CurDungeon = null;
                UnityEngine.Object.DestroyImmediate(vs);
            }
        }

        [Fact]
        public void AnArenaScoreTakesTheFirstGradeWhoseMaxScoreHoldsItAndTheNextGradeStartsOneAbove()
        {
            UnityEngine.HostLoop.ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            System.Collections.IEnumerator init = PluginSingleton<RefDataMgr>.Instance.Init();
            while (init.MoveNext())
            {
            }
            // RefArenaScoreGrade: grade 1 up to 999, each next grade 200 more, grade 10 beyond 2599.
            Assert.Equal(1, ArenaMgr.GetArenaGrade(0));
            Assert.Equal(1, ArenaMgr.GetArenaGrade(999));
            Assert.Equal(2, ArenaMgr.GetArenaGrade(1000));
            Assert.Equal(9, ArenaMgr.GetArenaGrade(2599));
            Assert.Equal(10, ArenaMgr.GetArenaGrade(2600));
            Assert.Equal(1000, ArenaMgr.GetArenaUpgradeScore(1));
            // The grade's daily prize is its mail's RefReward row.
            Assert.Equal(500, RefReward.GetValue(RefMail.GetRef(RefArenaScoreGrade.GetRef(1).MailID).PrizeID, PrizeType.Silver));
        }
    }
}
