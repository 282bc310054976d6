/*
 * Builds the blacklist panel. BlackInfoProxy is one row showing a blocked player's avatar, level
 * and name, with remove and inspect buttons. BlackListProxy keeps these rows in step with
 * FriendMgr.blackList: Refresh reuses rows in order, clones the template for extra entries and
 * destroys surplus ones, and rows are keyed by cid for DelBlack. The add field checks a name
 * against the player's own name, the existing blacklist and a configured count limit before asking
 * FriendMgr to add it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackInfoProxy : UIGroup
{
    /// <summary>
    /// Cid of the shown player, sent when the remove button is pressed.
    /// </summary>
    private long cid;

    private UIButton btnDelete;
    private UIButton btnCheck;

    private UILabelEx lblInfo;

    private ArenaInfo playerInfo;

    private UIPlayerGroup playerGroup = new UIPlayerGroup();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        btnDelete = _parent.GetChildControl<UIButton>("Btn_Delete");
        btnCheck = _parent.GetChildControl<UIButton>("Btn_Check");
        lblInfo = _parent.GetChildControl<UILabelEx>("Lbl_Info");

        EventDelegate.Set(btnDelete.onClick, OnDelete);
        EventDelegate.Set(btnCheck.onClick, OnCheck);
    }

    public void SetData(core.FriendInfo.data _info)
    {
        playerInfo = new ArenaInfo();
        playerInfo.SetData(_info);
        playerGroup.SetGroupValue(playerInfo);
        // Removes the click handlers on the avatar group's button, so tapping the avatar triggers
        // nothing; inspection goes through btnCheck.
        playerGroup.groupButton.onClick.Clear();
        lblInfo.text = string.Format("Lv.{0} {1}", _info.teamLevel, _info.name);
        cid = _info.cid;

        // Names the row 10000000000 minus addTime, so a later addTime gives a smaller number. For
        // example, addTime 1600000000 gives "8400000000" and 1700000000 gives "8300000000".
        parent.name = (10000000000L - _info.addTime).ToString();
    }

    private void OnDelete()
    {
        PluginSingleton<FriendMgr>.Instance.SendDelFromBlacklist(cid);
    }

    private void OnCheck()
    {
        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenWnd(playerInfo);
    }
}

public class BlackListProxy : SubWindow
{
    private GameObject blackTemp;
    private UIScrollView svList;
    private UIButton btnAddBlack;
    private UILabelEx lblInput;
    private UIInputEx iptBlackName;

    /// <summary>
    /// Keyed by cid; Dictionary.Add throws if the same cid appears twice in blackList.
    /// </summary>
    private Dictionary<long, BlackInfoProxy> blackProxyList = new Dictionary<long, BlackInfoProxy>();

    public override void OnInitUI(GameObject _parent, BaseWindow _widnow)
    {
        base.OnInitUI(_parent, _widnow);
        blackTemp = parent.GetChildControl<Transform>("UIElsSv_AddBlack/Panel/BlackTemp").gameObject;
        svList = parent.GetChildControl<UIScrollView>("UIElsSv_AddBlack/Panel");
        btnAddBlack = parent.GetChildControl<UIButton>("Input/Btn_AddBlack");
        lblInput = parent.GetChildControl<UILabelEx>("Input/Ipt_FriendName/Content");
        iptBlackName = parent.GetChildControl<UIInputEx>("Input/Ipt_FriendName");

        rewardTable = parent.GetChildControl<UITable>("UIElsSv_AddBlack/Panel/UIGrid");
        // The table uses custom sorting for these rows, whose object names are set from addTime in
        // SetData.
        rewardTable.sorting = UITable.Sorting.Custom;
        rewardScroll = parent.GetChildControl<UIScrollView>("UIElsSv_AddBlack/Panel");
        rewardPanel = parent.GetChildControl<UIPanel>("UIElsSv_AddBlack/Panel");

        EventDelegate.Set(btnAddBlack.onClick, OnAddBlackClick);
    }

    public override void Refresh()
    {
        // 刷新
        List<BlackInfoProxy> friendRefreshProxyList = new List<BlackInfoProxy>(blackProxyList.Values);
        blackProxyList.Clear();
        int nIndex = 0;
        int freshCount = friendRefreshProxyList.Count;

        foreach (core.FriendInfo.data info in PluginSingleton<FriendMgr>.Instance.blackList)
        {
            if (freshCount > nIndex)
            {
                BlackInfoProxy friendProxy = friendRefreshProxyList[nIndex];
                friendProxy.SetData(info);
                blackProxyList.Add(info.cid, friendProxy);
            }
            else
            {
                AddBlack(info);
            }
            nIndex++;
        }

        // 多余的删除
        for (int i = nIndex; i < freshCount; i++)
        {
            BlackInfoProxy friendProxy = friendRefreshProxyList[i];
            friendProxy.parent.Destroy();
        }

        rewardTable.repositionNow = true;
        // Recomputes the scrollbars right away, since the number of rows may have changed.
        svList.UpdateScrollbars(true);
    }

    public void AddBlack(core.FriendInfo.data info)
    {
        GameObject black = NGUITools.AddChild(rewardTable.gameObject, blackTemp);

        BlackInfoProxy blackInfo = new BlackInfoProxy();
        blackInfo.InitGroup(black);
        blackInfo.parent.SetActive(true);
        blackInfo.SetData(info);
        rewardTable.repositionNow = true;
        // Registered only after SetData, so the row already carries its name and data when it
        // enters the map.
        blackProxyList.Add(info.cid, blackInfo);
    }

    public void DelBlack(long _cid)
    {
        if (blackProxyList.ContainsKey(_cid))
        {
            BlackInfoProxy blackInfo = blackProxyList[_cid];
            blackInfo.parent.Destroy();
            blackProxyList.Remove(_cid);
            rewardTable.repositionNow = true;
        }
        else
        {
            // An unknown cid is only logged and nothing is destroyed; unlike DelRecommended, an
            // empty list does not trigger a new request.
            Debug.LogError("无效的好友名：" + _cid);
        }
    }

    private void OnAddBlackClick()
    {
        if (iptBlackName.value == string.Empty)
        {
            iptBlackName.isSelected = true;
        }
        else if (iptBlackName.value.Equals(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name))
        {
            GameMessage.ShowMessage("AddFriendError");
        }
        else if (PluginSingleton<FriendMgr>.Instance.InBlack(lblInput.text))
        {
            GameMessage.ShowMessage("AddBlackAlready");
        }
        else
        {
            // The limit comes from the FriendMaxFriendListNum setting with a default of 0. If that
            // setting is absent, the count is always at least 0 and every add shows the notice.
            // With a limit of 50 and 50 entries, the notice reports 50 and nothing is sent.
            int maxCount = RefGeneral.GetIntValue("FriendMaxFriendListNum", 0);
            if (PluginSingleton<FriendMgr>.Instance.blackList.Count >= maxCount)
            {
                GameMessage.ShowSystemNotice(
                    string.Format(GameMessage.GetLang("OverMaxBlackListNum"), maxCount),
                    MessageWindowType.OK);
            }
            else
            {
                // Sends the text of the input's label, lblInput.text, rather than
                // iptBlackName.value.
                PluginSingleton<FriendMgr>.Instance.Send_AddToBlacklist(lblInput.text);
            }
        }
    }

    public void Hide()
    {
        parent.SetActive(false);
    }
}
