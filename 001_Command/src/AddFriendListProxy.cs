/*
 * Shows the recommended-friends list and an add-by-name field inside a parent window. Opening the
 * panel asks FriendMgr for recommendations; Refresh then rebuilds the rows from
 * FriendMgr.recommendedFriendList. It reuses existing row proxies in order, clones the template
 * for extra entries and destroys leftover rows. Rows are keyed by friend name, so DelRecommended
 * can drop a single row and request a new list once none remain. The refresh button and that
 * empty-list path share a half-second throttle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddFriendListProxy : SubWindow
{
    /// <summary>
    /// Minimum number of seconds between two requests sent through OnRefresh; Show sends its
    /// request without this check.
    /// </summary>
    private const float refreshDelay = 0.5f;

    private GameObject recommendedTemp;
    private UIButton btnAdd;
    private UIButton btnRefresh;
    private UILabelEx lblInput;
    private UIInputEx iptFriendName;

    /// <summary>
    /// Time of the last throttled request; because it starts at creation time, a refresh within the
    /// first half second after construction is ignored.
    /// </summary>
    private float lastRefreshTime = Time.time;

    /// <summary>
    /// Keyed by info.name; Dictionary.Add throws on a duplicate key, so two entries with the same
    /// name would stop Refresh or AddRecommended.
    /// </summary>
    private Dictionary<string, RecommendedFriendProxy> recommendedProxyList = new Dictionary<string, RecommendedFriendProxy>();

    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        // The template row is cloned for every new entry, and AddRecommended activates each clone
        // explicitly.
        recommendedTemp = parent.GetChildControl<Transform>("UIElsSv_AddFriends/Panel/RecommendedFriendTemp").gameObject;
        btnAdd = parent.GetChildControl<UIButton>("Input/Btn_AddFriend");
        btnRefresh = parent.GetChildControl<UIButton>("Btn_Refresh");
        lblInput = parent.GetChildControl<UILabelEx>("Input/Ipt_FriendName/Content");
        iptFriendName = parent.GetChildControl<UIInputEx>("Input/Ipt_FriendName");

        // These inherited SubWindow fields point at the scroll list; here only rewardTable is
        // used, as the parent of rows and the target of repositioning.
        rewardTable = parent.GetChildControl<UITable>("UIElsSv_AddFriends/Panel/UIGrid");
        rewardScroll = parent.GetChildControl<UIScrollView>("UIElsSv_AddFriends/Panel");
        rewardPanel = parent.GetChildControl<UIPanel>("UIElsSv_AddFriends/Panel");

        EventDelegate.Set(btnAdd.onClick, OnAddClick);
        EventDelegate.Set(btnRefresh.onClick, OnRefresh);
    }

    public override void Show(bool _show)
    {
        parent.SetActive(_show);
        if (_show)
        {
            // Showing always sends a request; the rows change only when Refresh runs afterwards.
            PluginSingleton<FriendMgr>.Instance.Send_RequireRecommendedList();
        }
    }

    public override void Refresh()
    {
        // 刷新
        List<RecommendedFriendProxy> friendRefreshProxyList = new List<RecommendedFriendProxy>(recommendedProxyList.Values);
        // Old proxies are copied out and the map cleared so it can be refilled under the new
        // names. With 3 old rows and 5 entries, rows 0-2 get new data and 2 rows are cloned. With
        // 5 old rows and 2 entries, rows 0-1 are reused and rows 2-4 are destroyed.
        recommendedProxyList.Clear();
        int nIndex = 0;
        int freshCount = friendRefreshProxyList.Count;

        foreach (core.FriendInfo.data info in PluginSingleton<FriendMgr>.Instance.recommendedFriendList)
        {
            if (freshCount > nIndex)
            {
                RecommendedFriendProxy friendProxy = friendRefreshProxyList[nIndex];
                friendProxy.SetData(info);
                recommendedProxyList.Add(info.name, friendProxy);
            }
            else
            {
                AddRecommended(info);
            }
            nIndex++;
        }

        // 多余的删除
        for (int i = nIndex; i < freshCount; i++)
        {
            RecommendedFriendProxy friendProxy = friendRefreshProxyList[i];
            friendProxy.parent.Destroy();
        }

        rewardTable.repositionNow = true;
    }

    public void AddRecommended(core.FriendInfo.data info)
    {
        GameObject recommended = NGUITools.AddChild(rewardTable.gameObject, recommendedTemp);

        RecommendedFriendProxy recommendedProxy = new RecommendedFriendProxy();
        recommendedProxy.InitGroup(recommended);
        recommendedProxy.parent.SetActive(true);
        recommendedProxy.SetData(info);
        rewardTable.repositionNow = true;
        recommendedProxyList.Add(info.name, recommendedProxy);
    }

    public void DelRecommended(string _name)
    {
        // Unknown names are ignored.
        if (recommendedProxyList.ContainsKey(_name))
        {
            RecommendedFriendProxy recommendedProxy = recommendedProxyList[_name];
            recommendedProxy.parent.Destroy();
            recommendedProxyList.Remove(_name);
            rewardTable.repositionNow = true;
        }

        // Also runs when the name was not found, so a delete on an already empty list still
        // triggers a throttled request.
        if (recommendedProxyList.Count == 0)
        {
            OnRefresh();
        }
    }

    private void OnAddClick()
    {
        if (iptFriendName.value == string.Empty)
        {
            iptFriendName.isSelected = true;
        }
        else if (iptFriendName.value.Equals(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name))
        {
            GameMessage.ShowMessage("AddFriendError");
        }
        else if (PluginSingleton<FriendMgr>.Instance.InBlack(lblInput.text))
        {
            GameMessage.ShowMessage("ReqFriendInSelfBlack");
        }
        else
        {
            PluginSingleton<FriendMgr>.Instance.Send_RequestAddFriend(lblInput.text);
        }
    }

    private void OnRefresh()
    {
        // The comparison is strict. With the last request at 10.0 s, a click at 10.3 s is dropped,
        // and a click at 10.6 s sends and stores 10.6.
        if (Time.time - lastRefreshTime > refreshDelay)
        {
            PluginSingleton<FriendMgr>.Instance.Send_RequireRecommendedList();
            lastRefreshTime = Time.time;
        }
    }

    public void Hide()
    {
        // Only deactivates the panel; unlike Show(true), it sends nothing.
        parent.SetActive(false);
    }
}
