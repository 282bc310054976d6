using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The championship, from a new role in the city against another role of the server.</summary>
    public class ChampionshipTests
    {
        [Fact]
        public void ASignedUpPlayerWaitsInTheReadyWindowThenFightsHisGroupToTheRoundsResultAndReward()
        {
            // The rival: the latest role of the server with a team (the starting card, as a new role has).
            Servers servers = Servers.Start();
            GameServer.Player rival = Store.AddPlayer(0, servers.settings.serverId, "JbsFoe" + Store.players.Count, servers.settings);
            GameServer.Team team = new GameServer.Team();
            team.battle.Add(Store.AddCard(rival, 1030).sid);
            rival.teams[0] = team;
            string screen = Servers.RunHost(Servers.ToCity("Jbs1") + "dump\n" +
                "click UI Root/MainWindow/Btn_Championship\nwait 2\ndump\n" +
                "click UI Root/ChampionshipWindow/Btn_Signup\nwait 3\ndump\n" +
                "wait 26\ndump\n" +
                "click UI Root/ArenaResultWindow/Container_Btn/Btn_Damage\nwait 1\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = Store.FindPlayerByName("Jbs1");

            // The day's event runs from the server's settings (all day): its button in the city offers the sign-up,
            // whose window shows the first round's prizes (RefReward 20001's gold for the winner) at no cost.
            Assert.Contains("UI Root/MainWindow/Btn_Championship/Lbl_Time = \"可报名\"", dumps[1]);
            Assert.Contains("UI Root/ChampionshipWindow/Btn_Signup/Lbl_Cost = \"0\"", dumps[2]);
            Assert.Contains("UI Root/ChampionshipWindow/Container_Rank1/Reward/Prefab_Reward1/Lbl_Num = \"1000\"", dumps[2]);

            // Signed up, the player waits in the ready window for his group's fight.
            Assert.Contains("UI Root/ChampionshipReadyWindow/Btn_Close", dumps[3]);
            Assert.DoesNotContain("UI Root/ChampionshipWindow", dumps[3]);

            // The fight against the rival ran through the combat code to the result window; the room is over and
            // left, and its reward (the one for taking part, with the winner's for a win) is given.
            Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameLeft = \"Jbs1\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameRight = \"" + rival.name + "\"", dumps[4]);
            Assert.Contains("UI Root/ArenaResultWindow/Championship", dumps[4]);
            Assert.True(player.jbsWinner == player.id || player.jbsWinner == rival.id);
            Assert.Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"500\"", dumps[4]);
            Assert.Equal(player.jbsWinner == player.id, dumps[4].Contains("UI Root/OpenChestsWindow/Reward(Clone)/Lbl_Num = \"1000\""));
            Assert.Equal(0, player.jbsRoom);
            Assert.False(player.jbsReward);
            Assert.Matches("Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9][0-9]*\"", dumps[5]);
            Assert.Matches("Prefab_DamageEnemy\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9][0-9]*\"", dumps[5]);
        }
        [Fact]
        public void FightsHandedOverBeforeTheEventAreFoughtByTheServerThroughTheRoomsRoundsAndItsLogListsThem()
        {
            // Three rivals with a weaker card than a new role's: the latest roles of the server with a team.
            Servers servers = Servers.Start();
            // The run (under a minute) must end on the day its event is set for: within two minutes of midnight it starts on the next day.
            TimeSpan toMidnight = DateTime.Today.AddDays(1) - DateTime.Now;
            if (toMidnight.TotalMinutes < 2)
            {
                System.Threading.Thread.Sleep(toMidnight + TimeSpan.FromSeconds(1));
            }
            string[] rivals = new string[3];
            lock (Listener.Gate)
            {
                for (int i = 0; i < 3; i++)
                {
                    rivals[i] = "JbsRival" + Store.players.Count;
                    GameServer.Player rival = Store.AddPlayer(0, servers.settings.serverId, rivals[i], servers.settings);
                    GameServer.Team team = new GameServer.Team();
                    team.battle.Add(Store.AddCard(rival, 1002).sid);
                    rival.teams[0] = team;
                }
                // Today's event begins 38 seconds from now: it shows, fights can be handed over until it begins. It lasts no
                // time, so that from then on the client holds a day's event that has ended, as after the server's midnight.
                servers.settings.championshipBegin = (DateTime.Now - DateTime.Today).TotalMinutes + 38 / 60.0;
                servers.settings.championshipMinutes = 0;
            }
            string screen;
            try
            {
                screen = Servers.RunHost(Servers.ToCity("JbsAuto") +
                    "click UI Root/MainWindow/Btn_Championship\nwait 2\nclick UI Root/ChampionshipWindow/Btn_Pre\nwait 1\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n" +
                    "click UI Root/ChampionshipWindow/Btn_Close\nwait 14\ndump\n" +
                    "click UI Root/MainWindow/Btn_Championship\nwait 2\ndump\n" +
                    "click UI Root/ChampionshipRewardWindow/Btn_AllReceive\nwait 2\ndump\n");
            }
            finally
            {
                servers.settings.championshipBegin = 0;
                servers.settings.championshipMinutes = 1440;
            }
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = Store.FindPlayerByName("JbsAuto");

            // Before the event the fights are handed over for RefGeneral JinBiaoSaiAutoFight gold.
            Assert.Contains("UI Root/ChampionshipWindow/Lbl_Order", dumps[1]);
            Assert.DoesNotContain("UI Root/ChampionshipWindow/Btn_Pre", dumps[1]);
            Assert.Contains("Group_Gold/Lbl_Value = \"9900\"", dumps[1]);

            // Once it began, the city's button is marked for the reward waiting (15/11) and shows the log of the room the server fought: the role's three rounds, each
            // won against one of the rivals with both teams' strength, and the room's rewards (the winner's and the one for
            // taking part), which are then taken.
            const string Room = "UI Root/ChampionshipRewardWindow/UISv_Record/Panel/UIGrid/00000001/";
            Assert.Contains("UI Root/MainWindow/Btn_Championship/Lbl_Tag", dumps[2]);
            Assert.Contains(Room + "Round_Record/Lbl_Title = \"第1场\"", dumps[3]);
            foreach (string rival in rivals)
            {
                Assert.Matches(Room + "RecordList/0000000[0-2]/Container_Defender/Lbl_Name = \"" + rival + "\"", dumps[3]);
            }
            Assert.Contains(Room + "RecordList/00000001/Container_Attacker/Lbl_Name = \"JbsAuto\"", dumps[3]);
            Assert.Contains(Room + "RecordList/00000002/Container_Attacker/Lbl_Name = \"JbsAuto\"", dumps[3]);
            Assert.Contains("UI Root/ChampionshipRewardWindow/Container_Sweep/Reward/Prefab_Reward1/Lbl_Num = \"1000\"", dumps[3]);
            Assert.Contains("UI Root/ChampionshipRewardWindow/Container_Sweep/Reward/Prefab_Reward3/Lbl_Num = \"500\"", dumps[3]);
            // The event has ended, so the log closes with its end tip after the room's round.
            Assert.Contains("UI Root/ChampionshipRewardWindow/UISv_Record/Panel/UIGrid/00000002\n", dumps[3]);
            Assert.Contains("Group_Gold/Lbl_Value = \"11400\"", dumps[4]);
            Assert.False(player.jbsReward);
            // Past the day's event, the city and the championship's reward window opened then throw nothing (the opening days' show
            // hours, RefGeneral JinBiaoSaiBegin and JinBiaoSaiEnd, are hours of a day).
            Assert.DoesNotContain("Exception", screen);
        }
    }
}
