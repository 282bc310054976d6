/*
 * Window showing another ladder arena player. OpenDetail stores the player in
 * LadderArenaMgr.otherPlayerInfo, fills the player panel, requests that player's teams and opens
 * the window. The team reply, message 11/193, fills three team views from
 * LadderArenaMgr.otherTeamList. The detail, blacklist, friend and chat buttons all act on the
 * stored player, and they are shown only when the player is on the login's selected server.
 */
using UnityEngine;

public class TeamArenaDetailsWindow : BaseWindowWrapper<TeamArenaDetailsWindow>
{
    private UIButton btnDetail;
    private UIButton btnBlack;
    private UIButton btnFriend;
    private UIButton btnChat;

    private PlayerDetailGroup playerGroup = new PlayerDetailGroup();
    /// <summary>
    /// Declared as UITeamViewGroup, but every slot is filled with a LadderTeamGroup at setup.
    /// </summary>
    private UITeamViewGroup[] teamList = new UITeamViewGroup[3];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnDetail = uiPrefab.GetChildControl<UIButton>("Btn_Details");
        EventDelegate.Add(btnDetail.onClick, ViewPlayerDetail);
        btnBlack = uiPrefab.GetChildControl<UIButton>("Btn_Blacklist");
        EventDelegate.Add(btnBlack.onClick, AddToBlack);
        btnFriend = uiPrefab.GetChildControl<UIButton>("Btn_AddFriend");
        EventDelegate.Add(btnFriend.onClick, AddToFriend);
        btnChat = uiPrefab.GetChildControl<UIButton>("Btn_PrivateChat");
        EventDelegate.Add(btnChat.onClick, ChatToPlayer);

        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Player").gameObject);
        for (int i = 0; i < teamList.Length; i++)
        {
            teamList[i] = new LadderTeamGroup();
            // The team views are bound to children named Prafab_Temp1 to Prafab_Temp3.
            teamList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Prafab_Temp" + (i + 1)).gameObject);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The handler is registered in OnPreOpen and removed in OnPreClose, so team replies update
        // only an open window.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 193, S0bc1_OtherPlayerTeamList);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 193, S0bc1_OtherPlayerTeamList);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void ViewPlayerDetail()
    {
        CheckOtherTeamWindow.instance.OpenWnd(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo);
    }

    void AddToBlack()
    {
        // The blacklist, friend and chat actions identify the player by name only, taken from the
        // stored otherPlayerInfo.
        PluginSingleton<FriendMgr>.Instance.Send_AddToBlacklist(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.name);
    }

    void AddToFriend()
    {
        PluginSingleton<FriendMgr>.Instance.Send_RequestAddFriend(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.name);
    }

    void ChatToPlayer()
    {
        ChatWindow.instance.SwitchToPrivateChat(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.name);
        // The private chat target is set before the chat window is opened.
        DefaultOpen.OpenChatWindow();
    }

    void S0bc1_OtherPlayerTeamList(CrystalNetClient.NetworkPacket _msg)
    {
        for (int i = 0; i < teamList.Length; i++)
        {
            // Entries 0 to 2 of otherTeamList are read, so that list needs at least three entries
            // when the reply arrives.
            teamList[i].SetGroupValue(PluginSingleton<LadderArenaMgr>.Instance.otherTeamList[i]);
        }
    }

    public void OpenDetail(LadderArenaInfo _player)
    {
        // Opening the player's own record does nothing. This needs both the same id and the same
        // server, so a matching id on another server still opens.
        if (_player.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id
            && _player.serverId == Singleton<LoginMgr>.Instance.selectServer)
        {
            return;
        }
        PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo = _player;
        // All four social buttons share one test. For a player on another server, only the player
        // panel and the teams are shown.
        btnDetail.gameObject.SetActive(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.serverId == Singleton<LoginMgr>.Instance.selectServer);
        btnBlack.gameObject.SetActive(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.serverId == Singleton<LoginMgr>.Instance.selectServer);
        btnFriend.gameObject.SetActive(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.serverId == Singleton<LoginMgr>.Instance.selectServer);
        btnChat.gameObject.SetActive(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.serverId == Singleton<LoginMgr>.Instance.selectServer);

        playerGroup.SetGroupValue(PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo);
        // The team request is keyed by both cid and serverId, because a cid alone can match
        // players on different servers.
        PluginSingleton<LadderArenaMgr>.Instance.Send_OtherTeamList(
            PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.cid,
            PluginSingleton<LadderArenaMgr>.Instance.otherPlayerInfo.serverId);

        DoOpen();
    }
}

/// <summary>
/// Adds nothing to UIPlayerGroup; both overrides only call the base.
/// </summary>
public class PlayerDetailGroup : UIPlayerGroup
{
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
    }

    public override void SetGroupValue(ArenaInfo _player)
    {
        base.SetGroupValue(_player);
    }
}
