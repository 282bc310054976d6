/*
 * Drives the jump-entrance tower screen, which shows the player's climb as five level icons at a
 * time. Opening the window registers a handler for the tower-info reply and asks ActivityTowerMgr
 * for fresh data. When the reply arrives, RefreshWnd copies progressInfo.data.currentLevel into
 * the ChallengeLevel setter. The setter starts Co_RefreshLevelGroup only when the value actually
 * changes. That coroutine picks which five levels to show and gives each LevelUIGroup its state,
 * animating some slots and setting the rest at once. LevelStateData is the level/state pair handed
 * to each group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClimbTowerInforJpWindow : BaseWindowWrapper<ClimbTowerInforJpWindow>
{
    private UIButton btnRule;
    private UILabelEx time;
    private UIButton rewardBtn;
    private UIButton btnViewReward;

    /// <summary>
    /// Five slots, one per "LevelPoint/LevelN" node; slot i always shows the group's first level
    /// plus i.
    /// </summary>
    private LevelUIGroup[] levelGroups = new LevelUIGroup[5];
    /// <summary>
    /// -1 means no progress has arrived yet; Co_RefreshLevelGroup exits at once while it is
    /// negative.
    /// </summary>
    private int challengeLevel = -1;
    /// <summary>
    /// Only cleared at the end of the non-completion branch of Co_RefreshLevelGroup, and never
    /// reset on close.
    /// </summary>
    private bool firstView = true;

    public int ChallengeLevel
    {
        set
        {
            // Because the coroutine starts only on a change, OnClose resets the field to -1 so the
            // next open redraws even if the level is unchanged.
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
        EventDelegate.Set(this.btnRule.onClick, () => { BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.ClimbTowerInfor); });
        this.time = uiPrefab.GetChildControl<UILabelEx>("Lbl_ResidueTime");

        this.btnViewReward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
        EventDelegate.Add(this.btnViewReward.onClick, OnViewReward);

        for (int i = 0; i < 5; ++i)
        {
            string strPath = string.Format("LevelPoint/Level{0}", i + 1);
            // Slot index i and TowerEntranceType.Jump are passed so the group knows its position
            // and which tower it belongs to.
            LevelUIGroup group = new LevelUIGroup(this, i, TowerEntranceType.Jump);
            group.InitGroup(uiPrefab.GetChildControl<Transform>(strPath).gameObject);
            levelGroups[i] = group;
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Registered here and removed in OnPreClose, so replies only refresh the window while it
        // is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)NetMessageType.GameServer,
            (int)c2g.MessageId.S_QueryLevelTowerInfo, OnS0580_QueryLevelTowerInfo, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ClimbTowerInfor);
        // Sent after the handler is registered, so the reply reaches OnS0580_QueryLevelTowerInfo.
        Singleton<ActivityTowerMgr>.Instance.Send_QueryTowerInfo();
        WinMsg.RegisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
        // Updates the remaining-time label every frame until OnPreClose removes it.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)NetMessageType.GameServer,
            (int)c2g.MessageId.S_QueryLevelTowerInfo, OnS0580_QueryLevelTowerInfo);
        WinMsg.UnregisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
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
        // Forces the next ChallengeLevel assignment to count as a change.
        challengeLevel = -1;
        foreach (LevelUIGroup single in levelGroups)
        {
            single.ClearEffect();
        }
    }

    #region mainwnd
    private void RefreshWnd()
    {
        TowerLevelInfo info = Singleton<ActivityTowerMgr>.Instance.progressInfo;
        // Goes through the property so that a changed level restarts the icon refresh.
        ChallengeLevel = Singleton<ActivityTowerMgr>.Instance.progressInfo.data.currentLevel;
        // Curr
        int nextLevel = info.data.currentLevel + 1;
        RefLevelTower tableData = RefLevelTower.GetRef(nextLevel);
        // No row exists for the level after the current one, for example past the top. In that
        // case it falls back to the last row in the order the table's values are enumerated.
        if (tableData == null)
        {
            List<RefLevelTower> sortList = new List<RefLevelTower>(RefLevelTower.towerLevels.Values);
            int count = sortList.Count;
            if (count != 0)
            {
                tableData = sortList[count - 1];
            }
        }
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
    }

    public IEnumerator Co_RefreshLevelGroup()
    {
        if (challengeLevel < 0)
            yield break;

        int fightLevel = 0, groupIdx = 0, startLevel = 0;
        // Highest group-end level already animated, stored in PlayerPrefs so the completion
        // animation plays once per group even across sessions.
        int lstGroupEnd = PlayerPrefs.GetInt(ActivityTowerMgr.TOWERLEVEL_DONE_KEY, 0);
        // A multiple of 5 means a group was just finished, e.g. challengeLevel 10 with stored 5
        // takes this branch. Reopening with stored 10 falls to the else branch.
        if ((challengeLevel % 5) == 0 && challengeLevel > lstGroupEnd)
        {
            PlayerPrefs.SetInt(ActivityTowerMgr.TOWERLEVEL_DONE_KEY, challengeLevel);

            for (int i = 0; i < 5; ++i)
            {
                // For challengeLevel 10 this yields levels 6..10, all Done.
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
                    // Only the fifth icon is awaited, so the next group waits for its animation.
                    yield return uiWindow.StartCoroutine(levelGroups[i].Co_SetGroupValue(sd));
                }
            }
            // 防止值变动
            if (Singleton<ActivityTowerMgr>.Instance.progressInfo.IsReachLastLevel)
                yield break;

            yield return new WaitForSeconds(1.0f);
            LevelStateData target = null;

            for (int i = 0; i < 5; ++i)
            {
                // Shows the next group, e.g. 11..15, all locked, then animates level 11 to Unlock.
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

            // At the last level the previous group is kept. For challengeLevel 10 the group index
            // is (10-5)/5+1 = 2, showing 6..10 all Done instead of 11..15.
            if (Singleton<ActivityTowerMgr>.Instance.progressInfo.IsReachLastLevel)
                groupIdx = (challengeLevel - 5) / 5 + 1;
            else
                groupIdx = challengeLevel / 5 + 1;

            // For challengeLevel 7: fightLevel 8, groupIdx 2, startLevel 6, so levels 6,7 Done, 8
            // Unlock (idx 2), 9,10 Lock.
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
                    // idx is the slot of the next fight. It stays 0 when no shown level equals
                    // fightLevel.
                    idx = i;
                    state = EndlessLevelState.Unlock;
                }
                else if (level > fightLevel)
                {
                    state = EndlessLevelState.Lock;
                }

                levelData.Add(new LevelStateData(level, state));
            }

            if (Singleton<ActivityTowerMgr>.Instance.progressInfo.IsReachLastLevel)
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
                        // Animates the slot just before the next fight and then the fight slot,
                        // one after the other. The remaining slots are set without waiting.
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

            firstView = false;
        }
    }

    private void RefreshTime()
    {
        // endTime comes from ActivityTowerMgr.towerInfo and is formatted by
        // TimeUtil.GetActivityTime.
        time.text = TimeUtil.GetActivityTime(Singleton<ActivityTowerMgr>.Instance.towerInfo.endTime);
    }

    /// <summary>
    /// 查看奖励
    /// </summary>
    private void OnViewReward()
    {
        BaseWindowWrapper<ClimbRewardJpWindow>.instance.OpenWnd();
    }

    private void OnApplicationPauseFalse(object[] _objs)
    {
        // Re-queries on resume, since progress or time may have changed while paused.
        Singleton<ActivityTowerMgr>.Instance.Send_QueryTowerInfo();
    }

    private void OnS0580_QueryLevelTowerInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWnd();
    }
    #endregion
}

/// <summary>
/// 关卡状态数据类
/// </summary>
public class LevelStateData
{
    public int level = 0;
    public EndlessLevelState state = EndlessLevelState.Lock;

    public LevelStateData(int _level, EndlessLevelState _state)
    {
        level = _level;
        state = _state;
    }

    public override bool Equals(object _obj)
    {
        if (_obj is LevelStateData)
        {
            LevelStateData temp = _obj as LevelStateData;
            // Equal when both level and state match; the XOR hash below keeps equal instances
            // hashing alike.
            return level == temp.level && state == temp.state;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return level.GetHashCode() ^ state.GetHashCode();
    }

    public string GetString()
    {
        return string.Format("Level:  {0},     EndlessLevelState:  {1}", level, state);
    }
}
