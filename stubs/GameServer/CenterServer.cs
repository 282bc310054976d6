// Stand-in for the game's center (account) server: registration, login, fast (device) login,
// server list, client version and announcements, account removal, heartbeat, kick-out of a
// duplicated login. Replies are the client's c2a.R_* messages under the request's id.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CrystalNetClient;

namespace GameServer
{
    public class CenterServer : Listener
    {
        private readonly Settings settings;
        private readonly Dictionary<long, Connection> online = new Dictionary<long, Connection>();

        public CenterServer(Settings _settings) : base("center", "A")
        {
            settings = _settings;
            AssetSource.Start(settings);
            On("ServerList", OnServerList);
            On("ClientVersion", OnClientVersion);
            On("Login", OnLogin);
            On("AccountRemove", OnAccountRemove);
            On("UsernameCheck", OnUsernameCheck);
            On("UserRegistration", OnUserRegistration);
            On("HeartBeat", OnHeartBeat);
        }

        private void OnClientVersion(Connection conn, NetworkPacket packet)
        {
            c2a.C_ClientVersion.data req = packet.GetPacketData<c2a.C_ClientVersion.data>();
            // The remote tables (asset versions, feature switches, announcement) are the shipped
            // Data/<name>.txt where one exists (asset versions: the file the settings name);
            // otherwise empty and the client keeps its own. Assets download from the asset source.
            conn.Reply(packet, new c2a.R_ClientVersion.data
            {
                clientVer = string.IsNullOrEmpty(settings.clientVersion) ? req.version : settings.clientVersion,
                assetPath = AssetSource.Url(settings),
                assetversion = AssetSource.VersionTable(settings),
                versionconstant = Tables.Text("versionconstant"),
                announcement = Tables.Text("announcement"),
            });
        }

        private void OnUsernameCheck(Connection conn, NetworkPacket packet)
        {
            c2a.C_UsernameCheck.data req = packet.GetPacketData<c2a.C_UsernameCheck.data>();
            conn.Reply(packet, new c2a.R_UsernameCheck.data { available = !Store.accounts.ContainsKey(Key(req.username)) });
        }

        private void OnUserRegistration(Connection conn, NetworkPacket packet)
        {
            c2a.C_UserRegistration.data req = packet.GetPacketData<c2a.C_UserRegistration.data>();
            string username = req.username ?? string.Empty;
            if (username.Length < 6 || string.IsNullOrEmpty(req.pwd) || Store.accounts.ContainsKey(Key(username)))
            {
                // RegUserResult names only Success; a taken name is refused the way the
                // registration window reads it: the name check reply (RepeatAccount).
                conn.Send(0xf1, 0x60, new c2a.R_UsernameCheck.data { available = false });
                return;
            }
            Store.AddAccount(Key(username), username, req.pwd, req.deviceid);
            Console.WriteLine("  registered " + username);
            conn.Reply(packet, new c2a.R_UserRegistration.data { result = core.ProtoEnum.RegUserResult.Success });
        }

        private void OnLogin(Connection conn, NetworkPacket packet)
        {
            c2a.C_Login.data req = packet.GetPacketData<c2a.C_Login.data>();
            string username = req.username;
            string authcode = req.authcode ?? string.Empty;
            Account account;
            if (string.IsNullOrEmpty(username))
            {
                // Fast (device) login: the authcode is the device id, or "old_new" when it changed.
                string device = authcode.Contains("_") ? authcode.Substring(0, authcode.IndexOf('_')) : authcode;
                if (device.Length == 0)
                {
                    conn.Reply(packet, new c2a.R_Login.data { result = core.ProtoEnum.LoginResult.NoSuchUser });
                    return;
                }
                if (!Store.accounts.TryGetValue("device:" + device, out account))
                {
                    account = Store.AddAccount("device:" + device, string.Empty, string.Empty, device);
                }
            }
            else
            {
                if (!Store.accounts.TryGetValue(Key(username), out account))
                {
                    conn.Reply(packet, new c2a.R_Login.data { result = core.ProtoEnum.LoginResult.NoSuchUsername });
                    return;
                }
                // The client sends sha256(user + md5(pwd) + md5(user + salt)); registration stored md5(pwd).
                string expected = Sha256(username + account.pwdMd5 + Md5(username + settings.loginSalt));
                if (!string.Equals(expected, authcode, StringComparison.OrdinalIgnoreCase))
                {
                    conn.Reply(packet, new c2a.R_Login.data { result = core.ProtoEnum.LoginResult.PasswordMismatching });
                    return;
                }
            }
            Connection old;
            if (online.TryGetValue(account.uid, out old) && old != conn)
            {
                old.Send(0xf1, 0x51, new c2a.R_Kickout.data { ko = core.ProtoEnum.KickOutType.DuplicatedLogin });
            }
            online[account.uid] = conn;
            conn.account = account;
            account.sessionCode = Guid.NewGuid().ToString("N");
            Console.WriteLine("  login uid " + account.uid + " " + username);
            conn.Reply(packet, new c2a.R_Login.data { result = core.ProtoEnum.LoginResult.Success, uid = account.uid, sessionCode = account.sessionCode, status = 0 });
        }

        private void OnServerList(Connection conn, NetworkPacket packet)
        {
            // One game server: this stand-in's own, at the address and port it listens on. Its load
            // follows the number of players online against the configured capacity.
            int onlineCount = Store.OnlineCount();
            core.ProtoEnum.ServerLoadState load = onlineCount < settings.serverCapacity / 2 ? core.ProtoEnum.ServerLoadState.Smooth
                : onlineCount < settings.serverCapacity ? core.ProtoEnum.ServerLoadState.Busy : core.ProtoEnum.ServerLoadState.Fire;
            c2a.R_ServerList.data reply = new c2a.R_ServerList.data { recommendServerIDs = settings.serverId + ";" };
            reply.servers.Add(new core.ServerInfo.data
            {
                id = settings.serverId,
                name = settings.serverName,
                number = settings.serverId.ToString(),
                ip = settings.host,
                port = settings.gamePort.ToString(),
                status = core.ProtoEnum.ServerStatus.ServerStatusLoadNormal,
                load = load,
                openTime = Program.OpenTime,
            });
            conn.Reply(packet, reply);
        }

        private void OnAccountRemove(Connection conn, NetworkPacket packet)
        {
            c2a.C_AccountRemove.data req = packet.GetPacketData<c2a.C_AccountRemove.data>();
            Account account;
            if (Store.accounts.TryGetValue("device:" + req.deviceid, out account))
            {
                Store.accounts.Remove("device:" + req.deviceid);
                Store.accountsByUid.Remove(account.uid);
            }
            conn.Reply(packet, new c2a.R_AccountRemove.data { ret = core.ProtoEnum.GeneralErrorResult.GE_Result });
        }

        private void OnHeartBeat(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, new c2a.C_HeartBeat.data());
        }

        protected override void Closed(Connection conn)
        {
            if (conn.account != null && online.ContainsKey(conn.account.uid) && online[conn.account.uid] == conn)
            {
                online.Remove(conn.account.uid);
            }
        }

        private static string Key(string username)
        {
            return "user:" + (username ?? string.Empty).ToLowerInvariant();
        }

        private static string Md5(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Hex(md5.ComputeHash(Encoding.UTF8.GetBytes(s)));
            }
        }

        private static string Sha256(string s)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(s)));
            }
        }

        private static string Hex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
