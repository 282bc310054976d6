/*
 * Runs the friend list panel, built on itemListview and FriendMgr.kakaoInviteInfo. OnInitUI binds
 * the controls, wires the receive-all and one-key-send buttons and registers WinMsg handlers.
 * Refresh rebuilds the list from kakaoGamePlayerList and updates the counters and the send button.
 * Sending first asks for confirmation, then RefreshSendToFriend collects eligible ids up to the
 * daily cap and passes them to FriendMgr. Gift messages play a tween on the energy label and
 * recheck the receive-all button, and single-friend updates are matched into the existing rows by
 * id.
 */
using System.Collections.Generic;
using UnityEngine;
using core;

public class KaKaoFriendListProxy : SubWindow
{
    public KaKaoFriendListViewer itemListview = new KaKaoFriendListViewer();

    private GameObject friendInfoTemp;

    private UILabelEx lblNoFriendTip;

    private UILabelEx lblFriendsNum;

    private UILabelEx lblInviteFriendCount;

    private UIButton btnEdit;

    private UILabelEx lblGivePhysicalNum;

    private UILabelEx lblRefreshTime;

    private UISprite sptGivePhysicalNum;

    private bool inEdit = false;

    private UILabel kakaoAddEnergeLabel;

    /// <summary>
    /// Width of the template's Spt_Bg, read before the template is hidden.
    /// </summary>
    public int sptBgWidth = 0;

    private UIButton getAllGiftButton;

    private UIButton oneKeySendButton;

