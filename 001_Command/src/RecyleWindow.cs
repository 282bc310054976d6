/*
 * Runs a tabbed recycling screen with five content groups (melt, recast, sell, merge and break),
 * of which at most one is visible at a time. Tab buttons assign CurTab, whose setter calls
 * RefrehsWnd only when the tab actually changes. RefrehsWnd hides every group, shows the chosen
 * one, reports the matching unlock type, and then updates the lock labels through CheckUnlock.
 * DefaultOpen checks that the requested feature is unlocked, stores it in autoRedirect and opens
 * this window together with the resource bar, and OnOpen turns autoRedirect into the starting tab.
 * RecyleBaseGroup gives each content group its root object, its rule button and its show and hide
 * behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;

/// <summary>
/// 资源回收界面
/// </summary>
public class RecyleWindow : BaseWindowWrapper<RecyleWindow>
{
    /// <summary>
    /// The tab to start on at the next opening; Undefined means Sell. OnOpen clears it, but
    /// SetTabViewType then stores the starting tab again. As a result, an opening without
    /// DefaultOpen returns to the tab the previous opening started on, not to a tab picked later by
    /// clicking.
    /// </summary>
    Recyle_Type autoRedirect = Recyle_Type.Undefined;

    UIButton btnTab_Melt;
    UIButton btnTab_Recast;
    UIButton btnTab_Sell;
    UIButton btnTab_Merge;
    UIButton btnTab_Break;
    UILabelEx lockRebirth;
    UILabelEx lockMerge;
    UILabelEx lockMelt;
    UILabelEx lockBreak;

    Recyle_Type curTab = Recyle_Type.Sell;

    /// <summary>
    /// Write-only; assigning the tab that is already current does nothing, so clicking the active
    /// tab again causes no refresh.
    /// </summary>
    public Recyle_Type CurTab
    {
        set
        {
            if (curTab != value)
            {
                curTab = value;
                RefrehsWnd();
            }
        }
    }
    /// <summary>
    /// Each group is bound to its Content_ child in OnInitUIControlLogic and is shown or hidden as
    /// a whole by RefrehsWnd.
    /// </summary>
    public RecyleMeltGroup meltGroup = new RecyleMeltGroup();
    public RecyleRecastGroup recastGroup = new RecyleRecastGroup();
    public RecyleSellGroup sellGroup = new RecyleSellGroup();
    public RecyleMergeGroup mergeGroup = new RecyleMergeGroup();
    public RecyleBreakGroup breakGroup = new RecyleBreakGroup();


    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnTab_Melt = uiPrefab.gameObject.GetChildControl<UIButton>("Tge_Soul");
        // Each tab handler only assigns CurTab; locked tabs are kept from being clicked because
        // CheckUnlock hides their buttons, not through any check in these handlers.
        EventDelegate.Add(btnTab_Melt.onClick,
            delegate()
            {
                CurTab = Recyle_Type.Melt;
            });
        btnTab_Recast = uiPrefab.gameObject.GetChildControl<UIButton>("Tge_Relive");
        EventDelegate.Add(btnTab_Recast.onClick,
            delegate()
            {
                CurTab = Recyle_Type.Recast;
            });
        btnTab_Sell = uiPrefab.gameObject.GetChildControl<UIButton>("Tge_Sell");
        EventDelegate.Add(btnTab_Sell.onClick,
            delegate()
            {
                CurTab = Recyle_Type.Sell;
            });
        btnTab_Merge = uiPrefab.gameObject.GetChildControl<UIButton>("Tge_Merge");
        EventDelegate.Add(btnTab_Merge.onClick,
            delegate()
            {
                CurTab = Recyle_Type.Merge;
            });
        btnTab_Break = uiPrefab.gameObject.GetChildControl<UIButton>("Tge_Resolve");
        EventDelegate.Add(btnTab_Break.onClick, delegate ()
        {
            CurTab = Recyle_Type.Break_Card;
        });

        // Each group receives this window and its content root; this must happen before
        // DisableAllTab below calls SetActive, which relies on that root.
        meltGroup.OnInitUI(this, uiPrefab.GetChildControl<Transform>("Content_Soul").gameObject);
        recastGroup.OnInitUI(this, uiPrefab.GetChildControl<Transform>("Content_Relive").gameObject);
        sellGroup.OnInitUI(this, uiPrefab.GetChildControl<Transform>("Content_Sell").gameObject);
        mergeGroup.OnInitUI(this, uiPrefab.GetChildControl<Transform>("Content_Merge").gameObject);
        breakGroup.OnInitUI(this, uiPrefab.GetChildControl<Transform>("Content_Resolve").gameObject);

        lockRebirth = uiPrefab.GetChildControl<UILabelEx>("Relive_OpenLevel");
        lockMerge = uiPrefab.GetChildControl<UILabelEx>("Merge_OpenLevel");
        lockMelt = uiPrefab.GetChildControl<UILabelEx>("Soul_OpenLevel");
        lockBreak = uiPrefab.GetChildControl<UILabelEx>("Resolve_OpenLevel");
        DisableAllTab();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Four handlers refresh the groups' amounts when player info changes. OnPreClose removes
        // the same four, so both lists must be kept in step, or a closed window keeps receiving
        // updates.
        WinMsg.RegisterMsg(WinMsgType.RefreshPlayerInfo, meltGroup.RefreshAmount);
        WinMsg.RegisterMsg(WinMsgType.RefreshPlayerInfo, sellGroup.RefreshAmount);
        WinMsg.RegisterMsg(WinMsgType.RefreshPlayerInfo, breakGroup.RefreshAmount);//刷新龙晶

        WinMsg.RegisterMsg(WinMsgType.RefreshPlayerInfo, breakGroup.RefreshDc);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.RecyleWindow);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }
    protected override void OnPreClose()
    {
        // The handlers are removed before base.OnPreClose runs, which is the reverse of the order
        // used in OnPreOpen.
        WinMsg.UnregisterMsg(WinMsgType.RefreshPlayerInfo, meltGroup.RefreshAmount);
        WinMsg.UnregisterMsg(WinMsgType.RefreshPlayerInfo, sellGroup.RefreshAmount);
        WinMsg.UnregisterMsg(WinMsgType.RefreshPlayerInfo, breakGroup.RefreshAmount);//刷新龙晶
        WinMsg.UnregisterMsg(WinMsgType.RefreshPlayerInfo, breakGroup.RefreshDc);//刷新龙晶

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // This assigns the field directly and bypasses the CurTab setter, so the explicit
        // RefrehsWnd call below is what shows the tab, even when it matches the previous one.
        curTab = (autoRedirect != Recyle_Type.Undefined) ? autoRedirect : Recyle_Type.Sell;
        autoRedirect = Recyle_Type.Undefined;

        // Checking the tab's UIToggle keeps the highlighted tab button in line with the group
        // being shown.
        SetTabViewType(curTab);
        RefrehsWnd();

        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.ResourceRecycleWindow);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Hiding every group on close means nothing shows until the next RefrehsWnd picks a tab.
        DisableAllTab();
    }

    /// <summary>
    /// Returns without opening when the requested tab's feature is not ready or unlocked. Types
    /// outside the five cases, such as Undefined, skip the check; Undefined then opens with Sell as
    /// the starting tab.
    /// </summary>
    public void DefaultOpen(Recyle_Type _type)
    {
        switch (_type)//判断解锁
        {
            case Recyle_Type.Melt:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceFragmentWindow, true))
                {
                    return;
                }
                break;
            case Recyle_Type.Recast:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceRelicWindow, true))
                {
                    return;
                }
                break;
            case Recyle_Type.Sell:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceCardWindow, true))
                {
                    return;
                }
                break;
            case Recyle_Type.Merge:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceCombineWindow, true))
                {
                    return;
                }
                break;
            case Recyle_Type.Break_Card:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceDecomposeWindow, true))
                {
                    return;
                }
                break;
        }
        autoRedirect = _type;
        // Opens this window together with the resource bar window, both passed in the array.
        WindowManager.Instance.OpenAndRecordAllOpen<RecyleWindow>(new BaseWindow[] { BaseWindowWrapper<RecyleWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance });
    }

    /// <summary>
    /// Always hides every group first, so a curTab outside the five cases leaves the content area
    /// empty but still updates the lock labels.
    /// </summary>
    void RefrehsWnd()
    {
        DisableAllTab();

        switch (curTab)
        {
            case Recyle_Type.Melt:
                meltGroup.SetActive(true);
                // The message carries the unlock type's name as a string inside a one-element
                // array.
                WinMsg.SendMsg(WinMsgType.SelectUnlockFunction, new object[1] { UnlockType.ResourceFragmentWindow.ToString() });
                break;
            case Recyle_Type.Recast:
                // For recast, merge and break, FinishUnlock is called each time the tab is shown,
                // until guide 55, 56 or 81 respectively has run.
                if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(55))
                {
                    PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.ResourceRelicWindow);
                }
                recastGroup.SetActive(true);
                WinMsg.SendMsg(WinMsgType.SelectUnlockFunction, new object[1] { UnlockType.ResourceRelicWindow.ToString() });
                break;
            case Recyle_Type.Sell:
                sellGroup.SetActive(true);
                WinMsg.SendMsg(WinMsgType.SelectUnlockFunction, new object[1] { UnlockType.ResourceCardWindow.ToString() });
                break;
            case Recyle_Type.Merge:
                if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(56))
                {
                    PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.ResourceCombineWindow);
                }
                mergeGroup.SetActive(true);
                WinMsg.SendMsg(WinMsgType.SelectUnlockFunction, new object[1] { UnlockType.ResourceCombineWindow.ToString() });
                break;
            case Recyle_Type.Break_Card:
                if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(81))
                {
                    PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.ResourceDecomposeWindow);
                }
                breakGroup.SetActive(true);
                WinMsg.SendMsg(WinMsgType.SelectUnlockFunction, new object[1] { UnlockType.ResourceDecomposeWindow.ToString() });
                break;
        }

        CheckUnlock();
    }

    void DisableAllTab()
    {
        meltGroup.SetActive(false);
        recastGroup.SetActive(false);
        sellGroup.SetActive(false);
        mergeGroup.SetActive(false);
        breakGroup.SetActive(false);
    }

    void SetTabViewType(Recyle_Type _type)
    {
        autoRedirect = _type;
        switch (_type)
        {
            case Recyle_Type.Melt:
                btnTab_Melt.gameObject.GetComponent<UIToggle>().value = true;
                break;
            case Recyle_Type.Recast:
                btnTab_Recast.gameObject.GetComponent<UIToggle>().value = true;
                break;
            case Recyle_Type.Sell:
                btnTab_Sell.gameObject.GetComponent<UIToggle>().value = true;
                break;
            case Recyle_Type.Merge:
                btnTab_Merge.gameObject.GetComponent<UIToggle>().value = true;
                break;
            case Recyle_Type.Break_Card:
                btnTab_Break.gameObject.GetComponent<UIToggle>().value = true;
                break;
        }
    }

    /// <summary>
    /// For each lockable tab, the button is shown only when its feature is ready or unlocked, and
    /// the level label only when it is not, so exactly one of the pair is visible. The label text
    /// is filled from the unlock level in either case. Sell has no lock and is never hidden here.
    /// </summary>
    void CheckUnlock()
    {
        bool isOpenRelive = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceRelicWindow, false);
        lockRebirth.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ResourceRelicWindow).UnlockLevel);
        lockRebirth.gameObject.SetActive(!isOpenRelive);
        btnTab_Recast.gameObject.SetActive(isOpenRelive);
        // Recast and merge also show a guide circle effect while they are unlocked and their guide
        // has not run; otherwise any running effect is stopped.
        if (isOpenRelive && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(55))
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", btnTab_Recast.gameObject, true);//设置特效
        else
            UIWidgetEffect.StopEffect(btnTab_Recast.gameObject);
        bool isOpenMerge = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceCombineWindow, false);
        lockMerge.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ResourceCombineWindow).UnlockLevel);
        lockMerge.gameObject.SetActive(!isOpenMerge);
        btnTab_Merge.gameObject.SetActive(isOpenMerge);
        if (isOpenMerge && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(56))
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", btnTab_Merge.gameObject, true);//设置特效
        else
            UIWidgetEffect.StopEffect(btnTab_Merge.gameObject);
        bool isOpenMelt = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceFragmentWindow, false);
        lockMelt.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ResourceFragmentWindow).UnlockLevel);
        lockMelt.gameObject.SetActive(!isOpenMelt);
        btnTab_Melt.gameObject.SetActive(isOpenMelt);

        bool isOpenBreak = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ResourceDecomposeWindow, false);
        lockBreak.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ResourceDecomposeWindow).UnlockLevel);
        lockBreak.gameObject.SetActive(!isOpenBreak);
        btnTab_Break.gameObject.SetActive(isOpenBreak);
    }
}


/// <summary>
/// Base for the five content groups. OnInitUI records the owning window and the content root and
/// wires the Btn_Rule child, SetActive shows or hides that root, and the remaining methods are
/// empty hooks.
/// </summary>
public class RecyleBaseGroup
{
    public GameObject parent;
    public UIButton btnRule;//规则按钮
    public BaseWindow baseWindow;


    public virtual void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        baseWindow = _window;
        parent = _parent;
        this.btnRule = _parent.GetChildControl<UIButton>("Btn_Rule");
        // EventDelegate.Set replaces any earlier click handlers, so calling OnInitUI again does
        // not stack calls; because OnOpenRuleWnd is virtual, a subclass override is what runs on
        // click.
        EventDelegate.Set(btnRule.onClick, OnOpenRuleWnd);//打开规则面板
    }

    protected virtual void OnOpenRuleWnd()
    {
    }

    /// <summary>
    /// OnInitUI must have run first, since parent is unassigned until then.
    /// </summary>
    public virtual void SetActive(bool _active)
    {
        parent.gameObject.SetActive(_active);
    }

    public virtual void Refresh()
    {
    }

    public virtual void Clear()
    {
    }
}
