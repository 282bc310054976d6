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

    public partial class Card
    {
        public long sid;
        public int cardId;
        public int level = 1;
        public int exp;
        public int starLevel;
        public int quality;
    }

    public class Mail
    {
        public long sId;
        public int mailId;
        public string mailType = string.Empty;
        public int prizeId;
        public int pickUpTimeLimit;
        public int readRemainTime;
        public long pickUpTime;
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
        public int senderIcon;
        public int senderLevel;
        public int senderVipLevel;
        public int senderBorderId;
        public string senderGuildName = string.Empty;
        public int senderServerId;
        public long toCId;
        public long guildSid;
        public string message;
        public long sendTime;
    }

    /// <summary> A team of one TeamType: card sids in battle, in reserve and cheering (0 = empty slot). </summary>
    public class Team
    {
        public List<long> battle = new List<long>();
        public List<long> reserve = new List<long>();
        public List<long> cheer = new List<long>();
    }

    public partial class Guild
    {
        public long sid;
        public string name;
        public string desc = string.Empty;
        public int icon;
        public int level = 1;
        public long donate;
        public long masterId;
        /// <summary> Member player id -> job (1 = master, as RefGuildJobInfo numbers it; 3 = member). </summary>
        public Dictionary<long, int> members = new Dictionary<long, int>();
        public Dictionary<long, int> joinTime = new Dictionary<long, int>();
        /// <summary> Player ids that asked to join. </summary>
        public List<long> requests = new List<long>();
    }

    /// <summary> A crystal purchase the client asked for; it stays unpaid until the store confirms it (never, here). </summary>
    public class Order
    {
        public string orderId;
        public int goodsId;
        public long time;
        public bool paid;
    }

    public partial class Player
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
        public int soulStone;
        /// <summary> The pet soul melted guardian chips give. </summary>
        public int petSoul;
        /// <summary> The arena shops' fame and the challenge store's dream coins. </summary>
        public int fame;
        public int dreamCoins;
        public int skillPoint;
        public int friendPoint;
        public int guardian;
        public long initCardSid;
        /// <summary> The endless tower: the level reached and the resets used today. </summary>
        public int endlessLevel;
        public int endlessResets;
        public long lastLogin;
        public long createTime;
        public List<Card> cards = new List<Card>();
        /// <summary> Teams by the client's TeamType number. </summary>
        public Dictionary<int, Team> teams = new Dictionary<int, Team>();
        /// <summary> Cheer slots bought with crystal (C4501), beside those the team level opens. </summary>
        public List<int> boughtCheer = new List<int>();
        /// <summary> Counters that start again each day (DailyRefresh_ValueType -> value) and the day they belong to. </summary>
        public Dictionary<int, int> daily = new Dictionary<int, int>();
        public DateTime dailyDay = DateTime.Today;
        /// <summary> RefTask id -> times done; ids whose prize was taken. </summary>
        public Dictionary<int, int> taskCount = new Dictionary<int, int>();
        public List<int> taskPickedUp = new List<int>();
        /// <summary> Level id -> stars (evaluate) and tries today. </summary>
        public Dictionary<int, int> levelStars = new Dictionary<int, int>();
        public Dictionary<int, int> levelAttempts = new Dictionary<int, int>();
        public List<long> friends = new List<long>();
        public List<long> blacklist = new List<long>();
        /// <summary> Players who asked this player to be friends. </summary>
        public List<long> friendRequests = new List<long>();
        public long guildSid;
        public List<Order> orders = new List<Order>();
        public int mazeEnergy = -1;
        public int ladderScore;
        public long arenaScore;
        /// <summary> Item id -> count. </summary>
        public Dictionary<int, int> items = new Dictionary<int, int>();
        public List<Mail> mails = new List<Mail>();
        public int worldChatFreeTimes;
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
        public static readonly Dictionary<long, Guild> guilds = new Dictionary<long, Guild>();
        private static long nextGuildSid = 1;
        private static long nextMailSid = 1;
        private static long nextOrder = 1;
        private static long nextUid = 10000;
        // Role ids carry a seven-digit prefix, which the client drops where it shows an id
        // (PlayerDetialWindow: 100000112345 shows as "12345").
        private static long nextPlayerId = 100000110000;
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
                worldChatFreeTimes = Tables.Int(Tables.Row("RefVIP", "VIPLevel", s.NewPlayer("vipLevel", 0).ToString()), "DailyFreeWorldChatCount", 0),
                soulStone = s.NewPlayer("soulStone", 0),
                fame = s.NewPlayer("fame", 0),
                dreamCoins = s.NewPlayer("dreamCoins", 0),
                skillPoint = s.NewPlayer("skillPoint", 0),
                friendPoint = s.NewPlayer("friendPoint", 0),
                createTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                guideFinished = s.NewPlayer("guideDone", 0) != 0 ? AssetSource.GuideGroups() : string.Empty,
            };
            players[p.id] = p;
            return p;
        }

        public static int OnlineCount()
        {
            int n = 0;
            foreach (Player p in players.Values)
            {
                if (p.online)
                {
                    n++;
                }
            }
            return n;
        }

        public static Player FindPlayerByName(string name)
        {
            foreach (Player p in players.Values)
            {
                if (string.Equals(p.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return p;
                }
            }
            return null;
        }

        public static Guild AddGuild(Player master, string name, int icon)
        {
            Guild g = new Guild { sid = nextGuildSid++, name = name, icon = icon, masterId = master.id };
            g.members[master.id] = 1;
            g.joinTime[master.id] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            guilds[g.sid] = g;
            master.guildSid = g.sid;
            return g;
        }

        /// <summary> A mail of a RefMail row: its title, text, prize and time limits come from the table. </summary>
        public static Mail AddMail(Player p, int mailId)
        {
            Dictionary<string, string> row = Tables.Row("RefMail", "ID", mailId.ToString());
            if (row == null)
            {
                return null;
            }
            Mail m = new Mail
            {
                sId = nextMailSid++,
                mailId = mailId,
                title = row["Title"],
                messageContent = row["MessageContent"],
                prizeId = Tables.Int(row, "PrizeID", 0),
                pickUpTimeLimit = Tables.Int(row, "PickUpTimeLimit", 0),
                readRemainTime = Tables.Int(row, "ReadRemainTime", 0),
                mailType = row["MailType"],
                sendTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            p.mails.Add(m);
            return m;
        }

        public static Order AddOrder(Player p, int goodsId)
        {
            Order o = new Order { orderId = p.id + "-" + (nextOrder++), goodsId = goodsId, time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            p.orders.Add(o);
            return o;
        }

        public static Card AddCard(Player p, int cardId)
        {
            // Level and star level of the card's RefCard row (StarLevel "1,5": starting star, highest).
            Dictionary<string, string> row = Tables.Row("RefCard", "ID", cardId.ToString());
            Card c = new Card { sid = nextSid++, cardId = cardId, level = Tables.Int(row, "CardLevel", 1), starLevel = Tables.Int(row, "StarLevel", 1) };
            p.cards.Add(c);
            if (!p.manualCards.Contains(cardId))
            {
                p.manualCards.Add(cardId);
            }
            return c;
        }
    }
}
