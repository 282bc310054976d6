// Stand-in for the game server: the gem puzzle (three-match, main 0x17, 60..6a). Each player has a
// board of 5 x 5 gems (blue, red, purple), scores by colour, and settings.puzzleLinkTimes links a day.
// 17/60 opens the puzzle: the board (17/67), the links left (17/68), the scores (17/69) and the
// RefPuzzleBoxScore chests (17/6a) are pushed before the reply. 17/61 (a dragged link) takes one link
// for three or more gems of one colour of the board: each adds one point to its colour, the gems above
// fall into their places, and the new gems at the columns' tops come back as the link's drops. 17/62
// (the crystal link) clears the whole board for RefFactor CrystalLinkCostTimes links and
// CrystalLinkCostCrystal crystal: every gem adds one point to its colour, and the new board comes back
// as the link's drops. 17/66 opens a RefPuzzleBoxScore chest whose colour reached its needScore, once:
// its rewardID is given. 17/64 ranks this server's players by their score, from RefGeneral
// ThreeMatchRankMinScore; 17/65 the log: the last link's gems and score (17/61 or 17/62), no link prize
// now, and the prizes of the chests opened. 17/63 buys links of the day, within RefVIP BuyPuzzleLinkTimes, for
// RefCrystalPrice BuyPuzzleLinkTimes of each buy's row (the client reads no reply: 17/68 is pushed).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;
using core.ProtoEnum;
using core.Puzzle;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The puzzle board: column x row -> colour. </summary>
        public PuzzleColor[,] puzzleBoard;
        /// <summary> Puzzle score by colour. </summary>
        public Dictionary<PuzzleColor, int> puzzleScores = new Dictionary<PuzzleColor, int>();
        /// <summary> The RefPuzzleBoxScore chests opened (their IDs). </summary>
        public List<int> puzzleBoxes = new List<int>();
        /// <summary> The last link's gems and the score it gave (17/65). </summary>
        public int puzzleLastLink;
        public int puzzleLastScore;
    }

    public partial class GameServerStub
    {
        private const int PuzzleSize = 5;
        private const int DailyPuzzleLinks = 7000;
        private const int DailyPuzzleLinksBought = 7001;
        private static readonly PuzzleColor[] PuzzleColors = { PuzzleColor.BLUE, PuzzleColor.RED, PuzzleColor.PURPLE };
        private static readonly Random puzzleRandom = new Random();

        private void RegisterPuzzle()
        {
            On("Puzzle_ReqInfo", OnPuzzleReqInfo);
            On("Puzzle_Link", OnPuzzleLink);
            On("Puzzle_CrystalLink", OnPuzzleCrystalLink);
            On("Puzzle_OpenTreasureBox", OnPuzzleOpenTreasureBox);
            On("Puzzle_GetRankList", OnPuzzleGetRankList);
            On("Puzzle_GetPrizeLogList", OnPuzzleGetPrizeLogList);
            On("Puzzle_BuyLinkTimes", OnPuzzleBuyLinkTimes);
        }

        private void OnPuzzleReqInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                conn.Reply(packet, new c2g.S_Puzzle_ReqInfo.data { result = GeneralErrorResult.kNotActive });
                return;
            }
            if (p.puzzleBoard == null)
            {
                p.puzzleBoard = new PuzzleColor[PuzzleSize, PuzzleSize];
                NewPuzzles(p);
            }
            c2g.S_Puzzle_ClearPuzzles.data board = new c2g.S_Puzzle_ClearPuzzles.data();
            board.newPuzzles.AddRange(PuzzleItems(p));
            conn.Send(0x17, 0x67, board);
            PushPuzzleState(conn, p);
            conn.Reply(packet, new c2g.S_Puzzle_ReqInfo.data { result = GeneralErrorResult.OK });
        }

        /// <summary> 17/61: the dragged gems, three or more of one colour as the board holds them, for one link. </summary>
        private void OnPuzzleLink(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            List<PuzzleItem> linked = packet.GetPacketData<c2g.C_Puzzle_Link.data>().linkedPuzzles;
            if (p == null || p.puzzleBoard == null || PuzzleLinksLeft(p) < 1 || linked.Count < 3
                || linked.Any(item => item.color != linked[0].color || p.puzzleBoard[item.x, item.y] != item.color))
            {
                conn.Reply(packet, new c2g.S_Puzzle_Link.data { result = GeneralErrorResult.kNotActive });
                return;
            }
            p.daily[DailyPuzzleLinks] = p.daily.TryGetValue(DailyPuzzleLinks, out int used) ? used + 1 : 1;
            p.puzzleScores[linked[0].color] = (p.puzzleScores.TryGetValue(linked[0].color, out int score) ? score : 0) + linked.Count;
            p.puzzleLastLink = p.puzzleLastScore = linked.Count;
            c2g.S_Puzzle_Link.data reply = new c2g.S_Puzzle_Link.data { result = GeneralErrorResult.OK };
            for (int x = 0; x < PuzzleSize; x++)
            {
                // The column's gems left, bottom up, then new ones on top: those are the drops.
                List<PuzzleColor> column = Enumerable.Range(0, PuzzleSize)
                    .Where(y => !linked.Any(item => item.x == x && item.y == y)).Select(y => p.puzzleBoard[x, y]).ToList();
                for (int y = 0; y < PuzzleSize; y++)
                {
                    p.puzzleBoard[x, y] = y < column.Count ? column[y] : PuzzleColors[puzzleRandom.Next(PuzzleColors.Length)];
                    if (y >= column.Count)
                    {
                        reply.dropPuzzles.Add(new PuzzleItem { x = x, y = y, color = p.puzzleBoard[x, y] });
                    }
                }
            }
            PushPuzzleState(conn, p);
            conn.Reply(packet, reply);
        }

        /// <summary> 17/62: the whole board is linked at once, paid with links and crystal. </summary>
        private void OnPuzzleCrystalLink(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int times = Tables.Int(Tables.Row("RefFactor", "ID", "CrystalLinkCostTimes"), "Value", 1);
            int cost = Tables.Int(Tables.Row("RefFactor", "ID", "CrystalLinkCostCrystal"), "Value", 0);
            if (p == null || p.puzzleBoard == null || PuzzleLinksLeft(p) < times || p.crystal < cost)
            {
                conn.Reply(packet, new c2g.S_Puzzle_CrystalLink.data { result = GeneralErrorResult.kNotActive });
                return;
            }
            p.daily[DailyPuzzleLinks] = p.daily.TryGetValue(DailyPuzzleLinks, out int used) ? used + times : times;
            p.crystal -= cost;
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeCrystal, value = p.crystal });
            foreach (PuzzleColor color in p.puzzleBoard)
            {
                p.puzzleScores[color] = (p.puzzleScores.TryGetValue(color, out int score) ? score : 0) + 1;
            }
            p.puzzleLastLink = p.puzzleLastScore = p.puzzleBoard.Length;
            NewPuzzles(p);
            c2g.S_Puzzle_CrystalLink.data reply = new c2g.S_Puzzle_CrystalLink.data { result = GeneralErrorResult.OK };
            reply.dropPuzzles.AddRange(PuzzleItems(p));
            PushPuzzleState(conn, p);
            conn.Reply(packet, reply);
        }

        /// <summary> 17/66: a chest not opened yet whose colour's score reached its needScore; the chests are pushed again. </summary>
        private void OnPuzzleOpenTreasureBox(Connection conn, NetworkPacket packet)
        {
            c2g.C_Puzzle_OpenTreasureBox.data req = packet.GetPacketData<c2g.C_Puzzle_OpenTreasureBox.data>();
            Player p = conn.player;
            Dictionary<string, string> box = Tables.Rows("RefPuzzleBoxScore").FirstOrDefault(row => BoxColor(row) == req.color && Tables.Int(row, "index", -1) == req.index);
            c2g.S_Puzzle_OpenTreasureBox.data reply = new c2g.S_Puzzle_OpenTreasureBox.data { result = GeneralErrorResult.kNotActive };
            if (p != null && box != null && !p.puzzleBoxes.Contains(Tables.Int(box, "ID", 0))
                && (p.puzzleScores.TryGetValue(req.color, out int score) ? score : 0) >= Tables.Int(box, "needScore", 0))
            {
                p.puzzleBoxes.Add(Tables.Int(box, "ID", 0));
                GiveReward(conn, Tables.Int(box, "rewardID", 0), reply.prizes);
                reply.result = GeneralErrorResult.OK;
                PushPuzzleState(conn, p);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> 17/64: this server's players whose score reached RefGeneral ThreeMatchRankMinScore, the highest first. </summary>
        private void OnPuzzleGetRankList(Connection conn, NetworkPacket packet)
        {
            int min = (int)General("ThreeMatchRankMinScore", 1800);
            c2g.S_Puzzle_GetRankList.data reply = new c2g.S_Puzzle_GetRankList.data();
            if (conn.player != null)
            {
                reply.ranks.AddRange(ServerPlayers(conn.player).Where(x => x.puzzleScores.Values.Sum() >= min).OrderByDescending(x => x.puzzleScores.Values.Sum()).ThenBy(x => x.id)
                    .Select(x => new PuzzleRank { cid = x.id, playerName = x.name, guildName = GuildName(x), icon = x.iconId, iconBorder = x.borderId, score = x.puzzleScores.Values.Sum() }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> 17/65: the last link's gems and score, its prize (none: links give no prize here) and the log, the chests' prizes summed by item (three kinds). </summary>
        private void OnPuzzleGetPrizeLogList(Connection conn, NetworkPacket packet)
        {
            c2g.S_Puzzle_GetPrizeLogList.data reply = new c2g.S_Puzzle_GetPrizeLogList.data();
            if (conn.player != null)
            {
                reply.lastLinkNum = conn.player.puzzleLastLink;
                reply.lastScore = conn.player.puzzleLastScore;
                List<KeyValuePair<int, int>> items = conn.player.puzzleBoxes.SelectMany(id => RewardItems(Tables.Int(Tables.Row("RefPuzzleBoxScore", "ID", id.ToString()), "rewardID", 0)))
                    .GroupBy(item => item.Key).Select(g => new KeyValuePair<int, int>(g.Key, g.Sum(item => item.Value))).ToList();
                Func<int, KeyValuePair<int, int>> at = i => i < items.Count ? items[i] : default(KeyValuePair<int, int>);
                reply.prizes.Add(new PuzzlePrize());
                reply.prizes.Add(new PuzzlePrize { uItemID1 = at(0).Key, uItemCount1 = at(0).Value, uItemID2 = at(1).Key, uItemCount2 = at(1).Value, uItemID3 = at(2).Key, uItemCount3 = at(2).Value });
            }
            conn.Reply(packet, reply);
        }

        private static PuzzleColor BoxColor(Dictionary<string, string> row)
        {
            return (PuzzleColor)Enum.Parse(typeof(PuzzleColor), row["color"]);
        }

        private int PuzzleLinksLeft(Player p)
        {
            ResetDaily(p);
            return settings.puzzleLinkTimes + PuzzleLinksBought(p) - (p.daily.TryGetValue(DailyPuzzleLinks, out int used) ? used : 0);
        }

        private static int PuzzleLinksBought(Player p)
        {
            return p.daily.TryGetValue(DailyPuzzleLinksBought, out int bought) ? bought : 0;
        }

        private void OnPuzzleBuyLinkTimes(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int count = packet.GetPacketData<c2g.C_Puzzle_BuyLinkTimes.data>().buyNum;
            ResetDaily(p);
            int bought = PuzzleLinksBought(p);
            if (count > 0 && bought + count <= Tables.Int(VipRow(p), "BuyPuzzleLinkTimes", 0)
                && Pay(conn, false, Enumerable.Range(bought, count).Sum(i => CrystalPrice(i, "BuyPuzzleLinkTimes"))))
            {
                p.daily[DailyPuzzleLinksBought] = bought + count;
            }
            PushPuzzleState(conn, p);
        }

        private static void NewPuzzles(Player p)
        {
            for (int x = 0; x < PuzzleSize; x++)
            {
                for (int y = 0; y < PuzzleSize; y++)
                {
                    p.puzzleBoard[x, y] = PuzzleColors[puzzleRandom.Next(PuzzleColors.Length)];
                }
            }
        }

        /// <summary> The board column by column, bottom up, as the client fills its columns. </summary>
        private static IEnumerable<PuzzleItem> PuzzleItems(Player p)
        {
            for (int y = 0; y < PuzzleSize; y++)
            {
                for (int x = 0; x < PuzzleSize; x++)
                {
                    yield return new PuzzleItem { x = x, y = y, color = p.puzzleBoard[x, y] };
                }
            }
        }

        /// <summary> The links left (17/68), the scores (17/69) and the RefPuzzleBoxScore chests, those opened marked (17/6a). </summary>
        private void PushPuzzleState(Connection conn, Player p)
        {
            conn.Send(0x17, 0x68, new c2g.S_Puzzle_LinkTimesUpdate.data { times = PuzzleLinksLeft(p), boughtTimes = PuzzleLinksBought(p) });
            Func<PuzzleColor, int> score = color => p.puzzleScores.TryGetValue(color, out int s) ? s : 0;
            conn.Send(0x17, 0x69, new c2g.S_Puzzle_ScoreUpdate.data { blue = score(PuzzleColor.BLUE), red = score(PuzzleColor.RED), purple = score(PuzzleColor.PURPLE) });
            c2g.S_Puzzle_TreasureBoxUpdate.data boxes = new c2g.S_Puzzle_TreasureBoxUpdate.data();
            boxes.boxes.AddRange(Tables.Rows("RefPuzzleBoxScore").Select(row => new TreaureBox
            {
                color = BoxColor(row),
                index = Tables.Int(row, "index", 0),
                isOpen = p.puzzleBoxes.Contains(Tables.Int(row, "ID", 0)) ? 1 : 0,
            }));
            conn.Send(0x17, 0x6a, boxes);
        }
    }
}
