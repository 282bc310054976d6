// Stand-in for the game server: the card draw (divination, main 0x03): the draw state a player
// sees and draws paid with gold or crystal (or free) from the shipped RefRandomCard settings,
// each card the one of the shipped RefCard pool the player holds fewest of, added to the player's cards
// (a draw of the time-limited divination's Activity row also scores its points, ActivityDraw.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Cards drawn by each draw type (0 gold, 1 crystal, 3 special), what the draw state's counters count. </summary>
        public Dictionary<int, int> drawn = new Dictionary<int, int>();
        /// <summary> Whether a crystal ten draw was made (the first ten draw's hint is gone). </summary>
        public bool crystalTenDrawn;
    }

    public partial class GameServerStub
    {
        /// <summary> Daily counter key of the free draws used today, plus the draw type (0 gold, 1 crystal). </summary>
        private const int DailyFreeDraw = 5000;

        private void RegisterHero()
        {
            On("DrawRandomCardInfo", OnDrawRandomCardInfo);
            On("DrawRandomCards", OnDrawRandomCards);
        }

        /// <summary> The RefRandomCard row of a draw request type (the client's type + 1 is its RandomCard_Type). </summary>
        private static Dictionary<string, string> DrawRow(int type)
        {
            return Tables.Rows("RefRandomCard").FirstOrDefault(r =>
            {
                RandomCard_Type t;
                return Enum.TryParse(r["Type"], out t) && (int)t == type + 1;
            });
        }

        /// <summary> The pool card the player holds fewest of (the first in table order on a tie). </summary>
        private static int DrawnCard(Player p, List<int> pool)
        {
            return pool.OrderBy(id => p.cards.Count(c => c.cardId == id)).First();
        }

        /// <summary> Adds a card to the player's (pushed as 3/4 when connected); a kind new to the card manual is pushed as 2/3a. </summary>
        private static Card GiveCard(Connection conn, Player p, int cardId)
        {
            bool known = p.manualCards.Contains(cardId);
            Card card = Store.AddCard(p, cardId);
            Push(conn, 0x03, 0x04, new c2g.S_AddCard.data { card = CardInfo(p, card) });
            if (!known)
            {
                Push(conn, 0x02, 0x3a, new c2g.S_UnlockCard.data { success = true, cardId = cardId });
            }
            return card;
        }

        private static int FreeDrawsUsed(Player p, int type)
        {
            ResetDaily(p);
            int n;
            p.daily.TryGetValue(DailyFreeDraw + type, out n);
            return n;
        }

        private c2g.S_DrawRandomCardInfo.data DrawInfo(Player p)
        {
            // Free draws come back at local midnight; while some are left there is nothing to wait for.
            Dictionary<string, string> gold = DrawRow(0), crystal = DrawRow(1);
            int goldUsed = FreeDrawsUsed(p, 0), crystalUsed = FreeDrawsUsed(p, 1), crystalDrawn, magicDrawn;
            p.drawn.TryGetValue(1, out crystalDrawn);
            p.drawn.TryGetValue(MagicDrawType, out magicDrawn);
            core.RandomCardInfo.data info = new core.RandomCardInfo.data
            {
                goldFreeDraw = goldUsed,
                goldFreeDrawRemainTime = goldUsed < Tables.Int(gold, "FreeTimes", 0) ? 0 : (int)SecondsToMidnight(),
                crystalFreeDraw = crystalUsed,
                crystalFreeDrawRemainTime = crystalUsed < Tables.Int(crystal, "FreeTimes", 0) ? 0 : (int)SecondsToMidnight(),
                magicDiscount = 100,
                nextDrawRareCardTimes = settings.rareDrawTimes - crystalDrawn % settings.rareDrawTimes,
                hasFirstTenCrystalDraw = p.crystalTenDrawn,
                crystalDrawCardRate = settings.crystalDrawRate,
                magicDrawCardRate = Math.Min(100, magicDrawn * settings.magicDrawLuck),
            };
            MagicDrawInfo(info);
            return new c2g.S_DrawRandomCardInfo.data { randomCardInfo = info };
        }

        private void OnDrawRandomCardInfo(Connection conn, NetworkPacket packet)
        {
            if (conn.player != null)
            {
                conn.Reply(packet, DrawInfo(conn.player));
            }
        }

        /// <summary>
        /// A draw (C0322): one card, or ten, each the RefCard row shown in the card manual that the
        /// player holds fewest of (first in table order on a tie), added
        /// to the player's cards (pushed as 3/4). A free single draw counts against the row's
        /// FreeTimes a day; otherwise OneCost/TenCost of the row's cost item (RefUniformItem: Gold or
        /// Crystal) is taken (pushed as 2/3). Types without a row, or too little money: kNotActive.
        /// </summary>
        private void OnDrawRandomCards(Connection conn, NetworkPacket packet)
        {
            c2g.C_DrawRandomCards.data req = packet.GetPacketData<c2g.C_DrawRandomCards.data>();
            Player p = conn.player;
            Dictionary<string, string> row = DrawRow(req.type);
            List<int> pool = MagicDrawPool(req.type) ?? Tables.Rows("RefCard").Where(r => r["IsShowCardManual"] == "1").Select(r => int.Parse(r["ID"])).ToList();
            c2g.S_DrawRandomCards.data reply = new c2g.S_DrawRandomCards.data { type = req.type, once = req.once };
            if (p == null || row == null || pool.Count == 0)
            {
                reply.res = core.ProtoEnum.GeneralErrorResult.kNotActive;
                conn.Reply(packet, reply);
                return;
            }
            bool free = req.free && req.once && FreeDrawsUsed(p, req.type) < Tables.Int(row, "FreeTimes", 0);
            if (free)
            {
                p.daily[DailyFreeDraw + req.type] = FreeDrawsUsed(p, req.type) + 1;
            }
            else
            {
                int cost = Tables.Int(row, req.once ? "OneCost" : "TenCost", 0);
                Dictionary<string, string> costItem = Tables.Row("RefUniformItem", "UniformID", row["CostItemID"]);
                string kind = costItem == null ? string.Empty : costItem["ItemType"];
                if ((kind != "Gold" && kind != "Crystal") || !Pay(conn, kind == "Gold", cost))
                {
                    reply.res = core.ProtoEnum.GeneralErrorResult.kNotActive;
                    conn.Reply(packet, reply);
                    return;
                }
            }
            for (int i = 0; i < (req.once ? 1 : 10); i++)
            {
                Card card = GiveCard(conn, p, DrawnCard(p, pool));
                // Prize type 8: a card (the client's FightPrize reading).
                reply.cards.Add(new core.FightPrize.data { prizeType = 8, amount = 1, prizeID = card.cardId });
                Console.WriteLine("  drew card " + card.cardId + " (sid " + card.sid + ")");
            }
            int drawn;
            p.drawn.TryGetValue(req.type, out drawn);
            p.drawn[req.type] = drawn + reply.cards.Count;
            p.crystalTenDrawn |= req.type == 1 && !req.once;
            if (row["Type"] == "Activity")
            {
                DivinationPoints(p, reply.cards.Count);
            }
            conn.Reply(packet, reply);
            conn.Send(0x03, 0x20, DrawInfo(p));
        }
    }
}
