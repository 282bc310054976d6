/*
 * Shows pending friend requests. Refresh rebuilds one FriendReqInfoProxy row for each entry of
 * FriendMgr's friendReqList, keyed by cid. It reuses old rows in order before cloning the template
 * and destroys any rows left over. AddReqInfo and DelReqInfo change single rows. Each path ends in
 * RefreshReqNum, which re-reads the manager's list to set the empty tip, the delete-all button and
 * the count label.
 */
using UnityEngine;
using System.Collections.Generic;
using core;

public class FriendReqListProxy : SubWindow
{
    GameObject reqTemp;
    UILabelEx lblNoReq;
    UILabelEx lblReqNum;
    UIButton btnAllDelete;

    Dictionary<long, FriendReqInfoProxy> reqInfoProxyList = new Dictionary<long, FriendReqInfoProxy>();

    public FriendReqListProxy()
        : base()
    { 
        
    }

    public override void OnInitUI(GameObject _parent,BaseWindow _widnow)
    {
        base.OnInitUI(_parent,_widnow);
        lblNoReq = parent.GetChildControl<UILabelEx>("Lbl_NoRequest");
        lblReqNum = parent.GetChildControl<UILabelEx>("Lbl_RequestNum");
        btnAllDelete = parent.GetChildControl<UIButton>("Btn_AllDelete");
        reqTemp = parent.GetChildControl<Transform>("UIElsSv_FriendsRequest/Panel/FriendReqTemp").gameObject;

        rewardTable = parent.GetChildControl<UITable>("UIElsSv_FriendsRequest/Panel/UIGrid");
        rewardTable.sorting = UITable.Sorting.Alphabetic;
        rewardScroll = parent.GetChildControl<UIScrollView>("UIElsSv_FriendsRequest/Panel");
        rewardPanel = parent.GetChildControl<UIPanel>("UIElsSv_FriendsRequest/Panel");

        EventDelegate.Set(btnAllDelete.onClick, OnAllDelete);
    }

    public override void Refresh()
    {
        // Rows are reused in order. With 4 old rows and 6 requests, 4 rows are rebound and 2 are
        // added through AddReqInfo, which also refreshes the count each time.
        List<FriendReqInfoProxy> tempFriendReqInfoProxyList = new List<FriendReqInfoProxy>(reqInfoProxyList.Values);
        reqInfoProxyList.Clear();

        int curCount = 0;
        int tempCount = tempFriendReqInfoProxyList.Count;
        foreach (var info in  PluginSingleton<FriendMgr>.Instance.friendReqList)
        {
            if (tempCount > curCount)
            {
                var proxy = tempFriendReqInfoProxyList[curCount];
                proxy.SetData(info);
                reqInfoProxyList.Add(info.cid, proxy);
            }
            else
            {
                AddReqInfo(info);
            }
            ++curCount;
        }
        for (int i = curCount; i < tempCount; ++i)
        {
            var proxy = tempFriendReqInfoProxyList[i];
            proxy.parent.Destroy();
        }
        rewardTable.repositionNow = true;
        RefreshReqNum();

    }

    void RefreshReqNum()
    {
        int allReqCount = PluginSingleton<FriendMgr>.Instance.friendReqList.Count;
        // With no requests the tip label shows and the delete-all button is disabled; otherwise
        // the reverse holds.
        lblNoReq.enabled = allReqCount == 0;
        btnAllDelete.isEnabled = !(allReqCount == 0);
        lblReqNum.text = GameMessage.GetLang("ReceiveRequest") + allReqCount;

    }

    public void AddReqInfo(FriendInfo.data info)
    {
        GameObject child = rewardTable.gameObject.AddChild(reqTemp);
        FriendReqInfoProxy proxy = new FriendReqInfoProxy();
        proxy.InitGroup(child);
        proxy.parent.SetActive(true);
        proxy.SetData(info);
        rewardTable.repositionNow = true;

        // Add throws if the cid already has a row.
        reqInfoProxyList.Add(info.cid, proxy);

        RefreshReqNum();
    }

    public void DelReqInfo(long _cid)
    {
        if (reqInfoProxyList.ContainsKey(_cid))
        {
            FriendReqInfoProxy proxy = reqInfoProxyList[_cid];
            proxy.parent.Destroy();
            reqInfoProxyList.Remove(_cid);
            rewardTable.repositionNow = true;
        }
        else
        {
            // An unknown cid is only logged. The count is refreshed either way.
            Debug.LogError("无效的好友名：" + _cid);
        }
        RefreshReqNum();
    }

    void OnAllDelete()
    {
        // Sends one delete request for each pending entry. No rows are removed here.
        foreach (var info in PluginSingleton<FriendMgr>.Instance.friendReqList)
        {
            PluginSingleton<FriendMgr>.Instance.Send_DelFriendRequest(info.cid);
        }
    }



    public void Hide()
    {
        // Only hides the root. Rows stay for reuse by the next Refresh.
        parent.SetActive(false);
    }
}
