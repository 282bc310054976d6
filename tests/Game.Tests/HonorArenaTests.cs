using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The honor arena's season walked from its sign-up, with a vote, through the group fights to the final.</summary>
    public class HonorArenaTests
    {
        const string Select = "UI Root/ArenaSelectWindow/UISv_Select/Panel/";
        const string Honor = Select + "Container_HonorArena";
        const string Pvp = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 3\n";
        const string Back = "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n";
        const string Rows = "UI Root/HonorArenaRankWindow/UISv_RankList/Panel/UIGrid/";

        [Fact]
        public void ASignedUpRoleVotesForTheTopEntrantThenMeetsTheOtherRolesInTheGroupAndTheFinal()
        {
            Servers servers = Servers.Start();
            GameServer.Player foe = Store.FindPlayerByName("HonFoe1") ?? Store.AddPlayer(0, servers.settings.serverId, "HonFoe1", servers.settings);
            // A season from now: sign-up for 52 s, group fights for 35 s, then the final.
            servers.settings.honorArenaBegin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            servers.settings.honorArenaSignUpSeconds = 52;
            servers.settings.honorArenaGroupSeconds = 35;
            servers.settings.honorArenaFinalSeconds = 3600;
            string screen = Servers.RunHost(Servers.ToCity("Honor1") + Pvp +
                "click " + Honor + "\nwait 2\ndump\n" +
                "click " + Honor + "/Container_Info/Btn_Rank\nwait 2\n" +
                "click " + Rows + "Item1/Btn_Vote\nwait 2\n" +
                "slide UI Root/HonorVoteWindow/Container_Gold/Slider_Num 0.5\nwait 1\ndump\n" +
                "click UI Root/HonorVoteWindow/Container_Gold/Btn_Vote\nwait 2\ndump\n" +
                "click UI Root/HonorArenaRankWindow/Btn_Out\nwait 24\n" + Back + Pvp +
                "click " + Honor + "\nwait 2\nclick " + Honor + "\nwait 3\ndump\n" +
                Back + "wait 18\n" + Pvp + "click " + Honor + "\nwait 2\nclick " + Honor + "\nwait 3\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player me = Store.FindPlayerByName("Honor1");
            GameServer.Player top = Store.players.Values.Where(p => p.serverId == me.serverId).OrderByDescending(p => p.arenaScore).ThenBy(p => p.id).First();

            // Sign-up: the rank and shop show, no way in yet; the entrants are this server's roles in arena order.
            Assert.Contains(Honor + "/Container_Info/Btn_Rank", dumps[1]);
            Assert.DoesNotContain(Honor + "/Container_Info/Btn_Enter", dumps[1]);
            Assert.Contains("UI Root/HonorVoteWindow/Vote/Prefab_PlayerGroup/Lbl_Name = \"" + top.name + "\"", dumps[2]);
            Assert.Contains("UI Root/HonorVoteWindow/Container_Gold/Hope/Lbl_Vote = \"[FFFFFF]500\"", dumps[2]);

            // The vote takes 500 gold and promises 500 / GloryArena_InvestRatioGold (10); the ranking then shows the backed role.
            Assert.Contains("UI Root/HonorArenaRankWindow/Vote/Prefab_PlayerGroup/Lbl_Name = \"" + top.name + "\"", dumps[3]);
            Assert.Contains("UI Root/HonorArenaRankWindow/Vote/Lbl_Valve = \"预计奖励：50\"", dumps[3]);
            Assert.DoesNotContain("UI Root/HonorVoteWindow", dumps[3]);
            Assert.Equal(top.id, me.honorVoteCid);
            Assert.Equal(9500, me.money);

            // The group fights: the role's rank and fights, the role made before it among its opponents.
            Assert.Contains("UI Root/HonorArenaWindow/Container_PlayerInfo/Lbl_FightTime", dumps[4]);
            Assert.Contains("Prefab_PlayerGroup/Lbl_Name = \"" + foe.name + "\"", dumps[4].Substring(dumps[4].IndexOf("UI Root/HonorArenaWindow")));

            // The final: its window with the other entrants to fight.
            Assert.Contains("UI Root/HonorArenaFinalWindow/UISv_Player/Panel/UIGrid", dumps[5]);
            Assert.Contains("Prefab_PlayerGroup/Lbl_Name = \"" + foe.name + "\"", dumps[5].Substring(dumps[5].IndexOf("UI Root/HonorArenaFinalWindow")));
        }
    }
}
