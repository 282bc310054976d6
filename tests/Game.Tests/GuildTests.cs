using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The guild, run as two players run it: a master and a member, from the city to each building of the guild's hall.</summary>
    public class GuildTests
    {
        const string Query = "UI Root/GuildQueryWindow/";
        const string Info = "UI Root/GuildInfoWindow/";
        const string Manage = "UI Root/GuildManageWindow/";
        const string Accept = "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n";
        const string ToGuild = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Guild\nwait 4\n";
        const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";

        /// <summary>The dumps of a step, in order (index 1 is the first dump).</summary>
        static string[] Dumps(string step)
        {
            return step.Split(new[] { "> dump" }, StringSplitOptions.None);
        }

        [Fact]
        public void AMasterFoundsTheGuildTakesAMemberInAndRunsEachBuildingWithTheGuildsData()
        {
            Servers servers = Servers.Start();
            // Three other guilds of the server, so that the finals have their four; their masters have a weaker card than a new role's.
            // The first has a second member (enough to sign up for the final).
            lock (Listener.Gate)
            {
                for (int i = 1; i <= 3; i++)
                {
                    GameServer.Player rival = Store.AddPlayer(Store.AddAccount("guild-rival" + i, "GRival" + i, string.Empty, string.Empty).uid, servers.settings.serverId, "GRival" + i, servers.settings);
                    GameServer.Team team = new GameServer.Team();
                    team.battle.Add(Store.AddCard(rival, 1002).sid);
                    rival.teams[0] = team;
                    GameServer.Guild guild = Store.AddGuild(rival, "Rival" + i, 0);
                    GameServer.Player second = i > 1 ? null : Store.AddPlayer(Store.AddAccount("guild-rival-member", "GRivalM", string.Empty, string.Empty).uid, servers.settings.serverId, "GRivalM", servers.settings);
                    if (second != null)
                    {
                        guild.members[second.id] = 3;
                        second.guildSid = guild.sid;
                    }
                }
            }
            using (SocialTests.HostRun a = new SocialTests.HostRun())
            using (SocialTests.HostRun b = new SocialTests.HostRun())
            {
                // The master founds the guild with the third badge of GuildIconList; its cost in gold is taken.
                a.Send(Servers.ToCity("GMaster") + ToGuild + "click " + Query + "Tge_CreateGuild\nwait 1\n" +
                    "type " + Query + "Container_Create/Ipt_GuildName Lions\n" +
                    "click " + Query + "Container_Create/UISv_SocietyBadge/Panel/UIGrid/Spt_GuldIconTemp(Clone)#3\n" +
                    "click " + Query + "Container_Create/Btn_Create\nwait 2\ndump\n" + Accept);
                // The member puts the starting kit's sword on its card (it goes with the card when hired as a mercenary),
                // then would found a guild under a name another guild has.
                b.Send(Servers.ToCity("GMember") + "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Equip\nwait 2\n" +
                    "click UI Root/EquipWindow/EquipSlots/Tge_Arm\nwait 2\nclick UI Root/EquipDetailWindow/EquipDetial/Equip/Btn_Equip\nwait 2\n" + Back +
                    "click UI Root/MainWindow/Tge_Function\nwait 1\n" + ToGuild + "click " + Query + "Tge_CreateGuild\nwait 1\n" +
                    "type " + Query + "Container_Create/Ipt_GuildName Rival1\nclick " + Query + "Container_Create/Btn_Create\nwait 2\ndump\n" + Accept);
                string created = SocialTests.Screen(a.Done());
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]该公会名称已被使用[-]\"", SocialTests.Screen(b.Done()));
                Assert.Equal(4, created.Split(new[] { "UISv_SocietyBadge/Panel/UIGrid/Spt_GuldIconTemp(Clone)/Spt_Icon" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]公会创建成功[-]\"", created);
                Assert.Contains("Group_Gold/Lbl_Value = \"9500\"", created);
                GameServer.Guild lions = Store.guilds.Values.Single(g => g.name == "Lions");
                Assert.Equal(2, lions.icon);

                // The member finds it by name and asks to join.
                string found = SocialTests.Screen(b.Step(ToGuild + "type " + Query + "Container_Join/Ipt_SearchInput Lions\n" +
                    "click " + Query + "Container_Join/Btn_SearchGuild\nwait 1\nclick " + Query + "Container_Join/2147483646/Btn_ApplyJoin\nwait 1\ndump\n"));
                Assert.Contains(Query + "Container_Join/2147483646/Lbl_MasterName = \"GMaster\"", found);
                GameServer.Player member = Store.FindPlayerByName("GMember");
                Assert.Contains(member.id, lions.requests);

                // In the guild's hall the master's hall building shows the guild; the request is accepted
                // from the manage window, the member made an elder, the guild renamed and its notice set.
                string[] master = Dumps(a.Step(ToGuild + "click GuildStage/BD_04\nwait 2\ndump\n" +
                    "click " + Info + "GuildNotice/Panel/UIGrid/Btn_Manage\nwait 1\nclick " + Manage + "Btn_JoinAudit\nwait 1\ndump\n" +
                    "click UI Root/GuildRequestWindow/UISv_Member/Panel/UIGrid/GuildMemberTemp(Clone)/Btn_Agree\nwait 1\n" +
                    "click UI Root/GuildRequestWindow/Btn_Close\nwait 1\nclick " + Manage + "Btn_ManageMember\nwait 1\n" +
                    "click UI Root/GuildMembersWindow/UISv_Member/Panel/UIGrid/000032147483646\nwait 1\n" +
                    "click UI Root/GuildManageInfoWindow/Grid/Btn_Manage1\nwait 1\ndump\nclick UI Root/GuildMembersWindow/Btn_Close\nwait 1\n" +
                    "click " + Manage + "Btn_ModifyName\nwait 1\ntype UI Root/GuildChangeNameWindow/Ipt_NewName Tigers\n" +
                    "click UI Root/GuildChangeNameWindow/Btn_Sure\nwait 1\n" + Accept +
                    "click " + Manage + "Btn_ModifyNotice\nwait 1\ntype UI Root/GuildChangeDescWindow/Spt_EdgeMiddle Welcome all\n" +
                    "click UI Root/GuildChangeDescWindow/Btn_Confirm\nwait 1\nclick " + Manage + "Btn_Close\nwait 1\ndump\n"));
                Assert.Contains(Info + "GuildInfor/Lbl_GuildName = \"Lions（1级）\"", master[1]);
                Assert.Contains(Info + "UISv_Member/Panel/UIGrid/000012147483646/Lbl_Job = \"会长\"", master[1]);
                Assert.Contains("UI Root/GuildRequestWindow/UISv_Member/Panel/UIGrid/GuildMemberTemp(Clone)/Lbl_Name = \"GMember\"", master[2]);
                Assert.Contains("UI Root/GuildMembersWindow/UISv_Member/Panel/UIGrid/000022147483646/Prefab_PlayerGroup/Lbl_Name = \"GMember\"", master[3]);
                Assert.Contains(Info + "GuildInfor/Lbl_GuildMemNum = \"2/20\"", master[4]);
                Assert.Contains(Info + "GuildInfor/Lbl_GuildName = \"Tigers（1级）\"", master[4]);
                Assert.Contains(Info + "GuildNotice/Lbl_NoticeContain = \"Welcome all\"", master[4]);
                Assert.Contains("GMember加入了公会", master[2] + master[3] + master[4] + string.Join("", lions.logs.Select(l => l.log)));

                // The member garrisons a card as a guild mercenary, worships the master and greets the guild;
                // meanwhile the master donates gold to the dungeon school twice and a rune, and raises the guild a level.
                b.Send(Back + ToGuild + "click GuildStage/BD_04\nwait 2\nclick " + Info + "GuildNotice/Panel/UIGrid/Btn_Friend\nwait 1\n" +
                    "click UI Root/GuildMercenaryWindow/Container_My/Btn_Send\nwait 1\n" +
                    "click UI Root/GuildSelectMercenaryWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 1\n" + Accept + "dump\n" +
                    "click UI Root/GuildMercenaryWindow/Btn_Close\nwait 1\n" +
                    "click " + Info + "UISv_Member/Panel/UIGrid/000012147483646/Btn_Worship\nwait 1\n" +
                    "click UI Root/GuildWorshipWindow/Container_Worship1\nwait 1\ndump\n" + Back + ToGuild +
                    "click UI Root/GuildStageWindow/Btn_Chat\nwait 2\ntype UI Root/ChatWindow/Group_Guild/Ipt_NewName Hello guild\n" +
                    "click UI Root/ChatWindow/Group_Guild/Btn_Send\nwait 1\nclick UI Root/ChatWindow/Btn_Close\nwait 1\n" +
                    "click GuildStage/BD_05\nwait 2\nclick UI Root/ShopStaticWindow/UISv_Item/Panel/0000000011\nwait 1\n" +
                    "click UI Root/SureBuyWindow/Btn_Sure\nwait 1\ndump\n");
                const string Donate = "click UI Root/GuildDonateWindow/Container_Donate/Container_Gold/Btn_Donate\nwait 1\n";
                const string Items = "UI Root/GuildDonateWindow/Container_Item/";
                a.Send(Back + ToGuild + "click GuildStage/BD_01\nwait 2\n" + Donate + "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" + Donate + "dump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick UI Root/GuildDonateWindow/Container_Donate/Container_Item/Btn_Donate\nwait 0.5\n" +
                    "drag " + Items + "UISv_ItemList/Panel/UIGrid/Item1 -400 0\nwait 0.5\ndump\ndrag " + Items + "UISv_ItemList/Panel/UIGrid/Item1 400 0\nwait 0.5\n" +
                    "click " + Items + "UISv_ItemList/Panel/UIGrid/Item1\nwait 0.5\ndump\nclick " + Items + "Btn_Donate\nwait 1\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\n" + Back + ToGuild + "click GuildStage/BD_04\nwait 2\n" +
                    "click " + Info + "GuildNotice/Panel/UIGrid/Btn_Manage\nwait 1\nclick " + Manage + "Btn_GuildUpdate\nwait 1\n" +
                    "click UI Root/GuildUpgradeWindow/Btn_Upgrade\nwait 1\nclick " + Manage + "Btn_Close\nwait 1\ndump\n");
                string[] joined = Dumps(b.Done());
                string[] donated = Dumps(a.Done());
                Assert.Contains("UI Root/GuildMercenaryWindow/Container_My/Lbl_Num = \"[FFFFFF]1[-]/2\"", joined[1]);
                Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Group_Strength/Lbl_Value = \"[00FF00]63[-]/61\"", joined[2]);
                // The member, with no guild contribution, is refused the guild shop's goods with a text; the buy stays open.
                Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"公会贡献不足\"", joined[3]);
                Assert.Contains("UI Root/SureBuyWindow/Btn_Sure", joined[3]);
                Assert.Contains("UI Root/GuildDonateWindow/Container_Donate/Lbl_BufLevel = \"Lv 2\"", donated[1]);
                Assert.Contains("UI Root/GuildDonateWindow/Container_Donate/Container_Gold/Btn_Donate/Lbl_T = \"[FFFFFF]1[-]/3\"", donated[1]);
                // The item list holds the role's runes and equipment (the starting kit's): its five rows, dragged, reach the sixth.
                Assert.Contains(Items + "UISv_ItemList/Panel/UIGrid/Item1/Lbl_Name = \"青铜剑\"", donated[2]);
                donated = donated.Skip(1).ToArray();
                // A rune picked (RefUniformItem
                // ConvertGuildDonate 20 of RefGeneral LimitGainDonate's 500 a day) is donated: taken from the bag, its points the master's.
                Assert.Contains(Items + "UISv_ItemList/Panel/UIGrid/Item1/Lbl_Name = \"攻击符文\"", donated[2]);
                Assert.Contains(Items + "UISv_ItemList/Panel/UIGrid/Item1/Lbl_Num = \"[FF0000]1[-]/1\"", donated[2]);
                Assert.Contains(Items + "Lbl_DonateNum = \"[FFFFFF]20[-]/500\"", donated[2]);
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/24000000/Lbl_Num = \"20\"", donated[3]);
                Assert.Contains(Items + "UISv_ItemList/Panel/UIGrid/Item1/Lbl_Name = \"生命符文\"", donated[3]);
                Assert.DoesNotContain(1851, Store.FindPlayerByName("GMaster").runes.Keys);
                Assert.Contains("Group_Gold/Lbl_Value = \"7500\"", donated[4]);
                Assert.Contains(Info + "Group_Donate/Lbl_Value = \"1020\"", donated[4]);
                Assert.Contains(Info + "GuildInfor/Lbl_GuildName = \"Tigers（2级）\"", donated[4]);
                Assert.Contains(Info + "GuildInfor/Lbl_GuildMemNum = \"2/25\"", donated[4]);

                // The master takes the worship's gold, reads the member's greeting and looks at the member's details.
                string[] social = Dumps(a.Step("click " + Info + "GuildNotice/Panel/UIGrid/Btn_Worship\nwait 1\ndump\n" +
                    "click UI Root/GuildWorshipInfoWindow/Btn_Confirm\nwait 1\nclick UI Root/GuildWorshipInfoWindow/Btn_Return\nwait 1\n" +
                    "click " + Info + "UISv_Member/Panel/UIGrid/000022147483646\nwait 1\ndump\n" + Back + ToGuild +
                    "click UI Root/GuildStageWindow/Btn_Chat\nwait 2\ndump\nclick UI Root/ChatWindow/Btn_Close\nwait 1\n"));
                Assert.Contains("UI Root/GuildWorshipInfoWindow/Lbl_Reward = \"100\"", social[1]);
                Assert.Contains("UI Root/ChatInfoWindow/Group_Info/Prefab_PlayerGroup/Lbl_Name = \"GMember\"", social[2]);
                Assert.Contains("/Lbl_Content = \"[38210c]Hello guild[-]\"", social[3]);
                Assert.Contains("/Prefab_PlayerGroup/Lbl_Name = \"GMember\"", social[3]);

                // The welfare box; the guild gift bought; the war building's finals, of the server's first four guilds (1 against
                // 4, 2 against 3): the plan, the master's guild's semifinal, its ranking, the guild's points
                // and their (empty) fight log.
                int rank;
                string opponent;
                lock (Listener.Gate)
                {
                    System.Collections.Generic.List<GameServer.Guild> ranked = Store.guilds.Values.OrderByDescending(g => g.level).ThenByDescending(g => g.donate).ThenBy(g => g.sid).ToList();
                    rank = ranked.IndexOf(lions);
                    opponent = Store.players[ranked[3 - rank].masterId].name;
                }
                string match = "UI Root/GuildWarFinalPlanWindow/" + (rank == 0 || rank == 3 ? "GuildList14/" : "GuildList23/");
                string[] war = Dumps(a.Step("click UI Root/GuildStageWindow/BD_03/Btn_Get\nwait 1\ndump\nclick UI Root/GetRewardWindow/Btn_OK\nwait 1\n" +
                    "click UI Root/GuildStageWindow/BD_04/Btn_Get\nwait 1\ndump\nclick UI Root/GuildGiftWindow/Btn_Buy\nwait 1\ndump\n" +
                    "click UI Root/GuildGiftWindow/Btn_Close\nwait 1\n" +
                    "click GuildStage/BD_02\nwait 2\ndump\nclick " + match + "Btn_ViewBattlefield\nwait 2\n" +
                    "click UI Root/GuildWarFinalWindow/Info/Btn_Rank\nwait 1\ndump\nclick UI Root/GuildWarFinalRankWindow/Btn_Out\nwait 1\n" +
                    "click UI Root/GuildWarFinalWindow/Info/Btn_Reward\nwait 1\ndump\nclick UI Root/GuildWarFinalRewardWindow/Btn_Single\nwait 0.5\ndump\n" +
                    "click UI Root/GuildWarFinalRewardWindow/Btn_Out\nwait 1\n" +
                    "click UI Root/GuildWarFinalWindow/" + (rank < 2 ? "Container_HoldAttack" : "Container_HoldDefend") + "\nwait 2\ndump\n" +
                    "click UI Root/GuildWarFinalPointWindow/Btn_Record\nwait 1\ndump\n"));
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"1000\"", war[1]);
                Assert.Contains("UI Root/GuildGiftWindow/Lbl_NameTitle = \"公会礼包\"", war[2]);
                Assert.Contains("UI Root/GuildGiftWindow/Btn_Buy/Lbl_NowPrice = \"20\"", war[2]);
                Assert.Contains("UI Root/GuildGiftWindow/Lbl_NameTitle = \"豪华公会礼包\"", war[3]);
                Assert.Equal(100 - 50 - 20, Store.FindPlayerByName("GMaster").crystal);
                Assert.InRange(rank, 0, 3);
                Assert.Contains(match + (rank < 2 ? "Guild1" : "Guild2") + "/Lbl_Name = \"Tigers\"", war[4]);
                Assert.Contains("UI Root/GuildWarFinalPlanWindow/GuildList23/Guild2/Lbl_Name", war[4]);
                Assert.Contains(match + "Btn_ViewBattlefield/Lbl_Open = \"比赛进行中\"", war[4]);
                Assert.Contains("UI Root/GuildWarFinalPlanWindow/GuildListFinal/Btn_ViewBattlefield/Lbl_Open = \"比赛未开始\"", war[4]);
                Assert.Matches("UI Root/GuildWarFinalRankWindow/UISv_RankList/Panel/UIGrid/Player[0-9]+/Prefab_PlayerGroup/Lbl_Name = \"GMember\"", war[5]);
                Assert.Matches("UI Root/GuildWarFinalRankWindow/UISv_RankList/Panel/UIGrid/Player[0-9]+/Prefab_PlayerGroup/Lbl_Name = \"" + opponent + "\"", war[5]);
                // The final's prizes (RefGuildFinalGuildPrize and RefGuildFinalSinglePrize, each band's mail's prize), one tab each.
                Assert.Matches("GuildWarFinalRewardWindow/UISv_RankList/Panel/UIGuildGrid/[^/\n]+/Lbl_Other = \"3ArenaRank~4\"", war[6]);
                Assert.DoesNotContain("GuildWarFinalRewardWindow/UISv_RankList/Panel/UISingleGrid/", war[6]);
                Assert.Matches("GuildWarFinalRewardWindow/UISv_RankList/Panel/UISingleGrid/[^/\n]+/Lbl_Other = \"2ArenaRank~10\"", war[7]);
                Assert.DoesNotContain("GuildWarFinalRewardWindow/UISv_RankList/Panel/UIGuildGrid/", war[7]);
                war = war.Skip(1).ToArray();
                Assert.Contains("UI Root/GuildWarFinalPointWindow/Lbl_Title = \"Tigers\"", war[7]);
                Assert.Matches("UI Root/GuildWarFinalPointWindow/UISv_Player/Panel/UIGrid/Player[0-9]/Prefab_PlayerGroup/Lbl_Name = \"GMember\"", war[7]);
                Assert.Contains("UI Root/GuildWarFinalLogWindow/UISv_RecordList", war[8]);

                // The master fights the other guild's master from its point: the win's points (settings guildFinalWinPoints)
                // are his and his guild's on his point, whose log lists the fight.
                string[] final = Dumps(a.Step("click UI Root/GuildWarFinalLogWindow/Btn_Out\nwait 1\nclick UI Root/GuildWarFinalPointWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/GuildWarFinalWindow/" + (rank < 2 ? "Container_HoldDefend" : "Container_HoldAttack") + "\nwait 2\ndump\n" +
                    "click UI Root/GuildWarFinalEnemyPointWindow/UISv_Player/Panel/UIGrid/Player1/Btn_Challenge\nwait 15\ndump\n" +
                    "click UI Root/ArenaResultWindow/Container_Btn/Btn_Return\nwait 3\n" + ToGuild + "click GuildStage/BD_02\nwait 2\n" +
                    "click " + match + "Btn_ViewBattlefield\nwait 2\nclick UI Root/GuildWarFinalWindow/" + (rank < 2 ? "Container_HoldAttack" : "Container_HoldDefend") + "\nwait 2\ndump\n" +
                    "click UI Root/GuildWarFinalPointWindow/Btn_Record\nwait 1\ndump\n"));
                Assert.Contains("UI Root/GuildWarFinalEnemyPointWindow/UISv_Player/Panel/UIGrid/Player1/Prefab_PlayerGroup/Lbl_Name = \"" + opponent + "\"", final[1]);
                Assert.Contains("UI Root/GuildWarFinalEnemyPointWindow/Container_Info/Lbl_WinTime = \"0/5\"", final[1]);
                Assert.Contains("UI Root/ArenaResultWindow/Container_WarPvp/Lbl_Score = \"10\"", final[2]);
                Assert.Matches("UI Root/GuildWarFinalPointWindow/UISv_Player/Panel/UIGrid/Player[0-9]/Lbl_Score = \"积分:10\"", final[3]);
                Assert.Contains("UI Root/GuildWarFinalPointWindow/Container_PlayerInfo/Lbl_Score = \"10\"", final[3]);
                // The won fight counts to the guild's kill buffs (RefGeneral GuildFinalPVPCount 1;3;5): the first is unlocked,
                // its skill (GuildFinalPVPSkillID) at level 1; the trials' buffs wait for their first kill.
                Assert.Contains("UI Root/GuildWarFinalPointWindow/Container_PlayerInfo/Lbl_HeroKill = \"1/3\"", final[3]);
                Assert.Contains("UI Root/GuildWarFinalPointWindow/Buff/Lbl_PVPUnlock = \"全队攻击 +5%\"", final[3]);
                Assert.Contains("UI Root/GuildWarFinalPointWindow/Container_PlayerInfo/Lbl_MultiKill = \"0/1\"", final[3]);
                Assert.Matches("UI Root/GuildWarFinalLogWindow/UISv_RecordList/Panel/UIGrid/[0-9]+/Container_Defender/Lbl_Name = \"" + opponent + "\"", final[4]);

                // The master replays his fight from the log (0a/5b: the review his client sent with its result), then fights the final's
                // boss level (RefGeneral GuildFinalMultiLevelID) to its result: its monster's kill and score (RefCard CardExp 100) are his
                // in the match, after his fight's 10 points.
                string[] boss = Dumps(a.Step("click UI Root/GuildWarFinalLogWindow/UISv_RecordList/Panel/UIGrid/*/Btn_Playback\nwait 1\ndump\n" +
                    "click UI Root/GuildWarFinalLogWindow/Btn_Out\nwait 1\nclick UI Root/GuildWarFinalPointWindow/Btn_Close\nwait 1\n" +
                    "click UI Root/GuildWarFinalWindow/Container_HoldMulti\nwait 2\ndump\nclick UI Root/GuildWarFinalPVEWindow/Btn_Fight\nwait 3\nclick UI Root/CombatWindow/Btn_Autofight\nwait 12\ndump\n" +
                    "click UI Root/GuildLevelResultWindow/Container_Btn/Btn_NextLevel\nwait 4\n" +
                    "click UI Root/GuildWarFinalPVEWindow/Btn_Close\nwait 1\nclick UI Root/GuildWarFinalWindow/Container_HoldSingle\nwait 2\ndump\n"));
                Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Player/Lbl_Name = \"GMaster\"", boss[1]);
                Assert.Contains("UI Root/ArenaDamageStatisticsWindow/Container_Enemy/Lbl_Name = \"" + opponent + "\"", boss[1]);
                Assert.Contains("UI Root/GuildWarFinalPVEWindow/Lbl_Title = \"决赛首领·众\"", boss[2]);
                // Each of the final's bosses shows its rule (RefLevel Intro): the multi's above, the single's (GuildFinalSingleLevelID).
                Assert.Contains("UI Root/GuildWarFinalPVEWindow/Container_Info/Lbl_Rule = \"与公会成员一同击败决赛首领，每次击杀为本方积分\"", boss[2]);
                Assert.Contains("UI Root/GuildWarFinalPVEWindow/Lbl_Title = \"决赛首领·独\"", boss[4]);
                Assert.Contains("UI Root/GuildWarFinalPVEWindow/Container_Info/Lbl_Rule = \"独自击败决赛首领，每次击杀为本方积分\"", boss[4]);
                Assert.Contains("UI Root/GuildLevelResultWindow/Container_WarTrial/Lbl_KillNum = \"1\"", boss[3]);
                Assert.Contains("UI Root/GuildLevelResultWindow/Container_WarTrial/Lbl_Score = \"110\"", boss[3]);

                // The day after the semifinals the final is on: the master's guild, which won its semifinal on points, meets
                // the other semifinal's winner (its first guild, neither side having scored); the master goes back to the city.
                string[] finals;
                lock (Listener.Gate)
                {
                    GameServerStub.finalFights.ForEach(f => f.day = f.day.AddDays(-1));
                }
                try
                {
                    finals = Dumps(a.Step("click UI Root/GuildWarFinalPVEWindow/Btn_Close\nwait 1\n" + Back + ToGuild + "click GuildStage/BD_02\nwait 2\ndump\n" +
                        Back));
                }
                finally
                {
                    lock (Listener.Gate)
                    {
                        GameServerStub.finalFights.ForEach(f => f.day = f.day.AddDays(1));
                    }
                }
                Assert.Contains("UI Root/GuildWarFinalPlanWindow/GuildListFinal/" + (rank == 0 || rank == 3 ? "Guild1" : "Guild2") + "/Lbl_Name = \"Tigers\"", finals[1]);
                Assert.Contains("UI Root/GuildWarFinalPlanWindow/GuildListFinal/Btn_ViewBattlefield/Lbl_Open = \"比赛进行中\"", finals[1]);

                // The war final's sign-up hours (settings): the guilds of guildFinalMembers (2) members or more sign up (the
                // master's and the first rival's), paired in the eighth finals in ranking order; the master's war building opens
                // their bracket, and on his match's battlefield he chooses the troop he fights with there (his arena team, which
                // the seven-day login's hero joins).
                int seat;
                lock (Listener.Gate)
                {
                    seat = Store.guilds.Values.Where(g => g.members.Count >= 2).OrderByDescending(g => g.level).ThenByDescending(g => g.donate).ThenBy(g => g.sid).ToList().IndexOf(lions);
                }
                string eighth = "UI Root/GuildWarFinalInitialWindow/" + (seat < 2 ? "GuildList14/" : "GuildList23/");
                servers.settings.guildFinalSignUpBegin = (DateTime.Now - DateTime.Today).TotalMinutes - 1;
                servers.settings.guildFinalSignUpMinutes = 60;
                string[] signUp;
                try
                {
                    signUp = Dumps(a.Step("click UI Root/MainWindow/Btn_Activity\nwait 2.5\nclick UI Root/ActivityWindow/UISv_ActivityList/Panel/*eAT_SevenLogin\nwait 0.7\n" +
                        "click UI Root/ActivitySevenLogin/UISv_Login/Panel/UIGrid/a0000000001/Btn_Get\nwait 1\n" + ToGuild + "click GuildStage/BD_02\nwait 2\ndump\n" +
                        "click " + eighth + "Btn_ViewBattlefield\nwait 2\nclick UI Root/GuildWarFinalWindow/" + (seat % 2 == 0 ? "Container_HoldDefend" : "Container_HoldAttack") + "\nwait 2\n" +
                        "click UI Root/GuildWarFinalEnemyPointWindow/Container_Team/Btn_Exange\nwait 2\n" +
                        "click UI Root/CardTeamWindow/UISv_CardList/Panel/UIGrid/Card2\nwait 1\nclick UI Root/CardTeamWindow/Btn_Save\nwait 2\ndump\n"));
                }
                finally
                {
                    servers.settings.guildFinalSignUpMinutes = 0;
                }
                Assert.Contains("UI Root/GuildWarFinalInitialWindow/Lbl_Time = \"八强赛进行中，剩余时间：", signUp[1]);
                Assert.Contains(eighth + (seat % 2 == 0 ? "Guild1" : "Guild2") + "/Lbl_Name = \"Tigers\"", signUp[1]);
                Assert.DoesNotContain("Lbl_Name = \"Rival2\"", signUp[1]);
                Assert.Contains("UI Root/GuildWarFinalEnemyPointWindow/Container_Team/Spt_TeamMember2/OwnCard", signUp[2]);
                Assert.Equal(2, Store.FindPlayerByName("GMaster").teams[(int)TeamType.Arena].battle.Count(sid => sid != 0));

                // The guild dungeon: the master leaves the finals for the guild hall, opens it, takes its first level with the member's mercenary
                // (hired for its price) and fights it to its result. The mercenary, as the master's mercenary
                // window shows it (11/35, as the fight asks for it), wears the member's sword: attack 310 + 50.
                string[] dungeon = Dumps(a.Step("click UI Root/GuildWarFinalEnemyPointWindow/Btn_Close\nwait 1\n" + Back + ToGuild +
                    "click GuildStage/BD_04\nwait 2\nclick " + Info + "GuildNotice/Panel/UIGrid/Btn_Friend\nwait 1\n" +
                    "click UI Root/GuildMercenaryWindow/Tge_All\nwait 1\nclick UI Root/GuildMercenaryWindow/Container_All/UISv_Friend/Panel/UIGrid/Card1\nwait 1\ndump\n" +
                    "click UI Root/CardTipsWindow/Btn_Close\nwait 1\nclick UI Root/GuildMercenaryWindow/Btn_Close\nwait 1\n" +
                    "click GuildStage/BD_00\nwait 2\nclick UI Root/GuildDungeonWindow/UISv_Level/Panel/UIGrid/0001/Btn_Go\nwait 2\n" +
                    "click UI Root/GuildLevelWindow/Btn_Start\nwait 1\nclick UI Root/OpenFunctionWindow/Btn_Sure\nwait 1\n" +
                    "click UI Root/GuildLevelWindow/LevelPoint/Level1\nwait 2\nclick UI Root/GuildLevelPrepareWindow/Tge_CallFriend\nwait 1\n" +
                    "click UI Root/GuildLevelPrepareWindow/UISv_CardList/PanelOther/UIGrid/Card1\nwait 1\ndump\n" +
                    "click UI Root/GuildLevelPrepareWindow/Btn_Fight\nwait 1\n" + Accept + string.Concat(Enumerable.Repeat("wait 0.1\ndump\n", 40)) + "wait 8\ndump\n"));
                Assert.Contains("UI Root/CardTipsWindow/RoleDetail/Lbl_ATK = \"360\"", dungeon[1]);
                Assert.Contains("UI Root/GuildLevelPrepareWindow/RoleList/UISpr_Role_0/OwnCard/Lbl_Level = \"Lv.1\"", dungeon[2]);
                // The fight counts the damage done to the level's monsters (looked at each tenth of a second, as it lasts about one).
                Assert.Contains(dungeon.Skip(3).Take(40), d => System.Text.RegularExpressions.Regex.IsMatch(d, "UI Root/CombatWindow/Lbl_Damage = \"[1-9][0-9]*\""));
                Assert.Contains("UI Root/GuildLevelResultWindow/UIPrg_Progress/Lbl_ThisTime = \"+100.00%\"", dungeon[43]);
                Mercenary hired = lions.mercenaries.Single();
                Assert.Equal(member.id, hired.owner);
                Assert.Equal(1, hired.hired);
                Assert.Equal(hired.price, hired.income);

                // The won level's result goes on to the next level (the level's prepare window) and closes; the guild
                // shop (BD_05) lists its goods (RefGoodsInfo GuildStore) with their next refresh and sells one for guild
                // contribution (the two donations' 1000 and the rune's 20). Then the member garrisons a second card, an archer (RefCard 1002),
                // whose tips show its own name and attack.
                lock (Listener.Gate)
                {
                    lions.mercenaries.Add(new Mercenary { cardSid = Store.AddCard(member, 1002).sid, owner = member.id, price = 100 });
                }
                string[] shop = Dumps(a.Step("click UI Root/GuildLevelResultWindow/Container_Btn/Btn_NextLevel\nwait 5\ndump\n" +
                    Back + ToGuild + "wait 2\nclick GuildStage/BD_05\nwait 2\ndump\n" +
                    "click UI Root/ShopStaticWindow/UISv_Item/Panel/0000000011\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nwait 1\nclick UI Root/ShopStaticWindow/Btn_Refrash\nwait 1\ndump\n" + Accept + "dump\n" +
                    "click UI Root/ShopStaticWindow/Btn_Close\nwait 1\nclick GuildStage/BD_04\nwait 2\n" +
                    "click " + Info + "GuildNotice/Panel/UIGrid/Btn_Friend\nwait 1\nclick UI Root/GuildMercenaryWindow/Tge_All\nwait 1\n" +
                    "click UI Root/GuildMercenaryWindow/Container_All/UISv_Friend/Panel/UIGrid/Card2\nwait 1\ndump\n"));
                Assert.Contains("UI Root/GuildLevelWindow/LevelPoint/Level1/Spt_Done", shop[1]);
                // Its hours closed to fights, RefGeneral GuildDungeonCloseTime to GuildDungeonOpenTime.
                Assert.Contains("UI Root/GuildLevelWindow/Lbl_OpenTime = \"00:00-00:01\"", shop[1]);
                Assert.DoesNotContain("UI Root/GuildLevelResultWindow", shop[1]);
                const string Shop = "UI Root/ShopStaticWindow/";
                Assert.Contains(Shop + "Lbl_CoinValue = \"1020\"", shop[2]);
                Assert.Contains(Shop + "UISv_Item/Panel/0000000010/Lbl_Name = \"体力药水\"", shop[2]);
                Assert.Contains(Shop + "UISv_Item/Panel/0000000011/Spt_Cost/Lbl_Cost = \"300\"", shop[2]);
                Assert.Contains(Shop + "Lbl_RefreshTimeTip = \"下次刷新时间：00:00\"", shop[2]);
                Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/8000011/Lbl_Num = \"1\"", shop[3]);
                Assert.Contains(Shop + "Lbl_CoinValue = \"720\"", shop[3]);
                Assert.Contains(Shop + "UISv_Item/Panel/0000000011/Spt_LockMask", shop[3]);
                // The shop's refresh costs RefCrystalPrice RefreshGuildStorePrice (10) of guild contribution and puts the goods back on sale.
                Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]是否花费10公会贡献刷新商品？[-]\"", shop[4]);
                Assert.DoesNotContain(Shop + "UISv_Item/Panel/0000000011/Spt_LockMask", shop[5]);
                Assert.Contains(Shop + "Lbl_CoinValue = \"710\"", shop[5]);
                Assert.Equal(710, Store.FindPlayerByName("GMaster").guildContribution);
                Assert.Contains("UI Root/CardTipsWindow/Lbl_RoleName = \"弓手\"", shop[6]);
                Assert.Contains("UI Root/CardTipsWindow/RoleDetail/Lbl_ATK = \"72\"", shop[6]);
                Assert.DoesNotContain("冲锋斩", shop[6]);

                // The master holds a mine (as a won defence gives it), its first point garrisoned, and calls his guild for help at
                // the second (12/20): his call stands in the guild chat with the mine's link, and the member who taps it sees the
                // mine (12/19) and garrisons his card at that point (12/15).
                GameServer.Player mineOwner = Store.FindPlayerByName("GMaster");
                TDMine held = new TDMine { mineId = 9001, refMineId = 1, end = DateTime.Now.AddHours(1) };
                lock (Listener.Gate)
                {
                    held.teams[0] = new System.Collections.Generic.List<long> { mineOwner.initCardSid };
                    mineOwner.tdMines.Add(held);
                }
                a.Step("click UI Root/CardTipsWindow/Btn_Close\nwait 1\nclick UI Root/GuildMercenaryWindow/Btn_Close\nwait 1\n" + Back +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Challenge\nwait 2\nclick UI Root/ChallengeWindow/UISv_Select/Panel/Container_TD\nwait 2\n" +
                    "click UI Root/TDInfoWindow/MineInfo/UISv_MyTower/Panel/UIGrid/0000\nwait 1\nclick UI Root/TDInfoWindow/Container_State/Point2/Btn_CallFriend\nwait 1\n" +
                    "click UI Root/SystemTipWindow/Grid_Btn/2Button_Accept\nwait 1\n");
                string line;
                lock (Listener.Gate)
                {
                    line = "UI Root/ChatWindow/Group_Guild/UISv_Chat/Panel/" + Store.chats.Last(c => c.message.StartsWith("dmyx://td/")).sendTime.ToString("D11") + "/Lbl_Content";
                }
                string[] help = Dumps(b.Step("click UI Root/ShopStaticWindow/Btn_Close\nwait 1\nclick UI Root/GuildStageWindow/Btn_Chat\nwait 2\ndump\n" +
                    "click " + line + "\nwait 5\ndump\n" +
                    "click UI Root/TDInfoWindow/Container_State/Point2/Btn_Send\nwait 1\nclick UI Root/TDDefenceWindow/UISv_CardList/Panel/UIGrid/Card1\nwait 0.5\n" +
                    "click UI Root/TDDefenceWindow/Btn_SaveTeam\nwait 1.5\ndump\n"));
                Assert.Contains(line + " = \"[38210c]邀请你协助防守矿区: [064f67][url=", help[1]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point2/Btn_Send\n", help[2]);
                Assert.Contains("UI Root/TDInfoWindow/Container_State/Point2/Btn_Mine/Spt_Portrait", help[3]);
                Assert.Equal(member.id, held.helpers[1]);
            }
        }

        /// <summary>A role of its own guild (10/11), or one that asked to join a guild and was taken in (10/12, 10/21).</summary>
        static GameServer.Guild Found(GameLink master, string name)
        {
            Assert.Equal(core.ProtoEnum.GuildCreateResult.SUCCESS, master.Request<c2g.S_CreateGuild.data>(c2g.make_C1011_CreateGuild.Make(name, 0), 0x10, 0x11).reason);
            return Store.guilds.Values.Single(g => g.name == name);
        }

        static void Join(GameLink master, GameLink member, GameServer.Guild guild)
        {
            Assert.Equal(core.ProtoEnum.GuildJoinResult.SUCCESS, member.Request<c2g.S_RequestJoinGuild.data>(c2g.make_C1012_RequestJoinGuild.Make(guild.sid), 0x10, 0x12).result);
            Assert.Equal(core.ProtoEnum.GuildJoinResult.SUCCESS, master.Request<c2g.S_AcceptRequest.data>(c2g.make_C1021_AcceptRequest.Make(member.player.id, true), 0x10, 0x21).result);
        }

        static bool Job(GameLink by, GameLink member, int job)
        {
            return by.Request<c2g.S_ChgMemberJob.data>(c2g.make_C1022_ChgMemberJob.Make(member.player.id, job), 0x10, 0x22).success;
        }

        [Fact]
        public void JobsFollowTheJobTableAndAnAcceptedPlayersOtherRequestsGo()
        {
            Servers servers = Servers.Start();
            GameLink[] x = new GameLink[5];
            using (GameLink m = new GameLink(servers, "GJobM"))
            using (GameLink o = new GameLink(servers, "GJobO"))
            {
                for (int i = 0; i < x.Length; i++)
                {
                    x[i] = new GameLink(servers, "GJob" + i);
                }
                try
                {
                    GameServer.Guild guild = Found(m, "JobGuild");
                    GameServer.Guild other = Found(o, "JobOther");
                    Assert.Equal(10000 - 500, m.player.money);
                    x[0].Request<c2g.S_RequestJoinGuild.data>(c2g.make_C1012_RequestJoinGuild.Make(other.sid), 0x10, 0x12);
                    for (int i = 0; i < x.Length; i++)
                    {
                        Join(m, x[i], guild);
                    }
                    // Taken in by one guild, the player's request to the other goes; a second answer finds none.
                    Assert.DoesNotContain(x[0].player.id, other.requests);
                    Assert.Equal(core.ProtoEnum.GuildJoinResult.FAILURE_DOCUMENTTAKEN, o.Request<c2g.S_AcceptRequest.data>(c2g.make_C1021_AcceptRequest.Make(x[0].player.id, true), 0x10, 0x21).result);

                    // Three elders at most (JobAmount); only the master gives jobs.
                    Assert.True(Job(m, x[0], 2) && Job(m, x[1], 2) && Job(m, x[2], 2));
                    Assert.False(Job(m, x[3], 2));
                    Assert.False(Job(x[0], x[3], 2));
                    // An elder expels a member but not another elder; a member expels nobody.
                    Assert.False(Job(x[0], x[1], 0));
                    Assert.False(Job(x[4], x[3], 0));
                    Assert.True(Job(x[0], x[3], 0));
                    Assert.Equal(0, x[3].player.guildSid);
                    Assert.False(guild.members.ContainsKey(x[3].player.id));
                    // Handing the guild over: the new master's job, the old master a member.
                    Assert.True(Job(m, x[4], 1));
                    Assert.Equal(x[4].player.id, guild.masterId);
                    Assert.Equal(1, guild.members[x[4].player.id]);
                    Assert.Equal(3, guild.members[m.player.id]);
                    Assert.False(Job(m, x[1], 0));
                }
                finally
                {
                    foreach (GameLink link in x)
                    {
                        link.Dispose();
                    }
                }
            }
        }

        [Fact]
        public void DonationsRaiseBuildingsAndTheGuildWithinTheDaysLimitsAndDungeonFightsOnlyWearMonstersDown()
        {
            Servers servers = Servers.Start();
            using (GameLink m = new GameLink(servers, "GDonM"))
            using (GameLink x = new GameLink(servers, "GDonX"))
            {
                GameServer.Guild guild = Found(m, "DonGuild");
                Join(m, x, guild);
                int pve = (int)GuildBuildingType.Pve;
                Func<c2g.S_GuildBuilding_Donate.data> donate = () => m.Request<c2g.S_GuildBuilding_Donate.data>(
                    c2g.make_C1201_GuildBuilding_Donate.Make(pve, (int)PrizeType.Gold, new System.Collections.Generic.List<core.UniformItem.data>()), 0x12, 0x01);

                // 1000 gold gives 500 points (Gold2DonateRate 2); the school rises at its UpgradeDonate
                // with what is left over; three gold donations a day.
                Assert.Equal(500, donate().donate);
                c2g.S_GuildBuilding_Donate.data second = donate();
                Assert.Equal(102, second.building.refId);
                Assert.Equal(0, second.building.donate);
                Assert.Equal(500, donate().building.donate);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNotActive, donate().result);
                Assert.Equal(10000 - 500 - 3000, m.player.money);
                Assert.Equal(1500, guild.donate);
                Assert.Equal(1500, m.player.guildContribution);

                // The guild rises when its donations reach the level's UpgradeValue, raised by the master only.
                Func<GameLink, core.ProtoEnum.GuildUpgradeResult> upgrade = link => link.Request<c2g.S_GuildLvUp.data>(c2g.make_C4a02_GuildLvUp.Make(), 0x4a, 0x02).result;
                Assert.Equal(core.ProtoEnum.GuildUpgradeResult.GUR_NonLeaderUpgradeAndDestroy, upgrade(x));
                Assert.Equal(core.ProtoEnum.GuildUpgradeResult.GUR_Succ, upgrade(m));
                Assert.Equal(core.ProtoEnum.GuildUpgradeResult.GUR_NonDonate, upgrade(m));
                Assert.Equal(2, guild.level);

                // The member's garrisoned card is hired once, for its price, which its owner earns.
                long card = x.player.cards[0].sid;
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUC, x.Request<c2g.S_GuildMercenaryGarrison.data>(c2g.make_C1131_GuildMercenaryGarrison.Make(card), 0x11, 0x31).result);
                Assert.Equal(core.ProtoEnum.RestartGuildDungeon.RGD_SUCCESS, m.Request<c2g.S_RestartGuildDungeon.data>(c2g.make_C10b0_RestartGuildDungeon.Make(1), 0x10, 0xb0).result);
                Assert.Equal(1500 - 100, guild.donate);
                Func<core.ProtoEnum.GeneralErrorResult> enter = () => m.Request<c2g.S_EnterGuildLevel.data>(c2g.make_C10b1_EnterGuildLevel.Make(101), 0x10, 0xb1).result;
                Func<long, core.ProtoEnum.GeneralErrorResult> begin = sid => m.Request<c2g.S_BeginFightGuildLevel.data>(c2g.make_C10b5_BeginFightGuildLevel.Make(101, sid), 0x10, 0xb5).result;
                Func<int, c2g.S_CommitFightResult.data> commit = hp =>
                {
                    System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> mobs = new System.Collections.Generic.List<core.GuildLevelInfo.mobInfo>();
                    mobs.Add(new core.GuildLevelInfo.mobInfo { refreshId = 10101, curHp = hp });
                    return m.Request<c2g.S_CommitFightResult.data>(c2g.make_C10b6_CommitFightResult.Make(101, 0, new System.Collections.Generic.List<long>(), new System.Collections.Generic.List<core.FightCheck.data>(), mobs), 0x10, 0xb6);
                };
                int gold = m.player.money;
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, enter());
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, begin(card));
                Mercenary hired = guild.mercenaries.Single();
                Assert.Equal(gold - hired.price, m.player.money);
                Assert.Equal(hired.price, hired.income);
                // A fight that reports more health than the monster has heals nothing.
                Assert.Equal(0, commit(int.MaxValue).curProgress);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, enter());
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNoPower, begin(card));
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.SUCCESS, begin(0));
                // Cleared, the level opens the boss (BossProgress) and is not entered again.
                Assert.Equal(10000, commit(0).curProgress);
                Assert.Equal((int)GuildLevelState.GLS_ACTIVE, guild.levels[102].state);
                Assert.Equal(core.ProtoEnum.GeneralErrorResult.kNotActive, enter());
                Assert.Equal(2, m.player.daily[(int)DailyRefresh_ValueType.DRVT_GUILD_DUNGEON_VALUE]);
            }
        }
    }
}
