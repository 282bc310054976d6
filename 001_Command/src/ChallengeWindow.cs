/*
 * Shows a horizontally scrolling panel of challenge modes, each container opening its own window
 * when clicked and greyed by a shade object while its feature is locked. OnInitUIControlLogic
 * binds every control by path and wires the clicks. OnPreOpen subscribes to network packets,
 * window messages and the world boss change event, and OnPreClose must undo each of them. OnOpen
 * fills all sections from the singleton managers and then plays the unlock animation. UnlockView,
 * UnlockEffectBegin and UnlockEffectEnd share currentUnlock and run as a cycle: centre the
 * container, fade its shade, then check again for the next ready unlock.
 */
using System;
using System.Collections.Generic;
using core.ProtoEnum;
using UnityEngine;

/// <summary>
/// 挑战界面
/// </summary>
public class ChallengeWindow : BaseWindowWrapper<ChallengeWindow>
{
    #region Enum

    /// <summary>
    /// The numeric order of these members is the left-to-right order used by OnLeftClick and
    /// OnRightClick, which step by adding or subtracting 1. The names must also match UnlockType
    /// names, because UnlockView parses one into the other.
    /// </summary>
    public enum ChallengeType
    {
        /// <summary>
        /// None and Count are never keys in challengeButton. The arrow handlers use them only as
        /// "centred container not found" markers.
        /// </summary>
        None,
        Endless,//跃破万界
        Trial,//仙境游历
        WorldBoss,//世界Boss
        Element,//五行试炼
        RichRisk,
        TD,
        Maze,
        Count
    }

    #endregion

    #region UI组件

    private UILabelEx lblRestChallengeTimes;
    private UILabelEx lblBestRecord;
    private UILabelEx lblRank;

    private UILabelEx trialTip;

    private UILabelEx lbl_RankValue;
    private UILabelEx lbl_Rank;
    private UIButtonEx btnOrderFight;
    private UILabelEx lblOrderCost;
    private UILabelEx lblOrderFightTip;
    private UILabelEx lblAutoFightingTip;
    private UILabelEx lblRedTag;
    private UIButton activityTower;

    //五行试炼
    private UILabelEx lblRestTimes;
    /// <summary>
    /// Holds the four element sprites (Earth, Water, Fire, Wind). RefreshElementLevel tints
    /// available elements white and the rest grey.
    /// </summary>
    private readonly Dictionary<ElementType, UISprite> sptElecmentTable = new Dictionary<ElementType, UISprite>();
    //TD战
    private UILabel lblTdLeftNum;
    private UILabel lblTdNumTip;

    //富人小镇小红点
    private UILabel richriskTag;
    private UILabel mazeTag;

    /// <summary>
    /// Each container's click trigger, keyed by mode. It also supplies the transform to centre on.
    /// Every type from Endless to Maze is added in OnInitUIControlLogic, so the ±1 stepping in the
    /// arrow handlers always finds an entry.
    /// </summary>
    private readonly Dictionary<ChallengeType, UIEventTrigger> challengeButton = new Dictionary<ChallengeType, UIEventTrigger>();

    #endregion

    #region 按钮解锁

    /// <summary>
    /// Maps each unlockable feature to its shade object, which stays active while that feature is
    /// locked. Its keys are also the list passed to PullReadyUnlock.
    /// </summary>
    private readonly Dictionary<UnlockType, GameObject> unlockObject = new Dictionary<UnlockType, GameObject>();

    #endregion

    #region Panel

    private UIButton leftScrollButton;
    private UIButton rightScrollButton;
    private UIPanel challengePanel;
    private UIScrollView challengeScroll;
    private UICenterOnChild autoCenter;

    #endregion

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        const string prefix = "UISv_Select/Panel/";

        #region Panel

