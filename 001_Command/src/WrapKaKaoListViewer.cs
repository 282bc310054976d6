/*
 * Two recycled-grid viewers for friend rows. Each one hooks UpdateScrollView into the panel's
 * UIWrapItem in Init and creates one proxy per entry whenever it is given a list. On each grid
 * callback it attaches the pooled GameObject at that index to the proxy and fills it with the
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KaKaoInviteListViewer
{
    public UIPanel itemPanel;
    public UIScrollView scrollView;
    public UIWrapItem wrapGrid;
    public List<KaKaoFriend> wrapData = new List<KaKaoFriend>();
    public List<KaKaoFriendInvitProxy> wrapCardList = new List<KaKaoFriendInvitProxy>();

    public delegate void CardGroupNotify(KaKaoFriendInvitProxy _group, KaKaoFriend _item, int _index);
    public CardGroupNotify ItemWrapOutEvent;
    public CardGroupNotify ItemWrapEnterEvent;
    public CardGroupNotify ItemClickEvent;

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
    }

    public void RefreshListView(List<KaKaoFriend> _itemData)
    {
        // Keeps the caller's list by reference. Later changes to it are seen when rows are bound,
        // but allItemCount only changes on the next refresh.
        wrapData = _itemData;
        wrapCardList = new List<KaKaoFriendInvitProxy>();
        for (int i = 0; i < wrapData.Count; i++)
        {
            KaKaoFriendInvitProxy group = new KaKaoFriendInvitProxy();
            wrapCardList.Add(group);
        }

        wrapGrid.allItemCount = wrapData.Count;
        wrapGrid.ResetPosition();
    }

	/// <summary>
	/// Same rebuild as RefreshListView, but it does not call ResetPosition.
	/// </summary>
	public void SetListView(List<KaKaoFriend> _itemData)
	{
		wrapData = _itemData;
		wrapCardList = new List<KaKaoFriendInvitProxy>();
		for (int i = 0; i < wrapData.Count; i++)
		{
			KaKaoFriendInvitProxy group = new KaKaoFriendInvitProxy();
			wrapCardList.Add(group);
		}

		wrapGrid.allItemCount = wrapData.Count;
	}

    /// <summary>
    /// Indices at or beyond wrapData.Count are ignored. Otherwise the proxy for that index is
    /// attached to _item and refilled.
    /// </summary>
    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= wrapData.Count)
            return;

        KaKaoFriendInvitProxy group = wrapCardList[_curIndex];
        KaKaoFriend enterCard = wrapData[_curIndex];

        group.InitGroup(_item);
        group.SetData(enterCard);
    }

}

public class KaKaoFriendListViewer
{
    /// <summary>
    /// Stays null until the first RefreshListView. Before that wrapData is empty, so
    /// UpdateScrollView returns at its guard for any non-negative index and never reads this list.
    /// </summary>
    public List<KaKaoFriendInfoProxy> wrapCardList;
    public UIPanel itemPanel;
    public UIScrollView scrollView;
    public UIWrapItem wrapGrid;
    public List<core.FriendInfo.data> wrapData = new List<core.FriendInfo.data>();

    public delegate void CardGroupNotify(KaKaoFriendInfoProxy _group, core.FriendInfo.data _item, int _index);
    public CardGroupNotify ItemWrapOutEvent;
    public CardGroupNotify ItemWrapEnterEvent;
    public CardGroupNotify ItemClickEvent;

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
    }

    public void RefreshListView(List<core.FriendInfo.data> _itemData)
    {
        // As in the invite viewer, the list is held by reference and every proxy is recreated on
        // each refresh.
        wrapData = _itemData;
        wrapCardList = new List<KaKaoFriendInfoProxy>();
        for (int i = 0; i < wrapData.Count; i++)
        {
            KaKaoFriendInfoProxy group = new KaKaoFriendInfoProxy();
            wrapCardList.Add(group);
        }

        wrapGrid.allItemCount = wrapData.Count;
        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        if (_curIndex >= wrapData.Count)
            return;

        KaKaoFriendInfoProxy group = wrapCardList[_curIndex];
        core.FriendInfo.data enterCard = wrapData[_curIndex];
        
        group.InitGroup(_item);
        group.SetData(enterCard, false);
    }
}
