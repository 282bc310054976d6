// Stand-in for the game's servers: the accounts and players they keep, in memory only.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Account
    {
        public long uid;
        public string username;
        /// <summary> MD5 of the password, as the client's registration sends it. </summary>
        public string pwdMd5;
        public string deviceid;
        public string sessionCode = string.Empty;
    }

    public class Card
    {
        public long sid;
        public int cardId;
        public int level = 1;
    }

    public class Mail
    {
        public long sId;
        public string title = string.Empty;
        public string senderName = string.Empty;
        public string messageContent = string.Empty;
        public long sendTime;
        public bool pickedUp;
    }

    public class Chat
    {
        public int chatType;
        public long senderId;
        public string senderName;
        public long toCId;
        public string message;
        public long sendTime;
    }

    public class Player
    {
        public long id;
        public long uid;
        public int serverId;
        public string name;
        public int teamLevel;
        public int exp;
        public int iconId;
        public int borderId;
        public int money;
        public int crystal;
        public int activity;
        public int vipLevel;
        public long initCardSid;
        public List<Card> cards = new List<Card>();
        /// <summary> Card sids in battle of each team, by the client's TeamType number. </summary>
        public Dictionary<int, List<long>> teams = new Dictionary<int, List<long>>();
        /// <summary> Item id -> count. </summary>
        public Dictionary<int, int> items = new Dictionary<int, int>();
        public List<Mail> mails = new List<Mail>();
        public int worldChatFreeTimes = 10;
        public int guideGroup;
        public string guideTriggers = string.Empty;
        public string guideFinished = string.Empty;
        public bool online;
    }

    public static class Store
    {
        public static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        public static readonly Dictionary<long, Account> accountsByUid = new Dictionary<long, Account>();
        public static readonly Dictionary<long, Player> players = new Dictionary<long, Player>();
        public static readonly List<Chat> chats = new List<Chat>();
        private static long nextUid = 10000;
        private static long nextPlayerId = 1000000;
        private static long nextSid = 1;

        public static Account AddAccount(string key, string username, string pwdMd5, string deviceid)
        {
            Account a = new Account { uid = ++nextUid, username = username, pwdMd5 = pwdMd5, deviceid = deviceid };
            accounts[key] = a;
            accountsByUid[a.uid] = a;
            return a;
        }

        public static Player FindPlayer(long uid, int serverId)
        {
            foreach (Player p in players.Values)
            {
                if (p.uid == uid && p.serverId == serverId)
                {
                    return p;
                }
            }
            return null;
        }

        public static bool NameTaken(string name)
        {
            foreach (Player p in players.Values)
            {
                if (string.Equals(p.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static Player AddPlayer(long uid, int serverId, string name, Settings s)
        {
            Player p = new Player
            {
                id = ++nextPlayerId,
                uid = uid,
                serverId = serverId,
                name = name,
                teamLevel = s.NewPlayer("teamLevel", 1),
                iconId = s.NewPlayer("iconId", 1),
                borderId = s.NewPlayer("borderId", 0),
                money = s.NewPlayer("money", 0),
                crystal = s.NewPlayer("crystal", 0),
                // Energy starts full: MaxEnergy of the team level's RefTeamexp row.
                activity = Tables.Int(Tables.Row("RefTeamexp", "Level", s.NewPlayer("teamLevel", 1).ToString()), "MaxEnergy", s.NewPlayer("activity", 0)),
                vipLevel = s.NewPlayer("vipLevel", 0),
            };
            players[p.id] = p;
            return p;
        }

        public static Card AddCard(Player p, int cardId)
        {
            Card c = new Card { sid = nextSid++, cardId = cardId, level = Tables.Int(Tables.Row("RefCard", "ID", cardId.ToString()), "CardLevel", 1) };
            p.cards.Add(c);
            return c;
        }
    }
}
