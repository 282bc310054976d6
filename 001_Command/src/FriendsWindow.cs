/*
 * Runs the friends screen as a set of tabs, each backed by a proxy object that owns one content
 * panel. OnInitUIControlLogic finds the controls and wires each tab click to the UITabTyee setter.
 * The setter calls RefreshWnd, which hides every panel and shows the one for the current tab. When
 * VersionMgr.krKaKao is set, the toggle fields are rebound to copies under Spt_Kakao, and two more
 * tabs with their proxies are added. OnPreOpen registers the network and WinMsg handlers and
 * OnPreClose removes the same set; each handler passes its packet data to the matching proxy or
 * refreshes the request and gift indicators.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;

/// <summary>
/// 好友界面
/// </summary>
public class FriendsWindow : BaseWindowWrapper<FriendsWindow>
{
    #region UI对象
    /// <summary>
    /// The Kakao tab toggles are looked up only when krKaKao is set and stay null otherwise.
    /// </summary>
    UIToggle tgeKakaoFriendList;
    UIToggle tgeKakaoFriendRequest;
    /// <summary>
    /// On krKaKao builds these four toggles are bound first to the Content_Friends paths and then
    /// to the Spt_Kakao copies, so SetViewTge always drives the visible set.
    /// </summary>
    UIToggle tgeFriendsList;
    UIToggle tgeFriendsRequest;
    UIToggle tgeAddFriends;
    UIToggle tgeBlackList;
    UIButton btnInviteCode;
    /// <summary>
    /// Used only as an indicator that shows or hides with the pending request count; RefreshReqNum
    /// clears its text.
    /// </summary>
    UILabelEx lblReqNum;
    /// <summary>
    /// Red-dot sprite on the friends-list tab, enabled by RefreshFriendGive; it is rebound to the
    /// Spt_Kakao copy on krKaKao builds.
    /// </summary>
    UISprite sptFlag;

    //增加体力label
    UIButton getAllGiftButton;
    UIButton oneKeySendButton;
    /// <summary>
    /// Hidden at init, then shown and tweened each time a gift receive succeeds.
    /// </summary>
    UILabel addEnergeLabel;

    /// <summary>
    /// Each proxy is given its content panel and this window in OnInitUIControlLogic, and its
    /// rewardPanel is added to subUIPanels.
    /// </summary>
    FriendListProxy friendListProxy = new FriendListProxy();
    FriendReqListProxy friendReqListProxy = new FriendReqListProxy();
    AddFriendListProxy addFriendListRroxy = new AddFriendListProxy();
    BlackListProxy blackListProxy = new BlackListProxy();

    /// <summary>
    /// The Kakao proxies are always constructed but only initialized when krKaKao is set, which is
    /// why HideAll touches them only in that case.
    /// </summary>
    public KaKaoFriendListProxy kaKaoFriendListProxy = new KaKaoFriendListProxy();
    public KaKaoFriendInviteListProxy kaKaofriendInviteListProxy = new KaKaoFriendInviteListProxy();
    #endregion

    /// <summary>
    /// None matches no case in RefreshWnd, so selecting it leaves every panel hidden.
    /// </summary>
    public enum TabType
    {
        None,
        Friend,
        FriendReq,
        AddFriend,
        Black,
        kakaofriendReq,
        kakaofriend,
    }
    #region 接口

    /// <summary>
    /// Backing field that OpenWindow writes directly, with no refresh, before the window opens;
    /// OnOpen then applies it.
    /// </summary>
    TabType uiTabType;
    /// <summary>
    /// The property has only a setter, and it refreshes only when the value changes, so clicking
    /// the tab that is already shown does nothing. For example, going from Friend to Black triggers
    /// RefreshWnd, but going from Black to Black does not.
    /// </summary>
    public TabType UITabTyee
    {
        set
        {
            if (uiTabType != value)
            {
                uiTabType = value;
                RefreshWnd();
            }
        }
    }

    #endregion

    #region 接口实现

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers are registered before the window opens, so packets that arrive during opening
        // are handled; ClearMsg in OnPreClose is the matching teardown.
        InitMsg();
        PlayerResourceBarWindow.instance.SwitchWindow(ToggleWindow.MallMain);
     }

    protected override void OnOpen()
    {
        base.OnOpen();

        // The isDownLoad flag lives on the FriendMgr singleton and is set before the requests go
        // out, so reopening the window does not request the SDK config again.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao && false == PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.isDownLoad)
        {
            PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.isDownLoad = true;
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_3");    // 로컬친구 초대 메세지
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_12");   // 초대 캐릭터 배너
            // The timer coroutine runs on CoDelegator rather than on this window, so its lifetime
            // does not depend on the window.
            CoDelegator.Instance.StartCoroutine(PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo.SDKDownLoadTimer());
        }

        // Runs the toggle sync before RefreshWnd because opening does not go through the UITabTyee
        // setter, so nothing else would show the chosen panel.
        SetViewTge(uiTabType);
        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnPreClose()
    {
        // Handlers are removed before the base close logic runs, so no packet reaches panels that
        // are being closed.
        ClearMsg();
        base.OnPreClose();
    }

    /// <summary>
    /// Every registration here needs a matching UnregisterHandler in ClearMsg with the same packet
    /// code and method; if one is added here without its pair, the handler stays registered after
    /// the window closes.
    /// </summary>
    public void InitMsg()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_FriendList, OnFriendList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_FriendRequestList, OnFriendRequestList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_RequestAddFriend, OnRequestAddFriend, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_RefreshRecommendedFriends, OnRefreshRecommendedFriends, false);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddFriendInfo, OnAddFriendInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelFriendInfo, OnDelFriendInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_UpdateFriendInfo, OnUpdateFriendInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddBlackFriendInfo, OnAddBlackFriendInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelBlackFriendInfo, OnDelBlackFriendInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddFriendRequstInfo, OnAddFriendRequstInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelFriendRequestInfo, OnDelFriendRequestInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_UpdateFriendSendGiftInfo, OnS_UpdateFriendSendGiftInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_ReceiveFriendGift, OnReceiveFriendGift, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_ReceiveAllFriendGift, OnReceiveAllFriendGift, false);

        // Local window messages are handled alongside the server packets, and each one is removed
        // again in ClearMsg.
        WinMsg.RegisterMsg(WinMsgType.UpdateFriendGive, OnUpdateFriendGive);
        WinMsg.RegisterMsg(WinMsgType.UpdateSendToFriend, OnUpdateSendToFriend);

        // Adds OnReturn to the shared return-click delegate list, and ClearMsg removes it, so the
        // handler is attached only while the window is open.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    /// <summary>
    /// Mirrors InitMsg one for one, with the same network type, packet codes and delegates.
    /// </summary>
    public void ClearMsg()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_FriendList, OnFriendList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_FriendRequestList, OnFriendRequestList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_RequestAddFriend, OnRequestAddFriend);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_RefreshRecommendedFriends, OnRefreshRecommendedFriends);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddFriendInfo, OnAddFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelFriendInfo, OnDelFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_UpdateFriendInfo, OnUpdateFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddBlackFriendInfo, OnAddBlackFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelBlackFriendInfo, OnDelBlackFriendInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_AddFriendRequstInfo, OnAddFriendRequstInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_DelFriendRequestInfo, OnDelFriendRequestInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_S_UpdateFriendSendGiftInfo, OnS_UpdateFriendSendGiftInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_ReceiveFriendGift, OnReceiveFriendGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetClient.NetType.GSClient,
                                (int)PacketCode.MSG_ReceiveAllFriendGift, OnReceiveAllFriendGift);

        WinMsg.UnregisterMsg(WinMsgType.UpdateFriendGive, OnUpdateFriendGive);
        WinMsg.UnregisterMsg(WinMsgType.UpdateSendToFriend, OnUpdateSendToFriend);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnInitUIControlLogic()
    {
        // Default bindings under Content_Friends; on krKaKao builds the block further down
        // overwrites them.
        tgeAddFriends = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Tge_AddFriends");
        tgeBlackList = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Tge_BlackList");
        tgeFriendsList = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Tge_FriendsList");
        tgeFriendsRequest = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Tge_FriendsRequest");

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            //버튼은 쓰지 않는다
        }
        else
        {
            // On builds without krKaKao, the four toggle objects are also looked up as UIButtons,
            // and each click assigns a tab through UITabTyee, which refreshes only if the tab
            // changes.
            UIButton[] tges = new UIButton[4];
            tges[0] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_FriendsList"); EventDelegate.Add(tges[0].onClick, () => { UITabTyee = TabType.Friend; });
            tges[1] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_FriendsRequest"); EventDelegate.Add(tges[1].onClick, () => { UITabTyee = TabType.FriendReq; });
            tges[2] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_AddFriends"); EventDelegate.Add(tges[2].onClick, () => { UITabTyee = TabType.AddFriend; });
            tges[3] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_BlackList"); EventDelegate.Add(tges[3].onClick, () => { UITabTyee = TabType.Black; });
        }

        btnInviteCode = uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_InviteCode");
        lblReqNum = uiPrefab.GetChildControl<UILabelEx>("Content_Friends/Tge_FriendsRequest/Lbl_RequestNum");
        // Bound on every build and then rebound on krKaKao builds, so RefreshFriendGive always has
        // a sprite to set.
        sptFlag = uiPrefab.GetChildControl<UISprite>("Content_Friends/Tge_FriendsList/Spt_Flag");

        //3.0增加体力图标
        addEnergeLabel = uiPrefab.GetChildControl<UILabel>("Content_Friends/Content_FriendsList/Spt_Enargy/Lbl_AddEffect");
        // Starts hidden; only the gift-receive handlers show it.
        NGUITools.SetActive(addEnergeLabel.gameObject, false);

        getAllGiftButton = uiPrefab.GetChildControl<UIButton>("Content_Friends/Content_FriendsList/Btn_ReceiveAll");
        oneKeySendButton = uiPrefab.GetChildControl<UIButton>("Content_Friends/Content_FriendsList/Btn_OneKeySend");

        //카카오친구 선물하기 관련 UI
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            uiPrefab.GetChildControl<Transform>("Content_Friends/Spt_Kakao").gameObject.SetActive(true);
            tgeKakaoFriendList = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_KakaoFriends");
            // Uses the Spt_Kakao/Tge_FriendsList path, replacing the Content_Friends sprite bound
            // above.
            sptFlag = uiPrefab.GetChildControl<UISprite>("Content_Friends/Spt_Kakao/Tge_FriendsList/Spt_Flag");
            tgeKakaoFriendRequest = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_KakaoFriendsRequest");
            tgeAddFriends = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_AddFriends");
            tgeBlackList = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_BlackList");
            tgeFriendsList = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_FriendsList");
            tgeFriendsRequest = uiPrefab.GetChildControl<UIToggle>("Content_Friends/Spt_Kakao/Tge_FriendsRequest");
            lblReqNum = uiPrefab.GetChildControl<UILabelEx>("Content_Friends/Spt_Kakao/Tge_FriendsRequest/Lbl_RequestNum");

            //카카오 선물하기의 다른 기능 구현에 따른 기존 친구 요청/리스트와 섞이는 문제 임시 해결
            UIButton[] tges = new UIButton[6];
            // The original four toggles are hidden so that only the Spt_Kakao set, which has two
            // extra Kakao tabs, is visible and clickable.
            uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_FriendsList").gameObject.SetActive(false);
            uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_FriendsRequest").gameObject.SetActive(false);
            uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_AddFriends").gameObject.SetActive(false);
            uiPrefab.GetChildControl<UIButton>("Content_Friends/Tge_BlackList").gameObject.SetActive(false);
            // Six click handlers, one for each tab under Spt_Kakao, including kakaofriend and
            // kakaofriendReq.
            tges[0] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_KakaoFriends"); EventDelegate.Add(tges[0].onClick, () => { UITabTyee = TabType.kakaofriend; });
            tges[1] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_KakaoFriendsRequest"); EventDelegate.Add(tges[1].onClick, () => { UITabTyee = TabType.kakaofriendReq; });
            tges[2] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_FriendsList"); EventDelegate.Add(tges[2].onClick, () => { UITabTyee = TabType.Friend; });
            tges[3] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_FriendsRequest"); EventDelegate.Add(tges[3].onClick, () => { UITabTyee = TabType.FriendReq; });
            tges[4] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_AddFriends"); EventDelegate.Add(tges[4].onClick, () => { UITabTyee = TabType.AddFriend; });
            tges[5] = uiPrefab.GetChildControl<UIButton>("Content_Friends/Spt_Kakao/Tge_BlackList"); EventDelegate.Add(tges[5].onClick, () => { UITabTyee = TabType.Black; });

            // Kakao proxies are initialized here and their reward panels registered, the same way
            // as the four common proxies below.
            kaKaoFriendListProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_KakaoFriends").gameObject, this);
            kaKaofriendInviteListProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_KakaoFriendsRequest").gameObject, this);
            subUIPanels.Add(kaKaoFriendListProxy.rewardPanel);
            subUIPanels.Add(kaKaofriendInviteListProxy.rewardPanel);
        }

        //Set Events
        EventDelegate.Set(btnInviteCode.onClick, OnInviteCodeClick);
        EventDelegate.Set(getAllGiftButton.onClick, delegate 
        {
            // Sends the receive-all request; its result comes back in OnReceiveAllFriendGift.
            PluginSingleton<FriendMgr>.Instance.Sned_ReceiveAllActivity(); 
        });
        EventDelegate.Set(oneKeySendButton.onClick, delegate
        {
            // Passes the one-key send action to the friends-list proxy.
            friendListProxy.RefreshSendToFriend();
        });

        // The four common proxies are initialized on every build, Kakao or not.
        friendListProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_FriendsList").gameObject, this);
        friendReqListProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_FriendsRequest").gameObject, this);
        addFriendListRroxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_AddFriends").gameObject, this);
        blackListProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Content_Friends/Content_BlackList").gameObject, this);

        subUIPanels.Add(friendListProxy.rewardPanel);
        subUIPanels.Add(friendReqListProxy.rewardPanel);
        subUIPanels.Add(addFriendListRroxy.rewardPanel);
        subUIPanels.Add(blackListProxy.rewardPanel);


    }
    #endregion

    #region 模块功能函数
    public void OpenWindow(TabType _type)
    {
        // Writes the field rather than the property so RefreshWnd does not run before the window
        // is open; OnOpen applies the tab.
        uiTabType = _type;
        WindowManager.Instance.OpenAndRecordAllOpen<FriendsWindow>(instance, PlayerResourceBarWindow.instance);
    }

    /// <summary>
    /// Rebuilds the view for uiTabType. Every panel is hidden first, so at most one panel is
    /// visible afterwards.
    /// </summary>
    void RefreshWnd()
    {
        HideAll();

        // A value with no case here, such as None, leaves every panel hidden.
        switch (uiTabType)
        {
            case TabType.kakaofriend:
                {
                    kaKaoFriendListProxy.Show(true);
                }
                break;
            case TabType.kakaofriendReq:
                {
                    kaKaofriendInviteListProxy.Show(true);
                }
                break;
            case TabType.Friend:
                {
                    friendListProxy.Show(true);
                }
                break;
            case TabType.FriendReq:
                {
                    friendReqListProxy.Show(true);
                }
                break;
            case TabType.AddFriend:
                {
                    addFriendListRroxy.Show(true);
                }
                break;
            case TabType.Black:
                {
                    blackListProxy.Show(true);
                }
                break;
        }

        // The gift flag and request indicator are refreshed on every tab change, not only when
        // their data changes.
        RefreshFriendGive();
        RefreshReqNum();
    }
    /// <summary>
    /// 隐藏所有ui
    /// </summary>
    void HideAll()
    {
        // The Kakao proxies are hidden only when krKaKao is set, matching the only case in which
        // they are initialized.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            kaKaoFriendListProxy.Hide();
            kaKaofriendInviteListProxy.Hide();
        }
        friendListProxy.Hide();
        addFriendListRroxy.Hide();
        friendReqListProxy.Hide();
        blackListProxy.Hide();
    }

    /// <summary>
    /// Sets a toggle only for the four common tabs; None and the two Kakao tabs leave the toggles
    /// as they are.
    /// </summary>
    void SetViewTge(TabType _uiTabType)
    {
        switch (_uiTabType)
        {
            case TabType.Friend:
                tgeFriendsList.value = true;
                break;
            case TabType.FriendReq:
                tgeFriendsRequest.value = true;
                break;
            case TabType.AddFriend:
                tgeAddFriends.value = true;
                break;
            case TabType.Black:
                tgeBlackList.value = true;
                break;
        }
    }

    void OnInviteCodeClick()
    {
        // The invite-code button only shows the "notopen" message key.
        GameMessage.ShowMessage("notopen");
    }

    /// <summary>
    /// 更新红点
    /// </summary>
    void RefreshReqNum()
    {
        // The count comes from the shared FriendMgr list, not from any proxy.
        int reqNum = PluginSingleton<FriendMgr>.Instance.friendReqList.Count;
        // For example, 3 pending requests show the indicator and 0 hides it; the count itself is
        // never displayed.
        lblReqNum.gameObject.SetActive(0 != reqNum);
        lblReqNum.text = string.Empty;
    }

    #region net event
    void OnFriendList(CrystalNetClient.NetworkPacket _packet)
    {
        // A full friend-list packet refreshes both the friend and black-list panels.
        friendListProxy.Refresh();
        blackListProxy.Refresh();
    }

    void OnAddFriendInfo(CrystalNetClient.NetworkPacket _packet)
    {
        // Adding a friend only refreshes the request indicator here; the panel contents are left
        // as they are.
        RefreshReqNum();
    }

    void OnDelFriendInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_DelFriendInfo.data packet = _packet.GetPacketData<S_DelFriendInfo.data>();
        // Removal is keyed by the packet's cid.
        friendListProxy.DelFriendInfo(packet.cid);
    }

    void OnUpdateFriendInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_UpdateFriendInfo.data packet = _packet.GetPacketData<S_UpdateFriendInfo.data>();
        friendListProxy.UpdateFriendInfo(packet.info);
    }

    void OnAddBlackFriendInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_AddBlackFriendInfo.data packet = _packet.GetPacketData<S_AddBlackFriendInfo.data>();
        blackListProxy.AddBlack(packet.info);
    }

    void OnDelBlackFriendInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_DelBlackFriendInfo.data packet = _packet.GetPacketData<S_DelBlackFriendInfo.data>();
        blackListProxy.DelBlack(packet.cid);
    }

    void OnFriendRequestList(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshReqNum();
    }

    void OnRequestAddFriend(CrystalNetClient.NetworkPacket _packet)
    {
        S_RequestAddFriend.data packet = _packet.GetPacketData<S_RequestAddFriend.data>();
        // The recommended entry is removed by name, not by cid.
        addFriendListRroxy.DelRecommended(packet.name);
    }

    void OnAddFriendRequstInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_AddFriendRequstInfo.data packet = _packet.GetPacketData<S_AddFriendRequstInfo.data>();
        // The request indicator is refreshed before the proxy adds the entry.
        RefreshReqNum();
        friendReqListProxy.AddReqInfo(packet.info);
    }

    void OnDelFriendRequestInfo(CrystalNetClient.NetworkPacket _packet)
    {
        S_DelFriendRequestInfo.data packet = _packet.GetPacketData<S_DelFriendRequestInfo.data>();
        // As with adding, the indicator is refreshed before the proxy removes the request.
        RefreshReqNum();
        friendReqListProxy.DelReqInfo(packet.cid);
    }

    void OnRefreshRecommendedFriends(CrystalNetClient.NetworkPacket _packet)
    {
        // A recommendation refresh packet reloads only the add-friend panel.
        addFriendListRroxy.Refresh();
    }

    void OnS_UpdateFriendSendGiftInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // A gift-send update refreshes only the give count on the friends-list panel.
        friendListProxy.RefreshGivePhysicalNum();
    }

    /// <summary>
    /// 刷新选择送礼
    /// </summary>
    /// <param name="_obj"></param>
    void OnUpdateFriendGive(object[] _obj)
    {
        // Handles the UpdateFriendGive window message by recomputing the friends-tab red dot.
        RefreshFriendGive();
    }

    /// <summary>
    /// 刷新一键赠送
    /// </summary>
    /// <param name="_obj"></param>
    void OnUpdateSendToFriend(object[] _obj)
    {
        // Handles the UpdateSendToFriend window message by refreshing the one-key send state on
        // the friends-list panel.
        friendListProxy.RefreshOneKeySend();
    }

    /// <summary>
    /// 领取友情点
    /// </summary>
    /// <param name="_msg"></param>
    void OnReceiveFriendGift(CrystalNetClient.NetworkPacket _msg)
    {
        S_ReceiveFriendGift.data packet = _msg.GetPacketData<S_ReceiveFriendGift.data>();
        // A failed receive changes nothing: the label stays as it was and the panel is not
        // refreshed.
        if (packet.success)
        {
            NGUITools.SetActive(addEnergeLabel.gameObject, true);
            // A single receive shows the configured DailyFriendSendActivityAmount value, not an
            // amount from the packet.
            addEnergeLabel.text = string.Format("{0}", RefFactor.GetRefFactor("DailyFriendSendActivityAmount").Value);
            // Each tween is reset before it plays forward, so back-to-back receives replay the
            // animation from the start.
            UITweener[] tweens = addEnergeLabel.GetComponents<UITweener>();
            foreach (UITweener ut in tweens)
            {
                ut.ResetToBeginning();
                ut.PlayForward();
            }
            friendListProxy.RefreshReceiveAll();
        }
    }


    /// <summary>
    /// 领取所有友情点
    /// </summary>
    /// <param name="_msg"></param>
    void OnReceiveAllFriendGift(CrystalNetClient.NetworkPacket _msg)
    {
        S_ReceiveAllFriendGift.data packet = _msg.GetPacketData<S_ReceiveAllFriendGift.data>();
        if (packet.success)
        {
            NGUITools.SetActive(addEnergeLabel.gameObject, true);
            // Unlike a single receive, the receive-all total comes from the packet's
            // receiveActivity field.
            addEnergeLabel.text = string.Format("{0}", packet.receiveActivity);
            UITweener[] tweens = addEnergeLabel.GetComponents<UITweener>();
            foreach (UITweener ut in tweens)
            {
                ut.ResetToBeginning();
                ut.PlayForward();
            }
            // Both receive paths end by refreshing the friends-list panel through
            // RefreshReceiveAll.
            friendListProxy.RefreshReceiveAll();
        }
    }
    #endregion

    /// <summary>
    /// 是否显示选择送礼红点
    /// </summary>
    void RefreshFriendGive()
    {
        // The red dot is enabled exactly when FriendMgr.HasCanSend returns true, and is disabled
        // rather than deactivated otherwise.
        sptFlag.enabled = PluginSingleton<FriendMgr>.Instance.HasCanSend();
    }

    #endregion
}
