using System.Collections.Generic;

/// <summary>
/// One reward or cost line as the windows show it: what it is (ItemType + ItemID, or the
/// RefUniformItem row), how many, and the owned object behind it when there is one (an equipment
/// or a gem), so item groups and tool tips can show its details.
/// </summary>
public class RewardStruct
{
    public PrizeType ItemType;
    public int ItemID;
    public int UniformID;
    public int count;
    public int quality;
    public int multiple = 1;
    public string itemName = string.Empty;
    public RefUniformItem uniformData;
    public EquipInfo equipInfo;
    public GemInfo gem;
    // The lines a bundle holds (a server-configured reward, ConfRewardInfo), shown when it is opened.
    public List<RewardStruct> subItemList = new List<RewardStruct>();

    public RewardStruct()
    {
    }

    public RewardStruct(RefUniformItem _uniform, int _count = 0)
    {
        SetUniform(_uniform);
        count = _count;
    }

    public RewardStruct(PrizeType _type, int _itemID, int _count = 0)
    {
        ItemType = _type;
        ItemID = _itemID;
        count = _count;
        SetUniform(RefUniformItem.GetRef(_type, _itemID, false));
    }

    /// <summary>
    /// The same line from a row's sid (UIGroup.sid is a long that holds the item id).
    /// </summary>
    public RewardStruct(PrizeType _type, long _itemID, int _count = 0)
        : this(_type, (int)_itemID, _count)
    {
    }

    /// <summary>
    /// An owned equipment: the line points at it so its enhance level and attributes can be shown.
    /// </summary>
    public RewardStruct(EquipInfo _equip, int _count = 1)
    {
        ItemType = PrizeType.Equip;
        equipInfo = _equip;
        count = _count;
        if (_equip != null && _equip.refEquip != null)
        {
            ItemID = _equip.refEquip.EquipId;
            quality = (int)_equip.refEquip.Quality;
        }
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    public RewardStruct(GemInfo _gem, int _count = 1)
    {
        ItemType = PrizeType.Gem;
        gem = _gem;
        count = _count;
        if (_gem != null)
        {
            ItemID = _gem.gemRefId;
        }
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    /// <summary>
    /// A stack of guardian chips the player holds.
    /// </summary>
    public RewardStruct(GuardianChip _chip, int _count = -1)
    {
        ItemType = PrizeType.GuardianChip;
        if (_chip != null)
        {
            ItemID = _chip.chipId;
        }
        count = _count >= 0 ? _count : (_chip != null ? _chip.count : 0);
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    /// <summary>
    /// An owned guardian.
    /// </summary>
    public RewardStruct(GuardianInfo _guardian, int _count = 1)
    {
        ItemType = PrizeType.Guardian;
        count = _count;
        if (_guardian != null && _guardian.guardian != null)
        {
            ItemID = _guardian.guardian.ID;
        }
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    public RewardStruct(RefCard _card, int _count = 1)
    {
        ItemType = PrizeType.Card;
        count = _count;
        if (_card != null)
        {
            ItemID = _card.ID;
        }
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    /// <summary>
    /// An owned stack of guardian chips: the whole stack's count.
    /// </summary>
    public RewardStruct(GuardianChip _chip)
    {
        ItemType = PrizeType.GuardianChip;
        if (_chip != null)
        {
            ItemID = _chip.chipId;
            count = _chip.count;
        }
        SetUniform(RefUniformItem.GetRef(ItemType, ItemID, false));
    }

    void SetUniform(RefUniformItem _uniform)
    {
        uniformData = _uniform;
        if (_uniform == null)
            return;
        UniformID = _uniform.UniformID;
        ItemType = _uniform.ItemType;
        ItemID = _uniform.ItemID;
        itemName = RefUniformItem.GetItemName(_uniform.ItemType, _uniform.ItemID);
        ConfRewardInfo conf = _uniform as ConfRewardInfo;
        if (conf != null)
        {
            itemName = conf.rewardName;
            subItemList = conf.rewardList;
        }
    }

    /// <summary>
    /// Card, equipment, spar and guardian chips.
    /// </summary>
    public bool IsChip()
    {
        return ItemType == PrizeType.Cardchip || ItemType == PrizeType.Equipchip
            || ItemType == PrizeType.Sparchip || ItemType == PrizeType.GuardianChip;
    }

    /// <summary>
    /// A chip line can be merged when at least one chip is owned.
    /// </summary>
    public bool IsCanMerge()
    {
        return IsChip() && count > 0;
    }

    /// <summary>
    /// Bag order key: first by kind (ItemType), then higher quality first, then by id.
    /// </summary>
    public int GetSortNum()
    {
        return (int)ItemType * 1000000 + (100 - quality) * 10000 + ItemID % 10000;
    }

    /// <summary>
    /// Melt list order for chips: higher quality first, then more chips first, then by id.
    /// </summary>
    public static int Sort_Recyle_Melt_Chip(RewardStruct _lhs, RewardStruct _rhs)
    {
        if (_lhs.quality != _rhs.quality)
            return _rhs.quality - _lhs.quality;
        if (_lhs.count != _rhs.count)
            return _rhs.count - _lhs.count;
        return _lhs.ItemID - _rhs.ItemID;
    }
}