    #region 初始化

    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);

        itemListview.Init(
			_parent.GetChildControl<UIPanel>("UIElsSv_FriendsList/Panel"));

        getAllGiftButton = _parent.GetChildControl<UIButton>("Btn_ReceiveAll");

        oneKeySendButton = _parent.GetChildControl<UIButton>("Btn_OneKeySend");

        friendInfoTemp = _parent.GetChildControl<Transform>("UIElsSv_FriendsList/Panel/FriendInfoTemp").gameObject;
        sptBgWidth = friendInfoTemp.GetChildControl<UISprite>("Spt_Bg").width;

        // The template stays in the scroll panel but is inactive, so it never shows as a list row.
        friendInfoTemp.gameObject.SetActive(false);

        lblNoFriendTip = _parent.GetChildControl<UILabelEx>("Lbl_NoFriendTip");
        lblNoFriendTip.text = GameMessage.GetLang("kakaoNoFriendTip");

        lblFriendsNum = _parent.GetChildControl<UILabelEx>("Lbl_FriendsNum");
        lblFriendsNum.gameObject.SetActive(false);

        btnEdit = _parent.GetChildControl<UIButton>("Btn_Edit");

        lblGivePhysicalNum = _parent.GetChildControl<UILabelEx>("Spt_Enargy/Lbl_Num");

        lblInviteFriendCount = _parent.GetChildControl<UILabelEx>("Lbl_FriendGift");

        lblRefreshTime = _parent.GetChildControl<UILabelEx>("Lbl_FreashTip");

        sptGivePhysicalNum = _parent.GetChildControl<UISprite>("Spt_Enargy/Spt_bg");
		
		// This scroll view is the one whose scrollbars Refresh recalculates after rebuilding the
		// list.
		rewardScroll = _parent.GetChildControl<UIScrollView>("UIElsSv_FriendsList/Panel");
		rewardPanel = parent.GetChildControl<UIPanel>("UIElsSv_FriendsList/Panel");

        EventDelegate.Set(btnEdit.onClick, OnEdit);

        // 暂时下掉编辑按钮
        btnEdit.gameObject.SetActive(false);
		
		// Receive-all goes straight to FriendMgr without confirmation, unlike one-key send below.
		EventDelegate.Set(getAllGiftButton.onClick,()=>{
			PluginSingleton<FriendMgr>.Instance.Send_KakaoReceiveAllActivity();    
		});

        EventDelegate.Set(oneKeySendButton.onClick, RefreshSendToFriendConfirm);
        // When krShowOneKeySendAndRecv is true, both bulk buttons are hidden; their click bindings
        // stay in place.
        if (PluginSingleton<VersionMgr>.Instance.krShowOneKeySendAndRecv)
        {
            getAllGiftButton.gameObject.SetActive(false);
            oneKeySendButton.gameObject.SetActive(false);
        }

        kakaoAddEnergeLabel = _parent.GetChildControl<UILabel>("Spt_Enargy/Lbl_AddEffect");
        NGUITools.SetActive(kakaoAddEnergeLabel.gameObject, false);
        // Each handler takes params object[] as WinMsg delivers its arguments; only
        // OnUpdateFriendInfo and OnReceiveAllFriendGift read them.
        WinMsg.RegisterMsg(WinMsgType.UpdateKaKaoFriendInfo, OnUpdateFriendInfo);
        WinMsg.RegisterMsg(WinMsgType.UpdataKaKaoOneKeySendButton, OnRefreshOneKeySend);
        WinMsg.RegisterMsg(WinMsgType.UpdataKakaoOnReceiveAllFriendGift, OnReceiveAllFriendGift);
        WinMsg.RegisterMsg(WinMsgType.UpdataKakaoOnReceiveFriendGift, OnReceiveFriendGift);
        WinMsg.RegisterMsg(WinMsgType.UpdataKakaoOnRefreshGivePhysicalNum, RefreshGivePhysicalNum);
        WinMsg.RegisterMsg(WinMsgType.UpdataKakaoOnFriendListRefresh, OnRefresh);
    }
    #endregion 初始化

    #region 刷新
    public override void Refresh()
    {
        // Resets edit mode, so later row updates through OnUpdateFriendInfo draw rows in normal
        // mode.
        inEdit = false;
        // 刷新好友列表
        itemListview.RefreshListView(PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerList);

        int num = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerList.Count;
        // With krNofriendTip set, the tip text is blanked and its visibility is left as it is;
        // otherwise the tip shows only when the list is empty.
        if (PluginSingleton<VersionMgr>.Instance.krNofriendTip)
        {
            lblNoFriendTip.text = string.Empty;
        }
        else
        {
            lblNoFriendTip.SetActive(num == 0);
        }
        RefreshGivePhysicalNum();
        OnRefreshOneKeySend();

        // Scrollbars are recalculated after the row count may have changed.
        rewardScroll.UpdateScrollbars(true);
    }
    public void OnRefresh(params object[] _objs)
    {
        Refresh();
    }
    public void RefreshReceiveAll()
    {
        // Enabled if at least one listed friend has recvEnable; an empty list leaves it disabled.
        getAllGiftButton.isEnabled = false;
        foreach (var item in PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerList)
        {
            if (item.recvEnable)
            {
                getAllGiftButton.isEnabled = true;
            }
        }
    }
	
	public void OnRefreshOneKeySend(params object[] _objs)
	{
	    // Same rule as RefreshReceiveAll but using sendEnable, so the button stays disabled when
	    // no friend can be sent to.
	    oneKeySendButton.isEnabled = false;
        foreach (var item in PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerList)
	    {
	        if (item.sendEnable)
	        {
	            oneKeySendButton.isEnabled = true;
	        }
	    }

    }
	
	public void OnReceiveFriendGift(params object[] _objs)
	{
		NGUITools.SetActive(kakaoAddEnergeLabel.gameObject, true);
		// A single receive shows the fixed amount read from RefGeneral under
		// KaKaoFriendAddPhysicalNum.
		kakaoAddEnergeLabel.text = string.Format("{0}",RefGeneral.GetIntValue("KaKaoFriendAddPhysicalNum", 0));
		// Every tween on the label is rewound before playing, so repeated gifts restart the
		// animation from its beginning.
		UITweener[] tween = kakaoAddEnergeLabel.GetComponents<UITweener>();
		foreach (var item in tween)
		{
			item.ResetToBeginning();
			item.PlayForward();
		}
		
		RefreshReceiveAll();
	}

	public void OnReceiveAllFriendGift(params object[] _objs)
	{
		// The first message argument must be the received amount as a boxed int; if it is missing
		// or of another type, this line throws.
		int num = (int)_objs[0];
		NGUITools.SetActive(kakaoAddEnergeLabel.gameObject, true);
		kakaoAddEnergeLabel.text = string.Format("{0}",num);
		UITweener[] tween = kakaoAddEnergeLabel.GetComponents<UITweener>();
		foreach (var item in tween)
		{
			item.ResetToBeginning();
			item.PlayForward();
		}
		
		RefreshReceiveAll();
	}
	
	
	private void RefreshSendToFriendConfirm()
	{
	    // The cancel action is an empty lambda, so declining does nothing.
	    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoSendToFriendConfirm")
	        , RefreshSendToFriend, ()=>{}, false);
	}

    public void RefreshSendToFriend()
	{
		// At 50 or more sends today, a message chosen by openVipView is shown and nothing is sent.
		if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoTotalSend >= 50)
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
		List<string> kakaoIDList = new List<string>();
		foreach (var item in PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerList)
		{
			// Friends are taken in list order while the batch is smaller than the remaining
			// allowance; with 47 already sent and five eligible friends, only the first three are
			// added.
			if (item.sendEnable && kakaoIDList.Count < (50 - PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoTotalSend))
			{
				kakaoIDList.Add(item.kakaoID);
			    string kakaoUserId = string.Empty;
			    string kakaoUserName = string.Empty;
			    // User id and name stay empty when the friend has no entry in
			    // kakaoGamePlayerInfoList.
			    if (PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList.ContainsKey(item.kakaoID))
			    {
			        kakaoUserId = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[item.kakaoID].kakaoUserID;
			        kakaoUserName = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.kakaoGamePlayerInfoList[item.kakaoID].kakaoName;
			    }

                // Each chosen friend also triggers a getSDKConfig call built from its ids and name
                // before the batch is sent.
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_8_" + item.kakaoID + " @kakao@" + kakaoUserName + "@kakao@@kakao@@kakao@@kakao@" + kakaoUserId);
			    Debug.Log("----------26_8_" + item.kakaoID + " @kakao@@kakao@@kakao@@kakao@@kakao@" + kakaoUserId);
			}
		}
		// Sent even when no friend qualified, in which case the list is empty.
		PluginSingleton<FriendMgr>.Instance.Send_KaKaoGiveFriendshipTo(kakaoIDList);
	}
    public void RefreshGivePhysicalNum(params object[] _objs)
    {
        
        int curInvite = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoActivity;
        // The counter shows today's received activity against the KaKaoDailyReceiveActivityLimit
        // value from RefGeneral.
        int maxInvite = RefGeneral.GetIntValue("KaKaoDailyReceiveActivityLimit", 0);
        lblGivePhysicalNum.text = curInvite + "/" + maxInvite;
        lblInviteFriendCount.text = GameMessage.GetLang("kakaoSendActivityCount", PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoTotalSend);
    }

    public void OnUpdateFriendInfo(params object[] _objs)
    {
        // The first argument must be a FriendInfo.data. Rows are matched by their kakaoUserID
        // against its kakaoID, and only the first match is updated.
        core.FriendInfo.data data = (core.FriendInfo.data)_objs[0];
        bool found = false;
        for (int i = 0; i < itemListview.wrapCardList.Count; i++)
        {
            if (itemListview.wrapCardList[i].kakaoUserID == data.kakaoID)
            {
                itemListview.wrapCardList[i].SetData(data, inEdit);
                found = true;
                break;
            }
        }
        if (!found)
        {
            Debug.LogError("无效的好友名：" + data.name);
        }
    }

    #region 编辑
    private void OnEdit()
    {
        // Toggles edit mode and applies it to every existing row.
        inEdit = !inEdit;
        foreach (var item in itemListview.wrapCardList)
        {
            item.ShowDel(inEdit);
        }
    }
    #endregion 编辑


    #region 赠送体力Tip
    private void ShowGivePhysicalTip()
    {
        string[] strs = new string[2];
        int curHave = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity;
        int curMax = PluginSingleton<PlayerInforMgr>.Instance.GetMaxActivity();
        // GetLabelColor tints the current value red when it equals the maximum; {0} and {1} fill
        // in the two values after the tag.
        strs[0] = string.Format(GameMessage.GetLang("Current") + GetLabelColor(curHave, curMax) + "{0}[-]/{1}", curHave, curMax);
        int curInvite = PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.todayKaKaoActivity;
        int maxInvite = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyReceiveActivityLimit;
        strs[1] = string.Format(GameMessage.GetLang("Today") + GetLabelColor(curInvite, maxInvite) + "{0}[-]/{1}", curInvite, maxInvite);
        Singleton<FontToolTips>.Instance.ShowTips(sptGivePhysicalNum.gameObject, UIWidget.Pivot.Bottom, strs);
    }
    private void CloseGivePhysicalTip()
    {
        Singleton<FontToolTips>.Instance.ShowTips(null, UIWidget.Pivot.Bottom, new string[] { });
    }
    public string GetLabelColor(int cur, int max)
    {
        // Only exact equality turns red: with max 100, cur 100 gets the red tag but 101 gets none.
        if (cur == max)
        {
            // 红
            return "[FF0000]";
        }
        else
        {
            return string.Empty;
        }
    }
    #endregion 赠送体力Tip
    #endregion 刷新

    #region 窗口属性
    public void Hide()
    {
        // Hides the whole panel root.
        parent.SetActive(false);
    }
    #endregion 窗口属性
}
