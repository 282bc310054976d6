// Stand-in for the game server: the bag's jobs (main 0x08, 0x11, 0x16): what a prize of any kind
// puts into the player's state (items, chips, runes, equipment, gems, cards, money), selling and
// using items, merging chips, wearing and improving equipment, gems and signets, runes on cards and
// recycling, each computed from the request, the shipped tables and the player's bag, and pushed as
// the client reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    /// <summary> One piece of equipment the player owns, as core.EquipInfo carries it. </summary>
    public class Equip
    {
        public long sid;
        public int refId;
        public long cardSid;
        public int cellIndex;
        public int enhanceLevel;
        /// <summary> Gold spent on enhancing, which a rebirth gives back. </summary>
        public int enhanceCost;
        public int refineId;
        public int refineLevel;
        /// <summary> Washed attributes (type, value), and a wash not yet accepted. </summary>
        public List<int[]> washAttrs = new List<int[]>();
        public List<int[]> pendingWash;
        public List<int[]> enchantedAttrs = new List<int[]>();
    }

    /// <summary> One gem the player owns, as core.GemInfo carries it. </summary>
    public class Gem
    {
        public long sid;
        public int refId;
        public int exp;
        public long cardSid;
        public int idx;
    }

    public partial class Player
    {
        /// <summary> Chip id -> count (RefCardChip, RefEquipChip); rune id -> count (RefRune). </summary>
        public Dictionary<int, int> cardChips = new Dictionary<int, int>();
        public Dictionary<int, int> equipChips = new Dictionary<int, int>();
        public Dictionary<int, int> runes = new Dictionary<int, int>();
        public List<Equip> equips = new List<Equip>();
        public List<Gem> gems = new List<Gem>();
        /// <summary> Card sid -> the rune ids set in its rune slots (0 = empty). </summary>
        public Dictionary<long, List<int>> cardRunes = new Dictionary<long, List<int>>();
        /// <summary> Signets (RefSignet ids) the player has unlocked, and the one each card wears. </summary>
        public List<int> signets = new List<int>();
        public Dictionary<long, int> cardSignet = new Dictionary<long, int>();
    }

    public partial class GameServerStub
    {
        private const int PrizeSoulStone = 16;
        /// <summary> Sids of equipment and gems, apart from the cards' (the client looks an item's sid up among the cards too). </summary>
        private static long nextBagSid = 1000000001;

        private void RegisterBag()
        {
            On("SellItem", OnSellItem);
            On("UseItem", OnUseItem);
            On("SelectItem", OnSelectItem);
            // The lists the player holds, in place of RegisterFeatures' empty ones.
            On("CardchipList", OnCardchipList);
            On("EquipchipList", OnEquipchipList);
            On("SynthesisCard", OnSynthesisCard);
            On("SynthesisEquip", OnSynthesisEquip);
            On("EquipList", OnEquipList);
            On("PutonEquip", OnPutonEquip);
            On("PutonEquipSpecial", OnPutonEquipSpecial);
            On("TakedownEquip", OnTakedownEquip);
            On("EnhanceEquip", OnEnhanceEquip);
            On("WashEquip", OnWashEquip);
            On("WashEquipAccept", OnWashEquipAccept);
            On("RefineEquip", OnRefineEquip);
            On("RedEquip", OnRedEquip);
            On("EnchantEquip", OnEnchantEquip);
            On("AdvancedEnchant", OnAdvancedEnchant);
            On("EquipRebirth", OnEquipRebirth);
            On("RecycleItem", OnRecycleItem);
            On("CardBatchSolve", OnCardBatchSolve);
            On("EquipBreak", OnEquipBreak);
            On("CompositeItem", OnCompositeItem);
            On("RuneList", OnRuneList);
            On("PutonRune", OnPutonRune);
            On("SynthesisRune", OnSynthesisRune);
            On("GetSignetInfo", OnGetSignetInfo);
            On("GetGemInfo", OnGetGemInfo);
            On("ActiveSignet", OnActiveSignet);
            On("EquipSignet", OnEquipSignet);
            On("SettingGemToSignet", OnSettingGemToSignet);
            On("UpgradeGem", OnUpgradeGem);
        }

        /// <summary> The starting kit of a new role: the RefReward row the settings name (newPlayer.reward), into its state. </summary>
        private void GiveStartingKit(Player p)
        {
            foreach (KeyValuePair<int, int> item in RewardItems(settings.NewPlayer("reward", 0)))
            {
                Grant(p, null, item.Key, item.Value);
            }
        }

        /// <summary> The (id, count) pairs of a row's two comma lists (its item and count columns); none without the row. </summary>
        private static List<KeyValuePair<int, int>> Pairs(Dictionary<string, string> row, string ids, string counts)
        {
            List<KeyValuePair<int, int>> items = new List<KeyValuePair<int, int>>();
            if (row == null)
            {
                return items;
            }
            string[] idList = row[ids].Split(',');
            string[] countList = row[counts].Split(',');
            for (int i = 0; i < idList.Length && i < countList.Length; i++)
            {
                int id, count;
                if (int.TryParse(idList[i], out id) && int.TryParse(countList[i], out count))
                {
                    items.Add(new KeyValuePair<int, int>(id, count));
                }
            }
            return items;
        }

        /// <summary>
        /// Gives the player `count` of a RefUniformItem (its ItemType says where it goes) and, when the
        /// player is connected, pushes the change as the client reads it. Returns the prize as the
        /// client's FightPrize reads it (prize type, the type's own id, amount); null for an unknown row.
        /// </summary>
        private static core.FightPrize.data Grant(Player p, Connection conn, int uniformId, int count)
        {
            Dictionary<string, string> row = Tables.Row("RefUniformItem", "UniformID", uniformId.ToString());
            PrizeType type;
            if (row == null || !Enum.TryParse(row["ItemType"], out type))
            {
                return null;
            }
            int id = Tables.Int(row, "ItemID", 0);
            switch (type)
            {
                case PrizeType.Gold:
                    p.money += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeGold, value = p.money });
                    break;
                case PrizeType.Crystal:
                    p.crystal += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeCrystal, value = p.crystal });
                    break;
                case PrizeType.Activity:
                    p.activity += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
                    break;
                case PrizeType.ExpDust:
                    p.expDust += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.ExpDust, value = p.expDust });
                    break;
                case PrizeType.SoulStone:
                    p.soulStone += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeSoulStone, value = p.soulStone });
                    break;
                case PrizeType.DreamCoin:
                    p.dreamCoins += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.DreamCoin, value = p.dreamCoins });
                    break;
                case PrizeType.Item:
                    Add(p.items, id, count);
                    Push(conn, 0x08, 0x02, new c2g.S_AddItem.data { itemId = id, gainTimeS = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), count = count });
                    break;
                case PrizeType.Cardchip:
                    Add(p.cardChips, id, count);
                    Push(conn, 0x08, 0x32, new c2g.S_AddCardchip.data { chipId = id, count = count });
                    break;
                case PrizeType.Equipchip:
                    Add(p.equipChips, id, count);
                    Push(conn, 0x08, 0x12, new c2g.S_AddEquipchip.data { chipId = id, count = count });
                    break;
                case PrizeType.Rune:
                    Add(p.runes, id, count);
                    Push(conn, 0x08, 0x65, new c2g.S_AddRune.data { runeId = id, count = count });
                    break;
                case PrizeType.Equip:
                    for (int i = 0; i < count; i++)
                    {
                        AddEquip(conn, p, id);
                    }
                    break;
                case PrizeType.Gem:
                    for (int i = 0; i < count; i++)
                    {
                        Gem g = new Gem { sid = nextBagSid++, refId = id };
                        p.gems.Add(g);
                        c2g.S_AddGemInfo.data added = new c2g.S_AddGemInfo.data();
                        added.gem.Add(GemData(g));
                        Push(conn, 0x16, 0x08, added);
                    }
                    break;
                case PrizeType.GuardianChip:
                    Add(p.guardianChips, id, count);
                    Push(conn, 0x11, 0xb0, PetChipList(p));
                    break;
                case PrizeType.Card:
                    for (int i = 0; i < count; i++)
                    {
                        GiveCard(conn, p, id);
                    }
                    break;
                default:
                    return null;
            }
            return new core.FightPrize.data { prizeType = (int)type, prizeID = id, amount = count };
        }

        /// <summary> New equipment into the bag (08/4a); a kind not owned before unlocks in the equipment atlas (02/3c). </summary>
        private static void AddEquip(Connection conn, Player p, int refId)
        {
            Equip e = new Equip { sid = nextBagSid++, refId = refId };
            p.equips.Add(e);
            Push(conn, 0x08, 0x4a, new c2g.S_AddEquip.data { newEquip = EquipData(e) });
            if (!p.manualEquips.Contains(refId))
            {
                p.manualEquips.Add(refId);
                Push(conn, 0x02, 0x3c, new c2g.S_UnlockEquipe.data { success = true, equipeID = refId });
            }
        }

        private static void Push(Connection conn, int main, int sub, object body)
        {
            if (conn != null)
            {
                conn.Send(main, sub, body);
            }
        }

        private static void Add(Dictionary<int, int> counts, int id, int count)
        {
            int have;
            counts.TryGetValue(id, out have);
            counts[id] = have + count;
        }

        /// <summary> Takes `count` of an item when the player holds that many, pushing the removal (8/3). </summary>
        private static bool TakeItem(Connection conn, int id, int count)
        {
            int have;
            conn.player.items.TryGetValue(id, out have);
            if (count <= 0 || have < count)
            {
                return false;
            }
            conn.player.items[id] = have - count;
            if (have == count)
            {
                conn.player.items.Remove(id);
            }
            conn.Send(0x08, 0x03, new c2g.S_DelItem.data { itemId = id, count = count });
            return true;
        }

        private static core.EquipInfo.data EquipData(Equip e)
        {
            core.EquipInfo.data d = new core.EquipInfo.data
            {
                sId = e.sid,
                refId = e.refId,
                equipCardId = e.cardSid,
                cellIndex = e.cellIndex,
                enhanceLevel = e.enhanceLevel,
                enhanceCost = e.enhanceCost,
                refineId = e.refineId,
                refineLevel = e.refineLevel,
            };
            d.washAttrs.AddRange(WashAttrs(e.washAttrs));
            d.enchantedAttrs.AddRange(WashAttrs(e.enchantedAttrs));
            return d;
        }

        private static IEnumerable<core.EquipWashAttr.data> WashAttrs(List<int[]> attrs)
        {
            return attrs.Select((a, i) => new core.EquipWashAttr.data { buffType = a[0], addition = a[1], index = i });
        }

        private static core.GemInfo.data GemData(Gem g)
        {
            return new core.GemInfo.data { gemSid = g.sid, gemRefId = g.refId, exp = g.exp, equipedCardSid = g.cardSid, equipedIdx = g.idx };
        }

        // ---------------------------------------------------------------- items

        /// <summary>
        /// A sale (8/4): the item is named by its RefUniformItem row (an Item with a Price); `count` of
        /// it leave the bag (8/3) for Price x count gold (2/3); the answer names the uniform id again.
        /// </summary>
        private void OnSellItem(Connection conn, NetworkPacket packet)
        {
            c2g.C_SellItem.data req = packet.GetPacketData<c2g.C_SellItem.data>();
            Dictionary<string, string> row = Tables.Row("RefUniformItem", "UniformID", req.itemId.ToString());
            int price = Tables.Int(row, "Price", 0);
            c2g.S_SellItem.data reply = new c2g.S_SellItem.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, itemId = req.itemId, count = req.count };
            if (conn.player != null && row != null && row["ItemType"] == "Item" && price > 0 && TakeItem(conn, Tables.Int(row, "ItemID", 0), req.count))
            {
                conn.player.money += price * req.count;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeGold, value = conn.player.money });
                reply.res = core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Using items (8/5): a usable RefItem row (CanUse, LimitLevel reached) the player holds `count`
        /// of; they leave the bag (8/3) and each use gives every RefReward row of its RewardList. The
        /// answer lists what was given.
        /// </summary>
        private void OnUseItem(Connection conn, NetworkPacket packet)
        {
            c2g.C_UseItem.data req = packet.GetPacketData<c2g.C_UseItem.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefItem", "ID", req.itemId.ToString());
            c2g.S_UseItem.data reply = new c2g.S_UseItem.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, itemId = req.itemId };
            if (p == null || row == null || row["CanUse"] != "1" || p.teamLevel < Tables.Int(row, "LimitLevel", 0) || !TakeItem(conn, req.itemId, req.count))
            {
                conn.Reply(packet, reply);
                return;
            }
            for (int i = 0; i < req.count; i++)
            {
                foreach (string reward in row["RewardList"].Split(',').Where(x => x.Length != 0))
                {
                    foreach (KeyValuePair<int, int> item in RewardItems(int.Parse(reward)))
                    {
                        core.FightPrize.data prize = Grant(p, conn, item.Key, item.Value);
                        if (prize != null)
                        {
                            reply.prizeList.Add(prize);
                        }
                    }
                }
            }
            reply.res = core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS;
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A chest with a choice (08/06): selectNum chests taken for the item picked of the first RefReward row of their
        /// RefItem RewardList, its count times selectNum (Grant).
        /// </summary>
        private void OnSelectItem(Connection conn, NetworkPacket packet)
        {
            c2g.C_SelectItem.data req = packet.GetPacketData<c2g.C_SelectItem.data>();
            Player p = conn.player;
            List<KeyValuePair<int, int>> picked = RewardItems(Tables.Int(Tables.Row("RefItem", "ID", req.itemId.ToString()), "RewardList", 0)).Where(i => req.selectList.Contains(i.Key)).ToList();
            c2g.S_SelectItem.data reply = new c2g.S_SelectItem.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (p == null || picked.Count != 1 || !TakeItem(conn, req.itemId, req.selectNum))
            {
                conn.Reply(packet, reply);
                return;
            }
            core.FightPrize.data prize = Grant(p, conn, picked[0].Key, picked[0].Value * req.selectNum);
            if (prize != null)
            {
                reply.prizeList.Add(prize);
            }
            reply.res = core.ProtoEnum.GeneralErrorResult.SUCCEED;
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- chips

        private void OnCardchipList(Connection conn, NetworkPacket packet)
        {
            c2g.S_CardchipList.data reply = new c2g.S_CardchipList.data();
            if (conn.player != null)
            {
                reply.list.AddRange(conn.player.cardChips.Select(kv => new core.CardchipInfo.data { chipId = kv.Key, count = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        private void OnEquipchipList(Connection conn, NetworkPacket packet)
        {
            c2g.S_EquipchipList.data reply = new c2g.S_EquipchipList.data();
            if (conn.player != null)
            {
                reply.list.AddRange(conn.player.equipChips.Select(kv => new core.EquipchipInfo.data { chipId = kv.Key, count = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Takes `count` of a chip (or rune) when the player holds that many. </summary>
        private static bool Take(Dictionary<int, int> counts, int id, int count)
        {
            int have;
            counts.TryGetValue(id, out have);
            if (count <= 0 || have < count)
            {
                return false;
            }
            counts[id] = have - count;
            if (have == count)
            {
                counts.Remove(id);
            }
            return true;
        }

        /// <summary>
        /// The cost of a chip merge, taken when the player has it: `count` times the row's ChipCount of
        /// its chip (ID), pushed as taken on 8/delSub, and CostGold gold (2/3).
        /// </summary>
        private static bool PayChips(Connection conn, Dictionary<int, int> held, Dictionary<string, string> row, int count, int delSub, Func<int, int, object> taken)
        {
            int chipId = Tables.Int(row, "ID", 0);
            int chips = Tables.Int(row, "ChipCount", 0) * count;
            int have;
            if (row == null || chips <= 0 || !held.TryGetValue(chipId, out have) || have < chips || !Pay(conn, true, Tables.Int(row, "CostGold", 0) * count))
            {
                return false;
            }
            Take(held, chipId, chips);
            conn.Send(0x08, delSub, taken(chipId, chips));
            return true;
        }

        /// <summary> Card chips merged into cards (8/34): the RefCardChip row's cost (8/33); the cards join the player's (3/4). </summary>
        private void OnSynthesisCard(Connection conn, NetworkPacket packet)
        {
            c2g.C_SynthesisCard.data req = packet.GetPacketData<c2g.C_SynthesisCard.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefCardChip", "ID", req.chipID.ToString());
            c2g.S_SynthesisCard.data reply = new c2g.S_SynthesisCard.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, chipId = req.chipID, count = req.count };
            if (p != null && PayChips(conn, p.cardChips, row, req.count, 0x33, (id, n) => new c2g.S_DelCardchip.data { chipId = id, count = n }))
            {
                for (int i = 0; i < req.count; i++)
                {
                    GiveCard(conn, p, Tables.Int(row, "CardID", 0));
                }
                reply.res = core.ProtoEnum.GeneralErrorResult.SUCCEED;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Equipment chips merged into equipment (8/46, named by the equipment): the cost of the
        /// RefEquipChip row of that EquipID (8/13); the equipment is added (8/4a).
        /// </summary>
        private void OnSynthesisEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_SynthesisEquip.data req = packet.GetPacketData<c2g.C_SynthesisEquip.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefEquipChip", "EquipID", req.refid.ToString());
            c2g.S_SynthesisEquip.data reply = new c2g.S_SynthesisEquip.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, equipId = req.refid, count = req.count };
            if (p != null && PayChips(conn, p.equipChips, row, req.count, 0x13, (id, n) => new c2g.S_DelEquipchip.data { chipId = id, count = n }))
            {
                for (int i = 0; i < req.count; i++)
                {
                    AddEquip(conn, p, req.refid);
                }
                reply.res = core.ProtoEnum.GeneralErrorResult.SUCCEED;
            }
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- equipment

        private static readonly Random bagRandom = new Random();

        private void OnEquipList(Connection conn, NetworkPacket packet)
        {
            c2g.S_EquipList.data reply = new c2g.S_EquipList.data();
            if (conn.player != null)
            {
                reply.lst.AddRange(conn.player.equips.Select(EquipData));
            }
            conn.Reply(packet, reply);
        }

        private static Equip FindEquip(Player p, long sid)
        {
            return p == null ? null : p.equips.FirstOrDefault(e => e.sid == sid);
        }

        /// <summary> The equipment type a card's cell holds (cells 1-4 one type each, 5 and 6 the special type), as the client's ItemMgr maps them. </summary>
        private static EquipType CellType(int cellIndex)
        {
            return ItemMgr.CellIndexToEquipType(cellIndex);
        }

        /// <summary>
        /// Puts equipment on a card's cell: the cell must hold the equipment's type (RefEquipInfo
        /// Index); what the cell held comes off. Each changed piece is pushed (8/4c).
        /// </summary>
        private static bool PutOn(Connection conn, long sid, long cardSid, int cellIndex)
        {
            Player p = conn.player;
            Equip e = FindEquip(p, sid);
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            if (row == null || !p.cards.Any(c => c.sid == cardSid) || (int)CellType(cellIndex) != Tables.Int(row, "Index", 0))
            {
                return false;
            }
            foreach (Equip worn in p.equips.Where(x => x != e && x.cardSid == cardSid && x.cellIndex == cellIndex).ToList())
            {
                worn.cardSid = 0;
                worn.cellIndex = 0;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(worn) });
            }
            e.cardSid = cardSid;
            e.cellIndex = cellIndex;
            conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            return true;
        }

        /// <summary> Equipment onto a card (8/47): the first cell of its type, a free one where two hold the type. </summary>
        private void OnPutonEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_PutonEquip.data req = packet.GetPacketData<c2g.C_PutonEquip.data>();
            Equip e = FindEquip(conn.player, req.sid);
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            List<int> cells = Enumerable.Range(1, 6).Where(i => row != null && (int)CellType(i) == Tables.Int(row, "Index", 0)).ToList();
            int cell = cells.FirstOrDefault(i => !conn.player.equips.Any(x => x.cardSid == req.cardSid && x.cellIndex == i));
            if (cell == 0)
            {
                cell = cells.FirstOrDefault();
            }
            conn.Reply(packet, new c2g.S_PutonEquip.data { success = cell != 0 && PutOn(conn, req.sid, req.cardSid, cell) });
        }

        private void OnPutonEquipSpecial(Connection conn, NetworkPacket packet)
        {
            c2g.C_PutonEquipSpecial.data req = packet.GetPacketData<c2g.C_PutonEquipSpecial.data>();
            conn.Reply(packet, new c2g.S_PutonEquipSpecial.data { success = conn.player != null && PutOn(conn, req.sid, req.cardSid, req.cellIndex) });
        }

        private void OnTakedownEquip(Connection conn, NetworkPacket packet)
        {
            Equip e = FindEquip(conn.player, packet.GetPacketData<c2g.C_TakedownEquip.data>().sid);
            bool ok = e != null && e.cardSid != 0;
            if (ok)
            {
                e.cardSid = 0;
                e.cellIndex = 0;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            }
            conn.Reply(packet, new c2g.S_TakedownEquip.data { success = ok });
        }

        /// <summary>
        /// Enhancing (8/49), up to `times` levels: each the RefEquipUp row of type x 1000 + the next
        /// level, CostGold times the equipment quality's EquipUpgradeFactor (RefGeneral), never past the
        /// team level; each level is one result of the answer, the equipment pushed (8/4c).
        /// </summary>
        private void OnEnhanceEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnhanceEquip.data req = packet.GetPacketData<c2g.C_EnhanceEquip.data>();
            Player p = conn.player;
            Equip e = FindEquip(p, req.sid);
            c2g.S_EnhanceEquip.data reply = new c2g.S_EnhanceEquip.data { sId = req.sid };
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            for (int i = 0; i < req.times && row != null && e.enhanceLevel < p.teamLevel; i++)
            {
                Dictionary<string, string> up = Tables.Row("RefEquipUp", "ID", (Tables.Int(row, "Index", 0) * 1000 + e.enhanceLevel + 1).ToString());
                string[] factors = (Tables.Row("RefGeneral", "Key", "EquipUpgradeFactor") ?? new Dictionary<string, string> { { "Value", string.Empty } })["Value"].Split(';');
                int quality = Tables.Int(row, "Quality", 0);
                float factor;
                if (up == null || quality >= factors.Length || !float.TryParse(factors[quality], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out factor)
                    || !Pay(conn, true, (int)(Tables.Int(up, "CostGold", 0) * factor)))
                {
                    break;
                }
                e.enhanceCost += (int)(Tables.Int(up, "CostGold", 0) * factor);
                reply.infos.Add(new core.EnhanceEquipInfo.data { result = 0, oldEnhanceLevel = e.enhanceLevel, enhanceLevel = e.enhanceLevel + 1 });
                e.enhanceLevel++;
            }
            if (reply.infos.Count > 0)
            {
                reply.res = core.ProtoEnum.EnhanceEquipResult.ENHANCE_EQUIP_SUCCESS;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The equipment's quality passes the RefEquipWashConditions row of a wash type (its Qualities, team and VIP level). </summary>
        private static bool WashAllowed(Player p, Dictionary<string, string> equipRow, string washType)
        {
            Dictionary<string, string> cond = Tables.Row("RefEquipWashConditions", "WashType", washType);
            return cond != null && p.teamLevel >= Tables.Int(cond, "TeamLevel", 0) && p.vipLevel >= Tables.Int(cond, "VipLevel", 0)
                && cond["Qualities"].Split(',').Any(q => { CardQuality_Type t; return Enum.TryParse(q.Trim(), out t) && (int)t == Tables.Int(equipRow, "Quality", -1); });
        }

        /// <summary>
        /// A wash (11/10): the RefEquipWashCost row of the wash type: Gold (Normal) or Crystal a wash
        /// (an Advance wash takes CostItemNum of item 93 first); each of the equipment's attributes
        /// rolls a gain towards its RefEquipWashUpLimit. The roll waits for the player to keep it (11/11).
        /// </summary>
        private void OnWashEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_WashEquip.data req = packet.GetPacketData<c2g.C_WashEquip.data>();
            Player p = conn.player;
            Equip e = FindEquip(p, req.eqSid);
            string type = ((EquipWashType)req.washType).ToString();
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            Dictionary<string, string> cost = Tables.Row("RefEquipWashCost", "WashType", type);
            c2g.S_WashEquip.data reply = new c2g.S_WashEquip.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive, sid = req.eqSid };
            int times = Math.Max(1, req.times);
            int stones = type == "Advance" ? Math.Min(p == null ? 0 : p.items.ContainsKey(93) ? p.items[93] / Math.Max(1, Tables.Int(cost, "CostItemNum", 1)) : 0, times) : 0;
            if (row == null || cost == null || !WashAllowed(p, row, type)
                || !Pay(conn, type == "Normal", type == "Normal" ? Tables.Int(cost, "Gold", 0) * times : Tables.Int(cost, "Crystal", 0) * (times - stones))
                || (stones > 0 && !TakeItem(conn, 93, stones * Math.Max(1, Tables.Int(cost, "CostItemNum", 1)))))
            {
                conn.Reply(packet, reply);
                return;
            }
            e.pendingWash = new List<int[]>();
            foreach (string attr in row["AttributeType"].Split(',').Where(x => x.Length != 0))
            {
                BuffType buff;
                Enum.TryParse(attr.Trim(), out buff);
                int[] have = e.washAttrs.FirstOrDefault(a => a[0] == (int)buff);
                int room = Math.Max(0, Tables.Int(WashLimit(attr.Trim(), e.enhanceLevel), "Uplimit", 0) - (have == null ? 0 : have[1]));
                e.pendingWash.Add(new int[] { (int)buff, room == 0 ? 0 : bagRandom.Next(1, room + 1) });
            }
            reply.attrs.AddRange(WashAttrs(e.pendingWash));
            reply.result = core.ProtoEnum.GeneralErrorResult.Success;
            conn.Reply(packet, reply);
        }

        /// <summary> The RefEquipWashUpLimit row of an attribute at an enhance level: the highest Level not above it. </summary>
        private static Dictionary<string, string> WashLimit(string buffType, int enhanceLevel)
        {
            return Tables.Rows("RefEquipWashUpLimit").Where(r => r["BuffType"] == buffType && Tables.Int(r, "Level", 0) <= enhanceLevel)
                .OrderByDescending(r => Tables.Int(r, "Level", 0)).FirstOrDefault();
        }

        /// <summary> Keeping a wash (11/11): its gains join the equipment's washed attributes (8/4c). </summary>
        private void OnWashEquipAccept(Connection conn, NetworkPacket packet)
        {
            c2g.C_WashEquipAccept.data req = packet.GetPacketData<c2g.C_WashEquipAccept.data>();
            Equip e = FindEquip(conn.player, req.eqSid);
            bool ok = e != null && e.pendingWash != null;
            if (ok)
            {
                foreach (int[] gain in e.pendingWash)
                {
                    int[] have = e.washAttrs.FirstOrDefault(a => a[0] == gain[0]);
                    if (have == null)
                    {
                        e.washAttrs.Add(new int[] { gain[0], gain[1] });
                    }
                    else
                    {
                        have[1] += gain[1];
                    }
                }
                e.pendingWash = null;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            }
            conn.Reply(packet, new c2g.S_WashEquipAccept.data { succ = ok, sid = req.eqSid });
        }

        /// <summary> Whether the player holds each (uniform id, count) of a cost: gold, crystal or bag items. </summary>
        private static bool CanPay(Player p, List<KeyValuePair<int, int>> cost)
        {
            foreach (KeyValuePair<int, int> c in cost)
            {
                Dictionary<string, string> row = Tables.Row("RefUniformItem", "UniformID", c.Key.ToString());
                string type = row == null ? string.Empty : row["ItemType"];
                int have;
                if (type == "Gold" ? p.money < c.Value : type == "Crystal" ? p.crystal < c.Value : type != "Item" || !p.items.TryGetValue(Tables.Int(row, "ItemID", 0), out have) || have < c.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> Takes a cost CanPay allowed, pushing each change. </summary>
        private static void PayAll(Connection conn, List<KeyValuePair<int, int>> cost)
        {
            foreach (KeyValuePair<int, int> c in cost)
            {
                Dictionary<string, string> row = Tables.Row("RefUniformItem", "UniformID", c.Key.ToString());
                if (row["ItemType"] == "Item")
                {
                    TakeItem(conn, Tables.Int(row, "ItemID", 0), c.Value);
                }
                else
                {
                    Pay(conn, row["ItemType"] == "Gold", c.Value);
                }
            }
        }

        /// <summary>
        /// Refining (11/12): the next RefEquipRefine row (the equipment's first RefineID, then each
        /// row's NextId; -1 past the last) for its CostItemList; the refine level is the id's last
        /// two digits. Equipment above quality 4 and not red only.
        /// </summary>
        private void OnRefineEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_RefineEquip.data req = packet.GetPacketData<c2g.C_RefineEquip.data>();
            Player p = conn.player;
            Equip e = FindEquip(p, req.eqSid);
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            int next = row == null ? -1 : e.refineId == 0 ? Tables.Int(row, "RefineID", -1) : Tables.Int(Tables.Row("RefEquipRefine", "ID", e.refineId.ToString()), "NextId", -1);
            Dictionary<string, string> refine = Tables.Row("RefEquipRefine", "ID", next.ToString());
            List<KeyValuePair<int, int>> cost = Pairs(refine, "CostItemList", "CostCountList");
            int quality = Tables.Int(row, "Quality", 0);
            bool ok = refine != null && quality > 4 && quality != (int)CardQuality_Type.Quality_Red && CanPay(p, cost);
            if (ok)
            {
                PayAll(conn, cost);
                e.refineId = next;
                e.refineLevel = next % 100;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            }
            conn.Reply(packet, new c2g.S_RefineEquip.data { result = ok ? core.ProtoEnum.GeneralErrorResult.RefineSuccess : core.ProtoEnum.GeneralErrorResult.kNotActive, sid = req.eqSid });
        }

        /// <summary>
        /// Red equipment (11/13): equipment refined to level 5 becomes its RefEquipInfo ConnectionID row
        /// (refine level 0, the rest kept) for the CostItemList of its RaiseToRedID RefEquipRefine row.
        /// </summary>
        private void OnRedEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_RedEquip.data req = packet.GetPacketData<c2g.C_RedEquip.data>();
            Player p = conn.player;
            Equip e = FindEquip(p, req.eqSid);
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            Dictionary<string, string> red = Tables.Row("RefEquipInfo", "ID", Tables.Int(row, "ConnectionID", 0).ToString());
            List<KeyValuePair<int, int>> cost = Pairs(Tables.Row("RefEquipRefine", "ID", Tables.Int(row, "RaiseToRedID", 0).ToString()), "CostItemList", "CostCountList");
            bool ok = red != null && e.refineLevel == 5 && cost.Count > 0 && CanPay(p, cost);
            if (ok)
            {
                PayAll(conn, cost);
                e.refId = Tables.Int(red, "ID", 0);
                e.refineId = 0;
                e.refineLevel = 0;
                conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            }
            conn.Reply(packet, new c2g.S_RedEquip.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, sid = req.eqSid });
        }

        /// <summary>
        /// Enchanting (11/14): the RefEnchantCost row of the equipment's quality, CostCount of its
        /// CostItem (cost type 0) or Crystal (1), doubled for each locked slot; the slots not locked get
        /// new attributes (Enchant).
        /// </summary>
        private void OnEnchantEquip(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnchantEquip.data req = packet.GetPacketData<c2g.C_EnchantEquip.data>();
            Player p = conn.player;
            Equip e;
            string quality;
            Dictionary<string, string> cost = EnchantCost(p, req.eqSid, out e, out quality);
            c2g.S_EnchantEquip.data reply = new c2g.S_EnchantEquip.data { sid = req.eqSid };
            int multiplier = 1 << req.list.Count(x => x != 0);
            List<KeyValuePair<int, int>> price = req.costType == 0
                ? new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(Tables.Int(cost, "CostItem", 0), Tables.Int(cost, "CostCount", 0) * multiplier) }
                : new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(2, Tables.Int(cost, "Crystal", 0) * multiplier) };
            if (cost == null || !CanPay(p, price))
            {
                conn.Reply(packet, reply);
                return;
            }
            PayAll(conn, price);
            Enchant(conn, e, quality, i => i < req.list.Count && req.list[i] != 0);
            reply.result = core.ProtoEnum.EnchantEquip.Success;
            reply.attrs.AddRange(WashAttrs(e.enchantedAttrs));
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Advanced enchanting (11/15): the lines picked (1 in the list) of equipment enchanted before get new attributes as
        /// an enchant's, for the RefEnchantCost row's HighCostCount of its HighCostItem (cost type 0) or SuperCostCount of
        /// its SuperCostItem (1) a line picked.
        /// </summary>
        private void OnAdvancedEnchant(Connection conn, NetworkPacket packet)
        {
            c2g.C_AdvancedEnchant.data req = packet.GetPacketData<c2g.C_AdvancedEnchant.data>();
            Equip e;
            string quality;
            Dictionary<string, string> cost = EnchantCost(conn.player, req.eqSid, out e, out quality);
            string kind = req.costType == 0 ? "High" : "Super";
            int picked = req.list.Count(x => x != 0);
            List<KeyValuePair<int, int>> price = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(Tables.Int(cost, kind + "CostItem", 0), Tables.Int(cost, kind + "CostCount", 0) * picked) };
            c2g.S_AdvancedEnchant.data reply = new c2g.S_AdvancedEnchant.data { sid = req.eqSid };
            if (cost == null || picked == 0 || e.enchantedAttrs.Count == 0 || !CanPay(conn.player, price))
            {
                conn.Reply(packet, reply);
                return;
            }
            PayAll(conn, price);
            Enchant(conn, e, quality, i => i >= req.list.Count || req.list[i] == 0);
            reply.result = core.ProtoEnum.EnchantEquip.Success;
            reply.attrs.AddRange(WashAttrs(e.enchantedAttrs));
            conn.Reply(packet, reply);
        }

        /// <summary> The player's equipment of this sid and the RefEnchantCost row of its quality (its name in `quality`); null without either. </summary>
        private static Dictionary<string, string> EnchantCost(Player p, long sid, out Equip e, out string quality)
        {
            e = FindEquip(p, sid);
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            quality = row == null ? string.Empty : ((CardQuality_Type)Tables.Int(row, "Quality", 0)).ToString();
            string name = quality;
            return Tables.Rows("RefEnchantCost").FirstOrDefault(r => r["Quality"] == name);
        }

        /// <summary>
        /// Each open slot (the RefEnchantInfo row of its number reached by the team level) that is not kept gets a random
        /// RefEnchantValue attribute of that level and quality, up to the row's highest value; the attributes are the
        /// equipment's at once (8/4c).
        /// </summary>
        private static void Enchant(Connection conn, Equip e, string quality, Func<int, bool> kept)
        {
            List<int[]> attrs = new List<int[]>();
            for (int i = 0; i < 4; i++)
            {
                Dictionary<string, string> slot = Tables.Row("RefEnchantInfo", "ID", (i + 1).ToString());
                if (slot == null || Tables.Int(slot, "unlockLevel", 0) > conn.player.teamLevel)
                {
                    break;
                }
                if (kept(i) && i < e.enchantedAttrs.Count)
                {
                    attrs.Add(e.enchantedAttrs[i]);
                    continue;
                }
                List<Dictionary<string, string>> values = Tables.Rows("RefEnchantValue").Where(r => r["unlockLevel"] == slot["unlockLevel"] && r["cardQuality_Type"] == quality).ToList();
                if (values.Count == 0)
                {
                    break;
                }
                Dictionary<string, string> value = values[bagRandom.Next(values.Count)];
                BuffType buff;
                Enum.TryParse(value["enchantBufferType"], out buff);
                string[] steps = value["valueList"].Split(',');
                attrs.Add(new int[] { (int)buff, bagRandom.Next(1, int.Parse(steps[steps.Length - 1]) + 1) });
            }
            e.enchantedAttrs = attrs;
            conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
        }

        /// <summary>
        /// An equipment rebirth (03/1e): for the RefCardrebirthfactor MinCrystalCost in crystal (the
        /// shipped rebirth factors add nothing to it), the equipment goes back to its first state and
        /// what was spent on it comes back: the enhancing gold and the refine costs (each RefEquipRefine
        /// row up to its refine level). Unworn, worked equipment only.
        /// </summary>
        private void OnEquipRebirth(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Equip e = FindEquip(p, packet.GetPacketData<c2g.C_EquipRebirth.data>().sid);
            c2g.S_EquipRebirth.data reply = new c2g.S_EquipRebirth.data { result = core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Fail };
            Dictionary<string, string> row = e == null ? null : Tables.Row("RefEquipInfo", "ID", e.refId.ToString());
            bool worked = e != null && (e.enhanceLevel > 0 || e.refineId > 0 || e.washAttrs.Any(a => a[1] > 0));
            if (row == null || e.cardSid != 0 || !worked || !Pay(conn, false, Tables.Int(Tables.Row("RefCardrebirthfactor", "Name", "MinCrystalCost"), "ValueList", 0)))
            {
                conn.Reply(packet, reply);
                return;
            }
            List<KeyValuePair<int, int>> back = new List<KeyValuePair<int, int>>();
            if (e.enhanceCost > 0)
            {
                back.Add(new KeyValuePair<int, int>(1, e.enhanceCost));
            }
            for (int id = e.refineId == 0 ? 0 : Tables.Int(row, "RefineID", 0); id > 0; )
            {
                Dictionary<string, string> refine = Tables.Row("RefEquipRefine", "ID", id.ToString());
                back.AddRange(Pairs(refine, "CostItemList", "CostCountList"));
                id = id == e.refineId || refine == null ? 0 : Tables.Int(refine, "NextId", 0);
            }
            core.RecycleItemInfo.data returned = GiveBack(conn, back);
            e.enhanceLevel = 0;
            e.enhanceCost = 0;
            e.refineId = 0;
            e.refineLevel = 0;
            e.washAttrs.Clear();
            e.enchantedAttrs.Clear();
            e.pendingWash = null;
            conn.Send(0x08, 0x4c, new c2g.S_UpdateEquipInfo.data { info = EquipData(e) });
            reply.result = core.ProtoEnum.ItemRecycleResult.SUCCESS;
            reply.recycleItem = returned;
            conn.Reply(packet, reply);
        }

        /// <summary> Gives a reborn thing's costs back (Grant), listed as the rebirth's reply shows them: gold, then the items. </summary>
        private static core.RecycleItemInfo.data GiveBack(Connection conn, List<KeyValuePair<int, int>> back)
        {
            core.RecycleItemInfo.data returned = new core.RecycleItemInfo.data();
            foreach (KeyValuePair<int, int> item in back)
            {
                core.FightPrize.data prize = Grant(conn.player, conn, item.Key, item.Value);
                if (prize != null && prize.prizeType == (int)PrizeType.Gold)
                {
                    returned.gold += item.Value;
                }
                else if (prize != null)
                {
                    returned.uniformItemIdList.Add(item.Key);
                    returned.uniformItemCountList.Add(item.Value);
                }
            }
            return returned;
        }

        /// <summary> The player's cards and unworn equipment of these sids, when all are there and none is the starting card or a team member; else null. </summary>
        private static List<object> RecycledGoods(Player p, List<long> cardSids, List<long> equipSids)
        {
            List<object> goods = cardSids.Select(sid => (object)FindCard(p, sid)).Concat(equipSids.Select(sid => (object)FindEquip(p, sid))).ToList();
            bool ok = goods.Distinct().Count() == goods.Count && goods.All(g => g is Card ? ((Card)g).sid != p.initCardSid && !InAnyTeam(p, ((Card)g).sid) : g != null && ((Equip)g).cardSid == 0);
            return ok ? goods : null;
        }

        /// <summary> Removes recycled cards (3/3) and equipment (8/4b) from the player. </summary>
        private static void RemoveGoods(Connection conn, List<object> goods)
        {
            RemoveCards(conn, goods.OfType<Card>().ToList());
            foreach (Equip e in goods.OfType<Equip>())
            {
                conn.player.equips.Remove(e);
                conn.Send(0x08, 0x4b, new c2g.S_DelEquip.data { sId = e.sid });
            }
        }

        /// <summary> A RefUniformItem row's column for a card or equipment of this RefCard / RefEquipInfo id (0 without the row). </summary>
        private static int UniformInt(string type, int id, string column)
        {
            return Tables.Int(Tables.Rows("RefUniformItem").FirstOrDefault(r => r["ItemType"] == type && r["ItemID"] == id.ToString()), column, 0);
        }

        /// <summary>
        /// Selling cards and equipment (03/1a): each card for its RefUniformItem Price, each piece of equipment for its
        /// Price and enhancing gold times RefGeneral EquipRecycleGoldFactor; they leave the player, the gold comes (2/3).
        /// </summary>
        private void OnRecycleItem(Connection conn, NetworkPacket packet)
        {
            c2g.C_RecycleItem.data req = packet.GetPacketData<c2g.C_RecycleItem.data>();
            c2g.S_RecycleItem.data reply = new c2g.S_RecycleItem.data { result = core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Fail };
            List<object> goods = RecycledGoods(conn.player, req.cardSIdList, req.equipSIdList);
            if (goods != null && goods.Count > 0)
            {
                reply.gold = goods.OfType<Card>().Sum(c => UniformInt("Card", c.cardId, "Price"))
                    + goods.OfType<Equip>().Sum(e => (int)((UniformInt("Equip", e.refId, "Price") + e.enhanceCost) * General("EquipRecycleGoldFactor", 0)));
                RemoveGoods(conn, goods);
                Grant(conn.player, conn, 1, reply.gold);
                reply.result = core.ProtoEnum.ItemRecycleResult.SUCCESS;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Melting (03/23) cards, equipment, card chips and equipment chips into soul stone: each its RefCard, RefEquipInfo,
        /// RefCardChip or RefEquipChip SoulStone (a chip's times its count); guardian chips into pet soul, each its
        /// RefGuardianchip BeastSoul. They leave the player (3/3, 8/4b, 8/33, 8/13, 11/b0) and the soul stone and pet soul
        /// come (2/3), listed in the reply as its soulCrystalCount and beastSoulCount. Refused when one is not held.
        /// </summary>
        private void OnCardBatchSolve(Connection conn, NetworkPacket packet)
        {
            c2g.C_CardBatchSolve.data req = packet.GetPacketData<c2g.C_CardBatchSolve.data>();
            Player p = conn.player;
            c2g.S_CardBatchSolve.data reply = new c2g.S_CardBatchSolve.data { result = core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Fail, recycleItem = new core.RecycleItemInfo.data() };
            List<object> goods = RecycledGoods(p, req.cardSIDs, req.equipSIDs);
            Dictionary<int, int> cardChips = new Dictionary<int, int>(p.cardChips), equipChips = new Dictionary<int, int>(p.equipChips);
            Dictionary<int, int> guardianChips = new Dictionary<int, int>(p.guardianChips);
            bool held = goods != null
                && req.cardChipIds.Select((id, i) => Take(cardChips, id, req.cardChipCounts[i])).All(x => x)
                && req.equipChipIds.Select((id, i) => Take(equipChips, id, req.equipChipCounts[i])).All(x => x)
                && req.guardianChipIds.Select((id, i) => Take(guardianChips, id, req.guardianChipCounts[i])).All(x => x);
            if (!held || goods.Count + req.cardChipIds.Count + req.equipChipIds.Count + req.guardianChipIds.Count == 0)
            {
                conn.Reply(packet, reply);
                return;
            }
            int soul = goods.OfType<Card>().Sum(c => Tables.Int(Tables.Row("RefCard", "ID", c.cardId.ToString()), "SoulStone", 0))
                + goods.OfType<Equip>().Sum(e => Tables.Int(Tables.Row("RefEquipInfo", "ID", e.refId.ToString()), "SoulStone", 0))
                + req.cardChipIds.Select((id, i) => Tables.Int(Tables.Row("RefCardChip", "ID", id.ToString()), "SoulStone", 0) * req.cardChipCounts[i]).Sum()
                + req.equipChipIds.Select((id, i) => Tables.Int(Tables.Row("RefEquipChip", "ID", id.ToString()), "SoulStone", 0) * req.equipChipCounts[i]).Sum();
            RemoveGoods(conn, goods);
            for (int i = 0; i < req.cardChipIds.Count; i++)
            {
                conn.Send(0x08, 0x33, new c2g.S_DelCardchip.data { chipId = req.cardChipIds[i], count = req.cardChipCounts[i] });
            }
            for (int i = 0; i < req.equipChipIds.Count; i++)
            {
                conn.Send(0x08, 0x13, new c2g.S_DelEquipchip.data { chipId = req.equipChipIds[i], count = req.equipChipCounts[i] });
            }
            p.cardChips = cardChips;
            p.equipChips = equipChips;
            p.soulStone += soul;
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeSoulStone, value = p.soulStone });
            reply.recycleItem.soulCrystalCount = soul;
            if (req.guardianChipIds.Count > 0)
            {
                p.guardianChips = guardianChips;
                conn.Send(0x11, 0xb0, PetChipList(p));
                reply.recycleItem.beastSoulCount = req.guardianChipIds.Select((id, i) => Tables.Int(Tables.Row("RefGuardianchip", "ID", id.ToString()), "BeastSoul", 0) * req.guardianChipCounts[i]).Sum();
                p.petSoul += reply.recycleItem.beastSoulCount;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.PetSoul, value = p.petSoul });
            }
            reply.result = core.ProtoEnum.ItemRecycleResult.SUCCESS;
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Merging (03/1b) five unworn pieces of equipment of one quality: the RefCompositeitem row of that quality (Type
        /// P_Equipment1) costs its CostMoney gold; at its SuccRate (percent) the five become the first RefEquipInfo row of
        /// the next quality, else one of them comes back (8/4b, 8/4a). Runes are not merged.
        /// </summary>
        private void OnCompositeItem(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_CompositeItem.data reply = new c2g.S_CompositeItem.data { result = core.ProtoEnum.ItemCompositeResult.ItemCompositeResultFail };
            List<object> goods = RecycledGoods(p, new List<long>(), packet.GetPacketData<c2g.C_CompositeItem.data>().equipSIdList);
            List<int> qualities = goods == null ? new List<int>() : goods.Select(e => Tables.Int(Tables.Row("RefEquipInfo", "ID", ((Equip)e).refId.ToString()), "Quality", 0)).Distinct().ToList();
            Dictionary<string, string> row = goods == null || goods.Count != 5 || qualities.Count != 1 ? null
                : Tables.Rows("RefCompositeitem").FirstOrDefault(r => r["Type"] == "P_Equipment1" && r["Quality"] == ((CardQuality_Type)qualities[0]).ToString());
            Dictionary<string, string> made = row == null ? null : Tables.Rows("RefEquipInfo").FirstOrDefault(r => Tables.Int(r, "Quality", 0) == qualities[0] + 1);
            if (made == null || !Pay(conn, true, Tables.Int(row, "CostMoney", 0)))
            {
                conn.Reply(packet, reply);
                return;
            }
            RemoveGoods(conn, goods);
            reply.success = bagRandom.Next(100) < Tables.Int(row, "SuccRate", 0);
            int id = reply.success ? Tables.Int(made, "ID", 0) : ((Equip)goods[0]).refId;
            Grant(p, conn, UniformInt("Equip", id, "UniformID"), 1);
            reply.successobjid = reply.failedobjid = id;
            reply.result = core.ProtoEnum.ItemCompositeResult.Success;
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Breaking unworn equipment (03/1f): each piece's RefDecomposition row (RefEquipInfo DecompositionID) costs its
        /// DcCost in gold and gives its DreamCoin dream coins (read by this server only; RefUniformItem 14); the pieces
        /// leave (8/4b). Refused for a piece not held, worn or without a row, or short of gold.
        /// </summary>
        private void OnEquipBreak(Connection conn, NetworkPacket packet)
        {
            c2g.S_EquipBreak.data reply = new c2g.S_EquipBreak.data { result = core.ProtoEnum.ItemRecycleResult.ItemRecycleResult_Fail, recycleItem = new core.RecycleItemInfo.data() };
            List<object> goods = RecycledGoods(conn.player, new List<long>(), packet.GetPacketData<c2g.C_EquipBreak.data>().eqSIdList);
            List<Dictionary<string, string>> rows = goods == null ? null : goods.Select(e => Tables.Row("RefDecomposition", "ID", Tables.Int(Tables.Row("RefEquipInfo", "ID", ((Equip)e).refId.ToString()), "DecompositionID", 0).ToString())).ToList();
            if (rows == null || rows.Count == 0 || rows.Contains(null) || !Pay(conn, true, rows.Sum(r => Tables.Int(r, "DcCost", 0))))
            {
                conn.Reply(packet, reply);
                return;
            }
            RemoveGoods(conn, goods);
            int coins = rows.Sum(r => Tables.Int(r, "DreamCoin", 0));
            Grant(conn.player, conn, 14, coins);
            reply.recycleItem.uniformItemIdList.Add(14);
            reply.recycleItem.uniformItemCountList.Add(coins);
            reply.result = core.ProtoEnum.ItemRecycleResult.SUCCESS;
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- runes

        private void OnRuneList(Connection conn, NetworkPacket packet)
        {
            c2g.S_RuneList.data reply = new c2g.S_RuneList.data();
            if (conn.player != null)
            {
                reply.lst.AddRange(conn.player.runes.Select(kv => new core.RuneInfo.data { runeId = kv.Key, count = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The runes set in a card's five rune slots (0 = empty). </summary>
        private static List<int> CardRunes(Player p, long cardSid)
        {
            List<int> runes;
            if (!p.cardRunes.TryGetValue(cardSid, out runes))
            {
                runes = new List<int> { 0, 0, 0, 0, 0 };
                p.cardRunes[cardSid] = runes;
            }
            return runes;
        }

        /// <summary>
        /// What the bag gives a card as the client reads it with the card: the runes in its slots, its
        /// signet and the gems set into the signet's slots (one a RefGeneral GemSlotArena entry).
        /// </summary>
        private static void BagCardInfo(Player p, core.CardInfo.data info)
        {
            List<int> runes = CardRunes(p, info.sId);
            info.rune_1 = runes[0];
            info.rune_2 = runes[1];
            info.rune_3 = runes[2];
            info.rune_4 = runes[3];
            info.rune_5 = runes[4];
            int signet;
            p.cardSignet.TryGetValue(info.sId, out signet);
            core.CardGemInfo.data gems = new core.CardGemInfo.data { useSignetRefId = signet };
            if (signet != 0)
            {
                for (int i = 1; i <= GemSlots(); i++)
                {
                    Gem g = p.gems.FirstOrDefault(x => x.cardSid == info.sId && x.idx == i);
                    gems.gemSids.Add(g == null ? 0 : g.sid);
                    gems.gemRefIds.Add(g == null ? 0 : g.refId);
                }
            }
            info.cardGemInfo = gems;
        }

        /// <summary>
        /// Setting a rune (8/63) into slot `index` (1-5) of a card: the card's quality row of RefCardRune
        /// (RefCard QualityUpRuneList) names the rune each slot takes, the card must have its NeedLevel;
        /// one rune leaves the bag (8/66) and the card's slots are pushed (8/68).
        /// </summary>
        private void OnPutonRune(Connection conn, NetworkPacket packet)
        {
            c2g.C_PutonRune.data req = packet.GetPacketData<c2g.C_PutonRune.data>();
            Player p = conn.player;
            Card card = p == null ? null : p.cards.FirstOrDefault(c => c.sid == req.cardSid);
            Dictionary<string, string> rune = Tables.Row("RefRune", "ID", req.runeId.ToString());
            bool ok = card != null && rune != null && req.index >= 1 && req.index <= 5 && CardRunes(p, card.sid)[req.index - 1] == 0
                && NeededRune(card, req.index - 1) == req.runeId && card.level >= Tables.Int(rune, "NeedLevel", 0) && Take(p.runes, req.runeId, 1);
            if (ok)
            {
                // The card's slots go first: the rune count's change is what redraws the card's runes.
                CardRunes(p, card.sid)[req.index - 1] = req.runeId;
                c2g.S_UpdateCardRuneList.data runes = new c2g.S_UpdateCardRuneList.data { sId = card.sid };
                runes.runeIds.AddRange(CardRunes(p, card.sid));
                conn.Send(0x08, 0x68, runes);
                conn.Send(0x08, 0x66, new c2g.S_DelRune.data { runeId = req.runeId, count = 1 });
            }
            conn.Reply(packet, new c2g.S_PutonRune.data { success = ok });
        }

        /// <summary> The rune a card's slot takes at its quality (at least 1, as the client counts it). </summary>
        private static int NeededRune(Card card, int slot)
        {
            Dictionary<string, string> cardRow = Tables.Row("RefCard", "ID", card.cardId.ToString());
            string[] lists = cardRow == null ? new string[0] : cardRow["QualityUpRuneList"].Split(',');
            int quality = Math.Max(1, card.quality);
            Dictionary<string, string> cardRune = quality <= lists.Length ? Tables.Row("RefCardRune", "ID", lists[quality - 1].Trim()) : null;
            string[] runes = cardRune == null ? new string[0] : cardRune["RuneList"].Split(',');
            int id;
            return slot < runes.Length && int.TryParse(runes[slot], out id) ? id : 0;
        }

        /// <summary>
        /// Merging runes (8/62): `count` of the rune from its RefRune CostMaterialList (CostCountList
        /// each) and CostGold; the materials leave (8/67), the runes are added (8/65).
        /// </summary>
        private void OnSynthesisRune(Connection conn, NetworkPacket packet)
        {
            c2g.C_SynthesisRune.data req = packet.GetPacketData<c2g.C_SynthesisRune.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefRune", "ID", req.runeId.ToString());
            c2g.S_SynthesisRune.data reply = new c2g.S_SynthesisRune.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, runeId = req.runeId, count = req.count };
            List<KeyValuePair<int, int>> cost = Pairs(row, "CostMaterialList", "CostCountList");
            int have;
            bool ok = p != null && row != null && req.count > 0 && cost.Count > 0 && cost.All(c => p.runes.TryGetValue(c.Key, out have) && have >= c.Value * req.count)
                && Pay(conn, true, Tables.Int(row, "CostGold", 0) * req.count);
            if (ok)
            {
                c2g.S_DelRuneList.data taken = new c2g.S_DelRuneList.data();
                foreach (KeyValuePair<int, int> c in cost)
                {
                    Take(p.runes, c.Key, c.Value * req.count);
                    taken.runeIds.Add(c.Key);
                    taken.countList.Add(c.Value * req.count);
                }
                conn.Send(0x08, 0x67, taken);
                Add(p.runes, req.runeId, req.count);
                conn.Send(0x08, 0x65, new c2g.S_AddRune.data { runeId = req.runeId, count = req.count });
                reply.res = core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS;
            }
            else if (p != null)
            {
                reply.currMaterial.AddRange(cost.Select(c => new core.UniformItem.data { itemID = c.Key, count = p.runes.ContainsKey(c.Key) ? p.runes[c.Key] : 0 }));
            }
            conn.Reply(packet, reply);
        }

        // ---------------------------------------------------------------- gems and signets

        /// <summary> Gem slots of a card's signet: the entries of RefGeneral GemSlotArena. </summary>
        private static int GemSlots()
        {
            Dictionary<string, string> row = Tables.Row("RefGeneral", "Key", "GemSlotArena");
            return row == null ? 0 : row["Value"].Split(',').Length;
        }

        /// <summary> Signets open to the player: those unlocked with their item, and the RefSignet rows marked IsUnlock. </summary>
        private static List<int> OpenSignets(Player p)
        {
            return Tables.Rows("RefSignet").Where(r => r["IsUnlock"] == "1").Select(r => Tables.Int(r, "ID", 0)).Concat(p.signets).Distinct().ToList();
        }

        private void OnGetSignetInfo(Connection conn, NetworkPacket packet)
        {
            c2g.S_GetSignetInfo.data reply = new c2g.S_GetSignetInfo.data();
            if (conn.player != null)
            {
                reply.signetRefid.AddRange(OpenSignets(conn.player));
            }
            conn.Reply(packet, reply);
        }

        private static c2g.S_GetGemInfo.data GemList(Player p)
        {
            c2g.S_GetGemInfo.data reply = new c2g.S_GetGemInfo.data();
            reply.gems.AddRange(p.gems.Select(GemData));
            return reply;
        }

        private void OnGetGemInfo(Connection conn, NetworkPacket packet)
        {
            conn.Reply(packet, conn.player == null ? new c2g.S_GetGemInfo.data() : GemList(conn.player));
        }

        /// <summary> A signet unlocked with its item (16/05): one RefSignet ActivationUniItem leaves the bag. </summary>
        private void OnActiveSignet(Connection conn, NetworkPacket packet)
        {
            int id = packet.GetPacketData<c2g.C_ActiveSignet.data>().signetRefid;
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefSignet", "ID", id.ToString());
            List<KeyValuePair<int, int>> cost = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(Tables.Int(row, "ActivationUniItem", 0), 1) };
            bool ok = p != null && row != null && !OpenSignets(p).Contains(id) && CanPay(p, cost);
            if (ok)
            {
                PayAll(conn, cost);
                p.signets.Add(id);
                c2g.S_GetSignetInfo.data open = new c2g.S_GetSignetInfo.data();
                open.signetRefid.AddRange(OpenSignets(p));
                conn.Send(0x16, 0x01, open);
            }
            conn.Reply(packet, new c2g.S_ActiveSignet.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, signetRefid = id });
        }

        private static void PushCard(Connection conn, long cardSid)
        {
            Card card = conn.player.cards.FirstOrDefault(c => c.sid == cardSid);
            if (card != null)
            {
                conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(conn.player, card) });
            }
        }

        /// <summary> A card takes an open signet (16/07); the gems it held stay in their slots. The card is pushed (3/2). </summary>
        private void OnEquipSignet(Connection conn, NetworkPacket packet)
        {
            c2g.C_EquipSignet.data req = packet.GetPacketData<c2g.C_EquipSignet.data>();
            Player p = conn.player;
            bool ok = p != null && p.cards.Any(c => c.sid == req.cardSid) && OpenSignets(p).Contains(req.refId);
            if (ok)
            {
                p.cardSignet[req.cardSid] = req.refId;
                PushCard(conn, req.cardSid);
            }
            conn.Reply(packet, new c2g.S_EquipSignet.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, signetRefid = req.refId });
        }

        /// <summary>
        /// The gems of a card's signet slots (16/03, one sid a slot, 0 empty): the player's own gems,
        /// each once; a gem set here leaves any other card. The gems (16/02) and the card (3/2) are
        /// pushed.
        /// </summary>
        private void OnSettingGemToSignet(Connection conn, NetworkPacket packet)
        {
            c2g.C_SettingGemToSignet.data req = packet.GetPacketData<c2g.C_SettingGemToSignet.data>();
            Player p = conn.player;
            List<long> sids = req.gemSids.Where(x => x != 0).ToList();
            int signet = 0;
            bool ok = p != null && p.cardSignet.TryGetValue(req.cardSid, out signet) && signet == req.signetRefid && req.gemSids.Count <= GemSlots()
                && sids.Distinct().Count() == sids.Count && sids.All(sid => p.gems.Any(g => g.sid == sid));
            if (ok)
            {
                List<long> others = p.gems.Where(g => g.cardSid != 0 && g.cardSid != req.cardSid && sids.Contains(g.sid)).Select(g => g.cardSid).Distinct().ToList();
                foreach (Gem g in p.gems.Where(g => g.cardSid == req.cardSid || sids.Contains(g.sid)))
                {
                    g.cardSid = 0;
                    g.idx = 0;
                }
                for (int i = 0; i < req.gemSids.Count; i++)
                {
                    Gem g = p.gems.FirstOrDefault(x => x.sid == req.gemSids[i]);
                    if (g != null)
                    {
                        g.cardSid = req.cardSid;
                        g.idx = i + 1;
                    }
                }
                conn.Send(0x16, 0x02, GemList(p));
                foreach (long cardSid in others.Concat(new[] { req.cardSid }))
                {
                    PushCard(conn, cardSid);
                }
            }
            conn.Reply(packet, new c2g.S_SettingGemToSignet.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }

        /// <summary>
        /// A gem fed other gems (16/06): each spent gem that shares an element gives its experience (at
        /// least its level's BeseExp); the gold is that experience times RefGeneral GemExpGoldFactor.
        /// The gem climbs the RefGem NextID rows whose BeseExp it reaches. The gems are pushed (16/02).
        /// </summary>
        private void OnUpgradeGem(Connection conn, NetworkPacket packet)
        {
            c2g.C_UpgradeGem.data req = packet.GetPacketData<c2g.C_UpgradeGem.data>();
            Player p = conn.player;
            Gem goal = p == null ? null : p.gems.FirstOrDefault(g => g.sid == req.goalJewelSid);
            List<Gem> stuff = p == null ? new List<Gem>() : p.gems.Where(g => req.stuffSidList.Contains(g.sid) && g != goal && g.cardSid == 0).ToList();
            Dictionary<string, string> goalRow = goal == null ? null : Tables.Row("RefGem", "ID", goal.refId.ToString());
            int exp = stuff.Sum(g => SpendExp(g, goalRow));
            bool ok = goalRow != null && stuff.Count == req.stuffSidList.Count && stuff.Count > 0 && exp > 0 && Pay(conn, true, (int)(exp * (float)General("GemExpGoldFactor", 0)));
            if (ok)
            {
                goal.exp = Math.Max(goal.exp, Tables.Int(goalRow, "BeseExp", 0)) + exp;
                for (Dictionary<string, string> next = Tables.Row("RefGem", "ID", goalRow["NextID"]); next != null && Tables.Int(next, "BeseExp", 0) <= goal.exp; next = Tables.Row("RefGem", "ID", next["NextID"]))
                {
                    goal.refId = Tables.Int(next, "ID", goal.refId);
                }
                p.gems.RemoveAll(stuff.Contains);
                conn.Send(0x16, 0x02, GemList(p));
            }
            conn.Reply(packet, new c2g.S_UpgradeGem.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }

        /// <summary> The experience a gem gives when spent on a gem of this row: at least its level's BeseExp; none without a shared element. </summary>
        private static int SpendExp(Gem g, Dictionary<string, string> goalRow)
        {
            Dictionary<string, string> row = Tables.Row("RefGem", "ID", g.refId.ToString());
            if (row == null || goalRow == null || !row["Type"].Split(',').Intersect(goalRow["Type"].Split(',')).Any())
            {
                return 0;
            }
            return Math.Max(g.exp, Tables.Int(row, "BeseExp", 0));
        }
    }
}
