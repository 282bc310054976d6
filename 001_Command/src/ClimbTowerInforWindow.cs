/*
 * Drives the endless tower screen, which adds sweeping, daily resets, ranking and a shop to the
 * same five-icon climb display. On open it registers handlers for the endless-info and sweep
 * replies and queries EndlessLevelMgr. Each info reply runs RefreshWnd. RefreshWnd switches the
 * sweep UI on or off, fills labels and checks for unclaimed sweep rewards. OnDuringSweep feeds
 * either the sweep level or the current level into ChallengeLevel, whose setter restarts
 * Co_RefreshLevelGroup on change. Button handlers check the shared progressInfo in a fixed order,
 * show a tip on the first failed check, and otherwise ask for confirmation before sending the
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClimbTowerInforWindow : BaseWindowWrapper<ClimbTowerInforWindow>
{
    private UIButton btnRule;
    private UIButton btnRank;
    private UIButton btnStore;
    private UIButton btnSweep;
    private UIButton btnFinish;
    private UILabelEx lblSweepLeftTime;
    private UILabelEx lblLevelName;
    private UILabelEx lblLeftResetTimes;
    private UIButton btnReset;
    private UIButton btnViewReward;

    /// <summary>
    /// Five slots, one per "LevelPoint/LevelN" node; slot i shows the group's first level plus i.
    /// </summary>
    private LevelUIGroup[] levelGroups = new LevelUIGroup[5];
    /// <summary>
    /// -1 means no progress yet; the coroutine exits early while negative, and OnClose resets it so
    /// a reopen always redraws.
    /// </summary>
    private int challengeLevel = -1;
    private bool firstView = true;

    public int ChallengeLevel
    {
        set
        {
            // Assigning the same level does nothing, so an unchanged level does not replay
            // animations.
            if (challengeLevel != value)
            {
                challengeLevel = value;
                uiWindow.StartCoroutine(Co_RefreshLevelGroup());
            }
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // Lookup
        this.btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        this.btnRank = uiPrefab.GetChildControl<UIButton>("Btn_WeekRank");
        this.btnStore = uiPrefab.GetChildControl<UIButton>("Btn_Award");
        this.btnSweep = uiPrefab.GetChildControl<UIButton>("Btn_WipeOut");
        this.btnFinish = uiPrefab.GetChildControl<UIButton>("Btn_Done");
        this.lblSweepLeftTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_WipeOutLastTime");
        this.lblLevelName = uiPrefab.GetChildControl<UILabelEx>("TowerLevelInfor/Lbl_LevelName");
        this.lblLeftResetTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_ResidueTime");
        this.btnReset = uiPrefab.GetChildControl<UIButton>("Btn_Again");
        this.btnViewReward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");

        EventDelegate.Set(this.btnRule.onClick, OnOpenRuleWnd);
        EventDelegate.Set(this.btnRank.onClick, OpenWeekRankWnd);
        EventDelegate.Set(this.btnStore.onClick, OpenExchangeRewardWnd);
        EventDelegate.Add(this.btnSweep.onClick, OnSweepStart);
        EventDelegate.Add(this.btnFinish.onClick, OnFinishSweep);
        EventDelegate.Add(this.btnReset.onClick, OnReset);
        EventDelegate.Add(this.btnViewReward.onClick, OnViewReward);

        for (int i = 0; i < 5; ++i)
        {
            string strPath = string.Format("LevelPoint/Level{0}", i + 1);
            // Built with TowerEntranceType.ET_Endless and its slot index.
            LevelUIGroup group = new LevelUIGroup(this, i, TowerEntranceType.ET_Endless);
            group.InitGroup(uiPrefab.GetChildControl<Transform>(strPath).gameObject);
            levelGroups[i] = group;
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Both handlers are registered here and removed in OnPreClose, so replies only touch the
        // UI while the window is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetMessageType.GameServer,
            (int)c2g.MessageId.S_QueryEndlessInfo, OnS0540_QueryEndlessInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetMessageType.GameServer,
            (int)c2g.MessageId.S_SweepEndless, OnS0547_SweepEndless, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ClimbTower);
        // Sent after the handlers exist so the reply reaches OnS0540_QueryEndlessInfo.
        PluginSingleton<EndlessLevelMgr>.Instance.Send_QueryEndlessInfo();
        WinMsg.RegisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetMessageType.GameServer,
                    (int)c2g.MessageId.S_QueryEndlessInfo, OnS0540_QueryEndlessInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetMessageType.GameServer,
            (int)c2g.MessageId.S_SweepEndless, OnS0547_SweepEndless);
        WinMsg.UnregisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Tower);
        WinMsg.SendMsg(WinMsgType.FinishUiUnlock, UnlockType.Tower.ToString());
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Stops the per-update countdown that OnDuringSweep may have attached.
        EventDelegate.Remove(lblSweepLeftTime.UpdateCallBack, SetSweepLeftTime);
        challengeLevel = -1;
        foreach (LevelUIGroup single in levelGroups)
        {
            single.ClearEffect();
        }
    }

    #region mainwnd
    private void OnDuringSweep(bool _isDuringSweep)
    {
        // Sweep and finish buttons swap visibility, and reset is disabled while a sweep runs.
        btnSweep.gameObject.SetActive(!_isDuringSweep);
        btnFinish.gameObject.SetActive(_isDuringSweep);
        btnReset.isEnabled = !_isDuringSweep;
        lblSweepLeftTime.SetActive(_isDuringSweep);
        if (_isDuringSweep)
        {
            // While sweeping, the icons follow currentSweepLevel rather than currentLevel.
            ChallengeLevel = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.currentSweepLevel;
            // Sets the label once right away, then on each label update callback.
            SetSweepLeftTime();
            EventDelegate.Add(lblSweepLeftTime.UpdateCallBack, SetSweepLeftTime);
        }
        else
        {
            // Detaches the countdown before switching the icons back to currentLevel.
            EventDelegate.Remove(lblSweepLeftTime.UpdateCallBack, SetSweepLeftTime);
            ChallengeLevel = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.currentLevel;
        }
    }

    private void SetSweepLeftTime()
    {
        TimeSpan leftTime = PluginSingleton<EndlessLevelMgr>.Instance.sweepEndTime.Subtract(DateTime.Now);
        int secondsTime = (int)leftTime.TotalSeconds;
        // After sweepEndTime has passed the label shows zero rather than a negative time.
        if (secondsTime < 0)
        {
            lblSweepLeftTime.text = TimeUtil.SecondsToTime_Twe(0);
            return;
        }
        lblSweepLeftTime.text = TimeUtil.SecondsToTime_Twe(secondsTime);
    }

    private void RefreshWnd()
    {
        EndlessLevelInfo info = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;

        // Runs first, so the sweep buttons and the icon level are set before the labels below.
        OnDuringSweep(info.data.sweepStatus);
        // Curr
        int nextLevel = info.data.currentLevel + 1;
        RefEndlessLevel tableData = RefEndlessLevel.GetRef(nextLevel);
        // No row exists for the next level, so it falls back to the last row in the order the
        // table's values are enumerated.
        if (tableData == null)
        {
            List<RefEndlessLevel> sortList = new List<RefEndlessLevel>(RefEndlessLevel.endlessLevels.Values);
            int count = sortList.Count;
            if (count != 0)
            {
                tableData = sortList[count - 1];
            }
        }

        lblLevelName.text = GameMessage.GetLang(tableData.GroupName);
        List<string> conditionList = new List<string>();

        // Gathers the display text of each condition of that row, skipping IDs with no condition
        // row.
        foreach (int id in tableData.ConditionIDList)
        {
            RefLevelCondition refLevelCond = RefLevelCondition.GetRef(id);
            if (refLevelCond == null)
            {
                continue;
            }
            conditionList.Add(refLevelCond.GetComment());
        }
        // Shows resetCount against the daily allowance, in the form "remaining/total".
        lblLeftResetTimes.text = string.Format("{0}/{1}", info.data.resetCount, PluginSingleton<EndlessLevelMgr>.Instance.DailyChallengeTimes);
        btnSweep.isEnabled = CheckCanSweep(info);

        // An unclaimed sweep reward opens the reward window for the sweep's start level. It also
        // closes any open prompt, such as a pending confirmation.
        if (info.data.waitSweepReward)
        {
            BaseWindowWrapper<ClimbTowerReward>.instance.OpenWnd(PluginSingleton<EndlessLevelMgr>.Instance.curSweepStartLevel);
            if (BaseWindowWrapper<SystemPromptWindow>.instance.hasOpen)
            {
                BaseWindowWrapper<SystemPromptWindow>.Close();
            }
        }
    }

    private bool CheckCanSweep(EndlessLevelInfo _info)
    {
        if (_info.isDead)
        {
            return false;
        }

        if (_info.data.level == 0)
        {
            return false;
        }

        // Compares groups of five. currentLevel 7 and best level 12 give groups 2 and 3, so
        // sweeping is allowed. Levels 10 and 14 give groups 3 and 3, so it is not.
        int challengeGroupIdx = _info.data.currentLevel / 5 + 1;
        int highestGroupIdx = _info.data.level / 5 + 1;

        if (challengeGroupIdx >= highestGroupIdx)
        {
            return false;
        }

        return true;
    }

    public IEnumerator Co_RefreshLevelGroup()
    {
        if (challengeLevel < 0)
            yield break;

        int fightLevel = 0, groupIdx = 0, startLevel = 0;
        // A failed run blocks the group-complete animation and marks the fight slot NotOver.
        bool isFaild = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.isDead;
        // Highest group-end already animated, kept in PlayerPrefs so the completion animation
        // plays once per group.
        int lstGroupEnd = PlayerPrefs.GetInt(EndlessLevelMgr.ENDLESSLEVEL_DONE_KEY, 0);
        // E.g. challengeLevel 15 with stored 10 and not dead: animate 11..15 to Done. Then, unless
        // at the last level, wait one second, show 16..20 locked and animate 16 to Unlock.
        if (!isFaild && (challengeLevel % 5) == 0 && challengeLevel > lstGroupEnd)
        {
            PlayerPrefs.SetInt(EndlessLevelMgr.ENDLESSLEVEL_DONE_KEY, challengeLevel);

            for (int i = 0; i < 5; ++i)
            {
                int level = challengeLevel - 5 + i + 1;
                EndlessLevelState state = EndlessLevelState.Done;
                LevelStateData sd = new LevelStateData(level, state);

                // 以最后一个Icon为准
                if (i != 4)
                {
                    levelGroups[i].SetGroupValue(sd);
                }
                else
                {
                    // Only the fifth icon is awaited before moving to the next group.
                    yield return uiWindow.StartCoroutine(levelGroups[i].Co_SetGroupValue(sd));
                }
            }
            // 防止值变动
            if (PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.IsReachLastLevel)
                yield break;

            yield return new WaitForSeconds(1.0f);
            LevelStateData target = null;

            for (int i = 0; i < 5; ++i)
            {
                int level = challengeLevel + i + 1;
                EndlessLevelState state = EndlessLevelState.Lock;
                LevelStateData sd = new LevelStateData(level, state);

                if (i == 0)
                    target = sd;
                levelGroups[i].SetGroupValue(sd);
            }

            target.state = EndlessLevelState.Unlock;
            yield return uiWindow.StartCoroutine(levelGroups[0].Co_SetGroupValue(target));
        }
        else     // 阶段洗牌表述
        {
            // 找到下场要打的关卡
            fightLevel = challengeLevel + 1;

            // At the last level the finished group stays visible. For challengeLevel 10 the group
            // index is (10-5)/5+1 = 2, so levels 6..10 are shown instead of 11..15.
            if (PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.IsReachLastLevel)
                groupIdx = (challengeLevel - 5) / 5 + 1;
            else
                groupIdx = challengeLevel / 5 + 1;

            // For challengeLevel 7 this starts at 6, with level 8 as the fight level in slot 2.
            startLevel = (groupIdx - 1) * 5 + 1;

            List<LevelStateData> levelData = new List<LevelStateData>();

            int idx = 0;
            for (int i = 0; i < 5; ++i)
            {
                int level = 0;
                EndlessLevelState state = EndlessLevelState.Lock;

                level = startLevel + i;
                // 首次初始化
                if (firstView)
                {
                    // On the first refresh every slot is first set to its level as Lock before the
                    // computed states are applied.
                    levelGroups[i].SetGroupValue(new LevelStateData(level, state));
                }

                if (level < fightLevel)
                {
                    state = EndlessLevelState.Done;
                }
                else if (level == fightLevel)
                {
                    idx = i;
                    // The next fight is CanFight normally and NotOver after a failed run.
                    state = isFaild ? EndlessLevelState.NotOver : EndlessLevelState.CanFight;
                }
                else if (level > fightLevel)
                {
                    state = EndlessLevelState.Lock;
                }

                levelData.Add(new LevelStateData(level, state));
            }

            if (PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.IsReachLastLevel)
            {
                for (int i = 0; i < 5; ++i)
                {
                    LevelStateData sd = levelData[i];
                    levelGroups[i].SetGroupValue(sd);
                }
            }
            else
            {
                for (int i = 0; i < 5; ++i)
                {
                    LevelStateData sd = levelData[i];
                    // 以当前以上index为准
                    if (idx > 0 && i == idx - 1)
                    {
                        // The slot before the fight and the fight slot animate in turn; other
                        // slots are set without waiting.
                        yield return uiWindow.StartCoroutine(levelGroups[idx - 1].Co_SetGroupValue(sd));
                    }
                    else if (i == idx)
                    {
                        yield return uiWindow.StartCoroutine(levelGroups[i].Co_SetGroupValue(sd));
                    }
                    else
                    {
                        levelGroups[i].SetGroupValue(sd);
                    }
                }
            }

            // Only cleared here, so a completion-branch refresh does not end the first-view state.
            firstView = false;
        }
    }

    private void OnApplicationPauseFalse(object[] _objs)
    {
        // Re-queries on resume, since sweep time and progress may have moved on while paused.
        PluginSingleton<EndlessLevelMgr>.Instance.Send_QueryEndlessInfo();
    }

    private void OnS0540_QueryEndlessInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWnd();
    }

    private void OnS0547_SweepEndless(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_SweepEndless.data>();
        // Only a successful sweep start switches the UI into sweep mode. A failure leaves it
        // unchanged.
        if (data.success)
        {
            OnDuringSweep(true);
        }
    }

    private void OnOpenRuleWnd()
    {
        BaseWindowWrapper<ClimbTowerExplainWindow>.Open();
    }

    private void OpenWeekRankWnd()
    {
        BaseWindowWrapper<ClimbTowerRankWindow>.Open();
    }

    private void OpenExchangeRewardWnd()
    {
        BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.EndlessTowerShop);
    }
    /// <summary>
    /// 开始扫荡
    /// </summary>
    private void OnSweepStart()
    {
        EndlessLevelInfo info = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;
        // The checks run in order, and each failure returns after at most a log line or a tip. A
        // running sweep, an unclaimed reward, no levels above current, a failed run and missing
        // VIP rights all stop here.
        if (info.data.sweepStatus)
        {
            Debug.Log("出错了,当前扫荡正在进行中...");
            return;
        }

        // 检查是否可以扫荡[未领取扫荡奖励]
        if (info.data.waitSweepReward)
        {
            // 1、弹提示"请先领取未扫荡奖励。"
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("NoGetReapRwd"));
            return;
        }

        // 检查当前关卡数是否需要扫荡
        if (info.data.currentLevel >= info.data.level)
        {
            // 1、弹提示"已经扫荡到最高层。"
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("HadReapMaxLevel"));
            return;
        }

        // 已经挂了
        if (info.isDead)
        {
            // 1、弹提示"挑战失败的情况下不能扫荡。"
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("FightFailAndCantReap"));
            return;
        }

        // 检查Vip等级是否开放了扫荡
        if (!PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().CanEndlessCleanSweep)
        {
            // The tip shows the VIP level at which sweeping opens.
            int level = PluginSingleton<EndlessLevelMgr>.Instance.SweepOpenLevel;
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, string.Format(GameMessage.GetLang("EndlessSweepVipTip"), level));
            return;
        }

        // If CheckEquipLimit returns true, the sweep does not start.
        if (ItemMgr.Instance.CheckEquipLimit())
            return;

        // The sweep ceiling is wrapped in an NGUI colour tag ([0000FF] ... [-]) for the
        // confirmation text.
        string time = string.Format("[0000FF]{0}[-]", PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.SweapMaxLevel);
        // 弹二次确认提示
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(GameMessage.GetLang("EndlessSweepLevelTip"), time),
            PluginSingleton<EndlessLevelMgr>.Instance.Send_SweepEndless, UnityEngineExtends.DoNothing);
    }
    /// <summary>
    /// 扫荡立即完成
    /// </summary>
    private void OnFinishSweep()
    {
        // The VIP requirement applies only when openVipView is set; otherwise any player may try
        // to finish at once.
        if (PluginSingleton<VersionMgr>.Instance.openVipView && !PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().ImmediateEndlessCleanSweep)
        {
            int level = PluginSingleton<EndlessLevelMgr>.Instance.ImmediateCleanSweepOpenLevel;
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, string.Format(GameMessage.GetLang("EndlessSweepVipTip"), level));
            return;
        }

        TimeSpan leftTime = PluginSingleton<EndlessLevelMgr>.Instance.sweepEndTime.Subtract(DateTime.Now);
        int secondsTime = (int)leftTime.TotalSeconds;
        // Past the end time the price is computed for zero seconds.
        if (secondsTime < 0)
        {
            secondsTime = 0;
        }
        int costPrice = PluginSingleton<EndlessLevelMgr>.Instance.CalculateFinishSweep(secondsTime);
        string strTip = string.Format(GameMessage.GetLang("ReapImmediatelyFinishAndCostCrystal"), TimeUtil.SecondsToTime_Twe(secondsTime), costPrice);
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(strTip, () =>
        {
            // Sends the finish request only if ItemMgr.CheckItemCount(PrizeType.Jewel, costPrice)
            // returns true.
            if (ItemMgr.CheckItemCount(PrizeType.Jewel, costPrice))
            {
                PluginSingleton<EndlessLevelMgr>.Instance.Send_FinishEndlessSweep();
            }
        },
            UnityEngineExtends.DoNothing);
    }
    /// <summary>
    /// 重置挑战
    /// </summary>
    private void OnReset()
    {
        EndlessLevelInfo info = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;
        // Here resetCount is the number of resets left, matching the "remaining/total" label, so
        // zero blocks the reset.
        if (info.data.resetCount == 0)
        {
            // 没有重置次数，弹提示
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("TodayNoResetNum"));
            return;
        }

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ReseChallengeAndIsContinue"),
            PluginSingleton<EndlessLevelMgr>.Instance.Send_ResetEndlessLevel, UnityEngineExtends.DoNothing);
    }

    /// <summary>
    /// 查看奖励
    /// </summary>
    private void OnViewReward()
    {
        // Opens the reward view at the current climb level, not the sweep level.
        BaseWindowWrapper<ClimbRewardWindow>.instance.OpenWnd(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.currentLevel);
    }
    #endregion
}
