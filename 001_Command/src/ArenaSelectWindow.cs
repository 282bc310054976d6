/*
 * Runs a sideways-scrolling carousel of four arena entries. The player moves through them with
 * arrow buttons or by dragging; each entry is scaled by its distance from the panel centre, and
 * the info of whichever entry is centred is refreshed. OnInitUIControlLogic binds the controls and
 * hooks the scroll panel's clip-move and centre-finished events. OnOpen recentres the carousel,
 * applies unlock shades and asks the honor and ladder managers for fresh data. Clicking an entry
 * that is not centred only centres it, while clicking the centred entry opens that arena; while
 * the window is open, RefreshTime runs on a 100 ms tick to show the honor countdown and re-request
 * status once it passes zero.
 */
using System;
using System.Collections.Generic;
using core;
using core.ProtoEnum;
using UnityEngine;

/// <summary>
/// 竞技场选择窗口
/// </summary>
public class ArenaSelectWindow : BaseWindowWrapper<ArenaSelectWindow>
{
    /// <summary>
    /// None and Count are sentinels around the real entries 1 to 4. The arrow handlers' wrap-around
    /// arithmetic depends on these values staying contiguous, and UnlockView parses UnlockType
    /// names into this enum, so entry names must match the UnlockType names.
    /// </summary>
    public enum ArenaType
    {
        None = 0,
        PVP,
        SkyArena,
        HonorArena,
        LadderArena,
        Count,
    }
    #region 各竞技场界面控件
    //PVP界面控件
    private UIButton PVPReward;
    private UIButton PVPRank;
    private UIButton PVPRule;
    private UIButton PVPStore;
    private UILabelEx PVPInfo;
    //未来竞技场界面控件
    private UIButton skyArenaReward;
    private UIButton skyArenaRule;
    private UILabelEx skyArenaInfo;

    //荣耀竞技场界面控件
    private UIButton honorReward;
    private UIButton honorRank;
    private UIButton honorStore;
    private UIButton honorRule;
    private UILabelEx honorInfo;
    private TweenScale honorInfoScale;
    private UILabel lblHonorOpenTime;
    private GameObject honorEnterGo;
    /// <summary>
    /// Overdue-tick threshold that honorSendCurTime must pass before TrySendHonorInfo sends again.
    /// OnOpen resets it to 0.
    /// </summary>
    private int honorDelaySendTime = 0;
    /// <summary>
    /// Step added to honorDelaySendTime after each re-request, so repeat requests are spaced this
    /// many overdue ticks apart.
    /// </summary>
    private int honorAddTime = 5;
    /// <summary>
    /// Counts the RefreshTime ticks on which the honor countdown had already reached zero or less.
    /// </summary>
    private int honorSendCurTime = 0;

    //天梯竞技场界面控件
    private UIButton ladderReward;
    private UIButton ladderRank;
    private UIButton ladderRule;
    private UIButton ladderStore;
    private UILabelEx ladderInfo;
    private UILabelEx seasonTime;
    #endregion

    /// <summary>
    /// Keyed by ArenaType; OnLeftClick, OnRightClick, OnCenter and the Select handlers
    /// reverse-look-up the centred GameObject in this map to learn which arena is in the middle.
    /// </summary>
    private Dictionary<ArenaType, UIButton> arenaButton = new Dictionary<ArenaType, UIButton>();
    /// <summary>
    /// Only holds entries for arenas whose UnlockView branch started an effect, so OnClipMove
    /// checks both the key and a null value before scaling.
    /// </summary>
    private Dictionary<ArenaType, UIWidgetEffect> effects = new Dictionary<ArenaType, UIWidgetEffect>();
    /// <summary>
    /// Info sub-containers per arena; OnClipMove tweens every one with false, then OnCenter tweens
    /// only the centred one with true.
    /// </summary>
    private Dictionary<ArenaType, GameObject> buttonRoot = new Dictionary<ArenaType, GameObject>();

    private UIButton leftScrollButton;
    private UIButton rightScrollButton;
    private UIPanel arenaPanel;
    private UIScrollView arenaScroll;
    private UICenterOnChild autoCenter;
    /// <summary>
    /// Remembers the last centred entry so OnOpen can restore the position. OnReturn overwrites it
    /// with the PVP entry.
    /// </summary>
    private GameObject centerObject;

