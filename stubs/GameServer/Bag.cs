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
        private static long nextBagSid = 1;

        private void RegisterBag()
        {
            On("SellItem", OnSellItem);
            On("UseItem", OnUseItem);
        }

        /// <summary> The starting kit of a new role: the RefReward row the settings name (newPlayer.reward), into its state. </summary>
        private void GiveStartingKit(Player p)
        {
            Dictionary<string, string> row = Tables.Row("RefReward", "ID", settings.NewPlayer("reward", 0).ToString());
            foreach (int[] item in RewardItems(row))
            {
                Grant(p, null, item[0], item[1]);
            }
        }

        /// <summary> The (uniform id, count) pairs of a RefReward row. </summary>
        private static List<int[]> RewardItems(Dictionary<string, string> row)
        {
            List<int[]> items = new List<int[]>();
            if (row == null)
            {
                return items;
            }
            string[] ids = row["ItemList"].Split(',');
            string[] counts = row["ItemCountList"].Split(',');
            for (int i = 0; i < ids.Length && i < counts.Length; i++)
            {
                int id, count;
                if (int.TryParse(ids[i], out id) && int.TryParse(counts[i], out count))
                {
                    items.Add(new int[] { id, count });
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
                case PrizeType.SoulStone:
                    p.soulStone += count;
                    Push(conn, 0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeSoulStone, value = p.soulStone });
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
                        Equip e = new Equip { sid = nextBagSid++, refId = id };
                        p.equips.Add(e);
                        Push(conn, 0x08, 0x4a, new c2g.S_AddEquip.data { newEquip = EquipData(e) });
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
                case PrizeType.Card:
                    for (int i = 0; i < count; i++)
                    {
                        Card card = Store.AddCard(p, id);
                        Push(conn, 0x03, 0x04, new c2g.S_AddCard.data { card = CardInfo(p, card) });
                    }
                    break;
                default:
                    return null;
            }
            return new core.FightPrize.data { prizeType = (int)type, prizeID = id, amount = count };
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
                    foreach (int[] item in RewardItems(Tables.Row("RefReward", "ID", reward)))
                    {
                        core.FightPrize.data prize = Grant(p, conn, item[0], item[1]);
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
    }
}
