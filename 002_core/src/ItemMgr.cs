/*
 * Keeps the client's copy of the player's items, card chips, equipment chips, equipment, runes,
 * gems and signets, held in dictionaries or lists keyed by reference ID or by per-instance serial
 * ID. Init registers one packet handler per protocol pair. Full-list packets clear and rebuild a
 * collection, add and delete packets adjust counts, and most handlers then broadcast a WinMsg
 * update so windows can redraw. Query methods read the same collections to build RewardStruct
 * lists, counts, sorted equipment lists and affordability checks, and equipment refreshes also
 * keep each card's suit-equipment records in step. Send_ methods only queue request packets on
 * Session.session; the server's answers come back through the registered handlers, which are the
 * only place the stored state changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

/// <summary>
/// Reached through PluginSingleton&lt;ItemMgr&gt;.Instance. Several static helpers and even some
/// instance methods read state through that instance rather than through this, so they assume only
/// one ItemMgr is in use.
/// </summary>
public class ItemMgr : PluginSingleton<ItemMgr>
{
    public static Action<RefSuitAttribute, CardInfo, int> onActivitedNewSuitAttr;

    /// <summary>
    /// Keyed by item reference ID. OnDelItem removes an entry once its count drops to zero, so a
    /// missing key and a zero count mean the same thing to GetItemCount.
    /// </summary>
    public Dictionary<int, ItemInfo> itemList = new Dictionary<int, ItemInfo>();
    /// <summary>
    /// Keyed by chipId. OnGetCardchipList stores the packet's own data objects here, and the add
    /// and delete handlers then change their count fields in place.
    /// </summary>
    public Dictionary<int, CardchipInfo.data> cardchipList = new Dictionary<int, CardchipInfo.data>();
    /// <summary>
    /// Keyed by chipId. Entries are removed when a count change leaves them at zero or below.
    /// </summary>
    public Dictionary<int, EquipchipInfo.data> equipChipList = new Dictionary<int, EquipchipInfo.data>();
    /// <summary>
    /// Keyed by the per-instance serial ID, so several copies of the same reference equipment live
    /// side by side; queries by reference ID must scan every value.
    /// </summary>
    public Dictionary<long, EquipInfo> equipList = new Dictionary<long, EquipInfo>();
    /// <summary>
    /// Holds both runes and rune chips under runeId; RefRune.GetRef decides which is which, so
    /// lists and "new" checks filter on the reference type.
    /// </summary>
    public Dictionary<int, RuneInfo.data> runeList = new Dictionary<int, RuneInfo.data>();

    /// <summary>
    /// Compared with GetAllUnEquipedCount in CheckEquipLimit, where reaching this value (not only
    /// passing it) counts as full.
    /// </summary>
    public int limitEquipNum = 0;       //装备上限数值
    /// <summary>
    /// Unlike the equipment limit, the gem limit is only exceeded when the unequipped gem count is
    /// strictly greater than this value.
    /// </summary>
    public int limitGemNum = 0;
    private int sparchipCount = 0;
    public int SparchipCount
    {
        get { return sparchipCount; }
    }

    /// <summary>
    /// Key is the player id with the uniform item id appended as text, and the value is that
    /// uniform id as an int; for player id 5 and uniform id 120 the key is "5120". An entry means
    /// the item is still shown as new.
    /// </summary>
    public Dictionary<string, int> newItemList = new Dictionary<string, int>();

    /// <summary>
    /// Rebuilt in full by S1601_GetSignetInfo; it holds unlocked signets plus locked ones whose
    /// reference is marked for display.
    /// </summary>
    public List<SignetInfo> signetList = new List<SignetInfo>(); //封印信息
    /// <summary>
    /// Keyed by gemSid. The gem handlers write with the indexer, so a repeated serial ID replaces
    /// the old GemInfo instead of throwing.
    /// </summary>
    public Dictionary<long, GemInfo> gemInfoList = new Dictionary<long, GemInfo>(); //所有宝石信息

    public void Init()
    {
        // Each handler is bound to a (main, sub) protocol pair. Clear unregisters the same pairs
        // with the same delegates, so any handler added here must also be added there, or it stays
        // attached after Clear.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x01, OnGetItemList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x02, OnAddItem, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x03, OnDelItem, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x04, OnSellItem, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x11, OnGetEquipchipList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x12, OnAddEquipchip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x13, OnDelEquipchip, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x31, OnGetCardchipList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x32, OnAddCardchip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x33, OnDelCardchip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x34, OnSynthesisCard, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x45, OnGetEquipList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x46, OnSynthesisEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x47, OnPutonEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x48, OnTakedownEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x49, OnEnhanceEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x4A, OnAddEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x4B, OnDelEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x4C, OnUpdateEquipInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x50, OnS0850_PutonEquipSpecial, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x51, OnS0851_TakedownEquipList, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x61, OnRuneList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x62, OnSynthesisRune, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x65, OnAddRune, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x66, OnDelRune, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x67, OnDelRuneList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x08, 0x68, OnUpdateCardRuneList, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x01, S1601_GetSignetInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x02, S1602_GetGemInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x03, S1603_SettingGemToSignet, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x05, S1605_ActiveSignet, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x06, S1606_UpgradeGem, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x07, S1607_EquipSignet, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x16, 0x08, S1608_AddGemInfo, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0x10, S1110_WashEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0x12, S1112_RefineEquip, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x11, 0x13, S1113_RedEquip, true);
    }

    public void Clear()
    {
        // Only detaches handlers; none of the collections or limits are reset, so the stored data
        // stays until the next full-list packets clear and rebuild it.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x01, OnGetItemList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x02, OnAddItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x03, OnDelItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x04, OnSellItem);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x11, OnGetEquipchipList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x12, OnAddEquipchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x13, OnDelEquipchip);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x31, OnGetCardchipList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x32, OnAddCardchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x33, OnDelCardchip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x34, OnSynthesisCard);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x45, OnGetEquipList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x46, OnSynthesisEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x47, OnPutonEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x48, OnTakedownEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x49, OnEnhanceEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x4A, OnAddEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x4B, OnDelEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x4C, OnUpdateEquipInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x50, OnS0850_PutonEquipSpecial);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x51, OnS0851_TakedownEquipList);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x61, OnRuneList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x62, OnSynthesisRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x65, OnAddRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x66, OnDelRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x67, OnDelRuneList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x08, 0x68, OnUpdateCardRuneList);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x01, S1601_GetSignetInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x02, S1602_GetGemInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x03, S1603_SettingGemToSignet);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x05, S1605_ActiveSignet);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x06, S1606_UpgradeGem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x07, S1607_EquipSignet);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x16, 0x08, S1608_AddGemInfo);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0x10, S1110_WashEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0x12, S1112_RefineEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x11, 0x13, S1113_RedEquip);
    }

    public List<RewardStruct> GetItemList()
    {
        // Builds one RewardStruct per stored item, carrying its reference ID and current stack
        // count.
        List<RewardStruct> _list = new List<RewardStruct>();
        // 道具
        foreach (ItemInfo item in itemList.Values)
        {
            // Entries whose reference data could not be resolved are skipped rather than shown
            // with a missing definition.
            if (item == null || item.refItem == null)
                continue;

            // Item ID 37 is left out of this list, although GetItemCount still reports its stock.
            if (item.refItem.ID == 37)
                continue;

            RewardStruct reward = new RewardStruct(PrizeType.Item, item.refItem.ID, item.count);
            _list.Add(reward);
        }
        return _list;
    }
    public List<RewardStruct> GetCardChipList()
    {
        // Unlike GetItemList, there is no reference lookup here; any non-null chip is listed with
        // its chipId and count.
        List<RewardStruct> _list = new List<RewardStruct>();
        // 卡牌碎片，兼容老代码，将现有碎片添加到列表中
        foreach (CardchipInfo.data item in cardchipList.Values)
        {
            if (item == null)
                continue;

            RewardStruct reward = new RewardStruct(PrizeType.Cardchip, item.chipId, item.count);
            _list.Add(reward);
        }
        return _list;
    }
    public List<RewardStruct> GetEquipChipList()
    {
        List<RewardStruct> _list = new List<RewardStruct>();
        // 装备碎片，兼容老代码，将现有碎片添加到列表中
        foreach (EquipchipInfo.data equipChip in equipChipList.Values)
        {
            if (equipChip == null)
                continue;

            RewardStruct reward = new RewardStruct(PrizeType.Equipchip, equipChip.chipId, equipChip.count);
            _list.Add(reward);
        }
        return _list;
    }
    public List<RewardStruct> GetEquipList()
    {
        // Each equipment instance becomes its own entry with count 1, so three copies of the same
        // equipment give three entries; GetDonateEquipList is the variant that groups them.
        List<RewardStruct> _list = new List<RewardStruct>();
        // 装备
        foreach (EquipInfo item in equipList.Values)
        {
            if (item == null)
                continue;

            RewardStruct reward = new RewardStruct(item, 1);
            _list.Add(reward);
        }
        return _list;
    }

    // 添加过滤条件并排序
    public static List<EquipInfo> GetEquipList(Predicate<EquipInfo> _predicate, Comparison<EquipInfo> Sort)
    {
        // The values are copied into a new list first, so RemoveAll and Sort never touch
        // equipList. The predicate is an exclusion filter: every equipment it returns true for is
        // dropped. A null predicate keeps everything and a null comparison keeps dictionary order.
        List<EquipInfo> _result = new List<EquipInfo>(PluginSingleton<ItemMgr>.Instance.equipList.Values);
        if (_predicate != null)
            _result.RemoveAll(_predicate);

        if (Sort != null)
            _result.Sort(Sort);

        return _result;
    }

    public List<RewardStruct> GetGemsList()
    {
        List<RewardStruct> _list = new List<RewardStruct>();
        // No null check is made here, unlike the other list builders, so every stored GemInfo is
        // expected to be non-null.
        foreach (GemInfo item in gemInfoList.Values)
        {
            RewardStruct reward = new RewardStruct(item, 1);
            _list.Add(reward);
        }
        return _list;
    }

    public int GetGemsCount(int id)
    {
        int _num = 0;
        // Counts gems by building a throwaway RewardStruct per gem just to read its ItemID, so the
        // cost is one full scan of gemInfoList per call and the match uses whatever ID
        // RewardStruct derives from a GemInfo.
        foreach (GemInfo item in gemInfoList.Values)
        {
            RewardStruct _reward = new RewardStruct(item, 1);
            if (_reward.ItemID == id)
                _num++;
        }
        return _num;
    }

    public static List<GemInfo> GetGemsList(Predicate<GemInfo> _predicate, Comparison<GemInfo> Sort, int itemID)
    {
        List<GemInfo> _result = new List<GemInfo>();
        // Only gems whose gemRefId equals itemID are kept, and the result holds item.Clone()
        // results rather than the stored GemInfo objects; the predicate then removes matches and
        // the comparison orders the rest.
        foreach (GemInfo item in PluginSingleton<ItemMgr>.Instance.gemInfoList.Values)
        {
            if (itemID == item.gemRefId)
            {
                GemInfo _clone = item.Clone();
                _result.Add(_clone);
            }
        }
        if (_predicate != null)
            _result.RemoveAll(_predicate);

        if (Sort != null)
            _result.Sort(Sort);

        return _result;
    }

    public List<RewardStruct> GetRuneList()
    {
        List<RewardStruct> _list = new List<RewardStruct>();
        // Only entries whose reference type is RuneMaterialType.Rune are listed; runes with no
        // reference data are skipped, so they never appear in either this list or the chip list.
        foreach (RuneInfo.data item in runeList.Values)
        {
            if (item == null)
                continue;
            RefRune _ref = RefRune.GetRef(item.runeId);
            if (_ref == null)
                continue;
            if (_ref.RuneType != RuneMaterialType.Rune)
                continue;
            RewardStruct reward = new RewardStruct(PrizeType.Rune, item.runeId, item.count);
            _list.Add(reward);
        }
        return _list;
    }

    public List<RewardStruct> GetRuneChipList()
    {
        List<RewardStruct> _list = new List<RewardStruct>();
        // Same scan as GetRuneList but keeping only RuneMaterialType.RuneChip entries; both lists
        // still use PrizeType.Rune, so callers tell them apart only by which method they called.
        foreach (RuneInfo.data item in runeList.Values)
        {
            if (item == null)
                continue;
            RefRune _ref = RefRune.GetRef(item.runeId);
            if (_ref == null)
                continue;
            if (_ref.RuneType != RuneMaterialType.RuneChip)
                continue;
            RewardStruct reward = new RewardStruct(PrizeType.Rune, item.runeId, item.count);
            _list.Add(reward);
        }
        return _list;
    }

    public List<RewardStruct> GetDonateEquipList()
    {
        // Groups the equipment that EquipInfo.PredicateConsume does not exclude by reference
        // EquipId. Each new group starts at count 0 and every copy adds one: three eligible copies
        // of EquipId 2001 become a single entry with count 3. The result order follows the
        // dictionary's values.
        Dictionary<int, RewardStruct> _result = new Dictionary<int, RewardStruct>();

        List<EquipInfo> _equipList = GetEquipList((x) => EquipInfo.PredicateConsume(x), null);
        foreach (EquipInfo item in _equipList)
        {
            RewardStruct _rewardStruct = null;
            if (!_result.TryGetValue(item.refEquip.EquipId, out _rewardStruct))
            {
                _rewardStruct = new RewardStruct(PrizeType.Equip, item.refEquip.EquipId, 0);
                _result.Add(item.refEquip.EquipId, _rewardStruct);
            }
            _rewardStruct.count++;
        }
        return new List<RewardStruct>(_result.Values);
    }

    public int GetBagCanMerge()
    {
        // The result is at most 2: one for any card chip that can merge and one for any equipment
        // chip that can merge. Each loop stops at its first hit, so the value tells which groups
        // have something to merge, not how many chips can.
        int _flagCount = 0;

        // 卡牌碎片，兼容老代码，将现有碎片添加到列表中
        List<RewardStruct> itemList = PluginSingleton<ItemMgr>.Instance.GetCardChipList();
        for (int i = 0; i < itemList.Count; i++)
        {
            RewardStruct _item = itemList[i];
            if (_item.IsCanMerge())
            {
                _flagCount++;
                break;
            }
        }

        // 装备碎片，兼容老代码，将现有碎片添加到列表中
        List<RewardStruct> equipChipList = PluginSingleton<ItemMgr>.Instance.GetEquipChipList();
        for (int i = 0; i < equipChipList.Count; i++)
        {
            RewardStruct _item = equipChipList[i];
            if (_item.IsCanMerge())
            {
                _flagCount++;
                break;
            }
        }

        return _flagCount;
    }

    private void RefreshItem(core.ItemInfo.data _data)
    {
        // Creates an empty ItemInfo on first sight of an item ID and lets SetData fill it, so a
        // full-list rebuild and later refreshes share the same path.
        ItemInfo _item = null;

        if (!itemList.TryGetValue(_data.itemId, out _item))
        {
            _item = new ItemInfo();

            itemList.Add(_data.itemId, _item);
        }

        // Item 100 raises GetEvolveStone every time it is refreshed, including during a full list
        // rebuild. The message is sent before SetData stores the new data on the ItemInfo.
        if (_data.itemId == 100)
            WinMsg.SendMsg(WinMsgType.GetEvolveStone, 0);
        _item.SetData(_data);
    }

    private void RefreshEquip(core.EquipInfo.data _data)
    {
        EquipInfo _equip = null;

        // Suit ID comes from the reference of the incoming data, looked up before the stored entry
        // is changed; RefreshEquip dereferences the result without a null check, so every refId
        // sent by the server needs an entry.
        RefEquipInfo refInfo = RefEquipInfo.GetRefEquip(_data.refId);
        int suitId = refInfo.SuitID;
        long prevCardSid = 0;
        long curCardSid = 0;
        int prevCellIndex = 0;
        int prevRefId = 0;

        // A brand-new entry leaves prevRefId at 0, which later blocks the red-quality replacement
        // branch because there is nothing to replace.
        if (!equipList.TryGetValue(_data.sId, out _equip))
        {
            _equip = new EquipInfo();
            equipList.Add(_data.sId, _equip);
        }
        else
        {
            prevRefId = _equip.refEquip.EquipId;
        }

        // Cell index and owning card are captured before SetData overwrites them; the suit
        // bookkeeping below depends on comparing old and new owner and slot.
        prevCellIndex = _equip.cellIndex;
        prevCardSid = _equip.equipCardId;
        _equip.SetData(_data);

        // Every refresh broadcasts an equipment update, including equipment that has no suit.
        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Equip);

        curCardSid = _data.equipCardId;

        // Equipment without a suit stops here, so only suit pieces change a card's suit records.
        if (suitId == 0)
            return;

        CardInfo prevCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(prevCardSid);
        CardInfo curCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(curCardSid);

        // When an already known red-quality piece changes its reference ID (for instance 3001 to
        // 3002) while worn, the current card's suit record swaps the old ID for the new one
        // instead of doing a remove and add.
        if (prevRefId != 0 && prevRefId != _equip.refEquip.EquipId && _equip.refEquip.Quality == CardQuality_Type.Quality_Red && curCard != null)
        {
            curCard.ReplaceCardSuitEquip(suitId, prevRefId, _equip.refEquip.EquipId);
        }

        bool _removeCardEquip = false;
        // Normal equipment counts as leaving its old card only when the owning card changes.
        // Special equipment can sit in either of two cells on one card, so moving it from cell 5
        // to cell 6 on the same card also counts as a removal and is re-added to that card below.
        if (refInfo.Index != EquipType.Special)
            _removeCardEquip = prevCardSid != 0 && prevCardSid != curCardSid;
        else
            _removeCardEquip = prevCardSid != 0 && (prevCardSid != curCardSid || prevCellIndex != _equip.cellIndex);

        // Covers equipment going from unworn to worn. Moving from card 11 to card 22 is handled by
        // the removal branch instead, which removes from card 11 and then adds to card 22.
        bool _addCardEquip = prevCardSid == 0 && curCardSid != 0;

        // Taking equipment off (card 11 to 0) only removes it from card 11, because curCardSid is
        // 0 and the add inside this branch is skipped. Each affected card recalculates its suit
        // attributes right after its record changes.
        if (_removeCardEquip)
        {
            if (prevCard != null)
            {
                prevCard.RemoveCardSuitEquip(suitId, _data.refId);
                prevCard.RefreshSuitAttrs();
            }

            if (curCardSid != 0 && curCard != null)
            {
                curCard.AddCardSuitEquip(suitId, _data.refId);
                curCard.RefreshSuitAttrs();
            }
        }
        // The two flags cannot both be true, because removal needs a non-zero previous card and
        // adding needs a zero one, so no card gets the same piece added twice in one refresh.
        if (_addCardEquip && curCard != null)
        {
            curCard.AddCardSuitEquip(suitId, _data.refId);
            curCard.RefreshSuitAttrs();
        }
    }

    private void DeleteEquip(long _sid)
    {
        // Removes only the equipList entry and leaves card suit records as they are. An unknown
        // sid leaves the dictionary unchanged, but the update message is still sent.
        equipList.Remove(_sid);

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Equip);
    }

    public int GetItemCount(int _itemId)
    {
        // Absent items read as 0, consistent with OnDelItem removing entries that reach zero.
        ItemInfo _item = null;

        if (!itemList.TryGetValue(_itemId, out _item))
            return 0;

        return _item.count;
    }

    public List<EquipInfo> GetEquipList(int _refId)
    {
        // Matches on reference EquipId and includes copies that are currently worn, so this count
        // is larger than GetConsumeEquips for the same ID whenever a copy is worn.
        List<EquipInfo> _result = new List<EquipInfo>();

        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.refEquip.EquipId == _refId)
                _result.Add(equip);
        }

        return _result;
    }

    public List<EquipInfo> GetEquipListBySuitId(int _suitId)
    {
        // A full scan of equipList. Passing 0 returns every equipment that has no suit, because
        // refEquip.SuitID is compared directly.
        List<EquipInfo> _result = new List<EquipInfo>();

        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.refEquip.SuitID == _suitId)
                _result.Add(equip);
        }

        return _result;
    }

    public int GetRuneCount(int _runeId)
    {
        RuneInfo.data _item = null;

        if (!runeList.TryGetValue(_runeId, out _item))
            return 0;

        return _item.count;
    }

    public int GetCardChipCount(int _id)
    {
        CardchipInfo.data _data = null;

        if (!cardchipList.TryGetValue(_id, out _data))
            return 0;

        return _data.count;
    }

    public int GetEquipChipCount(int _id)
    {
        EquipchipInfo.data _data = null;

        if (!equipChipList.TryGetValue(_id, out _data))
            return 0;

        return _data.count;
    }

    public EquipInfo GetEquipInfo(long _sid)
    {
        EquipInfo _equip = null;
        equipList.TryGetValue(_sid, out _equip);
        return _equip;
    }

    public EquipInfo GetEquipInfo(long _cardSid, int _cellIndex)
    {
        // The equipCardId != 0 guard means a card sid of 0 never matches unworn equipment. If two
        // pieces claim the same card and cell, the first in dictionary order wins.
        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.equipCardId == _cardSid && equip.cellIndex == _cellIndex && equip.equipCardId != 0)
                return equip;
        }

        return null;
    }

    public List<EquipInfo> GetHeroEquip(long _cardSid)
    {
        List<EquipInfo> _result = new List<EquipInfo>();

        // No guard against 0 here, so GetHeroEquip(0) returns every unworn equipment.
        // IsEquipedSuitPart relies on this list for real card sids.
        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.equipCardId == _cardSid)
                _result.Add(equip);
        }

        return _result;
    }

    public List<EquipInfo> GetAllEquipsByType(EquipType _equipType)
    {
        List<EquipInfo> _result = new List<EquipInfo>();

        // Equipment counts as unworn when equipCardId is 0.
        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.refEquip.Index == _equipType)
                _result.Add(equip);
        }

        return _result;
    }

    public List<EquipInfo> GetUnequipedEquipsByType(EquipType _equipType)
    {
        List<EquipInfo> _result = new List<EquipInfo>();

        foreach (EquipInfo equip in equipList.Values)
        {
            if (equip.equipCardId == 0 && equip.refEquip.Index == _equipType)
                _result.Add(equip);
        }

        return _result;
    }

    public int GetAllUnEquipedCount()
    {
        // Adds up the unworn equipment of every value of the EquipType enum, including None,
        // running one full scan of equipList per enum value. Only equipment whose type is a
        // defined enum value is counted.
        int _count = 0;
        Array powerArr = Enum.GetValues(typeof(EquipType));
        foreach (EquipType tempEnumValue in powerArr)
        {
            List<EquipInfo> _list = GetUnequipedEquipsByType(tempEnumValue);
            _count += _list.Count;
        }
        return _count;
    }

    public void AutoMatchingEquip(long _cardSid)
    {
        // Walks cells 1 to 6 and, for each, sends a put-on request for the strongest unworn
        // candidate if the cell is empty or its current piece has lower power. Only requests are
        // sent; equipList changes when the server's replies arrive.
        List<EquipInfo> _list = new List<EquipInfo>();
        EquipInfo special = null;

        for (int i = 1; i < 7; i++)
        {
            EquipType _type = CellIndexToEquipType(i);
            // Cells 1 to 4 each take a fresh candidate list for their type. Cell 5 copies the
            // Special list so cell 6 can reuse it; cell 6 gets no new list at all.
            if (i < 5)
                _list = GetUnequipedEquipsByType(_type);
            else if (i == 5)
                _list = new List<EquipInfo>(GetUnequipedEquipsByType(_type));
            else
            {
                // Cell 6 reuses cell 5's list, already sorted, minus the piece sent to cell 5, so
                // the same special equipment is not chosen for both cells. If cell 5 kept its
                // piece, special stays null and cell 6 sees the full list. If cell 5's list was
                // empty, cell 6's count check below skips it as well.
                if (special != null)
                    _list.Remove(special);
            }

            if (_list.Count == 0)
                continue;

            // ComparerEquipInfo puts the highest power first, so index 0 is the best candidate.
            // Example: candidates with power 900 and 700 against a worn piece of 800 send the 900
            // piece.
            _list.Sort(ComparerEquipInfo);
            EquipInfo _equip = GetEquipInfo(_cardSid, i);
            if (_equip == null || _equip.GetPower() < _list[0].GetPower())
            {
                if (i == 5)
                    special = _list[0];
                // Every cell, including 5 and 6, goes through Send_PutonEquip, which carries only
                // the equipment and card sids.
                Send_PutonEquip(_list[0].sId, _cardSid);
            }
        }
    }

    public List<RewardStruct> GetCanMergeRuneList()
    {
        // Keeps runes whose quality is below 3, so quality 0 to 2 stay, and orders them with
        // RewardStruct.Sort_Recyle_Melt_Chip. Rune chips never appear because GetRuneList leaves
        // them out.
        List<RewardStruct> _list = GetRuneList();
        _list.RemoveAll(item => item.quality >= 3);
        _list.Sort(RewardStruct.Sort_Recyle_Melt_Chip);
        return _list;
    }

    public static bool IsEquipedSuitPart(long _cardSid, EquipInfo _eq)
    {
        // Equipment without a suit never counts as a suit part, even if the card wears other suit
        // pieces.
        if (_eq.refEquip.SuitID == 0)
            return false;

        // True when the card already wears any piece of the same suit, which also holds when _eq
        // is itself worn by that card.
        List<EquipInfo> _equiped = PluginSingleton<ItemMgr>.Instance.GetHeroEquip(_cardSid);

        foreach (EquipInfo item in _equiped)
        {
            if (item.refEquip.SuitID != 0 && item.refEquip.SuitID == _eq.refEquip.SuitID)
                return true;
        }

        return false;
    }

    public static int GetItemCount(PrizeType _type, int _id)
    {
        // Maps a reward type to where its stock lives: currencies in player info, guild donation
        // in GuildMgr, and inventory types in this manager or CardListMgr. Types without a case
        // give 0.
        switch (_type)
        {
            case PrizeType.Gold:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money;
            case PrizeType.Friendship:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.friendPoint;
            case PrizeType.Crystal:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal;
            case PrizeType.Activity:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity;
            case PrizeType.GuildDonate:
                return PluginSingleton<GuildMgr>.Instance.memberInfo.leftDonate;
            case PrizeType.FlameGold:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.flameGold;
            case PrizeType.TeamExp:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp;
            case PrizeType.ExpDust:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.expDust;
            case PrizeType.Item:
                return PluginSingleton<ItemMgr>.Instance.GetItemCount(_id);
            case PrizeType.Card:
                return PluginSingleton<CardListMgr>.Instance.GetCardCount(_id);
            case PrizeType.Equip:
                // Counts every copy of the equipment, worn or not; GetConsumeCount gives the count
                // of copies that can be spent.
                return PluginSingleton<ItemMgr>.Instance.GetEquipList(_id).Count;
            case PrizeType.Equipchip:
                return PluginSingleton<ItemMgr>.Instance.GetEquipChipCount(_id);
            case PrizeType.Cardchip:
                return PluginSingleton<ItemMgr>.Instance.GetCardChipCount(_id);
            case PrizeType.DreamCoin:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.dreamCoins;
            case PrizeType.SoulStone:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone;
            case PrizeType.Rune:
                return PluginSingleton<ItemMgr>.Instance.GetRuneCount(_id);
            case PrizeType.GuardianChip:
                // The GuardianMgr result is dereferenced directly, so a chip ID unknown to
                // GuardianMgr is handled there or not at all.
                return PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(_id).count;
            case PrizeType.Gem:
                return PluginSingleton<ItemMgr>.Instance.GetGemsCount(_id);
            case PrizeType.GuardianMat:
                return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.guardian;
        }

        return 0;
    }

    public static int GetConsumeCount(RewardStruct item, long _selfSid = 0)
    {
        // Shortcut that unpacks type and ID from the RewardStruct; _selfSid names the instance
        // that must not count as its own material.
        return GetConsumeCount(item.ItemType, item.ItemID, _selfSid);
    }

    public static int GetConsumeCount(PrizeType _type, int _id, long _selfSid = 0)
    {
        int _count = 0;
        switch (_type)
        {
            case PrizeType.Equip:
                // Counts spendable copies, removing the one whose sid is _selfSid. Example: 4
                // spendable copies, one of them the piece being upgraded, gives 3. With the
                // default sid 0 nothing is removed unless an equipment has sid 0.
                List<EquipInfo> _tempEq = PluginSingleton<ItemMgr>.Instance.GetConsumeEquips(_id);
                int _eqIndex = _tempEq.FindIndex(eq => eq.sId == _selfSid);
                if (_eqIndex != -1)
                    _tempEq.RemoveAt(_eqIndex);
                _count = _tempEq.Count;
                break;
            case PrizeType.Card:
                int _cardId = _id;
                List<CardInfo> _list = PluginSingleton<CardListMgr>.Instance.GetRefIDList(_cardId);
                // The sort does not change the count; the self card is removed by sid, then
                // CardInfo.PredicateCard removes every card it marks, and the rest are counted.
                _list.Sort(CardInfo.CompareSpendCard);
                int _cardIndex = _list.FindIndex(card => card.sId == _selfSid);
                if (_cardIndex != -1)
                    _list.RemoveAt(_cardIndex);
                _list.RemoveAll(card => CardInfo.PredicateCard(card));

                _count = _list.Count;
                break;
            default:
                // Every other type falls back to plain stock, so _selfSid only matters for
                // equipment and cards.
                _count = GetItemCount(_type, _id);
                break;
        }
        return _count;
    }

    public List<EquipInfo> GetConsumeEquips(int _refId)
    {
        // PredicateConsume marks copies that may not be spent; those are removed, and the rest,
        // worn or not, are returned as a new list.
        List<EquipInfo> _list = GetEquipList(_refId);
        _list.RemoveAll(x => EquipInfo.PredicateConsume(x));
        return _list;
    }

    public static int GetEquipWashNum()
    {
        // Stock of item 93, read through the static type-based lookup.
        return GetItemCount(PrizeType.Item, 93);
    }
    
    public int GetUniversalCount(int _starLevel)
    {
        // Only star levels 3, 4 and 5 have a universal item, each configured in RefGeneral with 0
        // as fallback ID; any other level, including 0, returns 0. The first if stands alone, but
        // 3 can never match the 4 or 5 tests, so the result is the same as one chain.
        int _count = 0;
        if (_starLevel == 3)
        {
            _count = PluginSingleton<ItemMgr>.Instance.GetItemCount(RefGeneral.GetIntValue("UniversalThreeStarCard", 0));
        }
        if (_starLevel == 4)
        {
            _count = PluginSingleton<ItemMgr>.Instance.GetItemCount(RefGeneral.GetIntValue("UniversalFourStarCard", 0));
        }
        else if (_starLevel == 5)
        {
            _count = PluginSingleton<ItemMgr>.Instance.GetItemCount(RefGeneral.GetIntValue("UniversalFiveStarCard", 0));
        }
        return _count;
    }

    public string GetUniversalName(int _starLevel)
    {
        // Star levels other than 3, 4 and 5 give an empty string. The item looked up for a listed
        // level is dereferenced directly, so the configured ID must exist in RefItem.
        string _str = string.Empty;
        if (_starLevel == 3)
        {
            _str = RefItem.GetRefItem(RefGeneral.GetIntValue("UniversalThreeStarCard", 0)).GetName();
        }
        if (_starLevel == 4)
        {
            _str = RefItem.GetRefItem(RefGeneral.GetIntValue("UniversalFourStarCard", 0)).GetName();
        }
        else if (_starLevel == 5)
        {
            _str = RefItem.GetRefItem(RefGeneral.GetIntValue("UniversalFiveStarCard", 0)).GetName();
        }
        return _str;
    }

    public static bool CheckItemCount(PrizeType _type, int _count, int _id = 0, bool _pop = true, int _starLevel = 0)
    {
        // Currency types are delegated entirely to PlayerInforMgr, which also handles its own
        // popup; the star-level substitution below applies only to non-currency types.
        if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(_type))
        {
            // 货币类型检查，则使用PlayInfoManager中的检查
            return PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(_type, _count, _pop);
        }
        else
        {
            // Passes if own stock covers the need, or own stock plus the matching universal items
            // does. Example: need 10, own 7, star level 4 with 3 universal items gives 10 >= 10,
            // so true. At star level 0 the universal count is 0, so both tests are the same.
            if ((_starLevel == 0 && GetItemCount(_type, _id) >= _count)
                || (GetItemCount(_type, _id) + PluginSingleton<ItemMgr>.Instance.GetUniversalCount(_starLevel) >= _count))
            {
                return true;
            }
            else
            {
                // On failure the popup is sent only when _pop is true; the return value is false
                // either way.
                if (_pop)
                {
                    // 非货币类型检查，则通用资源检查
                    WinMsg.SendMsg(WinMsgType.PopupItemNotEnough, _type, _id);
                }
                return false;
            }
        }
    }

    public static int ComparerEquipInfo(EquipInfo _eq1, EquipInfo _eq2)
    {
        // Arguments are swapped for the power comparison so the highest power comes first; ties
        // are broken by ascending EquipId. Power 500 sorts before 300, and two pieces of equal
        // power sort by smaller EquipId first.
        int _flag = _eq2.GetPower().CompareTo(_eq1.GetPower());

        if (_flag == 0)
            _flag = _eq1.refEquip.EquipId.CompareTo(_eq2.refEquip.EquipId);

        return _flag;
    }

    public static List<EquipInfo> GetSortedEquipList(CardInfo _card, List<EquipInfo> _origList)
    {
        // Returns null, not an empty list, when either argument is null.
        if (_card == null || _origList == null)
            return null;

        // Splits the candidates into five groups, sorts each by ComparerEquipInfo and joins them
        // in this order: worn by this card, unworn pieces of a suit this card already wears, the
        // card's fate equipment, worn by other cards, then everything else.
        List<EquipInfo> _self = new List<EquipInfo>();
        List<EquipInfo> _suit = new List<EquipInfo>();
        List<EquipInfo> _suitStore = new List<EquipInfo>();
        List<EquipInfo> _outsideEquiped = new List<EquipInfo>();
        List<EquipInfo> _canEquip = new List<EquipInfo>();

        // Fate equipment IDs come from the card's reference data and are compared with
        // ConnectionID for red-quality pieces and with EquipId for all others.
        List<int> _fateEquips = _card.cardData.GetCardFateEquipList();

        for (int i = 0; i < _origList.Count; i++)
        {
            EquipInfo info = _origList[i];
            // Any worn equipment is placed by owner alone and never reaches the fate or suit
            // checks.
            if (info.equipCardId != 0)
            {
                if (info.equipCardId == _card.sId)
                    _self.Add(info);
                else
                    _outsideEquiped.Add(info);
                continue;
            }

            int checkId = 0;
            if (info.refEquip.Quality == CardQuality_Type.Quality_Red)
                checkId = info.refEquip.ConnectionID;
            else
                checkId = info.refEquip.EquipId;

            // The fate check runs before the suit check, so an unworn piece that is both fate
            // equipment and part of a worn suit goes into the fate group.
            if (_fateEquips.Contains(checkId))
            {
                _suit.Add(info);
            }
            else
            {
                if (IsEquipedSuitPart(_card.sId, info))
                    _suitStore.Add(info);
                else
                    _canEquip.Add(info);
            }
        }

        _self.Sort(ComparerEquipInfo);
        _suit.Sort(ComparerEquipInfo);
        _suitStore.Sort(ComparerEquipInfo);
        _outsideEquiped.Sort(ComparerEquipInfo);
        _canEquip.Sort(ComparerEquipInfo);

        // _self is reused as the result, so the returned list is new and never the caller's
        // _origList.
        _self.AddRange(_suitStore);
        _self.AddRange(_suit);
        _self.AddRange(_outsideEquiped);
        _self.AddRange(_canEquip);

        return _self;
    }

    public static EquipType CellIndexToEquipType(int _cellIndex)
    {
        // Cells 5 and 6 both map to Special, which is why special equipment also needs a cell
        // index; any unknown cell gives None.
        switch (_cellIndex)
        {
            case 1:
                return EquipType.Weapon;
            case 2:
                return EquipType.Armor;
            case 3:
                return EquipType.Helmet;
            case 4:
                return EquipType.Trousers;
            case 5:
            case 6:
                return EquipType.Special;
            default:
                return EquipType.None;
        }
    }

    public bool CanMergeRuneEnough(int runeId, int needCount)
    {
        // Decides recursively whether needCount of a rune can be crafted from stock. A missing
        // reference or an empty material list returns false, so a rune with no recipe can only
        // come from stock.
        RefRune _ref = RefRune.GetRef(runeId);
        if (_ref == null)
            return false;
        int num = _ref.CostMaterialList.Count;
        if (num == 0)
            return false;
        // Gold is compared against the gold cost of this recipe level times needCount.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money < _ref.CostGold * needCount)
            return false;
        // For each material the need is its per-unit count times needCount, and any shortfall is
        // tried as a craft one level down. Example: 2 runes each needing 3 of material M need 6 M;
        // with 4 in stock the call recurses as CanMergeRuneEnough(M, 2).
        for (int i = 0; i < num; i++)
        {
            int _tempRuneId = _ref.CostMaterialList[i];
            int _tempNeedCount = _ref.CostCountList[i] * needCount;
            int _tempLockCount = PluginSingleton<ItemMgr>.Instance.GetRuneCount(_tempRuneId);
            if (_tempLockCount < _tempNeedCount)
            {
                if (!CanMergeRuneEnough(_tempRuneId, _tempNeedCount - _tempLockCount))
                    return false;
            }
        }
        return true;
    }

    public bool CheckItemIsNew(int uniformItemId)
    {
        // Builds the same player id plus uniform id key that CheckIsNew stores.
        return newItemList.ContainsKey(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + uniformItemId.ToString());
    }

    public void SetItemCheck(int uniformItemId)
    {
        // Removes the marker only from newItemList. The LocalSave key written by CheckIsNew stays,
        // so later gains of the same item are not marked new again.
        if (newItemList.ContainsKey(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + uniformItemId.ToString()))
        {
            newItemList.Remove(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + uniformItemId.ToString());
        }
    }

    public RuneInfo.data GetRuneInfo(int runeId)
    {
        RuneInfo.data _result = null;
        // A missing rune gives a new object with count 0 that is not stored in runeList, so
        // changing it does not affect the inventory.
        if (!runeList.TryGetValue(runeId, out _result))
        {
            _result = new RuneInfo.data();
            _result.runeId = runeId;
            _result.count = 0;
        }
        return _result;
    }

    public bool HasRuneToHero(CardInfo cardInfo)
    {
        if (cardInfo == null)
            return false;

        // Only empty slots (rune ID 0) are checked; the rune needed for each slot index comes from
        // the card's reference data at its current quality.
        int _tempMaxCount = cardInfo.equipRuneId.Count;
        for (int i = 0; i < _tempMaxCount; i++)
        {
            int runeId = cardInfo.equipRuneId[i];
            if (runeId == 0)
            {
                int _needRuneId = cardInfo.cardData.GetNeedRuneId(cardInfo.quality, i);
                RefRune _refRune = RefRune.GetRef(_needRuneId);
                // A missing rune reference returns false at once and skips every later slot, even
                // slots that could otherwise be filled.
                if (_refRune == null)
                    return false;
                // A slot can be filled if one rune is in stock or can be crafted, but only when
                // the card's level reaches the rune's NeedLevel; the first slot that meets both
                // conditions returns true.
                if (GetRuneCount(_needRuneId) != 0 || CanMergeRuneEnough(_needRuneId, 1))
                {
                    if (_refRune.NeedLevel <= cardInfo.level)
                        return true;
                }
            }
        }
        return false;
    }

    public bool CheckEquipLimit(bool _pop = true)
    {
        // True means full: with limit 50, having exactly 50 unworn pieces already blocks. The
        // return value is the opposite of CheckItemCount's, which is true when there is enough.
        if (GetAllUnEquipedCount() >= limitEquipNum)
        {
            if (_pop)
                WinMsg.SendMsg(WinMsgType.PopupItemOutLimit, PrizeType.Equip, 0);
            return true;
        }
        else
            return false;
    }

    public SignetInfo GetSignetInfo(int refId)
    {
        // Linear search by reference ID. Locked signets hidden from display are not in the list,
        // so they return null just like unknown IDs.
        for (int i = 0; i < signetList.Count; i++)
        {
            if (signetList[i].refId == refId)
                return signetList[i];
        }
        return null;
    }

    public GemInfo GetGemInfo(long _sId)
    {
        GemInfo info = null;
        gemInfoList.TryGetValue(_sId, out info);
        return info;
    }

    public List<GemInfo> GetUnEquipedGem()
    {
        List<GemInfo> _gemInfoList = new List<GemInfo>();
        foreach (GemInfo gem in gemInfoList.Values)
        {
            // Gems count as unequipped when equipedCardSid is 0; this is the count both gem limit
            // checks use.
            if (gem.equipedCardSid == 0)
                _gemInfoList.Add(gem);
        }
        return _gemInfoList;
    }

    public string GemCountView()
    {
        int _curCount = GetUnEquipedGem().Count;
        int _limitCount = PluginSingleton<ItemMgr>.Instance.limitGemNum;

        // Only the count is wrapped in a color tag, and the tag switches only when the count is
        // strictly above the limit. Example: 12 unequipped with limit 10 gives the first tag
        // around "12" followed by "/10", while 10 of 10 uses the second tag.
        string _color = _curCount > _limitCount ? "[FF0000]" : "[00FF00]";
        return _curCount.ToString().FormatColorString(_color) + "/" + _limitCount;
    }

    public bool CheckLimitGem(bool _pop = true)
    {
        List<GemInfo> _list = GetUnEquipedGem();
        // Strictly greater: with limit 10, ten unequipped gems pass and eleven return true, unlike
        // CheckEquipLimit, which already blocks at the limit.
        if (_list.Count > limitGemNum)
        {
            if (_pop)
            {
                WinMsg.SendMsg(WinMsgType.PopupItemOutLimit, PrizeType.Gem, 0);
            }
            return true;
        }
        else
            return false;
    }

    private void OnGetItemList(CrystalNetClient.NetworkPacket _msg)
    {
        S_ItemList.data _data = _msg.GetPacketData<S_ItemList.data>();


        // Clears first so items missing from the new list are dropped; each entry then goes
        // through RefreshItem, which may also raise GetEvolveStone while rebuilding.
        itemList.Clear();

        for (int i = 0; i < _data.list.Count; i++)
        {
            RefreshItem(_data.list[i]);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Item);
        // Activity red flags are refreshed after every item list, add and delete, since they can
        // depend on item stock.
        PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();
    }

    private void OnAddItem(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddItem.data _data = _msg.GetPacketData<S_AddItem.data>();

        ItemInfo _item = null;
        // A new entry gets its reference directly, without SetData, and then goes through the same
        // count addition as an existing one, starting from the new ItemInfo's count.
        if (!itemList.TryGetValue(_data.itemId, out _item))
        {
            _item = new ItemInfo();
            _item.refItem = RefItem.GetRefItem((int)_data.itemId);

            itemList.Add((int)_data.itemId, _item);
        }

        // Gain time is replaced with the latest packet's time, while the count adds up across
        // packets.
        _item.gainTime = _data.gainTimeS;
        _item.count += (int)_data.count;

        if (_data.itemId == 100)
            WinMsg.SendMsg(WinMsgType.GetEvolveStone, 0);

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Item);

        // Only adds, never the full list, can mark an item new, so items present at login are not
        // flagged.
        CheckIsNew(PrizeType.Item, (int)_data.itemId);

        PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();
    }

    private void CheckIsNew(PrizeType type, int itemId)
    {
        // The uniform id joins type and reference ID into one number. A marker is added only if
        // neither the session dictionary nor LocalSave has the key, so each item is flagged new at
        // most once per player on this device.
        string _id = RefUniformItem.GetUniformItemId(type, itemId).ToString();
        if (!PluginSingleton<ItemMgr>.Instance.newItemList.ContainsKey(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + _id)
            && !LocalSave.HasKey(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + _id))
        {
            PluginSingleton<ItemMgr>.Instance.newItemList.Add(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + _id, int.Parse(_id));
            LocalSave.SetString(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + _id, "1");
        }
    }

    private void OnDelItem(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelItem.data _data = _msg.GetPacketData<S_DelItem.data>();

        ItemInfo _item = null;
        if (itemList.TryGetValue(_data.itemId, out _item))
        {
            // The count is clamped at 0 rather than going negative. Example: 3 in stock and a
            // delete of 5 gives 0, and the entry is removed. Unknown IDs are ignored, but the
            // update message and red flag refresh still run.
            _item.count = (int)Mathf.Max(0, _item.count - _data.count);

            if (_item.count == 0)
                itemList.Remove(_data.itemId);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Item);

        PluginSingleton<ActivityMgr>.Instance.RefreshRedFlag();
    }

    private void OnSellItem(CrystalNetClient.NetworkPacket _msg)
    {
        S_SellItem.data _data = _msg.GetPacketData<S_SellItem.data>();

        // Only shows a reward popup; the gold shown is computed here as the reference price times
        // the sold count, so 3 items priced at 50 show 150 gold.
        if (_data.res == ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
        {
            RefUniformItem itemRef = RefUniformItem.GetRef(_data.itemId);
            if (itemRef == null)
                return;

            RewardStruct _reward = new RewardStruct(PrizeType.Gold, 0, itemRef.Price * _data.count);
            List<RewardStruct> _list = new List<RewardStruct>();
            _list.Add(_reward);
            WinMsg.SendMsg(WinMsgType.GetReward, _list);
        }
        else
        {
            GameMessage.ShowMessage("SellFail");
        }
    }

    private void OnGetEquipchipList(CrystalNetClient.NetworkPacket _msg)
    {
        S_EquipchipList.data _data = _msg.GetPacketData<S_EquipchipList.data>();

        // The list is replaced in full using the packet's objects. Dictionary.Add throws if the
        // packet repeats a chipId.
        equipChipList.Clear();

        foreach (EquipchipInfo.data equipChip in _data.list)
        {
            equipChipList.Add(equipChip.chipId, equipChip);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Equipchip);
    }

    private void OnAddEquipchip(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddEquipchip.data _data = _msg.GetPacketData<S_AddEquipchip.data>();

        EquipchipInfo.data _equipChip = null;
        // An existing entry takes the signed change and is removed at zero or below, while a chip
        // seen for the first time is stored with whatever count arrived. Only adds go through
        // CheckIsNew.
        if (equipChipList.TryGetValue(_data.chipId, out _equipChip))
        {
            _equipChip.count = _equipChip.count + _data.count;
            if (_equipChip.count <= 0)
            {
                equipChipList.Remove(_data.chipId);
            }
        }
        else
        {
            _equipChip = new EquipchipInfo.data();
            _equipChip.chipId = _data.chipId;
            _equipChip.count = _data.count;
            equipChipList.Add(_equipChip.chipId, _equipChip);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Equipchip);
        CheckIsNew(PrizeType.Equipchip, _data.chipId);
    }

    private void OnDelEquipchip(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelEquipchip.data _data = _msg.GetPacketData<S_DelEquipchip.data>();

        EquipchipInfo.data _equipChip = null;
        // Chips that are not stored are ignored, but the update message is still sent.
        if (equipChipList.TryGetValue(_data.chipId, out _equipChip))
        {
            _equipChip.count = _equipChip.count - _data.count;
            if (_equipChip.count <= 0)
            {
                equipChipList.Remove(_data.chipId);
            }
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Equipchip);
    }

    private void OnGetCardchipList(CrystalNetClient.NetworkPacket _msg)
    {
        S_CardchipList.data _data = _msg.GetPacketData<S_CardchipList.data>();

        cardchipList.Clear();

        foreach (CardchipInfo.data cardChip in _data.list)
        {
            cardchipList.Add(cardChip.chipId, cardChip);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Cardchip);
    }

    private void OnAddCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddCardchip.data _data = _msg.GetPacketData<S_AddCardchip.data>();

        CardchipInfo.data _cardChip = null;
        // Unlike equipment chips, card chip adds never remove an entry, whatever count results.
        if (!cardchipList.TryGetValue(_data.chipId, out _cardChip))
        {
            _cardChip = new CardchipInfo.data();
            _cardChip.chipId = _data.chipId;
            cardchipList.Add(_data.chipId, _cardChip);
        }
        _cardChip.count += _data.count;

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Cardchip);
        CheckIsNew(PrizeType.Cardchip, _data.chipId);
    }

    private void OnDelCardchip(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelCardchip.data _data = _msg.GetPacketData<S_DelCardchip.data>();

        CardchipInfo.data _cardChip = null;
        // Removes the chip once the count reaches zero or below, so GetCardChipCount reads it as
        // 0.
        if (cardchipList.TryGetValue(_data.chipId, out _cardChip))
        {
            _cardChip.count = _cardChip.count - _data.count;
            if (_cardChip.count <= 0)
            {
                cardchipList.Remove(_data.chipId);
            }
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Cardchip);
    }

    private void OnSynthesisCard(CrystalNetClient.NetworkPacket _msg)
    {
        S_SynthesisCard.data _data = _msg.GetPacketData<S_SynthesisCard.data>();

        // Success needs nothing here; failures show the result enum's name as a message key.
        switch (_data.res)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowMessage(_data.res.ToString());
                break;
        }
    }

    private void OnGetEquipList(CrystalNetClient.NetworkPacket _msg)
    {
        S_EquipList.data _data = _msg.GetPacketData<S_EquipList.data>();

        // Clears and rebuilds through RefreshEquip, so each piece is created fresh and takes the
        // new-entry path, and each one sends its own update message. A duplicate sId in the packet
        // is absorbed because RefreshEquip looks up the entry first.
        equipList.Clear();

        for (int i = 0; i < _data.lst.Count; i++)
        {
            RefreshEquip(_data.lst[i]);
        }
    }

    private void OnSynthesisEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_SynthesisEquip.data _data = _msg.GetPacketData<S_SynthesisEquip.data>();

        switch (_data.res)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowMessage(_data.res.ToString());
                break;
        }
    }

    private void OnPutonEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_PutonEquip.data _data = _msg.GetPacketData<S_PutonEquip.data>();

        // Reads only the success flag. In this manager, equipment state changes only through
        // RefreshEquip, DeleteEquip and OnS0851_TakedownEquipList, not through this reply.
        if (!_data.success)
            return;
    }

    private void OnTakedownEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_TakedownEquip.data _data = _msg.GetPacketData<S_TakedownEquip.data>();

        if (!_data.success)
            return;
    }

    private void OnEnhanceEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_EnhanceEquip.data _data = _msg.GetPacketData<S_EnhanceEquip.data>();

        // Both branches are empty, so this reply changes nothing and shows nothing.
        switch (_data.res)
        {
            case ProtoEnum.EnhanceEquipResult.ENHANCE_EQUIP_SUCCESS:
                break;
            default:
                break;
        }
    }

    private void OnAddEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddEquip.data _data = _msg.GetPacketData<S_AddEquip.data>();

        // New and updated equipment share RefreshEquip, so suit records on cards follow both.
        RefreshEquip(_data.newEquip);
    }

    private void OnDelEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelEquip.data _data = _msg.GetPacketData<S_DelEquip.data>();

        DeleteEquip(_data.sId);
    }

    private void OnUpdateEquipInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpdateEquipInfo.data _data = _msg.GetPacketData<S_UpdateEquipInfo.data>();

        RefreshEquip(_data.info);
    }


    private void OnS0850_PutonEquipSpecial(CrystalNetClient.NetworkPacket _msg)
    {
        S_PutonEquipSpecial.data _data = _msg.GetPacketData<S_PutonEquipSpecial.data>();

        if (!_data.success)
            return;
    }

    private void OnS0851_TakedownEquipList(CrystalNetClient.NetworkPacket _msg)
    {
        S_TakedownEquipList.data _data = _msg.GetPacketData<S_TakedownEquipList.data>();

        // Clears the owner directly on each known piece, without RefreshEquip, so card suit
        // records and the equipment update message are not touched here; unknown sids are skipped.
        foreach (var item in _data.sId)
        {
            EquipInfo _equip = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(item);
            if (_equip != null)
                _equip.equipCardId = 0;
        }
    }

    private void OnRuneList(CrystalNetClient.NetworkPacket _msg)
    {
        S_RuneList.data _data = _msg.GetPacketData<S_RuneList.data>();

        // The list is replaced using the packet's objects, and Dictionary.Add throws on a repeated
        // runeId.
        runeList.Clear();

        foreach (RuneInfo.data _rune in _data.lst)
        {
            runeList.Add(_rune.runeId, _rune);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
    }

    private void OnSynthesisRune(CrystalNetClient.NetworkPacket _msg)
    {
        S_SynthesisRune.data _data = _msg.GetPacketData<S_SynthesisRune.data>();

        // On failure the server's current material counts overwrite the local ones, but only for
        // runes already stored; a count of 0 is stored as is rather than removed. Each changed
        // rune sends its own count update.
        switch (_data.res)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                GameMessage.ShowMessage("SynthesisSuccess");
                break;
            default:
                GameMessage.ShowMessage(_data.res.ToString());
                for (int i = 0; i < _data.currMaterial.Count; i++)
                {
                    RuneInfo.data _rune = null;
                    if (runeList.TryGetValue(_data.currMaterial[i].itemID, out _rune))
                    {
                        _rune.count = _data.currMaterial[i].count;
                        WinMsg.SendMsg(WinMsgType.UpdateRuneCount, _data.currMaterial[i].itemID);
                    }
                }
                WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
                break;
        }

    }

    private void OnAddRune(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddRune.data _data = _msg.GetPacketData<S_AddRune.data>();

        RuneInfo.data _rune = null;
        // Missing runes are created before the count is added, so a first gain of 2 gives count 2.
        if (!runeList.TryGetValue(_data.runeId, out _rune))
        {
            _rune = new RuneInfo.data();
            _rune.runeId = _data.runeId;
            runeList.Add(_data.runeId, _rune);
        }
        _rune.count += _data.count;
        WinMsg.SendMsg(WinMsgType.UpdateRuneCount, _data.runeId);
        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
        CheckIsNew(PrizeType.Rune, _data.runeId);
    }

    private void OnDelRune(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelRune.data _data = _msg.GetPacketData<S_DelRune.data>();

        // DelOneRune already sends both update messages, so this one sends the item update a
        // second time.
        DelOneRune(_data.runeId, _data.count);
        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
    }

    private void OnDelRuneList(CrystalNetClient.NetworkPacket _msg)
    {
        S_DelRuneList.data _data = _msg.GetPacketData<S_DelRuneList.data>();
        // runeIds and countList are read at the same index, so countList needs at least as many
        // entries as runeIds.
        for (int i = 0; i < _data.runeIds.Count; i++)
        {
            DelOneRune(_data.runeIds[i], _data.countList[i]);
        }

        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
    }

    private void DelOneRune(int runeId, int count)
    {
        RuneInfo.data _rune = null;
        // Removes the rune once its count is at zero or below. Unknown IDs still trigger both
        // update messages.
        if (runeList.TryGetValue(runeId, out _rune))
        {
            _rune.count = _rune.count - count;
            if (_rune.count <= 0)
            {
                runeList.Remove(runeId);
            }
        }
        WinMsg.SendMsg(WinMsgType.UpdateRuneCount, runeId);
        WinMsg.SendMsg(WinMsgType.UpdateUniformItem, PrizeType.Rune);
    }


    public bool BagHasNew()
    {
        // Short-circuits in this order, so the first group with a new marker ends the check.
        return RuneHasNew() || RuneChipHasNew() || ItemHasNew() || CardChipHasNew() || EquipchipHasNew();
    }

    public bool RuneHasNew()
    {
        // Rune chips are skipped here and handled by RuneChipHasNew; runes with no reference are
        // skipped by both.
        foreach (RuneInfo.data rune in PluginSingleton<ItemMgr>.Instance.runeList.Values)
        {
            RefRune _rune = RefRune.GetRef(rune.runeId);
            if (_rune == null)
                continue;
            if (_rune.IsChip())
                continue;

            int id = RefUniformItem.GetUniformItemId(PrizeType.Rune, rune.runeId);
            if (PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(id))
                return true;
        }
        return false;
    }

    public bool RuneChipHasNew()
    {
        foreach (RuneInfo.data rune in PluginSingleton<ItemMgr>.Instance.runeList.Values)
        {
            RefRune _rune = RefRune.GetRef(rune.runeId);
            if (_rune == null)
                continue;
            if (!_rune.IsChip())
                continue;

            int id = RefUniformItem.GetUniformItemId(PrizeType.Rune, rune.runeId);
            if (PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(id))
                return true;
        }
        return false;
    }

    public bool ItemHasNew()
    {
        foreach (ItemInfo item in PluginSingleton<ItemMgr>.Instance.itemList.Values)
        {
            // refItem is dereferenced without a null check, unlike GetItemList, so any stored item
            // needs resolved reference data.
            int id = RefUniformItem.GetUniformItemId(PrizeType.Item, item.refItem.ID);
            if (PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(id))
                return true;
        }
        return false;
    }

    public bool CardChipHasNew()
    {
        foreach (CardchipInfo.data cardchip in PluginSingleton<ItemMgr>.Instance.cardchipList.Values)
        {
            int id = RefUniformItem.GetUniformItemId(PrizeType.Cardchip, cardchip.chipId);
            if (PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(id))
                return true;
        }
        return false;
    }

    public bool EquipchipHasNew()
    {
        foreach (EquipchipInfo.data equipchip in PluginSingleton<ItemMgr>.Instance.equipChipList.Values)
        {
            int id = RefUniformItem.GetUniformItemId(PrizeType.Equipchip, equipchip.chipId);
            if (PluginSingleton<ItemMgr>.Instance.CheckItemIsNew(id))
                return true;
        }
        return false;
    }

    private void OnUpdateCardRuneList(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpdateCardRuneList.data _data = _msg.GetPacketData<S_UpdateCardRuneList.data>();
        // The card lookup result is used directly. The card takes the packet's list object as its
        // equipRuneId, and RefreshRune then recalculates from it.
        CardInfo _info = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_data.sId);
        _info.equipRuneId = _data.runeIds;
        _info.RefreshRune();
    }


    private void S1601_GetSignetInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetSignetInfo.data _data = _msg.GetPacketData<S_GetSignetInfo.data>();
        // Builds the list from every signet reference, not from the packet, in the order of
        // RefSignet.signets: unlocked IDs become unlocked entries, locked references marked
        // IsDisplay become locked entries, and the rest are left out.
        signetList.Clear();

        List<RefSignet> _allSignetRef = new List<RefSignet>(RefSignet.signets.Values);
        for (int i = 0; i < _allSignetRef.Count; i++)
        {
            RefSignet _ref = _allSignetRef[i];
            bool _unlock = _data.signetRefid.Contains(_ref.ID);
            SignetInfo _signet = null;
            if (_unlock)
            {
                _signet = new SignetInfo(_ref, true);
                signetList.Add(_signet);
            }
            else if (_ref.IsDisplay)
            {
                _signet = new SignetInfo(_ref, false);
                signetList.Add(_signet);
            }
        }
    }

    private void S1602_GetGemInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GetGemInfo.data _data = _msg.GetPacketData<S_GetGemInfo.data>();
        // Full replace: gems missing from the new list are dropped, and each gem is built fresh
        // through SetData.
        gemInfoList.Clear();
        for (int i = 0; i < _data.gems.Count; i++)
        {
            GemInfo gemInfo = new GemInfo();
            gemInfo.SetData(_data.gems[i]);
            gemInfoList[gemInfo.gemSid] = gemInfo;
        }
    }

    private void S1603_SettingGemToSignet(CrystalNetClient.NetworkPacket _msg)
    {
        S_SettingGemToSignet.data _data = _msg.GetPacketData<S_SettingGemToSignet.data>();

        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

    private void S1605_ActiveSignet(CrystalNetClient.NetworkPacket _msg)
    {
        S_ActiveSignet.data _data = _msg.GetPacketData<S_ActiveSignet.data>();

        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                // Success only opens the unlock tip window for the signet; signetList itself is
                // not changed by this reply.
                WinMsg.SendMsg(WinMsgType.OpenWindow, "UnlockTipWindow", _data.signetRefid);
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

    private void S1606_UpgradeGem(CrystalNetClient.NetworkPacket _msg)
    {
        S_UpgradeGem.data _data = _msg.GetPacketData<S_UpgradeGem.data>();

        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }
    private void S1607_EquipSignet(CrystalNetClient.NetworkPacket _msg)
    {
        S_EquipSignet.data _data = _msg.GetPacketData<S_EquipSignet.data>();

        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }
    private void S1608_AddGemInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_AddGemInfo.data _data = _msg.GetPacketData<S_AddGemInfo.data>();
        // Adds or replaces gems by serial ID and never removes one, so gems spent elsewhere leave
        // only through a full gem list.
        for (int i = 0; i < _data.gem.Count; i++)
        {
            GemInfo gemInfo = new GemInfo();
            gemInfo.SetData(_data.gem[i]);
            gemInfoList[gemInfo.gemSid] = gemInfo;
        }
    }

    private void S1110_WashEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_WashEquip.data _data = _msg.GetPacketData<S_WashEquip.data>();

        // Failures show the result name; success changes nothing here.
        if (_data.result != ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
        {
            GameMessage.ShowMessage(_data.result.ToString());
            return;
        }
    }

    private void S1112_RefineEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_RefineEquip.data _data = _msg.GetPacketData<S_RefineEquip.data>();

        // Like the other equipment and signet replies, success is silent and failures become a
        // system prompt built from the result's enum name.
        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

    private void S1113_RedEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_RedEquip.data _data = _msg.GetPacketData<S_RedEquip.data>();

        switch (_data.result)
        {
            case ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
                break;
            default:
                GameMessage.ShowSystemNotice(_data.result.ToString(), MessageWindowType.SystemPrompt);
                break;
        }
    }

    public void Send_RequireItemList()
    {
        // Each Send_ method only builds a request with its matching maker and sends it; local
        // state is updated later by the handlers registered in Init.
        Session.session.Send(make_C0801_ItemList.Make());
    }

    public void Send_SellItem(int _itemId, int _count)
    {
        Session.session.Send(make_C0804_SellItem.Make(_itemId, _count));
    }

    public void Send_UseItem(int _itemId, int _count)
    {
        // The request is dropped locally when CheckHpMore reports an overflow, and the popup is
        // raised by that check.
        if (CheckHpMore(_itemId, _count))
            return;

        Session.session.Send(make_C0805_UseItem.Make(_itemId, _count));
    }

    private bool CheckHpMore(int _itemId, int _count)
    {
        // Only items 98 and 103 are checked. The activity value comes from the item's first reward
        // entry, so those items need at least one. Example: activity 950, value 30 and count 2
        // give 1010, which is above 999, so the use is blocked.
        if (_itemId == 98 || _itemId == 103)
        {
            RefItem _item = RefItem.GetRefItem(_itemId);
            if (_item == null)
                return false;
            int value = RefReward.GetValue(_item.RewardList[0], PrizeType.Activity);
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity + value * _count > 999)
            {
                WinMsg.SendMsg(WinMsgType.PopupItemOutLimit, PrizeType.Activity, _itemId, _count);
                return true;
            }
        }
        return false;
    }

    public void Send_SelectItem(int _itemId, RewardStruct _select, int selectNum)
    {
        // Card selections are blocked when CardListMgr's limit check returns true, with popup
        // enabled. The selection is sent as a one-element list of its uniform ID.
        if (_select.ItemType == PrizeType.Card && PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
            return;

        List<int> selectList = new List<int>();
        selectList.Add(_select.UniformID);
        Session.session.Send(make_C0806_SelectItem.Make(_itemId, selectList, selectNum));
    }

    public void Send_RequireEquipchipList()
    {
        Session.session.Send(make_C0811_EquipchipList.Make());
    }

    public void Send_RequireCardchipList()
    {
        Session.session.Send(make_C0831_CardchipList.Make());
    }

    public void Send_SynthesisCard(int _chipID, int _count)
    {
        // Synthesizing cards is blocked when the card limit check returns true, before any packet
        // is sent.
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }
        Session.session.Send(make_C0834_SynthesisCard.Make(_chipID, _count));
    }

    public void Send_RequireEquipList()
    {
        Session.session.Send(make_C0845_EquipList.Make());
    }

    public void Send_SynthesisEquip(int _refid, int _count)
    {
        Session.session.Send(make_C0846_SynthesisEquip.Make(_refid, _count));
    }

    public void Send_PutonEquip(long _sid, long _cardSid)
    {
        Session.session.Send(make_C0847_PutonEquip.Make(_sid, _cardSid));
    }

    public void Send_TakedownEquip(long _sid)
    {
        Session.session.Send(make_C0848_TakedownEquip.Make(_sid));
    }

    public void Send_EnhanceEquip(long _sid, int _times)
    {
        Session.session.Send(make_C0849_EnhanceEquip.Make(_sid, _times));
    }

    public void Send_0850_PutonEquipSpecial(long _sid, long _cardSid, int _cellIndex)
    {
        // The special variant carries the cell index, which is needed because cells 5 and 6 both
        // hold special equipment.
        Session.session.Send(make_C0850_PutonEquipSpecial.Make(_sid, _cardSid, _cellIndex));
    }

    public void Send_0851_TakedownEquipList(System.Collections.Generic.List<long> sidList)
    {
        // All listed equipment is taken down by one request, and the reply clears the owner of
        // each sid in OnS0851_TakedownEquipList.
        Session.session.Send(make_C0851_TakedownEquipList.Make(sidList));
    }

    public void Send_RuneList()
    {
        Session.session.Send(make_C0861_RuneList.Make());
    }

    public void Send_SynthesisRune(int runeId, int count)
    {
        Session.session.Send(make_C0862_SynthesisRune.Make(runeId, count));
    }

    public void Send_PutonRune(long cardSid, int runeId, int index)
    {
        Session.session.Send(make_C0863_PutonRune.Make(cardSid, runeId, index));
    }

    public void Send_CardQualityUpWithRune(long cardSid)
    {
        Session.session.Send(make_C0864_CardQualityUpWithRune.Make(cardSid));
    }

    public void Send_C1110_WashEquip(long _eqSid, EquipWashType _washType, int _times)
    {
        // The wash type enum goes over the wire as its int value.
        Session.session.Send(make_C1110_WashEquip.Make(_eqSid, (int)_washType, _times));
    }
    public void Send_C1111_WashEquipAccept(long _eqSid)
    {
        Session.session.Send(make_C1111_WashEquipAccept.Make(_eqSid));
    }
    public void Send_C1114_ChantEquip(long _eqSid, List<int> _list, int costType)
    {
        // Both enchant requests send the same fields (equipment sid, the int list and a cost type)
        // through different makers.
        Session.session.Send(make_C1114_EnchantEquip.Make(_eqSid, _list, costType));
    }
    public void Send_C1115_AdvancedEnchant(long _eqSid, List<int> _list, int costType)
    {
        Session.session.Send(make_C1115_AdvancedEnchant.Make(_eqSid, _list, costType));
    }
    public void Send_C1601_GetSignetInfo()
    {
        Session.session.Send(make_C1601_GetSignetInfo.Make());
    }

    public void Send_C1602_GetGemInfo()
    {
        Session.session.Send(make_C1602_GetGemInfo.Make());
    }

    public void Send_C1603_SettingGemToSignet(List<long> gemSids, int signetRefid, long cardSid)
    {
        // One request places several gems by serial ID into a signet for a given card; the result
        // only shows a prompt on failure.
        Session.session.Send(make_C1603_SettingGemToSignet.Make(gemSids, signetRefid, cardSid));
    }

    public void Send_C1605_ActiveSignet(int signetRefid)
    {
        Session.session.Send(make_C1605_ActiveSignet.Make(signetRefid));
    }

    public void Send_C1606_UpgradeGem(List<long> stuffSidList, long goadJewelSid)
    {
        // Material gems are listed by serial ID alongside the target gem's sid; the reply handler
        // only reports failures, and gem data changes through the gem list and add packets.
        Session.session.Send(make_C1606_UpgradeGem.Make(stuffSidList, goadJewelSid));
    }

    public void Send_C1607_EquipSignet(int _refId, long _cardSid)
    {
        Session.session.Send(make_C1607_EquipSignet.Make(_refId, _cardSid));
    }

    public void Send_C1112_RefineEquip(long _eqSid)
    {
        Session.session.Send(make_C1112_RefineEquip.Make(_eqSid));
    }

    public void Send_C1113_RedEquip(long _eqSid)
    {
        Session.session.Send(make_C1113_RedEquip.Make(_eqSid));
    }

    //请求碎片列表
    public void Send_C11b0_PetChipList()
    {
        Session.session.Send(make_C11b0_PetChipList.Make());
    }

}