        //仙境游历
        challengeButton[ChallengeType.Trial] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Trial").AddMissingComponent<UIEventTrigger>();
        // EventDelegate.Set replaces any earlier delegates on onClick, so running this init again
        // does not stack handlers.
        EventDelegate.Set(challengeButton[ChallengeType.Trial].onClick, DefaultOpen.OpenTrialWindow);
        trialTip = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_Trial/Lbl_TipTimes");
        unlockObject[UnlockType.Trial] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Trial/Spt_Shade").gameObject;

        challengeButton[ChallengeType.WorldBoss] = uiPrefab.GetChildControl<Transform>(prefix + "Container_WorldBoss").AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(challengeButton[ChallengeType.WorldBoss].onClick, DefaultOpen.OpenWorldBossWindow);
        unlockObject[UnlockType.WorldBoss] = uiPrefab.GetChildControl<Transform>(prefix + "Container_WorldBoss/Spt_Shade").gameObject;

        lbl_RankValue = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Lbl_RankValue");
        lbl_Rank = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Lbl_RankValue/Lbl_Rank");
        btnOrderFight = uiPrefab.GetChildControl<UIButtonEx>(prefix + "Container_WorldBoss/Btn_PreFight");
        lblOrderCost = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Btn_PreFight/Lbl_Cost");
        // Left empty until RefreshWorldBoss writes the configured auto-fight cost.
        lblOrderCost.text = string.Empty;
        lblOrderFightTip = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Lbl_PreFightTip");
        // Both world boss tips start hidden. RefreshWorldBoss shows at most one of them, depending
        // on the auto-fight flag and the boss state.
        NGUITools.SetActive(lblOrderFightTip.gameObject, false);
        lblAutoFightingTip = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Lbl_AutoFightTip");
        NGUITools.SetActive(lblAutoFightingTip.gameObject, false);
        EventDelegate.Set(btnOrderFight.onClick, OnOrderFightWorldBoss);
        lblRedTag = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_WorldBoss/Lbl_TipTimes");
        lblRedTag.text = string.Empty;
        lblRedTag.gameObject.SetActive(false);

        //跃破万界
        lblRestChallengeTimes = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_ClimbTower/Lbl_TipTimes");
        lblBestRecord = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_ClimbTower/Lbl_Level");
        lblRank = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_ClimbTower/Lbl_RankValue");
        challengeButton[ChallengeType.Endless] = uiPrefab.GetChildControl<Transform>(prefix + "Container_ClimbTower").AddMissingComponent<UIEventTrigger>();
        unlockObject[UnlockType.Endless] = uiPrefab.GetChildControl<Transform>(prefix + "Container_ClimbTower/Spt_Shade").gameObject;

        EventDelegate.Set(challengeButton[ChallengeType.Endless].onClick, DefaultOpen.OpenClimbTowerWindow);

        //活动爬塔
        activityTower = uiPrefab.GetChildControl<UIButton>(prefix + "Container_ClimbTower/Btn_ActivityTower");
        // A lambda is needed because the activity opener takes arguments and onClick expects a
        // parameterless callback.
        EventDelegate.Set(activityTower.onClick, () =>
        {
            DefaultOpen.OpenActivityWindow(ActivityType.Tower, 0);
        });

        //五行试炼
        lblRestTimes = uiPrefab.GetChildControl<UILabelEx>(prefix + "Container_Element/Lbl_TipTimes");
        sptElecmentTable[ElementType.Earth] = uiPrefab.GetChildControl<UISprite>(prefix + "Container_Element/Element/00/Spt_Earth");
        sptElecmentTable[ElementType.Water] = uiPrefab.GetChildControl<UISprite>(prefix + "Container_Element/Element/01/Spt_Water");
        sptElecmentTable[ElementType.Fire] = uiPrefab.GetChildControl<UISprite>(prefix + "Container_Element/Element/02/Spt_Fire");
        sptElecmentTable[ElementType.Wind] = uiPrefab.GetChildControl<UISprite>(prefix + "Container_Element/Element/03/Spt_Wind");
        challengeButton[ChallengeType.Element] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Element").AddMissingComponent<UIEventTrigger>();
        unlockObject[UnlockType.Element] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Element/Spt_Shade").gameObject;
        EventDelegate.Set(challengeButton[ChallengeType.Element].onClick, DefaultOpen.OpenElementLevel);

