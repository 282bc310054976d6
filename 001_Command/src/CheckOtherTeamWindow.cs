/*
 * Shows another player's formation: profile header, arena grade, team power, four battle slots,
 * three reserve slots and five portraits, switchable between the Normal and Arena team. OpenWnd or
 * OpenAssignTeam records whose team to show and in which mode. OnPreOpen then registers packet
 * handlers and sends the queries through OtherPlayerMgr. Each successful reply calls RefreshWnd,
 * which rereads the cached player and team data from OtherPlayerMgr and redraws. Card views in the
 * slots are taken from CardPoolManager when needed and returned when a slot empties or the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using core.ProtoEnum;

public class CheckOtherTeamWindow : BaseWindowWrapper<CheckOtherTeamWindow>
{
    //#category 组件赋值
    // Add controls
    UIPlayerGroup playerGroup = new UIPlayerGroup();

    UILabelEx rankGrade=null;
    UISprite sptRankGrade=null;
    UILabelEx lblTeamPower=null;
    UIButtonEx btnFight = null;
    UILabelEx fightNumLbl=null;
    UILabel lblHonorRank=null;
    UILabel lblHonorServer=null;
    UILabel lblArenaRankTip=null;
    /// <summary>
    /// Index 0 is the Normal team toggle and index 1 the Arena toggle; OnInitUIControlLogic and
    /// OnPreOpen rely on that order.
    /// </summary>
    UIToggle[] viewTges = new UIToggle[2];

    /// <summary>
    /// Built from an array so the list starts with Count 4 of null entries, which lets the init
    /// loops assign by index instead of adding.
    /// </summary>
    List<Transform> battlePos = new List<Transform>(new Transform[4]);
    List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    /// <summary>
    /// Sized 4, but only the first three entries are filled, because the init loop runs to
    /// reserveTeam.Count.
    /// </summary>
    List<Transform> reservePos = new List<Transform>(new Transform[4]);
    List<UITeamCardGroup> reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

    /// <summary>
    /// Five portraits: entries 0–3 mirror the battle team and entry 4 shows one reserve card.
    /// </summary>
    List<ViewAvatarGroup> roleArray = new List<ViewAvatarGroup>(new ViewAvatarGroup[5]);

    //#category 变量定义
    int fightNum = 0;
    const int Friend_Fight_ItemID = 88;
    /// <summary>
    /// Count of item 88 in the bag, reread in RefreshWnd; together with fightNum it picks the
    /// button label and decides whether OnFriendFight may proceed.
    /// </summary>
    int friendFightItem = 0;

    UITexture texBg=null;

    // 设置显示玩家的阵型
    TeamType viewType;
    /// <summary>
    /// Write-only and set by the tab buttons: assigning the current value does nothing, and any
    /// other value triggers a full RefreshWnd for that team. OnPreOpen writes the backing field
    /// directly, which skips that refresh.
    /// </summary>
    public TeamType ViewType
    {
        set
        {
            if (viewType != value)
            {
                viewType = value;
                RefreshWnd();
            }
        }
    }

    // 显示数据
    ArenaInfo data;
    CardTeamData cardTeamData;
    ArenaFightInfo playerInfo;
    /// <summary>
    /// Team shown first on open: always Normal from OpenWnd, or the type passed to OpenAssignTeam.
    /// </summary>
    TeamType defaultType;
    /// <summary>
    /// True when opened through OpenAssignTeam: only one team is queried, the tabs and fight button
    /// are hidden, and the honor rank and server labels are shown.
    /// </summary>
    bool useSingleTeam;
    /// <summary>
    /// Binds all child controls once. The slot loops also write into each Lbl_OpenLevel label the
    /// team level at which that slot opens; RefreshTeamView shows that text for slots the player
    /// has not unlocked.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        //#category 组件取得

        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Upper_BGone/Prefab_PlayerGroup").gameObject);
        rankGrade = uiPrefab.GetChildControl<UILabelEx>("Upper_BGone/Lbl_Grade");
        sptRankGrade = uiPrefab.GetChildControl<UISprite>("Upper_BGone/Lbl_Grade/Spt_LevelPicture");
        lblTeamPower = uiPrefab.GetChildControl<UILabelEx>("Upper_BGone/Lbl_Power");
        btnFight = uiPrefab.GetChildControl<UIButtonEx>("Btn_Fight");
        fightNumLbl = uiPrefab.GetChildControl<UILabelEx>("Btn_Fight/Lbl_Time");
        lblHonorRank = uiPrefab.GetChildControl<UILabel>("Upper_BGone/Lbl_Rank");
        lblHonorServer = uiPrefab.GetChildControl<UILabel>("Upper_BGone/Lbl_Sever");
        lblArenaRankTip=uiPrefab.GetChildControl<UILabel>("Upper_BGone/Lbl_ArenaSegment");
        //#category 事件赋值
        btnFight.gameObject.SetActive(true);
        EventDelegate.Add(btnFight.onClick, OnFriendFight);

        texBg = uiPrefab.GetChildControl<UITexture>("Texture_Bg");
        if(texBg!=null)
        {
            texBg.mainTexture =  CityStaticObjects.fakeTexture ;
        }
        UIButtonEx[] btns = new UIButtonEx[viewTges.Length];
        btns[0] = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Team/Tge_Normal");
        // Clicks go through the ViewType setter, so clicking the tab already shown does not
        // refresh.
        EventDelegate.Add(btns[0].onClick, () => { ViewType = TeamType.Normal; });
        btns[1] = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Team/Tge_Arena");
        EventDelegate.Add(btns[1].onClick, () => { ViewType = TeamType.Arena; });
        viewTges[0] = uiPrefab.gameObject.GetChildControl<UIToggle>("Team/Tge_Normal");
        viewTges[1] = uiPrefab.gameObject.GetChildControl<UIToggle>("Team/Tge_Arena");

        // 上阵位置
        for (int i = 0; i != battleTeam.Count; ++i)
        {
            string name = string.Format("Team/Spt_TeamMember{0}", i + 1);
            battlePos[i] = uiPrefab.GetChildControl<Transform>(name);

            name = string.Format("Team/Spt_TeamMember{0}/Lbl_OpenLevel", i + 1);
            UILabelEx lbl = uiPrefab.GetChildControl<UILabelEx>(name);
            lbl.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        // 替补位置
        for (int i = 0; i != reserveTeam.Count; ++i)
        {
            string name = string.Format("Team/Spt_ReserveMember{0}", i + 1);
            reservePos[i] = uiPrefab.GetChildControl<Transform>(name);

            name = string.Format("Team/Spt_ReserveMember{0}/Lbl_OpenLevel", i + 1);
            UILabelEx lbl = uiPrefab.GetChildControl<UILabelEx>(name);
            lbl.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }

        for (int i = 0; i < roleArray.Count; i++)
        {
            roleArray[i] = new ViewAvatarGroup();
            string name = string.Format("TeamRoleInfo_{0}", i);
            roleArray[i].InitGroup(uiPrefab.GetChildControl<Transform>(name).gameObject);
            roleArray[i].SetCardGroupValue(null, 0);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.BAR_NORMAL);

        // Handlers are registered here and removed in OnPreClose, so replies are handled only
        // between those two calls.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PTCG.PT_PLAYERTEAM, (ushort)PlayerTeamSubProto.SPTC_QUERY_PLAYER_TEAM_RET, OnGetOtherPlayerInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PTCG.PT_ARENA, (ushort)ArenaSubProto.SPTC_HERO_ARENA_TEAM_RET, GetGloryArenaTeamInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PTCG.PT_WARRIS, (ushort)WarrisSubProto.SPTC_FRIEND_FIGHT_NUM_RET, OnFriendFightNum, true);


        for (int i = 0; i < viewTges.Length; i++)
        {
            viewTges[i].gameObject.SetActive(true);
        }

        // Marks the tab for defaultType as selected.
        if (defaultType == TeamType.Normal)
            viewTges[0].value = true;
        else
            viewTges[1].value = true;

        viewType = defaultType;

        // Assigned-team mode asks only for the chosen team. Otherwise both teams and the
        // friend-fight count are requested, and each team reply refreshes the window again.
        if (useSingleTeam)
        {
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(data.serverId, data.cid, viewType);
        }
        else
        {
            Singleton<OtherPlayerMgr>.Instance.Send_FriendFightNum(false);
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(data.serverId, data.cid, TeamType.Normal);
            Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(data.serverId, data.cid, TeamType.Arena);           
        }
        // The fight button is shown only when the current scene is the main city.
        btnFight.gameObject.SetActive(Singleton<StageMgr>.Instance.GameScene == GameStage.MainCity);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PTCG.PT_PLAYERTEAM, (ushort)PlayerTeamSubProto.SPTC_QUERY_PLAYER_TEAM_RET, OnGetOtherPlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PTCG.PT_WARRIS, (ushort)WarrisSubProto.SPTC_FRIEND_FIGHT_NUM_RET, OnFriendFightNum);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PTCG.PT_ARENA, (ushort)ArenaSubProto.SPTC_HERO_ARENA_TEAM_RET, GetGloryArenaTeamInfo);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
        //#region 清除显示UI
        cardTeamData = null;
        playerInfo = null;
        ClearUI();
        //#endregion 清除显示UI
    }

    // 每日精英竞技场
    public void OpenWnd(ArenaInfo _data)
    {
        // A null argument leaves the window closed. The fields are assigned before the open call
        // because OnPreOpen reads useSingleTeam, data and defaultType.
        if (_data == null)
            return;

        useSingleTeam = false;
        data = _data;
        defaultType = TeamType.Normal;

        WindowManager.Instance.OpenAndRecordAllOpen<CheckOtherTeamWindow>(BaseWindowWrapper<CheckOtherTeamWindow>.instance,
            BaseWindowWrapper<PlayerResourceBarWindow>.instance);

        // Daily mode shows the arena grade and segment tip and hides the honor rank and server
        // labels.
        rankGrade.gameObject.SetActive(true);
        lblArenaRankTip.gameObject.SetActive(true);
        lblHonorServer.gameObject.SetActive(false);
        lblHonorRank.gameObject.SetActive(false);
    }

    // 指定阵型
    public void OpenAssignTeam(ArenaOpponentInfo _info,TeamType _type)
    {
        // A null argument leaves the window closed; the fields are set first for OnPreOpen, as in
        // OpenWnd.
        if (_info == null)
            return;

        useSingleTeam = true;
        data = _info;
        defaultType = _type;


        WindowManager.Instance.OpenAndRecordAllOpen<CheckOtherTeamWindow>(BaseWindowWrapper<CheckOtherTeamWindow>.instance,
            BaseWindowWrapper<PlayerResourceBarWindow>.instance);

        // This mode hides the fight button and the tabs, since only the team passed in is queried.
        btnFight.gameObject.SetActive(false);
        rankGrade.gameObject.SetActive(false);
        lblArenaRankTip.gameObject.SetActive(false);
        lblHonorServer.gameObject.SetActive(true);
        lblHonorRank.gameObject.SetActive(true);

        for (int i = 0; i < viewTges.Length; i++)
        {
            viewTges[i].gameObject.SetActive(false);
        }

        // Example: ranking 12 gives the localized rank title followed by "12".
        lblHonorRank.text = RefLanguage.GetLang("$Win_Act_LevelRank_TitleRank") + _info.ranking.ToString();
        lblHonorServer.text = Singleton<LoginMgr>.Instance.GetIdAndServerName(_info.serverId);
    }
    //全局函数Refresh
    private void RefreshWnd()
    {
        // Rebuilds the window from OtherPlayerMgr's cache for the current viewType; it runs on
        // each successful query reply and on each tab change.
        if (useSingleTeam)
        {
            playerInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(data.serverId, data.cid);
        }
        else
        {
            playerInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(data.serverId, data.cid);
        }

        // The header is filled only when the player's arena info is cached.
        if (playerInfo != null)
        {
            playerGroup.SetGroupValue(playerInfo);
            playerGroup.guildName.text = playerInfo.guildName;

            // One grade index derived from the score picks both the grade label and its icon.
            int grade = ArenaMgr.GetArenaGrade(playerInfo.score);
            rankGrade.text = ArenaMgr.ArenaGradeLabel[grade];
            sptRankGrade.SetSprite(ArenaMgr.ArenaGradeIcon[grade]);
        }

        if (useSingleTeam)
        {
            cardTeamData = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(data.serverId, data.cid, viewType, true);
        }
        else
        {
            cardTeamData = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(data.serverId, data.cid, viewType, true);
        }


        // No team is cached for this mode yet, for example before its reply arrives: every slot is
        // cleared and drawing stops.
        if (cardTeamData == null)
        {
            ClearUI();
            return;
        }

        lblTeamPower.text = cardTeamData.GetTeamPower().ToString();

        // Label priority is free fights left, then owned items, then zero in red. Example:
        // fightNum 0 with 2 items shows the item-count text; both 0 shows 0 wrapped in NGUI's
        // [FF0000]…[-] colour markup.
        friendFightItem = ItemMgr.GetItemCount(PrizeType.Item, Friend_Fight_ItemID);
        if (fightNum > 0)
        {
            fightNumLbl.text = GameMessage.GetLang("FriendFightTodayLeftNum", fightNum);
        }
        else if (friendFightItem > 0)
        {
            fightNumLbl.text = GameMessage.GetLang("FriendFightItemCount", friendFightItem);
        }
        else
        {
            fightNumLbl.text = GameMessage.GetLang("FriendFightTodayLeftNum",
                string.Format("[FF0000]{0}[-]", fightNum));
        }

        // Portraits first, then the slot cards; both read cardTeamData.
        OnRefreshToBattleTeam();
        RefreshTeamView();
    }

    void ClearUI()
    {
        // Empties team power, all portraits and every slot; each slot's view is reset, returned to
        // CardPoolManager and nulled so RefreshTeamView requests a fresh one.
        lblTeamPower.text = string.Empty;

        for (int i = 0; i < roleArray.Count; i++)
        {
            roleArray[i].SetCardGroupValue(null, 0);
        }

        for (int i = 0; i < 4; ++i)
        {
            if (battleTeam[i] != null)
            {
                battleTeam[i].SetCardGroupValue(null);
                Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                battleTeam[i] = null;
            }
        }
        for (int i = 0; i < 3; ++i)
        {
            if (reserveTeam[i] != null)
            {
                reserveTeam[i].SetCardGroupValue(null);
                Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[i].parent);
                reserveTeam[i] = null;
            }
        }
    }

    /// <summary>
    /// 刷新上阵团队的头像显示
    /// </summary>
    void OnRefreshToBattleTeam()
    {
        // Clears all five portraits first, so entries with no card stay empty.
        for (int i = 0; i < roleArray.Count; i++)
        {
            roleArray[i].SetCardGroupValue(null, 0);
        }

        if (cardTeamData == null)
            return;

        // Entries 0–3 take recordBattle in order, null entries included.
        for (int i = 0; i != 4; ++i)
        {
            CardInfo card = cardTeamData.recordBattle[i];
            roleArray[i].SetCardGroupValue(card, (Depth + 1));
        }

        // The loop covers only index 4: the last portrait shows one randomly chosen non-null
        // reserve card. Example: reserves [A, null, C] give candidates {A, C}, and Random.Range(0,
        // 2) picks index 0 or 1. With no reserves the portrait stays empty.
        for (int i = 4; i != 5; ++i)
        {
            List<CardInfo> lstCard = new List<CardInfo>();
            for (int j = 0; j != 3; ++j)
            {
                CardInfo card = cardTeamData.recordReserve[j];
                if (card != null)
                {
                    lstCard.Add(card);
                }
            }

            if (lstCard.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, lstCard.Count);
                roleArray[i].SetCardGroupValue(lstCard[index], (Depth + 1));
            }
        }
    }

    void RefreshTeamView()
    {
        if (cardTeamData == null)
            return;

        // Only as many battle slots as the team level allows, capped at 4, are drawn. Example: a
        // level allowing 2 fills slots 0–1 and shows the open-level text on slots 2–3.
        int battleCount = Mathf.Min(PlayerInforMgr.GetTotalBattleNumber(playerInfo.teamLevel), 4);
        for (int i = 0; i != battleCount; ++i)
        {
            CardInfo card = cardTeamData.recordBattle[i];
            if (card != null)
            {
                // Reuse the slot's pooled view if it has one; otherwise request one under the slot
                // position.
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                }
                battleTeam[i].SetCardGroupValue(card);
                battleTeam[i].SetTeamType(viewType);
            }
            else
            {
                // An empty record returns the view to the pool, so the slot shows blank.
                if (battleTeam[i] != null)
                {
                    battleTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                    battleTeam[i] = null;
                }
            }
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        // 不能展示的上阵位置
        for (int i = battleCount; i < 4; ++i)
        {
            // Locked slots show the open-level text filled in by OnInitUIControlLogic.
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }

        // 根据玩家探索等级开关替补成员
        int smallCount = Mathf.Min(PlayerInforMgr.GetTotalLittleFriend(playerInfo.teamLevel), 3);
        // Reserves follow the same rules, capped at 3 by GetTotalLittleFriend for the team level.
        for (int i = 0; i != smallCount; ++i)
        {
            CardInfo card = cardTeamData.recordReserve[i];
            if (card != null)
            {
                if (reserveTeam[i] == null)
                {
                    reserveTeam[i] = new UITeamCardGroup();
                    reserveTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePos[i].gameObject, true));
                }
                reserveTeam[i].SetCardGroupValue(card);
                reserveTeam[i].SetTeamType(viewType);
            }
            else
            {
                if (reserveTeam[i] != null)
                {
                    reserveTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[i].parent);
                    reserveTeam[i] = null;
                }
            }
            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        for (int i = smallCount; i < 3; ++i)
        {
            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }

    #region 传记回调
    /// <summary>
    /// 获取其他玩家信息
    /// </summary>
    void OnGetOtherPlayerInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // A failed query is ignored. On success the window redraws from OtherPlayerMgr rather than
        // from this packet.
        var packetData = _msg.GetPacketData<c2g.S_QueryArenaTeamInfo.data>();

        if (!packetData.success)
            return;

        RefreshWnd();
    }

    //荣耀竞技场返回组队信息
    void GetGloryArenaTeamInfo(CrystalNetClient.NetworkPacket _msg)
    {
        var packetData = _msg.GetPacketData<c2g.S_GloryArenaTeamInfo.data>();
        // Any result other than WSRE_SUCESS is ignored.
        if (packetData.result != WorldServerResult.WSRE_SUCESS)
            return;

        RefreshWnd();
    }
    void OnFriendFightNum(CrystalNetClient.NetworkPacket _msg)
    {
        // Only stores the count; the label changes at the next RefreshWnd.
        var packetData = _msg.GetPacketData<c2g.S_FriendFightNum.data>();
        fightNum = packetData.fightNum;
    }

    void OnFriendFight()
    {
        // Blocked only when neither a free fight nor an item is left.
        if (fightNum == 0 && friendFightItem == 0)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("FriendFightExhausted"));
            return;
        }

        // Pairs this player's arena info, normal team, guild PVP skill and guardian with the
        // opponent's arena info, team for the current tab, buildings and guardian, then enters the
        // friend arena dungeon. Without a cached opponent team no battle starts.
        var arenaInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(data.serverId, data.cid);
        var guardianTeam = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(data.serverId, data.cid, viewType, false);
        if (guardianTeam != null)
        {
            Singleton<ArenaCombatMgr>.Instance.RecordArenaOpponent(0L, 
                Singleton<ArenaMgr>.Instance.playerArenaInfo,
                PluginSingleton<CardTeamMgr>.Instance.normalTeam, 
                PluginSingleton<GuildDonateMgr>.Instance.GetPVPAdditionSkillID(), 
                PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo,
                arenaInfo,
                guardianTeam, 
                arenaInfo.pvpBuilding,
                arenaInfo.guardianInfo);
            Singleton<ArenaCombatMgr>.Instance.IntoFriendArenaDungeon();
        }
        // The count request is sent with true whether or not a battle started.
        Singleton<OtherPlayerMgr>.Instance.Send_FriendFightNum(true);
    }

    #endregion 传记回调
}
