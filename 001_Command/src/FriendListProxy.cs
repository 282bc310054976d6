/*
 * Shows the friend list tab. OnInitUI binds the widgets and the edit and tip handlers. Refresh
 * rebuilds one FriendInfoProxy row for each entry of FriendMgr's friendList, keyed by cid in
 * friendInfoProxyList, and reuses rows it already has before cloning new ones from the template.
 * AddFriendInfo, DelFriendInfo and UpdateFriendInfo change single rows and keep the map and the
 * table in step. The button and counter helpers re-read FriendMgr and the VIP info on every call
 * and cache nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using System;

public class FriendListProxy : SubWindow
{
    GameObject friendInfoTemp;
    UILabelEx lblNoFriendTip;
    UILabelEx lblFriendsNum;
    UIButton btnEdit;
    UILabelEx lblGivePhysicalNum;
    UISprite sptGivePhysicalNum;
    UIEventTrigger btnGivePhysicalTip;

    UIButton getAllGiftButton;
    UIButton oneKeySendButton;
    
    /// <summary>
    /// Whether rows show their delete control. OnEdit toggles it, Refresh resets it to false, and
    /// UpdateFriendInfo passes it to rows.
    /// </summary>
    bool inEdit = false;

    /// <summary>
    /// Maps a friend's cid to its row. Keys must be unique, because rows are inserted with Add,
    /// which throws on a repeated key.
    /// </summary>
    Dictionary<long, FriendInfoProxy> friendInfoProxyList = new Dictionary<long, FriendInfoProxy>();

    public FriendListProxy()
        : base()
    {

    }

    public override void OnInitUI(UnityEngine.GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        getAllGiftButton = _parent.GetChildControl<UIButton>("Btn_ReceiveAll");
        oneKeySendButton = _parent.GetChildControl<UIButton>("Btn_OneKeySend");
        friendInfoTemp = _parent.GetChildControl<Transform>("UIElsSv_FriendsList/Panel/FriendInfoTemp").gameObject;
        lblNoFriendTip = _parent.GetChildControl<UILabelEx>("Lbl_NoFriendTip");
        lblFriendsNum = _parent.GetChildControl<UILabelEx>("Lbl_FriendsNum");
        btnEdit = _parent.GetChildControl<UIButton>("Btn_Edit");
        lblGivePhysicalNum = _parent.GetChildControl<UILabelEx>("Spt_Enargy/Lbl_Num");
        sptGivePhysicalNum = _parent.GetChildControl<UISprite>("Spt_Enargy/Spt_bg");
        // AddMissingComponent reuses a UIEventTrigger already on the sprite or adds one, so the
        // press and release handlers below have a target.
        btnGivePhysicalTip = sptGivePhysicalNum.AddMissingComponent<UIEventTrigger>();

        rewardTable = _parent.GetChildControl<UITable>("UIElsSv_FriendsList/Panel/UIGrid");
        // Alphabetic sorting orders the table's children by their object names.
        rewardTable.sorting = UITable.Sorting.Alphabetic;
        rewardScroll = _parent.GetChildControl<UIScrollView>("UIElsSv_FriendsList/Panel");
        rewardPanel = parent.GetChildControl<UIPanel>("UIElsSv_FriendsList/Panel");

        EventDelegate.Set(btnEdit.onClick, OnEdit);
        // Press shows the tip and release closes it, so the tip stays up only while the sprite is
        // held.
        EventDelegate.Set(btnGivePhysicalTip.onPress, ShowGivePhysicalTip);
        EventDelegate.Set(btnGivePhysicalTip.onRelease, CloseGivePhysicalTip);
    }

    public override void Refresh()
    {
        inEdit = false;
        // Existing rows are copied out and the map is emptied, then the rows are handed out in
        // order to the new data. With 5 old rows and 3 friends, rows 0-2 are rebound and rows 3-4
        // are destroyed by the loop below. With 2 old rows and 3 friends, the third friend gets a
        // new row from AddFriendInfo.
        List<FriendInfoProxy> tempFriendInfoProxyList = new List<FriendInfoProxy>(friendInfoProxyList.Values);
        friendInfoProxyList.Clear();

        int curCount = 0;
        int tempCount = tempFriendInfoProxyList.Count;

        // Starts disabled and is enabled once any friend has recvEnable, the same rule
        // RefreshReceiveAll uses.
        getAllGiftButton.isEnabled = false;
        foreach (var friendInfo in PluginSingleton<FriendMgr>.Instance.friendList)
        {
            if(friendInfo.recvEnable)
            {
                getAllGiftButton.isEnabled = true;
            }
            if (tempCount > curCount)
            {
                var proxy = tempFriendInfoProxyList[curCount];
                // Rebound rows get false for edit mode, which matches inEdit having been cleared
                // above.
                proxy.SetData(friendInfo, false);
                friendInfoProxyList.Add(friendInfo.cid, proxy);
            }
            else
            {
                AddFriendInfo(friendInfo);
            }
            ++curCount;
        }

        for (int i = curCount; i < tempCount; ++i)
        {
            var proxy = tempFriendInfoProxyList[i];
            proxy.parent.Destroy();
        }
        // Asks the table to re-lay out its children after rows were rebound, added or destroyed.
        rewardTable.repositionNow = true;

        int num = PluginSingleton<FriendMgr>.Instance.friendList.Count;
        lblNoFriendTip.SetActive(num == 0);
        RefreshFriendNum();
        RefreshGivePhysicalNum();
        RefreshOneKeySend();
        rewardScroll.UpdateScrollbars(true);
    }


    void RefreshFriendNum()
    {
        // Shows the friend count over the fixed value 50, so 12 friends gives "12/50". The count
        // comes from FriendMgr, not from the row map.
        lblFriendsNum.text = String.Format("{0}/{1}", PluginSingleton<FriendMgr>.Instance.friendList.Count,50);
    }

    public void RefreshReceiveAll()
    {
        getAllGiftButton.isEnabled = false;
        foreach (var friendInfo in PluginSingleton<FriendMgr>.Instance.friendList)
        {
            if (friendInfo.recvEnable)
            {
                getAllGiftButton.isEnabled = true;
            }
        }
    }

    public void RefreshOneKeySend()
    {
        oneKeySendButton.isEnabled = false;
        foreach (var friendInfo in PluginSingleton<FriendMgr>.Instance.friendList)
        {
            if (friendInfo.sendEnable)
            {
                oneKeySendButton.isEnabled = true;
            }
        }
    }

    public void RefreshSendToFriend()
    {
        // Collects each friend with sendEnable and sends them all in one request, unless the day's
        // send count has reached the VIP limit. The limit is checked at the first sendable friend.
        // If it has been reached, one of two message keys is shown, chosen by openVipView, and
        // nothing is sent. If no friend is sendable, the limit is never checked and an empty list
        // is sent.
        List<long> reqCids = new List<long>();
        foreach (var friendInfo in PluginSingleton<FriendMgr>.Instance.friendList)
        {
            if (friendInfo.sendEnable)
            {
                reqCids.Add(friendInfo.cid);
                if (PluginSingleton<FriendMgr>.Instance.todayTotalSend >= PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyGiveGiftTimesLimit)
                {
                    if (PluginSingleton<VersionMgr>.Instance.openVipView)
                    {
                        GameMessage.ShowMessage("GiveFriendFull");
                    }
                    else
                    {
                        GameMessage.ShowMessage("GiveFriendFull1");
                    }

                    return;
                }
            }
        }
        PluginSingleton<FriendMgr>.Instance.Send_GiveFriendshipTo(reqCids);
    }


    public void RefreshGivePhysicalNum()
    {
        // Today's received activity over the VIP daily limit, so 20 of 60 gives "20/60".
        int activity = PluginSingleton<FriendMgr>.Instance.todayActivity;
        int activityLimit = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyReceiveActivityLimit;
        lblGivePhysicalNum.text = activity + "/" + activityLimit;
    }

    public void AddFriendInfo(FriendInfo.data info)
    {
        // Clones the template under the table, wraps the clone in a new proxy, shows it and fills
        // it outside edit mode. If the cid already has a row, Add throws after the clone was
        // created.
        GameObject child = rewardTable.gameObject.AddChild(friendInfoTemp);
        FriendInfoProxy proxy = new FriendInfoProxy();
        proxy.InitGroup(child);
        proxy.parent.SetActive(true);
        proxy.SetData(info,false);
        rewardTable.repositionNow = true;

        friendInfoProxyList.Add(info.cid, proxy);
    }

    public void DelFriendInfo(long _cid)
    {
        // An unknown cid only logs an error. The friend count is refreshed in either case.
        if (friendInfoProxyList.ContainsKey(_cid))
        {
            FriendInfoProxy proxy = friendInfoProxyList[_cid];
            proxy.parent.Destroy();
            friendInfoProxyList.Remove(_cid);
            rewardTable.repositionNow = true;
        }
        else
        {
            Debug.LogError("无效的好友名：" + _cid);
        }
        RefreshFriendNum();
    }

    public void UpdateFriendInfo(FriendInfo.data info)
    {
        if (friendInfoProxyList.ContainsKey(info.cid))
        {
            FriendInfoProxy proxy = friendInfoProxyList[info.cid];
            // Passes the current edit mode, whereas Refresh passes false after clearing it.
            proxy.SetData(info,inEdit);
        }
        else
        {
            Debug.LogError("无效的好友名：" + info.name);
        }
    }

    void OnEdit()
    {
        // Toggles edit mode and applies it to each current row. Rows added later by AddFriendInfo
        // start with false regardless.
        inEdit = !inEdit;
        foreach (var ieProxy in friendInfoProxyList.Values)
        {
            ieProxy.ShowDel(inEdit);
        }
    }

    void ShowGivePhysicalTip()
    {
        // Builds three lines. They compare the player's activity with GetMaxActivity, today's
        // received activity with the VIP receive limit, and today's sends with the VIP give limit.
        // Each count is prefixed by GetLabelColor's tag and followed by [-].
        string[] _tipLines = new string[3];
        int activity = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity;
        int activityLimit = PluginSingleton<PlayerInforMgr>.Instance.GetMaxActivity();
        _tipLines[0] = string.Format(GameMessage.GetLang("Current") + GetLabelColor(activity, activityLimit) + "{0}[-]/{1}", activity, activityLimit);

        int todayActivity = PluginSingleton<FriendMgr>.Instance.todayActivity;
        int todayActivityLimit = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyReceiveActivityLimit;
        _tipLines[1] = string.Format(GameMessage.GetLang("Today") + GetLabelColor(todayActivity, todayActivityLimit) + "{0}[-]/{1}", todayActivity, todayActivityLimit);

        int todayTotalSend = PluginSingleton<FriendMgr>.Instance.todayTotalSend;
        int todayTotalSendLimit = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyGiveGiftTimesLimit;
        _tipLines[2] = string.Format( GameMessage.GetLang("HadPresendFriend") + GetLabelColor(todayTotalSend, todayTotalSendLimit) + "{0}[-]/{1}", todayTotalSend, todayTotalSendLimit);
        
        Singleton<FontToolTips>.Instance.ShowTips(sptGivePhysicalNum.gameObject, UIWidget.Pivot.Bottom, _tipLines);
    }

    void CloseGivePhysicalTip()
    {
        // Calls the same tooltip method used to show the tip, with a null target and an empty line
        // array.
        Singleton<FontToolTips>.Instance.ShowTips(null, UIWidget.Pivot.Bottom, new string[0]);
    }

    public string GetLabelColor(int cur, int max)
    {
        // Red only on exact equality. 30 of 30 gives "[FF0000]", while 29 of 30 or 31 of 30 gives
        // an empty string.
        if(cur == max)
        {
            return "[FF0000]";
        }
        else
        {
            return string.Empty;
        }
    }

    public void Hide()
    {
        // Only deactivates the root. Rows and the map are kept, so a later Refresh can reuse them.
        parent.SetActive(false);
    }
}
