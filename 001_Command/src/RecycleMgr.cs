/*
 * Client-side data for recycling items. RecyleItemData wraps one item offered for recycling,
 * identified by sid, itemType and item ID, and looks up its gold price, soul stone value and owned
 * count from reference tables and ItemMgr. SellResultData turns a server RecycleItemInfo record
 * into a flat list of RewardStruct entries for display.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;

public class RecyleItemData
{
    public long sid;            //装备的sid
    public Recyle_ItemType itemType;
    public RewardStruct item;

    public RecyleItemData(Recyle_ItemType _itemType, RewardStruct _item, long _sid)
    {
        this.itemType = _itemType;
        sid = _sid;
        item = _item;
    }
    /// <summary>
    /// Two entries are equal when sid, itemType and item.ItemID match; other RewardStruct fields
    /// are ignored.
    /// </summary>
    public override bool Equals(object _obj)
    {
        if (_obj is RecyleItemData)
        {
            RecyleItemData obj = _obj as RecyleItemData;
            return (sid == obj.sid && itemType == obj.itemType && item.ItemID == obj.item.ItemID);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return sid.GetHashCode() ^ itemType.GetHashCode() ^ item.GetHashCode();
    }

    /// <summary>
    /// 价格获取**修改添加符文**
    /// </summary>
    /// <returns></returns>
    public int GetPrice()
    {
        // Cards sell at the uniform item table price. Equipment sells at its own sell value times
        // EquipRecycleGoldFactor, truncated by the int cast (150 × 0.33 = 49.5 gives 49). Any
        // other type, or equipment no longer found by sid, is worth 0.
        int price = 0;
        if (itemType == Recyle_ItemType.Card)
        {
            price = RefUniformItem.GetItemSell(item.ItemType, item.ItemID);
        }
        else if (itemType == Recyle_ItemType.Equip)
        {
            EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(sid);
            if (equipInfo != null)
            {
                price = (int)(equipInfo.GetEquipSell() * PluginSingleton<GeneralDefine>.Instance.EquipRecycleGoldFactor);
            }
        }
        return price;
    }

    public int GetSoulStone()
    {
        // GuardianChip returns BeastSoul rather than SoulStone, and types not listed return 0.
        switch (itemType)
        {
            case Recyle_ItemType.Card:
                return RefCard.GetCardData(item.ItemID).SoulStone;
            case Recyle_ItemType.CardChip:
                return RefCardChip.GetRefCardChip(item.ItemID).SoulStone;
            case Recyle_ItemType.Equip:
                return RefEquipInfo.GetRefEquip(item.ItemID).SoulStone;
            case Recyle_ItemType.EquipChip:
                return RefEquipChip.GetRef(item.ItemID).SoulStone;
            case Recyle_ItemType.GuardianChip:
                //**捕兽轮回石为指引改为精魄**x
                return RefGuardianchip.GetRefGuardianchip(item.ItemID).BeastSoul;
        }

        return 0;
    }

    public int GetChipCount()
    {
        // Count currently owned for this item type and ID, as ItemMgr reports it.
        return ItemMgr.GetItemCount(item.ItemType, item.ItemID);
    }

    public string GetName()
    {
        return item.itemName;
    }
}

/// <summary>
/// 物品回收后获得的物品
/// </summary>
public class SellResultData
{
    public core.RecycleItemInfo.data itemInfo;
    public Recyle_ViewType viewType;
    public Recyle_Type type;
    public List<RewardStruct> itemList = new List<RewardStruct>();
    public SellResultData(core.RecycleItemInfo.data _itemInfo, Recyle_ViewType _viewType, Recyle_Type _type)
    {
        // Each non-zero currency becomes one entry in a fixed order: gold, exp dust, card, soul
        // crystal, evolve stone, beast soul and guardian rope, followed by runes, items and
        // uniform items.
        itemInfo = _itemInfo;
        viewType = _viewType;
        type = _type;
        itemList.Clear();
        //金币
        if (itemInfo.gold > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.PRIZE_GOD, 0, itemInfo.gold));
        }

        if (itemInfo.expDust > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.PRIZE_CHIP, 0, itemInfo.expDust));
        }
        //卡片
        if (itemInfo.refId != 0)
        {
            // The card entry adds refCount copies to the one card, so a refCount of 2 gives 3.
            int num = 1 + itemInfo.refCount;
            itemList.Add(new RewardStruct(PrizeType.PRIZE_CLIENT_CARD, itemInfo.refId, num));
        }

        //碎片
        if (itemInfo.soulCrystalCount > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.PRIZE_SOUL_CRYSTAL, 0, itemInfo.soulCrystalCount));
        }

        //进化石
        if (itemInfo.evolveStoneCount > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.Equip, 100, itemInfo.evolveStoneCount));
        }

        if (itemInfo.beastSoulCount > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.PRIZE_WAKE_STONE, 0, itemInfo.beastSoulCount));
        }
        if(itemInfo.guardianRope > 0)
        {
            itemList.Add(new RewardStruct(PrizeType.PRIZE_GUARDIANROPE, 0, itemInfo.guardianRope));
        }
        // The ID and count lists are read in step by index, so each count list needs at least as
        // many entries as its ID list.
        for (int i = 0; i < itemInfo.runeIdList.Count; i++)
        {
            itemList.Add(new RewardStruct(PrizeType.Rune, itemInfo.runeIdList[i], itemInfo.runeCountList[i]));
        }
        //回收获得的物品列表
        for (int i = 0; i < itemInfo.itemIdList.Count; i++)
        {
            int id = itemInfo.itemIdList[i];
            int count = itemInfo.itemCountList[i];
            itemList.Add(new RewardStruct(PrizeType.Equip, id, count));
        }

        // Uniform item IDs with no reference row are skipped. Title items are split into
        // single-count entries, so a count of 3 adds three entries of 1; other types add one entry
        // with the full count.
        for (int i = 0; i < itemInfo.uniformItemIdList.Count; i++)
        {
            RefUniformItem item = RefUniformItem.GetRef(itemInfo.uniformItemIdList[i]);
            if (item == null)
            {
                continue;
            }
            int count = itemInfo.uniformItemCountList[i];
            switch (item.ItemType)
            {
                case PrizeType.PRIZE_TITLE:
                    for (int m = 0; m < count; m++)
                    {
                        itemList.Add(new RewardStruct(item, 1));
                    }
                    break;
                default:
                    itemList.Add(new RewardStruct(item, count));

                    break;
            }
        }
    }

    /// <summary>
    /// Leaves itemInfo null, the enum fields at their defaults and itemList empty.
    /// </summary>
    public SellResultData()
    {
    }
}
