using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The honor arena's season walked from its sign-up, with a like and a vote, through the group fights to the final.</summary>
    public class HonorArenaTests
    {
        const string Select = "UI Root/ArenaSelectWindow/UISv_Select/Panel/";
        const string Honor = Select + "Container_HonorArena";
        const string Pvp = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 3\n";
        const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";
        const string Rows = "UI Root/HonorArenaRankWindow/UISv_RankList/Panel/UIGrid/";
        const string Group = "UI Root/HonorArenaWindow/";
        const string Opponents = Group + "UISv_Player/Panel/UIGrid/";
        const string Accept = "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\n";
        const string Crystal = "Group_Crystal/Lbl_Value = \"";
        // A tap centres the honor arena's card, the next opens it (one does both when it is centred).
        const string ToHonor = Pvp + "click " + Honor + "\nwait 2\nclick " + Honor + "\nwait 3\n";

        static string[] Dumps(string step)
        {
            return step.Split(new[] { "> dump" }, StringSplitOptions.None);
        }

        static int Number(string dump, string pattern)
        {
            return int.Parse(Regex.Match(dump, pattern).Groups[1].Value);
        }

        [Fact]
        public void ASignedUpRoleLikesAndVotesThenFightsBuysAFightAndTakesItsRankPrizeInTheGroupAndMeetsTheFinal()
        {
            Servers servers = Servers.Start();
            GameServer.Player foe;
            lock (Listener.Gate)
            {
                foe = Store.FindPlayerByName("HonFoe1");
                if (foe == null)
                {
                    foe = Store.AddPlayer(0, servers.settings.serverId, "HonFoe1", servers.settings);
                    GameServer.Team team = new GameServer.Team();
                    // A weaker card than a new role's, so that the role wins its fight.
                    team.battle.Add(Store.AddCard(foe, 1002).sid);
                    foe.teams[0] = team;
                }
                // The top entrant's honor (defence) team: a card of the level after its own.
                GameServer.Player first = Store.players.Values.Where(p => p.serverId == servers.settings.serverId).OrderByDescending(p => p.arenaScore).ThenBy(p => p.id).First();
                GameServer.Team honorTeam = new GameServer.Team();
                GameServer.Card honorCard = Store.AddCard(first, 1002);
                honorCard.level = 2;
                honorTeam.battle.Add(honorCard.sid);
                first.teams[(int)global::TeamType.GloryDefense] = honorTeam;
                // A season from now: sign-up for an hour, the group fights for two, then the final; the test moves the
                // season's start to go from one stage to the next.
                servers.settings.honorArenaBegin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                servers.settings.honorArenaSignUpSeconds = 3600;
                servers.settings.honorArenaGroupSeconds = 7200;
                servers.settings.honorArenaFinalSeconds = 3600;
            }
            using (SocialTests.HostRun run = new SocialTests.HostRun())
            {
                string[] signUp = Dumps(run.Step(Servers.ToCity("Honor1") + Pvp +
                    "click " + Honor + "\nwait 2\ndump\n" +
                    "click " + Honor + "/Container_Info/Btn_Rank\nwait 2\n" +
                    "click " + Rows + "Item1/Btn_Praise\nwait 1\ndump\nclick UI Root/GetRewardWindow/Btn_OK\n" +
                    "click " + Rows + "Item1/Btn_Vote\nwait 2\n" +
                    "slide UI Root/HonorVoteWindow/Container_Gold/Slider_Num 0.5\nwait 1\ndump\n" +
                    "click UI Root/HonorVoteWindow/Container_Gold/Btn_Vote\nwait 2\ndump\n" +
                    "click " + Rows + "Item1/Prefab_PlayerGroup\nwait 1\ndump\n" + Back));
                GameServer.Player me = Store.FindPlayerByName("Honor1");
                GameServer.Player top = Store.players.Values.Where(p => p.serverId == me.serverId).OrderByDescending(p => p.arenaScore).ThenBy(p => p.id).First();

                // Sign-up: the rank and shop show, no way in yet; the entrants are this server's roles in arena order.
                Assert.Contains(Honor + "/Container_Info/Btn_Rank", signUp[1]);
                Assert.DoesNotContain(Honor + "/Container_Info/Btn_Enter", signUp[1]);
                Assert.Contains("UI Root/HonorVoteWindow/Vote/Prefab_PlayerGroup/Lbl_Name = \"" + top.name + "\"", signUp[3]);
                Assert.Contains("UI Root/HonorVoteWindow/Vote/Prefab_PlayerGroup/Lbl_Lv = \"" + top.teamLevel + "\"", signUp[3]);
                Assert.Matches("UI Root/HonorVoteWindow/Vote/Lbl_BattleForce = \"战力：[1-9][0-9]*\"", signUp[3]);
                Assert.Contains("UI Root/HonorVoteWindow/Container_Gold/Hope/Lbl_Vote = \"[FFFFFF]500\"", signUp[3]);
                // A like of the top entrant: one of the day's three likes, five crystal, shown as given.
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/5000000/Lbl_Num = \"5\"", signUp[2]);
                Assert.Contains("UI Root/HonorArenaRankWindow/Lbl_PraiseTodayTime = \"今日点赞次数：2\"", signUp[3]);
                Assert.Contains(Crystal + "105\"", signUp[3]);

                // The vote takes 500 gold and promises 500 / GloryArena_InvestRatioGold (10); the ranking then shows the backed role.
                Assert.Contains("UI Root/HonorArenaRankWindow/Vote/Prefab_PlayerGroup/Lbl_Name = \"" + top.name + "\"", signUp[4]);
                Assert.Contains("UI Root/HonorArenaRankWindow/Vote/Lbl_Valve = \"预计奖励：50\"", signUp[4]);
                Assert.DoesNotContain("UI Root/HonorVoteWindow", signUp[4]);
                Assert.Equal(top.id, me.honorVoteCid);
                // A ranked entrant's team is its honor team.
                Assert.Contains("UI Root/CheckOtherTeamWindow/TeamRoleInfo_0/Lbl_Lv = \"等级：2\"", signUp[5]);
                Assert.Equal(9500, me.money);

                lock (Listener.Gate)
                {
                    // The group fights, an hour and more from their end; the role has begun four of the day's five fights.
                    servers.settings.honorArenaBegin = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600;
                    me.daily[GameServerStub.DailyHonorFights] = 4;
                }
                const string Foe = "/Prefab_PlayerGroup/Lbl_Name = \"HonFoe1\"";
                string[] group = Dumps(run.Step(Pvp + "click " + Honor + "\nwait 0.5\ndump\nwait 1.5\ndump\nclick " + Honor + "\nwait 3\ndump\n" +
                    "click " + Group + "Container_PlayerInfo/Btn_Get\nwait 1\ndump\nclick UI Root/GetRewardWindow/Btn_OK\n"));
                string foeRow = Regex.Match(group[3], "UIGrid/(1000[0-9]+)" + Regex.Escape(Foe)).Groups[1].Value;
                string[] fight = Dumps(run.Step("click " + Opponents + foeRow + "/Btn_Challenge\nwait 2\n" +
                    "click UI Root/CardTeamWindow/Enemy/Btn_Fight\nwait 15\ndump\n" +
                    "click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" + ToHonor + "dump\n" +
                    "click " + Group + "Btn_Reset\nwait 1\n" + Accept + "dump\n"));
                foeRow = Regex.Match(fight[2], "UIGrid/(1000[0-9]+)" + Regex.Escape(Foe)).Groups[1].Value;
                string[] bought = Dumps(run.Step("click " + Opponents + foeRow + "/Btn_Challenge\nwait 1\n" + Accept + "dump\n" +
                    "click " + Group + "Btn_Record\nwait 1\ndump\n" +
                    "click UI Root/HonorArenaRecordWindow/UISv_RecordList/Panel/UIGrid/*/Btn_Playback\nwait 1\ndump\nclick UI Root/HonorArenaRecordWindow/Btn_Out\nwait 1\n" + Back));

                // The group fights' card counts down the time to their end.
                string[] times = group.Take(3).Skip(1).Select(d => Regex.Match(d, Honor + "/Container_Info/Lbl_Time = \"(.+)\"").Groups[1].Value).ToArray();
                Assert.Matches("[0-9]{2}:[0-9]{2}:[0-9]{2}$", times[0]);
                Assert.NotEqual(times[0], times[1]);
                // The group fights: the role's rank and fights, the role made before it among its opponents; the rank's prize
                // (the crystal of its RefHonourArenaRankingPrize mail) is taken once today.
                Assert.Contains(Group + "Container_PlayerInfo/Lbl_FightTime = \"剩余次数：[FFFFFF]1[-]/5\"", group[3]);
                int rank = Number(group[3], "Lbl_Ranking = \"当前排名：([0-9]+)\"");
                Assert.Equal((100000 + rank - 1).ToString(), Regex.Match(group[3], "UIGrid/(1000[0-9]+)" + Regex.Escape(Foe)).Groups[1].Value);
                int prize = Number(group[3], "Lbl_RewardNow = \"([0-9]+)\"");
                Assert.True(prize > 0);
                Assert.Contains(Group + "Container_PlayerInfo/Lbl_RewardNow = \"0\"", group[4]);
                Assert.Contains(Crystal + (105 + prize) + "\"", group[4]);
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/5000000/Lbl_Num = \"" + prize + "\"", group[4]);

                // The fight against the better ranked role ran to its result: the win swaps their ranks.
                Assert.Contains("UI Root/ArenaResultWindow/VSInfo/Lbl_NameRight = \"HonFoe1\"", fight[1]);
                Assert.Contains("UI Root/ArenaResultWindow/HonorArena_Win/Lbl_RankBefore = \"" + rank + "\"", fight[1]);
                Assert.Contains("UI Root/ArenaResultWindow/HonorArena_Win/Lbl_RankAfter = \"" + (rank - 1) + "\"", fight[1]);
                Assert.Contains(Group + "Container_PlayerInfo/Lbl_Ranking = \"当前排名：" + (rank - 1) + "\"", fight[2]);
                // Its cooldown is bought off (RefCrystalPrice RefreshGloryArenaFightCD, 10): no fights are left, so the next
                // challenge buys one (BuyGloryArenaFight, 10).
                Assert.Contains(Group + "Btn_Reset", fight[2]);
                Assert.Contains(Group + "Container_PlayerInfo/Lbl_FightTime = \"剩余次数：[FF0000]0[-]/5\"", fight[3]);
                Assert.Contains(Crystal + (95 + prize) + "\"", fight[3]);
                Assert.Contains(Group + "Container_PlayerInfo/Lbl_FightTime = \"剩余次数：[FFFFFF]1[-]/5\"", bought[1]);
                Assert.Contains(Crystal + (85 + prize) + "\"", bought[1]);
                // The role's fight reviews list the fight: the other side and the ranks it won.
                Assert.Matches("UI Root/HonorArenaRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+" + Regex.Escape(Foe), bought[2]);
                Assert.Matches("UI Root/HonorArenaRecordWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Spt_State/Lbl_Grades = \"\\+1\"", bought[2]);
                // Its replay opens the fight's damage statistics, as the role's client reported them.
                Assert.DoesNotContain("UI Root/ArenaDamageStatisticsWindow", bought[2]);
                Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Player/Lbl_Name = \"Honor1\"", bought[3]);
                Assert.Matches("Container_Player/UISv_Dps/Panel/UIGrid/Prefab_DamagePlayer\\(Clone\\)/UIPrg_AtkValue/Lbl_Content = \"[1-9]", bought[3]);

                lock (Listener.Gate)
                {
                    servers.settings.honorArenaBegin = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600 - 7200;
                }
                string final = run.Step(ToHonor + "dump\n");
                // The final: its window with the other entrants to fight.
                Assert.Contains("UI Root/HonorArenaFinalWindow/UISv_Player/Panel/UIGrid", final);
                Assert.Contains(Foe, final.Substring(final.IndexOf("UI Root/HonorArenaFinalWindow")));
            }
        }
    }
}
