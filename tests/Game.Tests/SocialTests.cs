using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The social jobs, run as players run them: two roles who befriend and chat, one role's mail, voice, share and more.</summary>
    public class SocialTests
    {
        const string Friends = "UI Root/FriendsWindow/Content_Friends/";

        /// <summary>
        /// A Host run given its commands a step at a time (in a fresh user folder unless one is given), so that two players can
        /// take turns on one server; Done waits until the Host has carried out the step and returns what it printed.
        /// </summary>
        internal sealed class HostRun : IDisposable
        {
            const string EndOfStep = "> wait 0";
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();
            int sent;
            int done;
            int stepStart;

            public HostRun(string home = null)
            {
                string root = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "Game.sln")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
                }
                string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
                ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(root, "Host", "bin", configuration, "net10.0", "Host.dll") + "\"");
                start.RedirectStandardInput = true;
                start.RedirectStandardOutput = true;
                start.RedirectStandardError = true;
                start.Environment["HOME"] = home ?? Servers.NewHome();
                process = Process.Start(start);
                DataReceivedEventHandler read = (s, e) =>
                {
                    lock (output)
                    {
                        output.AppendLine(e.Data);
                        done += e.Data == EndOfStep ? 1 : 0;
                    }
                };
                process.OutputDataReceived += read;
                process.ErrorDataReceived += read;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            public void Send(string commands)
            {
                lock (output)
                {
                    stepStart = output.Length;
                }
                sent++;
                process.StandardInput.Write(commands + "wait 0\n");
                process.StandardInput.Flush();
            }

            public string Done()
            {
                Stopwatch clock = Stopwatch.StartNew();
                while (true)
                {
                    lock (output)
                    {
                        if (done >= sent)
                        {
                            return output.ToString(stepStart, output.Length - stepStart);
                        }
                        Assert.True(clock.Elapsed.TotalSeconds < 90, "the Host did not end its step:\n" + output);
                    }
                    Thread.Sleep(100);
                }
            }

            public string Step(string commands)
            {
                Send(commands);
                return Done();
            }

            public void Dispose()
            {
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                if (!process.WaitForExit(10000))
                {
                    process.Kill(true);
                }
                process.Dispose();
            }
        }

        /// <summary>The screen of a step's last dump.</summary>
        internal static string Screen(string step)
        {
            return step.Substring(step.LastIndexOf("> dump"));
        }

        [Fact]
        public void TwoRolesBefriendByTypedNameChatAndOneDeletesTheOther()
        {
            Servers.Start();
            using (HostRun a = new HostRun())
            using (HostRun b = new HostRun())
            {
                // Ann puts the starting kit's sword on her card: her team's power rises.
                a.Send(Servers.ToCity("SocAnn") + "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Equip\nwait 2\n" +
                    "click UI Root/EquipWindow/EquipSlots/Tge_Arm\nwait 2\nclick UI Root/EquipDetailWindow/EquipDetial/Equip/Btn_Equip\nwait 2\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Team\nwait 3\ndump\nclick UI Root/CardTeamWindow/Btn_Back\nwait 2\n");
                // Bob starts with another card than Ann's (the second role of the creation window), so that he can hire hers.
                b.Send(Servers.ToCity("SocBob").Replace("click UI Root/CreateRoleWindow/Btn_Begin", "wait 1\nclick UI Root/CreateRoleWindow/Container_RoleToggle/Tge_Role02\nclick UI Root/CreateRoleWindow/Btn_Begin"));
                string annPower = System.Text.RegularExpressions.Regex.Match(a.Done(), "UI Root/CardTeamWindow/Team/Lbl_Power = \"([0-9]+)\"").Groups[1].Value;
                b.Done();
                GameServer.Player ann = Store.FindPlayerByName("SocAnn");
                GameServer.Player bob = Store.FindPlayerByName("SocBob");
                string openFriends = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Friend\nwait 2\n";

                // Ann adds Bob by the name she types.
                string added = a.Step(openFriends + "click " + Friends + "Tge_AddFriends\nwait 1\n" +
                    "type " + Friends + "Content_AddFriends/Input/Ipt_FriendName SocBob\n" +
                    "click " + Friends + "Content_AddFriends/Input/Btn_AddFriend\nwait 1\ndump\n");
                Assert.Contains(Friends + "Content_AddFriends/Input/Ipt_FriendName/Content = \"SocBob\"", added);
                Assert.Contains(ann.id, bob.friendRequests);
                // A name nobody has: the server's refusal shows its text.
                string unknown = a.Step("type " + Friends + "Content_AddFriends/Input/Ipt_FriendName SocNobody\n" +
                    "click " + Friends + "Content_AddFriends/Input/Btn_AddFriend\nwait 1\ndump\n");
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"该玩家不存在\"", Screen(unknown));

                // Bob accepts: Ann stands in his friend list, and her row shows her team.
                string request = Friends + "Content_FriendsRequest/UIElsSv_FriendsRequest/Panel/UIGrid/" + (10000000000L - ann.createTime) + "/";
                string accepted = b.Step(openFriends + "click " + Friends + "Tge_FriendsRequest\nwait 1\ndump\n" +
                    "click " + request + "Btn_Accept\nwait 1\nclick " + Friends + "Tge_FriendsList\nwait 1\ndump\n");
                Assert.Contains(request + "Lbl_Info = \"Lv.1 SocAnn\"", accepted);
                // A friend's row sorts by what can be done with it: a gift to send puts it after one with a gift to take.
                Func<GameServer.Player, long, string> row = (p, key) => Friends + "Content_FriendsList/UIElsSv_FriendsList/Panel/UIGrid/" + (key * 10000000000L - p.createTime) + "/";
                string annRow = row(ann, 3);
                Assert.Contains(annRow + "Lbl_info = \"Lv.1 SocAnn\"", Screen(accepted));
                string team = b.Step("click " + annRow + "Btn_Check\nwait 2\ndump\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\n" +
                    openFriends + "click " + Friends + "Tge_FriendsList\nwait 1\n");
                Assert.Contains("UI Root/CheckOtherTeamWindow/TeamRoleInfo_0/Lbl_Name = \"骑士\"", team);
                // Her team shows with the sword she wears (06/34 equipList): the power her own team window shows.
                Assert.Contains("UI Root/CheckOtherTeamWindow/Upper_BGone/Lbl_Power = \"" + annPower + "\"", team);
                Assert.Contains("UI Root/CheckOtherTeamWindow/Btn_Fight/Lbl_Time = \"今日剩余次数 3\"", team);
                // Bob writes to Ann from her row in his friend list.
                string friendChat = b.Step("click " + annRow + "Btn_Chat\nwait 2\n" +
                    "type UI Root/ChatWindow/Group_Private/Ipt_NewName Hello Ann\nclick UI Root/ChatWindow/Group_Private/Btn_Send\nwait 1\ndump\n");
                Assert.Contains("/Lbl_Content = \"[38210c]Hello Ann[-]\"", Screen(friendChat));

                // Ann, online, finds Bob in her friend list, sends him a gift of energy from his row (taken below), and answers
                // him privately from the chat window.
                const string List = Friends + "Content_FriendsList/";
                int annEnergy = ann.activity, bobEnergy = bob.activity;
                string bobRow = row(bob, 2);
                string annFriends = a.Step("click " + Friends + "Tge_FriendsList\nwait 1\ndump\nclick " + List + "UIElsSv_FriendsList/Panel/UIGrid/*/Btn_Give\nwait 1\n");
                Assert.Contains(row(bob, 3) + "Lbl_info = \"Lv.1 SocBob\"", annFriends);
                string privateChat = a.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Chat\nwait 2\nclick UI Root/ChatWindow/Type/Btn_Private\nwait 1\n" +
                    "click UI Root/ChatWindow/Group_Private/Btn_SellectChatRole\nclick UI Root/ChatWindow/Group_Private/Spt_ChatList/Btn_ChatRole1\n" +
                    "type UI Root/ChatWindow/Group_Private/Ipt_NewName Hi Bob\nclick UI Root/ChatWindow/Group_Private/Btn_Send\nwait 1\ndump\n");
                Assert.Contains("/Lbl_Content = \"[38210c]Hello Ann[-]\"", Screen(privateChat));
                Assert.Contains("/Lbl_Content = \"[38210c]Hi Bob[-]\"", Screen(privateChat));
                Assert.Contains("/Lbl_Content = \"[38210c]Hi Bob[-]\"", Screen(b.Step("dump\n")));

                // Bob's ten free world lines a day (VIP 0's DailyFreeWorldChatCount) used, the eleventh asks to reset them, which
                // costs settings worldChatResetPrice crystal; the line then goes out.
                const string World = "UI Root/ChatWindow/Group_World/";
                string lines = "click UI Root/ChatWindow/Type/Btn_World\nwait 1\n";
                for (int i = 1; i <= 11; i++)
                {
                    lines += (i == 11 ? "wait 1\n" : string.Empty) + "type " + World + "Ipt_NewName Line " + i + "\nclick " + World + "Btn_Send\n";
                }
                int crystal = bob.crystal;
                string[] world = b.Step(lines + "wait 1\ndump\nclick UI Root/SystemPromptWindow/Grid_Btn/1Button_Cancel\nwait 1\nclick " + World + "Btn_Send\nwait 1\ndump\n")
                    .Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]今日免费发言次数已用完，是否重置为10次？[-]\"", world[1]);
                Assert.DoesNotContain("/Lbl_Content = \"[38210c]Line 11[-]\"", world[1]);
                Assert.Contains("/Lbl_Content = \"[38210c]Line 11[-]\"", world[2]);
                Assert.Contains(World + "Btn_Send/Lbl_FreeTime = \"(9)\"", world[2]);
                Assert.Equal(crystal - 10, bob.crystal);

                // Bob takes Ann's gift and gives to all his friends at once; Ann takes all hers: RefFactor
                // DailyFriendSendActivityAmount (2) energy each, counted against VIP 0's DailyReceiveActivityLimit (10).
                string bobGot = b.Step("click UI Root/ChatWindow/Btn_Close\nwait 1\nclick " + Friends + "Tge_FriendsList\nwait 1\ndump\n" +
                    "click " + List + "UIElsSv_FriendsList/Panel/UIGrid/*/Btn_Get\nwait 1\nclick " + List + "Btn_OneKeySend\nwait 1\ndump\n");
                Assert.Contains(row(ann, 2) + "Btn_Get", bobGot.Split(new[] { "> dump" }, StringSplitOptions.None)[1]);
                Assert.Contains(List + "Spt_Enargy/Lbl_Num = \"2/10\"", Screen(bobGot));
                Assert.DoesNotContain("Btn_Get", Screen(bobGot));
                string annGot = a.Step("click UI Root/ChatWindow/Btn_Close\nwait 1\n" + openFriends + "click " + Friends + "Tge_FriendsList\nwait 1\n" +
                    "click " + List + "Btn_ReceiveAll\nwait 1\ndump\n");
                Assert.Contains(List + "Spt_Enargy/Lbl_Num = \"2/10\"", Screen(annGot));
                Assert.Equal(annEnergy + 2, ann.activity);
                Assert.Equal(bobEnergy + 2, bob.activity);

                // Bob hires Ann's leader for the first level (settings friendMercenaryPrice gold): it fights beside his own card,
                // both in the fight's damage list; Ann collects her share (friendMercenaryShare percent) in the city.
                // Meanwhile Ann wins the first level and finds a boss of her own, which opens the city's boss button to her.
                const string Team = "UI Root/CardTeamWindow/";
                int bobGold = bob.money;
                a.Send("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\nclick UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                    "click UI Root/RiskLevelsWindow/UISv_Map/Panel_Normal/Scene_1/Level_101\nwait 2\nclick UI Root/LevelInfoWindow/Btn/Btn_Fight\nwait 12\n" +
                    "click UI Root/OpenChestsWindow/Btn_Confirm\nwait 3\nclick UI Root/BossAppearWindow/Btn_Go\nwait 4\n");
                string[] hire = b.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\nclick UI Root/MainWindow/Btn_GuanQia\nwait 3\n" +
                    "click UI Root/RiskLevelsWindow/UISv_Map/Panel_Normal/Scene_1/Level_101\nwait 2\nclick UI Root/LevelInfoWindow/Btn/Btn_CallFriend\nwait 2\ndump\n" +
                    "click " + Team + "Container_CallFriend/Container_Friend/Friend1\nclick " + Team + "Btn_Fight\nwait 1\ndump\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 14\nclick UI Root/WinWindow/Container_Btn/Btn_Damage\nwait 1\ndump\n")
                    .Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains(Team + "Team/Lbl_Title1 = \"冒险队伍\"", hire[1]);
                Assert.Contains(Team + "Container_CallFriend/Container_Friend/Friend1/Lbl_Name = \"SocAnn\"", hire[1]);
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]使用SocAnn的骑士需花费200金币（50%赠予好友），冷却0[-]\"", hire[2]);
                Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(hire[3], "ElementDamageWindow/UISv_Dps/Panel/UIGrid/Prefab_Damage\\(Clone\\)/UIPrg_AtkValue/Lbl_Content").Count);
                Assert.Equal(bobGold - 200 + 100, bob.money);
                a.Done();
                int annGold = ann.money;
                string[] commission = a.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\nclick UI Root/MainWindow/Btn_ClimbTowerReward\nwait 1\ndump\n" +
                    "click UI Root/MainRewardWindow/Btn_AllReceive\nwait 1\n" + openFriends + "click " + Friends + "Tge_FriendsList\nwait 1\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains("UI Root/MainRewardWindow/Panel/Table/Container_Sweep(Clone)/Lbl_Gold = \"100\"", commission[1]);
                Assert.Equal(annGold + 100, ann.money);
                Assert.Empty(ann.commissions);

                // Bob's win found him a boss: hit once and still standing, he invites his friends to it, and Ann holds it too; his
                // boss window shows the day's evolve stones the server counts (46/01).
                GameServer.Boss boss = bob.bosses.Single();
                boss.attempts = 1;
                bob.daily[(int)DailyRefresh_ValueType.BossEvolveStone] = 30;
                const string Boss = "UI Root/BossLevelWindow/";
                string invited = Screen(b.Step("click UI Root/OpenChestsWindow/Btn_Confirm\nwait 2\nclick UI Root/BossAppearWindow/Btn_Go\nwait 10\n" +
                    "click " + Boss + "Btn_InviteFriends\nwait 1\ndump\n"));
                Assert.Contains(Boss + "Group_EvolveStone/Lbl_Value = \"30/100\"", invited);
                Assert.Contains(Boss + "Spt_InviteFriendDone", invited);
                Assert.DoesNotContain(Boss + "Btn_InviteFriends", invited);
                Assert.Contains(boss, ann.bosses);

                // Ann, told of her friend's boss, finds it in her boss window beside her own and beats it: the stand-in
                // answers her fight's commit, and the boss they share is gone, its prize hers.
                const string Row = Boss + "UISv_MySelf/Panel/UIGrid/b0001200000000290/";
                string[] friendBoss = a.Step("dump\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\nclick UI Root/MainWindow/Btn_Boss\nwait 3\ndump\n" +
                    "click " + Row + "Tge_Select\nclick " + Boss + "Btn_Fight\nwait 3\nclick UI Root/BossLevelInfoWindow/Btn_Fight\nwait 8\ndump\n" +
                    "click UI Root/BossLevelResultWindow/Container_Btn/Btn_Home\nwait 4\n" + openFriends + "click " + Friends + "Tge_FriendsList\nwait 1\n")
                    .Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]好友发现了新的首领[-]\"", friendBoss[1]);
                Assert.Contains(Row + "Spt_Friend", friendBoss[2]);
                Assert.Contains(Row + "Lbl_Name = \"水晶守卫\"", friendBoss[2]);
                // Each row is named by its sort key, zero-padded to one width so the names sort as the numbers do: grade (1),
                // then her own boss (1) before a friend's (2), then hp (290), which weighs least.
                Assert.Contains(Boss + "UISv_MySelf/Panel/UIGrid/b0001100000000290/Lbl_Name = \"水晶守卫\"", friendBoss[2]);
                Assert.Contains("UI Root/BossLevelResultWindow/Lbl_Damage = \"290\"", friendBoss[3]);
                Assert.Equal(0, boss.hp);
                Assert.Same(boss, ann.bossPrizes.Single());

                // Ann deletes Bob: both lists lose the friend.
                string deleted = a.Step("click " + Friends + "Content_FriendsList/Btn_Edit\nclick " + bobRow + "Btn_Delete\nwait 1\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\ndump\n");
                Assert.DoesNotContain(bobRow, Screen(deleted));
                Assert.Empty(ann.friends);
                Assert.Empty(bob.friends);

                // Ann puts Bob on her black list from his world line, takes him off it in the friends window and puts him back by name.
                const string Black = Friends + "Content_BlackList/";
                string blackRow = Black + "UIElsSv_AddBlack/Panel/UIGrid/" + (10000000000L - bob.createTime) + "/";
                // A world line of Bob's, named by its send time: other runs' roles may have world lines too.
                string bobLine = Store.chats.Last(c => c.chatType == 2 && c.senderId == bob.id).sendTime.ToString("D11");
                string[] black = a.Step("click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Chat\nwait 2\nclick UI Root/ChatWindow/Type/Btn_World\nwait 1\nclick " + World + "UISv_Chat/Panel/" + bobLine + "/Prefab_PlayerGroup\nwait 1\n" +
                    "click UI Root/ChatInfoWindow/Group_Funcs/Btn_BlackList\nwait 1\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                    "click UI Root/ChatWindow/Btn_Close\nwait 1\n" + openFriends + "click " + Friends + "Tge_BlackList\nwait 1\ndump\n" +
                    "click " + blackRow + "Btn_Delete\nwait 1\ndump\n" +
                    "type " + Black + "Input/Ipt_FriendName SocBob\nclick " + Black + "Input/Btn_AddBlack\nwait 1\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains(blackRow + "Lbl_Info = \"Lv.1 SocBob\"", black[1]);
                Assert.DoesNotContain(blackRow, black[2]);
                Assert.Contains(blackRow + "Lbl_Info = \"Lv.1 SocBob\"", black[3]);
                Assert.Equal(new[] { bob.id }, ann.blacklist);
            }
        }
    
        [Fact]
        public void OneRoleRecordsVoiceSharesCommentsShowsItsCallFriendCodeAndSwitchesAccount()
        {
            Servers.Start();
            using (HostRun c = new HostRun())
            using (HostRun d = new HostRun())
            {
                c.Step(Servers.ToCity("SocCid"));
                GameServer.Player me = Store.FindPlayerByName("SocCid");
                // Meanwhile a new role is created with SocCid's call-friend code (49/01).
                d.Send(Servers.ToCity("SocDan").Replace("click UI Root/CreateRoleWindow/Btn_Begin", "type UI Root/CreateRoleWindow/Ipt_InputCode " + me.id.ToString("X") + "\nclick UI Root/CreateRoleWindow/Btn_Begin"));

                // A voice message, pressed and released: the voice service answers failed and the chat says so.
                string voice = c.Step("click UI Root/PlayerResourceBarWindow/Container_Main/Btn_Chat\nwait 2\n" +
                    "press UI Root/ChatWindow/Group_World/Btn_RecordVoice\nwait 0.5\nclick UI Root/ChatWindow/Btn_Close\nwait 1\n");
                Assert.Contains("录音发送失败...:voice service not available", voice);

                // The daily share task's share: the platform reports it not shared.
                string share = c.Step("click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Task\nwait 2\n" +
                    "click UI Root/MissionAndAchieveWindow/Container_Daily/UISv_DailyTask/Panel/UIGrid/1_0000000003/Btn_Go\nwait 0.5\n" +
                    "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 1\n");
                Assert.Contains("is_facebookShareDialog:0", share);

                // A comment on the arena's top player, shown under the writer's name.
                const string Top = "UI Root/AllRankWindow/UISv_Rank/RankSystem_ArenaTopThree/Panel/Top1/";
                string[] comment = c.Step("click UI Root/MainWindow/Btn_Rank\nwait 2\n" +
                    "click UI Root/AllRankWindow/UISv_ActivityList/Panel/UIGrid/Tge_Template(Clone)/UIGrid/RankSystemType_Arena_Last_Three\nwait 2\ndump\n" +
                    "click " + Top + "Btn_Comment\nwait 2\nclick UI Root/CommentWindow/Btn_AddComment\nwait 1\ndump\nclick UI Root/ChangeCommentWindow/Btn_Confirm\nwait 1\n" +
                    "type UI Root/ChangeCommentWindow/Spt_EdgeMiddle Well fought\ndump\nclick UI Root/ChangeCommentWindow/Btn_Confirm\nwait 2\ndump\n" +
                    "click UI Root/CommentWindow/Panel/Table/*/Btn_Praise\nwait 1\nclick UI Root/CommentWindow/Btn_Close\nwait 1\nclick " + Top + "Btn_Comment\nwait 2\ndump\n" +
                    "click UI Root/CommentWindow/Btn_Close\nwait 1\nclick UI Root/AllRankWindow/Btn_Close\nwait 1\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                string arenaTop = Store.players.Values.Where(p => p.serverId == me.serverId).OrderByDescending(p => p.arenaScore).ThenBy(p => p.id).First().name;
                Assert.Contains(Top + "Lbl_Name = \"" + arenaTop + "\"", comment[1]);
                // The comment window's title counts down from the input's 50 characters (its prefab): all 50 on its first open, 39 once 11 are typed.
                Assert.Contains("UI Root/ChangeCommentWindow/Container_BG/Lbl_Title = \"还可输入[FFFFFF]50[-]字\"", comment[2]);
                Assert.Contains("UI Root/ChangeCommentWindow/Container_BG/Lbl_Title = \"还可输入[FFFFFF]39[-]字\"", comment[3]);
                Assert.Matches("UI Root/CommentWindow/Panel/Table/[0-9]+/Lbl_Comment = \"Well fought\"", comment[4]);
                Assert.Matches("UI Root/CommentWindow/Panel/Table/[0-9]+/Lbl_Name = \"SocCid\"", comment[4]);
                // Its confirm, tapped before a comment is typed, sent no empty comment.
                Assert.DoesNotMatch("(?m)^UI Root/CommentWindow/Panel/Table/[0-9]+/Lbl_Comment$", comment[4]);
                // Its like (17/20) counts: the comment opened again shows it.
                Assert.Matches("UI Root/CommentWindow/Panel/Table/[0-9]+/Btn_Praise/Lbl_Num = \"1\"", comment[5]);

                // The call-friend code in the activity window, on its tab, with the role that used it; its reward window
                // opens the prize for one called friend (RefEntertainCodePrize UseNum), which is taken once.
                d.Done();
                const string Prizes = "UI Root/CallFriendRewardWindow/UISv_Content/Panel/UIGrid/";
                string[] callFriend = c.Step("click UI Root/MainWindow/Btn_Activity\nwait 2\nclick UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_CallFriend\nwait 1\ndump\nclick UI Root/ActivityCallFriend/Btn_GetReward\nwait 1\ndump\n" +
                    "click " + Prizes + "0_0000000001/Btn_Get\nwait 1\ndump\nclick UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                    "click UI Root/CallFriendRewardWindow/Btn_Close\nwait 1\nclick UI Root/ActivityWindow/Btn_Close\nwait 1\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains("UI Root/ActivityCallFriend/Lbl_Code = \"" + me.id.ToString("X") + "\"", callFriend[1]);
                Assert.Contains("UI Root/ActivityCallFriend/Lbl_CallFriendNum = \"1/10\"", callFriend[1]);
                Assert.Contains(Prizes + "0_0000000001/Lbl_Name = \"召唤一位好友\"", callFriend[2]);
                Assert.Contains(Prizes + "1_0000000002/Lbl_Name", callFriend[2]);
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"1000\"", callFriend[3]);
                Assert.Equal(new[] { 1 }, me.entertainPrizesTaken);

                // The user centre's one entry switches account: back to the login window.
                string[] userHome = c.Step("click UI Root/MainWindow/Btn_User\nwait 1\ndump\n" +
                    "click UI Root/UserHomeWindow/UISv_Button/Panel/UIGrid/0/Btu_Butoon\nwait 4\ndump\n").Split(new[] { "> dump" }, StringSplitOptions.None);
                Assert.Contains("UI Root/UserHomeWindow/UISv_Button/Panel/UIGrid/0/Btu_Butoon/Lbl_Content = \"Switch account\"", userHome[1]);
                Assert.Contains("UI Root/GameLoginWindow/Btn_Login", userHome[2]);
            }
        }
    }
}
