// Stand-in for the game server: dynamic key, enter game, server time, role list and role
// creation, guide progress, login messages, heartbeat, logout; then the requests the city and
// the feature windows send, answered from the player's stored state. Replies are the client's
// c2g.S_* messages under the request's id.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub : Listener
    {
        private readonly Settings settings;
        private readonly long openServer = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public GameServerStub(Settings _settings) : base("game", "C")
        {
            settings = _settings;
            On(0x14, 0x01, "GetDynamicKey", OnGetDynamicKey);
            On(0x14, 0x02, "SendAppSign", OnSendAppSign);
            On("EnterGame", OnEnterGame);
            On(0x01, 0x02, "ServerVersion", OnServerVersion);
            On(0x02, 0x01, "RequireRoleList", OnRequireRoleList);
            On("CreateNickName", OnCreateNickName);
            On(0x02, 0x19, "LoadClientGuide", OnLoadClientGuide);
            On(0x02, 0x1a, "SaveClientGuide", OnSaveClientGuide);
            On(0x01, 0x06, "SendLoginMessage", OnSendLoginMessage);
            On(0xff, 0xfe, "HeartBeat", OnHeartBeat);
            On("Logout", OnLogout);
            RegisterFeatures();
        }

        private void OnGetDynamicKey(Connection conn, NetworkPacket packet)
        {
            // No app signature or cheat check: the client enters the game straight away.
            conn.Reply(packet, "c2g.S_GetDynamicKey", new { needSign = false, needCheatCheck = false, dynamicKey = string.Empty, dynamicCheckKey = string.Empty });
        }

        private void OnSendAppSign(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, "c2g.S_SendAppSign", new { success = true });
        }

        private void OnEnterGame(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_EnterGame");
            long uid = Msg.Get<long>(req, "uid", 0L);
            string sessionCode = Msg.Get<string>(req, "sessionCode", string.Empty);
            Account account;
            if (!Store.accountsByUid.TryGetValue(uid, out account) || string.IsNullOrEmpty(sessionCode) || account.sessionCode != sessionCode)
            {
                // Not the session the center handed out: the client logs in again.
                conn.Reply(packet, "c2g.S_EnterGame", new { result = "LR_ReAuth" });
                return;
            }
            foreach (Connection other in OnlineConnections().Where(c => c != conn && c.account == account))
            {
                // The same account entered again elsewhere: the older client is told and let go.
                other.Send(0x01, 0x51, "c2g.S_Kickout", new { ko = "DuplicatedLogin" });
                Closed(other);
                other.player = null;
                other.account = null;
            }
            conn.account = account;
            Console.WriteLine("  enter uid " + uid + " server " + settings.serverId);
            conn.Reply(packet, "c2g.S_EnterGame", new { result = "LR_Success" });
        }

        private void OnServerVersion(Connection conn, NetworkPacket packet)
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            DateTime now = DateTime.Now;
            conn.Reply(packet, "c2g.S_ServerVersion", new
            {
                rev = 1,
                time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                dstOffset = zone.IsDaylightSavingTime(now) ? (int)(zone.GetUtcOffset(now) - zone.BaseUtcOffset).TotalMilliseconds : 0,
                timezoneRawOffset = (int)zone.BaseUtcOffset.TotalMilliseconds,
                openServer = openServer,
            });
        }

        private void OnRequireRoleList(Connection conn, NetworkPacket packet)
        {
            if (conn.account == null)
            {
                conn.Reply(packet, "c2g.S_RoleList", new { success = false });
                return;
            }
            Player p = Store.FindPlayer(conn.account.uid, settings.serverId);
            SendRoleList(conn, p);
        }

        /// <summary> The role list (2/1): the client copies the role into its player info and enters the city. </summary>
        private void SendRoleList(Connection conn, Player p)
        {
            if (p != null)
            {
                conn.player = p;
                p.online = true;
                lock (online)
                {
                    if (!online.Contains(conn))
                    {
                        online.Add(conn);
                    }
                }
            }
            conn.Send(0x02, 0x01, "c2g.S_RoleList", new { success = true, roles = p == null ? new object[0] : new object[] { RoleInfo(p) } });
        }

        private static object RoleInfo(Player p)
        {
            return new
            {
                id = p.id,
                name = p.name,
                teamLevel = p.teamLevel,
                exp = p.exp,
                iconId = p.iconId,
                borderId = p.borderId,
                money = p.money,
                crystal = p.crystal,
                activity = p.activity,
                initCardSid = p.initCardSid,
                vipLevel = p.vipLevel,
            };
        }

        private void OnCreateNickName(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_CreateNickName");
            if (conn.account == null)
            {
                return;
            }
            // The request carries the typed name and the chosen starting character (CreateRoleWindow).
            string name = (FirstField<string>(req, string.Empty) ?? string.Empty).Trim();
            if (Store.FindPlayer(conn.account.uid, settings.serverId) != null)
            {
                SendRoleList(conn, Store.FindPlayer(conn.account.uid, settings.serverId));
                return;
            }
            if (name.Length == 0 || Store.NameTaken(name))
            {
                // "Existed": the client's code for a name that is already taken.
                conn.Send(0x01, 0x04, "c2g.S_SystemMessage", new { key = "Existed" });
                return;
            }
            Player p = Store.AddPlayer(conn.account.uid, settings.serverId, name, settings);
            // The chosen starting character (a RefCard id, sent as iconId) is the role's icon and
            // its first card, which leads the normal team.
            int cardId = FirstField<int>(req, 0);
            if (cardId > 0)
            {
                p.iconId = cardId;
                Card card = Store.AddCard(p, cardId);
                p.initCardSid = card.sid;
                p.teams[0] = new List<long> { card.sid };
            }
            Console.WriteLine("  created role " + p.id + " " + name);
            SendRoleList(conn, p);
        }

        /// <summary> The first field of the given type in a request, whatever the message helpers named it. </summary>
        private static T FirstField<T>(object req, T fallback)
        {
            if (req != null)
            {
                foreach (System.Reflection.PropertyInfo prop in req.GetType().GetProperties())
                {
                    if (prop.PropertyType == typeof(T))
                    {
                        return (T)prop.GetValue(req);
                    }
                }
            }
            return fallback;
        }

        private void OnLoadClientGuide(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            conn.Reply(packet, "c2g.S_LoadClientGuide", new
            {
                groupId = p == null ? 0 : p.guideGroup,
                triggerList = p == null ? string.Empty : p.guideTriggers,
                finishList = p == null ? string.Empty : p.guideFinished,
            });
        }

        private void OnSaveClientGuide(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2g.C_SaveClientGuide");
            if (conn.player != null)
            {
                conn.player.guideGroup = req.group;
                conn.player.guideFinished = req.finishList;
                conn.player.guideTriggers = req.triggerList;
            }
            conn.Reply(packet, "c2g.C_SaveClientGuide", null);
        }

        private void OnSendLoginMessage(Connection conn, NetworkPacket packet)
        {
            // No after-login notices on this server.
            conn.Reply(packet, "c2g.S_SendLoginMessage", new { messages = new string[0] });
        }

        private void OnHeartBeat(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, "c2g.C_HeartBeat", null);
        }

        private void OnLogout(Connection conn, NetworkPacket packet)
        {
            Closed(conn);
            conn.player = null;
            conn.account = null;
        }

        protected override void Closed(Connection conn)
        {
            if (conn.player != null)
            {
                conn.player.online = false;
            }
            lock (online)
            {
                online.Remove(conn);
            }
        }
    }
}
