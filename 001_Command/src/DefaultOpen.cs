/*
 * Static entry points that open the game's windows and confirmation popups, most of them behind a
 * feature gate. A typical method asks UnlockFunctionMgr whether an UnlockType is ready or unlocked
 * and returns early if not. Otherwise it hands off to a window singleton. It does this either
 * through WindowManager.OpenAndRecordAllOpen, often together with the player resource bar window,
 * or through the window's own open method. Features that need server data first send a request and
 * register a callback on the manager's callback list with EventDelegate.Add, so the window opens
 * only when the reply is processed. The purchase popups read today's buy count, look up a price
 * row, show a confirm dialog, and send the buy request only after a crystal check passes.
 */
using UnityEngine;
using core;
using System.Collections.Generic;
using core.ProtoEnum;
public static class DefaultOpen
{
    static EventDelegate.Callback callback;
    #region 副本
    /// <summary>
    /// 主线副本窗口
    /// </summary>
    public static void OpenRiskLevelWindow()
    {
        // The parameterless overload defaults to the main adventure type, so it still goes through
        // the same Level unlock check in the overload below.
        OpenRiskLevelWindow(AdventureType.Main);
    }
    /// <summary>
    /// 根据历险类型打开历险窗口
    /// </summary>
    /// <param name="_type"></param>
    public static void OpenRiskLevelWindow(AdventureType _type)
    {
        // The second argument is true here and in every other IsReadyOrUnlock call in this class
        // except OpenSigninWindow, which passes false.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Level, true))
        {
            return;
        }
        // The adventure type is passed straight through; choosing which levels to show is left to
        // the window.
        BaseWindowWrapper<RiskLevelsWindow>.instance.OpenRiskLevelWindow(_type);
    }
    /// <summary>
    /// 试炼
    /// </summary>
    public static void OpenChallengeWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Challenge, true))
        {
            return;
        }
        //单例
        WindowManager.Instance.OpenAndRecordAllOpen<ChallengeWindow>(BaseWindowWrapper<ChallengeWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 竞技场选择
    /// </summary>
    public static void OpenArenaSelectWindow()
    {
        // Arena selection has its own UnlockType, separate from the PVP gate used by
        // OpenPvpWindow.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ArenaSelect, true))
        {
            return;
        }
        // The resource bar is opened and recorded alongside the arena selection window, as with
        // most full-screen windows here.
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaSelectWindow>(BaseWindowWrapper<ArenaSelectWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// PVP窗口
    /// </summary>
    public static void OpenPvpWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.PVP, true))
        {
            return;
        }
        // The PVP entry opens the arena prepare window rather than a selection screen.
        WindowManager.Instance.OpenAndRecordAllOpen<ArenaPrepareWindow>(BaseWindowWrapper<ArenaPrepareWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 副本结束
    #region 人物菜单栏
    public static void OnGameFriendWindow()
    {
        // Both friend entry points share the Friends unlock type, so unlocking one unlocks both.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Friends, true))
        {
            return;
        }
        // An UpdateTips message with argument 0 is sent before the friends window opens;
        // OpenAddFriendWindow does not send it.
        WinMsg.SendMsg(WinMsgType.UpdateTips, 0);

        // The initial tab depends on the VersionMgr krKaKao flag: the kakaofriend tab when it is
        // true, otherwise the regular Friend tab.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao == true)
            BaseWindowWrapper<FriendsWindow>.instance.OpenWindow(FriendsWindow.TabType.kakaofriend);
        else
            BaseWindowWrapper<FriendsWindow>.instance.OpenWindow(FriendsWindow.TabType.Friend);
    }
    public static void OpenAddFriendWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Friends, true))
        {
            return;
        }
        // Goes straight to the AddFriend tab of the same friends window.
        BaseWindowWrapper<FriendsWindow>.instance.OpenWindow(FriendsWindow.TabType.AddFriend);
    }
    /// <summary>
    /// 图鉴
    /// </summary>
    public static void OpenAtlasWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Atlas, true))
        {
            return;
        }
        // The atlas unlock opens the card manual window together with the resource bar.
        WindowManager.Instance.OpenAndRecordAllOpen<CardManualWindow>(BaseWindowWrapper<CardManualWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 背包
    /// </summary>
    public static void OpenBagWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Bag, true))
        {
            return;
        }
        // The bag opens through the window manager so that it is recorded with the resource bar.
        WindowManager.Instance.OpenAndRecordAllOpen<BagWindow>(BaseWindowWrapper<BagWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 装备
    /// </summary>
    public static void OpenEquipWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Equip, true))
        {
            return;
        }
        // Unlocking Equip is not enough: at least one card must be able to wear equipment.
        // Otherwise a fade tip is shown and the window stays closed.
        if (!PluginSingleton<CardListMgr>.Instance.CheckHasCardCanWearEquip())
        {
            //您所配置的卡牌等级需要到X级以上才能配置装备
            string cardEquipShowLv = PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit.ToString();
            // The localized template gets the level limit from GeneralDefine.CardEquipLvLimit as
            // its first format argument. For example, a limit of 20 fills the template's
            // placeholder with "20".
            string str = string.Format(GameMessage.GetLang("NeedHasCardReachLevelLimit"), cardEquipShowLv);

            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, str);
            // Returning here keeps EquipWindow from opening when no card qualifies.
            return;
        }
        // Opened directly on the window, not through WindowManager, so it is not recorded with a
        // resource bar.
        BaseWindowWrapper<EquipWindow>.instance.OpenWindow();
    }
    /// <summary>
    /// 强化窗口
    /// </summary>
    public static void OpenUpgradeWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Upgrade, true))
        {
            return;
        }
        // The parameterless overload opens on the Card tab and does not pass an sid.
        BaseWindowWrapper<UpgradeWindow>.instance.OpenWindow(UpgradeType.Card);
    }
    /// <summary>
    /// 按类型打开强化窗口
    /// </summary>
    /// <param name="_type"></param>
    public static void OpenUpgradeWindow(UpgradeType _type, long _sid = 0)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Upgrade, true))
        {
            return;
        }
        // _sid defaults to 0 and is forwarded unchanged together with the chosen tab.
        BaseWindowWrapper<UpgradeWindow>.instance.OpenWindow(_type, _sid);
    }
    /// <summary>
    /// 卡牌武将界面
    /// </summary>
    public static void OpenHeroWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Card, true))
        {
            return;
        }
        // The hero screen is reached through MainWindow's OpenHeroWindowEvent with the Base detail
        // type, not by opening a card window directly.
        BaseWindowWrapper<MainWindow>.instance.OpenHeroWindowEvent(CardDetailType.Base);
    }
    /// <summary>
    /// 按类型打开某个卡牌界面
    /// </summary>
    /// <param name="_type"></param>
    public static void OpenHeroWindow(CardDetailType _type)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Card, true))
        {
            return;
        }
        // Same route as the parameterless overload, but with a caller-chosen detail type.
        BaseWindowWrapper<MainWindow>.instance.OpenHeroWindowEvent(_type);
    }
    /// <summary>
    /// 任务
    /// </summary>
    public static void OpenTaskWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Mission, true))
        {
            return;
        }
        // Mission and achievement share one window; DefaultOpen lets the window pick its starting
        // page.
        BaseWindowWrapper<MissionAndAchieveWindow>.instance.DefaultOpen();
    }
    /// <summary>
    /// 活动 选择打开
    /// </summary>
    public static void OnOpenActivities()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Activitys, true))
        {
            return;
        }
        // After the unlock check come three capacity checks in order: card, equipment, gem. When
        // any one returns true the method stops, so the activity window opens only when none of
        // the limits is hit.
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckLimitGem(true))
        {
            return;
        }
        // Opened through the wrapper's static Open without a resource bar and without choosing a
        // tab.
        BaseWindowWrapper<ActivityWindow>.Open();
    }
    /// <summary>
    /// 根据类型打开指定活动页
    /// </summary>
    /// <param name="_at"></param>
    public static void OpenActivityWindow(ActivityType _at, int _festivalID = 0)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Activitys, true))
        {
            return;
        }
        // This variant checks the card and equipment limits but, unlike OnOpenActivities, not the
        // gem limit.
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }
        // The window is opened first and the tab is chosen afterward, through the window's open
        // callback list.
        BaseWindowWrapper<ActivityWindow>.Open();
        // The lambda captures _at and _festivalID. When OnOpenCallBack fires it selects that
        // activity page, and the true argument registers the delegate as one-shot, so later opens
        // do not repeat the switch.
        EventDelegate.Add(BaseWindowWrapper<ActivityWindow>.instance.OnOpenCallBack, () =>
        {
            BaseWindowWrapper<ActivityWindow>.instance.SetCurrentTab(_at, _festivalID);
        }, true);
    }
    /// <summary>
    /// 根据指定产品打开指定的活动页
    /// </summary>
    /// <param name="_at"></param>
    /// <param name="_festivalID"></param>
    public static void OpenActivityWindowByProduct(ActivityType _at, int _festivalID = 0)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Activitys, true))
        {
            return;
        }
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }
        // Same gate and tab selection as OpenActivityWindow, but the window is opened through
        // WindowManager so it is recorded. No resource bar is passed.
        WindowManager.Instance.OpenAndRecordAllOpen<ActivityWindow>(BaseWindowWrapper<ActivityWindow>.instance);
        EventDelegate.Add(BaseWindowWrapper<ActivityWindow>.instance.OnOpenCallBack, () =>
        {
            BaseWindowWrapper<ActivityWindow>.instance.SetCurrentTab(_at, _festivalID);
        }, true);
    }
    #endregion 菜单栏结束
    #region 商店系列
    /// <summary>
    /// 默认打开商会
    /// </summary>
    public static void OpenMarketShopWindow()
    {
        // With no argument the market opens on the HonorShop tab.
        OpenMarketShopWindow(MarketTab.HonorShop);
    }
    public static void OpenMarketShopWindow(StoreType _storeType)
    {
        // A StoreType is converted to a MarketTab by ShopMarketWindow.StoreTypeTo. All three
        // overloads then end in the MarketTab version, so they share one unlock check.
        MarketTab type = ShopMarketWindow.StoreTypeTo( _storeType );

        OpenMarketShopWindow(type);
    }
    public static void OpenMarketShopWindow(MarketTab _type)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.MarketShop, true))
        {
            return;
        }
        // The market window receives the tab and handles the actual opening.
        BaseWindowWrapper<ShopMarketWindow>.instance.OpenShopMarket(_type);
    }
    /// <summary>
    /// 占卜小屋
    /// </summary>
    public static void OpenDivinationWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopLottery, true))
        {
            return;
        }
        // The divination window is not opened here. The draw-card info request is sent first.
        Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo();
        // DivinationWindow.OpenDivinationWindow is registered as a one-shot handler on
        // LotteryMgr.GetInfoCallback, so the window opens once when the draw info reply is
        // handled.
        EventDelegate.Add(Singleton<LotteryMgr>.Instance.GetInfoCallback, BaseWindowWrapper<DivinationWindow>.instance.OpenDivinationWindow, true);
    }
    #endregion 商店系列结束
    #region Boss战
    /// <summary>
    /// Boss战
    /// </summary>
    public static void OpenBossLevelWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.BossBattle, true))
        {
            return;
        }
        // The warning shows only when both counts are zero or less: no boss to fight and no prize
        // to collect. For example, BossCount 0 with PrizeCount 2 skips the prompt and opens the
        // window so the prize can be claimed.
        if (Singleton<BossLevelMgr>.Instance.BossCount <= 0 && Singleton<BossLevelMgr>.Instance.PrizeCount <= 0)
        {
            string content = GameMessage.GetLang("NoneBossExist");
            string cancel = GameMessage.GetLang("Cancel");
            string ok = GameMessage.GetLang("GotoNow");
            // Cancel does nothing. The confirm button goes to the main adventure through
            // OpenRiskLevelWindow, which runs the Level unlock check again.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(content, cancel, ok, () => { }, () => { DefaultOpen.OpenRiskLevelWindow(AdventureType.Main); }, false);
            return;
        }
        // Reached only when a boss or a prize exists.
        WindowManager.Instance.OpenAndRecordAllOpen<BossLevelWindow>(BaseWindowWrapper<BossLevelWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 世界Boss
    /// </summary>
    public static void OpenWorldBossWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.WorldBoss, true))
        {
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<WorldBossWindow>(BaseWindowWrapper<WorldBossWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion Boss战
    #region 活动
    public static void OpenSigninWindow()
    {
        // The only gate in this class that passes false as the second argument of IsReadyOrUnlock.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Activitys, false))
        {
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<ActSignWindow>(BaseWindowWrapper<ActSignWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 活动
    #region 每周任务
    /// <summary>
    /// 至尊试炼
    /// </summary>
    public static void OpenTrialWindow()
    {
        // The trial selection window is gated by the NormalTrial unlock type.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.NormalTrial, true))
        {
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<TrialSelectWindow>(BaseWindowWrapper<TrialSelectWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 深渊本周活动显示
    /// </summary>
    public static void OpenTDWindow()
    {
        // The weekly abyss info window has its own Boss_Week gate.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Boss_Week, true))
        {
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<TDInfoWindow>(BaseWindowWrapper<TDInfoWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 每周任务
    #region 冒险
    /// <summary>
    /// 大富翁
    /// </summary>
    public static void OpenRichRiskWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.RichAdventure, true))
        {
            return;
        }
        // The map is requested from the server before anything opens.
        PluginSingleton<RichRiskMgr>.Instance.Send_GetRichRiskMap();
        // RichRiskWindow.OpenRichRiskWindow runs once, through a one-shot handler on GetMapCall,
        // after the map reply arrives.
        EventDelegate.Add(PluginSingleton<RichRiskMgr>.Instance.GetMapCall, () =>
        {
            RichRiskWindow.OpenRichRiskWindow();
        }, true);
    }
    /// <summary>
    /// 寻塔探秘
    /// </summary>
    public static void OpenMazeWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Search, true))
        {
            return;
        }
        // The maze and the maze reward window share the Search unlock type.
        WindowManager.Instance.OpenAndRecordAllOpen<SearchLevelWindow>(BaseWindowWrapper<SearchLevelWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 猎魔之路
    /// </summary>
    public static void OpenMazeRewardWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Search, true))
        {
            return;
        }
        // Uses the same Search gate as OpenMazeWindow but opens the reward window.
        WindowManager.Instance.OpenAndRecordAllOpen<SearchLevelRewardWindow>(BaseWindowWrapper<SearchLevelRewardWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 国服登塔
    /// </summary>
    public static void OpenClimbTowerWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ClimbTower, true))
        {
            return;
        }
        // The climb tower info window is gated by the ClimbTower unlock type.
        WindowManager.Instance.OpenAndRecordAllOpen<ClimbTowerInforWindow>(BaseWindowWrapper<ClimbTowerInforWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 日服登塔
    /// </summary>
    public static void OpenActivityTowerWindow()
    {
        // This tower is gated by player level instead of UnlockFunctionMgr. The required level
        // comes from the ActivityTowerOpenLevel general setting, which falls back to 0 when the
        // key is absent.
        if (!PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(RefGeneral.GetIntValue("ActivityTowerOpenLevel",0), true))
        {
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<ClimbTowerInforJpWindow>(BaseWindowWrapper<ClimbTowerInforJpWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 魔神准备界面
    /// </summary>
    public static void OpenEndlessPrepareWindow()
    {
        // No gate and no resource bar; the prepare window is opened and recorded on its own.
        WindowManager.Instance.OpenAndRecordAllOpen<ClimbTowerPrepareWindow>(BaseWindowWrapper<ClimbTowerPrepareWindow>.instance);
    }
    /// <summary>
    /// 日服登塔准备界面
    /// </summary>
    public static void OpenActivityTowerPrepareWindow()
    {
        // The same pattern as the prepare window above, for the other tower's prepare window.
        WindowManager.Instance.OpenAndRecordAllOpen<ClimbTowerPrepareEnWindow>(BaseWindowWrapper<ClimbTowerPrepareEnWindow>.instance);
    }

    /// <summary>
    /// 元素本（聚灵本）
    /// </summary>
    public static void OpenElementLevel()
    {
        // The element dungeon checks its unlock first, then the gem capacity.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Element, true))
        {
            return;
        }
        //检查宝石上限
        if (PluginSingleton<ItemMgr>.Instance.CheckLimitGem(true))
        {
            // Stops when CheckLimitGem reports the gem limit is reached, so the element window
            // stays closed.
            return;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<ElementSelectWindow>(BaseWindowWrapper<ElementSelectWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 冒险结束
    #region 消息 聊天 设置
    /// <summary>
    /// 邮件
    /// </summary>
    public static void OpenMailWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Mail , true))
        {
            return;
        }
        // Mail and the chat window below each open through the wrapper's static Open after their
        // own unlock check.
        BaseWindowWrapper<MailWindow>.Open();
    }
    /// <summary>
    /// 聊天
    /// </summary>
    public static void OpenChatWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Chat , true))
        {
            return;
        }
        // The bare chat open, also used as the last step of the typed overload below.
        BaseWindowWrapper<ChatWindow>.Open();
    }
    /// <summary>
    /// 聊天
    /// </summary>
    public static void OpenChatWindow(ChatType _type, string _name)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Chat , true))
        {
            return;
        }
        // For friend chat the window switches to a private conversation with _name. For any other
        // type _name is ignored and only the channel changes.
        if (_type == ChatType.ChatFriends)
            BaseWindowWrapper<ChatWindow>.instance.SwitchToPrivateChat(_name);
        else
        {
            BaseWindowWrapper<ChatWindow>.instance.SwitchChatType(_type);
        }
        // The tab is set on the window instance before it is opened. OpenChatWindow() repeats the
        // Chat unlock check, which already passed above.
        OpenChatWindow();
    }
    /// <summary>
    /// 设置窗口
    /// </summary>
    public static void OpenGameSetWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Setting , true))
        {
            return;
        }
        // The settings window opens through the wrapper's static Open after the Setting unlock
        // check.
        BaseWindowWrapper<SettingWindow>.Open();
    }
    #endregion 消息 聊天 设置
    #region 人物信息
    public static void OpenPlayerWindow()
    {
        // The player detail window opens without any unlock check.
        BaseWindowWrapper<PlayerDetialWindow>.Open();
    }

    #endregion
    #region 队伍
    /// <summary>
    /// 默认打开出战队伍配置界面
    /// </summary>
    public static void OpenNormalTeamWindow()
    {
        // Opens the team window on the Normal team type, with no unlock check.
        BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.Normal);
    }
    /// <summary>
    /// 默认打开竞技场队伍配置界面
    /// </summary>
    public static void OpenArenaTeamWindow()
    {
        // Opens the same team window on the Arena team type.
        BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(TeamType.Arena);
    }
    /// <summary>
    /// 打开指定队伍配置界面[屏蔽掉]
    /// </summary>
    /// <param name="_type"></param>
    static void OpenTeamWindow(TeamType _type)
    {
        // The private variant passes any TeamType straight to the team window.
        BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(_type);
    }
    #endregion
    #region 主界面
    /// <summary>
    /// 打开主界面
    /// </summary>
    public static void OpenMainWindow()
    {
        // The main window is recorded together with the resource bar, as the full-screen features
        // are.
        WindowManager.Instance.OpenAndRecordAllOpen<MainWindow>(BaseWindowWrapper<MainWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 主界面结束
    #region 关卡详情
    public static void OpenLevelPrepareWindow(int _levelId, RefUniformItem _uniformItem)
    {
        // The level is looked up by id. A failed lookup yields null, which the overload below
        // turns into a silent return.
        RefLevel _level = RefLevel.GetRefLevel(_levelId);
        OpenLevelPrepareWindow(_level, _uniformItem);
    }
    public static void OpenLevelPrepareWindow(RefLevel _level, RefUniformItem _uniformItem)
    {
        if (_level == null)
        {
            return;
        }
        // This gate uses LevelMgr.IsOpenLevel on the specific level instead of a feature unlock
        // type.
        if (!PluginSingleton<LevelMgr>.Instance.IsOpenLevel(_level, true))
        {
            //需要开启副本
            return;
        }
        //单例
        BaseWindowWrapper<LevelInfoWindow>.instance.OpenLevelInfoWindow(_level, _uniformItem);
    }
    #endregion
    #region 回收
    public static void OpenRecyleWindow()
    {
        // Without an argument the recycle window opens on the Gem type.
        OpenRecyleWindow(Recyle_Type.Gem);
    }
    public static void OpenRecyleWindow(Recyle_Type _type)
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Recyle, true))
        {
            return;
        }
        // The recycle window's DefaultOpen receives the requested type after the Recyle unlock
        // check.
        BaseWindowWrapper<RecyleWindow>.instance.DefaultOpen(_type);
    }
    #endregion 回收
    #region 守护神
    public static void OpenGuardianWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guardian , true))
        {
            return;
        }
        // The guardian window is recorded without a resource bar.
        WindowManager.Instance.OpenAndRecordAllOpen<GuardianWindow>(BaseWindowWrapper<GuardianWindow>.instance);
    }
    #endregion
    #region 天空竞技场
    /// <summary>
    /// 天空竞技场
    /// </summary>
    public static void OpenSkyArenaWindow()
    {
       if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.SkyArena, true))
        {
            return;
        }
        // The sky arena opens with the resource bar after the SkyArena unlock check.
        WindowManager.Instance.OpenAndRecordAllOpen<SkyArenaWindow>(BaseWindowWrapper<SkyArenaWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion
    #region 勇者竞技场
    /// <summary>
    /// 打开勇者竞技场排位赛
    /// </summary>
    public static void OpenHonorArenaWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.HonorArena, true))
        {
            return;
        }
        // InitOpenEvent is called on the window before it is opened and recorded; the final window
        // below follows the same order.
        BaseWindowWrapper<HonorArenaWindow>.instance.InitOpenEvent();
        WindowManager.Instance.OpenAndRecordAllOpen<HonorArenaWindow>(BaseWindowWrapper<HonorArenaWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 打开勇者竞技场决赛
    /// </summary>
    public static void OpenHonorArenaFinalWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.HonorArena, true))
        {
            return;
        }
        BaseWindowWrapper<HonorArenaFinalWindow>.instance.InitOpenEvent();
        // The final uses the same HonorArena unlock as the ranking stage, so both open under one
        // gate.
        WindowManager.Instance.OpenAndRecordAllOpen<HonorArenaFinalWindow>(BaseWindowWrapper<HonorArenaFinalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion
    #region 天梯战
    public static void OpenLadderArenaWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.LadderArena , true))
        {
            return;
        }
        //先判断周期
        if (PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.state == 0)
        {
            // A season state of 0 stops the open and shows a prompt built from the world boss
            // fight-end text, with null button labels.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$Win_WorldBoss_FightcEndTip"), null, null, false);
            return;
        }
        // Reached only when the ladder season state is non-zero.
        WindowManager.Instance.OpenAndRecordAllOpen<TeamArenaWindow>(BaseWindowWrapper<TeamArenaWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion
    #region 公会
    /// <summary>
    /// 打开公会窗口
    /// </summary>
    public static void OpenGuildWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guild , true))
        {
            return;
        }
        // The guild info is requested first, because the decision depends on whether the player
        // has a guild.
        PluginSingleton<GuildMgr>.Instance.Send_RequireGuildInfo();
        // CheckGuildWindow runs once, as a one-shot handler on GetInfoCallback, after the guild
        // info reply updates GuildMgr.
        EventDelegate.Add(PluginSingleton<GuildMgr>.Instance.GetInfoCallback, CheckGuildWindow, true);
    }
    /// <summary>
    /// 检查公会窗口
    /// </summary>
    static void CheckGuildWindow()
    {
        // An sid of 0 means the player has no guild. The check then moves to the cooldown; with a
        // guild, the code enters the guild stage.
        if (PluginSingleton<GuildMgr>.Instance.guildInfo.sid == 0)
        {
            //窗口
            if (PluginSingleton<GuildMgr>.Instance.surplusTime <= 0)
            {
                // With no cooldown left (surplusTime zero or below) the guild search window opens
                // with the resource bar.
                WindowManager.Instance.OpenAndRecordAllOpen<GuildQueryWindow>(BaseWindowWrapper<GuildQueryWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
            }
            else
            {
                //冷却时间内不可以申请公会,或建立公会
                GameMessage.ShowMessage("CannotUseGuild", TimeUtil.SecondsToTime_Twe(PluginSingleton<GuildMgr>.Instance.surplusTime));
            }
        }
        else
        {
            // With a guild, a ReturnGuild message is sent carrying GuildStage.EnterGuildStage as
            // the action to run.
            Send.SendMsg(SendType.ReturnGuild, new System.Action(GuildStage.EnterGuildStage));
        }
    }
    /// <summary>
    /// 打开公会商店
    /// </summary>
    public static void OpenGuildShopWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Guild, true))
        {
            return;
        }
        // The guild shop also needs fresh guild info before deciding, so it uses the same
        // request-then-callback pattern.
        PluginSingleton<GuildMgr>.Instance.Send_RequireGuildInfo();
        EventDelegate.Add(PluginSingleton<GuildMgr>.Instance.GetInfoCallback, CheckGuildShopWindow, true);
    }
    /// <summary>
    /// 查看公会是否存在 - 公会商店
    /// </summary>
    static void CheckGuildShopWindow()
    {
        if (PluginSingleton<GuildMgr>.Instance.guildInfo.sid == 0)
        {
            // Without a guild (sid 0) only a message is shown.
            GameMessage.ShowMessage("HaveNotGuildYet");
        }
        else
        {
            // With a guild the static shop window opens on the Guild store type.
            BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow( StoreType.Guild );
        }
    }
    #endregion 公会结束
    #region 公会副本
    /// <summary>
    /// 公会副本
    /// </summary>
    public static void OpenGuildDungeonWindow()
    {
        // There is no unlock check here. The dungeon list is requested, and
        // GuildDungeonWindow.Open is registered one-shot on DungeonListCall.
        PluginSingleton<GuildDungeonMgr>.Instance.Send_QueryGuildDungeonList();       // open in call~
        EventDelegate.Add(PluginSingleton<GuildDungeonMgr>.Instance.DungeonListCall, BaseWindowWrapper<GuildDungeonWindow>.Open, true);
    }
    /// <summary>
    /// 公会副本-关卡
    /// </summary>
    /// <param name="_refID"></param>
    public static void OpenGuildDungeonLevelWindow(int _refID)
    {
        PluginSingleton<GuildDungeonMgr>.Instance.Send_QueryGuildLevelList( _refID );        // open in call~
        // The lambda captures _refID so the level window opens for the same dungeon that was
        // queried, once the level list reply arrives.
        EventDelegate.Add(PluginSingleton<GuildDungeonMgr>.Instance.DungeonLevelCall, () =>
        {
            BaseWindowWrapper<GuildLevelWindow>.instance.OpenGuildLevel(_refID);
        }, true);
    }
    #endregion 公会副本结束
    #region 公会捐赠
    /// <summary>
    /// 公会捐赠
    /// </summary>
    public static void OpenGuildDonateWindow(GuildBuildingType _type)
    {
        // The donation window opens directly for the given building type, with no unlock check.
        BaseWindowWrapper<GuildDonateWindow>.instance.OpenGuildDonateWindow(_type);
    }
    #endregion 公会捐赠结束
    #region 公会战
    /// <summary>
    /// 公会战交战
    /// </summary>
    public static void OpenGuildWarWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.GuildWar , true))
        {
            return;
        }

        // After the GuildWar unlock check no window opens; only a system notice is shown, on the
        // StaticUI message window type.
        GameMessage.ShowSystemNotice( GameMessage.GetLang( "WaitForGuildWarFinal" ) , MessageWindowType.StaticUI );
    }
    /// <summary>
    /// 公会战 决赛 赛程表
    /// </summary>
    public static void OpenGuildWarFinalWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.GuildWar , true))
        {
            return;
        }
        // The final schedule and the final seeding windows below share the GuildWar gate.
        BaseWindowWrapper<GuildWarFinalPlanWindow>.Open();
    }
    /// <summary>
    /// 公会赛  决赛  参赛权排序
    /// </summary>
    public static void OpenGuildWarFinalInitialWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.GuildWar , true))
        {
            return;
        }
        BaseWindowWrapper<GuildWarFinalInitialWindow>.Open();
    }
    #endregion 公会战结束
    #region 占卜
    /// <summary>
    /// 元素召唤
    /// </summary>
    public static void OpenSpecialDivination()
    {
        // Neither summoning entry has an unlock check; each is recorded with the resource bar.
        WindowManager.Instance.OpenAndRecordAllOpen<SpecialDivinationWindow>(BaseWindowWrapper<SpecialDivinationWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    /// <summary>
    /// 英雄召唤
    /// </summary>
    public static void OpenSpecialDivinationElement()
    {
        WindowManager.Instance.OpenAndRecordAllOpen<SpecialDivinationElementWindow>(BaseWindowWrapper<SpecialDivinationElementWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
    #endregion 占卜结束
    #region 水晶
    public static void OpenRechargeWindow()
    {
        bool isTenXun = false;
        if (isTenXun)
        {
            //请求腾讯余额
            Singleton<ShopBuyCrystalMgr>.Instance.GetTencentPayBalance(0);
            EventDelegate.Add(Singleton<ShopBuyCrystalMgr>.Instance.GetTencentPayBalanceCallback, Singleton<ShopBuyCrystalMgr>.Instance.OpenShopBuyCrystalWindow, true);
        }
        else
        {
            // Opens the crystal purchase window right away.
            Singleton<ShopBuyCrystalMgr>.Instance.OpenShopBuyCrystalWindow();
        }
    }
    /// <summary>
    /// 首充大礼包
    /// </summary>
    public static void OpenFirstBuyWindow()
    {
        // The first-purchase window opens and is recorded without a resource bar or unlock check.
        WindowManager.Instance.OpenAndRecordAllOpen<FirstBuyWindow>(BaseWindowWrapper<FirstBuyWindow>.instance);
    }
    #endregion 购买水晶结束
    #region 试炼
    /// <summary>
    /// 试炼
    /// </summary>
    public static void OpenChampionshipWindow()
    {
        // Both states are read before the end check, because an ended championship still opens
        // while a reward is pending or someone is still fighting.
        bool haveReward = Singleton<ChampionshipMgr>.Instance.IsExistReward();   //战场没结束一定有奖励的
        bool isStillFighting = Singleton<ChampionshipMgr>.Instance.IsStillFighting();  //战场未结束，还有人物在上面
        // The end message and the return to the top scene happen only when all three hold: the
        // championship is over, there is no reward, and no one is still fighting.
        if (Singleton<ChampionshipMgr>.Instance.IsChampionshipEnd() && !haveReward && !isStillFighting)
        {
            GameMessage.ShowMessage("ChampionshipIsEnd");
            WinMsg.SendMsg(WinMsgType.TopSceneWindow);
            return;
        }
        // A player already in a room goes to the ready window; otherwise the championship window
        // opens.
        if (Singleton<ChampionshipMgr>.Instance.IsAlreadyEnterRoom())
        {
            BaseWindowWrapper<ChampionshipReadyWindow>.instance.OpenWindow();
        }
        else
        {
            BaseWindowWrapper<ChampionshipWindow>.Open();
        }
    }
    #endregion 试炼结束
    public static void OpenHappySevenWindow()
    {
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.HappySeven, true))
        {
            return;
        }
        // The HappySeven window opens after its unlock check.
        BaseWindowWrapper<HappySevenWindow>.instance.OpenWindow();
    }
    #region 一键完成、购买、继续
    /// <summary>
    /// 点击打开购买金币窗口
    /// </summary>
    public static void OpenBuyGoldWindow()
    {
        // The gold purchase window is gated by the Sacrifice unlock type.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Sacrifice, true))
        {
            return;
        }
        BaseWindowWrapper<BuyGoldWindow>.Open();
    }
    /// <summary>
    /// 弹购买卡牌窗
    /// </summary>
    public static void PopToBuyCardNum()
    {
        // The number of card capacity purchases made so far picks the price row.
        int needBuyCardNumTimes = PluginSingleton<GameSettingMgr>.Instance.hasBuyCardLimitNum;
        int max_count = RefCrystalPrice.GetMaxIndex();
        // The row index is capped at the table's max index. For example, with 12 purchases and a
        // max index of 10, row 10 is used, so later purchases keep the last price.
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( needBuyCardNumTimes > max_count ? max_count : needBuyCardNumTimes );
        //获取单次购买数量
        int buyCardNum = RefFactor.GetRefFactor("OwnLimitCardAdd").Value;

        // The dialog text gets the crystal price and the number of slots one purchase adds. The
        // cancel action is empty.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConfirmCostCardNum", priceRef.BuyOwnLimitCard, buyCardNum), () =>
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal( priceRef.BuyOwnLimitCard , true ))
            {
                // The buy request is sent only if CheckConsumeCrystal confirms enough crystals for
                // the displayed price.
                Launch.session.Send( c2g.make_C0b06_BuyGridLimit.Make( SettingType.BuyMyCardLimit ) );
            }
        }, () =>
        {
        }, false);
    }
    /// <summary>
    /// 弹装备购买窗口
    /// </summary>
    public static void PopToBuyEquipNum()
    {
        int needBuyEquipNumTimes = PluginSingleton<GameSettingMgr>.Instance.hasBuyEquipLimitNum;
        int max_count = RefCrystalPrice.GetMaxIndex();
        // The same cap as for cards: the equipment purchase count is limited to the table's max
        // index before the lookup.
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( needBuyEquipNumTimes > max_count ? max_count : needBuyEquipNumTimes );
        int buyEquipNum = RefFactor.GetRefFactor("OwnLimitEquipAdd").Value;//获取单次购买数量

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConfirmCostEquipNum", priceRef.BuyOwnLimitEquip, buyEquipNum), () =>
        {

            if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal( priceRef.BuyOwnLimitEquip , true ))
            {
                // Sent only after the crystal check passes, with the equipment setting type.
                Launch.session.Send( c2g.make_C0b06_BuyGridLimit.Make( SettingType.BuyMyEquipLimit ) );
            }
        }, () =>
        {
        }, false);
    }
    /// <summary>
    /// 弹宝石购买窗口
    /// </summary>
    public static void PopToBuyGemNum()
    {
        int needBuyGemNumTimes = PluginSingleton<GameSettingMgr>.Instance.hasBuyGemLimitNum;
        // Unlike the card and equipment popups, the gem purchase count is passed to the lookup
        // without the max-index cap.
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( needBuyGemNumTimes ); 
        int buyGemNum = RefFactor.GetRefFactor("OwnLimitGemAdd").Value;//获取单次购买数量

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConfirmCostGemNum", priceRef.BuyOwnLimitGem, buyGemNum), () =>
        {

            if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal( priceRef.BuyOwnLimitGem , true ))
            {
                // Sent only after the crystal check, with the gem setting type.
                Launch.session.Send( c2g.make_C0b06_BuyGridLimit.Make( SettingType.BuyMyGemLimit ) );
            }
        }, () => { }, false);
    }
    /// <summary>
    /// 购买活力弹窗
    /// </summary>
    public static void PopToBuyActivity()
    {
        RefVIP riginfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        // Today's energy purchase count picks the price row and also feeds the remaining-count
        // calculation below.
        int buyTimes = PluginSingleton<DailyRefreshValueMgr>.Instance.powerRecoverRefreshInfo.buyTimes;
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( buyTimes ); 
        //剩余购买次数
        int surpluBuy = riginfo.DailyFrequencyBuyEnergy - PluginSingleton<DailyRefreshValueMgr>.Instance.powerRecoverRefreshInfo.buyTimes;
        // Uses a strict greater-than, so a player whose energy equals the maximum can still buy;
        // only energy above it blocks.
        bool  isMaxActivity = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity > PluginSingleton<PlayerInforMgr>.Instance.GetMaxActivity();
        if (isMaxActivity)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("ActivityReachMax"));
            return;
        }
        // Remaining purchases are the VIP daily allowance minus today's purchases. For example, an
        // allowance of 5 with 3 bought leaves 2, and the confirm dialog is shown.
        if (surpluBuy > 0)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.AppendFormat(GameMessage.GetLang("IfBuyActivity"), priceRef.BuyEnergyPrice, priceRef.BuyEnergy);
            str.AppendLine();
            str.AppendFormat(GameMessage.GetLang("TodayBuyTimes"), PluginSingleton<DailyRefreshValueMgr>.Instance.powerRecoverRefreshInfo.buyTimes);
            // When both Facebook flags are on, the prompt is told to show its request-energy
            // button before it opens.
            if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
                BaseWindowWrapper<SystemPromptWindow>.instance.isShowRequestEnergyBt = true;
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(str.ToString(), () =>
            {
                if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(priceRef.BuyEnergyPrice, true))
                {
                    // One energy purchase is sent after the crystal check passes.
                    PluginSingleton<PlayerInforMgr>.Instance.Send_BuyActivity(1);
                }
            }, () =>
            {
            });
        }
        else if (PluginSingleton<VersionMgr>.Instance.openVipView && riginfo.IsMaxLv == false)
        {
            // Out of purchases with the VIP view open and VIP not at max level: the prompt offers
            // to go to recharge.
            if (PluginSingleton<VersionMgr>.Instance.enFaceBook && PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
                BaseWindowWrapper<SystemPromptWindow>.instance.isShowRequestEnergyBt = true;
            // The confirm button is OpenRechargeWindow, so the player goes to the crystal shop.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuyActivityChanceLimit"),GameMessage.GetLang("Cancel"),GameMessage.GetLang("GotoNow") , () => { }, OpenRechargeWindow);
        }
        else
        {
            // Reached when no purchases are left and the VIP upsell does not apply.
            GameMessage.ShowMessage("BuyActivityChanceLimit1");//未到达该VIP可购买次数上限
        }
    }
    /// <summary>
    /// 弹出购买金币窗
    /// </summary>
    public static void PopToBuyGold()
    {
        // count is the number of the next purchase. For example, with 2 gold purchases made, count
        // is 3 and the cost and gain are computed for one purchase starting there.
        int count = PluginSingleton<ActivityMgr>.Instance.BuyGoldTimes + 1;
        int remain = PluginSingleton<ActivityMgr>.Instance.SurplusBuyGoldTimes;
        int price = RefSacrificeInfo.GetSacrificeTotalCost( count , 1 );
        int buyall = RefSacrificeInfo.GetGetSacrificeTotalGain( count , 1 );
        // Only exactly zero remaining purchases blocks here. The message depends on whether the
        // VIP view is enabled.
        if (remain == 0)
        {
            if (PluginSingleton<VersionMgr>.Instance.openVipView)
            {
                //购买活力点次数已用完，提升VIP等级增加购买次数。 
                GameMessage.ShowMessage("BuyGoldChanceLimit");
            }
            else {
                //未到达该VIP可购买次数上限
                GameMessage.ShowMessage("BuyGoldChanceLimit1");
            }
            return;
        }
        string content = GameMessage.GetLang("IfBuyGold", price, buyall) + "\n"
            + GameMessage.GetLang("TodayBuyTimes", PluginSingleton<ActivityMgr>.Instance.BuyGoldTimes);
        // The confirm action calls DoSacrifice directly; this popup does no crystal check of its
        // own.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(content, PluginSingleton<PlayerInforMgr>.Instance.DoSacrifice, () => { });
    }
    /// <summary>
    /// 购买技能点一键弹框
    /// </summary>
    public static void PopToBuySkillPoint()
    {
        int buyTimes = PluginSingleton<DailyRefreshValueMgr>.Instance.skillPointRecoverRefreshInfo.buyTimes;
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( buyTimes );
        // As with energy, the block uses a strict greater-than against the skill point maximum.
        bool isMax = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.skillPoint > PluginSingleton<DailyRefreshValueMgr>.Instance.Max_Skill_Point;
        if (isMax)
        {
            GameMessage.ShowMessage("SkillPointReachMax");
            return;
        }
        // The purchase count is compared with the VIP daily skill point allowance. Equal or above
        // shows the no-chance message.
        if (buyTimes >= PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyFrequencyBuySkillPoint)
        {
            GameMessage.ShowMessage("BuySkillPointNotChance");
            return;
        }
        // Template arguments in order: points gained, crystal price, purchases already made today.
        string content = string.Format(GameMessage.GetLang("AreYouSureBuySP"), priceRef.BuySkillPoint, priceRef.BuySkillPointPrice, buyTimes);

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(content, () =>
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal( priceRef.BuySkillPointPrice , true ))
            {
                // One skill point purchase is sent after the crystal check.
                PluginSingleton<PlayerInforMgr>.Instance.Send_C022a_BuySkillPoint(1);
            }
        }, () => { });
    }
    /// <summary>
    /// 深渊购买外勤场次弹窗
    /// </summary>
    public static void PopToBuyTDActivity()
    {
        RefVIP riginfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        int buyTimes = PluginSingleton<DailyRefreshValueMgr>.Instance.tdActivityRefreshInfo.buyTimes;
        RefCrystalPrice priceRef = RefCrystalPrice.GetRefCrystalPrice( buyTimes );
        //剩余购买次数
        int surpluBuy = riginfo.TDActivityBuyTimes - buyTimes;
        // Blocks only when the current TD activity is above the daily amount from GeneralDefine.
        bool isMaxActivity = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.tdActivity > PluginSingleton<GeneralDefine>.Instance.DailyTDActivity;
        if (isMaxActivity)
        {
            GameMessage.ShowMessage("TD_Mine_Reach_Max");
            return;
        }
        if (surpluBuy > 0)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.AppendFormat(GameMessage.GetLang("TD_Mine_Buy_Tip"), priceRef.BuyTdActivityPrice);
            str.AppendLine();
            str.AppendFormat(GameMessage.GetLang("TodayBuyTimes"), buyTimes);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(str.ToString(), () =>
            {
                if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(priceRef.BuyTdActivityPrice, true))
                {
                    // The purchase goes through GuildTDMgr, not PlayerInforMgr, after the crystal
                    // check passes.
                    PluginSingleton<GuildTDMgr>.Instance.Send_C1212_GuildTD_BuyFightTimes(1);
                }
            }, () =>
            {
            });
        }
        else if (PluginSingleton<VersionMgr>.Instance.openVipView && riginfo.IsMaxLv == false)
        {
            // With no purchases left and VIP not maxed, the prompt's confirm button leads to
            // recharge.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuyTDActivityChanceLimit"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), () => { }, OpenRechargeWindow);
        }
        else
        {
            // Reached when no purchases are left and the VIP upsell does not apply.
            GameMessage.ShowMessage("BuyTDActivityChanceLimit1");//未到达该VIP可购买次数上限
        }
    }
    /// <summary>
    /// 直接卖出测试卡牌
    /// </summary>
    public static void CheckGoldCard()
    {
        System.Collections.Generic.List<ItemInfo> cardList = new System.Collections.Generic.List<ItemInfo>();
        // Scans every item in ItemMgr.itemList and gathers those whose use type is GoldCard.
        foreach (var item in PluginSingleton<ItemMgr>.Instance.itemList.Values)
        {
            // Null entries in the item map are skipped so refItem is never read on them.
            if (item == null)
            {
                continue;
            }
            if (item.refItem.ItemUseType == ItemUseType.GoldCard)
            {
                cardList.Add(item);
                continue;
            }
        }
        // With no gold cards found nothing opens.
        if (cardList.Count == 0)
        {
            return;
        }
        // The collected list is handed to the sell window, which is opened only when at least one
        // card exists.
        BaseWindowWrapper<SellMoneyWindow>.instance.OpenWindow(cardList);
    }
    #endregion
}
