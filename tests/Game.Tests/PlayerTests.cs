using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's details window: renaming, head icon and frame, notice, help and gift codes.</summary>
    public class PlayerTests
    {
        const string Detail = "UI Root/PlayerDetialWindow/";

        [Fact]
        public void PlayerDetailsChangeNameIconAndFrameShowNoticeAndHelpAndRedeemAGiftCode()
        {
            Servers.Start();

            string screen = Servers.RunHost(Servers.ToCity("Pla1") +
                "click UI Root/PlayerResourceBarWindow/Container_Main/Group_Player\nwait 2\n" +
                "click " + Detail + "Btn_ChangeName\nwait 1\n" +
                "type UI Root/PlayerChangeNameWindow/Ipt_NewName Renamed1\n" +
                "click UI Root/PlayerChangeNameWindow/Btn_Sure\nwait 1\ndump\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 1\n" +
                "type UI Root/PlayerChangeNameWindow/Ipt_NewName Zq123\n" +
                "click UI Root/PlayerChangeNameWindow/Btn_Sure\nwait 2\n" +
                "click " + Detail + "Btn_ChangeHeadPic\nwait 1\n" +
                "click UI Root/PlayerChangeHeadPicWindow/UISv_Head/Panel/UIGrid/Container_Type1/List/2\nwait 1\n" +
                "click " + Detail + "Btn_ChangeHeadFrame\nwait 1\ndump\n" +
                "click UI Root/PlayerChangeHeadFrameWindow/UISv_UnlockHead/Panel/UIGrid/Item2\nwait 1\n" +
                "click " + Detail + "Btn_Notice\nwait 1\ndump\n" +
                "click UI Root/NoticeWindow/Container_Btn/Btn_Sure\nwait 1\n" +
                "click " + Detail + "Btn_HelpSys\nwait 1\n" +
                "click UI Root/HelpSysWindow/UISv_Button/Panel/1/Btn_Temp\nwait 1\ndump\n" +
                "click UI Root/HelpSysWindow/Btn_Out\nwait 1\n" +
                "click " + Detail + "Btn_ExchangeGift\nwait 1\n" +
                "type UI Root/ExchangeCodeWindow/Ipt_Input NOPE\n" +
                "click UI Root/ExchangeCodeWindow/Btn_OK\nwait 1\ndump\n" +
                "type UI Root/ExchangeCodeWindow/Ipt_Input WELCOME\n" +
                "click UI Root/ExchangeCodeWindow/Btn_OK\nwait 2\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = Store.FindPlayerByName("Zq123");

            // Eight letters are refused by the client (RefGeneral RoleNameLength 7); five are taken.
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]名字长度不符合要求[-]\"", dumps[1]);
            Assert.NotNull(player);
            Assert.Contains(Detail + "Prefab_PlayerGroup/Lbl_Name = \"Zq123\"", dumps[2]);
            Assert.Contains("Container_Main/Group_Player/Lbl_Name = \"Zq123\"", dumps[2]);
            // The second system head icon was picked; the frames owned (settings) and the one still locked.
            Assert.Equal(1029, player.iconId);
            Assert.Contains("UISv_UnlockHead/Panel/UIGrid/Item2/Lbl_Name = \"白银头像框\"", dumps[2]);
            Assert.Contains("UISv_LockHead/Panel/UIGrid/Item1/Lbl_Name = \"黄金头像框\"", dumps[2]);
            // The frame picked is kept and its window closes; the notice shows the shipped announcement.
            Assert.Equal(2, player.borderId);
            Assert.DoesNotContain("PlayerChangeHeadFrameWindow", dumps[3]);
            Assert.Contains("UI Root/NoticeWindow/UISv_Content/Panel/00000000/Background1 = \"Welcome, commander\"", dumps[3]);
            Assert.Contains("UI Root/NoticeWindow/UISv_Content/Panel/00000001/Background1 = \"Maintenance\"", dumps[3]);
            // The help window lists RefHelpSystem; a topic opens its text.
            Assert.Contains("UI Root/HelpSysWindow/UISv_Button/Panel/0/Lbl_Title = \"基础\"", dumps[4]);
            Assert.Contains("= \"上阵卡牌参与战斗，升级可提升属性。\"", dumps[4]);
            // A wrong gift code is refused and the window stays; the settings' code gives its prize once.
            Assert.Contains("UI Root/ExchangeCodeWindow/Ipt_Input", dumps[5]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"10000\"", dumps[5]);
            Assert.DoesNotContain("UI Root/ExchangeCodeWindow", dumps[6]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"10500\"", dumps[6]);
            Assert.Equal(3, player.items[10]);
        }
    }
}
