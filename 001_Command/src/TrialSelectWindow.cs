/*
 * A trial selection screen with one button each for the Hard and Difficult trial types; each
 * button has an unlock container and a lock container, and both lead to OnClickTrialType. Opening
 * registers the trial-info handler (5, 82), switches the resource bar to NoBar and hooks the
 * return button, and closing removes the handler and the return hook. OnOpen raises each trial
 * panel above the window, starts its effect, refreshes, and marks the DemonIsland unlock as
 * finished. A click opens TrialReadyWindow for an open trial or TrailSelectNoticeWindow for a
 * closed one.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using CrystalNetClient;
using c2g;

using TipsType = BaseWindowWrapper<TipsWindow>;

public partial class TrialSelectWindow : BaseWindowWrapper<TrialSelectWindow>
{
    /// <summary>
    /// The unlock containers for each type start hidden, and the lock containers in lockBtnDict
    /// start shown.
    /// </summary>
    Dictionary<TrialLevelType, UIEventTrigger> btnDict = new Dictionary<TrialLevelType, UIEventTrigger>();

    Dictionary<TrialLevelType, UIEventTrigger> lockBtnDict = new Dictionary<TrialLevelType, UIEventTrigger>();

    Dictionary<TrialLevelType, UIPanel> trialPanel = new Dictionary<TrialLevelType, UIPanel>();

	protected override void OnInitUIControlLogic ()
	{
        base.OnInitUIControlLogic();
        btnDict.Clear();
        InitDescriptionPanel(TrialLevelType.Hard);
        InitDescriptionPanel(TrialLevelType.Difficult);
	}

    void InitDescriptionPanel(TrialLevelType type)
    {
        btnDict[type] = uiPrefab.GetChildControl<Transform>("Btn_Trial" + (int)type + "/Container_Unlock").gameObject.AddMissingComponent<UIEventTrigger>();
        // The lambda captures the type parameter, so each button passes its own type.
        EventDelegate.Set(btnDict[type].onClick, () => { OnClickTrialType(type); });
        btnDict[type].gameObject.SetActive(false);

        lockBtnDict[type] = uiPrefab.GetChildControl<Transform>("Btn_Trial" + (int)type + "/Container_Lock").gameObject.AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(lockBtnDict[type].onClick, () => { OnClickTrialType(type); });
        lockBtnDict[type].gameObject.SetActive(true);

        trialPanel[type] = uiPrefab.GetChildControl<UIPanel>("Btn_Trial" + (int)type);
    }

	protected override void OnPreOpen ()
	{
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 82, OnQueryTrialInfo);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.NoBar);

        // EventDelegate.Add is paired with Remove in OnPreClose, so OnReturn is attached to the
        // return button only while the window is open.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnPreClose ()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 82, OnQueryTrialInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen ()
    {
        base.OnOpen();
        if (trialPanel.ContainsKey(TrialLevelType.Hard))
        {
            UIPanel panel = trialPanel[TrialLevelType.Hard];
            // sortingOrder and depth are both set two above the window panel's depth, so each
            // trial panel and its effect draw over the window.
            panel.sortingOrder = panel.depth = uiPanel.depth + 2;
            UIWidgetEffect.BeginEffect(this, "UI_ExperienceDust_1", panel.gameObject);
        }
        if (trialPanel.ContainsKey(TrialLevelType.Difficult))
        {
            UIPanel panel = trialPanel[TrialLevelType.Difficult];
            panel.sortingOrder = panel.depth = uiPanel.depth + 2;
            UIWidgetEffect.BeginEffect(this, "UI_Gold", panel.gameObject);
        }
        RefreshWnd();

        // Opening this window finishes the DemonIsland unlock and broadcasts UnlockStateUpdate
        // with the enum's name as text.
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.DemonIsland);
        WinMsg.SendMsg(WinMsgType.UnlockStateUpdate, UnlockType.DemonIsland.ToString());
    }

    protected override void OnClose ()
    {
        base.OnClose ();
    }

    private void OnClickTrialType(TrialLevelType _type)
    {
        // A type with no TrialInfo does nothing on click.
        TrialInfo ti = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(_type);
        if (ti != null)
        {
            if (ti.open)
            {
                // Only the trial's first level id is used; if that level ref is missing, an error
                // is logged and no window opens.
                int levelId = ti.refInfo.LevelIDList[0];
                RefLevel refLevel = RefLevel.GetRefLevel(levelId);
                if (refLevel == null)
                {
                    Debug.LogError("!!!No level ref id = " + levelId);
                    return;
                }
                BaseWindowWrapper<TrialReadyWindow>.instance.OpenWindow(_type, refLevel);
            }
            else
            {
                BaseWindowWrapper<TrailSelectNoticeWindow>.instance.Open(_type);
            }
        }
    }

    void OnQueryTrialInfo(NetworkPacket _msg)
    {
        RefreshWnd();
    }
}