        //TD战
        lblTdLeftNum = uiPrefab.GetChildControl<UILabel>(prefix + "Container_TD/Lbl_Time");
        lblTdNumTip = uiPrefab.GetChildControl<UILabel>(prefix + "Container_TD/Lbl_TipTimes");
        challengeButton[ChallengeType.TD] = uiPrefab.GetChildControl<Transform>(prefix + "Container_TD").AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(challengeButton[ChallengeType.TD].onClick, DefaultOpen.OpenTDWindow);
        unlockObject[UnlockType.TD] = uiPrefab.GetChildControl<Transform>(prefix + "Container_TD/Spt_Shade").gameObject;

        //富人大冒险
        challengeButton[ChallengeType.RichRisk] = uiPrefab.GetChildControl<Transform>(prefix + "Container_RichRisk").AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(challengeButton[ChallengeType.RichRisk].onClick, DefaultOpen.OpenRichRiskWindow);
        unlockObject[UnlockType.RichRisk] = uiPrefab.GetChildControl<Transform>(prefix + "Container_RichRisk/Spt_Shade").gameObject;
        richriskTag = uiPrefab.GetChildControl<UILabel>(prefix + "Container_RichRisk/Lbl_TipTimes");

        //仙域探宝
        challengeButton[ChallengeType.Maze] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Search").AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(challengeButton[ChallengeType.Maze].onClick, DefaultOpen.OpenMazeWindow);
        unlockObject[UnlockType.Treasure] = uiPrefab.GetChildControl<Transform>(prefix + "Container_Search/Spt_Shade").gameObject;
        mazeTag = uiPrefab.GetChildControl<UILabel>(prefix + "Container_Search/Lbl_TipTimes");

        challengePanel = uiPrefab.GetChildControl<UIPanel>("UISv_Select/Panel");
        autoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_Select/Panel");
        // Automatic centring is off, so the panel does not snap on its own. Centring happens only
        // through the explicit Recenter/CenterOn calls in the arrow handlers and UnlockView.
        autoCenter.enabled = false;
        challengeScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Select/Panel");

        leftScrollButton = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        rightScrollButton = uiPrefab.GetChildControl<UIButton>("Btn_Right");
        EventDelegate.Set(leftScrollButton.onClick, OnLeftClick);
        EventDelegate.Set(rightScrollButton.onClick, OnRightClick);

        subUIPanels.Add(challengePanel);

