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
            On(0xf1, 0x00, "ServerList", OnServerList);
            On(0xf1, 0x03, "ClientVersion", OnClientVersion);
            On(0xf1, 0x50, "Login", OnLogin);
            On(0xf1, 0x53, "AccountRemove", OnAccountRemove);
            On(0xf1, 0x60, "UsernameCheck", OnUsernameCheck);
            On(0xf1, 0x70, "UserRegistration", OnUserRegistration);
            On(0xff, 0xfd, "HeartBeat", OnHeartBeat);
        }

        private void OnClientVersion(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2a.C_ClientVersion");
            // The remote tables (asset versions, feature switches, announcement) are the shipped
            // Data/<name>.txt where one exists; otherwise empty and the client keeps its own.
            conn.Reply(packet, "c2a.R_ClientVersion", new
            {
                clientVer = string.IsNullOrEmpty(settings.clientVersion) ? (string)req.version : settings.clientVersion,
                assetPath = string.Empty,
                assetversion = Tables.Text("RefAssetVersion"),
                versionconstant = Tables.Text("versionconstant"),
                announcement = Tables.Text("announcement"),
            });
        }

        private void OnUsernameCheck(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2a.C_UsernameCheck");
            conn.Reply(packet, "c2a.R_UsernameCheck", new { available = !Store.accounts.ContainsKey(Key((string)req.username)) });
        }

        private void OnUserRegistration(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2a.C_UserRegistration");
            string username = req.username;
            if (username.Length < 6 || string.IsNullOrEmpty((string)req.pwd) || Store.accounts.ContainsKey(Key(username)))
            {
                // RegUserResult names only Success; a taken name is refused the way the
                // registration window reads it: the name check reply (RepeatAccount).
                conn.Send(0xf1, 0x60, "c2a.R_UsernameCheck", new { available = false });
                return;
            }
            Store.AddAccount(Key(username), username, req.pwd, req.deviceid);
            Console.WriteLine("  registered " + username);
            conn.Reply(packet, "c2a.R_UserRegistration", new { result = "Success" });
        }

        private void OnLogin(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2a.C_Login");
            string username = req.username;
            string authcode = req.authcode;
            Account account;
            if (string.IsNullOrEmpty(username))
            {
                // Fast (device) login: the authcode is the device id, or "old_new" when it changed.
                string device = authcode.Contains("_") ? authcode.Substring(0, authcode.IndexOf('_')) : authcode;
                if (!Store.accounts.TryGetValue("device:" + device, out account))
                {
                    account = Store.AddAccount("device:" + device, string.Empty, string.Empty, device);
                }
            }
            else
            {
                if (!Store.accounts.TryGetValue(Key(username), out account))
                {
                    conn.Reply(packet, "c2a.R_Login", new { result = "NoSuchUsername" });
                    return;
                }
                // The client sends sha256(user + md5(pwd) + md5(user + salt)); registration stored md5(pwd).
                string expected = Sha256(username + account.pwdMd5 + Md5(username + settings.loginSalt));
                if (!string.Equals(expected, authcode, StringComparison.OrdinalIgnoreCase))
                {
                    conn.Reply(packet, "c2a.R_Login", new { result = "PasswordMismatching" });
                    return;
                }
            }
            Connection old;
            if (online.TryGetValue(account.uid, out old) && old != conn)
            {
                old.Send(0xf1, 0x51, "c2a.R_Kickout", new { ko = "DuplicatedLogin" });
            }
            online[account.uid] = conn;
            conn.account = account;
            account.sessionCode = Guid.NewGuid().ToString("N");
            Console.WriteLine("  login uid " + account.uid + " " + username);
            conn.Reply(packet, "c2a.R_Login", new { result = "Success", uid = account.uid, sessionCode = account.sessionCode, status = 0 });
        }

        private void OnServerList(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, "c2a.R_ServerList", new
            {
                servers = new[]
                {
                    new
                    {
                        id = settings.serverId,
                        name = settings.serverName,
                        number = settings.serverId.ToString(),
                        ip = settings.host,
                        port = settings.gamePort.ToString(),
                        status = "ServerStatusLoadNormal",
                        load = "ServerLoadStateFine",
                    },
                },
                recommendServerIDs = settings.serverId.ToString(),
            });
        }

        private void OnAccountRemove(Connection conn, NetworkPacket packet)
        {
            dynamic req = Msg.Read(packet, "c2a.C_AccountRemove");
            Account account;
            if (Store.accounts.TryGetValue("device:" + (string)req.deviceid, out account))
            {
                Store.accounts.Remove("device:" + (string)req.deviceid);
                Store.accountsByUid.Remove(account.uid);
            }
            conn.Reply(packet, "c2a.R_AccountRemove", new { ret = "GE_Result" });
        }

        private void OnHeartBeat(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, "c2a.C_HeartBeat", null);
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
