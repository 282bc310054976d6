// Stand-in for the game server: the board adventure (rich risk). A chapter of RefRichRiskChapter lists
// its squares in walking order in its Squares column (read by this server only: Start, Reward:event,
// Lucky, Shop:event, Bandit:event, End), laid along the board's rows (RefGeneral RichRiskMaxWidth), each leading to the next.
// 17/40 the player's chapter and square; 17/43 the dice left (settings richRiskDice a day), the lucky
// dice and the move waiting; 17/41 a roll (a free die, else one bought for RefCrystalPrice
// BuyRichRiskDicePrice crystal within RefVIP DailyRichRiskBuyDiceLimit a day; a lucky die moves the
// number asked); 17/42 the square the roll reaches: a reward square gives its event's RewardId (a
// RefRichRiskEvent column read by this server only), a lucky square a lucky die, the end square the
// chapter's prize (the first RefReward of the items of its RefRichRiskReward, of its RewardId and the team
// level, each between its least and most); the board asked for from there (17/40) is the next chapter's, after the last the first's. A move
// scores the squares it walks; 17/4a ranks the players by
// score while the RichRiskRank activity (its RefActivity row) runs; its Stages are the score prizes (17/43,
// taken with 17/48), its Rewards their prizes and then the rank prizes. A shop square sells its event's
// RewardId and its ScoreReward (a RefReward whose counts are score) for its Cost (17/47) once a chapter; a bandit
// square's rival (the first other player of the arena's ranking, shown as its head icon's card) is fought (17/44),
// and a win (17/45) beats it once a chapter for its event's RewardId.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        public int richChapter = 1;
        public int richSquare;
        public int richMove;
        public int richLuckyDice;
        public int richScore;
        /// <summary> The squares of the chapter done: a shop's goods bought, a bandit beaten. </summary>
        public List<int> richDone = new List<int>();
    }

    public partial class GameServerStub
    {
        // Dice bought today, under the client's daily type (04/01); the free dice rolled today are kept beside it.
        private const int DailyRichRiskBought = (int)DailyRefresh_ValueType.RichRiskBuyDiceTime_128;
        public const int DailyRichRiskRolled = 6200;

        private readonly Random richRiskDice = new Random();

        private void RegisterRichRisk()
        {
            On("RichRiskMap", OnRichRiskMap);
            On("RichRiskPlayerInfo", (c, p) => c.Reply(p, RichRiskPlayerInfo(c.player)));
            On("RichRiskDice", OnRichRiskDice);
            On("RichRiskSelectDest", OnRichRiskSelectDest);
            On("RichRiskRankList", OnRichRiskRankList);
            On("RichRiskExchange", OnRichRiskExchange);
            On("ReceiveDailyReward", OnRichRiskScorePrize);
            On("RichRiskBeginFight", (c, p) => { if (RichRiskBandit(c.player)) c.Reply(p, new c2g.S_RichRiskBeginFight.data { rslt = core.ProtoEnum.RichRiskResult.Success }); });
            On("RichRiskCommitFight", OnRichRiskCommitFight);
        }

        /// <summary> A chapter's squares in walking order: (kind, event id). </summary>
        private static List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> RichRiskSquares(int chapter)
        {
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = new List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>>();
            Dictionary<string, string> row = Tables.Row("RefRichRiskChapter", "ID", chapter.ToString());
            string cell;
            if (row == null || !row.TryGetValue("Squares", out cell))
            {
                return squares;
            }
            foreach (string square in cell.Split(',').Where(s => s.Length > 0))
            {
                string[] parts = square.Split(':');
                int eventId = parts.Length > 1 ? int.Parse(parts[1]) : 0;
                squares.Add(new KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>((core.ProtoEnum.RichRiskNodeType)Enum.Parse(typeof(core.ProtoEnum.RichRiskNodeType), parts[0]), eventId));
            }
            return squares;
        }

        /// <summary> The tile of the square at this place of the walk: along the first row, back along the next, and so on. </summary>
        private static core.RichRisk.Node RichRiskTile(int index)
        {
            int width = Math.Max(1, (int)General("RichRiskMaxWidth", 1));
            int y = index / width;
            return new core.RichRisk.Node { x = y % 2 == 0 ? index % width : width - 1 - index % width, y = y };
        }

        private void OnRichRiskMap(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = p == null ? null : RichRiskSquares(p.richChapter);
            if (squares == null || squares.Count == 0)
            {
                return;
            }
            if (p.richSquare == squares.Count - 1)
            {
                // The board asked for from a chapter's end square: the next chapter's (after the last, the first's), from its start.
                p.richChapter = Tables.Row("RefRichRiskChapter", "ID", (p.richChapter + 1).ToString()) != null ? p.richChapter + 1 : 1;
                p.richSquare = 0;
                p.richDone.Clear();
                squares = RichRiskSquares(p.richChapter);
            }
            c2g.S_RichRiskMap.data reply = new c2g.S_RichRiskMap.data
            {
                rslt = core.ProtoEnum.RichRiskResult.Success,
                mapIndex = p.richChapter,
                mapCount = Tables.Rows("RefRichRiskChapter").Count,
                position = RichRiskTile(p.richSquare),
            };
            for (int i = 0; i < squares.Count; i++)
            {
                reply.nodes.Add(RichRiskNodeInfo(p, squares, i));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Square i of the board: its tile, kind, event, the next square, and a shop's goods (its event's RewardId for its Cost, a RefReward too; once a chapter). </summary>
        private static core.RichRisk.NodeInfo RichRiskNodeInfo(Player p, List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares, int i)
        {
            core.RichRisk.Node tile = RichRiskTile(i);
            core.RichRisk.NodeInfo node = new core.RichRisk.NodeInfo { x = tile.x, y = tile.y, type = squares[i].Key, eventId = squares[i].Value };
            if (i + 1 < squares.Count)
            {
                node.nextList.Add(RichRiskTile(i + 1));
            }
            if (squares[i].Key == core.ProtoEnum.RichRiskNodeType.Shop)
            {
                Dictionary<string, string> row = Tables.Row("RefRichRiskEvent", "ID", squares[i].Value.ToString());
                node.goods.Add(new core.RichRisk.Exchange
                {
                    exchangeID = squares[i].Value,
                    condition = PrizeItems(Tables.Int(row, "Cost", 0)).FirstOrDefault(),
                    rewardItem = PrizeItems(Tables.Int(row, "RewardId", 0)).FirstOrDefault(),
                    rewardScore = PrizeItems(Tables.Int(row, "ScoreReward", 0)).FirstOrDefault(),
                    surplus = p.richDone.Contains(i) ? 0 : 1,
                });
            }
            if (squares[i].Key == core.ProtoEnum.RichRiskNodeType.Bandit)
            {
                Player rival = ArenaRanked(p).FirstOrDefault(o => o != p);
                node.avatar = new core.RichRisk.Avatar { cid = rival == null ? 0 : rival.id, refid = rival == null ? 0 : rival.iconId, isAlive = rival != null && !p.richDone.Contains(i) };
            }
            return node;
        }

        /// <summary> The player stands on a bandit square whose rival (the first other player of the arena's ranking) is not beaten. </summary>
        private static bool RichRiskBandit(Player p)
        {
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = p == null ? null : RichRiskSquares(p.richChapter);
            return p != null && p.richSquare < squares.Count && squares[p.richSquare].Key == core.ProtoEnum.RichRiskNodeType.Bandit
                && RichRiskNodeInfo(p, squares, p.richSquare).avatar.isAlive;
        }

        /// <summary> A bandit's fight ended (17/45, result 0 a win): a win beats it and gives its event's RewardId; the square's new state (17/46). </summary>
        private void OnRichRiskCommitFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_RichRiskCommitFight.data req = packet.GetPacketData<c2g.C_RichRiskCommitFight.data>();
            Player p = conn.player;
            if (!RichRiskBandit(p))
            {
                return;
            }
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = RichRiskSquares(p.richChapter);
            if (req.result == 0)
            {
                p.richDone.Add(p.richSquare);
                GiveReward(conn, Tables.Int(Tables.Row("RefRichRiskEvent", "ID", squares[p.richSquare].Value.ToString()), "RewardId", 0));
                conn.Send(0x17, 0x46, new c2g.S_RichRiskNotifyNodeChanged.data { node = RichRiskTile(p.richSquare), info = RichRiskNodeInfo(p, squares, p.richSquare) });
            }
            conn.Reply(packet, new c2g.S_RichRiskCommitFight.data { rslt = core.ProtoEnum.RichRiskResult.Success, score = p.richScore });
        }

        private c2g.S_RichRiskPlayerInfo.data RichRiskPlayerInfo(Player p)
        {
            c2g.S_RichRiskPlayerInfo.data info = new c2g.S_RichRiskPlayerInfo.data { rslt = core.ProtoEnum.RichRiskResult.Ok };
            if (p != null)
            {
                ResetDaily(p);
                int rolled;
                p.daily.TryGetValue(DailyRichRiskRolled, out rolled);
                info.dice = Math.Max(0, settings.richRiskDice - rolled);
                info.luckyDice = p.richLuckyDice;
                info.moveNumber = p.richMove;
                info.position = RichRiskTile(p.richSquare);
                info.score = p.richScore;
                Dictionary<string, string> row = ActivityRow("RichRiskRank");
                List<int> stages = Ints(row, "Stages"), rewards = Ints(row, "Rewards");
                for (int i = 0; i < stages.Count; i++)
                {
                    core.StageAwardInfo.data stage = new core.StageAwardInfo.data { stage = stages[i], lv = stages[i], rewardID = rewards[i], status = StageStatus(p, ActivityId(row), stages[i], p.richScore >= stages[i]) };
                    stage.itemList.AddRange(PrizeItems(rewards[i]));
                    info.dailyRewards.Add(stage);
                }
            }
            return info;
        }

        /// <summary> The score prizes asked for (17/48, their RefReward ids) that the score reached and that were not taken. </summary>
        private void OnRichRiskScorePrize(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReceiveDailyReward.data req = packet.GetPacketData<c2g.C_ReceiveDailyReward.data>();
            Dictionary<string, string> row = ActivityRow("RichRiskRank");
            List<int> stages = Ints(row, "Stages"), rewards = Ints(row, "Rewards");
            c2g.S_ReceiveDailyReward.data reply = new c2g.S_ReceiveDailyReward.data { rslt = core.ProtoEnum.RichRiskResult.Ok };
            for (int i = 0; conn.player != null && i < stages.Count; i++)
            {
                if (req.idList.Contains(rewards[i]) && ClaimStage(conn, ActivityId(row), stages[i], rewards[i], conn.player.richScore >= stages[i]))
                {
                    reply.idList.Add(rewards[i]);
                }
            }
            conn.Reply(packet, reply);
            conn.Send(0x17, 0x43, RichRiskPlayerInfo(conn.player));
        }

        /// <summary> Buys the goods of the shop square the player stands on (17/47), pushing the square's new state (17/46). </summary>
        private void OnRichRiskExchange(Connection conn, NetworkPacket packet)
        {
            c2g.C_RichRiskExchange.data req = packet.GetPacketData<c2g.C_RichRiskExchange.data>();
            Player p = conn.player;
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = p == null ? null : RichRiskSquares(p.richChapter);
            if (p == null || p.richSquare >= squares.Count || squares[p.richSquare].Key != core.ProtoEnum.RichRiskNodeType.Shop
                || squares[p.richSquare].Value != req.exchangeID || p.richDone.Contains(p.richSquare))
            {
                return;
            }
            Dictionary<string, string> row = Tables.Row("RefRichRiskEvent", "ID", req.exchangeID.ToString());
            List<KeyValuePair<int, int>> cost = RewardItems(Tables.Int(row, "Cost", 0));
            if (!CanPay(p, cost))
            {
                return;
            }
            PayAll(conn, cost);
            GiveReward(conn, Tables.Int(row, "RewardId", 0));
            p.richScore += RewardItems(Tables.Int(row, "ScoreReward", 0)).Sum(item => item.Value);
            p.richDone.Add(p.richSquare);
            conn.Send(0x17, 0x46, new c2g.S_RichRiskNotifyNodeChanged.data { node = RichRiskTile(p.richSquare), info = RichRiskNodeInfo(p, squares, p.richSquare) });
            conn.Reply(packet, new c2g.S_RichRiskExchange.data { rslt = core.ProtoEnum.RichRiskResult.Success, exchangeID = req.exchangeID });
            conn.Send(0x17, 0x43, RichRiskPlayerInfo(p));
        }

        /// <summary> A roll while no move waits and the chapter is not walked to its end. </summary>
        private void OnRichRiskDice(Connection conn, NetworkPacket packet)
        {
            c2g.C_RichRiskDice.data req = packet.GetPacketData<c2g.C_RichRiskDice.data>();
            Player p = conn.player;
            if (p == null || p.richMove > 0 || p.richSquare >= RichRiskSquares(p.richChapter).Count - 1)
            {
                return;
            }
            ResetDaily(p);
            int number;
            if (req.lucky)
            {
                if (p.richLuckyDice <= 0 || req.number < 1 || req.number > 6)
                {
                    return;
                }
                p.richLuckyDice--;
                number = req.number;
            }
            else
            {
                int rolled, bought;
                p.daily.TryGetValue(DailyRichRiskRolled, out rolled);
                p.daily.TryGetValue(DailyRichRiskBought, out bought);
                if (rolled >= settings.richRiskDice)
                {
                    Dictionary<string, string> vip = Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString());
                    int price = Tables.Int(Tables.Row("RefCrystalPrice", "Index", bought.ToString()), "BuyRichRiskDicePrice", int.MaxValue);
                    if (bought >= Tables.Int(vip, "DailyRichRiskBuyDiceLimit", 0) || !Pay(conn, false, price))
                    {
                        return;
                    }
                    p.daily[DailyRichRiskBought] = bought + 1;
                    conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = DailyRichRiskBought, value = bought + 1 } });
                }
                else
                {
                    p.daily[DailyRichRiskRolled] = rolled + 1;
                }
                number = richRiskDice.Next(1, 7);
            }
            p.richMove = number;
            conn.Reply(packet, new c2g.S_RichRiskDice.data { rslt = core.ProtoEnum.RichRiskResult.Success, number = number });
            conn.Send(0x17, 0x43, RichRiskPlayerInfo(p));
        }

        /// <summary> Moves to the square the waiting roll reaches (the end square when the roll goes past it) and gives what it holds. </summary>
        private void OnRichRiskSelectDest(Connection conn, NetworkPacket packet)
        {
            c2g.C_RichRiskSelectDest.data req = packet.GetPacketData<c2g.C_RichRiskSelectDest.data>();
            Player p = conn.player;
            List<KeyValuePair<core.ProtoEnum.RichRiskNodeType, int>> squares = p == null ? null : RichRiskSquares(p.richChapter);
            if (p == null || p.richMove <= 0 || squares.Count == 0)
            {
                return;
            }
            int dest = Math.Min(p.richSquare + p.richMove, squares.Count - 1);
            core.RichRisk.Node tile = RichRiskTile(dest);
            if (tile.x != req.x || tile.y != req.y)
            {
                return;
            }
            p.richScore += dest - p.richSquare;
            p.richSquare = dest;
            p.richMove = 0;
            c2g.S_RichRiskSelectDest.data reply = new c2g.S_RichRiskSelectDest.data { rslt = core.ProtoEnum.RichRiskResult.Success, dest = tile };
            switch (squares[dest].Key)
            {
                case core.ProtoEnum.RichRiskNodeType.Reward:
                    reply.prize = Tables.Int(Tables.Row("RefRichRiskEvent", "ID", squares[dest].Value.ToString()), "RewardId", 0);
                    GiveReward(conn, reply.prize);
                    break;
                case core.ProtoEnum.RichRiskNodeType.Lucky:
                    p.richLuckyDice++;
                    break;
                case core.ProtoEnum.RichRiskNodeType.End:
                    reply.prize = RichRiskChapterPrize(conn);
                    break;
            }
            conn.Reply(packet, reply);
            conn.Send(0x17, 0x43, RichRiskPlayerInfo(p));
        }

        /// <summary> The ranking by score (17/4a) and its rank prizes (the RichRiskRank row's Rewards). </summary>
        private void OnRichRiskRankList(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "RichRiskRank");
            c2g.S_RichRiskRankList.data reply = new c2g.S_RichRiskRankList.data();
            if (row != null)
            {
                int stages = Ints(row, "Stages").Count;
                reply.info = new core.RichRisk.ActivityInfo { beginTime = ActivityBegin(row), endTime = ActivityEnd(row), rankLimit = Ints(row, "Rewards").Count - stages };
                reply.rank = ActivityRank(conn.player, x => x.richScore, reply.rankList);
                reply.score = conn.player.richScore;
                reply.rewards.AddRange(RankAwards(row, stages));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The chapter's prize for the team level: the first RefReward of its PrizeList's items, each between its least and most; its id. </summary>
        private int RichRiskChapterPrize(Connection conn)
        {
            Player p = conn.player;
            int group = Tables.Int(Tables.Row("RefRichRiskChapter", "ID", p.richChapter.ToString()), "RewardId", 0);
            Dictionary<string, string> row = Tables.Rows("RefRichRiskReward").FirstOrDefault(r => Tables.Int(r, "RewardId", -1) == group
                && p.teamLevel >= Tables.Int(r, "MinLevel", 0) && (Tables.Int(r, "MaxLevel", 0) == 0 || p.teamLevel <= Tables.Int(r, "MaxLevel", 0)));
            List<int> items = Ints(row, "PrizeList"), least = Ints(row, "PrizeMinList"), most = Ints(row, "PrizeMaxList");
            int prize = Tables.Int(Tables.Rows("RefReward").FirstOrDefault(r => Ints(r, "ItemList").SequenceEqual(items)
                && Ints(r, "ItemCountList").Where((count, i) => i < least.Count && i < most.Count && count >= least[i] && count <= most[i]).Count() == items.Count), "ID", 0);
            GiveReward(conn, prize);
            return prize;
        }
    }
}
