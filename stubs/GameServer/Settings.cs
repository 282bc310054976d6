// Stand-in for the game's servers: the stand-in's own settings (appsettings.json beside the program,
// overridden by command-line arguments such as --gamePort 9101).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class CrystalGoods
    {
        public int goodsId;
        public int amount;
        public int price;
        public string title;
    }

    public class TimeLimitGoods
    {
        public int itemId;
        public int count;
        public int price;
        public int discount;
        public string money;
    }

    public class Settings
    {
        public string host = "127.0.0.1";
        public int centerPort = 9000;
        public int gamePort = 9001;
        public int serverId = 1;
        public string serverName = "Local";
        /// <summary> Players online at which the server list shows the server busy (half: fine). </summary>
        public int serverCapacity = 1000;
        /// <summary> Length of a ladder arena season in days; seasons follow each other from ladderSeasonBegin (unix seconds; 0: the server's opening). </summary>
        public int ladderSeasonDays = 14;
        public long ladderSeasonBegin;
        /// <summary> The arena's seasons (the weeks of its weekly ranking) follow each other from this (unix seconds; 0: the server's opening). </summary>
        public long arenaSeasonBegin;
        /// <summary> Seconds the climb tower's sweep takes for each floor it sweeps. </summary>
        public int endlessSweepSeconds = 5;
        /// <summary> Energy of the maze (search level) a player starts each day with: the team's life for the day's maze fights. </summary>
        public int mazeEnergy = 3000;
        /// <summary> Links of the gem puzzle (three-match) a player may make each day. </summary>
        public int puzzleLinkTimes = 10;
        /// <summary> Friendly duels (another player's team) a player may fight each day. </summary>
        public int friendFights = 3;
        /// <summary> The world boss fights each day from worldBossBegin minutes after midnight for worldBossMinutes. </summary>
        public int worldBossBegin = 0;
        public int worldBossMinutes = 1440;
        /// <summary> Free dice of the board adventure (rich risk) a player has each day. </summary>
        public int richRiskDice = 5;
        /// <summary> Days the special divination (the magic card draw) runs from the server's start. </summary>
        public int magicDrawDays = 7;
        /// <summary> Crystal draws (cards) between sure rare cards, counted down on the draw window; the legend draw's rate it shows. </summary>
        public int rareDrawTimes = 50;
        public int crystalDrawRate = 1;
        /// <summary> Luck (percent, to 100) each card of the special divination adds. </summary>
        public int magicDrawLuck = 10;
        /// <summary> Gold a guild mercenary's hire costs for each level of its card (its owner earns it). </summary>
        public int guildMercenaryPrice = 100;
        /// <summary> Crystal for the day's free world chat lines again. </summary>
        public int worldChatResetPrice = 10;
        /// <summary> Gold a player's leader hired for a level costs, and the percent of it its owner earns. </summary>
        public int friendMercenaryPrice = 200;
        public int friendMercenaryShare = 50;
        /// <summary> Arena score a won arena fight adds and a lost one takes; RefReward rows given for a win and a loss. </summary>
        public int arenaWinScore = 30;
        public int arenaLoseScore = 10;
        public int arenaWinReward;
        public int arenaLoseReward;
        /// <summary> Seconds after an arena fight before the next. </summary>
        public int arenaFightCD = 600;
        /// <summary> The championship runs each day from championshipBegin minutes after midnight (a fraction allowed) for championshipMinutes; a room's fight begins championshipReadySeconds after the sign-up. </summary>
        public double championshipBegin = 0;
        public int championshipMinutes = 1440;
        public int championshipReadySeconds = 12;
        /// <summary> RefReward rows of the championship: for taking part in a room, and for winning its fight. </summary>
        public int championshipJoinReward;
        public int championshipWinReward;
        /// <summary> Crystal goods the shop lists (C0970): goodsId, amount (crystal), price (in cents), title. Buying one only opens an order. </summary>
        public List<CrystalGoods> crystalGoods = new List<CrystalGoods>();
        /// <summary> Goods of the time-limited store (09/53): a RefUniformItem and its count, its price (discount: the price it sells at, 0 none) in Gold or Crystal; on sale to the day's end, once a day. </summary>
        public List<TimeLimitGoods> timeLimitGoods = new List<TimeLimitGoods>();
        /// <summary> Client version the center reports; empty: the client's own version is echoed. </summary>
        public string clientVersion = string.Empty;
        /// <summary> Port of the asset download source on host (files of assetFolder over HTTP); 0: none. </summary>
        public int assetPort = 9002;
        /// <summary> Folder the asset source serves; empty: assets/ beside the program. </summary>
        public string assetFolder = string.Empty;
        /// <summary> File of the asset-version table the center reports; empty: the shipped Data/RefAssetVersion. </summary>
        public string assetVersion = string.Empty;
        /// <summary> The salt the client's Account_MJ mixes into the login authcode. </summary>
        public string loginSalt = string.Empty;
        /// <summary> Game/Resources (tables); empty: found above the program's folder. </summary>
        public string resources = string.Empty;
        /// <summary> What a newly created role starts with. </summary>
        public Dictionary<string, int> newPlayer = new Dictionary<string, int>();
        /// <summary> Head icons (card ids) every player may pick (the icon list's system section). </summary>
        public List<int> headIcons = new List<int>();
        /// <summary> Head frames (RefBorder ids) a new role owns. </summary>
        public List<int> borders = new List<int>();
        /// <summary> Gift codes the server accepts, each with the RefReward prize it gives (once a player). </summary>
        public Dictionary<string, int> giftCodes = new Dictionary<string, int>();
        /// <summary> The game constants the client asks for (11/01), in order: entry i is constant i + 1. </summary>
        public List<string> gameConstants = new List<string>();
        /// <summary> The RefReward prize the first-purchase offer shows (given only for a paid first purchase). </summary>
        public int firstRechargePrize;
        /// <summary>
        /// The honor arena's seasons follow each other from honorArenaBegin (unix seconds; 0: the server's opening):
        /// sign-up, group fights and final, each this many seconds.
        /// </summary>
        public long honorArenaBegin;
        public int honorArenaSignUpSeconds = 172800;
        public int honorArenaGroupSeconds = 345600;
        public int honorArenaFinalSeconds = 86400;
        /// <summary> Likes a day in the honor arena's ranking, the crystal each gives, and the seconds after an honor fight before the next. </summary>
        public int honorArenaLikes = 3;
        public int honorArenaLikePrize = 5;
        public int honorArenaFightCD = 600;
        /// <summary> The points a won war final fight earns its attacker. </summary>
        public int guildFinalWinPoints = 10;
        /// <summary>
        /// The war final's sign-up runs each day from guildFinalSignUpBegin minutes after midnight (a fraction allowed) for
        /// guildFinalSignUpMinutes (0: none, the semifinals run); a guild of guildFinalMembers members or more signs up.
        /// </summary>
        public double guildFinalSignUpBegin;
        public int guildFinalSignUpMinutes;
        public int guildFinalMembers = 2;
        /// <summary> The RefReward prize a vote for a statue (a ranking's top three) gives. </summary>
        public int statueVotePrize;

        public int NewPlayer(string key, int fallback)
        {
            int value;
            return newPlayer.TryGetValue(key, out value) ? value : fallback;
        }

        public static Settings Load(string[] args)
        {
            Settings s = new Settings();
            string file = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--settings")
                {
                    file = args[i + 1];
                }
            }
            Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
            if (File.Exists(file))
            {
                values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
            }
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i].StartsWith("--"))
                {
                    values[args[i].Substring(2)] = JsonDocument.Parse(JsonSerializer.Serialize(args[i + 1])).RootElement;
                }
            }
            foreach (KeyValuePair<string, JsonElement> kv in values)
            {
                switch (kv.Key)
                {
                    case "host": s.host = kv.Value.GetString(); break;
                    case "centerPort": s.centerPort = Int(kv.Value); break;
                    case "gamePort": s.gamePort = Int(kv.Value); break;
                    case "serverId": s.serverId = Int(kv.Value); break;
                    case "serverName": s.serverName = kv.Value.GetString(); break;
                    case "clientVersion": s.clientVersion = kv.Value.GetString(); break;
                    case "loginSalt": s.loginSalt = kv.Value.GetString(); break;
                    case "resources": s.resources = kv.Value.GetString(); break;
                    case "assetPort": s.assetPort = Int(kv.Value); break;
                    case "assetFolder": s.assetFolder = kv.Value.GetString(); break;
                    case "assetVersion": s.assetVersion = kv.Value.GetString(); break;
                    case "serverCapacity": s.serverCapacity = Int(kv.Value); break;
                    case "ladderSeasonDays": s.ladderSeasonDays = Int(kv.Value); break;
                    case "ladderSeasonBegin": s.ladderSeasonBegin = kv.Value.GetInt64(); break;
                    case "arenaSeasonBegin": s.arenaSeasonBegin = kv.Value.GetInt64(); break;
                    case "endlessSweepSeconds": s.endlessSweepSeconds = Int(kv.Value); break;
                    case "mazeEnergy": s.mazeEnergy = Int(kv.Value); break;
                    case "puzzleLinkTimes": s.puzzleLinkTimes = Int(kv.Value); break;
                    case "friendFights": s.friendFights = Int(kv.Value); break;
                    case "worldBossBegin": s.worldBossBegin = Int(kv.Value); break;
                    case "worldBossMinutes": s.worldBossMinutes = Int(kv.Value); break;
                    case "richRiskDice": s.richRiskDice = Int(kv.Value); break;
                    case "magicDrawDays": s.magicDrawDays = Int(kv.Value); break;
                    case "rareDrawTimes": s.rareDrawTimes = Int(kv.Value); break;
                    case "crystalDrawRate": s.crystalDrawRate = Int(kv.Value); break;
                    case "magicDrawLuck": s.magicDrawLuck = Int(kv.Value); break;
                    case "firstRechargePrize": s.firstRechargePrize = Int(kv.Value); break;
                    case "guildMercenaryPrice": s.guildMercenaryPrice = Int(kv.Value); break;
                    case "worldChatResetPrice": s.worldChatResetPrice = Int(kv.Value); break;
                    case "friendMercenaryPrice": s.friendMercenaryPrice = Int(kv.Value); break;
                    case "friendMercenaryShare": s.friendMercenaryShare = Int(kv.Value); break;
                    case "arenaWinScore": s.arenaWinScore = Int(kv.Value); break;
                    case "arenaFightCD": s.arenaFightCD = Int(kv.Value); break;
                    case "arenaLoseScore": s.arenaLoseScore = Int(kv.Value); break;
                    case "arenaWinReward": s.arenaWinReward = Int(kv.Value); break;
                    case "arenaLoseReward": s.arenaLoseReward = Int(kv.Value); break;
                    case "championshipBegin": s.championshipBegin = kv.Value.GetDouble(); break;
                    case "championshipMinutes": s.championshipMinutes = Int(kv.Value); break;
                    case "championshipReadySeconds": s.championshipReadySeconds = Int(kv.Value); break;
                    case "championshipJoinReward": s.championshipJoinReward = Int(kv.Value); break;
                    case "championshipWinReward": s.championshipWinReward = Int(kv.Value); break;
                    case "honorArenaBegin": s.honorArenaBegin = kv.Value.GetInt64(); break;
                    case "honorArenaSignUpSeconds": s.honorArenaSignUpSeconds = Int(kv.Value); break;
                    case "honorArenaGroupSeconds": s.honorArenaGroupSeconds = Int(kv.Value); break;
                    case "honorArenaFinalSeconds": s.honorArenaFinalSeconds = Int(kv.Value); break;
                    case "honorArenaLikes": s.honorArenaLikes = Int(kv.Value); break;
                    case "honorArenaLikePrize": s.honorArenaLikePrize = Int(kv.Value); break;
                    case "honorArenaFightCD": s.honorArenaFightCD = Int(kv.Value); break;
                    case "guildFinalWinPoints": s.guildFinalWinPoints = Int(kv.Value); break;
                    case "guildFinalSignUpBegin": s.guildFinalSignUpBegin = kv.Value.GetDouble(); break;
                    case "guildFinalSignUpMinutes": s.guildFinalSignUpMinutes = Int(kv.Value); break;
                    case "guildFinalMembers": s.guildFinalMembers = Int(kv.Value); break;
                    case "statueVotePrize": s.statueVotePrize = Int(kv.Value); break;
                    case "crystalGoods":
                        foreach (JsonElement g in kv.Value.EnumerateArray())
                        {
                            s.crystalGoods.Add(new CrystalGoods
                            {
                                goodsId = Int(g.GetProperty("goodsId")),
                                amount = Int(g.GetProperty("amount")),
                                price = Int(g.GetProperty("price")),
                                title = g.GetProperty("title").GetString(),
                            });
                        }
                        break;
                    case "timeLimitGoods":
                        foreach (JsonElement g in kv.Value.EnumerateArray())
                        {
                            s.timeLimitGoods.Add(new TimeLimitGoods
                            {
                                itemId = Int(g.GetProperty("itemId")),
                                count = Int(g.GetProperty("count")),
                                price = Int(g.GetProperty("price")),
                                discount = Int(g.GetProperty("discount")),
                                money = g.GetProperty("money").GetString(),
                            });
                        }
                        break;
                    case "headIcons":
                        foreach (JsonElement e in kv.Value.EnumerateArray())
                        {
                            s.headIcons.Add(Int(e));
                        }
                        break;
                    case "borders":
                        foreach (JsonElement e in kv.Value.EnumerateArray())
                        {
                            s.borders.Add(Int(e));
                        }
                        break;
                    case "giftCodes":
                        foreach (JsonProperty p in kv.Value.EnumerateObject())
                        {
                            s.giftCodes[p.Name] = Int(p.Value);
                        }
                        break;
                    case "gameConstants":
                        foreach (JsonElement e in kv.Value.EnumerateArray())
                        {
                            s.gameConstants.Add(e.GetString());
                        }
                        break;
                    case "newPlayer":
                        foreach (JsonProperty p in kv.Value.EnumerateObject())
                        {
                            s.newPlayer[p.Name] = Int(p.Value);
                        }
                        break;
                }
            }
            return s;
        }

        private static int Int(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.String ? int.Parse(e.GetString()) : e.GetInt32();
        }
    }
}
