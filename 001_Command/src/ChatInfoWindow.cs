/*
 * Shows a card for another player's ArenaInfo. Open stores the data and opens the window only when
 * it is not the local player, OnOpen draws it through RefreshWnd, and each function button acts on
 * that stored playerData. The return hook added in OnPreOpen is removed in OnPreClose. Chat
 * switches or opens the chat window into a private conversation and closes this card, while the
 * friend and blacklist buttons ask for confirmation and send requests through FriendMgr.
 */
using UnityEngine;

public class ChatInfoWindow : BaseWindowWrapper<ChatInfoWindow>
{
    private UILabelEx guildName;
    private UIButtonEx chatBtn;
    private UIButtonEx addFriendBtn;
    private UIButtonEx blackListBtn;
    private UIButtonEx infoBtn;
    private VIPGroup vipGroup = new VIPGroup();
    private UIPlayerGroup playerGroup = new UIPlayerGroup();
    /// <summary>
    /// Set by Open before DoOpen and read by RefreshWnd and every button handler, so it must be set
    /// before the window is shown.
    /// </summary>
    private ArenaInfo playerData;

    #region system function

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        guildName = uiPrefab.GetChildControl<UILabelEx>("Group_Info/Lbl_Guild");
        vipGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Group_Info/Spt_Vip").gameObject);
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Group_Info/Prefab_PlayerGroup").gameObject);

        chatBtn = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Group_Funcs/Btn_Chat");
        EventDelegate.Set(chatBtn.onClick, OnClickChat);

        infoBtn = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Group_Funcs/Btn_Info");
        EventDelegate.Set(infoBtn.onClick, OnViewInteractiveObj);

        addFriendBtn = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Group_Funcs/Btn_AddFriend");
        EventDelegate.Set(addFriendBtn.onClick, OnClickAddFiriend);

        blackListBtn = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Group_Funcs/Btn_BlackList");
        EventDelegate.Set(blackListBtn.onClick, OnClickBlackList);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Lets the return action close this card; the matching Remove in OnPreClose uses the same
        // callback target.
        EventDelegate.Add(Launch.OnClickReturn, new EventDelegate.Callback(this.DoClose));
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        EventDelegate.Remove(Launch.OnClickReturn, new EventDelegate.Callback(this.DoClose));
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion
    
    public void Open(ArenaInfo _playerData)
    {
        // playerData is replaced even for the local player, though the window then stays closed.
        playerData = _playerData;

        // 处理是自己的情况, 不再打开窗口
        if (_playerData.IsSelf())
        {
            return;
        }

        DoOpen();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshWnd()
    {
        guildName.text = playerData.guildName;
        vipGroup.SetVipGroup(playerData.vipLevel);
        vipGroup.Show(true);
        playerGroup.SetGroupValue(playerData);
        // Removes any click handlers from the player group's button after SetGroupValue.
        playerGroup.groupButton.onClick.Clear();

        // 战斗中不允许查看
        infoBtn.isEnabled = !Singleton<CombatMgr>.Instance.isEnterLevel;
    }

    private void OnChatNotify(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWnd();
    }

    /// <summary>
    /// 请求聊天
    /// </summary>
    private void OnClickChat()
    {
        // If chat is already open the switch happens at once; otherwise it is queued on the chat
        // window's open callback before opening. This card closes in both cases.
        if (BaseWindowWrapper<ChatWindow>.instance.hasOpen)
        {
            BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(playerData.name);
        }
        else
        {
            // 第一次打开需要在OpenCallBack中注册，Open中无法接受消息
            EventDelegate.Add(BaseWindowWrapper<ChatWindow>.instance.OnOpenCallBack, () =>
            {
                BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(playerData.name);
            }, true);

            DefaultOpen.OpenChatWindow();
        }

        DoClose();
    }

    /// <summary>
    /// 查看对方布阵
    /// </summary>
    private void OnViewInteractiveObj()
    {
        BaseWindowWrapper<CheckOtherTeamWindow>.instance.OpenWnd(playerData);
    }

    /// <summary>
    /// 添加好友提示框
    /// </summary>
    private void OnClickAddFiriend()
    {
        // The friend check uses cid, while the request is sent by name.
        if (PluginSingleton<FriendMgr>.Instance.IsFriend(playerData.cid))
        {
            GameMessage.ShowSystemNoticeEx("AlreadyIsYourFriend", MessageWindowType.NormalTop);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SendAddFriend"), 
                GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), () =>
                {
                    //取消
                }, () =>
                {
                    //确认
                    PluginSingleton<FriendMgr>.Instance.Send_RequestAddFriend(playerData.name);
                });
        }
    }

    /// <summary>
    /// 添加黑名单提示
    /// </summary>
    private void OnClickBlackList()
    {
        // The blacklist check and the add request both use the player's name.
        if (PluginSingleton<FriendMgr>.Instance.InBlack(playerData.name))
        {
            GameMessage.ShowSystemNoticeEx("AlreadyInBlackList", MessageWindowType.NormalTop);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SendAddBlackList"),
                GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), () =>
                {
                    //取消
                }, () =>
                {
                    //确认
                    int maxBlackListNum = RefGeneral.GetIntValue("FriendMaxFriendListNum", 0);
                    // The cap is read when the player confirms; for example with a cap of 50 and
                    // 50 entries, the notice shows and no request is sent.
                    if (PluginSingleton<FriendMgr>.Instance.blackList.Count >= maxBlackListNum)
                    {
                        GameMessage.ShowSystemNotice(string.Format(GameMessage.GetLang("OverMaxBlackListNum"), maxBlackListNum),
                            MessageWindowType.PopMessage);
                        return;
                    }

                    PluginSingleton<FriendMgr>.Instance.Send_AddToBlacklist(playerData.name);
                });
        }
    }
}
