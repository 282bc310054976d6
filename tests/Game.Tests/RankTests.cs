using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The city's ranking window, driven as a player drives it.</summary>
    public class RankTests
    {
        const string Rank = "UI Root/AllRankWindow/";
        const string Three = Rank + "UISv_Rank/RankSystem_ArenaTopThree/";
        const string Tabs = Rank + "UISv_ActivityList/Panel/UIGrid/Tge_Template(Clone)/UIGrid/";

        [Fact]
        public void RankingsListTheServersPlayersWithThePlayersOwnRank()
        {
            Servers servers = Servers.Start();
            Servers.RunHost(Servers.ToCity("RkFoe1"));
            using (GameLink founder = new GameLink(servers, "RkFounder"))
            {
                founder.Request(c2g.make_C1011_CreateGuild.Make("RkLions", 0), 0x10, 0x11);
            }

            // The arena's week and the ladder's and honor arena's seasons have ended (the honor arena's eleventh has begun:
            // its last, the tenth, is one no test fought in); each last-season tab lists the standings kept as it ended.
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long arenaBegin = servers.settings.arenaSeasonBegin, ladderBegin = servers.settings.ladderSeasonBegin, honorBegin = servers.settings.honorArenaBegin;
            servers.settings.arenaSeasonBegin = now - 7 * 86400 - 60;
            servers.settings.ladderSeasonBegin = now - servers.settings.ladderSeasonDays * 86400L - 60;
            servers.settings.honorArenaBegin = now - 10L * (servers.settings.honorArenaSignUpSeconds + servers.settings.honorArenaGroupSeconds + servers.settings.honorArenaFinalSeconds) - 60;
            string screen = Servers.RunHost(Servers.ToCity("Rank1") +
                "click UI Root/MainWindow/Btn_Rank\nwait 3\ndump\n" +
                "click " + Tabs + "RankSystemType_Arena_Last_Three\nwait 3\n" +
                "click " + Three + "Panel/Top1/Btn_Praise\nwait 2\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick " + Three + "Panel/Top1/Btn_Praise\nwait 2\n" +
                "click " + Tabs + "ArenaPk\nwait 3\ndump\n" +
                "click " + Tabs + "RankSystemType_TeamLevel\nwait 2\ndump\nclick " + Tabs + "RankSystemType_Guild_Donate\nwait 2\ndump\n" +
                "click " + Tabs + "RankSystemType_Guild_Last_Three\nwait 2\ndump\n" +
                "click " + Tabs + "PlayerDefeatedCount\nwait 2\ndump\nclick " + Tabs + "RankSystemType_Honor_Before\nwait 2\ndump\n" +
                "click " + Tabs + "LadderArenaMaxWinCount\nwait 2\ndump\nclick " + Tabs + "TeamPowerTotalRank\nwait 2\ndump\nclick " + Rank + "Btn_Close\nwait 1\nclick UI Root/MainWindow/Btn_Rank\nwait 2\ndump\n" +
                "click " + Tabs + "ArenaPk\nwait 3\n" +
                "click " + Rank + "UISv_Rank/Panel/RankSystem_ArenaNow/Item1\nwait 1\nclick UI Root/ChatInfoWindow/Group_Funcs/Btn_Info\nwait 3\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\nclick UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\n" +
                "click UI Root/ChallengeWindow/UISv_Select/Panel/Container_Search\nwait 2\nclick UI Root/SearchLevelWindow/Btn_Rank\nwait 2\ndump\n");
            servers.settings.arenaSeasonBegin = arenaBegin;
            servers.settings.ladderSeasonBegin = ladderBegin;
            servers.settings.honorArenaBegin = honorBegin;
            string[] dumps = screen.Split(new[] { "> dump" }, System.StringSplitOptions.None);

            GameServer.Player me = Store.FindPlayerByName("Rank1");
            List<GameServer.Player> players = Store.players.Values.Where(p => p.serverId == me.serverId).ToList();
            string levelTop = players.OrderByDescending(p => p.teamLevel).ThenByDescending(p => p.exp).ThenBy(p => p.id).First().name;
            string arenaTop = players.OrderByDescending(p => p.arenaScore).ThenBy(p => p.id).First().name;

            // The team level list opens first: the server's best player heads it, and the player,
            // the newest role at the starting level, stands last.
            Assert.Contains(Rank + "Lbl_RankTitle = \"等级排行\"", dumps[1]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_TeamLevel/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + levelTop + "\"", dumps[1]);
            Assert.Contains(Rank + "Lbl_MyRank = \"排名：" + players.Count + "\"", dumps[1]);
            // The arena tab asks for the arena list, headed by the best arena score.
            Assert.Contains(Rank + "Lbl_RankTitle = \"竞技场排行\"", dumps[3]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_ArenaNow/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + arenaTop + "\"", dumps[3]);
            // A vote for the arena's first (17/17) counts and pays its prize (settings statueVotePrize: RefReward 105,
            // 300 gold); VIP 0's one vote a day (RefVIP StatueVoteMaxCount) is then used, and a second tap gives nothing.
            Assert.Contains(Three + "Panel/Top1/Lbl_Name = \"" + arenaTop + "\"", dumps[2]);
            Assert.Contains(Three + "Panel/Top1/Lbl_Num = \"票数：1\"", dumps[2]);
            Assert.Contains(Three + "Lbl_Remain = \"剩余次数：0/1\"", dumps[2]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"300\"", dumps[2]);
            Assert.Equal(servers.settings.newPlayer["money"] + 300, me.money);
            // The arena's first shows, in the ranking and on its statue, the power the client counts from its team
            // (its team window); each statue shows the power its player's row of the ranking shows.
            string power = Regex.Match(dumps[12], "UI Root/CheckOtherTeamWindow/Upper_BGone/Lbl_Power = \"([1-9][0-9]*)\"").Groups[1].Value;
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_ArenaNow/Item1/Lbl_BattleForce/Lbl_Number = \"" + power + "\"", dumps[3]);
            for (int i = 1; i <= System.Math.Min(3, players.Count); i++)
            {
                string row = Regex.Match(dumps[3], "RankSystem_ArenaNow/Item" + i + "/Lbl_BattleForce/Lbl_Number = \"([1-9][0-9]*)\"").Groups[1].Value;
                Assert.Contains(Three + "Panel/Top" + i + "/Lbl_Dps = \"战力：" + row + "\"", dumps[2]);
            }
            // A tab for each ranking of the city's group (its RefRankSystem row), named by its name's text; the team
            // level tab, tapped again after the arena's, shows its list again (and the arena's after others, its first row
            // tapped above).
            foreach (Dictionary<string, string> row in Tables.Rows("RefRankSystem").Where(r => r["UnlockType"] == "UT_AllRank"))
            {
                Assert.Contains("/Background/Lbl_NewName = \"" + Tables.Row("RefLanguage", "ID", row["Name"])["zhCN"] + "\"", dumps[1]);
            }
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_TeamLevel/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + levelTop + "\"", dumps[4]);
            // The guild donation ranking (10/75) heads with the guild that gave most.
            GameServer.Guild donor = Store.guilds.Values.OrderByDescending(g => g.donate).ThenBy(g => g.sid).First();
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_GuildDonate/Item1/Lbl_GuildName = \"" + donor.name + "\"", dumps[5]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_GuildDonate/Item1/Lbl_Score = \"捐献: " + donor.donate + "\"", dumps[5]);
            // The guilds' top three (17/16, type 2) show the first guild's master first, as the guild ranking orders them.
            GameServer.Guild first = Store.guilds.Values.OrderByDescending(g => g.level).ThenByDescending(g => g.donate).ThenBy(g => g.sid).First();
            Assert.Contains(Rank + "UISv_Rank/RankSystem_GuildTopThree/Panel/Top1/Lbl_Name = \"" + Store.players[first.masterId].name + "\"", dumps[6]);
            // The last season's arena, honor arena and ladder rankings, each headed by its best as the season ended (no
            // fight since: the arena's first; the honor arena's in arena order, its season unfought; the best ladder score).
            string ladderTop = players.OrderByDescending(p => p.ladderScore).ThenBy(p => p.id).First().name;
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_ArenaBefore/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + arenaTop + "\"", dumps[7]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_HonorBefore/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + arenaTop + "\"", dumps[8]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_LadderBefore/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + ladderTop + "\"", dumps[9]);
            // The team level and power tabs show each player's power as the server counts it (the power tab's score, 10/73).
            Assert.Contains(Rank + "Lbl_RankTitle = \"战力排行\"", dumps[10]);
            Dictionary<string, string> powers = Rows(dumps[10], "RankSystem_FightPower", "Lbl_Score");
            foreach (string[] tab in new[] { new[] { dumps[1], "RankSystem_TeamLevel" }, new[] { dumps[10], "RankSystem_FightPower" } })
            {
                Dictionary<string, string> shown = Rows(tab[0], tab[1], "Lbl_FightPower");
                Assert.NotEmpty(shown.Keys.Intersect(powers.Keys));
                foreach (string name in shown.Keys.Intersect(powers.Keys))
                {
                    Assert.Equal(powers[name], shown[name]);
                }
            }
            // Closed and opened again, the window shows its first tab's title and list.
            Assert.Contains(Rank + "Lbl_RankTitle = \"等级排行\"", dumps[11]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_TeamLevel/Item1/Prefab_PlayerGroup/Lbl_Name = \"" + levelTop + "\"", dumps[11]);
            // The maze's rank button opens the maze ranking with its rows, and nothing is thrown.
            Assert.Contains(Rank + "Lbl_RankTitle = \"通缉排行\"", dumps[13]);
            Assert.Contains(Rank + "UISv_Rank/Panel/RankSystem_SearchLevel/Item1/Prefab_PlayerGroup/Lbl_Name", dumps[13]);
            Assert.DoesNotContain("Exception", screen);
        }

        /// <summary> The number in this label of each row of this list, by the row's player's name. </summary>
        static Dictionary<string, string> Rows(string dump, string list, string label)
        {
            Dictionary<string, string> rows = new Dictionary<string, string>();
            foreach (Match row in Regex.Matches(dump, list + "/(Item[0-9]+)/Prefab_PlayerGroup/Lbl_Name = \"([^\"]*)\""))
            {
                rows[row.Groups[2].Value] = Regex.Match(dump, list + "/" + row.Groups[1].Value + "/" + label + " = \"[^0-9\"]*([0-9]+)\"").Groups[1].Value;
            }
            return rows;
        }
    }
}
