// Stand-in for the game server: the requests the city and the feature windows send (cards and
// their team, bag lists, mail, chat, tasks, arena), answered from the player's stored state.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterFeatures()
        {
            On(0x03, 0x01, "CardList", OnCardList);
            On(0x08, 0x01, "ItemList", OnItemList);
            On(0x08, 0x11, "EquipchipList", (c, p) => c.Reply(p, "c2g.S_EquipchipList", new { list = new object[0] }));
            On(0x08, 0x31, "CardchipList", (c, p) => c.Reply(p, "c2g.S_CardchipList", new { list = new object[0] }));
            On(0x08, 0x45, "EquipList", (c, p) => c.Reply(p, "c2g.S_EquipList", new { lst = new object[0] }));
            On(0x08, 0x61, "RuneList", (c, p) => c.Reply(p, "c2g.S_RuneList", new { lst = new object[0] }));
            On(0x02, 0x30, "LoadMailList", OnLoadMailList);
            On(0x02, 0x32, "PickUpMail", OnPickUpMail);
            On(0x02, 0x34, "PickUpAllMail", OnPickUpAllMail);
            On(0x02, 0x14, "QueryRemainWorldChatFreeTimes", OnQueryRemainWorldChatFreeTimes);
            On(0x02, 0x15, "Chat", OnChat);
            On(0x02, 0x18, "LoadRecentChatRecords", OnLoadRecentChatRecords);
            On(0x02, 0x46, "LoadTaskList", (c, p) => c.Reply(p, "c2g.S_LoadTaskList", new { taskList = new object[0] }));
            On(0x02, 0x49, "LoadAchieveList", (c, p) => c.Reply(p, "c2g.S_LoadAchieveList", new { achieveList = new object[0] }));
            On(0x02, 0x4b, "LoadAchievePrizeList", (c, p) => c.Reply(p, "c2g.S_LoadAchievePrizeList", new { prizeList = new object[0] }));
            On(0x02, 0x4e, "LoadAchievePrizeLogList", (c, p) => c.Reply(p, "c2g.S_LoadAchievePrizeLogList", new { prizeLogList = new object[0] }));
            On(0x06, 0x01, "QueryPlayerArenaInfo", OnQueryPlayerArenaInfo);
            On(0x03, 0x08, "GetCardTeam", OnGetCardTeam);
            On(0x11, 0x01, "QueryDBConstGame", OnQueryDBConstGame);
        }

        /// <summary>
        /// A team of the player by the client's TeamType number: the card sids in battle (the normal
        /// team starts with the chosen starting card); no reserve or cheer cards are kept.
        /// </summary>
        private void OnGetCardTeam(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_GetCardTeam");
            int type = req.type;
            List<long> battle;
            if (conn.player == null || !conn.player.teams.TryGetValue(type, out battle))
            {
                battle = new List<long>();
            }
            conn.Reply(packet, "c2g.S_GetCardTeam", new { type = type, battle = battle, reserve = new long[0], cheer = new long[0] });
        }

        private void OnQueryDBConstGame(Connection conn, NetworkPacket packet)
        {
            // This server sets no server-side constants: version 1, no values.
            conn.Reply(packet, "c2g.S_QueryDBConstGame", new { version = 1, values = new string[0] });
        }

        private readonly List<Connection> online = new List<Connection>();

        private void OnCardList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                conn.Reply(packet, "c2g.S_CardList", new { success = false });
                return;
            }
            conn.Reply(packet, "c2g.S_CardList", new
            {
                success = true,
                cards = p.cards.Select(card => new { sId = card.sid, cid = p.id, refId = card.cardId, level = card.level }).ToList(),
            });
        }

        private void OnItemList(Connection conn, NetworkPacket packet)
        {
            Dictionary<int, int> items = conn.player == null ? new Dictionary<int, int>() : conn.player.items;
            conn.Reply(packet, "c2g.S_ItemList", new { list = items.Select(kv => new { itemId = kv.Key, count = kv.Value }).ToList() });
        }

        private void OnLoadMailList(Connection conn, NetworkPacket packet)
        {
            List<Mail> mails = conn.player == null ? new List<Mail>() : conn.player.mails;
            conn.Reply(packet, "c2g.S_LoadMailList", new
            {
                mailList = mails.Where(m => !m.pickedUp).Select(m => new
                {
                    sId = m.sId,
                    title = m.title,
                    senderName = m.senderName,
                    messageContent = m.messageContent,
                    sendTime = m.sendTime,
                }).ToList(),
            });
        }

        private void OnPickUpMail(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_PickUpMail");
            long sid = Msg.Get<long>(req, "sid", 0L);
            Mail mail = conn.player == null ? null : conn.player.mails.FirstOrDefault(m => m.sId == sid && !m.pickedUp);
            if (mail != null)
            {
                mail.pickedUp = true;
            }
            conn.Reply(packet, "c2g.S_PickUpMail", new { success = mail != null, sId = sid });
        }

        private void OnPickUpAllMail(Connection conn, NetworkPacket packet)
        {
            List<long> sids = new List<long>();
            if (conn.player != null)
            {
                foreach (Mail m in conn.player.mails.Where(m => !m.pickedUp))
                {
                    m.pickedUp = true;
                    sids.Add(m.sId);
                }
            }
            conn.Reply(packet, "c2g.S_PickUpAllMail", new { success = sids.Count > 0, sIds = sids });
        }

        private void OnQueryRemainWorldChatFreeTimes(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, "c2g.S_QueryRemainWorldChatFreeTimes", new { times = conn.player == null ? 0 : conn.player.worldChatFreeTimes });
        }

        /// <summary>
        /// A chat line: kept, answered, and passed (S_ChatNotify 2/22) to every player online for the
        /// world channel, to sender and addressee for a private line, to the sender otherwise.
        /// </summary>
        private void OnChat(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_Chat");
            Player p = conn.player;
            if (p == null)
            {
                conn.Reply(packet, "c2g.S_Chat", new { success = false });
                return;
            }
            Chat chat = new Chat
            {
                chatType = Convert.ToInt32(req.chatType),
                senderId = p.id,
                senderName = p.name,
                toCId = req.toCId,
                message = req.content,
                sendTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            Store.chats.Add(chat);
            if (chat.chatType == 2 && p.worldChatFreeTimes > 0)
            {
                p.worldChatFreeTimes--;
            }
            conn.Reply(packet, "c2g.S_Chat", new { success = true });
            object info = new { chatInfo = ChatInfo(chat) };
            foreach (Connection other in OnlineConnections())
            {
                bool to = chat.chatType == 2 || other == conn || (chat.chatType == 4 && other.player.id == chat.toCId);
                if (to)
                {
                    other.Send(0x02, 0x16, "c2g.S_ChatNotify", info);
                }
            }
        }

        private void OnLoadRecentChatRecords(Connection conn, NetworkPacket packet)
        {
            long id = conn.player == null ? -1 : conn.player.id;
            conn.Reply(packet, "c2g.S_LoadRecentChatRecords", new
            {
                chatInfoList = Store.chats.Where(c => c.chatType == 4 && (c.senderId == id || c.toCId == id)).Select(ChatInfo).ToList(),
            });
        }

        private static object ChatInfo(Chat c)
        {
            return new { chatType = c.chatType, message = c.message, sendTime = c.sendTime, senderName = c.senderName };
        }

        private void OnQueryPlayerArenaInfo(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_QueryPlayerArenaInfo");
            conn.Reply(packet, "c2g.S_QueryPlayerArenaInfo", new { cId = (long)req.cid });
        }

        private List<Connection> OnlineConnections()
        {
            lock (online)
            {
                return online.Where(c => c.player != null).ToList();
            }
        }
    }
}