        #endregion
    }

    protected override void OnPreOpen()
    {
        // Handlers are registered here and removed one-for-one in OnPreClose. Without the matching
        // removal they would keep refreshing this window's labels after it closes.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetProtoType.Lock, (int)LockSubType.TrialInfo, OnQueryTrialInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetProtoType.Lock, (int)LockSubType.ElemLevelInfo, S0560_QueryElemLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetProtoType.Client, (int)ClientSubType.Update_Activity_Icon, OnUpdateActivityIcon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetProtoType.Tutorial, (int)TutorialSubType.RichRisk, S1743_GetMoveInfo);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        base.OnPreOpen();
        //事件
        Singleton<WorldBossMgr>.Instance.OnWorldBossInfoChange += RefreshTime;

        //注册玩家资源栏
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Challenge);

        WinMsg.RegisterMsg(WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetProtoType.WorldBoss, (int)WorldBossSubType.AutoFight, S0716_WorldBossAutoFight);

        // The reply is handled by S1743_GetMoveInfo, so that handler must be registered, as it is
        // above, before this request goes out.
        PluginSingleton<RichRiskMgr>.Instance.Send_GetMoveInfo();
    }


    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetProtoType.Lock, (int)LockSubType.TrialInfo, OnQueryTrialInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetProtoType.Lock, (int)LockSubType.ElemLevelInfo, S0560_QueryElemLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetProtoType.Client, (int)ClientSubType.Update_Activity_Icon, OnUpdateActivityIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetProtoType.Tutorial, (int)TutorialSubType.RichRisk, S1743_GetMoveInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        Singleton<WorldBossMgr>.Instance.OnWorldBossInfoChange -= RefreshTime;
        WinMsg.UnregisterMsg(WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetProtoType.WorldBoss, (int)WorldBossSubType.AutoFight, S0716_WorldBossAutoFight);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Cleared on every open. Nothing else in this class writes it.
        lbl_RankValue.text = string.Empty;
        // RefreshWnd runs before RefreshTime, and both set the order-fight button's visibility
        // with the same rule. UnlockView runs last so the centring animation starts on a filled
        // panel.
        RefreshWnd();
        RefreshTime();
        UnlockView();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void OnReturn()
    {
        // Scrolls the panel back to its start before the base return logic runs.
        challengeScroll.ResetPosition();
        base.OnReturn();
    }

    #region 世界Boss

    /// <summary>
    /// The request is sent only when the VIP check passes and the player has at least
    /// AutoFightWorldBossCost of PRIZE_civilization. The &amp;&amp; skips the currency check if the
    /// VIP check fails. The reply arrives in S0716_WorldBossAutoFight.
    /// </summary>
    private void OnOrderFightWorldBoss()
    {
        int vipNeed = PluginSingleton<GeneralDefine>.Instance.AutoFightWorldBossVipLimit;
        int hc = PluginSingleton<GeneralDefine>.Instance.AutoFightWorldBossCost;
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(vipNeed, true) && PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_civilization, hc, true))
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("OrederFightWorldBossTip", hc), GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, () =>
            {
                //请求服务器
                Singleton<WorldBossMgr>.Instance.Send_C0716_WorldBossAutoFight(true);
            }, false);
        }
    }

    #endregion

    #region 解锁功能

    /// <summary>
    /// Holds the feature whose unlock animation is playing, or None. It is read by both effect
    /// methods, so it must not change between UnlockEffectBegin and the tween's finish callback.
    /// </summary>
    private UnlockType currentUnlock = UnlockType.None;

    /// <summary>
    /// 解锁功能展示
    /// </summary>
    private void UnlockView()
    {
        // Asks the unlock manager for one feature among this window's keys that is ready to play
        // its unlock. None means there is nothing to show.
        currentUnlock = PluginSingleton<UnlockFunctionMgr>.Instance.PullReadyUnlock(new List<UnlockType>(unlockObject.Keys));
        //为避免意外 每次自检都过一遍
        foreach (var pair in unlockObject)
        {
            // A shade is active exactly when CheckUnlock reports its feature as still locked.
            pair.Value.SetActive(!PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(pair.Key));
        }
        if (currentUnlock != UnlockType.None)
        {
            // The unlock is reported finished before the animation plays.
            PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(currentUnlock);
            // This parses the UnlockType name as a ChallengeType name, so the two enums must share
            // member names. UnlockType.Treasure has no ChallengeType match, so it maps to Maze
            // directly.
            ChallengeType challengeType = currentUnlock == UnlockType.Treasure ? ChallengeType.Maze : (ChallengeType)(Enum.Parse(typeof(ChallengeType), currentUnlock.ToString()));
            // Example: UnlockType.Element becomes the name "Element", parses to
            // ChallengeType.Element, and the panel centres on Container_Element.
            autoCenter.CenterOn(challengeButton[challengeType].transform);
            UnlockEffectBegin();
        }
    }

    private void UnlockEffectBegin()
    {
        // Turns the UI shade on. UnlockEffectEnd turns it off when the fade tween finishes.
        UIEffectControl.Instance.ShadeNGUI(true);
        //特效
        UINormalEffect.BeginEffect(this, "UI_UnlockChallenge_1", unlockObject[currentUnlock], 0.5f, 100000f, true).ScaleEffect(0.9f);
        //图标关闭
        TweenAlpha ta = TweenAlpha.Begin(unlockObject[currentUnlock], 0.25f, 0f);
        // The shade waits 1 second and then fades to alpha 0 over 0.25 seconds, so the finish
        // callback fires about 1.25 seconds after the start.
        ta.delay = 1f;
        // The final true makes the callback one-shot, so later tweens on the same object do not
        // call UnlockEffectEnd again.
        EventDelegate.Add(ta.onFinished, UnlockEffectEnd, true);
    }

    private void UnlockEffectEnd()
    {
        // Paired with the ShadeNGUI(true) call in UnlockEffectBegin.
        UIEffectControl.Instance.ShadeNGUI(false);

        //为避免意外 每次自检都过一遍
        foreach (var pair in unlockObject)
        {
            // The feature just animated now reads as unlocked, so its already faded shade is
            // deactivated here along with any others.
            pair.Value.SetActive(!PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(pair.Key));
        }

        //引导
        WinMsg.SendMsg(WinMsgType.Tutorial_Listen_Trigger, new object[] { currentUnlock.ToString() });

        // Runs the check again, so any other feature that is ready goes through the same
        // centre-and-fade sequence.
        UnlockView();
    }

    #endregion

    /// <summary>
    /// 刷新世界Boss时间
    /// </summary>
    private void RefreshTime()
    {
        //刷新时间
        WorldBossState state = Singleton<WorldBossMgr>.Instance.GetWorldBossState();
        // beginTime feeds the Close and End texts below.
        WorldBossInfo info = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        // Same rule as in RefreshWorldBoss. It is repeated because OnWorldBossInfoChange calls
        // this method alone.
        btnOrderFight.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight == false && state == WorldBossState.Close);
        // A state other than these three leaves lbl_Rank's previous text unchanged.
        switch (state)
        {
            case WorldBossState.Close:
                // Close shows the boss start hour and minute.
                lbl_Rank.text = GameMessage.GetLang("WorldBossCloseTip", info.beginTime.Hour, info.beginTime.Minute);
                break;
            case WorldBossState.Open:
                lbl_Rank.text = GameMessage.GetLang("WorldBossOpenTip");
                break;
            case WorldBossState.End:
                // End shows the start time one day later, formatted as a short time string.
                lbl_Rank.text = GameMessage.GetLang("WorldBossOverTip", info.beginTime.AddDays(1).ToShortTimeString());
                break;
        }
    }

    #region Panel
    private void OnLeftClick()
    {
        // Recenter is called first so centeredObject reflects where the player has dragged the
        // panel.
        autoCenter.Recenter();
        // Left does nothing while the Trial container is centred.
        if (challengeButton[ChallengeType.Trial].gameObject == autoCenter.centeredObject)
        {
            return;
        }
        GameObject curGo = autoCenter.centeredObject;
        ChallengeType curChallengeType = ChallengeType.None;
        // If no container matches, curChallengeType stays None and the target below becomes
        // Endless.
        foreach (var kp in challengeButton)
        {
            if (kp.Value.gameObject == curGo)
            {
                curChallengeType = kp.Key;
            }
        }
        // Steps one enum value lower, with Endless as the floor. Example: Element (4) goes to
        // WorldBoss (3), and Endless (1) stays at Endless.
        ChallengeType toChallengeType = curChallengeType > ChallengeType.Endless ? curChallengeType - 1 : ChallengeType.Endless;
        autoCenter.CenterOn(challengeButton[toChallengeType].transform);
    }

    private void OnRightClick()
    {
        autoCenter.Recenter();
        // Right does nothing while the TD container is centred.
        if (challengeButton[ChallengeType.TD].gameObject == autoCenter.centeredObject)
        {
            return;
        }
        GameObject curGo = autoCenter.centeredObject;
        // Count is the "not found" marker here, so a miss lands on Maze.
        ChallengeType curChallengeType = ChallengeType.Count;
        foreach (var kp in challengeButton)
        {
            if (kp.Value.gameObject == curGo)
            {
                curChallengeType = kp.Key;
            }
        }
        // Steps one enum value higher, with Maze as the cap. Example: RichRisk (5) goes to TD (6),
        // and Maze (7) stays at Maze.
        ChallengeType toChallengeType = curChallengeType < ChallengeType.Maze ? curChallengeType + 1 : ChallengeType.Maze;
        autoCenter.CenterOn(challengeButton[toChallengeType].transform);
    }

    #endregion

    #region 刷新界面

    /// <summary>
    /// Recomputes every section from manager state. The packet handlers call it, so it must be safe
    /// to run repeatedly.
    /// </summary>
    private void RefreshWnd()
    {
        RefreshEndlessProgress();
        RefreshTrialShow();
        RefreshElementLevel();
        RefreshWorldBoss();
        RefreshTDShow();

        // The RichRisk tip shows only while at least one reward can be fetched.
        richriskTag.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.CanFetchRewardCount() > 0);
        RefreshMazeRedTip();
    }

    private void RefreshEndlessProgress()
    {
        EndlessLevelInfo progress = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;
        // If progress has not arrived yet, the tower labels keep their previous values.
        if (progress == null)
        {
            return;
        }

        int times = progress.data.resetCount;
        // The count label appears only when the reset count is positive and the tower feature is
        // ready or unlocked. The text is written only in that case.
        lblRestChallengeTimes.SetActive(times > 0 && PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Endless, false));
        if (times > 0)
        {
            lblRestChallengeTimes.text = times.ToString();
        }

        lblBestRecord.text = string.Format(GameMessage.GetLang("TheDreamLandLevel"), progress.data.level);
        lblRank.text = progress.data.rank.ToString();
        // The activity tower button is hidden only when the activity icon is set to IconHide.
        activityTower.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.Tower) != IconShowType.IconHide);
    }

    /// <summary>
    /// 刷新试炼的界面
    /// </summary>
    private void RefreshTrialShow()
    {
        // The trial count tip needs a positive total chance and the Trial feature ready or
        // unlocked.
        int times = PluginSingleton<ChallengeMgr>.Instance.GetTrialTotalChance();
        if (times > 0)
        {
            trialTip.text = times.ToString();
            trialTip.gameObject.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Trial, false));
        }
        else
        {
            trialTip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新TD挑战显示
    /// </summary>
    private void RefreshTDShow()
    {
        // leftTimes is fixed at 0 here, so the tip label is hidden and lblTdLeftNum shows the
        // localized prefix followed by "0".
        int leftTimes = 0;
        if (leftTimes > 0)
        {
            lblTdNumTip.text = leftTimes.ToString();
            lblTdNumTip.gameObject.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.TD, false));
        }
        else
        {
            lblTdNumTip.gameObject.SetActive(false);
        }

        lblTdLeftNum.text = GameMessage.GetLang("$Win_TrailSelect_Time") + leftTimes;
    }

    /// <summary>
    /// 刷新五行的层级
    /// </summary>
    private void RefreshElementLevel()
    {
        // Updates the remaining-count label before tinting the sprites.
        ResetLeftEleChallengeTimes();
        //颜色设置
        foreach (ElementType eleType in sptElecmentTable.Keys)
        {
            // Every sprite is reset to grey first, so any element not whitened below stays grey.
            sptElecmentTable[eleType].color = Color.gray;
        }

        // In this mode only the single element in elementActivityInfo is whitened. If that info is
        // null, all four stay grey.
        if (PluginSingleton<VersionMgr>.Instance.jpElement)
        {
            if (Singleton<ElementLevelMgr>.Instance.elementActivityInfo != null)
            {
                sptElecmentTable[(ElementType)Singleton<ElementLevelMgr>.Instance.elementActivityInfo.type].color = Color.white;
            }
        }
        else
        {
            // Each type listed must be one of the four table keys, or the indexer throws
            // KeyNotFoundException.
            foreach (ElementType type in Singleton<ElementLevelMgr>.Instance.elements)
            {
                sptElecmentTable[type].color = Color.white;
            }
        }
    }

    /// <summary>
    /// 刷新世界BOSS的信息
    /// </summary>
    private void RefreshWorldBoss()
    {
        lblOrderCost.text = PluginSingleton<GeneralDefine>.Instance.AutoFightWorldBossCost.ToString();
        WorldBossState state = Singleton<WorldBossMgr>.Instance.GetWorldBossState();
        // The auto-fighting tip needs auto-fight on and the boss Open. The order tip needs
        // auto-fight on and the boss Close. The order button needs auto-fight off and the boss
        // Close. In End, none of the three shows.
        NGUITools.SetActive(lblAutoFightingTip.gameObject, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight && state == WorldBossState.Open);
        NGUITools.SetActive(lblOrderFightTip.gameObject, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight && state == WorldBossState.Close);
        btnOrderFight.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight == false && state == WorldBossState.Close);
        // The red tag appears when at least one damage reward can be fetched.
        lblRedTag.gameObject.SetActive(Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount() > 0);
    }

    /// <summary>
    /// 更新并刷新五行试炼剩余挑战时间
    /// </summary>
    private void ResetLeftEleChallengeTimes()
    {
        int leftTimes = Singleton<ElementLevelMgr>.Instance.TotalLeftCount;
        // The label is hidden at zero, and its text is written only when the count is positive.
        lblRestTimes.SetActive(leftTimes > 0);
        if (leftTimes > 0)
        {
            lblRestTimes.text = leftTimes.ToString();
        }
    }

    private void RefreshMazeRedTip()
    {
        // The maze tip needs positive energy and the Treasure feature ready or unlocked.
        int energy = PluginSingleton<MazeMgr>.Instance.mazeInfo.curEnergy;
        if (energy > 0)
        {
            mazeTag.gameObject.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Treasure, false));
        }
        else
        {
            mazeTag.gameObject.SetActive(false);
        }
    }

    #endregion

    #region net msg handler

    private void OnQueryTrialInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshTrialShow();
    }

    /// <summary>
    /// Element level info triggers a full refresh, not just the element section.
    /// </summary>
    private void S0560_QueryElemLevelInfo(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshWnd();
    }

    private void OnUpdateActivityIcon(CrystalNetClient.NetworkPacket _msg)
    {
        var packetData = _msg.GetPacketData<c2g.S_UpdateActivityIcon.data>();
        var activity = RefActivity.GetRef(packetData.activity);
        // An activity id with no matching reference is ignored.
        if (activity == null) return;
        // Only a ClimbTower activity icon update refreshes the window.
        if (activity.Type == ActivityType.ClimbTower)
        {
            RefreshWnd();
        }
    }

    private void S1743_GetMoveInfo(CrystalNetClient.NetworkPacket _msg) 
    {
        var packetData = _msg.GetPacketData<c2g.S_RichRiskPlayerInfo.data>();
        // Only the AlreadyGetReward result updates the RichRisk tip. Any other result leaves it
        // unchanged.
        if (packetData.rslt == RichRiskResult.AlreadyGetReward) richriskTag.gameObject.SetActive(PluginSingleton<RichRiskMgr>.Instance.CanFetchRewardCount() > 0);
    }

    private void S0716_WorldBossAutoFight(CrystalNetClient.NetworkPacket _msg) {
        // Reply to the request sent by OnOrderFightWorldBoss. It re-applies the tip and button
        // rules with the new auto-fight flag.
        RefreshWorldBoss();
    }

    private void OnDailyChalengeCountUpdate(object[] _objs)
    {
        // The first argument must be a DailyRefresh_ValueType, or the cast throws.
        DailyRefresh_ValueType state = (DailyRefresh_ValueType)_objs[0];
        // Only values that CheckElementChallengeValue accepts refresh the element section. Other
        // daily counters are ignored here.
        if (PluginSingleton<DailyRefreshValueMgr>.Instance.CheckElementChallengeValue(state))
        {
            RefreshElementLevel();
        }
    }

    #endregion
}
