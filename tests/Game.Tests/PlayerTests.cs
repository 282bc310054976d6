using System;
using System.Net.Sockets;
using CrystalNetClient;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A bare connection to the game server stand-in, for its rules: a role made in an account the test
    /// adds to the store, requests built by the client's own builders, replies read by their id.
    /// </summary>
    sealed class GameLink : IDisposable
    {
        readonly TcpClient tcp;
        readonly NetworkStream stream;
        public readonly GameServer.Player player;

        public GameLink(Servers servers, string name)
        {
            Account account;
            lock (Listener.Gate)
            {
                account = Store.AddAccount("link-" + name, name, string.Empty, string.Empty);
                account.sessionCode = "link";
            }
            tcp = new TcpClient(servers.settings.host, servers.settings.gamePort);
            stream = tcp.GetStream();
            stream.ReadTimeout = 10000;
            Request(c2g.make_C0200_EnterGame.Make(name, account.uid, "link", "", "", "", "", "", servers.settings.serverId), 0x02, 0x00);
            Request(c2g.make_C0202_CreateNickName.Make(name, 1030), 0x02, 0x01);
            player = Store.FindPlayerByName(name);
        }

        /// <summary>Sends the request and reads frames up to the first with the given id.</summary>
        public NetworkPacket Request(NetworkPacket request, int main, int sub)
        {
            byte[] frame = request.ToFrame();
            stream.Write(frame, 0, frame.Length);
            return Next(main, sub);
        }

        public T Request<T>(NetworkPacket request, int main, int sub)
        {
            return Request(request, main, sub).GetPacketData<T>();
        }

        public NetworkPacket Next(int main, int sub)
        {
            while (true)
            {
                NetworkPacket packet = NetworkPacket.ReadFrame(stream);
                Assert.NotNull(packet);
                if (packet.mainType == main && packet.subType == sub)
                {
                    return packet;
                }
            }
        }

        public void Dispose()
        {
            tcp.Close();
        }
    }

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
                "click UI Root/ExchangeCodeWindow/CloseOnBlur(Clone)\nwait 1\ndump\nclick " + Detail + "Btn_ExchangeGift\nwait 1\n" +
                "type UI Root/ExchangeCodeWindow/Ipt_Input WELCOME\n" +
                "click UI Root/ExchangeCodeWindow/Btn_OK\nwait 2\ndump\n" +
                "click " + Detail + "Btn_ChangeName\nwait 1\ntype UI Root/PlayerChangeNameWindow/Ipt_NewName Zq124\n" +
                "click UI Root/PlayerChangeNameWindow/Btn_Sure\nwait 1\nclick UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\n" +
                "click " + Detail + "Btn_ChangeName\nwait 1\ntype UI Root/PlayerChangeNameWindow/Ipt_NewName Zq125\n" +
                "click UI Root/PlayerChangeNameWindow/Btn_Sure\nwait 1\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            GameServer.Player player = Store.FindPlayerByName("Zq124");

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
            // A wrong gift code is refused and the window stays, until a tap beside it; the settings' code gives its prize once.
            Assert.Contains("UI Root/ExchangeCodeWindow/Ipt_Input", dumps[5]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"10000\"", dumps[5]);
            Assert.DoesNotContain("\nUI Root/ExchangeCodeWindow\n", dumps[6]);
            Assert.DoesNotContain("UI Root/ExchangeCodeWindow", dumps[7]);
            Assert.Contains("Container_Main/Group_Gold/Lbl_Value = \"10500\"", dumps[7]);
            Assert.Equal(3, player.items[10]);
            // The second rename (Zq124) takes the role's crystal (RefFactor RenamePlayerCost); the third, without it, is refused with its text.
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]钻石不足[-]\"", dumps[8]);
        }

        [Fact]
        public void GiftCodesRenamesIconsAndFramesFollowTheServersRules()
        {
            Servers servers = Servers.Start();
            using (GameLink other = new GameLink(servers, "Rule2"))
            using (GameLink link = new GameLink(servers, "Rule1"))
            {
                // A gift code of the settings once; again: used; another: wrong.
                Assert.Equal(0, link.Request<c2g.S_GiftExchange.data>(c2g.make_C0b01_GiftExchange.Make("WELCOME"), 0x0b, 0x01).ret);
                Assert.Equal(3, link.Request<c2g.S_GiftExchange.data>(c2g.make_C0b01_GiftExchange.Make("WELCOME"), 0x0b, 0x01).ret);
                Assert.Equal(2, link.Request<c2g.S_GiftExchange.data>(c2g.make_C0b01_GiftExchange.Make("welcome"), 0x0b, 0x01).ret);

                // The first rename is free, the next costs RenamePlayerCost (100) crystal, then there is
                // none left; a name another player holds is refused.
                Func<string, c2g.S_ChangePlayerName.data> rename = name => link.Request<c2g.S_ChangePlayerName.data>(c2g.make_C0b05_ChangePlayerName.Make(name), 0x0b, 0x05);
                Assert.Equal(core.ProtoEnum.SettingResult.SUCCESS, rename("Rule1b").ret);
                Assert.Equal(100, link.player.crystal);
                c2g.S_ChangePlayerName.data paid = rename("Rule1c");
                Assert.Equal(core.ProtoEnum.SettingResult.SUCCESS, paid.ret);
                Assert.Equal(2, paid.changeNameNum);
                Assert.Equal(0, link.player.crystal);
                Assert.NotEqual(core.ProtoEnum.SettingResult.SUCCESS, rename("Rule1d").ret);
                link.player.crystal = 500;
                Assert.NotEqual(core.ProtoEnum.SettingResult.SUCCESS, rename("Rule2").ret);
                Assert.Equal("Rule1c", link.player.name);

                // A frame not owned (RefBorder 3) and an icon that is neither a system icon nor an
                // owned card are refused.
                Assert.NotEqual(core.ProtoEnum.SettingResult.SUCCESS, link.Request<c2g.S_ChangePlayerIconBorder.data>(c2g.make_C0b07_ChangeIconBorder.Make(3), 0x0b, 0x07).ret);
                Assert.NotEqual(core.ProtoEnum.SettingResult.SUCCESS, link.Request<c2g.S_ChangePlayerIcon.data>(c2g.make_C0b08_ChangePlayerIcon.Make(1001), 0x0b, 0x08).ret);
                Assert.Equal(core.ProtoEnum.SettingResult.SUCCESS, link.Request<c2g.S_ChangePlayerIcon.data>(c2g.make_C0b08_ChangePlayerIcon.Make(1030), 0x0b, 0x08).ret);
            }
        }
    }
}
