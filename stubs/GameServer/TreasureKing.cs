// Stand-in for the game server: the treasure king activity (its eAT_TreasureKing RefActivity row). Four cards
// are on show and five to pick from, both among the cards the card manual shows (RefCard IsShowCardManual);
// a pick (RefGeneral TreasureSelectTimes a day) of a card on show not yet found finds it and scores its
// group's RefTreasureCount AddNum; when the four are found the next group's four are shown. A refresh deals
// five new cards for a RefGeneral TreasureRefreshItem (a RefUniformItem) or TreasureRefreshCost crystal.
// The score prizes: Stages (scores) and Rewards (RefReward ids), all reached ones taken at once.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    /// <summary> A player's treasure king game: the group, the cards on show (found or not), the cards to pick from, the score. </summary>
    public class TreasureKing
    {
        public int group;
        public int score;
        public List<int> show = new List<int>();
        public List<int> found = new List<int>();
        public List<int> select = new List<int>();
    }

    public partial class Player
    {
        public TreasureKing treasureKing;
    }

    public partial class GameServerStub
    {
        private const int TreasureShowNum = 4;
        private const int TreasureSelectNum = 5;

        private void RegisterTreasureKing()
        {
            activityPanels["eAT_TreasureKing"] = (c, row) => c.Send(0x0c, 0x85, TreasureKingPanel(c.player, row));
            On("TreasureSelectCard", OnTreasureSelectCard);
            On("TreasureRefreshCard", OnTreasureRefreshCard);
            On("TreasureGetReward", OnTreasureGetReward);
        }

        /// <summary> `count` different cards of the card manual, at random. </summary>
        private static List<int> TreasureCards(int count)
        {
            return Tables.Rows("RefCard").Where(r => r["IsShowCardManual"] == "1").Select(r => int.Parse(r["ID"]))
                .OrderBy(c => activityRandom.Next()).Take(count).ToList();
        }

        private static TreasureKing TreasureGame(Player p)
        {
            if (p.treasureKing == null)
            {
                p.treasureKing = new TreasureKing { group = 1, show = TreasureCards(TreasureShowNum), select = TreasureCards(TreasureSelectNum) };
            }
            return p.treasureKing;
        }

        private static c2g.S_TreasureKingPanel.data TreasureKingPanel(Player p, Dictionary<string, string> row)
        {
            TreasureKing game = TreasureGame(p);
            List<int> scores = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            c2g.S_TreasureKingPanel.data panel = new c2g.S_TreasureKingPanel.data { titleName = row["Title"], curScore = game.score, maxScore = scores.Count > 0 ? scores.Max() : 1, curGroup = game.group };
            foreach (int card in game.show)
            {
                panel.showCardList.Add(new core.TreasureCardInfo.data { cardID = card, state = game.found.Contains(card) ? 1 : 0 });
            }
            panel.selectCardList.AddRange(game.select);
            for (int i = 0; i < scores.Count && i < rewards.Count; i++)
            {
                // One item a score: the prize's first (state 1: taken).
                core.UniformItem.data item = PrizeItems(rewards[i]).FirstOrDefault() ?? new core.UniformItem.data();
                item.score = scores[i];
                item.state = Claimed(p, ActivityId(row)).Contains(scores[i]) ? 1 : 0;
                panel.rewardList.Add(item);
            }
            return panel;
        }

        /// <summary> A pick (0c/86): one of the day's picks; a card on show not yet found scores. The panel follows the reply. </summary>
        private void OnTreasureSelectCard(Connection conn, NetworkPacket packet)
        {
            c2g.C_TreasureSelectCard.data req = packet.GetPacketData<c2g.C_TreasureSelectCard.data>();
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureKing");
            if (row == null)
            {
                return;
            }
            TreasureKing game = TreasureGame(conn.player);
            int key = (int)DailyRefresh_ValueType.TreasureKingSelectTimes;
            ResetDaily(conn.player);
            int used;
            conn.player.daily.TryGetValue(key, out used);
            if (used >= (int)General("TreasureSelectTimes", 0) || req.index < 0 || req.index >= game.select.Count || game.select[req.index] != req.cardId)
            {
                conn.Reply(packet, new c2g.S_TreasureSelectCard.data { success = false, index = req.index, score = game.score, group = game.group });
                return;
            }
            conn.player.daily[key] = used + 1;
            conn.Send(0x04, 0x02, new c2g.S_UpdateDailyRefreshValue.data { value = new core.DailyRefreshValue.data { type = key, value = used + 1 } });
            bool scored = game.show.Contains(req.cardId) && !game.found.Contains(req.cardId);
            if (scored)
            {
                game.found.Add(req.cardId);
                game.score += Tables.Int(Tables.Row("RefTreasureCount", "ID", game.group.ToString()), "AddNum", 0);
                if (game.found.Count == game.show.Count)
                {
                    game.group++;
                    game.show = TreasureCards(TreasureShowNum);
                    game.found.Clear();
                }
            }
            conn.Reply(packet, new c2g.S_TreasureSelectCard.data { success = scored, index = req.index, score = game.score, group = game.group });
            conn.Send(0x0c, 0x85, TreasureKingPanel(conn.player, row));
        }

        /// <summary> New cards to pick from (0c/87): a refresh item when held, else crystal. </summary>
        private void OnTreasureRefreshCard(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureKing");
            if (row == null)
            {
                return;
            }
            int item = Tables.Int(Tables.Row("RefUniformItem", "UniformID", ((int)General("TreasureRefreshItem", 0)).ToString()), "ItemID", 0);
            if (!TakeItem(conn, item, 1) && !Pay(conn, false, (int)General("TreasureRefreshCost", 0)))
            {
                return;
            }
            TreasureGame(conn.player).select = TreasureCards(TreasureSelectNum);
            conn.Send(0x0c, 0x85, TreasureKingPanel(conn.player, row));
        }

        /// <summary> The score prizes reached and not yet taken (0c/88), then the panel. </summary>
        private void OnTreasureGetReward(Connection conn, NetworkPacket packet)
        {
            Dictionary<string, string> row = PlayerActivity(conn, "eAT_TreasureKing");
            if (row == null)
            {
                return;
            }
            List<int> scores = Ints(row, "Stages");
            List<int> rewards = Ints(row, "Rewards");
            for (int i = 0; i < scores.Count && i < rewards.Count; i++)
            {
                ClaimStage(conn, ActivityId(row), scores[i], rewards[i], TreasureGame(conn.player).score >= scores[i]);
            }
            conn.Send(0x0c, 0x85, TreasureKingPanel(conn.player, row));
        }
    }
}