    /// <summary>
    /// Shade sprites drawn over arenas that are not yet unlocked, keyed by UnlockType so UnlockView
    /// can pass the keys straight to the unlock manager.
    /// </summary>
    private Dictionary<UnlockType, GameObject> unlockObject = new Dictionary<UnlockType, GameObject>();
    /// <summary>
    /// Unlock being animated by UnlockEffectBegin/UnlockEffectEnd; None when UnlockView found
    /// nothing ready.
    /// </summary>
    private UnlockType currentUnlock;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // Every arena container is looked up under this scroll-panel path. Renaming a node in the
        // prefab breaks the matching GetChildControl lookup.
        string tmp = "UISv_Select/Panel/";
        arenaButton[ArenaType.PVP] = uiPrefab.GetChildControl<UIButton>(tmp + "Container_Arena");
        buttonRoot[ArenaType.PVP] = uiPrefab.GetChildControl<Transform>(tmp + "Container_Arena/Container_Info").gameObject;
        unlockObject[UnlockType.PVP] = uiPrefab.GetChildControl<Transform>(tmp + "Container_Arena/Spt_Shade").gameObject;
        PVPReward = uiPrefab.GetChildControl<UIButton>(tmp + "Container_Arena/Container_Info/Btn_Viewreward");
        PVPRank = uiPrefab.GetChildControl<UIButton>(tmp + "Container_Arena/Container_Info/Btn_Rank");
        PVPRule = uiPrefab.GetChildControl<UIButton>(tmp + "Container_Arena/Container_Info/Btn_Rule");
        PVPStore = uiPrefab.GetChildControl<UIButton>(tmp + "Container_Arena/Container_Info/Btn_Shop");
        PVPInfo = uiPrefab.GetChildControl<UILabelEx>(tmp + "Container_Arena/Container_Info/Lbl_Info");
        // Each entry button routes its click to a Select handler: it centres the entry first and
        // opens the arena only when that entry is already centred.
        EventDelegate.Add(arenaButton[ArenaType.PVP].onClick, SelectPvpArena);
        EventDelegate.Add(PVPReward.onClick, ArenaRewardRuleWindow.Open);
        EventDelegate.Add(PVPRank.onClick, ArenaRankWindow.OpenRankWindow);
        EventDelegate.Add(PVPRule.onClick, ArenaRuleWindow.Open);
        EventDelegate.Add(PVPStore.onClick, () => ShopStaticWindow.instance.OpenWindow(StoreType.StoreType_PVP));
        arenaButton[ArenaType.SkyArena] = uiPrefab.GetChildControl<UIButton>(tmp + "Container_SkyArena");
        buttonRoot[ArenaType.SkyArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_SkyArena/Container_Info").gameObject;
        unlockObject[UnlockType.SkyArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_SkyArena/Spt_Shade").gameObject;

        skyArenaReward = uiPrefab.GetChildControl<UIButton>(tmp + "Container_SkyArena/Container_Info/Btn_Viewreward");
        skyArenaRule = uiPrefab.GetChildControl<UIButton>(tmp + "Container_SkyArena/Container_Info/Btn_Rule");
        skyArenaInfo = uiPrefab.GetChildControl<UILabelEx>(tmp + "Container_SkyArena/Container_Info/Lbl_Info");

        EventDelegate.Add(arenaButton[ArenaType.SkyArena].onClick, SelectSkyArena);
        EventDelegate.Add(skyArenaReward.onClick, () => AchieveWindow.instance.OpenWindow(TaskType.Arena));
        EventDelegate.Add(skyArenaRule.onClick, SkyArenaRuleWindow.Open);

        arenaButton[ArenaType.HonorArena] = uiPrefab.GetChildControl<UIButton>(tmp + "Container_HonorArena");
        buttonRoot[ArenaType.HonorArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_HonorArena/Container_Info").gameObject;
        unlockObject[UnlockType.HonorArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_HonorArena/Spt_Shade").gameObject;
        honorReward = uiPrefab.GetChildControl<UIButton>(tmp + "Container_HonorArena/Container_Info/Btn_Viewreward");
        honorRank = uiPrefab.GetChildControl<UIButton>(tmp + "Container_HonorArena/Container_Info/Btn_Rank");
        honorStore = uiPrefab.GetChildControl<UIButton>(tmp + "Container_HonorArena/Container_Info/Btn_Shop");
        honorRule = uiPrefab.GetChildControl<UIButton>(tmp + "Container_HonorArena/Container_Info/Btn_Rule");
        honorInfo = uiPrefab.GetChildControl<UILabelEx>(tmp + "Container_HonorArena/Container_Info/Lbl_Info");
        // The tween lives on the same label as honorInfo. It is reset and disabled here so it
        // stays still until SelectHonorArena plays it as a pulse.
        honorInfoScale = uiPrefab.GetChildControl<TweenScale>(tmp + "Container_HonorArena/Container_Info/Lbl_Info");
        honorEnterGo = uiPrefab.GetChildControl<Transform>(tmp + "Container_HonorArena/Container_Info/Btn_Enter").gameObject;
        honorInfoScale.ResetToBeginning();
        honorInfoScale.enabled = false;
        lblHonorOpenTime = uiPrefab.GetChildControl<UILabel>(tmp + "Container_HonorArena/Container_Info/Lbl_Time");
        EventDelegate.Add(arenaButton[ArenaType.HonorArena].onClick, SelectHonorArena);
        // EventDelegate.Set replaces any delegates already on the button, unlike the Add calls
        // used for the other arenas.
        EventDelegate.Set(honorReward.onClick, () => HonorRewardWindow.Open());
        EventDelegate.Set(honorRank.onClick, HonorArenaRankWindow.Open);
        EventDelegate.Set(honorStore.onClick, onHonorStoreClick);
        EventDelegate.Set(honorRule.onClick, OnHonorHelpClick);

        arenaButton[ArenaType.LadderArena] = uiPrefab.GetChildControl<UIButton>(tmp + "Container_LadderArena");
        buttonRoot[ArenaType.LadderArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_LadderArena/Container_Info").gameObject;
        unlockObject[UnlockType.LadderArena] = uiPrefab.GetChildControl<Transform>(tmp + "Container_LadderArena/Spt_Shade").gameObject;
        ladderReward = uiPrefab.GetChildControl<UIButton>(tmp + "Container_LadderArena/Container_Info/Btn_Viewreward");
        ladderRank = uiPrefab.GetChildControl<UIButton>(tmp + "Container_LadderArena/Container_Info/Btn_Rank");
        ladderRule = uiPrefab.GetChildControl<UIButton>(tmp + "Container_LadderArena/Container_Info/Btn_Rule");
        ladderStore = uiPrefab.GetChildControl<UIButton>(tmp + "Container_LadderArena/Container_Info/Btn_Shop");
        ladderInfo = uiPrefab.GetChildControl<UILabelEx>(tmp + "Container_LadderArena/Container_Info/Lbl_Info");
        seasonTime = uiPrefab.GetChildControl<UILabelEx>(tmp + "Container_LadderArena/Container_Info/Lbl_Time");
        EventDelegate.Add(arenaButton[ArenaType.LadderArena].onClick, SelectLadderArena);
        EventDelegate.Add(ladderReward.onClick, () => TeamArenaRewardRuleWindow.Open());
        EventDelegate.Add(ladderRank.onClick, () => TeamArenaRankWindow.Open());
        EventDelegate.Add(ladderRule.onClick, () => RuleWindow.instance.OpenWindow(RuleType.Team_Arena));
        EventDelegate.Add(ladderStore.onClick, () => ShopStaticWindow.instance.OpenWindow(StoreType.StoreType_GloryArena));
        arenaPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Select/Panel");
        autoCenter = uiPrefab.GetChildControl<UICenterOnChild>("UISv_Select/Panel");
        arenaScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Select/Panel");

        // Centring finishing drives the info refresh, and every scroll movement rescales the
        // entries; both handlers are also called by hand in OnOpen.
        autoCenter.onFinished += OnCenter;
        arenaPanel.onClipMove += OnClipMove;

        leftScrollButton = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        rightScrollButton = uiPrefab.GetChildControl<UIButton>("Btn_Right");

        EventDelegate.Set(leftScrollButton.onClick, OnLeftClick);
        EventDelegate.Set(rightScrollButton.onClick, OnRightClick);

        // Puts every info container into its reset tween state before the first open.
        foreach (GameObject go in buttonRoot.Values)
        {
            go.ResetTween(true);
        }

        subUIPanels.Add(arenaPanel);
    }

    /// <summary>
    /// 窗口打开前
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Switches the shared resource bar to the silver view while this window is shown.
        PlayerResourceBarWindow.instance.SwitchWindow(ToggleWindow.Money_Silver);

        // Registered here and removed in OnPreClose, so the global return click reaches this
        // window only while it is open.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }
    protected override void OnOpen()
    {
        base.OnOpen();

        // Restores the entry that was centred before; null on the first open, when the scroll's
        // own default position is kept.
        if (centerObject != null)
        {
            autoCenter.CenterOn(centerObject.transform);
        }
        UnlockView();
        // Called by hand so scaling and info are applied at once, without waiting for the player
        // to scroll or for centring to finish.
        OnClipMove(null);
        OnCenter();

        HonorArenaMgr.Instance.SendGetGloryArenaInfo();
        PluginSingleton<LadderArenaMgr>.Instance.Send_QueryLadderArenaInfo();
        // Restarts the back-off so the first overdue tick after opening sends a request straight
        // away.
        honorDelaySendTime = 0;
        // RefreshTime runs on every 100 ms tick until OnClose unregisters it, so the honor
        // countdown label updates live.
        OnTimeMsg.RegisterMsg(OnTimeMsgType.OneHundredMS, RefreshTime);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();

        OnTimeMsg.UnregisterMsg(OnTimeMsgType.OneHundredMS, RefreshTime);
    }
    public override void OnReturn()
    {
        // Makes the next open start centred on PVP rather than on the arena last viewed.
        centerObject = arenaButton[ArenaType.PVP].gameObject;
        base.OnReturn();
    }
    public void UnlockView()
    {
        // Asks the unlock manager for at most one arena that became ready; the result is compared
        // against None below.
        currentUnlock = UnlockFunctionMgr.Instance.PullReadyUnlock(new List<UnlockType>(unlockObject.Keys));
        foreach (var kv in unlockObject)
            kv.Value.SetActive(!UnlockFunctionMgr.Instance.CheckUnlock(kv.Key));
        // Locked arenas get a "will open at level N" text and no glow effect. Open arenas get a
        // named effect stored in effects, and their info label is hidden. Honor keeps its label
        // visible because RefreshHonorArena writes the season status into it.
        if (!UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.PVP))
        {
            PVPInfo.text = GameMessage.GetLang("$WillOpenTip", RefUnlockFunction.GetUnlockData(UnlockType.PVP).UnlockLevel);
            UIWidgetEffect.StopEffect(arenaButton[ArenaType.PVP].gameObject);
        }
        else
        {
            effects[ArenaType.PVP] = UIWidgetEffect.BeginEffect(this, "UI_Container_Arena", arenaButton[ArenaType.PVP].gameObject);
            PVPInfo.gameObject.SetActive(false);
        }
        if (!UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.SkyArena))
        {
            UIWidgetEffect.StopEffect(arenaButton[ArenaType.SkyArena].gameObject);
            skyArenaInfo.text = GameMessage.GetLang("$WillOpenTip", RefUnlockFunction.GetUnlockData(UnlockType.SkyArena).UnlockLevel);
        }
        else
        {
            effects[ArenaType.SkyArena] = UIWidgetEffect.BeginEffect(this, "UI_Container_SkyArena", arenaButton[ArenaType.SkyArena].gameObject);
            skyArenaInfo.gameObject.SetActive(false);
        }

        if (!UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.HonorArena))
        {
            UIWidgetEffect.StopEffect(arenaButton[ArenaType.HonorArena].gameObject);
            honorInfo.text = GameMessage.GetLang("$WillOpenTip", RefUnlockFunction.GetUnlockData(UnlockType.HonorArena).UnlockLevel);
        }
        else
        {
            effects[ArenaType.HonorArena] = UIWidgetEffect.BeginEffect(this, "UI_Container_HonorArena", arenaButton[ArenaType.HonorArena].gameObject);
        }

        if (!UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.LadderArena))
        {
            UIWidgetEffect.StopEffect(arenaButton[ArenaType.LadderArena].gameObject);
            ladderInfo.text = GameMessage.GetLang("$WillOpenTip", RefUnlockFunction.GetUnlockData(UnlockType.LadderArena).UnlockLevel);
        }
        else
        {
            effects[ArenaType.LadderArena] = UIWidgetEffect.BeginEffect(this, "UI_Container_LadderArena", arenaButton[ArenaType.LadderArena].gameObject);
            ladderInfo.gameObject.SetActive(false);
        }
        if (currentUnlock != UnlockType.None)
        {
            // Marked finished before the animation, so a later PullReadyUnlock should not return
            // the same unlock again.
            UnlockFunctionMgr.Instance.FinishUnlock(currentUnlock);
            // Maps the unlock onto the carousel entry by enum name, for example
            // UnlockType.SkyArena becomes ArenaType.SkyArena, then centres it before the animation
            // plays.
            ArenaType type = (ArenaType)Enum.Parse(typeof(ArenaType), currentUnlock.ToString());
            autoCenter.CenterOn(arenaButton[type].transform);

            UnlockEffectBegin();
        }
    }

