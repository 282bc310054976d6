// Stand-in for the game server: a card's growth (main 0x03): levelling a card up by eating other
// cards, star up, passive skill levels and awakening, computed from the shipped tables (RefCardExp,
// RefGeneral, RefStarLvlUpInfo, RefSkillInfo, RefQualityUpInfo) and inheritance from one card to
// another; past the highest star, the star language (main 0x18: RefStarLangUpgrade,
// RefStarLangExtraAttr); a card's rebirth (RefCardrebirthfactor); the cost is taken, eaten cards removed
// and the changed card pushed back as the client reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Experience dust, spent on a card's level instead of eaten cards. </summary>
        public int expDust;
        /// <summary> The card kinds the player has owned (the card manual), in the order first owned. </summary>
        public List<int> manualCards = new List<int>();
        /// <summary> The equipment kinds the player has owned (the equipment atlas). </summary>
        public List<int> manualEquips = new List<int>();
    }

    public partial class Card
    {
        /// <summary> Levels of the card's passive skills (slots 1-4). </summary>
        public int[] passiveSkillLv = { 1, 1, 1, 1 };
        /// <summary> Star language: the upgrade point reached (from 1), the value filled in it, the last point lightened. </summary>
        public int starLangLevel = 1;
        public int starLangValue;
        public int lightenLevel;
        /// <summary> Break-through records (bId from 1), the re-rolls not yet kept by bId, the properties rolled so far; the awakened leader and active skills' levels. </summary>
        public List<core.CardBreakInfo.data> breaks = new List<core.CardBreakInfo.data>();
        public Dictionary<int, core.CardBreakInfo.data> rerolls = new Dictionary<int, core.CardBreakInfo.data>();
        public int breakRolls;
        public int leaderSkillLv = 1;
        public int activeSkillLv = 1;
    }

    public partial class GameServerStub
    {
        private void RegisterCard()
        {
            On("CardRankUp", OnCardRankUp);
            On("CardStarLevelUp", OnCardStarLevelUp);
            On("UpgradeCardPassiveSkillLvl", OnUpgradeCardPassiveSkillLvl);
            On("CardAwaken", OnCardAwaken);
            On("StarLangUpgrade", OnStarLangUpgrade);
            On("StarLangLighten", OnStarLangLighten);
            On("CardInherit", OnCardInherit);
            On("CardQualityUpWithRune", OnCardQualityUpWithRune);
            On("CardRebirth", OnCardRebirth);
            On("CardBreak", OnCardBreak);
            On("CardReBreakEx", OnCardReBreakEx);
            On("CardReBreakComplete", OnCardReBreakComplete);
            On("UpgradeCardLeaderSkillLvl", OnUpgradeCardLeaderSkillLvl);
            On("UpgradeCardActiveSkillLvl", OnUpgradeCardActiveSkillLvl);
        }

        private static Card FindCard(Player p, long sid)
        {
            return p == null ? null : p.cards.FirstOrDefault(c => c.sid == sid);
        }

        private static bool InAnyTeam(Player p, long sid)
        {
            return p.teams.Values.Any(t => t.battle.Contains(sid) || t.reserve.Contains(sid) || t.cheer.Contains(sid));
        }

        /// <summary> The player's cards of these sids that may be eaten: none missing or repeated, not the card itself, the starting card or a team member. </summary>
        private static List<Card> EatenCards(Player p, Card card, IEnumerable<long> sids)
        {
            List<Card> eaten = sids.Select(sid => FindCard(p, sid)).ToList();
            bool ok = card != null && eaten.Distinct().Count() == eaten.Count
                && eaten.All(c => c != null && c != card && c.sid != p.initCardSid && !InAnyTeam(p, c.sid));
            return ok ? eaten : null;
        }

        /// <summary> Removes eaten cards from the player (each pushed as 3/3). </summary>
        private static void RemoveCards(Connection conn, List<Card> eaten)
        {
            foreach (Card c in eaten)
            {
                conn.player.cards.Remove(c);
                conn.Send(0x03, 0x03, new c2g.S_DelCard.data { success = true, sId = c.sid });
            }
        }

        /// <summary> RefCardExp: experience from each level to the next (a level past the table is never reached). </summary>
        private static long UpExp(int level)
        {
            return Tables.Int(Tables.Row("RefCardExp", "Level", level.ToString()), "UpExp", int.MaxValue);
        }

        /// <summary> Experience from level 1 to the start of a level. </summary>
        private static long TotalExp(int level)
        {
            long sum = 0;
            for (int i = 1; i < level; i++)
            {
                sum += UpExp(i);
            }
            return sum;
        }

        /// <summary>
        /// A card's level and experience after gaining some: held at most one point short of the
        /// level after the team level (as the upgrade window caps it), the levels reached as a fight's
        /// experience reaches them.
        /// </summary>
        public static void GainExp(Card card, int gain, int teamLevel)
        {
            long room = TotalExp(teamLevel + 1) - 1 - (TotalExp(card.level) + card.exp);
            card.exp += (int)Math.Max(0, Math.Min(gain, room));
            card.level = LevelUp(card.level, ref card.exp, "RefCardExp");
        }

        /// <summary> Experience a card gives when eaten: its RefCard CardExp plus EatCardExpFactor of all it holds. </summary>
        public static int EatenExp(Card card)
        {
            return (int)(Tables.Int(Tables.Row("RefCard", "ID", card.cardId.ToString()), "CardExp", 0) + (TotalExp(card.level) + card.exp) * (float)General("EatCardExpFactor", 0));
        }

        /// <summary>
        /// A card levelled up (C0311) by eating other cards and/or spending experience dust: the
        /// eaten cards must be the player's own, other than the card itself, the starting card or a
        /// team member; the gold is the experience times GoldExpendFactor. Eaten cards are removed
        /// (3/3), the card pushed (3/2), the gold and dust (2/3), then S_CardRankUp (3/17).
        /// </summary>
        private void OnCardRankUp(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardRankUp.data req = packet.GetPacketData<c2g.C_CardRankUp.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.sid);
            List<Card> eaten = EatenCards(p, card, req.sidList);
            if (eaten == null || (eaten.Count == 0 && req.dustCount <= 0) || req.dustCount < 0 || p.expDust < req.dustCount)
            {
                Console.WriteLine("  card level-up refused: cards not the player's own, in a team, or no dust");
                return;
            }
            int gain = eaten.Sum(EatenExp) + req.dustCount;
            if (!Pay(conn, true, (int)(gain * (float)General("GoldExpendFactor", 0))))
            {
                Console.WriteLine("  card level-up refused: not enough gold");
                return;
            }
            RemoveCards(conn, eaten);
            if (req.dustCount > 0)
            {
                p.expDust -= req.dustCount;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.ExpDust, value = p.expDust });
            }
            GainExp(card, gain, p.teamLevel);
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            conn.Reply(packet, new c2g.S_CardRankUp.data { result = core.ProtoEnum.RankUpResult.RankUpResult_Success, sId = card.sid });
        }

        /// <summary>
        /// A card's star raised (C0312): the RefStarLvlUpInfo row of the card's starting star (RefCard
        /// StarLevel) and its star now gives the gold and the number of copies of the card eaten
        /// (useID, cards as the level-up eats them); no star past the card's highest. The copies are
        /// removed (3/3), the gold taken (2/3), the card pushed (3/2), then S_CardStarLevelUp (3/18).
        /// </summary>
        private void OnCardStarLevelUp(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardStarLevelUp.data req = packet.GetPacketData<c2g.C_CardStarLevelUp.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.sid);
            List<Card> eaten = EatenCards(p, card, req.useID);
            Dictionary<string, string> refCard = card == null ? null : Tables.Row("RefCard", "ID", card.cardId.ToString());
            Dictionary<string, string> row = refCard == null ? null : Tables.Rows("RefStarLvlUpInfo").FirstOrDefault(r =>
                Tables.Int(r, "InitStarLevel", 0) == Tables.Int(refCard, "StarLevel", 0) && Tables.Int(r, "StarLevel", 0) == card.starLevel);
            if (row == null || eaten == null || eaten.Any(c => c.cardId != card.cardId) || eaten.Count < Tables.Int(row, "CardExpense", 0)
                || card.starLevel >= HighestStar(refCard) || !Pay(conn, true, Tables.Int(row, "GoldExpense", 0)))
            {
                Console.WriteLine("  star-up refused: no cost row, highest star, copies missing or not enough gold");
                return;
            }
            RemoveCards(conn, eaten);
            card.starLevel++;
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            conn.Reply(packet, new c2g.S_CardStarLevelUp.data { result = core.ProtoEnum.StarLevelUpResult.StarLevelUpResult_OK, sId = card.sid });
        }

        /// <summary> The highest star of a RefCard row (the last of its StarLevel list). </summary>
        private static int HighestStar(Dictionary<string, string> refCard)
        {
            string[] stars = refCard["StarLevel"].Split(',');
            return int.Parse(stars[stars.Length - 1]);
        }

        /// <summary>
        /// A passive skill raised a level (C0314, slot passiveIdx 1-4): the card's RefCard
        /// PassiveSkillID of the slot, its level plus the slot's start level (the client's
        /// CardInfo.skillStartLevel) below the card's level; it costs RefSkillInfo UpgradeCost +
        /// UpgradeCostUp x (level - 1) gold (2/3) and RefGeneral UpgradeSkillSPCost skill points
        /// (2/10). The card is pushed (3/2), then S_UpgradeCardPassiveSkillLvl (3/20) with the levels.
        /// </summary>
        private void OnUpgradeCardPassiveSkillLvl(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpgradeCardPassiveSkillLvl.data req = packet.GetPacketData<c2g.C_UpgradeCardPassiveSkillLvl.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.sid);
            int slot = req.passiveIdx - 1;
            string[] skills = card == null ? new string[0] : Tables.Row("RefCard", "ID", card.cardId.ToString())["PassiveSkillID"].Split(',');
            Dictionary<string, string> skill = slot >= 0 && slot < skills.Length && slot < card.passiveSkillLv.Length ? Tables.Row("RefSkillInfo", "SkillId", skills[slot]) : null;
            int level = skill == null ? 0 : card.passiveSkillLv[slot];
            int gold = Tables.Int(skill, "UpgradeCost", 0) + Tables.Int(skill, "UpgradeCostUp", 0) * (level - 1);
            int points = (int)General("UpgradeSkillSPCost", 0);
            c2g.S_UpgradeCardPassiveSkillLvl.data reply = new c2g.S_UpgradeCardPassiveSkillLvl.data { sId = req.sid, res = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (skill == null || level + global::CardInfo.skillStartLevel[slot] >= card.level || p.skillPoint < points || !Pay(conn, true, gold))
            {
                conn.Reply(packet, reply);
                return;
            }
            p.skillPoint -= points;
            conn.Send(0x02, 0x10, new c2g.S_PlayerSkillPointChange.data { skillPoint = p.skillPoint });
            card.passiveSkillLv[slot]++;
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            reply.res = core.ProtoEnum.GeneralErrorResult.SUCCESS;
            reply.passiveSkillLvls.AddRange(card.passiveSkillLv);
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A card awakened (C0316): its RefCard AwakenID row of RefQualityUpInfo asks for a star level,
        /// a quality, evolution stones (item 100, as the card window counts them) and gold; the card
        /// becomes its ConnectionID card (the awakened row). The costs are taken (8/2, 2/3), the card
        /// pushed (3/2), then S_CardAwaken (3/22).
        /// </summary>
        private void OnCardAwaken(Connection conn, NetworkPacket packet)
        {
            const int EvolutionStone = 100;
            c2g.C_CardAwaken.data req = packet.GetPacketData<c2g.C_CardAwaken.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.sid);
            Dictionary<string, string> refCard = card == null ? null : Tables.Row("RefCard", "ID", card.cardId.ToString());
            Dictionary<string, string> awake = Tables.Row("RefQualityUpInfo", "ID", Tables.Int(refCard, "AwakenID", 0).ToString());
            int awakened = Tables.Int(refCard, "ConnectionID", 0);
            int stones = 0;
            if (p != null)
            {
                p.items.TryGetValue(EvolutionStone, out stones);
            }
            core.ProtoEnum.CardAwakenResult result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_SUCCESS;
            if (awake == null || awakened == 0 || Tables.Int(refCard, "IsAwaken", 0) != 0)
            {
                result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_FAILED;
            }
            else if (card.starLevel < Tables.Int(awake, "StarLevel", 0))
            {
                result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_NOT_ENOUGH_STARLEVEL;
            }
            else if (Math.Max(1, card.quality) < Tables.Int(awake, "QualityLevel", 0))
            {
                result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_NOT_ENOUGH_QUALITY;
            }
            else if (stones < Tables.Int(awake, "EvolutionStoneCount", 0))
            {
                result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_NOT_ENOUGH_EVOLUTIONSTONE;
            }
            else if (!Pay(conn, true, Tables.Int(awake, "GoldCount", 0)))
            {
                result = core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_NOT_ENOUGH_GOLD;
            }
            if (result == core.ProtoEnum.CardAwakenResult.CARD_AWAKEN_SUCCESS)
            {
                int used = Tables.Int(awake, "EvolutionStoneCount", 0);
                if (used > 0)
                {
                    AddItem(conn, EvolutionStone, -used);
                }
                card.cardId = awakened;
                conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            }
            conn.Reply(packet, new c2g.S_CardAwaken.data { result = result, sId = req.sid });
        }
            /// <summary>
        /// The player's card of this sid whose star language is open: its RefCard row breaks through
        /// the eighth star (Star8Break) and the card stands at its highest star, as the card window
        /// checks. The star language rows name the card's unawakened id (an awakened row's ConnectionID).
        /// </summary>
        private static Card StarLangCard(Player p, long sid, out int baseId)
        {
            Card card = FindCard(p, sid);
            Dictionary<string, string> refCard = card == null ? null : Tables.Row("RefCard", "ID", card.cardId.ToString());
            baseId = BaseCardId(refCard);
            return refCard != null && Tables.Int(refCard, "Star8Break", 0) != 0 && card.starLevel >= HighestStar(refCard) ? card : null;
        }

        /// <summary> The RefStarLangExtraAttr row lightened at this point of the card, if any. </summary>
        private static Dictionary<string, string> LightenRow(int baseId, int level)
        {
            return Tables.Rows("RefStarLangExtraAttr").FirstOrDefault(r => Tables.Int(r, "CardId", 0) == baseId && Tables.Int(r, "LightenLevel", 0) == level);
        }

        /// <summary>
        /// The point a star language upgrade fills: the card's own while it is not full; once full,
        /// the next point (RefStarLangUpgrade ID = card x 100 + point), unless the full point has a
        /// lighten row not yet lightened. Null when nothing is left to fill.
        /// </summary>
        public static Dictionary<string, string> StarLangTarget(Card card, int baseId, out int level, out int value)
        {
            level = card.starLangLevel;
            value = card.starLangValue;
            Dictionary<string, string> row = Tables.Row("RefStarLangUpgrade", "ID", (baseId * 100 + level).ToString());
            if (row != null && value >= Tables.Int(row, "AddLimit", 0))
            {
                if (card.lightenLevel < level && LightenRow(baseId, level) != null)
                {
                    return null;
                }
                level++;
                value = 0;
                row = Tables.Row("RefStarLangUpgrade", "ID", (baseId * 100 + level).ToString());
            }
            return row;
        }

        /// <summary>
        /// Star language upgrade (C180b): up to `times` tries on the point StarLangTarget names, each
        /// filling one more of its AddLimit and paid with NormalCost of the NormalCostItem item (type 1,
        /// normal) or AdvanceCost crystal (type 2, advance); the tries stop when the point is full or
        /// the player cannot pay the next. Costs taken (8/2, 2/3), the card pushed (3/2), then
        /// S_StarLangUpgrade (18/0b) with the tries, the value added and the points before and after.
        /// </summary>
        private void OnStarLangUpgrade(Connection conn, NetworkPacket packet)
        {
            c2g.C_StarLangUpgrade.data req = packet.GetPacketData<c2g.C_StarLangUpgrade.data>();
            Player p = conn.player;
            int baseId, level = 0, value = 0;
            Card card = StarLangCard(p, req.sid, out baseId);
            Dictionary<string, string> row = card == null ? null : StarLangTarget(card, baseId, out level, out value);
            bool normal = req.type == (int)StarLangDevelopType.Normal;
            int item = Tables.Int(Tables.Row("RefUniformItem", "UniformID", Tables.Int(row, "NormalCostItem", 0).ToString()), "ItemID", 0);
            int price = Tables.Int(row, normal ? "NormalCost" : "AdvanceCost", 0);
            int held = 0;
            if (p != null)
            {
                if (normal)
                {
                    p.items.TryGetValue(item, out held);
                }
                else
                {
                    held = p.crystal;
                }
            }
            int tries = row == null || price <= 0 || (!normal && req.type != (int)StarLangDevelopType.Advance) ? 0
                : Math.Min(Math.Min(req.times, Tables.Int(row, "AddLimit", 0) - value), held / price);
            if (tries <= 0)
            {
                Console.WriteLine("  star language upgrade refused: not open, nothing left to fill, a lighten first, or the cost not held");
                return;
            }
            if (normal)
            {
                AddItem(conn, item, -tries * price);
            }
            else
            {
                Pay(conn, false, tries * price);
            }
            c2g.S_StarLangUpgrade.data reply = new c2g.S_StarLangUpgrade.data { times = tries, change = tries, preLevel = card.starLangLevel, nowLevel = level };
            card.starLangLevel = level;
            card.starLangValue = value + tries;
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Star language lighten (C180a): the card's point, full, with a RefStarLangExtraAttr row not
        /// yet lightened; its costs (CostItemList uniform items: bag items, or copies of a card among
        /// costCardSids, eaten as a level-up eats them) are taken, the point lightened, the card pushed
        /// (3/2), then S_StarLangLighten (18/0a) with the point lightened.
        /// </summary>
        private void OnStarLangLighten(Connection conn, NetworkPacket packet)
        {
            c2g.C_StarLangLighten.data req = packet.GetPacketData<c2g.C_StarLangLighten.data>();
            Player p = conn.player;
            int baseId, level = 0, value = 0;
            Card card = StarLangCard(p, req.sid, out baseId);
            Dictionary<string, string> extra = card == null ? null : LightenRow(baseId, card.starLangLevel);
            bool full = extra != null && card.lightenLevel < card.starLangLevel && StarLangTarget(card, baseId, out level, out value) == null;
            List<Card> eaten = full ? EatenCards(p, card, req.costCardSids) : null;
            full = full && eaten != null;
            List<KeyValuePair<int, int>> items = new List<KeyValuePair<int, int>>();
            int cards = 0;
            foreach (KeyValuePair<int, int> cost in Pairs(extra, "CostItemList", "CostCountList"))
            {
                Dictionary<string, string> uniform = Tables.Row("RefUniformItem", "UniformID", cost.Key.ToString());
                int id = Tables.Int(uniform, "ItemID", 0), held = 0;
                string type = uniform == null ? string.Empty : uniform["ItemType"];
                if (type == "Card")
                {
                    cards += cost.Value;
                    full = full && eaten.Count(c => c.cardId == id) == cost.Value;
                }
                else
                {
                    p.items.TryGetValue(id, out held);
                    full = full && type == "Item" && held >= cost.Value;
                    items.Add(new KeyValuePair<int, int>(id, cost.Value));
                }
            }
            if (!full || eaten.Count != cards)
            {
                Console.WriteLine("  star language lighten refused: the point not full, already lightened, or its costs not held");
                return;
            }
            RemoveCards(conn, eaten);
            foreach (KeyValuePair<int, int> cost in items)
            {
                AddItem(conn, cost.Key, -cost.Value);
            }
            card.lightenLevel = card.starLangLevel;
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            conn.Reply(packet, new c2g.S_StarLangLighten.data { nowLevel = card.lightenLevel });
        }
            /// <summary>
        /// Quality up (C0864): with a rune in each of the card's five slots (Bag.cs) and a RefCard
        /// QualityUpRuneList entry past its quality, the runes are used up and the quality rises; the
        /// card is pushed (3/2, its slots empty for the next quality's runes), then
        /// S_CardQualityUpWithRune (8/64).
        /// </summary>
        private void OnCardQualityUpWithRune(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardQualityUpWithRune.data req = packet.GetPacketData<c2g.C_CardQualityUpWithRune.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.cardSid);
            List<int> runes = card == null ? null : CardRunes(p, card.sid);
            if (runes == null || runes.Contains(0))
            {
                Console.WriteLine("  quality up refused: no such card or a rune slot empty");
                return;
            }
            int quality = Math.Max(1, card.quality);
            if (quality >= Tables.Row("RefCard", "ID", card.cardId.ToString())["QualityUpRuneList"].Split(',').Length)
            {
                conn.Reply(packet, new c2g.S_CardQualityUpWithRune.data { result = core.ProtoEnum.QualityUpResult.QualityUpResult_OutOfMaxLevel, sId = card.sid });
                return;
            }
            card.quality = quality + 1;
            for (int i = 0; i < runes.Count; i++)
            {
                runes[i] = 0;
            }
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            conn.Reply(packet, new c2g.S_CardQualityUpWithRune.data { result = core.ProtoEnum.QualityUpResult.QualityUpResult_OK, sId = card.sid });
        }

        /// <summary>
        /// Inheritance (C0324), as the inherit window offers it: the giving card has risen past
        /// quality 1; the receiving card has the same highest star (RefCard StarLevel) and is still as
        /// it came (quality 1, level 1, its starting star). The receiver takes the higher star, level
        /// (with its experience) and passive skill levels and the giver's quality; the giver goes back
        /// to how it came. It costs the copies of the receiver that its star steps up to the giver's
        /// star take (RefStarLvlUpInfo CardExpense, eaten as a level-up eats them) and RefGeneral
        /// InheritCostCrystal crystal (no free inheritance here). Eaten cards 3/3, crystal 2/3, both
        /// cards 3/2, then S_CardInherit (3/36).
        /// </summary>
        private void OnCardInherit(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardInherit.data req = packet.GetPacketData<c2g.C_CardInherit.data>();
            Player p = conn.player;
            Card from = FindCard(p, req.fromCardSid), to = FindCard(p, req.toCardSid);
            Dictionary<string, string> fromRow = from == null ? null : Tables.Row("RefCard", "ID", from.cardId.ToString());
            Dictionary<string, string> toRow = to == null ? null : Tables.Row("RefCard", "ID", to.cardId.ToString());
            int toStart = Tables.Int(toRow, "StarLevel", 0);
            bool ok = fromRow != null && toRow != null && from != to && from.quality > 1 && to.quality <= 1 && to.level == 1
                && to.starLevel == toStart && HighestStar(fromRow) == HighestStar(toRow);
            List<Card> eaten = ok ? EatenCards(p, to, req.cardSidList) : null;
            int copies = 0;
            for (int star = ok ? to.starLevel : 0; star < (ok ? from.starLevel : 0); star++)
            {
                copies += Tables.Int(Tables.Rows("RefStarLvlUpInfo").FirstOrDefault(r =>
                    Tables.Int(r, "InitStarLevel", 0) == toStart && Tables.Int(r, "StarLevel", 0) == star), "CardExpense", 0);
            }
            if (eaten == null || eaten.Contains(from) || eaten.Count != copies || eaten.Any(c => c.cardId != to.cardId)
                || !Pay(conn, false, (int)General("InheritCostCrystal", 0)))
            {
                Console.WriteLine("  inheritance refused: cards not as the inherit window offers them, copies missing or not enough crystal");
                return;
            }
            RemoveCards(conn, eaten);
            if (from.level > to.level)
            {
                to.level = from.level;
                to.exp = from.exp;
            }
            to.starLevel = Math.Max(to.starLevel, from.starLevel);
            to.quality = from.quality;
            for (int i = 0; i < to.passiveSkillLv.Length; i++)
            {
                to.passiveSkillLv[i] = Math.Max(to.passiveSkillLv[i], from.passiveSkillLv[i]);
            }
            from.level = Tables.Int(fromRow, "CardLevel", 1);
            from.exp = 0;
            from.starLevel = Tables.Int(fromRow, "StarLevel", 0);
            from.quality = 1;
            from.passiveSkillLv = new[] { 1, 1, 1, 1 };
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, to) });
            conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, from) });
            conn.Reply(packet, new c2g.S_CardInherit.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, toCardSid = to.sid, fronCardSid = from.sid });
        }

        /// <summary>
        /// A card's rebirth (03/19), of the parts of its growth the request picks (CardRebirthType flags) that this
        /// server keeps: its quality (GotRune: the RefCardRune runes of each quality it rose through and those set in
        /// its slots come back) and its level (GotExpDust: its experience comes back as dust). The crystal is what the
        /// recycle window asks for them, of RefCardrebirthfactor: QualityCrystalCostList and StarLevelCardCrystalCost
        /// of its quality and star, RuneCrystalCostList of each rune's quality and ExpFactor of the experience, rounded
        /// up within MinCrystalCost and MaxCrystalCost. A card in one of the player's teams (the ladder's too) is refused.
        /// </summary>
        private void OnCardRebirth(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardRebirth.data req = packet.GetPacketData<c2g.C_CardRebirth.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.sid);
            c2g.S_CardRebirth.data reply = new c2g.S_CardRebirth.data { result = core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Fail, recycleItem = new core.RecycleItemInfo.data() };
            if (card == null || InAnyTeam(p, card.sid) || LadderTeams(p).Any(t => t.battle.Contains(card.sid) || t.reserve.Contains(card.sid)))
            {
                conn.Reply(packet, reply);
                return;
            }
            List<int> runes = new List<int>();
            if ((req.gotTypeValue & (int)core.ProtoEnum.CardRebirthType.CardRebirthType_GotRune) != 0)
            {
                string[] qualities = Tables.Row("RefCard", "ID", card.cardId.ToString())["QualityUpRuneList"].Split(',');
                for (int q = 1; q < card.quality && q <= qualities.Length; q++)
                {
                    runes.AddRange(Tables.Row("RefCardRune", "ID", qualities[q - 1])["RuneList"].Split(',').Select(int.Parse));
                }
                runes.AddRange(CardRunes(p, card.sid).Where(r => r != 0));
            }
            long exp = (req.gotTypeValue & (int)core.ProtoEnum.CardRebirthType.CardRebirthType_GotExpDust) != 0 ? TotalExp(card.level) + card.exp : 0;
            Func<string, int, double> factor = (name, i) => double.Parse(Tables.Row("RefCardrebirthfactor", "Name", name)["ValueList"].Split(',').ElementAtOrDefault(i) ?? "0");
            double cost = factor("QualityCrystalCostList", Math.Max(1, card.quality) - 1) + factor("StarLevelCardCrystalCost", card.starLevel - 1) + exp * factor("ExpFactor", 0) / 10000
                + runes.Sum(r => factor("RuneCrystalCostList", (int)Enum.Parse(typeof(CardQuality_Type), Tables.Row("RefRune", "ID", r.ToString())["Quality"]) - 1));
            if (!Pay(conn, false, (int)Math.Min(factor("MaxCrystalCost", 0), Math.Max(factor("MinCrystalCost", 0), Math.Ceiling(cost)))))
            {
                conn.Reply(packet, reply);
                return;
            }
            foreach (IGrouping<int, int> rune in runes.GroupBy(r => r))
            {
                Add(p.runes, rune.Key, rune.Count());
                conn.Send(0x08, 0x65, new c2g.S_AddRune.data { runeId = rune.Key, count = rune.Count() });
                reply.recycleItem.runeIdList.Add(rune.Key);
                reply.recycleItem.runeCountList.Add(rune.Count());
            }
            if (runes.Count > 0)
            {
                card.quality = 1;
                p.cardRunes.Remove(card.sid);
            }
            if (exp > 0)
            {
                card.level = 1;
                card.exp = 0;
                GiveItem(conn, UniformExpDust, (int)exp);
                reply.recycleItem.expDust = (int)exp;
            }
            PushCard(conn, card.sid);
            reply.result = core.ProtoEnum.ItemRecycleResult.SUCCESS;
            conn.Reply(packet, reply);
        }

        /// <summary> The unawakened id of a RefCard row (an awakened row's ConnectionID), which the star language and break rows name. </summary>
        private static int BaseCardId(Dictionary<string, string> refCard)
        {
            return Tables.Int(refCard, "IsAwaken", 0) != 0 ? Tables.Int(refCard, "ConnectionID", 0) : Tables.Int(refCard, "ID", 0);
        }

        /// <summary> The RefCardBreakCondition row of a card's break bid (CardBreakID = unawakened id x 100 + bid), if any. </summary>
        private static Dictionary<string, string> BreakCondition(Card card, int bid)
        {
            return Tables.Row("RefCardBreakCondition", "CardBreakID", (BaseCardId(Tables.Row("RefCard", "ID", card.cardId.ToString())) * 100 + bid).ToString());
        }

        /// <summary> The card's next break (its CardInfo order): one past its records while a condition row has it, else -1. </summary>
        public static int BreakOrder(Card card)
        {
            return BreakCondition(card, card.breaks.Count + 1) != null ? card.breaks.Count + 1 : -1;
        }

        /// <summary>
        /// A property rolled for break bid: the RefCardBreakPreview row of the condition's first BreakTypeID gives the
        /// attribute EffectType[n] (a BuffType) of value TypeValue[n], n the card's rolls so far in turn; its quality
        /// is the band of the RefCardBreak row's QualityValue the value falls in.
        /// </summary>
        private static core.CardBreakInfo.data BreakRoll(Card card, Dictionary<string, string> condition, int bid)
        {
            int type = Ints(condition, "BreakTypeID")[0];
            Dictionary<string, string> preview = Tables.Row("RefCardBreakPreview", "ID", type.ToString());
            List<int> effects = Ints(preview, "EffectType"), values = Ints(preview, "TypeValue");
            int n = card.breakRolls++ % effects.Count;
            global::RefCardBreak bands = new global::RefCardBreak { QualityValue = Ints(Tables.Row("RefCardBreak", "BreakTypeID", type.ToString()), "QualityValue") };
            return new core.CardBreakInfo.data { cardSid = card.sid, bId = bid, proId = type, proQuality = (int)bands.GetQuality(values[n]), breakType = (int)BreakType.AddBuff, breakPro = effects[n], proValue = values[n] };
        }

        /// <summary>
        /// A card's break-through (C0337): its next break's RefCardBreakCondition row asks for a card quality
        /// (NeedCardQuality) and a cost (CostItemList, CostCountList: gold, crystal or items). The cost taken
        /// (2/3, 8/3) and the record rolled (BreakRoll) and kept, then S_CardBreak (3/37) with it and the next order.
        /// </summary>
        private void OnCardBreak(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardBreak.data req = packet.GetPacketData<c2g.C_CardBreak.data>();
            Player p = conn.player;
            Card card = FindCard(p, req.cardSid);
            int bid = card == null ? 0 : card.breaks.Count + 1;
            Dictionary<string, string> condition = card == null ? null : BreakCondition(card, bid);
            List<KeyValuePair<int, int>> cost = Pairs(condition, "CostItemList", "CostCountList");
            if (condition == null || Math.Max(1, card.quality) < (int)global::RefBase.ParseValue(condition["NeedCardQuality"], typeof(CardQuality_NewType)) || !CanPay(p, cost))
            {
                conn.Reply(packet, new c2g.S_CardBreak.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            PayAll(conn, cost);
            core.CardBreakInfo.data record = BreakRoll(card, condition, bid);
            card.breaks.Add(record);
            conn.Reply(packet, new c2g.S_CardBreak.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, cardBreakInfo = record, order = BreakOrder(card) });
        }

        /// <summary> The cost columns of RefCardBreakCondition for each CardRebreakType (Normal, Advance, Extreme, Scroll, ExtremeScroll). </summary>
        private static readonly string[,] ReBreakCosts =
        {
            { "ReBreakCostItemList", "ReBreakCostCountList" }, { "HighReBreakCostItemList", "HighCostCountList" }, { "ExtremeReBreakCostItemList", "ExtremeCostCountList" },
            { "ScrollReBreakCostItemList", "ScrollReBreakCostCountList" }, { "ExtremeScrollCostItemList", "ExtremeScrollCostCountList" },
        };

        /// <summary>
        /// A break re-rolled (C033a): the cost of the re-roll type's columns in the break's condition row taken
        /// (2/3, 8/3), a property rolled (BreakRoll) and held until kept, then S_CardReBreakEx (3/3a) with it.
        /// </summary>
        private void OnCardReBreakEx(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardReBreakEx.data req = packet.GetPacketData<c2g.C_CardReBreakEx.data>();
            Card card = FindCard(conn.player, req.cardSid);
            Dictionary<string, string> condition = card == null || req.bid < 1 || req.bid > card.breaks.Count ? null : BreakCondition(card, req.bid);
            List<KeyValuePair<int, int>> cost = condition == null || req.cardRebreakType < 0 || req.cardRebreakType >= ReBreakCosts.GetLength(0)
                ? null : Pairs(condition, ReBreakCosts[req.cardRebreakType, 0], ReBreakCosts[req.cardRebreakType, 1]);
            if (cost == null || !CanPay(conn.player, cost))
            {
                conn.Reply(packet, new c2g.S_CardReBreakEx.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            PayAll(conn, cost);
            card.rerolls[req.bid] = BreakRoll(card, condition, req.bid);
            conn.Reply(packet, new c2g.S_CardReBreakEx.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, cardBreakInfo = card.rerolls[req.bid] });
        }

        /// <summary> A re-rolled break kept (C0339): the held property replaces the break's record, then S_CardReBreakComplete (3/39) with it. </summary>
        private void OnCardReBreakComplete(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardReBreakComplete.data req = packet.GetPacketData<c2g.C_CardReBreakComplete.data>();
            Card card = FindCard(conn.player, req.cardSid);
            core.CardBreakInfo.data record;
            if (card == null || !card.rerolls.TryGetValue(req.bid, out record))
            {
                conn.Reply(packet, new c2g.S_CardReBreakComplete.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            card.rerolls.Remove(req.bid);
            card.breaks[req.bid - 1] = record;
            conn.Reply(packet, new c2g.S_CardReBreakComplete.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, cardBreakInfo = record });
        }

        /// <summary>
        /// Raises an awakened card's leader or active skill (its RefCard skill column) a level: the RefBreakSkill row
        /// of the skill at the level gives the cost (CostItemList, CostCountList, taken: 2/3, 8/3); refused when no
        /// row has the next level.
        /// </summary>
        private static bool UpgradeBreakSkill(Connection conn, Card card, string skillColumn, ref int level)
        {
            string skill = Tables.Row("RefCard", "ID", card.cardId.ToString())[skillColumn];
            int at = level;
            List<Dictionary<string, string>> rows = Tables.Rows("RefBreakSkill").Where(r => r["SkillID"] == skill).ToList();
            List<KeyValuePair<int, int>> cost = Pairs(rows.FirstOrDefault(r => Tables.Int(r, "BreakLevel", 0) == at), "CostItemList", "CostCountList");
            if (!rows.Any(r => Tables.Int(r, "BreakLevel", 0) == at + 1) || !CanPay(conn.player, cost))
            {
                return false;
            }
            PayAll(conn, cost);
            level++;
            return true;
        }

        /// <summary> The leader skill raised (C0313, UpgradeBreakSkill), then S_UpgradeCardLeaderSkillLvl (3/13) with its level. </summary>
        private void OnUpgradeCardLeaderSkillLvl(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpgradeCardLeaderSkillLvl.data req = packet.GetPacketData<c2g.C_UpgradeCardLeaderSkillLvl.data>();
            Card card = FindCard(conn.player, req.sid);
            bool ok = card != null && UpgradeBreakSkill(conn, card, "LeaderSkillID", ref card.leaderSkillLv);
            conn.Reply(packet, new c2g.S_UpgradeCardLeaderSkillLvl.data { res = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, sId = req.sid, leaderSkillLvl = ok ? card.leaderSkillLv : 0 });
        }

        /// <summary> The active skill raised (C0310, UpgradeBreakSkill), then S_UpgradeCardActiveSkillLvl (3/10) with its level. </summary>
        private void OnUpgradeCardActiveSkillLvl(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpgradeCardActiveSkillLvl.data req = packet.GetPacketData<c2g.C_UpgradeCardActiveSkillLvl.data>();
            Card card = FindCard(conn.player, req.sid);
            bool ok = card != null && UpgradeBreakSkill(conn, card, "ActiveSkillID", ref card.activeSkillLv);
            conn.Reply(packet, new c2g.S_UpgradeCardActiveSkillLvl.data { res = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, sId = req.sid, activeSkillLvl = ok ? card.activeSkillLv : 0 });
        }
    }
}
