/*
 * Connects a list of GemInfo to a UIWrapItem grid that reuses a small pool of cell GameObjects
 * while scrolling. Init hooks the grid's updateItem to UpdateScrollView. RefreshListView filters
 * and sorts the data, then creates one T per entry, so gemInfoList and gemGroupList share indices.
 * UpdateScrollView binds the reused GameObject to the T at the new index and raises out/enter
 * events. Click and press callbacks look up the index again at call time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Wrap列表，用来显示宝石新组件列表
/// </summary>
public class WrapGemListViewer<T> where T : GemBaseGroup
{
    public delegate void GemGroupNotify(T _group, GemInfo _gem, int _index);

    public UIPanel        uiPanel;      //列表Panel
    public UIScrollView   scrollView;   //滚动控制
    public UIWrapItem     wrapGrid;     //列表组件

    public GemGroupNotify ItemWrapOutEvent;     //物品逸出列表可视区域事件
    public GemGroupNotify ItemWrapEnterEvent;   //物品进入列表可视区域事件
    public GemGroupNotify ItemClickEvent;       //物品点击事件
    public GemGroupNotify ItemPressEvent;       //物品长按事件

    public CardInfo       card;                 //宝石镶嵌伙伴信息
    
    public List<GemInfo>  gemInfoList = new List<GemInfo>();  //列表对应物品数据结构
    public List<T>        gemGroupList = new List<T>();       //列表对应物品控件
    public List<EventDelegate> RefreshCallback = new List<EventDelegate>();  //列表刷新回调

    /// <summary>
    /// Entries for which this returns true are removed, so it selects what to drop, not what to
    /// keep.
    /// </summary>
    public Predicate<GemInfo> Predicate;    //列表过滤条件
    public Comparison<GemInfo> Sort;        //列表排序算法

    /// <summary>
    /// 初始化列表承载panel
    /// </summary>
    public void Init(UIPanel _panel)
    {
        if (_panel == null) 
        {
            Debug.LogError("signet列表panel不存在或查找层级错误");
            return;
        }
        uiPanel = _panel;
        wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
        scrollView = _panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        wrapGrid.updateItem = UpdateScrollView;
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="_card">镶嵌伙伴信息</param>
    /// <param name="_infoList">待显示数据列表</param>
    public void RefreshListView(CardInfo _card, List<GemInfo> _infoList)
    {
        card = _card;
        // The caller's list is stored, not copied, so RemoveAll and Sort below change the caller's
        // list too.
        gemInfoList = _infoList;
        if (Predicate != null)
        {
            gemInfoList.RemoveAll(Predicate);
        }
        if (Sort != null)
        {
            gemInfoList.Sort(Sort);
        }

        // Fresh groups on each refresh; a group gets its GameObject only when UpdateScrollView
        // binds it.
        gemGroupList = new List<T>();
        for (int i = 0; i < gemInfoList.Count; i++)
        {
            T groupNew = Activator.CreateInstance<T>();
            gemGroupList.Add(groupNew);
        }

        wrapGrid.allItemCount = gemInfoList.Count;
        wrapGrid.ResetPosition();
        // Runs after the count and position are reset, so callbacks see the new data.
        EventDelegate.Execute(RefreshCallback);
    }

    /// <summary>
    /// 刷新单个item显示
    /// </summary>
    public void RefreshItemView(GemInfo gem)
    {
        int _index = gemInfoList.IndexOf(gem);
        if (_index < 0)
        {
            return;
        }
        // Only indices inside the visible range have a bound cell to redraw; others update when
        // they scroll in.
        if (_index >= wrapGrid.FirstItemIndex && _index < wrapGrid.LastItemIndex)
        {
            gemGroupList[_index].SetGroup(gem, card);
        }
    }

    /// <summary>
    /// 获取单个item渲染结构
    /// </summary>
    public T GetItemGroup(GemInfo gem)
    {
        int _index = gemInfoList.IndexOf(gem);
        if (_index < 0)
        {
            return null;
        }
        if (_index >= wrapGrid.FirstItemIndex && _index < wrapGrid.LastItemIndex)
        {
            for (int i = 0; i < gemGroupList.Count; i++)
            {
                // Matched by gemSid rather than by index, and groups with no gem set are skipped.
                if (gemGroupList[i].gem != null && gemGroupList[i].gem.gemSid == gem.gemSid)
                {
                    return gemGroupList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// wrap列表基础功能实现
    /// </summary>
    private void UpdateScrollView(GameObject _group, int _oldIndex, int _curIndex)
    {
        // Guards cell updates for indices past the end of the data.
        if (_curIndex >= gemInfoList.Count) return;
        GemInfo enterInfo = gemInfoList[_curIndex];
        T enterGroup = gemGroupList[_curIndex];
        enterGroup.InitGroup(_group);
        enterGroup.SetGroup(enterInfo, card);

        // The closure captures the data item, not the cell, so a reused cell reports the gem it
        // currently shows.
        enterGroup.SetOnClickCall(() => { this.ClickItem(enterInfo); });

        enterGroup.groupButton.onPress.Clear(); //长安类按钮比较特殊，不建议直接重置WrapGrid
        EventDelegate.Add(enterGroup.groupButton.onPress, () => { this.PressItem(enterInfo); });

        //处理物品逸出记录
        if (this.ItemWrapOutEvent != null && _oldIndex >= 0 && _oldIndex < gemInfoList.Count && _oldIndex < gemGroupList.Count)
        {
            // Skipped when _oldIndex no longer lies inside the lists; it is read only when an out
            // handler is set.
            T oldGroup = gemGroupList[_oldIndex];
            GemInfo outInfo = gemInfoList[_oldIndex];
            this.ItemWrapOutEvent(oldGroup, outInfo, _oldIndex);
        }
        //处理物品进入列表记录
        if (this.ItemWrapEnterEvent != null)
        {
            this.ItemWrapEnterEvent(enterGroup, enterInfo, _curIndex);
        }
    }

    /// <summary>
    /// 点击某个
    /// </summary>
    /// <param name="_info">数据</param>
    public void ClickItem(GemInfo _info)
    {
        // If the gem is no longer listed, IndexOf gives -1, the indexer throws and is caught, and
        // the handler gets a null group with index -1.
        int _index = gemInfoList.IndexOf(_info);
        if (this.ItemClickEvent != null)
        {
            T gemGroup = null;
            try
            {
                gemGroup = this.gemGroupList[_index];
            }
            catch
            {
                ;
            }
            this.ItemClickEvent(gemGroup, _info, _index);
        }
    }

    public void PressItem(GemInfo _info)
    {
        // Works like ClickItem but raises ItemPressEvent.
        int _index = gemInfoList.IndexOf(_info);
        if (this.ItemPressEvent != null)
        {
            T gemGroup = null;
            try
            {
                gemGroup = this.gemGroupList[_index];
            }
            catch
            {
                ;
            }
            this.ItemPressEvent(gemGroup, _info, _index);
        }
    }

    private static int SortItem(GemInfo x, GemInfo y)
    {
        return 0;
    }
}
