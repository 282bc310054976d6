/*
 * Scrolling grid of RewardStruct items shown through BagItemGroup rows. Init hooks
 * UpdateScrollView into the grid and sets the default sort. RefreshListView adopts the caller's
 * list, filters and sorts it, makes one group per row and resizes the grid, which then binds
 * pooled GameObjects to rows by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WrapItemListViewer
{
    public UIPanel itemPanel;
    public UIScrollView scrollView;
    public UIWrapItem wrapGrid;
    public List<RewardStruct> wrapData = new List<RewardStruct>();
    public List<BagItemGroup> wrapCardList = new List<BagItemGroup>();

    public delegate void CardGroupNotify(BagItemGroup _group, RewardStruct _item, int _index);
    public CardGroupNotify ItemWrapOutEvent;
    public CardGroupNotify ItemWrapEnterEvent;
    public CardGroupNotify ItemClickEvent;

    public Predicate<RewardStruct> Predicate;
    public Comparison<RewardStruct> Sort;

    public void Init(UIPanel _panel)
    {
        if (_panel == null)
        {
            Debug.LogError("卡牌列表panel不存在或查找层级错误");
            return;
        }

        itemPanel = _panel;
        wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
        scrollView = _panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        wrapGrid.updateItem = UpdateScrollView;
        // The default order is ascending GetSortNum. Assigning Sort after Init replaces it, and
        // assigning null keeps the caller's order.
        Sort = SortItem;
    }

    public void RefreshListView(List<RewardStruct> _itemData)
    {
        // The caller's list is kept by reference, so RemoveAll and Sort below change that list
        // too.
        wrapData = _itemData;
        if (Predicate != null) wrapData.RemoveAll(Predicate);
        if (Sort != null) wrapData.Sort(Sort);

        wrapCardList = new List<BagItemGroup>();
        for (int i = 0; i < wrapData.Count; i++)
        {
            BagItemGroup group = new BagItemGroup();
            wrapCardList.Add(group);
        }

        wrapGrid.allItemCount = wrapData.Count;
        wrapGrid.ResetPosition();
    }

    /// <summary>
    /// Binds row _curIndex to the pooled GameObject and points its click at ClickItem with that
    /// row's item.
    /// </summary>
    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= wrapData.Count)
            return;

        BagItemGroup group = wrapCardList[_curIndex];
        RewardStruct enterCard = wrapData[_curIndex];

        group.InitGroup(_item);
        group.SetData(enterCard, false);
        
        group.SetOnClickCall(delegate
        {
            ClickItem(enterCard);
        }, false);

        // Skipped when _oldIndex no longer lies inside the list.
        if (ItemWrapOutEvent != null && _oldIndex < wrapData.Count)
        {
            BagItemGroup outGroup = wrapCardList[_oldIndex];
            RewardStruct outCard = wrapData[_oldIndex];
            ItemWrapOutEvent(outGroup, outCard, _oldIndex);
        }
        if (ItemWrapEnterEvent != null)
            ItemWrapEnterEvent(group, enterCard, _curIndex);
    }

    /// <summary>
    /// 更新窗口中指定的item
    /// </summary>
    /// <param name="_item"></param>
    public void RefreshItemView(RewardStruct _item)
    {
        int index = wrapData.IndexOf(_item);
        if (index < 0)
        {
            return;
        }

        // Only redraws the data when the index lies in the FirstItemIndex..LastItemIndex range.
        // Unlike the card viewer, it does not rebind the click or raise the enter event.
        if (index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            wrapCardList[index].SetData(_item, false);

        }
    }

    /// <summary>
    /// Within the same range, groups are matched by itemData.UniformID rather than by reference, so
    /// an item with an equal ID still finds its row. Groups whose itemData is null are skipped.
    /// </summary>
    public BagItemGroup GetItemGroup(RewardStruct _item)
    {
        int index = wrapData.IndexOf(_item);
        if (index < 0)
        {
            return null;
        }

        if (index >= wrapGrid.FirstItemIndex
            && index < wrapGrid.LastItemIndex)
        {
            for (int i = 0; i < wrapCardList.Count; i++)
            {
                if (wrapCardList[i].itemData != null && wrapCardList[i].itemData.UniformID == _item.UniformID)
                {
                    return wrapCardList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 调用item点击回调
    /// </summary>
    /// <param name="_item"></param>
    public void ClickItem(RewardStruct _item)
    {
        // Index is -1 for an item not in wrapData. The caught exception leaves group null, and the
        // event still receives -1.
        int index = wrapData.IndexOf(_item);
        if (ItemClickEvent != null)
        {
            BagItemGroup group = null;
            try { group = wrapCardList[index]; } catch { }
            ItemClickEvent(group, _item, index);
        }
    }
    
    /// <summary>
    /// Example: sort numbers 3 and 7 give -4, so the item with 3 comes first.
    /// </summary>
    private static int SortItem(RewardStruct _lhs, RewardStruct _rhs)
    {
        return _lhs.GetSortNum() - _rhs.GetSortNum();
    }
}
