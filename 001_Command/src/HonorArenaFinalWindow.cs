/*
 * Drives the honor arena final-stage screen. It shows the player's rank, win/loss/draw record and
 * derived score, their defense team in four battle and three reserve slots, and a scrollable list
 * of opponents. OnOpen sends requests for arena info, fight reviews and any team not yet loaded,
 * then draws at once from whatever data is cached. Handlers registered in OnPreOpen and removed in
 * OnPreClose redraw the matching parts when replies arrive. Opponent rows are HonorFinalRankProxy
 * objects that are created on demand, reused on later refreshes and hidden when surplus. The other
 * buttons only open related windows.
 */
using UnityEngine;
using System.Collections.Generic;

public class HonorArenaFinalWindow : BaseWindowWrapper<HonorArenaFinalWindow>
{
    private UIButton btnShop;               // 商城按钮
    private UIButton btnRecord;             // 战报按钮
    private UIButton btnRank;               // 排行榜按钮
    private UIButton btnRule;               // 规则按钮
    private UIButton btnReward;             // 奖励按钮
    private UIButton btnChangeTeam;         // 调整阵型
    private UIPlayerGroup playerGroup = new UIPlayerGroup();                // 本人阵型信息
    /// <summary>
    /// Sized to match the fixed loops: four battle slots and three reserve slots. The card views
    /// are created lazily in RefreshTeam.
    /// </summary>
    private Transform[] battlePosition = new Transform[4];                // 战斗位置
    private UITeamCardGroup[] battleListView = new UITeamCardGroup[4];      // 战斗位置
    private UILabelEx[] unlockBattle = new UILabelEx[4];
    private Transform[] reservePosition = new Transform[3];               // 后备位置
    private UITeamCardGroup[] reserveListView = new UITeamCardGroup[3];  // 后备位置
    private UILabelEx[] unlockReserve = new UILabelEx[3];

    private GameObject prefab;
    private UIPanel panel;
    private UITable table;
    private UIScrollView scorllView;

    private UILabel lblRank;
    private UILabel lblScore;
    private UILabel lblWinNum;
    private UILabel lblLoseNum;
    private UILabel lblDrawNum;
    private UILabel lblBattlePower;

    /// <summary>
    /// Grows to the largest opponent count seen and never shrinks. Surplus rows are hidden, not
    /// destroyed.
    /// </summary>
    private List<HonorFinalRankProxy> rankProxyList = new List<HonorFinalRankProxy>();

