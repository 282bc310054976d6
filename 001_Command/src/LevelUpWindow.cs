/*
 * Shows the team level-up result: the old and new level, experience, energy and reserve values,
 * and up to two rows of unlocked features. One row lists functions opened by this level-up and the
 * other lists the next functions still locked. OpenLevelChangeWindow reads the pending upgrade
 * data from PlayerInforMgr, opens the window and fills every label. It then reports the new level
 * to ThirdPlatformMgr and may raise follow-up prompts. Clicking an opened function closes toward
 * the main window, while clicking a locked one calls ChcekConsumeLevel with its unlock level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpWindow : BaseWindowWrapper<LevelUpWindow>
{
    /// <summary>
    /// One feature row with three fixed slots, found under "List/Btn_Function1" to "Btn_Function3".
    /// </summary>
    public class UnlockView : UIGroup
    {
        public UILabelEx unlock;

        public UILabelEx willUnlock;

        public UIGrid unlockGrid;

        public UIEventTrigger[] unlockGo = new UIEventTrigger[3];

        public UISprite[] unlockIcon = new UISprite[3];

        public UILabelEx[] unlockName = new UILabelEx[3];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            unlock = _parent.GetChildControl<UILabelEx>("Lbl_UnLock");
            willUnlock = _parent.GetChildControl<UILabelEx>("Lbl_New");
            unlockGrid = _parent.GetChildControl<UIGrid>("List");
            for (int i = 0; i < unlockIcon.Length; i++)
            {
                string uiName = $"List/Btn_Function{i + 1}";
                unlockGo[i] = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetChildControl<Transform>(uiName));
                unlockIcon[i] = unlockGo[i].gameObject.GetChildControl<UISprite>("Spt_Icon");
                unlockName[i] = unlockGo[i].gameObject.GetChildControl<UILabelEx>("Lbl_Content");
            }
        }

        /// <summary>
        /// An empty list hides the whole row. Otherwise at most three entries fill the slots and
        /// the rest are hidden. The "will open" text uses the first entry's UnlockLevel, so the
        /// list should share one level.
        /// </summary>
        public void SetGroupValue(List<RefUnlockFunction> _unlickList, bool _isOpen)
        {
            parent.SetActive(_unlickList.Count > 0);
            if (_unlickList.Count <= 0)
            {
                return;
            }
            int num = Mathf.Min(unlockGo.Length, _unlickList.Count);
            unlock.gameObject.SetActive(_isOpen);
            willUnlock.gameObject.SetActive(!_isOpen);
            willUnlock.text = GameMessage.GetLang("$WillOpenTip", _unlickList[0].UnlockLevel);
            for (int i = 0; i < num; i++)
            {
                // Copies the loop variable so each locked-slot closure captures its own entry.
                int index = i;
                unlockGo[index].gameObject.SetActive(true);
                if (_isOpen)
                {
                    EventDelegate.Set(unlockGo[index].onClick, LevelUpWindow.instance.ReturnMainWindow);
                }
                else
                {
                    EventDelegate.Set(unlockGo[index].onClick, delegate
                    {
                        PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(_unlickList[index].UnlockLevel, true);
                    });
                }
                RefIcon.SetSprite(unlockIcon[index], _unlickList[index].UnlockIcon);
                unlockName[i].text = GameMessage.GetLang(_unlickList[index].UnlockName);
            }
            for (int j = num; j < unlockGo.Length; j++)
            {
                unlockGo[j].gameObject.SetActive(false);
            }
            unlockGrid.repositionNow = true;
        }
    }

    private UILabelEx oldLevel;

    private UILabelEx nowLevel;

    private UILabelEx oldExp;

    private UILabelEx nowExp;

    private UILabelEx oldEnergy;

    private UILabelEx nowEnergy;

    private UILabelEx oldReserve;

    private UILabelEx nowReserve;

    /// <summary>
    /// Slot 0 is the top function row and slot 1 the second; OpenLevelChangeWindow decides which
    /// list each one shows.
    /// </summary>
    private UnlockView[] unlockView = new UnlockView[2];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        oldLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_Level");
        nowLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelNext");
        oldExp = uiPrefab.GetChildControl<UILabelEx>("Lbl_Exp");
        nowExp = uiPrefab.GetChildControl<UILabelEx>("Lbl_ExpNext");
        oldEnergy = uiPrefab.GetChildControl<UILabelEx>("Lbl_Energy");
        nowEnergy = uiPrefab.GetChildControl<UILabelEx>("Lbl_EnergyNext");
        oldReserve = uiPrefab.GetChildControl<UILabelEx>("Lbl_Reserve");
        nowReserve = uiPrefab.GetChildControl<UILabelEx>("Lbl_ReserveNext");
        for (int i = 0; i < unlockView.Length; i++)
        {
            unlockView[i] = new UnlockView();
            unlockView[i].InitGroup(uiPrefab.GetChildControl<Transform>($"Function/Function{i + 1}").gameObject);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        uiPrefab.BeginTween(true, false);
        // Clears the level-change flag each time the window opens.
        PluginSingleton<PlayerInforMgr>.Instance.levelChange = false;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    /// <summary>
    /// Drops the pending close callbacks first so they do not fire on this path. In the nightmare
    /// team-select stage it asks the server to return to the city and opens the main window once
    /// that completes. If the main window is not open it is opened directly. Otherwise its effect
    /// view is refreshed and this window closes.
    /// </summary>
    private void ReturnMainWindow()
    {
        OnCloseCallBack.Clear();
        if (Singleton<StageMgr>.Instance.GameScene == GameStage.NightmareSelectTeam)
        {
            Send.SendMsg(SendType.ReturnCity, new System.Action(DefaultOpen.OpenMainWindow));
        }
        else if (!MainWindow.instance.hasOpen)
        {
            DefaultOpen.OpenMainWindow();
        }
        else if (MainWindow.instance.hasOpen)
        {
            MainWindow.instance.CheckEffectView();
            DoClose();
        }
    }

    public void OpenLevelChangeWindow(EventDelegate.Callback _closeCall)
    {
        // Read before DoOpen because every label below is filled from this snapshot.
        c2g.S_TeamLevelChange.data data = PluginSingleton<PlayerInforMgr>.Instance.upgradeData;
        DoOpen();
        // The third argument makes the caller's close callback one-shot, so it is removed after
        // the first close.
        EventDelegate.Add(OnCloseCallBack, _closeCall, true);
        uiPrefab.ResetTween(false);
        RefTeamexp refTeamexp = RefTeamexp.GetRefTeamexp(data.oldLvl);
        RefTeamexp refTeamexp2 = RefTeamexp.GetRefTeamexp(data.lvl);
        oldLevel.text = refTeamexp.Level.ToString();
        nowLevel.text = refTeamexp2.Level.ToString();
        oldExp.text = $"{data.oldExp}/{refTeamexp.UpExp}";
        nowExp.text = $"{data.exp}/{refTeamexp2.UpExp}";
        oldEnergy.text = $"{data.OldActivity}/{refTeamexp.MaxEnergy}";
        nowEnergy.text = $"{data.activity}/{refTeamexp2.MaxEnergy}";
        oldReserve.SetText(PlayerInforMgr.GetTotalLittleFriend(data.oldLvl), UIAnimType.ScaleUp);
        nowReserve.SetText(PlayerInforMgr.GetTotalLittleFriend(data.lvl), UIAnimType.ScaleUp);
        // Functions opened by this level-up, as collected by UnlockFunctionMgr.
        List<RefUnlockFunction> list = PluginSingleton<UnlockFunctionMgr>.Instance.levelUpUnlock;
        List<RefUnlockFunction> list2 = new List<RefUnlockFunction>();
        // Scans levels above the current team level up to HeroMaxLevel and stops at the first
        // level with any qualifying locked function, skipping the excluded types. For example, at
        // team level 12 with nothing at 13 or 14 and two entries at 15, list2 holds those two.
        for (int i = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel + 1; i <= PluginSingleton<GeneralDefine>.Instance.HeroMaxLevel; i++)
        {
            foreach (RefUnlockFunction value in RefUnlockFunction.unlockFunction.Values)
            {
                if (value.NeedFunction && value.UnlockLevel == i && value.UnlockType != UnlockType.EverydayTask && value.UnlockType != UnlockType.LotteryDirect && value.UnlockType != UnlockType.Nightmare && value.UnlockType != UnlockType.BadgingCameo && value.UnlockType != UnlockType.HirePanel)
                {
                    list2.Add(value);
                }
            }
            if (list2.Count > 0)
            {
                break;
            }
        }
        // With newly opened functions, row 0 shows them and row 1 shows the upcoming ones. Without
        // them, row 0 shows the upcoming ones and row 1 gets the empty list, which hides it.
        if (list.Count > 0)
        {
            if (MainWindow.instance.hasOpen)
            {
                EventDelegate.Add(OnCloseCallBack, MainWindow.instance.CheckEffectView, true);
            }
            unlockView[0].SetGroupValue(list, true);
            unlockView[1].SetGroupValue(list2, false);
        }
        else
        {
            unlockView[0].SetGroupValue(list2, false);
            unlockView[1].SetGroupValue(list, true);
        }
        PluginSingleton<ThirdPlatformMgr>.Instance.processUserLevelUp(data.lvl);
        // Semicolon-joined record of the account, the server, the player id and name, and the new
        // level, sent to the platform statistics call.
        string statisticsInfo = $"9;{Singleton<Account_ThirdPlatform>.Instance.UserID};{Singleton<LoginMgr>.Instance.selectServer};{Singleton<LoginMgr>.Instance.serverName};{PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id};{PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name};{data.lvl}";
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(statisticsInfo);
        // From level 10 on, the main window is asked to show the app-store prompt whenever this
        // flag is set.
        if (PluginSingleton<VersionMgr>.Instance.tipsWriteComment && data.lvl >= 10)
        {
            MainWindow.instance.SendShowAppStoreWnd();
        }
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && data.lvl % 5 == 0 && PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            ShareRewardWindow.instance.isLevelUp = true;
            ShareRewardWindow.instance.DoOpen();
        }
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook && data.lvl % 5 == 0 && PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            ShareRewardWindow.instance.isLevelUp = true;
            ShareRewardWindow.instance.DoOpen();
        }
    }
}
