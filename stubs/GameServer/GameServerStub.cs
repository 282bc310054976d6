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

        public GameServerStub(Settings _settings) : base("game", "C")
        {
            settings = _settings;
            On("GetDynamicKey", OnGetDynamicKey);
            On("SendAppSign", OnSendAppSign);
            On("EnterGame", OnEnterGame);
            On("ServerVersion", OnServerVersion);
            On("RequireRoleList", OnRequireRoleList);
            On("CreateNickName", OnCreateNickName);
            On("LoadClientGuide", OnLoadClientGuide);
            On("SaveClientGuide", OnSaveClientGuide);
            On("SendLoginMessage", OnSendLoginMessage);
            On("HeartBeat", OnHeartBeat);
            On("Logout", OnLogout);
            RegisterFeatures();
            RegisterSocial();
            RegisterActivity();
            RegisterTreasureKing();
            RegisterFight();
            RegisterShop();
            RegisterRank();
            RegisterSign();
            RegisterHero();
            RegisterPlayer();
            RegisterVip();
            RegisterOnline();
            RegisterAchieve();
            RegisterChat();
            RegisterMercenary();
            RegisterStarReward();
            RegisterWorldBoss();
            RegisterGem();
            RegisterGuardian();
            RegisterGuildTD();
            RegisterRichRisk();
            RegisterPuzzle();
            RegisterChampionship();
            RegisterTrial();
            RegisterElement();
            RegisterCard();
            RegisterEndless();
            RegisterSearchLevel();
            RegisterGuild();
            RegisterGuildWar();
            RegisterGuildDungeon();
            RegisterBag();
            RegisterArenaFight();
            RegisterSkyArena();
            RegisterLadderArena();
            RegisterHonorArena();
        }

        private void OnGetDynamicKey(Connection conn, NetworkPacket packet)
        {
            // No app signature or cheat check: the client enters the game straight away.
            conn.Reply(packet, new c2g.S_GetDynamicKey.data { needSign = false, needCheatCheck = false, dynamicKey = string.Empty, dynamicCheckKey = string.Empty });
        }

        private void OnSendAppSign(Connection conn, NetworkPacket packet)
        {
            // Only sent when a signature was asked for, which this server never does.
            c2g.C_SendAppSign.data req = packet.GetPacketData<c2g.C_SendAppSign.data>();
            conn.Reply(packet, new c2g.S_SendAppSign.data { success = conn.account != null && conn.account.uid == req.uid });
        }

        private void OnEnterGame(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterGame.data req = packet.GetPacketData<c2g.C_EnterGame.data>();
            Account account;
            if (!Store.accountsByUid.TryGetValue(req.uid, out account) || string.IsNullOrEmpty(req.sessionCode) || account.sessionCode != req.sessionCode
                || (req.selectServer != 0 && req.selectServer != settings.serverId))
            {
                // Not the session the center handed out (or another server's): the client logs in again.
                conn.Reply(packet, new c2g.S_EnterGame.data { result = core.ProtoEnum.LoginResult.LR_ReAuth });
                return;
            }
            foreach (Connection other in OnlineConnections().Where(c => c != conn && c.account == account))
            {
                // The same account entered again elsewhere: the older client is told and let go.
                other.Send(0x01, 0x51, new c2g.S_Kickout.data { ko = core.ProtoEnum.KickOutType.DuplicatedLogin });
                Closed(other);
                other.player = null;
                other.account = null;
            }
            conn.account = account;
            Console.WriteLine("  enter uid " + req.uid + " server " + settings.serverId);
            conn.Reply(packet, new c2g.S_EnterGame.data { result = core.ProtoEnum.LoginResult.LR_Success });
        }

        private void OnServerVersion(Connection conn, NetworkPacket packet)
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            DateTime now = DateTime.Now;
            conn.Reply(packet, new c2g.S_ServerVersion.data
            {
                rev = 1,
                time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                dstOffset = zone.IsDaylightSavingTime(now) ? (int)(zone.GetUtcOffset(now) - zone.BaseUtcOffset).TotalMilliseconds : 0,
                timezoneRawOffset = (int)zone.BaseUtcOffset.TotalMilliseconds,
                openServer = Program.OpenTime,
            });
        }

        private void OnRequireRoleList(Connection conn, NetworkPacket packet)
        {
            if (conn.account == null)
            {
                conn.Reply(packet, new c2g.S_RoleList.data { success = false });
                return;
            }
            SendRoleList(conn, Store.FindPlayer(conn.account.uid, settings.serverId));
        }

        /// <summary>
        /// The role list (2/1): with a role, the client copies it into its player info and enters the
        /// city; with none, it opens role creation. The cheer slots open to the role follow it (0x45/0).
        /// </summary>
        private void SendRoleList(Connection conn, Player p)
        {
            c2g.S_RoleList.data reply = new c2g.S_RoleList.data { success = true };
            if (p != null)
            {
                conn.player = p;
                p.online = true;
                p.lastLogin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                lock (online)
                {
                    if (!online.Contains(conn))
                    {
                        online.Add(conn);
                    }
                }
                reply.roles.Add(RoleInfo(p));
            }
            conn.Send(0x02, 0x01, reply);
            if (p != null)
            {
                conn.Send(0x45, 0x00, CheerUnlockList(p));
                SendSkyArenaState(conn);
                SendChampionshipState(conn);
                SendPlayerSettings(conn, p);
                SendStoreRefreshTimes(conn);
            }
        }

        private static core.RoleInfo.data RoleInfo(Player p)
        {
            return new core.RoleInfo.data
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
                soulStone = p.soulStone,
                petSoul = p.petSoul,
                fame = p.fame,
                dreamCoins = p.dreamCoins,
                skillPoint = p.skillPoint,
                friendPoint = p.friendPoint,
                initCardSid = p.initCardSid,
                vipLevel = p.vipLevel,
                guardian = p.guardian,
                flameGold = p.flameGold,
                expDust = p.expDust,
                tdActivity = TDActivity(p),
            };
        }

        /// <summary> A RefGeneral value (the Key column names it); fallback when the row is not shipped. </summary>
        private static double General(string key, double fallback)
        {
            Dictionary<string, string> row = Tables.Row("RefGeneral", "Key", key);
            double value;
            return row != null && double.TryParse(row["Value"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        private void OnCreateNickName(Connection conn, NetworkPacket packet)
        {
            c2g.C_CreateNickName.data req = packet.GetPacketData<c2g.C_CreateNickName.data>();
            if (conn.account == null)
            {
                return;
            }
            Player existing = Store.FindPlayer(conn.account.uid, settings.serverId);
            if (existing != null)
            {
                // One role a server: the one there is.
                SendRoleList(conn, existing);
                return;
            }
            // The request carries the typed name and the chosen starting character (a RefCard id).
            string name = (req.name ?? string.Empty).Trim();
            if (name.Length == 0 || Store.NameTaken(name))
            {
                // "Existed": the client's code for a name that is already taken.
                conn.Send(0x01, 0x04, new c2g.S_SystemMessage.data { key = "Existed" });
                return;
            }
            Dictionary<string, string> cardRow = Tables.Row("RefCard", "ID", req.iconId.ToString());
            if (cardRow == null)
            {
                // Not a starting character of this build's tables: the first card of RefCard.
                cardRow = Tables.Rows("RefCard").FirstOrDefault();
            }
            Player p = Store.AddPlayer(conn.account.uid, settings.serverId, name, settings);
            CountEntertainCode(conn, p);
            if (cardRow != null)
            {
                int cardId = Tables.Int(cardRow, "ID", 0);
                p.iconId = cardId;
                Card card = Store.AddCard(p, cardId);
                card.level = settings.NewPlayer("cardLevel", card.level);
                p.initCardSid = card.sid;
                Team normal = new Team();
                normal.battle.Add(card.sid);
                p.teams[0] = normal;
            }
            GiveStartingKit(p);
            // The welcome mail of RefMail (its first row).
            Dictionary<string, string> mailRow = Tables.Rows("RefMail").FirstOrDefault();
            if (mailRow != null)
            {
                Store.AddMail(p, Tables.Int(mailRow, "ID", 0));
            }
            Console.WriteLine("  created role " + p.id + " " + name + " with card " + p.iconId);
            SendRoleList(conn, p);
        }

        private void OnLoadClientGuide(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            conn.Reply(packet, new c2g.S_LoadClientGuide.data
            {
                groupId = p == null ? 0 : p.guideGroup,
                triggerList = p == null ? string.Empty : p.guideTriggers,
                finishList = p == null ? string.Empty : p.guideFinished,
            });
        }

        private void OnSaveClientGuide(Connection conn, NetworkPacket packet)
        {
            c2g.C_SaveClientGuide.data req = packet.GetPacketData<c2g.C_SaveClientGuide.data>();
            if (conn.player != null)
            {
                conn.player.guideGroup = req.group;
                conn.player.guideFinished = req.finishList ?? string.Empty;
                conn.player.guideTriggers = req.triggerList ?? string.Empty;
            }
            conn.Reply(packet, new c2g.C_SaveClientGuide.data());
        }

        private void OnSendLoginMessage(Connection conn, NetworkPacket packet)
        {
            // The after-login notice is the shipped announcement (Data/announcement.txt), if any.
            c2g.S_SendLoginMessage.data reply = new c2g.S_SendLoginMessage.data();
            string notice = Tables.Text("announcement");
            if (notice.Length != 0)
            {
                reply.messages.Add(notice);
            }
            conn.Reply(packet, reply);
        }

        private void OnHeartBeat(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, new c2g.C_HeartBeat.data());
        }

        private void OnLogout(Connection conn, NetworkPacket packet)
        {
            // The client's handlers of 01/52 read no field: the reply only says the player is out.
            conn.Reply(packet, new c2g.C_Logout.data());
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
