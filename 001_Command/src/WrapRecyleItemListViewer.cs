/*
 * Recycled grid for the recycle screen, generic over the row class T. RefreshListView has
 * ResetWrapData rebuild wrapData from the managers for the current recyleType and viewType, then
 * creates one T per row, resizes the grid and runs RefreshCallback. The grid then calls
 * UpdateScrollView to bind pooled GameObjects to rows and route clicks to ClickItem. Changing
 * ViewType refreshes on its own, but changing recyleType needs an explicit RefreshListView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WrapRecyleItemListViewer<T> where T : RecyleItemBase
{
    public UIPanel itemListPanel;
    public UIScrollView scrollView;
    public UIWrapItem wrapGrid;

    public Recyle_Type recyleType = Recyle_Type.Melt;
    private Recyle_ViewType viewType = Recyle_ViewType.Card;
    /// <summary>
    /// Static, so it is shared by every viewer with the same T.
    /// </summary>
    public static Action onViewTypeChanged;
    public Recyle_ViewType ViewType
    {
        get { return viewType; }
        set
        {
            if(viewType != value)
            {
                viewType = value;
                // The list is rebuilt before onViewTypeChanged runs, so listeners already see the
                // new rows.
                RefreshListView();
                if(onViewTypeChanged != null) onViewTypeChanged();
            }
        }
    }

    /// <summary>
    /// Each row is a RecyleItemData pairing an item type, a RewardStruct and an id. The id is sId
    /// for owned cards and equips, data.sid for guardians, and ItemID or the chip ID for stacks.
    /// </summary>
    public List<RecyleItemData> wrapData = new List<RecyleItemData>();
    public List<T> wrapItemGroupList = new List<T>();

    public delegate void ItemGroupNotify(T _group, RecyleItemData _itemData, int _index);
    public ItemGroupNotify ItemWrapOutEvent;
    public ItemGroupNotify ItemWrapEnterEvent;
    public ItemGroupNotify ItemClickEvent;

    public Predicate<CardInfo> PredicateCard;
    public Comparison<CardInfo> SortCard;
    public Predicate<EquipInfo> PredicateEquip;
    public Comparison<EquipInfo> SortEquip;

    /// <summary>
    /// Run in order at the end of each RefreshListView, after the grid has its new count.
    /// </summary>
    public List<EventDelegate> RefreshCallback = new List<EventDelegate>();
    
    /// <summary>
    /// Must run before any refresh, since RefreshListView writes to wrapGrid.
    /// </summary>
    public void Init(UIPanel _panel)
    {
        if (_panel == null)
        {
            Debug.LogError("卡牌列表panel不存在或查找层级错误");
            return;
        }

        itemListPanel = _panel;
        wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
        scrollView = _panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        wrapGrid.updateItem = UpdateScrollView;
    }
    
    private void ResetWrapData()
    {
        // A recyleType outside these five cases leaves wrapData as it was.
        switch(recyleType)
        {
            case Recyle_Type.Melt:
                GetRecyleMeltData();
                break;
            case Recyle_Type.Recast:
                GetRecyleRecastData();
                break;
            case Recyle_Type.Sell:
                GetRecyleSellData();
                break;
            case Recyle_Type.Merge:
                GetRecyleMergeData();
                break;
            case Recyle_Type.Break:
                GetRecyleBreakData();
                break;
        }
    }

    public void RefreshListView()
    {
        ResetWrapData();

        // Activator.CreateInstance is used because T has no new() constraint. A T without a public
        // parameterless constructor fails here at runtime.
        wrapItemGroupList = new List<T>();
        for (int i = 0; i < wrapData.Count; i++)
        {
            T group = Activator.CreateInstance<T>();
            wrapItemGroupList.Add(group);
        }
        
        // At this point wrapItemGroupList has exactly wrapData.Count entries, so either count
        // gives the same value.
        wrapGrid.allItemCount = wrapItemGroupList.Count;
        wrapGrid.ResetPosition();

        EventDelegate.Execute(RefreshCallback);
    }

    /// <summary>
    /// Binds row _curIndex to the pooled _item, fills it and points its click at ClickItem with
    /// that row's data. It then raises the out event for the old index and the enter event for the
    /// new one.
    /// </summary>
    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= wrapData.Count)
            return;

        T group = wrapItemGroupList[_curIndex];
        RecyleItemData enterItemData = wrapData[_curIndex];

        group.InitGroup(_item);
        group.SetGroupValue(enterItemData);
        
        group.SetOnClickCall(delegate
        {
            ClickItem(enterItemData);
        }, false);

        // Skipped when _oldIndex no longer lies inside the list.
        if (ItemWrapOutEvent != null && _oldIndex < wrapData.Count)
        {
            T outGroup = wrapItemGroupList[_oldIndex];
			RecyleItemData outItemData = wrapData[_oldIndex];
            ItemWrapOutEvent(outGroup, outItemData, _oldIndex);
        }
        if (ItemWrapEnterEvent != null)
            ItemWrapEnterEvent(group, enterItemData, _curIndex);
    }


    /// <summary>
    /// Redraws one row only if its index is in FirstItemIndex..LastItemIndex, last exclusive, then
    /// raises the enter event again. The click handler set at bind time stays as it was.
    /// </summary>
    public void RefreshRecyleItemView(RecyleItemData _itemData)
    {
        int index = wrapData.IndexOf(_itemData);
        if(index < 0)
        {
            return;
        }

        if(index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            wrapItemGroupList[index].SetGroupValue(_itemData);
            if (ItemWrapEnterEvent != null)
                ItemWrapEnterEvent.Invoke(wrapItemGroupList[index], _itemData, index);
        }
    }

    /// <summary>
    /// Matches each group's recyleItem with Equals, so the result depends on how RecyleItemData
    /// defines equality. Returns null when the item is absent or out of range.
    /// </summary>
    public T GetItemGroup(RecyleItemData _itemData)
    {
        int index = wrapData.IndexOf(_itemData);
        if (index < 0)
        {
            return null;
        }

        if (index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            for (int i = 0; i < wrapItemGroupList.Count; i++)
            {
                if(_itemData.Equals(wrapItemGroupList[i].recyleItem))
                {
                    return wrapItemGroupList[i];
                }
            }
        }
       
        return null;
    }
    
    /// <summary>
    /// Unlike the other viewers, an item missing from wrapData returns early, so ItemClickEvent
    /// only sees valid indices.
    /// </summary>
    public void ClickItem(RecyleItemData _recyleItemData)
    {
        int index = wrapData.IndexOf(_recyleItemData);
        if (index == -1)
            return;

        if (ItemClickEvent != null)
        {
            T group = null;
            try { group = wrapItemGroupList[index]; } catch { }
            ItemClickEvent(group, _recyleItemData, index);
        }

    }

    /// <summary>
    /// Melt lists cards or equips first, chosen and ordered by the manager with the melt predicate
    /// and comparison, each wrapped as a RewardStruct with count 1. Their chips come after them.
    /// The Guardian view lists only guardian chips, fetched with a null predicate, and any other
    /// viewType leaves wrapData empty.
    /// </summary>
    private void GetRecyleMeltData()
    {
        // Each Get*Data method clears wrapData first, so rows never accumulate across refreshes.
        wrapData.Clear();
        switch(viewType)
        {
            case Recyle_ViewType.Card:
                List<CardInfo> cardList = CardListMgr.GetCardList(CardInfo.PredicateCard_Melt, CardInfo.SordCard_Recyle_Melt);
                for(int i = 0; i < cardList.Count; i ++)
                {
                    RewardStruct reward = new RewardStruct(cardList[i].cardData, 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Card, reward,  cardList[i].sId));
                }
                // Chips are sorted here with RewardStruct.Sort_Recyle_Melt_Chip and appended after
                // every card.
                List<RewardStruct> cardChipList = PluginSingleton<ItemMgr>.Instance.GetCardChipList();
                cardChipList.Sort(RewardStruct.Sort_Recyle_Melt_Chip);
                for (int i = 0; i < cardChipList.Count; i++)
                {
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.CardChip, cardChipList[i], cardChipList[i].ItemID));
                }
                break;
            case Recyle_ViewType.Equip:
                List<EquipInfo> equipList = ItemMgr.GetEquipList(EquipInfo.PredicateMelt, EquipInfo.Sort_Recyle_Melt);
                for (int i = 0; i < equipList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(equipList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Equip, reward, equipList[i].sId));
                }
                List<RewardStruct> equipChipList = PluginSingleton<ItemMgr>.Instance.GetEquipChipList();
                equipChipList.Sort(RewardStruct.Sort_Recyle_Melt_Chip);
                for (int i = 0; i < equipChipList.Count; i++)
                {
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.EquipChip, equipChipList[i], equipChipList[i].ItemID));
                }
                break;
            case Recyle_ViewType.Guardian:
                List<GuardianChip> guardianList = PluginSingleton<GuardianMgr>.Instance.GetGuardianChipList(null, GuardianChip.Sort_Recyle_Melt_Chip);
                for(int i = 0; i < guardianList.Count; i ++)
                {
                    RewardStruct reward = new RewardStruct(guardianList[i]);
                    // Guardian chip rows are keyed by the chip's guardiaChip.ID.
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.GuardianChip, reward, guardianList[i].guardiaChip.ID));
                }
                break;
        }
    }

    private void GetRecyleRecastData()
    {
        wrapData.Clear();
        switch (viewType)
        {
            case Recyle_ViewType.Card:
                // No comparison is passed, so cards keep the order GetCardList returns.
                List<CardInfo> cardList = CardListMgr.GetCardList(CardInfo.PredicateCard_Recast, null);
                for (int i = 0; i < cardList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(cardList[i].cardData, 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Card, reward, cardList[i].sId));
                }
                break;
            case Recyle_ViewType.Equip:
                // Recast equips and guardians are ordered with the sell comparisons.
                List<EquipInfo> equipList = ItemMgr.GetEquipList(EquipInfo.PredicateRecast, EquipInfo.Sort_Recyle_Sell);
                for (int i = 0; i < equipList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(equipList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Equip, reward, equipList[i].sId));
                }
                break;
            case Recyle_ViewType.Guardian:
                List<GuardianInfo> guardianList = GuardianMgr.GetGuardianList(GuardianInfo.PredicateRecast, GuardianInfo.Sort_Recyle_Sell);
                for (int i = 0; i < guardianList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(guardianList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Guardian, reward, guardianList[i].data.sid));
                }
                break;
        }
    }

    /// <summary>
    /// Sell covers only the Card and Equip views. With any other viewType, wrapData stays empty
    /// after the clear.
    /// </summary>
    private void GetRecyleSellData()
    {
        wrapData.Clear();
        switch (viewType)
        {
            case Recyle_ViewType.Card:
                List<CardInfo> cardList = CardListMgr.GetCardList(CardInfo.PredicateCard_Sell, CardInfo.Sort_Recyle_Sell);
                for (int i = 0; i < cardList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(cardList[i].cardData, 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Card, reward, cardList[i].sId));
                }
                break;
            case Recyle_ViewType.Equip:
                List<EquipInfo> equipList = ItemMgr.GetEquipList(EquipInfo.PredicateSell, EquipInfo.Sort_Recyle_Sell);
                for (int i = 0; i < equipList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(equipList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Equip, reward, equipList[i].sId));
                }
                break;
        }
    }
    /// <summary>
    /// Merge covers the Rune and Equip views. Runes arrive as ready RewardStructs keyed by ItemID,
    /// and equips become count-1 wrappers keyed by sId.
    /// </summary>
    private void GetRecyleMergeData()
    {
        wrapData.Clear();
        switch (viewType)
        {
            case Recyle_ViewType.Rune:
                List<RewardStruct> runeList = PluginSingleton<ItemMgr>.Instance.GetCanMergeRuneList();
                for(int i = 0; i < runeList.Count; i ++)
                {
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Rune, runeList[i], runeList[i].ItemID));
                }
                break;
            case Recyle_ViewType.Equip:
                List<EquipInfo> equipList = ItemMgr.GetEquipList(EquipInfo.PredicateMerge, EquipInfo.Sort_Recyle_Sell);
                for (int i = 0; i < equipList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(equipList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Equip, reward, equipList[i].sId));
                }
                break;
        }
    }

    /// <summary>
    /// Break lists only equips, chosen and sorted exactly as in the Melt equip view. Every other
    /// viewType yields an empty list.
    /// </summary>
    private void GetRecyleBreakData()
    {
        wrapData.Clear();
        switch(viewType)
        {
            case Recyle_ViewType.Equip:
                List<EquipInfo> equipList = ItemMgr.GetEquipList(EquipInfo.PredicateMelt, EquipInfo.Sort_Recyle_Melt);
                for (int i = 0; i < equipList.Count; i++)
                {
                    RewardStruct reward = new RewardStruct(equipList[i], 1);
                    wrapData.Add(new RecyleItemData(Recyle_ItemType.Equip, reward, equipList[i].sId));
                }
                break;
        }
    }
}
