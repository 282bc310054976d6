/*
 * Builds and runs the activity window: a scrolling column of tab toggles, one per activity kind.
 * Each tab is cloned from one shared template and tied to a separate sub-window, which is opened
 * by name when its toggle turns on. RefreshTabList is the hub. It decides which tabs are visible
 * from ActivityMgr, version and unlock state, lets each visible tab join tabList and rebuild its
 * label and sort key, sorts the list and reselects a current tab. The packet, window-message and
 * red-tag hooks added in OnPreOpen and removed in OnPreClose all lead back to RefreshTabList or to
 * one tab's red tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using CrystalNetClient;
using core;
using core.ProtoEnum;


//活动信息
public class ActivityWindow : BaseWindowWrapper<ActivityWindow>
{
    #region 字段+变量

    public static int MAX_ITEM_NUM = 5;
    /// <summary>
    /// Number of tab titles treated as one page. With this many titles or fewer, both arrows are
    /// hidden. The arrow step is measured against the titles beyond this count.
    /// </summary>
    const int OnePageTitleNum = 4;
    /// <summary>
    /// Tab prefab that OnInitUIControlLogic looks up and then clones once per TabGroup. It is
    /// static, so it holds whatever the latest initialization found.
    /// </summary>
    static GameObject Tab_Template;

    //控件变量s
    private int totalTitleNum = 0;

    //判斷等級競賽的排行是否顯示紅點
    bool isLvRedPointShow = false;
    //判断等级竞赛是否开放、排行榜数据是否已刷新结束
    bool levelRankOver = true;
    //判斷戰力競賽的排行是否顯示紅點
    public bool isPowerRedPointShow = false;
    //判断战力竞赛是否开放、排行榜数据是否已刷新结束
    public bool powerRankOver = true;
    #region 頁籤定義
    //衝刺等級TAB
    private TabGroup sprintLevelTab = new TabGroup();
    // 消费有奖传送门
    private TabGroup consumeRwdTab = new TabGroup();
    // 等级投资TAB
    private TabGroup investmentTab = new TabGroup();
    // 呼朋唤友
    private TabGroup callFriendTab = new TabGroup();
    // 累积充值成就
    private TabGroup accRechargeTab = new TabGroup();
    //高額儲值獲取矩陣
    private TabGroup arGetCardTab = new TabGroup();
    // 单笔储值成就
    private TabGroup onceRechargeTab = new TabGroup();
    // 倍数兑换
    private TabGroup rebateStoreTab = new TabGroup();
    // 娴熟占卜
    private TabGroup divinationTab = new TabGroup();
    // 充值抽奖
    private TabGroup rechargeDrawTab = new TabGroup();
    // 消费抽奖
    private TabGroup consumeDrawTab = new TabGroup();
    // 新服七日
    private TabGroup newServerTab = new TabGroup();
    // 等级竞赛
    private TabGroup levelCompetitionTab = new TabGroup();
    // 战力竞赛
    private TabGroup powerCompetitionTab = new TabGroup();
    // 神龙回归
    private TabGroup playerReturnTab = new TabGroup();
    // 节日福利
    private TabGroup festivalCollectTab = new TabGroup();
    // 烈焰金战
    private TabGroup flameGoldRankTab = new TabGroup();
    // 时间限购
    private TabGroup limitGetTab = new TabGroup();
    // VIP豪礼
    private TabGroup vipAwardTab = new TabGroup();
    // 等级豪礼
    private TabGroup collectRewardTab = new TabGroup();
    // 道具兑换
    private TabGroup exchangeTab = new TabGroup();
    //寻宝玩法
    private TabGroup treasureHunt = new TabGroup();
    // 天命抽卡
    private TabGroup fateDrawTab = new TabGroup();
    // 占星抽卡
    private TabGroup crystalDraw = new TabGroup();
    // 团购活动
    private TabGroup GroupBuyTab = new TabGroup();
    //聚寶至尊活動
    private TabGroup treasureKing = new TabGroup();
    // 精彩活动
    private TabGroup wonderfulAct = new TabGroup();
    // 聚寶每日充值(原每日充漁)
    private TabGroup dailyRecharge = new TabGroup();
    // 三星宝石入口
    private TabGroup guardianThreeMatch = new TabGroup();
    // 天珠
    private TabGroup agateTab = new TabGroup();
    // 盐装兑换
    private TabGroup SaltEquipTab = new TabGroup();
    // 祕境闖塔
    private TabGroup activityTowerTab = new TabGroup();
    // 商店交易
    private TabGroup SamTradeClubTab = new TabGroup();
    // Investment(英雄投资)
    private TabGroup activityInvestmentEnTab = new TabGroup();
    // 转盘抽奖
    private TabGroup RuntableDrawTab = new TabGroup();
    //签到
    private TabGroup signInTab = new TabGroup();
    // 七天登陆
    private TabGroup sevenLoginTab = new TabGroup();
    //等级奖励
    private TabGroup levelRewardTab = new TabGroup();
    // 节日活动
    private TabGroup festivalTab = new TabGroup();
    /// <summary>
    /// Holds only the visible tabs and is rebuilt on every RefreshTabList: cleared, refilled by
    /// TabGroup.Show(true), then sorted by each tab's parent name. Element 0 is the fallback
    /// selection. Because signInTab is always shown, the list has at least one entry after any
    /// refresh.
    /// </summary>
    List<TabGroup> tabList = new List<TabGroup>();

    #endregion
    //页签
    //加个ScrollView是为了滑动页面
    UIPanel tabPanel;
    /// <summary>
    /// Parent of every tab clone. RefreshTabList repositions it and copies its children count into
    /// totalTitleNum, which the arrow logic reads.
    /// </summary>
    UITable tabTable;


    UIButton btnClose;//关闭窗口
    UIButton btnNext;
    UIButton btnPre;
    /// <summary>
    /// Its value runs from 0 at the top to 1 at the bottom of the tab column. The arrow handlers
    /// write it, and its onChange re-checks which arrows show.
    /// </summary>
    UIScrollBar scrollBar;
    UIScrollView scrollView;
    UIButton btnRule;
    /// <summary>
    /// Disabled at init so it does not snap the list by itself. SetCurrentTab calls CenterOn on it
    /// explicitly, and only when the chosen tab lies outside the panel.
    /// </summary>
    UICenterOnChild autoCenter;

    /// <summary>
    /// Selected tab. It is null until the first RefreshTabList, which replaces any value not found
    /// in tabList with tabList[0]. Both SetCurrentTab overloads, SetCurrentTabAtLimitDiv, OnOpen
    /// and TabGroup.OnToggleChanged also write it.
    /// </summary>
    TabGroup currentTab = null;
    #endregion

    /// <summary>
    /// Resolves the controls under the prefab, creates one tab clone per TabGroup and wires the
    /// button and scroll-bar callbacks. The order of the Init calls below only sets the order in
    /// which the clones are created. tabList order comes later, from the sort keys that
    /// RefreshTabView writes.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        tabPanel = uiPrefab.GetChildControl<UIPanel>("UISv_ActivityList/Panel");
        tabTable = tabPanel.gameObject.GetComponentInChildrenFast<UITable>();
        subUIPanels.Add(tabPanel);
        Tab_Template = uiPrefab.GetChildControl<Transform>("UISv_ActivityList/Tge_Tab_Template").gameObject;

        autoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_ActivityList/Panel");
        autoCenter.enabled = false;

        // Each tab gets its own clone of Tab_Template as a child of the table. The eActivityType
        // picks which branch of RefreshTabView builds the tab's name and sort key. The string is
        // the window name that OnToggleChanged passes to WindowManager.
        sprintLevelTab.Init(eActivityType.eAT_QuickLevel, "ActivityQuickLevel", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        investmentTab.Init(eActivityType.eAT_LevelUp, "ActivityInvestment", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        consumeRwdTab.Init(eActivityType.eAT_GiftConsume, "ActivityConsumeGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        callFriendTab.Init(eActivityType.eAT_InviteFriend, "ActivityCallFriend", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        accRechargeTab.Init(eActivityType.eAT_GiftRecharge, "ActivityRechargeGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        arGetCardTab.Init(eActivityType.eAT_GetCard, "ActivityRechargeGetCard", NGUITools.AddChild(this.tabTable.gameObject, ActivityWindow.Tab_Template));
        onceRechargeTab.Init(eActivityType.eAT_DailyRecharge, "ActivityDailyRecharge", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        rebateStoreTab.Init(eActivityType.eAT_RebateActivity, "ActivityRebateStore", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        divinationTab.Init(eActivityType.eAT_DrawCardActivity, "ActivityDivination", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        rechargeDrawTab.Init(eActivityType.eAT_ChargeActivity, "ActivityRechargeDraw", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        consumeDrawTab.Init(eActivityType.eAT_ConsumeActivity, "ActivityConsumeDraw", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        newServerTab.Init(eActivityType.eAT_NewServerPrize, "ActivityNewServer", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        levelCompetitionTab.Init(eActivityType.eAT_LevelRank, "ActivityLevelRank", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        powerCompetitionTab.Init(eActivityType.eAT_PowerRank, "ActivityPowerRank", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        playerReturnTab.Init(eActivityType.eAT_PlayerReturn, "ActivityPlayerReturn", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        festivalCollectTab.Init(eActivityType.eAT_Festival, "ActivityCollect", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        flameGoldRankTab.Init(eActivityType.eAT_FlameGold, "ActivityFlameGold", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        limitGetTab.Init(eActivityType.eAT_ExclusiveActivity, "ActivityLimitGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        vipAwardTab.Init(eActivityType.eAT_Vip, "ActivityVipGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        collectRewardTab.Init(eActivityType.eAT_LevelActivity, "ActivityCollectGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        exchangeTab.Init(eActivityType.eAT_ExchangeActivity, "ActivityExchangeGift", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        treasureHunt.Init(eActivityType.eAT_TreasureHunt, "ActivitySearch", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        fateDrawTab.Init(eActivityType.eAT_FateDrawCard, "ActivityFate", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        crystalDraw.Init(eActivityType.eAT_CrystalDraw, "ActivityCrystalDraw", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        GroupBuyTab.Init(eActivityType.eAT_LimitedTuan, "ActivityLimitTuan", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        treasureKing.Init(eActivityType.eAT_TreasureKing, "ActivityTreasure", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        wonderfulAct.Init(eActivityType.eAT_WonderfulAct, "ActivityNotice", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        dailyRecharge.Init(eActivityType.eAT_DailyRecharge2, "ActivityRecharge", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        guardianThreeMatch.Init(eActivityType.eAT_ThreeMatch, "ThreeMatchWindow", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        agateTab.Init(eActivityType.eAT_Agate, "ActivityBuy", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        SaltEquipTab.Init(eActivityType.eAT_SaltEquip, "ActivityArmoryEn", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        activityTowerTab.Init(eActivityType.eAT_LevelTower, "ActivityTower", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        SamTradeClubTab.Init(eActivityType.eAT_SamTradeClub, "ActivityExchangeEn", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        activityInvestmentEnTab.Init(eActivityType.eAT_InvestmentEn, "ActivityInvestmentEn", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        RuntableDrawTab.Init(eActivityType.eAT_Turntable, "ActivityRuntableDraw", NGUITools.AddChild(tabTable.gameObject, Tab_Template));

        signInTab.Init(eActivityType.eAT_SingIn, "ActivitySingIn", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        sevenLoginTab.Init(eActivityType.eAT_SevenLogin, "ActivitySevenLogin", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        levelRewardTab.Init(eActivityType.eAT_LevelReward, "ActivityLevelReward", NGUITools.AddChild(tabTable.gameObject, Tab_Template));
        festivalTab.Init(eActivityType.eAT_Unfixed, "ActivityFestival", NGUITools.AddChild(tabTable.gameObject, Tab_Template));//动态活动

        scrollBar = uiPrefab.GetChildControl<UIScrollBar>("UISv_ActivityList/ScrollBar");
        scrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_ActivityList/Panel");
        btnNext = uiPrefab.GetChildControl<UIButton>("UISv_ActivityList/Btn_Down");
        btnPre = uiPrefab.GetChildControl<UIButton>("UISv_ActivityList/Btn_Up");

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        // OnReturn is bound here to the close button and again to Launch.OnClickReturn in
        // OnPreOpen, so both paths reset the selection the same way.
        EventDelegate.Set(btnClose.onClick, OnReturn);
        EventDelegate.Set(btnNext.onClick, OnNextClick);
        EventDelegate.Set(btnPre.onClick, OnPreClick);
        // Any change to the scroll bar, from dragging or from the arrow handlers, re-evaluates
        // arrow visibility.
        EventDelegate.Set(scrollBar.onChange, OnScorllBarChange);

        // btnRule is looked up only when the help option is on, so it stays null otherwise.
        if (PluginSingleton<VersionMgr>.Instance.openhelp)
            btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");


    }

    //主窗口添加监听
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each registration in this method has a matching removal in OnPreClose with the same
        // command id, sub id and handler. Change them in pairs so a closed window does not keep
        // reacting to packets. The SanscrtiPrize, crystal, item-exchange, constellation,
        // flame-gold, treasure-hunt and treasure-king updates all lead to a full tab rebuild.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)SanscrtiPrizeAciCmd.s2c_Notify, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)SanscrtiPrizeAciCmd.s2c_Update, OnRefreshRewardIcon);
        // The CaiyunCrystalCmd sub ids are registered under the c2g_SanscrtiPrizeAci command id.
        // The flame-gold, treasure-hunt and treasure-king sub ids below go under
        // c2g_ConstellationAcitvity. OnPreClose removes the same pairs.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)CaiyunCrystalCmd.MSG_C2G_CRYSTAL_NOTIFY, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)CaiyunCrystalCmd.MSG_C2G_CRYSTAL_UPDATED, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ItemExchange, (int)ItemExchangeCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)ConstellationAcitvityCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)ConstellationAcitvityCmd.msg_S2C_UpdateTaskInfo, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)flameGoldAciCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)flameGoldAciCmd.MSG_S2C_UPDATE_GETINFO, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)c2g.Treasure_HuntCmd.MSG_S2C_UPDATE_INFO, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)c2g.Treasure_HuntCmd.MSG_S2C_UPDATE_TASKINFO, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)TreasureKingActivityCmd.MSG_S2C_UPDATE_INFO, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)TreasureKingActivityCmd.MSG_S2C_UPDATE_TASKINFO, OnRefreshRewardIcon);

        // Competition status packets update levelRankOver, powerRankOver and the two red-point
        // flags. Those values decide whether the ranking tabs appear and whether they carry a tag.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_Level_Competition, (int)EventCompetitionCmd.LevelCompeteOpen, OnCheckLvCompetition);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CommandID.c2g_Level_Competition, (int)FightPowerCompeteCmd.FightPowerCompeteOpen, OnCheckPowerCompetition);

        WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
        WinMsg.RegisterMsg(WinMsgType.UpdateExchangeState, OnUpdateExchangeState);

        // Static event, so the handler stays attached until OnPreClose removes it.
        ActivityMgr.onActivityRedTagEvent += OnActivityRedTagEvent;

        // These requests are sent only after the competition handlers above have been registered.
        PluginSingleton<ActivityMgr>.Instance.Send_LvCompetitionClose();//关闭等级竞赛选择界面
        PluginSingleton<ActivityMgr>.Instance.Send_PowerCompetitionClose();//关闭战力竞赛选择界面
        // Uses Add rather than Set, so OnReturn joins the other listeners on the global return
        // click instead of replacing them. OnPreClose removes it again.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    //主窗口关闭监听
    protected override void OnPreClose()
    {
        // Mirrors OnPreOpen step for step. Every removal must name the same command id, sub id and
        // handler as its registration.
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)SanscrtiPrizeAciCmd.s2c_Notify, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)SanscrtiPrizeAciCmd.s2c_Update, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)CaiyunCrystalCmd.MSG_C2G_CRYSTAL_NOTIFY, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_SanscrtiPrizeAci, (int)CaiyunCrystalCmd.MSG_C2G_CRYSTAL_UPDATED, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ItemExchange, (int)ItemExchangeCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)ConstellationAcitvityCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)ConstellationAcitvityCmd.msg_S2C_UpdateTaskInfo, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)flameGoldAciCmd.msg_S2C_UpdateInfo, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)flameGoldAciCmd.MSG_S2C_UPDATE_GETINFO, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)c2g.Treasure_HuntCmd.MSG_S2C_UPDATE_INFO, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)c2g.Treasure_HuntCmd.MSG_S2C_UPDATE_TASKINFO, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)TreasureKingActivityCmd.MSG_S2C_UPDATE_INFO, OnRefreshRewardIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_ConstellationAcitvity, (int)TreasureKingActivityCmd.MSG_S2C_UPDATE_TASKINFO, OnRefreshRewardIcon);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_Level_Competition, (int)EventCompetitionCmd.LevelCompeteOpen, OnCheckLvCompetition);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CommandID.c2g_Level_Competition, (int)FightPowerCompeteCmd.FightPowerCompeteOpen, OnCheckPowerCompetition);

        WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
        WinMsg.UnregisterMsg(WinMsgType.UpdateExchangeState, OnUpdateExchangeState);
        ActivityMgr.onActivityRedTagEvent -= OnActivityRedTagEvent;
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }


    protected override void OnOpen()
    {
        base.OnOpen();
        // Builds the tab list before the activity unlock is marked finished and broadcast to
        // listeners of UnlockFunction.
        RefreshTabList();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.eActivity);
        WinMsg.SendMsg(WinMsgType.UnlockFunction, new object[] { UnlockType.eActivity.ToString() });

        // When activity notices are on, the notice window's type picks currentTab. This only
        // records the choice and changes no toggle. The next RefreshTabList selects that tab if it
        // is in tabList. Notice types not listed leave currentTab as RefreshTabList set it.
        if (PluginSingleton<VersionMgr>.Instance.enActNotice)
            switch (ActNoticeWindow.instance.actNoticeWindowShowType)
            {
                case ActNoticeType.PerdayConsume:
                    currentTab = consumeRwdTab;
                    break;
                case ActNoticeType.AccumRecharge:
                    currentTab = accRechargeTab;
                    break;
                case ActNoticeType.OnceRecharge:
                    currentTab = onceRechargeTab;
                    break;
                case ActNoticeType.TimeLimitDrawCard:
                    currentTab = divinationTab;
                    break;
                case ActNoticeType.RechargeLottery:
                    currentTab = rechargeDrawTab;
                    break;
                case ActNoticeType.ConsumeLottery:
                    currentTab = consumeDrawTab;
                    break;
                case ActNoticeType.FlameGoldRank:
                    currentTab = flameGoldRankTab;
                    break;

            }
    }

    protected override void OnClose() { base.OnClose(); }

    void OnNextClick()
    {
        scrollView.Press(true);

        // Steps by four titles. The bar's 0..1 range covers the totalTitleNum − 4 titles that do
        // not fit on one page, so four titles equal 4/(total − 4) of it. With 12 titles the step
        // is 0.5, taking the value from 0 to 0.5 to 1. Math.Min stops it at exactly 1, which
        // RefreshArrowState needs to hide this arrow. Both arrows are hidden when total ≤ 4, so
        // the divisor is positive while this button can be clicked.
        float deltaProgress = 4f / (totalTitleNum - OnePageTitleNum);
        float currentProgress = (float)System.Math.Min(deltaProgress + scrollBar.value, 1);
        scrollBar.value = currentProgress;
    }

    /// <summary>
    /// Maps a notice type to its tab without touching toggles or scroll position. The choice takes
    /// effect at the next RefreshTabList if that tab is visible. It covers the seven notice types
    /// handled in OnOpen plus SaltEquip, Agate, LevelTower and SamTradeClub. Any other value leaves
    /// currentTab unchanged.
    /// </summary>
    public void SetCurrentTab(ActNoticeType _actNoticeWindowShowType)
    {
        switch (_actNoticeWindowShowType)
        {
            case ActNoticeType.PerdayConsume:
                currentTab = consumeRwdTab;
                break;
            case ActNoticeType.AccumRecharge:
                currentTab = accRechargeTab;
                break;
            case ActNoticeType.OnceRecharge:
                currentTab = onceRechargeTab;
                break;
            case ActNoticeType.TimeLimitDrawCard:
                currentTab = divinationTab;
                break;
            case ActNoticeType.RechargeLottery:
                currentTab = rechargeDrawTab;
                break;
            case ActNoticeType.ConsumeLottery:
                currentTab = consumeDrawTab;
                break;
            case ActNoticeType.FlameGoldRank:
                currentTab = flameGoldRankTab;
                break;
            case ActNoticeType.SaltEquip:
                currentTab = SaltEquipTab;
                break;
            case ActNoticeType.Agate:
                currentTab = agateTab;
                break;
            case ActNoticeType.LevelTowerActivity:
                currentTab = activityTowerTab;
                break;
            case ActNoticeType.SamTradeClubActivity:
                currentTab = SamTradeClubTab;
                break;
        }
    }
    void OnPreClick()
    {
        // Same step as OnNextClick, in the other direction. Math.Max pins the value at exactly 0:
        // with 12 titles, 0.5 − 0.5 gives 0 and the up arrow hides.
        float deltaProgress = 4f / (totalTitleNum - OnePageTitleNum);
        float currentProgress = (float)System.Math.Max(scrollBar.value - deltaProgress, 0);
        scrollBar.value = currentProgress;

    }

    void OnScorllBarChange()
    {
        RefreshArrowState();
    }

    /// <summary>
    /// When every title fits on one page, both arrows hide. Otherwise each arrow shows unless the
    /// bar sits at its own end. The test uses exact equality with 0 and 1. The clamps in the click
    /// handlers and the reset to 0 in RefreshTabList produce exactly those values.
    /// </summary>
    void RefreshArrowState()
    {
        if (totalTitleNum <= OnePageTitleNum)
        {
            btnPre.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(false);
        }
        else
        {
            //左右箭头显示
            btnPre.gameObject.SetActive(scrollBar.value != 0);
            btnNext.gameObject.SetActive(scrollBar.value != 1);
        }
    }

    /// <summary>
    /// Scrolls back to the top and makes the first sorted tab current. Turning its toggle on opens
    /// its window through OnToggleChanged. Show(false) then deactivates that tab's object, turns
    /// its toggle off and closes its window, and only then does the base return run. tabList[0]
    /// exists only after a refresh has run; the RefreshTabList call in OnOpen provides one.
    /// </summary>
    public override void OnReturn()
    {
        scrollView.ResetPosition();
        currentTab = tabList[0];
        currentTab.toggle.value = true;
        currentTab.Show(false);

        base.OnReturn();
    }

    //刷新标签TAB列表
    void RefreshTabList()
    {
        // Clearing first is required. Each Show(true) below appends its tab to this window's
        // tabList through the static instance, so without the clear every refresh would add the
        // visible tabs again.
        tabList.Clear();

        // Each pair follows one pattern. Show sets visibility and membership in tabList.
        // RefreshTabView then rebuilds icon, red tag, name and sort key, and returns at once for a
        // hidden tab. Most conditions ask ActivityMgr whether the activity's icon state is
        // anything other than Hide.
        sprintLevelTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_QuickLevel) != IconShowType.Hide);
        sprintLevelTab.RefreshTabView();

        investmentTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_LevelUp) != IconShowType.Hide);
        investmentTab.RefreshTabView();

        // Consume-reward visibility comes straight from its open flag, and call-friend visibility
        // from a version switch, not from the icon state.
        consumeRwdTab.Show(PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.isOpen);
        consumeRwdTab.RefreshTabView();

        callFriendTab.Show(PluginSingleton<VersionMgr>.Instance.openCallFriend);
        callFriendTab.RefreshTabView();

        accRechargeTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_GiftRecharge) != IconShowType.Hide);
        accRechargeTab.RefreshTabView();

        arGetCardTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_GetCard) != IconShowType.Hide);
        arGetCardTab.RefreshTabView();

        onceRechargeTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_DailyRecharge) != IconShowType.Hide);
        onceRechargeTab.RefreshTabView();

        rebateStoreTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_RebateActivity) != IconShowType.Hide);
        rebateStoreTab.RefreshTabView();

        divinationTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_DrawCardActivity) != IconShowType.Hide);
        divinationTab.RefreshTabView();

        rechargeDrawTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_ChargeActivity) != IconShowType.Hide);
        rechargeDrawTab.RefreshTabView();

        consumeDrawTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_ConsumeActivity) != IconShowType.Hide);
        consumeDrawTab.RefreshTabView();

        newServerTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_NewServerPrize) != IconShowType.Hide);
        newServerTab.RefreshTabView();

        // Both flags start true, so the two ranking tabs stay hidden until a competition packet
        // reports over = false.
        levelCompetitionTab.Show(!levelRankOver);
        levelCompetitionTab.RefreshTabView();

        powerCompetitionTab.Show(!powerRankOver);
        powerCompetitionTab.RefreshTabView();

        playerReturnTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_PlayerReturn) != IconShowType.Hide);
        playerReturnTab.RefreshTabView();

        festivalCollectTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_Festival) != IconShowType.Hide);
        festivalCollectTab.RefreshTabView();

        flameGoldRankTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_FlameGold) != IconShowType.Hide);
        flameGoldRankTab.RefreshTabView();

        limitGetTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_ExclusiveActivity) != IconShowType.Hide);
        limitGetTab.RefreshTabView();

        vipAwardTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_Vip) != IconShowType.Hide);
        vipAwardTab.RefreshTabView();

        collectRewardTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_LevelActivity) != IconShowType.Hide);
        collectRewardTab.RefreshTabView();

        exchangeTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_ExchangeActivity) != IconShowType.Hide);
        exchangeTab.RefreshTabView();

        treasureHunt.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_TreasureHunt) != IconShowType.Hide);
        treasureHunt.RefreshTabView();

        crystalDraw.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_CrystalDraw) != IconShowType.Hide);
        crystalDraw.RefreshTabView();

        // Needs a visible icon and also the treasure-king unlock being ready or done.
        treasureKing.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_TreasureKing) != IconShowType.Hide &&
            PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.eTreasureKing));
        treasureKing.RefreshTabView();

        GroupBuyTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_LimitedTuan) != IconShowType.Hide);
        GroupBuyTab.RefreshTabView();

        wonderfulAct.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_WonderfulAct) != IconShowType.Hide);
        wonderfulAct.RefreshTabView();

        agateTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_Agate) != IconShowType.Hide);
        agateTab.RefreshTabView();

        SaltEquipTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_SaltEquip) != IconShowType.Hide);
        SaltEquipTab.RefreshTabView();

        activityTowerTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_LevelTower) != IconShowType.Hide);
        activityTowerTab.RefreshTabView();

        SamTradeClubTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_SamTradeClub) != IconShowType.Hide);
        SamTradeClubTab.RefreshTabView();

        activityInvestmentEnTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_InvestmentEn) != IconShowType.Hide);
        activityInvestmentEnTab.RefreshTabView();

        RuntableDrawTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_Turntable) != IconShowType.Hide);
        RuntableDrawTab.RefreshTabView();

        dailyRecharge.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_DailyRecharge2) != IconShowType.Hide);
        dailyRecharge.RefreshTabView();

        // Shown when the three-match manager reports it is open or when its unlock check passes.
        guardianThreeMatch.Show(PluginSingleton<ThreeMatchGemMgr>.Instance.isOpen || PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.eThreeMatchGem));
        guardianThreeMatch.RefreshTabView();

        //常规显示的放最后
        signInTab.Show(true);
        // Sign-in is always shown, which keeps tabList non-empty for the tabList[0] fallbacks here
        // and in OnReturn.
        signInTab.RefreshTabView();

        // Fate draw depends only on its unlock, not on any activity icon state.
        fateDrawTab.Show(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.eFate));
        fateDrawTab.RefreshTabView();

        // Seven-login stays visible until the picked-up count equals the prize count. For example,
        // 3 of 7 picked keeps it, and 7 of 7 hides it.
        bool allComplete = PluginSingleton<ActivityMgr>.Instance.sevenLoginData.pickedUp.Count == PluginSingleton<ActivityMgr>.Instance.sevenLoginData.prizeList.Count;
        sevenLoginTab.Show(!allComplete);
        sevenLoginTab.RefreshTabView();

        levelRewardTab.Show(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.eAT_LevelReward) != IconShowType.Hide);
        levelRewardTab.RefreshTabView();

        // The festival tab is shown only while ActivityMgr holds loginPrizes.
        festivalTab.Show(PluginSingleton<ActivityMgr>.Instance.loginPrizes != null);
        festivalTab.RefreshTabView();

        tabTable.Reposition();

        // TabGroup.Sort compares the parent names that RefreshTabView wrote just above, so every
        // visible tab's key is current before the sort.
        tabList.Sort(TabGroup.Sort);

        // Feeds RefreshArrowState and the page step in the arrow handlers.
        totalTitleNum = tabTable.children.Count;

        // Covers the first open, where currentTab is null, and a selected tab that this refresh
        // has just hidden. In both cases the first sorted tab is chosen and the bar returns to the
        // top.
        if (!tabList.Contains(currentTab))
        {
            scrollBar.value = 0;
            currentTab = tabList[0];
        }

        // Called directly so the current tab's window matches its toggle as it stands now. Setting
        // the toggle on afterwards raises onChange, and OnToggleChanged runs again, only if the
        // value actually changes.
        currentTab.OnToggleChanged();
        currentTab.toggle.value = true;


        // Arrow visibility depends on the new totalTitleNum and on the bar value, which may have
        // been reset to 0 above.
        RefreshArrowState();

    }

    /// <summary>
    /// Unlike the ActNoticeType overload, this turns the chosen tab's toggle on at once, which
    /// opens its window through OnToggleChanged. Types not listed keep the previous currentTab, and
    /// that tab is switched on again.
    /// </summary>
    public void SetCurrentTab(ActivityType _at, Int32 _festivalID = 0)
    {
        switch (_at)
        {
            // Sign-in and BPack both lead to the sign-in tab.
            case ActivityType.eAT_SingIn:
            case ActivityType.eAT_BPack:
                currentTab = signInTab;
                break;
            case ActivityType.eAT_QuickLevel:
                currentTab = sprintLevelTab;
                break;
            case ActivityType.eAT_LevelUp:
                currentTab = investmentTab;
                break;
            case ActivityType.eAT_GiftConsume:
                currentTab = consumeRwdTab;
                break;
            case ActivityType.eAT_GiftRecharge:
                currentTab = accRechargeTab;
                break;
            case ActivityType.eAT_DrawCardActivity:
                currentTab = divinationTab;
                break;
            case ActivityType.eAT_DailyRecharge:
                currentTab = onceRechargeTab;
                break;
            case ActivityType.eAT_PlayerReturn:
                currentTab = playerReturnTab;
                break;
            case ActivityType.eAT_RebateActivity:
                currentTab = rebateStoreTab;
                break;
            case ActivityType.eAT_ChargeActivity:
                currentTab = rechargeDrawTab;
                break;
            case ActivityType.eAT_ConsumeActivity:
                currentTab = consumeDrawTab;
                break;
            case ActivityType.eAT_GetCard:
                currentTab = arGetCardTab;
                break;
            case ActivityType.eAT_LevelRank:
                currentTab = levelCompetitionTab;
                break;
            case ActivityType.eAT_PowerRank:
                currentTab = powerCompetitionTab;
                break;
            case ActivityType.eAT_NewServerPrize:
                currentTab = newServerTab;
                break;
            case ActivityType.eAT_Festival:
                currentTab = festivalCollectTab;
                break;
            case ActivityType.eAT_FlameGold:
                currentTab = flameGoldRankTab;
                break;
            case ActivityType.eAT_Vip:
                currentTab = vipAwardTab;
                break;
            case ActivityType.eAT_LimitedTuan:
                currentTab = GroupBuyTab;
                break;
            case ActivityType.eAT_ExchangeActivity:
                currentTab = exchangeTab;
                break;
            case ActivityType.eAT_Agate:
                currentTab = agateTab;
                break;
            case ActivityType.eAT_SaltEquip:
                currentTab = SaltEquipTab;
                break;
            case ActivityType.eAT_Unfixed:
                // Festival id 1 selects the seven-login tab and any larger id the festival tab. An
                // id of 0 or below leaves currentTab as it was.
                if (_festivalID == 1)
                    currentTab = sevenLoginTab;
                else if (_festivalID > 1)
                    currentTab = festivalTab;
                break;
            case ActivityType.eAT_DailyRecharge2:
                currentTab = dailyRecharge;
                break;
            case ActivityType.eAT_ThreeMatch:
                currentTab = guardianThreeMatch;
                break;
            case ActivityType.eAT_LevelTower:
                currentTab = activityTowerTab;
                break;
            case ActivityType.eAT_SamTradeClub:
                currentTab = SamTradeClubTab;
                break;
            case ActivityType.eAT_InvestmentEn:
                currentTab = activityInvestmentEnTab;
                break;
            case ActivityType.eAT_Turntable:
                currentTab = RuntableDrawTab;
                break;
        }

        currentTab.toggle.value = true;
        // IsVisible tests the tab's world position against the panel's clipped area. CenterOn runs
        // only for a tab outside that area, because autoCenter is otherwise disabled.
        if (!tabPanel.IsVisible(currentTab.parent.gameObject.transform.position))
        {
            autoCenter.CenterOn(currentTab.parent.gameObject.transform);
        }
    }

    /// <summary>
    /// Reports whether an activity type's entry counts as present. Sign-in and level reward are
    /// always true. Consume reward and call friend come from their flags, the rankings from the
    /// competition flags, and any type not listed from the icon state.
    /// </summary>
    public bool CheckActivityIconSilence(ActivityType _at, Int32 festivalId = 0)
    {
        switch (_at)
        {
            case ActivityType.eAT_LevelReward:
            case ActivityType.eAT_SingIn:
                return true;
            case ActivityType.eAT_GiftConsume:
                return PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.isOpen;
            case ActivityType.eAT_InviteFriend:
                return PluginSingleton<VersionMgr>.Instance.openCallFriend;
            case ActivityType.eAT_LevelRank:
                return !levelRankOver;
            case ActivityType.eAT_PowerRank:
                return !powerRankOver;

            case ActivityType.eAT_Unfixed:
                {
                    if (festivalId == 1)
                    {
                        // Seven-login counts while its id is nonzero and its picked-up count is
                        // not 7. For example, id 3 with 7 pickups gives false. RefreshTabList
                        // instead compares pickups with the prize list length.
                        if (PluginSingleton<ActivityMgr>.Instance.sevenLoginData.id != 0
                            && PluginSingleton<ActivityMgr>.Instance.sevenLoginData.pickedUp.Count != 7)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        // Other festival ids match only the loginPrizes currently held. If
                        // loginPrizes.id is 5, festivalId 5 gives true and 6 gives false. With no
                        // loginPrizes the result is false.
                        if (PluginSingleton<ActivityMgr>.Instance.loginPrizes != null
                            && PluginSingleton<ActivityMgr>.Instance.loginPrizes.id == festivalId)
                        {
                            return true;
                        }
                        return false;
                    }
                }
            default:
                return PluginSingleton<ActivityMgr>.Instance.GetIconShowType(_at) != IconShowType.Hide;
        }
    }

    public void SetCurrentTabAtLimitDiv()
    {
        // Records the divination tab without changing any toggle. The next RefreshTabList selects
        // it if that tab is visible.
        currentTab = divinationTab;
    }

    public void ShowActNotice(object[] _objs)
    {
        // Shaped as an OnTimeMsg handler. When notices are enabled, it removes itself from the
        // per-second tick before asking the notice window to set its type, so each registration
        // does this work at most once. When notices are disabled it does nothing and stays on the
        // tick.
        if (PluginSingleton<VersionMgr>.Instance.enActNotice)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, ShowActNotice);
            ActNoticeWindow.instance.SetType();
        }
    }

    void OnRefreshRewardIcon(NetworkPacket _msg)
    {
        // Shared handler for all the activity update packets registered in OnPreOpen. The packet
        // body is ignored, and the whole tab column is rebuilt.
        RefreshTabList();
    }

    //等级竞赛
    private void OnCheckLvCompetition(NetworkPacket _msg)
    {
        // The list is rebuilt only when over or isFirstTime differs from the stored value. For
        // example, stored over = true and a packet with over = false makes the ranking tab appear,
        // while repeating the same values triggers no rebuild. isFirstTime becomes the ranking
        // tab's red tag in RefreshTabView.
        S_LevelCompeteClose.data _data = _msg.GetPacketData<S_LevelCompeteClose.data>();
        bool _isNextPage = false;
        if (levelRankOver != (_data.over) || (isLvRedPointShow != _data.isFirstTime))
            _isNextPage = true;
        levelRankOver = (_data.over);
        isLvRedPointShow = _data.isFirstTime;

        if (_isNextPage)
            RefreshTabList();
    }

    //战力竞赛
    private void OnCheckPowerCompetition(NetworkPacket _msg)
    {
        // Same change test as the level handler, applied to powerRankOver and isPowerRedPointShow.
        S_FightPowerCompeteClose.data _data = _msg.GetPacketData<S_FightPowerCompeteClose.data>();
        bool _isNextPage = false;
        if (powerRankOver != (_data.over) || (isPowerRedPointShow != _data.isFirstTime))
            _isNextPage = true;
        powerRankOver = (_data.over);
        isPowerRedPointShow = _data.isFirstTime;
        if (_isNextPage)
            RefreshTabList();
    }

    void OnActivityRedTagEvent(ActivityType _aType, bool _show)
    {
        // Only the draw-card activity is handled, by setting divinationTab's tag directly without
        // a rebuild. Any other type is ignored.
        switch (_aType)
        {
            case ActivityType.eAT_DrawCardActivity:
                divinationTab.SetRedTagShow(_show);
                break;
        }
    }

    void OnUpdateActivityCount(object[] _objs)
    {
        // The message arguments are ignored, and the whole column is rebuilt.
        RefreshTabList();
    }

    void OnUpdateExchangeState(object[] _objs)
    {
        // The message arguments are ignored, and the whole column is rebuilt.
        RefreshTabList();
    }


    public bool ActNoticeIsShowing = false;

    #region 内部类
    //一个窗口左侧有多个Tab
    public class TabGroup : UIGroup
    {
        /// <summary>
        /// lblTimes and LblTag are both looked up at Lbl_TimeTip, so SetTimesNum and SetRedTagShow
        /// drive the same label. Whichever runs last decides its text and visibility.
        /// </summary>
        private UILabelEx lblTimes;
        eActivityType type;
        private UILabelEx lblAcitveName;
        private UILabelEx lblGbName;
        private UILabelEx LblTag;
        private UISprite sptIcon;
        /// <summary>
        /// Name passed to WindowManager.GetWindow the first time this tab is switched on.
        /// </summary>
        string controlUI;
        /// <summary>
        /// This tab's sub-window. It is fetched on the first toggle-on and then kept for later
        /// opens and closes, so it is null until then.
        /// </summary>
        BaseWindow window;
        public UIToggle toggle = null;

        public void Init(eActivityType _type, string _controlUI, GameObject _parent)
        {
            // InitGroup binds this group to its cloned GameObject, which later code reaches as
            // parent. The label, icon and toggle lookups below all search under that clone.
            InitGroup(_parent);
            type = _type;
            controlUI = _controlUI;
            lblTimes = _parent.GetChildControl<UILabelEx>("Lbl_TimeTip");
            lblAcitveName = _parent.GetChildControl<UILabelEx>("Checkmark/Lbl_NewName");
            lblGbName = _parent.GetChildControl<UILabelEx>("Background/Lbl_NewName");
            toggle = _parent.GetComponent<UIToggle>();
            sptIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
            // instantTween makes the toggle change its visual state at once, without a tween.
            toggle.instantTween = true;
            LblTag = _parent.GetChildControl<UILabelEx>("Lbl_TimeTip");
 
            // Only the dynamic festival and seven-login tabs switch both name labels on
            // explicitly. Other tabs keep the labels' state as the template has it.
            if(_type == eActivityType.eAT_Unfixed || _type == eActivityType.eAT_SevenLogin)
            {
                NGUITools.SetActive(lblAcitveName.gameObject, true);
                NGUITools.SetActive(lblGbName.gameObject, true);
            }
            // Every change of the toggle, by a click or by code, runs OnToggleChanged.
            EventDelegate.Add(this.toggle.onChange, OnToggleChanged);
        }

        protected override void ClearGroup()
        {
            // Blanks the counter and the active name, then hides the shared Lbl_TimeTip label
            // through SetRedTagShow(false).
            base.ClearGroup();
            lblTimes.text = string.Empty;
            lblAcitveName.text = string.Empty;
    
            SetRedTagShow(false);
        }

        public void Show(bool _show)
        {
            // Visibility and list membership move together. A shown tab cannot be turned off to
            // none (optionCanBeNone false) and is appended to the window's tabList. A hidden tab
            // allows none, is forced off and closes its window if one was fetched. Call it once
            // per refresh, after tabList is cleared.
            this.parent.SetActive(_show);
            if (_show)
            {
                this.toggle.optionCanBeNone = false;
                instance.tabList.Add(this);
            }
            else
            {

                this.toggle.optionCanBeNone = true;
                toggle.value = false;
                if (window != null)
                {
                    window.DoClose();
                }
            }

        }

        public void RefreshTabView()
        {
            // Hidden tabs keep their old name and labels, and they are not in tabList, so their
            // key plays no part in the sort.
            if (!NGUITools.GetActive(this.parent))
            {
                return;
            }

            // Types whose numeric value is 41 or more all share the eAT_Unfixed icon key. Any
            // lower type uses its own enum name X, and the lookup receives X and Act_X.
            var _typeString = ((int)type >= 41) ? "eAT_Unfixed" : type.ToString();

            sptIcon.SetSprite(RefGeneral.GetStringValue(_typeString, "Act_" + _typeString));

            String _actName = string.Empty;
            String _showKey = string.Empty;

            // Sets the default red tag from ActivityMgr's to-do check. The ranking cases override
            // it below, and any later SetTimesNum call rewrites the same label.
            SetRedTagShow(PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(type));

            LoginPrizeInfo.data _data = null;


            switch (type)
            {
                case eActivityType.eAT_SingIn:
                    {
                        _showKey = string.Format("ActName_{0}", type.ToString());
                        _actName = GameMessage.GetLang(_showKey);
                        // The parent name doubles as the sort key: a prefix, a ten-digit number
                        // and, appended at the end, the type name. Keys starting with 0 sort
                        // before a, and a before b. Sign-in and fate draw both use b0000000001,
                        // and the appended type name puts FateDrawCard before SingIn. Level
                        // reward's 100 comes after them.
                        parent.name = "b" + (1).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LevelReward:
                    {
                        _showKey = string.Format("ActName_{0}", type.ToString());
                        _actName = GameMessage.GetLang(_showKey);
                        parent.name = "b" + (100).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_QuickLevel:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.title);
                        }
                        // a keys subtract the start time from int.MaxValue, so a later start gives
                        // a smaller number and sorts earlier. For example, beginTime 1,600,000,000
                        // gives 547483647, which is written as a0547483647.
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_InviteFriend:
                    {
                        _actName = GameMessage.GetLang("$Win_Activity_CallFriend");
                        // With no start time to use, this key is built from the current file time.
                        // It therefore differs on every refresh.
                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_GiftConsume:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.title);
                        }

                        // Also shows the number of rewards that can be claimed, on the shared
                        // Lbl_TimeTip label.
                        SetTimesNum(PluginSingleton<ActivityMgr>.Instance.GetConsuemeCanGetRwdNum());
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.consumeRwdInfo.beginDay).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LevelUp:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.investmentInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.investmentInfo.title);
                        }

                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.investmentInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_GiftRecharge:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.accumRechargeInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.accumRechargeInfo.title);
                        }

                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.accumRechargeInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_GetCard:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.arGetCardInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.arGetCardInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.arGetCardInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_DailyRecharge:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_RebateActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.title);
                        }
                        // Here the start time is a DateTime, converted to a file-time long before
                        // the subtraction.
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.beginTime.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_DrawCardActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_ChargeActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_ConsumeActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_NewServerPrize:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LevelRank:
                    {
                        _actName = GameMessage.GetLang("$Win_Act_LevelRank_Title");
                        // The ranking tabs replace the to-do red tag with the flag from the latest
                        // competition packet.
                        SetRedTagShow(instance.isLvRedPointShow);
                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_PowerRank:
                {
                    _actName = GameMessage.GetLang("$Win_Act_PowerRank_Title");
                    SetRedTagShow(instance.isPowerRedPointShow);
                    parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                    break;
                }
                case eActivityType.eAT_PlayerReturn:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.playerReturnName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.playerReturnName);
                        }
                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_Festival:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.fcPannelInfo.activityName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.fcPannelInfo.activityName);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.fcPannelInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_FlameGold:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_ExclusiveActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.limitGetInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.limitGetInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.limitGetInfo.beginTime.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_Vip:
                    {
                        _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.vaInfo.title);

                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.vaInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.vaInfo.title);
                        }

                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.vaInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LevelActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.collectPanelInfo.activityName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.collectPanelInfo.activityName);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.collectPanelInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_TreasureHunt:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.beginTime.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_CrystalDraw:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.beginTime.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_ExchangeActivity:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.exchangeActName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.exchangeActName);
                        }
                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_TreasureKing:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<TreasureKingMgr>.Instance.titleName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<TreasureKingMgr>.Instance.titleName);
                        }
                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_FateDrawCard:
                    {
                        _showKey = string.Format("ActName_{0}", type.ToString());
                        _actName = GameMessage.GetLang(_showKey);
                        parent.name = "b" + (1).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LimitedTuan:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.limitGroupBuyInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.limitGroupBuyInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.limitGroupBuyInfo.beginTime.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_WonderfulAct:
                    {
                        _actName = GameMessage.GetLang("ActName_eAT_WonderfulAct");
                        // The fixed key a0000000000 sorts ahead of every a key whose number is
                        // positive.
                        parent.name = "a" + (0).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_LevelTower:
                    {
                        if (!string.IsNullOrEmpty(Singleton<ActivityTowerMgr>.Instance.towerInfo.title))
                        {
                            _actName = GameMessage.GetLang(Singleton<ActivityTowerMgr>.Instance.towerInfo.title);
                        }
                        parent.name = "a" + (int.MaxValue - Singleton<ActivityTowerMgr>.Instance.towerInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_SevenLogin:
                    {
                        // Seven-login and festival tabs take their title, claim count and key from
                        // login-prize data after the switch, not here.
                        _data = PluginSingleton<ActivityMgr>.Instance.sevenLoginData;
                        break;
                    }
                case eActivityType.eAT_Unfixed:
                    {
                        _data = PluginSingleton<ActivityMgr>.Instance.loginPrizes;
                        break;
                    }
                case eActivityType.eAT_Agate:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.agatePanel.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.agatePanel.title);
                        }

                        parent.name = "a" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_SaltEquip:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.saltEquipInfo.title))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.saltEquipInfo.title);
                        }

                        // The 0 prefix puts these three tabs ahead of every a and b key.
                        parent.name = "0" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_SamTradeClub:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.samTradeInfo.activityName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.samTradeInfo.activityName);
                        }
                        parent.name = "0" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_InvestmentEn:
                    {
                        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.inverstmentEnInfo.activityName))
                        {
                            _actName = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.inverstmentEnInfo.activityName);
                        }
                        parent.name = "0" + (int.MaxValue - DateTime.Now.ToFileTimeUtc()).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_DailyRecharge2:
                    {
                        _showKey = string.Format("ActName_{0}", type.ToString());
                        _actName = GameMessage.GetLang(_showKey);
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.drInfo.data.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_Turntable:
                    {
                        _showKey = string.Format("ActName_{0}", type.ToString());
                        _actName = GameMessage.GetLang(_showKey);
                        parent.name = "a" + (int.MaxValue - PluginSingleton<ActivityMgr>.Instance.trunDrowInfo.turnDrawPanelInfo.beginTime).ToString("D10");
                        break;
                    }
                case eActivityType.eAT_ThreeMatch:
                    {
                        // Three-match sets only its title and builds no key in this switch.
                        _actName = GameMessage.GetLang("threeMatchTitle");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }


            // For login-prize data, every canPickUp entry equal to 1 counts as claimable:
            // [1,0,1,1] gives 3, shown as 3. The key is b plus id + 2, so id 5 gives b0000000007.
            // That sorts after sign-in and fate draw, and before level reward while id + 2 is
            // below 100.
            if (_data != null)
            {
                if (!string.IsNullOrEmpty(_data.title))
                {
                    _actName = GameMessage.GetLang(_data.title);
                }

                Int32 _num = 0;
                for (int i = 0; i < _data.canPickUp.Count; i++)
                {
                    if (_data.canPickUp[i] == 1)
                    {
                        _num += 1;
                    }
                }
                SetTimesNum(_num);
                parent.name = "b" + (2 + _data.id).ToString("D10");
            }

            // The appended type name breaks ties between keys with the same prefix and number.
            parent.name += type;

            // Both the Checkmark and Background children get the same name, so the tab reads the
            // same whether its toggle is on or off.
            lblAcitveName.text = _actName;

            lblGbName.text = _actName;
        }


        public void SetTimesNum(Int32 _num)
        {
            // A count of 0 hides the label, 1 shows it with no text, and 2 or more shows the
            // number; for example, 3 shows 3.
            NGUITools.SetActive(this.lblTimes.gameObject, _num >= 1);

            lblTimes.text = _num > 1 ? _num.ToString() : string.Empty;
        }

        public void SetRedTagShow(bool _show)
        {
            // Clears the Lbl_TimeTip text and shows or hides the label. Because lblTimes is the
            // same label, a tag shown here carries no count, and a later SetTimesNum replaces both
            // its text and its visibility.
            LblTag.text = string.Empty;
            LblTag.gameObject.SetActive(_show);
        }


        public void OnToggleChanged()
        {
            // When on, this tab becomes the window's currentTab and opens its sub-window, fetching
            // it by controlUI on first use. When off, it closes the sub-window if one was ever
            // fetched. This runs on every onChange, and RefreshTabList also calls it directly.
            if (toggle.value)
            {
                instance.currentTab = this;
                if (window == null)
                {
                    window = WindowManager.Instance.GetWindow(controlUI);
                }
                window.DoOpen();
            }
            else
            {
                if (window != null)
                {
                    window.DoClose();
                }
            }
        }

        public static int Sort(TabGroup c1, TabGroup c2)
        {
            // Comparison used by List.Sort over parent names. String.Compare here is
            // culture-sensitive and orders digits before letters, so keys starting with 0, a and b
            // group in that order.
            return String.Compare(c1.parent.name, c2.parent.name);
        }
    }
    #endregion
}
