/*
 * Runs the tower-defense combat HUD: wave number and countdown, gate health, which of three teams
 * are wiped out, a quick-speed toggle and record buttons. InitCombatWindow is called for each
 * battle; it marks empty teams as dead, resets the controls and registers message handlers, and
 * OnPreClose unregisters the same set. Clicks go out as requests, while wave, time, health and
 * team-death updates come in as messages. Game speed is forced back to 1 on open, on close and on
 * pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TDCombatWindow : BaseWindowWrapper<TDCombatWindow>
{
    #region UI焕脛戳尥哸

    private UILabel lblWave;

    private UILabel lblWaveTime;

    private UIButton btnQuickWave;

    private UIButton btnShowAll;

    private UIButton btnPause;

    private UIButton btnTowerOne;

    private UIButton btnTowerTwo;

    private UIButton btnTowerThree;

    private UIProgressBar pgsGateHP;

    private UILabelEx lblGateHP;

    private UISprite[] sptTowerDead = new UISprite[3];

    private GameObject actionWave;

    private UILabelEx lblCurWave;

    private UIToggle tgeQuick;

    private UIButton btnWeRecStart;

    private UIButton btnWeRecEnd;

    #endregion

    /// <summary>
    /// For each team, true when that team started with no cards; indexes 0 to 2 match sptTowerDead
    /// and the three tower buttons.
    /// </summary>
    private bool[] sptTeamState = new bool[3];

    #region 脱∠腆

    /// <summary>
    /// Expects three non-null team lists.
    /// </summary>
    public void InitCombatWindow(List<CardInfo> _teamOne, List<CardInfo> _teamTwo, List<CardInfo> _teamThree)
    {
        sptTeamState[0] = (_teamOne.Count == 0);
        sptTeamState[1] = (_teamTwo.Count == 0);
        sptTeamState[2] = (_teamThree.Count == 0);
        // The reset runs before the handlers are registered, and it also hooks the tour camera
        // start to the loading window's close.
        ResetWindowState();
        Send.RegisterMsg(SendType.ChangeBattleWave, OnChangeBattleWave);
        Send.RegisterMsg(SendType.ChangeBattleTime, OnChangeBattleTime);
        Send.RegisterMsg(SendType.UpdateGateHp, OnUpdateGateHp);
        Send.RegisterMsg(SendType.TeamAllDead, OnTeamAllDead);
        Send.RegisterMsg(SendType.EndFight, OnEndFight);
        WinMsg.RegisterMsg(WinMsgType.WindowClose, OnWindowClose);
        EventDelegate.Add(tgeQuick.onChange, OnChangeQuickHandle);
        WinMsg.RegisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);
    }

    #endregion

    #region 付啧嘉漓

    /// <summary>
    /// Binds the controls once by child path and wires the button handlers.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblWave = uiPrefab.GetChildControl<UILabel>("Lbl_Wave");
        lblWaveTime = uiPrefab.GetChildControl<UILabel>("Btn_NextWaveCD/Lbl_Content");
        btnQuickWave = uiPrefab.GetChildControl<UIButton>("Btn_NextWaveCD");
        btnShowAll = uiPrefab.GetChildControl<UIButton>("Btn_All");
        btnPause = uiPrefab.GetChildControl<UIButton>("Btn_Pause");
        btnTowerOne = uiPrefab.GetChildControl<UIButton>("Container_Point/Point1");
        btnTowerTwo = uiPrefab.GetChildControl<UIButton>("Container_Point/Point2");
        btnTowerThree = uiPrefab.GetChildControl<UIButton>("Container_Point/Point3");
        pgsGateHP = uiPrefab.GetChildControl<UIProgressBar>("Prefab_GuardLifeBar");
        sptTowerDead[0] = uiPrefab.GetChildControl<UISprite>("Container_Point/Point1/Spt_Dead");
        sptTowerDead[1] = uiPrefab.GetChildControl<UISprite>("Container_Point/Point2/Spt_Dead");
        sptTowerDead[2] = uiPrefab.GetChildControl<UISprite>("Container_Point/Point3/Spt_Dead");
        actionWave = uiPrefab.GetChildControl<Transform>("Action").gameObject;
        lblCurWave = uiPrefab.GetChildControl<UILabelEx>("Action/CurWave/Lbl_CurWave"); 
        lblGateHP = uiPrefab.GetChildControl<UILabelEx>("Prefab_GuardLifeBar/Lbl_Level1");
        tgeQuick = uiPrefab.GetChildControl<UIToggle>("Tge_Quick");
        btnWeRecStart = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        btnWeRecEnd = uiPrefab.GetChildControl<UIButton>("Btn_RecordEnd");



        EventDelegate.Add(btnQuickWave.onClick, OnQuickWave);
        EventDelegate.Add(btnShowAll.onClick, OnShowAll);
        EventDelegate.Add(btnPause.onClick, OnClickPause);
        EventDelegate.Add(btnTowerOne.onClick, OnTowerOneClick);
        EventDelegate.Add(btnTowerTwo.onClick, OnTowerTwoClick);
        EventDelegate.Add(btnTowerThree.onClick, OnTowerThreeClick);
        // Set replaces any existing click handlers, while the Add calls above append.
        EventDelegate.Set(btnWeRecStart.onClick, OnWeRecStartClick);
        EventDelegate.Set(btnWeRecEnd.onClick, OnWeRecEndClick);
        // The quick toggle shows only when the configured speed is above 1, so a value of 1.0
        // hides it.
        tgeQuick.gameObject.SetActive(PluginSingleton<GeneralDefine>.Instance.TDDefenseSpeed > 1.0f);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Every open starts at normal speed with the toggle off.
        tgeQuick.value = false;
        PauseControl.ChangeGameSpeed(1.0f);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        // Must mirror the registrations in InitCombatWindow one for one.
        Send.UnregisterMsg(SendType.ChangeBattleWave, OnChangeBattleWave);
        Send.UnregisterMsg(SendType.ChangeBattleTime, OnChangeBattleTime);
        Send.UnregisterMsg(SendType.UpdateGateHp, OnUpdateGateHp);
        Send.UnregisterMsg(SendType.TeamAllDead, OnTeamAllDead);
        Send.UnregisterMsg(SendType.EndFight, OnEndFight);
        WinMsg.UnregisterMsg(WinMsgType.WindowClose, OnWindowClose);
        WinMsg.UnregisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);
        EventDelegate.Remove(tgeQuick.onChange, OnChangeQuickHandle);
        tgeQuick.value = false;
        PauseControl.ChangeGameSpeed(1.0f);
    }
    #endregion

    #region 墨膊

    private void OnQuickWave()
    {
        Req.SendMsg(ReqType.TDQuickWaveMsg);
    }

    private void OnShowAll()
    {
        Req.SendMsg(ReqType.TDShowAll);
    }

    private void OnClickPause()
    {
        // Speed is reset before pausing, and OnWindowClose reapplies the toggle's speed when the
        // pause window closes.
        PauseControl.ChangeGameSpeed(1.0f);
        PauseControl.PauseGame();
    }

    private void OnTowerOneClick()
    {
        // Team index 0, matching sptTowerDead[0].
        Req.SendMsg(ReqType.TDFocusTeam, 0);
    }

    private void OnTowerTwoClick()
    {
        Req.SendMsg(ReqType.TDFocusTeam, 1);
    }

    private void OnTowerThreeClick()
    {
        Req.SendMsg(ReqType.TDFocusTeam, 2);
    }

    private void OnChangeQuickHandle()
    {
        // With the toggle on, speed becomes TDDefenseSpeed, e.g. 2.0; with it off, speed goes back
        // to 1.
        if (tgeQuick.value)
        {
            PauseControl.ChangeGameSpeed(PluginSingleton<GeneralDefine>.Instance.TDDefenseSpeed);
        }
        else
        {
            PauseControl.ChangeGameSpeed(1.0f);
        }
    }

    private void OnChangeBattleWave(params object[] _objs)
    {
        // The payload is current wave then total, e.g. 3 and 10 show 3/10; curWave also indexes
        // TrailWaveNum, which needs an entry for every wave number sent.
        int curWave = (Int32)_objs[0];
        int TotalWave = (Int32)_objs[1];
        lblWave.text = curWave + "/" + TotalWave;
        lblCurWave.text = PluginSingleton<GeneralDefine>.Instance.TrailWaveNum[curWave];
        // Restarts the wave banner tween for each new wave.
        actionWave.ResetTween(true);
        actionWave.BeginTween(true, true);

    }


    private void OnChangeBattleTime(params object[] _objs)
    {
        int curTime = (Int32)_objs[0];
        lblWaveTime.text = curTime.ToString();
        // A negative time such as -1 hides the quick-wave button, while 0 still shows it.
        btnQuickWave.gameObject.SetActive(curTime >= 0);
    }


    private void OnUpdateGateHp(params object[] _objs)
    {
        float curHp = (float)_objs[0];
        float totalHp = (float)_objs[1];
        // Shown as a fraction, e.g. 250 of 1000 gives 0.25.
        pgsGateHP.value = curHp / totalHp;
    }



    private void OnTeamAllDead(params object[] _objs)
    {
        // The index is 0 to 2; a team that dies is marked the same way as one that started empty.
        int index = (Int32)_objs[0];
        sptTowerDead[index].gameObject.SetActive(true);
    }


    private void ResetWindowState()
    {
        pgsGateHP.value = 1.0f;
        lblGateHP.text = "100%";
        lblWave.text = string.Empty;
        lblWaveTime.text = string.Empty;
        btnTowerOne.isEnabled = true;
        btnTowerTwo.isEnabled = true;
        btnTowerThree.isEnabled = true;
        btnQuickWave.gameObject.SetActive(false);
        for (int i = 0; i < sptTowerDead.Length; i++)
        {
            UISprite spt = sptTowerDead[i];
            spt.gameObject.SetActive(sptTeamState[i]);
        }
        actionWave.ResetTween(true);
        RefreshButtonState(true);
        // One-shot: the tour camera starts once, when the loading window closes, and the current
        // dungeon must be a DefenseTDDungeon for the cast to succeed.
        EventDelegate.Add(LoadingWindow.instance.OnCloseCallBack, ((DefenseTDDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).StartTourCamera,true);       //加载完了之后开始过场
    }

    private void OnEndFight(params object[] _objs)
    {
        DoClose();
    }

    private void OnWindowClose(params object[] _objs)
    {
        // Only the pause window's close matters here; the toggle's speed is reapplied because
        // OnClickPause set the speed to 1.
        if (typeof(PauseWindow).Equals(_objs[0].GetType()))
        {
            OnChangeQuickHandle();
        }
    }

    private void OnWeRecStartClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(1);
    }

    private void OnWeRecEndClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(2);
    }

    private void RefreshButtonState(bool showStart)
    {
        // Both record buttons hide when recording is closed or unsupported; otherwise exactly one
        // of start and end shows.
        if (PluginSingleton<VersionMgr>.Instance.GetCloseWeRec() || !PluginSingleton<VersionMgr>.Instance.supportWeRec)
        {
            btnWeRecStart.gameObject.SetActive(false);
            btnWeRecEnd.gameObject.SetActive(false);
            return;
        }

        btnWeRecStart.gameObject.SetActive(showStart);
        btnWeRecEnd.gameObject.SetActive(!showStart);
    }

    private void OnUpdateRecordState(params object[] _objs)
    {
        // While recording, the end button shows; otherwise the start button shows.
        RefreshButtonState(!PluginSingleton<VersionMgr>.Instance.isRecording);
    }

    #endregion
}