    protected override void OnInitUIControlLogic ()
    {
        // 角色信息
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_PlayerInfo/Prefab_PlayerGroup").gameObject);
        lblRank     = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_Ranking");
        lblScore    = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_Score");
        lblWinNum   = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_WinNum");
        lblLoseNum  = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_LoseNum");
        lblDrawNum  = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_DrawNum");

        btnRecord   = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        btnRank     = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        btnShop     = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        btnRule     = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        btnReward   = uiPrefab.GetChildControl<UIButton>("Btn_Viewreward");
        btnChangeTeam   = uiPrefab.GetChildControl<UIButton>("Container_Team/Btn_Exange");
        // 敌军信息
        prefab      = uiPrefab.GetChildControl<Transform>("UISv_Player/Prefab_Player").gameObject;
        panel       = uiPrefab.GetChildControl<UIPanel>("UISv_Player/Panel");
        scorllView  = uiPrefab.GetChildControl<UIScrollView>("UISv_Player/Panel");
        table       = uiPrefab.GetChildControl<UITable>("UISv_Player/Panel/UIGrid");
        // Alphabetic sorting orders rows by GameObject name, which HonorFinalRankProxy.SetData
        // sets to a six-digit key. An opponent not fought today at rank 5 becomes "100005" and one
        // fought today at rank 2 becomes "200002", so unfought opponents list first, each group by
        // rank.
        table.sorting = UITable.Sorting.Alphabetic;
        // 阵形
        lblBattlePower  = uiPrefab.GetChildControl<UILabel>("Container_Team/Lbl_Power");
        for(int i = 0; i < 4; i++)
        {
            string name = string.Format("Container_Team/Spt_TeamMember{0}", i+1);
            battlePosition[i]   = uiPrefab.GetChildControl<Transform>(name);
            name = string.Format("Container_Team/Spt_TeamMember{0}/Lbl_OpenLevel", i+1);
            unlockBattle[i]     = uiPrefab.GetChildControl<UILabelEx>(name);
            // The unlock level text is set once here from the level at which slot i+1 opens.
            // RefreshTeam only toggles its visibility.
            unlockBattle[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i+1));
        }
        for(int i = 0; i < 3; i++)
        {
            string name = string.Format("Container_Team/Spt_ReserveMember{0}", i+1);
            reservePosition[i]  = uiPrefab.GetChildControl<Transform>(name);
            name = string.Format("Container_Team/Spt_ReserveMember{0}/Lbl_OpenLevel", i+1);
            unlockReserve[i]    = uiPrefab.GetChildControl<UILabelEx>(name);
            unlockReserve[i].text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i+1));
        }

        EventDelegate.Set(btnRecord.onClick, OnRecordClick);
        EventDelegate.Set(btnShop.onClick, OnShopClick);
        EventDelegate.Set(btnRank.onClick, OnRankClick);
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
        EventDelegate.Set(btnReward.onClick, OnRewardClick);
        EventDelegate.Set(btnChangeTeam.onClick, OnChangeTeamClick);

        subUIPanels.Add(panel);
    }

    public void InitOpenEvent()
    {
        // One-shot: the next reposition scrolls the list back to its start and then removes
        // itself, so later repositions keep the scroll position. It must be called before the
        // reposition it is meant to affect.
        table.onReposition  = delegate{ scorllView.ResetPosition(); table.onReposition = null; };
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // While open, protocol (23, 6) refreshes the player info and enemy list, and (3, 8)
        // refreshes the team. The same delegates are unregistered in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 6, GetGloryArenaPlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 8, OnGetCardTeam);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 6, GetGloryArenaPlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 8, OnGetCardTeam);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.HonorPurity);
        Singleton<HonorArenaMgr>.Instance.SendGetGloryArenaPlayerInfo();
        Singleton<HonorArenaMgr>.Instance.SendQueryGloryArenaFightReviewList();

        // An empty first battle slot is taken to mean the team is not loaded yet, so a fetch is
        // sent only then.
        if(PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam.recordBattle[0] == null)
        {
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.HonorAtkTeam);
        }
        if(PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.recordBattle[0] == null)
        {
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.HonorDefTeam);
        }
        
        // These draw from the current cache, possibly before the requests above are answered. The
        // registered handlers redraw once replies arrive.
        RefreshWindow();
        RefreshTeam();
        RefreshEnemyList();
    }

    private void RefreshWindow()
    {
        playerGroup.SetGroupValue(PluginSingleton<PlayerInforMgr>.Instance.playerInfo);

        // Without arena info only the rank label is cleared. The record and score labels keep
        // their previous text.
        if(Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo == null)
        {
            ClearWindow();
            return;
        }
        lblRank.text    = string.Format(RefLanguage.GetLang("HonorAreanCurRank"), Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.rank);

        int winNum  = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.winTimes;
        int drawNum = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.drawTimes;
        int lossNum = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.lossTimes;
        lblWinNum.text  = winNum.ToString();
        lblLoseNum.text = lossNum.ToString();
        lblDrawNum.text = drawNum.ToString();
        // Score = wins × win score + draws × draw score + losses × lose score. With 3 wins, 1 draw
        // and 2 losses, and scores of 3, 1 and 0, it shows 10.
        lblScore.text   = string.Format(RefLanguage.GetLang("$LimitDivination_ScoreNow"),
                                        winNum * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalWinScore + 
                                        drawNum * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalDrawScore +
                                        lossNum * PluginSingleton<GeneralDefine>.Instance.GloryArena_FinalLoseScore);
    }

    private void ClearWindow()
    {
        lblRank.text    = string.Empty;
    }

    private void OnRecordClick()
    {
        BaseWindowWrapper<HonorArenaRecordWindow>.instance.DoOpen();
    }

    private void OnShopClick()
    {
        BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.HonorPoint);
    }

    private void OnRankClick()
    {
        BaseWindowWrapper<HonorArenaRankWindow>.instance.DoOpen();
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.HonorArena);
    }
    

    private void OnRewardClick()
    {
        BaseWindowWrapper<HonorRewardWindow>.instance.DoOpen();
    }

    private void OnChangeTeamClick()
    {
        BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.HonorDefTeam);
    }
    /// <summary>
    /// 刷新阵容信息，角色阵容信息
    /// </summary>
    private void RefreshTeam()
    {
        // Returns before drawing while the defense team looks unloaded. OnGetCardTeam calls this
        // again when the team reply arrives.
        if (PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.recordBattle[0] == null)
        {
            return;
        }

        CardTeamData teamData = PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.HonorDefTeam);
        lblBattlePower.text   = teamData.GetTeamPower().ToString();
        int currentLevel = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for(int i = 0; i < 4; ++i)
        {
            // A lock label shows on each slot at or past the unlocked count. With 2 battle slots
            // unlocked, labels show on slots 3 and 4.
            unlockBattle[i].gameObject.SetActive(i >= currentLevel);
        }

        int currentLittle = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for(int i = 0; i < 3; ++i)
        {
            unlockReserve[i].gameObject.SetActive(i >= currentLittle);
        }

        // Indexes the four-entry battle arrays, so recordBattle must hold at most four cards, and
        // recordReserve below at most three.
        for (int i = 0; i < teamData.recordBattle.Count; ++i)
        {
            CardInfo card = teamData.recordBattle[i];
            // A card view is taken from the card pool under its slot on first use and reused on
            // later refreshes.
            if(battleListView[i] == null)
            {
                battleListView[i]   = new UITeamCardGroup();
                battleListView[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosition[i].gameObject, true));
            }
            battleListView[i].SetCardGroupValue(card);
            battleListView[i].SetTeamType(TeamType.HonorDefTeam);
        }
        for (int i = 0; i < teamData.recordReserve.Count; ++i)
        {
            CardInfo card = teamData.recordReserve[i];
            if(reserveListView[i] == null)
            {
                reserveListView[i]  = new UITeamCardGroup();
                reserveListView[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePosition[i].gameObject, true));
            }
            reserveListView[i].SetCardGroupValue(card);
            reserveListView[i].SetTeamType(TeamType.HonorDefTeam);
        }
    }

    private void RefreshEnemyList()
    {
        if(Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo == null)
        {
            return;
        }

        List<ArenaOpponentInfo> enemyInfoList   = new List<ArenaOpponentInfo>();
        for(int i = 0; i < Singleton<HonorArenaMgr>.Instance.challengeList.Count; i++)
        {
            // The player's own entry in the challenge list is left out of the opponent rows.
            if(Singleton<HonorArenaMgr>.Instance.challengeList[i].isSelf)
            {
                continue;
            }
            enemyInfoList.Add(Singleton<HonorArenaMgr>.Instance.challengeList[i]);
        }
        for(int i = 0; i < enemyInfoList.Count; i++)
        {
            HonorFinalRankProxy proxy = null;
            // Reuses an existing row at index i or creates one from the row prefab when the pool
            // is too short.
            if(rankProxyList.Count <= i)
            {
                proxy   = new HonorFinalRankProxy(NGUITools.AddChild(table.gameObject, prefab));
                rankProxyList.Add(proxy);
            }
            else
            {
                proxy   = rankProxyList[i];
            }
            proxy.SetData(enemyInfoList[i]);
        }
        // Rows past the current opponent count are hidden. SetData shows a row again when it is
        // reused.
        for(int i = enemyInfoList.Count; i < rankProxyList.Count; i++)
        {
            rankProxyList[i].Show(false);
        }
        // Flags the table to re-lay out and re-sort, using the row names SetData just set.
        table.repositionNow   = true;
    }

    private void GetGloryArenaPlayerInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWindow();
        RefreshEnemyList();
    }

    private void OnGetCardTeam(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshTeam();
    }
}