    private void UnlockEffectBegin()
    {
        // Turns the NGUI shade on for the duration of the unlock animation; UnlockEffectEnd turns
        // it off.
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect.BeginEffect(this, "UI_Unlock", unlockObject[currentUnlock]).ScaleEffect(0.9f);
        // Fades the shade sprite to alpha 0 over 0.25 s after a 1 s delay. The one-shot onFinished
        // callback then runs UnlockEffectEnd once.
        TweenAlpha tween = TweenAlpha.Begin(unlockObject[currentUnlock], 0.25f, 0);
        tween.delay = 1;
        EventDelegate.Add(tween.onFinished, UnlockEffectEnd, true);
    }

    private void UnlockEffectEnd()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        foreach (var kv in unlockObject)
            kv.Value.SetActive(!UnlockFunctionMgr.Instance.CheckUnlock(kv.Key));
        // Reports the unlock by name to other listeners.
        WinMsg.SendMsg(WinMsgType.UNLOCK_FUNCTION_OPEN, currentUnlock.ToString());
        // Runs the unlock pass again so labels and effects match the new state, and so another
        // ready unlock, if the manager returns one, gets its own animation.
        UnlockView();
    }
    private void OnLeftClick()
    {
        // Recentres first so centeredObject reflects the entry nearest the middle after any drag.
        autoCenter.Recenter();
        GameObject go = autoCenter.centeredObject;
        ArenaType type = ArenaType.None;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        // Steps back one entry and wraps from the first to the last. For example, PVP (1) becomes
        // 0, which is replaced by Count - 1, LadderArena (4).
        type--;
        type = type == 0 ? ArenaType.Count - 1 : type;
        autoCenter.CenterOn(arenaButton[type].transform);
    }
    private void OnRightClick()
    {
        autoCenter.Recenter();
        GameObject go = autoCenter.centeredObject;
        ArenaType type = ArenaType.None;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        type++;
        // Steps forward and wraps from the last to the first. For example, LadderArena (4) becomes
        // 5, equal to Count, so it becomes None + 1, PVP.
        type = type == ArenaType.Count ? ArenaType.None + 1 : type;
        autoCenter.CenterOn(arenaButton[type].transform);
    }
    private void OnClipMove(UIPanel _panel)
    {
        foreach (var kv in arenaButton)
        {
            Vector3[] corners = arenaPanel.worldCorners;
            // NGUI worldCorners are ordered bottom-left, top-left, top-right, bottom-right, so the
            // average of corners 0 and 2 is the panel centre.
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
            Vector3 targetPos = arenaPanel.transform.InverseTransformPoint(kv.Value.transform.position);
            Vector3 panelCenterPos = arenaPanel.transform.InverseTransformPoint(panelCenter);
            Vector3 pickOffset = targetPos - panelCenterPos;
            // Only horizontal distance counts, because the carousel scrolls sideways.
            float distance = Mathf.Abs(pickOffset.x);
            // Scale shrinks by a factor of 0.65 for every 500 local units from centre. At 0 the
            // scale is 1, at 500 it is 0.65, and at 1000 it is about 0.42.
            float scaleNumber = Mathf.Pow(0.65f, distance / 500);
            if (effects.ContainsKey(kv.Key) && effects[kv.Key] != null)
            {
                // Two ScaleEffect calls: the first passes the window ratio divided by the effect's
                // current x scale, then scaleNumber is applied. The effect follows the same
                // distance factor as its button.
                effects[kv.Key].ScaleEffect(1 * uiWindow.Ratio / effects[kv.Key].transform.localScale.x);
                effects[kv.Key].ScaleEffect(scaleNumber);
            }
            kv.Value.transform.localScale = new Vector3(scaleNumber, scaleNumber, scaleNumber);
            // Plays every info container back with false; OnCenter then plays the centred one
            // forward with true, so only the middle entry shows its details.
            buttonRoot[kv.Key].gameObject.BeginTween(false, true);
        }
    }
    private void OnCenter()
    {
        GameObject go = autoCenter.centeredObject;
        centerObject = autoCenter.centeredObject;
        ArenaType type = ArenaType.None;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        // Indexes buttonRoot by the found type, so the centred object must be one of the four
        // entry buttons.
        buttonRoot[type].BeginTween(true, true);
        switch (type)
        {
            // Only the centred arena's details are refreshed; the others stay hidden by
            // OnClipMove's tween.
            case ArenaType.PVP: RefreshPvp(); break;
            case ArenaType.SkyArena: RefreshSkyArena(); break;
            case ArenaType.HonorArena: RefreshHonorArena(); break;
            case ArenaType.LadderArena: RefreshLadderArena(); break;
        }
    }
    private void SelectPvpArena()
    {
        GameObject go = autoCenter.centeredObject;
        // Starts at Count, which matches no entry, so if nothing is centred the click falls
        // through to centring PVP.
        ArenaType type = ArenaType.Count;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        if (type == ArenaType.PVP)
        {
            DefaultOpen.OpenPvpWindow();
        }
        else
        {
            autoCenter.CenterOn(arenaButton[ArenaType.PVP].transform);
        }
    }
    private void RefreshPvp()
    {
        // Rank and shop buttons appear only once PVP is ready or unlocked.
        bool b = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.PVP);
        PVPRank.gameObject.SetActive(b);
        PVPStore.gameObject.SetActive(b);
    }
    private void SelectSkyArena()
    {
        GameObject go = autoCenter.centeredObject;
        ArenaType type = ArenaType.Count;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        if (type == ArenaType.SkyArena)
        {
            DefaultOpen.OpenSkyArenaWindow();
        }
        else
        {
            autoCenter.CenterOn(arenaButton[ArenaType.SkyArena].transform);
        }
    }
    private void RefreshSkyArena()
    {
    }

    private void SelectHonorArena()
    {
        GameObject go = autoCenter.centeredObject;
        ArenaType type = ArenaType.Count;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        // The entry opens only during a fighting phase; for any other status, or before arenaInfo
        // has arrived, the info label pulses instead.
        if (type == ArenaType.HonorArena)
        {
            if (HonorArenaMgr.Instance.arenaInfo == null
                || (HonorArenaMgr.Instance.arenaInfo.status != GloryArenaStatus.GloryArenaFighting
                && HonorArenaMgr.Instance.arenaInfo.status != GloryArenaStatus.GloryArenaFighting_Final))
            {
                honorInfoScale.enabled = true;
                honorInfoScale.ResetToBeginning();
                honorInfoScale.Play(true);
                return;
            }
            // Regular fighting opens the normal arena window; the final phase opens the
            // final-round window.
            if (HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaFighting)
            {
                DefaultOpen.OpenHonorArenaWindow();
            }
            else
            {
                DefaultOpen.OpenHonorArenaFinalWindow();
            }
        }
        else
        {
            autoCenter.CenterOn(arenaButton[ArenaType.HonorArena].transform);
        }
    }

    private void onHonorStoreClick()
    {
        ShopStaticWindow.instance.OpenWindow(StoreType.StoreType_GloryArena);
    }
    private void OnHonorHelpClick()
    {
        RuleWindow.instance.OpenWindow(RuleType.GloryArena);
    }

    /// <summary>
    /// Nothing here is updated until the first info reply arrives; OnOpen's request normally fills
    /// it in.
    /// </summary>
    private void RefreshHonorArena()
    {
        //初始没有收到消息（Info为空）或断开连接无法刷新排名，
        if (HonorArenaMgr.Instance.arenaInfo == null)
        {
            return;
        }
        // Rank and shop are offered after the season ends, during the half-time break, or when the
        // manager's NowBegin reports true.
        bool b = HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaEnd
            || HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaNotBegin_Half
            || HonorArenaMgr.Instance.NowBegin();

        honorRank.gameObject.SetActive(b);
        honorStore.gameObject.SetActive(b);
        // The enter graphic is shown only while a regular or final fight is running, matching the
        // phases in which SelectHonorArena opens a window.
        honorEnterGo.SetActive(HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaFighting
                    || HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaFighting_Final);
        // Called directly so the countdown label appears at once instead of on the next 100 ms
        // tick.
        RefreshTime();
        // Statuses not listed here leave the previous honorInfo text unchanged.
        switch (HonorArenaMgr.Instance.arenaInfo.status)
        {
            case GloryArenaStatus.GloryArenaClose:
                honorInfo.text = RefLanguage.GetLang("HonorClose");
                break;
            case GloryArenaStatus.GloryArenaEnd:
                honorInfo.text = RefLanguage.GetLang("HonorArenaEnd");
                break;
            case GloryArenaStatus.GloryArenaNotBegin_Half:
                honorInfo.text = RefLanguage.GetLang("HonorArenaHalfTime");
                break;
            case GloryArenaStatus.GloryArenaFighting:
                honorInfo.text = RefLanguage.GetLang("HonorArenaFighting");
                break;
            case GloryArenaStatus.GloryArenaFighting_Final:
                honorInfo.text = RefLanguage.GetLang("HonorArenaFinalFighting");
                break;
            case GloryArenaStatus.GloryArenaLocked:
                honorInfo.text = GameMessage.GetLang("$WillOpenTip", RefUnlockFunction.GetUnlockData(UnlockType.HonorArena).UnlockLevel);
                break;
            case GloryArenaStatus.GloryArenaRankLimit:
                // The rank-limit text is filled with a threshold from GeneralDefine.
                honorInfo.text = string.Format(RefLanguage.GetLang("HonorArenaRankLimit"), PluginSingleton<GeneralDefine>.Instance.GloryArena_ArenaRankLimit);
                break;
            case GloryArenaStatus.GloryArenaFinalRankLimit:
                honorInfo.text = RefLanguage.GetLang("HonorArenaFinalRankLimit");
                break;
        }
    }
    private void RefreshTime(params object[] _objs)
    {
        // Under a day, fight countdowns are shown in the red colour when fewer than this many
        // hours remain.
        int warningHour = 6;
        // Also runs on the timer tick, so it must cope with no info having arrived yet.
        if (HonorArenaMgr.Instance.arenaInfo == null)
        {
            lblHonorOpenTime.text = string.Empty;
            return;
        }
        DateTime time = DateTime.Now;
        switch (HonorArenaMgr.Instance.arenaInfo.status)
        {
            case GloryArenaStatus.GloryArenaEnd:
            case GloryArenaStatus.GloryArenaNotBegin_Half:
                string openTimeTipStr = HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaEnd ? "HonorOpenTimeTip"
                                                                        : "HonorFinalOpenTimeTip";
                // Seconds until the manager's switchTime; this becomes negative once that time has
                // passed.
                int totalSecond = (int)HonorArenaMgr.Instance.switchTime.Subtract(time).TotalSeconds;
                int totalDay = totalSecond / 86400;
                // A day or more shows days plus leftover hours. For example, 100000 s gives 1 day
                // and 13600 / 3600 = 3 hours. Under a day, including negative values, the clock
                // format is used.
                if (totalDay >= 1)
                {
                    lblHonorOpenTime.text = RefLanguage.GetLang(openTimeTipStr) + string.Format(RefLanguage.GetLang("$Win_Act_Spend_LimitTime"), totalDay, (totalSecond % 86400) / 3600);
                }
                else
                {
                    lblHonorOpenTime.text = RefLanguage.GetLang(openTimeTipStr) + RefLanguage.GetLang("$EquipWash_Last") + TimeUtil.SecondsToTime_Twe(totalSecond);
                }
                // Once the countdown has run out, the status on hand is out of date, so a
                // re-request goes through the back-off.
                if (totalSecond <= 0)
                {
                    TrySendHonorInfo();
                }
                break;
            case GloryArenaStatus.GloryArenaFighting:
            case GloryArenaStatus.GloryArenaFighting_Final:
                string closeTimeTipStr = HonorArenaMgr.Instance.arenaInfo.status == GloryArenaStatus.GloryArenaFighting ? "HonorAreanFightLimit"
                                                                        : "HonorAreanFinalFightLimit";
                totalSecond = (int)HonorArenaMgr.Instance.switchTime.Subtract(time).TotalSeconds;
                totalDay = totalSecond / 86400;
                if (totalDay >= 1)
                {
                    lblHonorOpenTime.text = RefLanguage.GetLang(closeTimeTipStr) + string.Format(RefLanguage.GetLang("$Win_Act_Spend_LimitTime"), totalDay, (totalSecond % 86400) / 3600);
                }
                else
                {
                    // The colour string from GeneralDefine is put before the clock text. For
                    // example, 18000 s is 5 hours, below 6, so red; 25200 s is 7 hours, so white.
                    lblHonorOpenTime.text = RefLanguage.GetLang(closeTimeTipStr) + RefLanguage.GetLang("$EquipWash_Last") + (totalSecond / 3600 < warningHour ? PluginSingleton<GeneralDefine>.Instance.RedColor
                                                                                                  : PluginSingleton<GeneralDefine>.Instance.WhiteColor) + TimeUtil.SecondsToTime_Twe(totalSecond);
                }
                if (totalSecond <= 0)
                {
                    TrySendHonorInfo();
                }
                break;
            // Other statuses have no countdown and clear the label.
            default:
                lblHonorOpenTime.text = string.Empty;
                break;
        }
    }
    /// <summary>
    /// Back-off for re-requesting arena info once the countdown has run out. RefreshTime runs every
    /// second, so the first request goes out on the first overdue tick and later ones after 5, 10,
    /// 15... more ticks, stopping the server from being polled on every tick while the status stays
    /// stale.
    /// </summary>
    private void TrySendHonorInfo()
    {
        // Trace from a fresh open: on overdue tick 1 the count is 1 > 0, so it sends and the
        // threshold becomes 5. It sends next at 6, then at 11, one request every fifth overdue
        // tick.
        honorSendCurTime++;
        if (honorSendCurTime > honorDelaySendTime)
        {
            HonorArenaMgr.Instance.SendGetGloryArenaInfo();
            honorDelaySendTime += honorAddTime;
        }
    }

    private void SelectLadderArena()
    {
        GameObject go = autoCenter.centeredObject;
        ArenaType type = ArenaType.Count;
        foreach (var kv in arenaButton)
        {
            if (kv.Value.gameObject == go) type = kv.Key;
        }
        if (type == ArenaType.LadderArena)
        {
            DefaultOpen.OpenLadderArenaWindow();
        }
        else
        {
            autoCenter.CenterOn(arenaButton[ArenaType.LadderArena].transform);
        }
    }

    private void RefreshLadderArena()
    {
        bool b = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.LadderArena);
        ladderRank.gameObject.SetActive(b);
        ladderStore.gameObject.SetActive(b);
        // State 0 shows the season-ended tip; any other state shows the season number and its
        // begin-end range.
        if (PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.state == 0)
        {
            seasonTime.text = GameMessage.GetLang("$Win_WorldBoss_FightcEndTip");
        }
        else
        {
            DateTime begin = PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.beginTime;
            DateTime end = PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.endTime;
            // The range is formatted using the date-format setting from VersionMgr.
            seasonTime.text = GameMessage.GetLang("LadderArena_LadderSeason", PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.season) + ":" + TimeUtil.GetActivityTime(begin, end, PluginSingleton<VersionMgr>.Instance.europeandateformat);
        }
    }
}
