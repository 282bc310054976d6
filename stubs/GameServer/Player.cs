// Stand-in for the game server: the player's settings and details (main id 0x0b): client data
// slots, head icons and frames, renaming, gift codes; the head icon lists pushed after the role
// list; the addition buffs (01/cc: none).
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Client data slots (GameSettingMgr.eGameSetting) the client stored. </summary>
        public Dictionary<int, string> clientData = new Dictionary<int, string>();
        /// <summary> Head frames owned; null until first asked, then the settings' frames of a new role. </summary>
        public List<int> borders;
        public int changeNameNum;
        /// <summary> Room bought, by SettingType (cards, equipment, gems): the purchases made. </summary>
        public Dictionary<int, int> gridBuys = new Dictionary<int, int>();
        public List<string> usedGiftCodes = new List<string>();
    }

    public partial class GameServerStub
    {
        // S_GiftExchange results the gift code window tells apart.
        private const int GiftOk = 0;
        private const int GiftWrong = 2;
        private const int GiftUsed = 3;
        // Head icon sections of the icon window: system icons, the player's heroes.
        private const int IconSystem = 1;
        private const int IconHero = 2;

        private void RegisterPlayer()
        {
            On("GiftExchange", OnGiftExchange);
            On("UpdateClientData", OnUpdateClientData);
            On("QueryClientData", OnQueryClientData);
            On("GetPlayerBorderList", OnGetPlayerBorderList);
            On("ChangePlayerName", OnChangePlayerName);
            On("BuyGridLimit", OnBuyGridLimit);
            On("ChangeIconBorder", OnChangeIconBorder);
            On("ChangePlayerIcon", OnChangePlayerIcon);
            // The server gives no addition buffs.
            On("QueryAdditionBuff", (c, p) => c.Reply(p, new c2g.S_GetAdditionBuffList.data()));
        }

        private List<int> Borders(Player p)
        {
            if (p.borders == null)
            {
                p.borders = new List<int>(settings.borders);
            }
            return p.borders;
        }

        /// <summary> The head icons the player may pick: the settings' system icons and the player's own cards. </summary>
        private List<int> HeadIcons(Player p, int type)
        {
            return type == IconSystem ? settings.headIcons : p.cards.Select(c => c.cardId).Distinct().ToList();
        }

        /// <summary>
        /// Pushed after the role list, as the client never asks for them: the head icon sections
        /// (0b/09) and the first-purchase offer (09/78, Vip.cs).
        /// </summary>
        private void SendPlayerSettings(Connection conn, Player p)
        {
            foreach (int type in new[] { IconSystem, IconHero })
            {
                c2g.S_HeaderIconList.data icons = new c2g.S_HeaderIconList.data { iconType = type };
                icons.iconList.AddRange(HeadIcons(p, type));
                conn.Send(0x0b, 0x09, icons);
            }
            conn.Send(0x09, 0x78, FirstRecharge(p));
        }

        /// <summary> A gift code of the settings gives its prize once a player; another code is refused. </summary>
        private void OnGiftExchange(Connection conn, NetworkPacket packet)
        {
            string code = (packet.GetPacketData<c2g.C_GiftExchange.data>().cdkey ?? string.Empty).Trim();
            Player p = conn.player;
            int prize;
            if (p == null || !settings.giftCodes.TryGetValue(code, out prize))
            {
                conn.Reply(packet, new c2g.S_GiftExchange.data { ret = GiftWrong });
                return;
            }
            if (p.usedGiftCodes.Contains(code))
            {
                conn.Reply(packet, new c2g.S_GiftExchange.data { ret = GiftUsed });
                return;
            }
            p.usedGiftCodes.Add(code);
            GiveReward(conn, prize);
            conn.Reply(packet, new c2g.S_GiftExchange.data { ret = GiftOk });
        }

        /// <summary> A client data slot is kept; the client reads no answer. </summary>
        private void OnUpdateClientData(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpdateClientData.data req = packet.GetPacketData<c2g.C_UpdateClientData.data>();
            if (conn.player != null)
            {
                conn.player.clientData[req.type] = req.value ?? string.Empty;
            }
        }

        private void OnQueryClientData(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_QueryClientData.data>().type;
            string value = null;
            if (conn.player != null)
            {
                conn.player.clientData.TryGetValue(type, out value);
            }
            conn.Reply(packet, new c2g.S_QueryClientData.data { type = type, value = value ?? string.Empty });
        }

        private void OnGetPlayerBorderList(Connection conn, NetworkPacket packet)
        {
            c2g.S_GetPlayerBorderList.data reply = new c2g.S_GetPlayerBorderList.data();
            if (conn.player != null)
            {
                reply.borderList.AddRange(Borders(conn.player));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Room bought (0b/06) for cards, equipment or gems: the RefCrystalPrice row of the purchases made so far
        /// (BuyOwnLimitCard, BuyOwnLimitEquip, BuyOwnLimitGem) in crystal; the reply counts the purchases.
        /// </summary>
        private void OnBuyGridLimit(Connection conn, NetworkPacket packet)
        {
            core.ProtoEnum.SettingType type = packet.GetPacketData<c2g.C_BuyGridLimit.data>().type;
            int bought;
            conn.player.gridBuys.TryGetValue((int)type, out bought);
            c2g.S_BuyGridLimit.data reply = new c2g.S_BuyGridLimit.data { ret = (core.ProtoEnum.SettingResult)1, type = type, buyNum = bought };
            string column = type == core.ProtoEnum.SettingType.BuyMyCardLimit ? "BuyOwnLimitCard" : type == core.ProtoEnum.SettingType.BuyMyEquipLimit ? "BuyOwnLimitEquip" : "BuyOwnLimitGem";
            if (Pay(conn, false, CrystalPrice(bought, column)))
            {
                conn.player.gridBuys[(int)type] = reply.buyNum = bought + 1;
                reply.ret = core.ProtoEnum.SettingResult.SUCCESS;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A rename (0b/05): a free name, the first time free and then for RefFactor RenamePlayerCost
        /// crystal; the new name is pushed as the player's name change (02/1c).
        /// </summary>
        private void OnChangePlayerName(Connection conn, NetworkPacket packet)
        {
            string name = (packet.GetPacketData<c2g.C_ChangePlayerName.data>().name ?? string.Empty).Trim();
            Player p = conn.player;
            c2g.S_ChangePlayerName.data reply = new c2g.S_ChangePlayerName.data { ret = (core.ProtoEnum.SettingResult)1, name = name };
            int cost = p == null || p.changeNameNum == 0 ? 0 : Tables.Int(Tables.Row("RefFactor", "ID", "RenamePlayerCost"), "Value", 0);
            if (p == null || name.Length == 0 || Store.NameTaken(name) || p.crystal < cost)
            {
                conn.Reply(packet, reply);
                return;
            }
            if (cost > 0)
            {
                Pay(conn, false, cost);
            }
            p.name = name;
            p.changeNameNum++;
            reply.ret = core.ProtoEnum.SettingResult.SUCCESS;
            reply.changeNameNum = p.changeNameNum;
            conn.Reply(packet, reply);
            conn.Send(0x02, 0x1c, new c2g.S_PlayerNameChange.data { name = name });
        }

        private void OnChangeIconBorder(Connection conn, NetworkPacket packet)
        {
            int border = packet.GetPacketData<c2g.C_ChangeIconBorder.data>().borderId;
            Player p = conn.player;
            bool ok = p != null && Borders(p).Contains(border);
            if (ok)
            {
                p.borderId = border;
            }
            conn.Reply(packet, new c2g.S_ChangePlayerIconBorder.data { ret = ok ? core.ProtoEnum.SettingResult.SUCCESS : (core.ProtoEnum.SettingResult)1 });
        }

        private void OnChangePlayerIcon(Connection conn, NetworkPacket packet)
        {
            int icon = packet.GetPacketData<c2g.C_ChangePlayerIcon.data>().iconId;
            Player p = conn.player;
            bool ok = p != null && (HeadIcons(p, IconSystem).Contains(icon) || HeadIcons(p, IconHero).Contains(icon));
            if (ok)
            {
                p.iconId = icon;
            }
            conn.Reply(packet, new c2g.S_ChangePlayerIcon.data { ret = ok ? core.ProtoEnum.SettingResult.SUCCESS : (core.ProtoEnum.SettingResult)1, iconId = ok ? icon : 0 });
        }
    }
}
