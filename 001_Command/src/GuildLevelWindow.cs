/*
 * Shows one guild dungeon, selected from GuildDungeonMgr.dungeonList: its progress, reset and
 * challenge counts, a countdown to expiry, one boss stage and up to four normal stages.
 * OpenGuildLevel sets dungeonInfo before the window opens, and every refresh dereferences it.
 * RefreshWnd redraws the header through RefreshDungeonInfo and the stage nodes through
 * RefreshLevelView. Server responses, whose handlers are registered in OnPreOpen and removed in
 * OnPreClose, refresh these parts or open the rank and prepare windows. The nested GuildLevelGroup
 * draws one stage node and sends the enter request when it is clicked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using c2g;
using core.ProtoEnum;

public class GuildLevelWindow : BaseWindowWrapper<GuildLevelWindow>
{
    UIButtonEx buttonStart;
    UIButton buttonRule;
    UIButton damageRank;
    UIButton buttonLeft;
    UIButton buttonRight;

    UILabelEx levelName;
    UILabelEx challengeTimes;
    UIProgressBar dungeonProgress;
    UILabelEx percent;
    Transform bossPercent;
    UILabelEx closeTimes;

    UILabelEx guildDonate;

    public UILabelEx openTime;

    /// <summary>
    /// Public because GuildLevelRankWindow reads the boss stage's total HP from it.
    /// </summary>
    public GuildLevelGroup bossLevel;
    /// <summary>
    /// Fixed at four slots; dungeons with more normal stage IDs show only the first four, and with
    /// fewer the extra slots are hidden and cleared.
    /// </summary>
    GuildLevelGroup[] normalLevelList = new GuildLevelGroup[4];
    UIPanel levelPanel;

    GuildDungeonInfo dungeonInfo;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonStart = uiPrefab.GetChildControl<UIButtonEx>("Btn_Start");
        EventDelegate.Add(buttonStart.onClick, OpenGuildDungeon);
        buttonRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        // The rule button opens the rule window directly through its static Open.
        EventDelegate.Add(buttonRule.onClick, BaseWindowWrapper<GuildLevelRuleWindow>.Open);
        damageRank = uiPrefab.GetChildControl<UIButton>("Btn_DpsRank");
        EventDelegate.Add(damageRank.onClick, ViewDamageRank);
        buttonLeft = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        EventDelegate.Add(buttonLeft.onClick, ChangeLeft);
        buttonRight = uiPrefab.GetChildControl<UIButton>("Btn_Right");
        EventDelegate.Add(buttonRight.onClick, ChangeRight);
        levelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_LevelName");
        challengeTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_ResidueTime");
        dungeonProgress = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_Progress");
        bossPercent = uiPrefab.GetChildControl<Transform>("UIPrg_Progress/Spt_BossPoint");
        percent = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Progress/Lbl_Content");
        closeTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_LastTime");
        openTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_OpenTime");
        // Shows the close time followed by the open time, both formatted as hour:minute.
        // EnterGuildLevel compares these same values with the time of day in seconds, and it
        // treats the span between them as the closed period.
        openTime.text = string.Format("{0}-{1}",
            PluginSingleton<GeneralDefine>.Instance.GuildDungeonCloseTime.SecondsToTime_HourMin(),
            PluginSingleton<GeneralDefine>.Instance.GuildDungeonOpenTime.SecondsToTime_HourMin());

        guildDonate = uiPrefab.GetChildControl<UILabelEx>("Group_Donate/Lbl_Value");

        // The boss node and the four normal slots are bound once here. The slots map to the
        // children Level1..Level4, using 1-based names for the 0-based indices.
        bossLevel = new GuildLevelWindow.GuildLevelGroup();
        bossLevel.InitGroup(uiPrefab.GetChildControl<Transform>("LevelPoint/Boss").gameObject);

        for (int i = 0; i < normalLevelList.Length; ++i)
        {
            normalLevelList[i] = new GuildLevelWindow.GuildLevelGroup();
            normalLevelList[i].InitGroup(uiPrefab.GetChildControl<Transform>("LevelPoint/Level" + (i + 1)).gameObject);
        }

        levelPanel = uiPrefab.GetChildControl<UIPanel>("LevelPoint");
        subUIPanels.Add(levelPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Each registration here has a matching removal in OnPreClose, so add or remove handlers
        // in pairs.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 19, OnGetGuildInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 161, S10a1_UpdateGuildDungeon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 166, S10a6_UpdateGuildLevel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 170, S10a6_QueryDamageRank);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 176, S10b0_RestartGuildDungeon);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 177, S10b1_EnterGuildLevel);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.RebornCurrency);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Assumes dungeonInfo was set by OpenGuildLevel; RefreshWnd dereferences it without a null
        // check.
        RefreshWnd();

        guildDonate.text = PluginSingleton<GuildMgr>.Instance.guildInfo.donate.ToString();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 19, OnGetGuildInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 161, S10a1_UpdateGuildDungeon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 166, S10a6_UpdateGuildLevel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 170, S10a6_QueryDamageRank);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 176, S10b0_RestartGuildDungeon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 177, S10b1_EnterGuildLevel);
        // Stops the per-frame countdown that RefreshDungeonInfo may have started for an active
        // dungeon.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshWnd()
    {
        RefreshDungeonInfo();
        RefreshLevelView();
    }

    /// <summary>
    /// Runs every frame while registered on onUpdate, showing expireTime minus the local
    /// DateTime.Now. For example, 90 seconds remaining passes 90 to SecondsToTime_One. From the
    /// first update on, the label uses this key's text rather than the one RefreshDungeonInfo set.
    /// </summary>
    void CutDownTime()
    {
        closeTimes.text = GameMessage.GetLang("krGuildLevelCloseTime") + ":\n" + TimeUtil.SecondsToTime_One((dungeonInfo.expireTime - DateTime.Now).TotalSeconds);
    }

    /// <summary>
    /// Redraws the header for the current dungeonInfo and chooses the start button's text and the
    /// countdown state.
    /// </summary>
    void RefreshDungeonInfo()
    {
        int index = PluginSingleton<GuildDungeonMgr>.Instance.dungeonList.IndexOf(dungeonInfo);
        // The arrows hide at the ends of the dungeon list, matching the clamping in ChangeLeft and
        // ChangeRight.
        buttonLeft.gameObject.SetActive(index > 0);
        buttonRight.gameObject.SetActive(index < PluginSingleton<GuildDungeonMgr>.Instance.dungeonList.Count - 1);

        bool isDungeonFighting = PluginSingleton<GuildDungeonMgr>.Instance.CheckDungeonFighting(dungeonInfo, false);
        bool isDungeonUnlock = PluginSingleton<GuildDungeonMgr>.Instance.CheckDungeonUnlock(dungeonInfo, false);
        // Any job with a nonzero OpenGuildDungeon flag counts as allowed; OpenGuildDungeon repeats
        // the same check on click.
        bool isLeader = PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.OpenGuildDungeon != 0;

        buttonStart.gameObject.SetActive(isLeader && !isDungeonFighting && isDungeonUnlock);
        levelName.text = dungeonInfo.dungeonData.GetName();
        int dailyAttack = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRT_dungeonChallengeTimes);
        // Remaining challenges equal the configured daily limit minus today's count. With a limit
        // of 3 and 1 used, the label shows "2/3" in white; with 3 used, it shows "0/3" in red. The
        // [-] tag closes the NGUI color.
        int remainAttack = PluginSingleton<GeneralDefine>.Instance.GuildDungeonFightTimes - dailyAttack;
        string lessColor = remainAttack <= 0 ? "[FF0000]" : "[FFFFFF]";
        challengeTimes.text = string.Format("{0}{1}[-]/{2}", lessColor, remainAttack, PluginSingleton<GeneralDefine>.Instance.GuildDungeonFightTimes);
        // Progress is stored in ten-thousandths, so 10000 means complete. For example, 4567
        // becomes 0.4567, and the P2 format shows it as about 45.67 percent.
        float _dungeonProgress = dungeonInfo.progress / 10000f;
        dungeonProgress.value = _dungeonProgress;
        percent.text = string.Format("{0:P2}", _dungeonProgress);

        float bossPercentValue = dungeonInfo.dungeonData.BossProgress / 10000f;
        // The boss marker is placed along the bar's foreground widget at the BossProgress
        // fraction; only its X coordinate is changed.
        Vector3 bossPercentPos = bossPercent.CulculateWidgetPercentPosition(dungeonProgress.foregroundWidget, bossPercentValue, true, false);
        bossPercent.localPosition = bossPercent.localPosition.SetX(bossPercentPos.x);

        // Resets left today equal DayRefreshTimes minus todayRefreshTimes. For example, 2 allowed
        // and 2 used gives 0, which turns red and disables the start button below.
        int dailyRefresh = dungeonInfo.dungeonData.DayRefreshTimes - dungeonInfo.todayRefreshTimes;
        lessColor = dailyRefresh <= 0 ? "[FF0000]" : "[FFFFFF]";
        string restartTime = string.Format("({0}{1}[-]/{2})", lessColor, dailyRefresh, dungeonInfo.dungeonData.DayRefreshTimes);

        // A closed dungeon offers "open" and stops the countdown. An active one offers "reset" and
        // shows either the finished text or a live countdown. Any other state leaves the button
        // and countdown labels as they were.
        switch (dungeonInfo.state)
        {
            case GuildDungeonState.GDS_CLOSED:
                buttonStart.content.text = GameMessage.GetLang("$GuildLevel_Open") + restartTime;
                closeTimes.text = GameMessage.GetLang("$GuildLevel_Closed");
                EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
                break;
            case GuildDungeonState.GDS_ACTIVE:
                if (_dungeonProgress >= 1f)
                {
                    EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
                    closeTimes.text = GameMessage.GetLang("$GuildLevel_Finish");
                }
                else
                {
                    EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
                    closeTimes.text = GameMessage.GetLang("$GuildLevel_TimeLimit") + '\n' + TimeUtil.SecondsToTime_One((dungeonInfo.expireTime - DateTime.Now).TotalSeconds);
                }
                buttonStart.content.text = GameMessage.GetLang("$GuildLevel_Reset") + restartTime;
                break;
            default:
                break;
        }
        // The button is enabled only while resets remain, whatever the dungeon's state.
        buttonStart.isEnabled = dailyRefresh > 0;
    }

    void RefreshLevelView()
    {

        int bossLevelID = dungeonInfo.dungeonData.BossLevelID;
        GuildLevelInfo bossGuildLevel = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonLevelInfo(bossLevelID);
        // This sets the flag on the GuildLevelInfo object returned by the manager, not on a copy
        // made here.
        bossGuildLevel.isBossLevel = true;
        bossLevel.SetGroupValue(bossGuildLevel, true);
        // The damage rank can be queried only once the boss stage is no longer locked.
        damageRank.isEnabled = bossGuildLevel.state != GuildLevelState.GLS_LOCKED;

        // For example, a dungeon with 6 normal stage IDs fills all 4 slots, while one with 2 fills
        // slots 0–1 and clears slots 2–3 below.
        int count = Mathf.Min(normalLevelList.Length, dungeonInfo.dungeonData.NormalLevelIDList.Count);

        for (int i = 0; i < count; ++i)
        {
            int normalLevelID = dungeonInfo.dungeonData.NormalLevelIDList[i];
            GuildLevelInfo normalGuildLevel = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonLevelInfo(normalLevelID);
            normalLevelList[i].SetGroupValue(normalGuildLevel, false);
        }

        for (int i = count; i < normalLevelList.Length; ++i)
        {
            normalLevelList[i].SetGroupValue(null, false);
        }
    }

    /// <summary>
    /// Requires the open permission, then asks for confirmation showing the donate cost against the
    /// guild's donate. A closed dungeon sends the restart request right away once confirmed. An
    /// active one goes through RestartGuildDungeon, which may ask a second time.
    /// </summary>
    void OpenGuildDungeon()
    {
        if (PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.OpenGuildDungeon == 0)
        {
            GameMessage.ShowMessage("OnlyPresidentUsed");
            return;
        }
        switch (dungeonInfo.state)
        {
            case GuildDungeonState.GDS_CLOSED:
                BaseWindowWrapper<OpenFunctionWindow>.instance.OpenFunctionTips(dungeonInfo.dungeonData.CostDonate,
                    PluginSingleton<GuildMgr>.Instance.guildInfo.donate,
                    "$Win_GuildLevelOpen_Title",
                    () =>
                    {
                        PluginSingleton<GuildDungeonMgr>.Instance.Send_RestartGuildDungeo(dungeonInfo.dungeonData.ID);
                    }
                );
                break;
            case GuildDungeonState.GDS_ACTIVE:
                BaseWindowWrapper<OpenFunctionWindow>.instance.OpenFunctionTips(dungeonInfo.dungeonData.CostDonate,
                    PluginSingleton<GuildMgr>.Instance.guildInfo.donate,
                    "$Win_GuildLevelReset_Title",
                     RestartGuildDungeon
                    );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A fully cleared dungeon (progress 10000) is reset without a warning. Otherwise the restart
    /// tip is shown, its confirm sends the same request and its cancel does nothing. The reply
    /// arrives in S10b0_RestartGuildDungeon.
    /// </summary>
    void RestartGuildDungeon()
    {
        if (dungeonInfo.progress >= 10000)
        {
            PluginSingleton<GuildDungeonMgr>.Instance.Send_RestartGuildDungeo(dungeonInfo.dungeonData.ID);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$GuildLevel_RestartTip"),
    () =>
    {
        PluginSingleton<GuildDungeonMgr>.Instance.Send_RestartGuildDungeo(dungeonInfo.dungeonData.ID);
    },
    () =>
    {

    }, false);
        }
    }

    /// <summary>
    /// Only sends the query; the rank window opens when the reply reaches S10a6_QueryDamageRank.
    /// </summary>
    void ViewDamageRank()
    {
        PluginSingleton<GuildDungeonMgr>.Instance.Send_QueryDungeonLevelRank(dungeonInfo.dungeonData.BossLevelID);
    }

    /// <summary>
    /// Clamps at the first dungeon and, unlike ChangeRight, moves without an unlock check.
    /// </summary>
    void ChangeLeft()
    {
        int index = PluginSingleton<GuildDungeonMgr>.Instance.dungeonList.IndexOf(dungeonInfo);
        if (index > 0)
        {
            --index;
        }
        dungeonInfo = PluginSingleton<GuildDungeonMgr>.Instance.dungeonList[index];
        RefreshWnd();
    }

    /// <summary>
    /// Clamps at the last dungeon and stays on the current one if the next dungeon fails
    /// CheckDungeonUnlock. At the last index, the current dungeon itself is checked again.
    /// </summary>
    void ChangeRight()
    {
        int index = PluginSingleton<GuildDungeonMgr>.Instance.dungeonList.IndexOf(dungeonInfo);
        if (index < PluginSingleton<GuildDungeonMgr>.Instance.dungeonList.Count - 1)
        {
            ++index;
        }
        GuildDungeonInfo newDungeonInfo = PluginSingleton<GuildDungeonMgr>.Instance.dungeonList[index];
        if (!PluginSingleton<GuildDungeonMgr>.Instance.CheckDungeonUnlock(newDungeonInfo, true))
        {
            return;
        }
        dungeonInfo = newDungeonInfo;
        RefreshWnd();
    }

    void OnGetGuildInfo(CrystalNetClient.NetworkPacket _msg)
    {
        guildDonate.text = PluginSingleton<GuildMgr>.Instance.guildInfo.donate.ToString();
    }

    /// <summary>
    /// Only the header is redrawn; the stage nodes are left as they were.
    /// </summary>
    void S10a1_UpdateGuildDungeon(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshDungeonInfo();
    }

    /// <summary>
    /// Only the stage nodes are redrawn; the header is left as it was.
    /// </summary>
    void S10a6_UpdateGuildLevel(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshLevelView();
    }

    void S10a6_QueryDamageRank(CrystalNetClient.NetworkPacket _msg)
    {
        BaseWindowWrapper<GuildLevelRankWindow>.Open();
    }

    /// <summary>
    /// On failure, the message key is the enum value's name; on success, the whole window is
    /// redrawn.
    /// </summary>
    void S10b0_RestartGuildDungeon(CrystalNetClient.NetworkPacket _msg)
    {
        S_RestartGuildDungeon.data data = _msg.GetPacketData<S_RestartGuildDungeon.data>();
        core.ProtoEnum.RestartGuildDungeon opResult = data.result;

        if (opResult != core.ProtoEnum.RestartGuildDungeon.RGD_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        RefreshWnd();
    }

    /// <summary>
    /// On success, the prepare window opens with the stage info looked up by the levelId in the
    /// reply.
    /// </summary>
    void S10b1_EnterGuildLevel(CrystalNetClient.NetworkPacket _msg)
    {
        S_EnterGuildLevel.data data = _msg.GetPacketData<S_EnterGuildLevel.data>();

        GeneralErrorResult opResult = data.result;

        if (opResult != GeneralErrorResult.GER_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        BaseWindowWrapper<GuildLevelPrepareWindow>.instance.OpenGuildLevelPrepare(PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonLevelInfo(data.levelId));
    }

    /// <summary>
    /// Entry point for this window: dungeonInfo must be set before the open, because OnOpen reads
    /// it. The window manager opens this window together with the resource bar.
    /// </summary>
    public void OpenGuildLevel(int _dungeonID)
    {
        dungeonInfo = PluginSingleton<GuildDungeonMgr>.Instance.GetDungeonInfo(_dungeonID);

        WindowManager.Instance.OpenAndRecordAllOpen<GuildLevelWindow>(new BaseWindow[] { BaseWindowWrapper<GuildLevelWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance });
    }

    /// <summary>
    /// One stage node on the dungeon map. It shows the stage's progress, lock, finish and
    /// challenger state, and a click asks to enter the stage.
    /// </summary>
    public class GuildLevelGroup : UIGroup
    {
        public UILabelEx levelName;
        public UISprite useCamp;
        public UIProgressBar progress;
        public UILabelEx percent;
        public GameObject finish;
        public UISprite opening;
        public GameObject fighting;
        public GameObject locked;
        public UISprite playerIcon;
        public UILabelEx playerName;
        public UILabelEx playerLevel;
        public UILabelEx fightTime;

        public GuildLevelInfo dungeonLevelInfo;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            levelName = _parent.GetChildControl<UILabelEx>("Lbl_Level");
            useCamp = _parent.GetChildControl<UISprite>("Spt_Limit");
            progress = _parent.GetChildControl<UIProgressBar>("UIPrg_Progress");
            percent = _parent.GetChildControl<UILabelEx>("UIPrg_Progress/Lbl_Content");
            finish = _parent.GetChildControl<Transform>("Spt_Done").gameObject;
            opening = _parent.GetChildControl<UISprite>("Spt_Open");
            // The "open" sprite's object stays active; SetGroupValue toggles its enabled flag and
            // attaches or stops effects on it.
            opening.gameObject.SetActive(true);
            fighting = _parent.GetChildControl<Transform>("Container_Player").gameObject;
            locked = _parent.GetChildControl<Transform>("Spt_Lock").gameObject;
            playerIcon = _parent.GetChildControl<UISprite>("Container_Player/Spt_Player");
            playerName = _parent.GetChildControl<UILabelEx>("Container_Player/Lbl_Name");
            playerLevel = _parent.GetChildControl<UILabelEx>("Container_Player/Lbl_Level");
            fightTime = _parent.GetChildControl<UILabelEx>("Container_Player/Lbl_Fighting");
        }

        /// <summary>
        /// A null stage hides the node and clears it. Otherwise, the node reads progress in
        /// ten-thousandths as the window does: 10000 or more counts as finished. Entry effects play
        /// while a stage is unfinished and not locked. The challenger container shows only for
        /// FIGHTING or DEAD stages.
        /// </summary>
        public void SetGroupValue(GuildLevelInfo _guildLevel, bool _isBoss)
        {
            sid = (object)_guildLevel != null ? _guildLevel.dungeonLevelData.ID : 0;
            parent.SetActive(_guildLevel != null);
            if (_guildLevel == null)
            {
                ClearGroup();
                return;
            }
            dungeonLevelInfo = _guildLevel;
            levelName.text = _guildLevel.levelData.GetName();
            RefIcon.SetSprite(useCamp, PluginSingleton<GeneralDefine>.Instance.GetCampIcon(_guildLevel.levelData.UseCampType));
            float _progress = _guildLevel.progress / 10000f;
            progress.value = _progress;
            percent.text = string.Format("{0:P2}", _progress);
            finish.SetActive(_guildLevel.progress >= 10000);
            if (_guildLevel.progress < 10000 && _guildLevel.state != GuildLevelState.GLS_LOCKED)
            {
                UIWidgetEffect.BeginEffect(instance, _isBoss ? "UI_Guild_2_B" : "UI_Guild_1_B", opening.gameObject, false);
                UINormalEffect.BeginEffect(instance, _isBoss ? "UI_Guild_2_F" : "UI_Guild_1_F", opening.gameObject);
            }
            else
            {
                UIWidgetEffect.StopEffect(opening.gameObject);
                UINormalEffect.StopEffect(opening.gameObject);
            }
            opening.enabled = _guildLevel.progress < 10000 && _guildLevel.state == GuildLevelState.GLS_ACTIVE;
            fighting.SetActive(_guildLevel.progress < 10000 && (_guildLevel.state == GuildLevelState.GLS_FIGHTING || _guildLevel.state == GuildLevelState.GLS_DEAD));
            locked.SetActive(_guildLevel.state == GuildLevelState.GLS_LOCKED);

            // A countdown to dueTime is started on each call. When it finishes, TimeOut asks the
            // server for this stage's info again.
            UICutDown cd = UICutDown.Begin(fightTime, _guildLevel.dueTime);
            fightTime.gameObject.SetActive(true);
            EventDelegate.Add(cd.onFinished, TimeOut);
            if (_guildLevel.state == GuildLevelState.GLS_FIGHTING || _guildLevel.state == GuildLevelState.GLS_DEAD)
            {
                RefIcon.SetSprite(playerIcon, _guildLevel.challenger.icon);
            }
            // The name and level are written in every state, but the container showing them is
            // visible only while the stage is fighting or dead.
            playerName.text = _guildLevel.challenger.name;
            playerLevel.text = _guildLevel.challenger.teamLevel.ToString();

            EventDelegate.Add(groupButton.onClick, EnterGuildLevel);
        }

        /// <summary>
        /// Uses the stage kept from the last non-null SetGroupValue call.
        /// </summary>
        void TimeOut()
        {
            PluginSingleton<GuildDungeonMgr>.Instance.Send_QueryGuildLevelInfo(dungeonLevelInfo.dungeonLevelData.ID);
        }

        /// <summary>
        /// Checks run in order: the daily closed period, then stage state, then the challenge
        /// limit. The time check is inclusive at both ends and uses VersionMgr.Now's time of day;
        /// for example, with close at 3600 and open at 7200, a time of 5000 is refused. Finished,
        /// locked and busy stages are ignored without a message.
        /// </summary>
        public void EnterGuildLevel()
        {
            double now = PluginSingleton<VersionMgr>.Instance.Now.TimeOfDay.TotalSeconds;

            if (now >= PluginSingleton<GeneralDefine>.Instance.GuildDungeonCloseTime && now <= PluginSingleton<GeneralDefine>.Instance.GuildDungeonOpenTime)
            {
                GameMessage.ShowMessage("GuildDungeonClosed");
                return;
            }

            if (dungeonLevelInfo.progress >= 10000 || dungeonLevelInfo.state == GuildLevelState.GLS_LOCKED ||
                dungeonLevelInfo.state == GuildLevelState.GLS_FIGHTING || dungeonLevelInfo.state == GuildLevelState.GLS_DEAD)
            {
                return;
            }
            int dailyValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRT_dungeonChallengeTimes);
            // Uses the same daily counter and limit as the challenge label in RefreshDungeonInfo,
            // so clicks are refused once that label reaches 0.
            if (dailyValue >= PluginSingleton<GeneralDefine>.Instance.GuildDungeonFightTimes)
            {
                GameMessage.ShowMessage("TimesOut");
                return;
            }
            // The reply is handled by S10b1_EnterGuildLevel in the outer window.
            PluginSingleton<GuildDungeonMgr>.Instance.Send_EnterGuildLevel(dungeonLevelInfo.dungeonLevelData.ID);
        }
    }
}
