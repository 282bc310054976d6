/*
 * Runs the main guild war screen. It draws a stronghold map with one prefab clone per entry of
 * GuildWarMgr.strongHoldList, a quick-view list split into four sections, per-quality counters,
 * the score, a stage indicator and a remaining-count label. OnInitUIControlLogic binds controls
 * once. OnPreOpen registers network and window-message handlers, and OnPreClose removes them one
 * for one. OnOpen and most server replies redraw from the manager's cached data, not from packet
 * contents. Replies to enter-plunder and signup-info requests open follow-up windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using core;
using core.ProtoEnum;
using c2g;
using CrystalNetClient;

public class GuildWarWindow : BaseWindowWrapper<GuildWarWindow>
{
    #region GameObjects
    GameObject stageGarrison;
    GameObject stagePlunder;
    GameObject stageClose;

    private UIButton guildWarLog;
    private UIButton viewReward;
    private UIButton viewRank;
    private UIButton btnRule;

    /// <summary>
    /// "new" hides an inherited member named score with this label.
    /// </summary>
    private new UILabelEx score;
    private UILabelEx times;

    /// <summary>
    /// Parent of every cloned stronghold group. ScaleWindowBg scales it together with the
    /// background.
    /// </summary>
    public GameObject strongholdRoot;
    private UIPanel strongHoldPanel;
    /// <summary>
    /// Template that each map entry is cloned from with NGUITools.AddChild.
    /// </summary>
    private GameObject strongHoldPrefab;

    private UIPlayTween tween;
    private UIToggle tweenToggle;
    private UILabelEx fastTitle;
    private UIPanel fastViewPanel;
    private UITable fastViewTable;

    private UIPanel panelBg;
    private UIScrollView strongHoldScroll;
    private GameObject scrollBg;
    #endregion

    public GuildWarWindow()
    {

    }

    /// <summary>
    /// One counter per stronghold quality, at most four, matched to the Lbl_Point1..4 labels.
    /// </summary>
    List<UIStrongHoldCount> qualityCount = new List<UIStrongHoldCount>();
    /// <summary>
    /// Pool of map groups, index-aligned with GuildWarMgr.strongHoldList. It grows when the manager
    /// list is longer and is never shrunk here.
    /// </summary>
    List<UIStrongholdGroup> strongHoldList = new List<UIStrongholdGroup>();
    
    /// <summary>
    /// The four quick-view sections filled by RefreshFastViewList.
    /// </summary>
    StrongholdListGroup signupGroup = new StrongholdListGroup();
    StrongholdListGroup selfGroup = new StrongholdListGroup();
    StrongholdListGroup emptyGroup = new StrongholdListGroup();
    StrongholdListGroup otherpGroup = new StrongholdListGroup();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Emptied first so a repeated init does not keep groups bound to old controls.
        this.qualityCount.Clear();
        this.strongHoldList.Clear();

        //主区域
        this.strongholdRoot = this.uiPrefab.GetChildControl<Transform>("Container_StrongHold/Point_Root").gameObject;
        this.strongHoldPanel = this.uiPrefab.GetChildControl<UIPanel>("Container_StrongHold");
        this.strongHoldPrefab = this.uiPrefab.GetChildControl<Transform>("Container_Hold").gameObject;
        // Clones copy this inactive state. BaseStronghold.SetGroupValue makes a clone visible only
        // when it is bound to a stronghold with a nonzero id.
        this.strongHoldPrefab.SetActive(false);

        //阶段指示区域
        this.stageGarrison = this.uiPrefab.GetChildControl<Transform>("Container_Stage1").gameObject;
        this.stagePlunder = this.uiPrefab.GetChildControl<Transform>("Container_Stage2").gameObject;
        this.stageClose = this.uiPrefab.GetChildControl<Transform>("Container_Stage3").gameObject;

        //按钮区域
        this.guildWarLog = this.uiPrefab.GetChildControl<UIButton>("Container_Button/Btn_Log");
        EventDelegate.Add(guildWarLog.onClick, BaseWindowWrapper<GuildWarLogWindow>.Open);

        this.viewReward = this.uiPrefab.GetChildControl<UIButton>("Container_Button/Btn_Reward");
        EventDelegate.Add(viewReward.onClick, BaseWindowWrapper<GuildWarRewardWindow>.Open);

        this.viewRank = this.uiPrefab.GetChildControl<UIButton>("Container_Button/Btn_Rank");
        EventDelegate.Add(viewRank.onClick, BaseWindowWrapper<GuildWarRankWindow>.Open);

        this.btnRule = this.uiPrefab.GetChildControl<UIButton>("Container_Button/Btn_Rule");
        EventDelegate.Add(this.btnRule.onClick,
            () => 
            {
                BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.GuildWar);
            });

        #region 积分UI
        // Binds Lbl_Point1 upward in the dictionary's enumeration order and stops after the
        // fourth. With 5 qualities only the first four get counters; with 2, only Lbl_Point1 and
        // Lbl_Point2 are bound.
        int _count = 1;
        foreach (var _qualityRef in RefGuildStrongHoldQuality.strongHoldQuality.Values)
        {
            UIStrongHoldCount _scoreUI = new UIStrongHoldCount();
            _scoreUI.InitGroup(this.uiPrefab.GetChildControl<Transform>("Container_Score/Lbl_Point" + _count).gameObject, _qualityRef);
            this.qualityCount.Add(_scoreUI);
            if (_count == 4)
                break;
            ++_count;
        }
        #endregion

        this.score = this.uiPrefab.GetChildControl<UILabelEx>("Container_Score/Lbl_Score");
        this.times = this.uiPrefab.GetChildControl<UILabelEx>("Container_Score/Lbl_Times");

        this.tween = this.uiPrefab.GetChildControl<UIPlayTween>("Container_Info/Info/Btn_Toggle");
        this.tweenToggle = this.uiPrefab.GetChildControl<UIToggle>("Container_Info/Info/Btn_Toggle");
        this.fastTitle = this.uiPrefab.GetChildControl<UILabelEx>("Container_Info/Info/Lbl_Title");
        this.fastViewPanel = this.uiPrefab.GetChildControl<UIPanel>("Container_Info/Info/UISv_PointList/Panel");
        this.fastViewTable = this.uiPrefab.GetChildControl<UITable>("Container_Info/Info/UISv_PointList/Panel/UIGrid");

        signupGroup.InitGroup(fastViewTable.gameObject.GetChildControl<Transform>("Container_Signup").gameObject);
        selfGroup.InitGroup(fastViewTable.gameObject.GetChildControl<Transform>("Container_Self").gameObject);
        emptyGroup.InitGroup(fastViewTable.gameObject.GetChildControl<Transform>("Container_Empty").gameObject);
        otherpGroup.InitGroup(fastViewTable.gameObject.GetChildControl<Transform>("Container_Other").gameObject);

        this.panelBg = this.uiPrefab.GetChildControl<UIPanel>("PanelBg");
        // The same PanelBg object supplies both the panel and the scroll view that OnReturn
        // resets.
        this.strongHoldScroll = this.uiPrefab.GetChildControl<UIScrollView>("PanelBg");
        this.scrollBg = this.uiPrefab.GetChildControl<Transform>("PanelBg/Texture_BG").gameObject;

        //添加UIPanel
        this.subUIPanels.Add(this.panelBg);
        this.subUIPanels.Add(this.strongHoldPanel);
        this.subUIPanels.Add(this.uiPanel);
        this.subUIPanels.Add(this.fastViewPanel);

    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Every registration here has a matching unregister in OnPreClose, so any new handler
        // needs both.
        WinMsg.RegisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.QueryGuildWarInfo, UpdateGuildWarInfo, false);
        // Both the query reply and the push update go to UpdateGuildWarInfo, so either one
        // triggers a full redraw.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.GuildWarUpdate, UpdateGuildWarInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.QueryAllStrongHoldList, GetStrongHoldList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.OwnStrongHoldInfoUpdate, UpdateStrongHold, false);
        // Handlers for messages 48 and 54 use raw ids, and OnPreClose unregisters them with the
        // same ids.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, 48, EnterPlunderPrepare, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)c2gs.s2c_guildwar, 54, GetPointSignupInfo, false);
        WinMsg.RegisterMsg(WinMsgType.GuildWarScale, ScaleWindowBg);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.OpenGuildWarWindow);
        // Launch.OnClickReturn is routed to OnReturn while the window is open and removed in
        // OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, this.OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        this.RefreshWnd();

    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        WinMsg.UnregisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.QueryGuildWarInfo, UpdateGuildWarInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.GuildWarUpdate, UpdateGuildWarInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.QueryAllStrongHoldList, GetStrongHoldList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, (int)GuildWar.OwnStrongHoldInfoUpdate, UpdateStrongHold);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, 48, EnterPlunderPrepare);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)c2gs.s2c_guildwar, 54, GetPointSignupInfo);
        WinMsg.UnregisterMsg(WinMsgType.GuildWarScale, ScaleWindowBg);

        EventDelegate.Remove(Launch.OnClickReturn, this.OnReturn);
    }

    /// <summary>
    /// Applies a new absolute map scale to the background and the stronghold root. Running effects
    /// are instead scaled by the ratio of the new scale to the old one.
    /// </summary>
    void ScaleWindowBg(params object[] _objs)
    {
        // _objs[0] must be a boxed float; any other type makes this cast throw.
        float currentScale = (float)_objs[0];

        float _scale = currentScale;
        // Computed before the background is rescaled, so it holds new/old. Example: old 1.0, new
        // 1.5 gives 1.5. The background's scale stands in for the root's, since the two are always
        // set together.
        float _diffScale = _scale / scrollBg.transform.localScale.x;
        scrollBg.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        this.strongholdRoot.transform.localScale = new Vector3(currentScale, currentScale, currentScale);

        // A new effect is scaled once by the root's scale in UIStrongholdGroup.Refresh, so later
        // changes pass only the ratio. Groups whose effect is null have no effect running and are
        // skipped.
        for(int i = 0; i < this.strongHoldList.Count; ++i)
        {
            if (this.strongHoldList[i].effect != null)
            {
                this.strongHoldList[i].effect.ScaleEffect(_diffScale);
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Snaps the map scroll back and collapses the quick-view panel if it is expanded, before the
    /// base return.
    /// </summary>
    public override void OnReturn()
    {
        strongHoldScroll.ResetPosition();
        if (tweenToggle.value)
        {
            tween.Play(false);
            tweenToggle.value = false;
        }

        base.OnReturn();
    }

    /// <summary>
    /// Redraws the map and quick view, then the quality counters, score and stage indicator, then
    /// the remaining-count label.
    /// </summary>
    private void RefreshWnd()
    {
        this.RefreshStrongHoldList();
        this.RefreshStrongHoldCount();
        this.RefreshChallengeTimes();
    }

    /// <summary>
    /// Reuses pooled groups and clones new ones only for indexes past the pool's end. Example: 5
    /// pooled and 7 in the manager creates 2 clones, then rebinds all 7.
    /// </summary>
    private void RefreshStrongHoldList()
    {
        for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.strongHoldList.Count; ++i)
        {
            if (strongHoldList.Count <= i)
            {
                UIStrongholdGroup hold = new UIStrongholdGroup();
                hold.InitGroup(NGUITools.AddChild(this.strongholdRoot, this.strongHoldPrefab));
                strongHoldList.Add(hold);
            }
            strongHoldList[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.strongHoldList[i]);
        }

        this.RefreshFastViewList();
    }

    /// <summary>
    /// A point the own guild signed up for appears in the signup section and also in exactly one of
    /// empty, self or other. That one is chosen by state Empty first, then by selfPoint.
    /// </summary>
    private void RefreshFastViewList()
    {
        List<StrongHoldInfo> signups = new List<StrongHoldInfo>();
        List<StrongHoldInfo> selfs = new List<StrongHoldInfo>();
        List<StrongHoldInfo> empties = new List<StrongHoldInfo>();
        List<StrongHoldInfo> others = new List<StrongHoldInfo>();

        for(int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.strongHoldList.Count; ++i)
        {
            StrongHoldInfo point = PluginSingleton<GuildWarMgr>.Instance.strongHoldList[i];

            if (point.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
            {
                signups.Add(point);
            }

            if (point.state == StrongHoldState.Empty)
            {
                empties.Add(point);
            }
            else
            {
                if (point.selfPoint)
                {
                    selfs.Add(point);
                }
                else
                {
                    others.Add(point);
                }
            }
        }

        // Title shows the configured maximum number of strongholds a guild may own.
        this.fastTitle.text = GameMessage.GetLang("GuildWar_MaxOwn", PluginSingleton<GeneralDefine>.Instance.MaxStrongholdAmount);

        // Example: 2 signups with a limit of 3 gives "2/3".
        string signCount = string.Format("{0}/{1}", PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.signupCount, PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount);
        signupGroup.SetGroupValue(signups, GameMessage.GetLang("GuildWarPoint_SignInfo", signCount));
        selfGroup.SetGroupValue(selfs, GameMessage.GetLang("GuildWarPoint_DefNum", selfs.Count));
        emptyGroup.SetGroupValue(empties, GameMessage.GetLang("GuildWarPoint_NoOwnerNum", empties.Count));
        otherpGroup.SetGroupValue(others, GameMessage.GetLang("GuildWarPoint_OtherOwnerNum", others.Count));
        // The table has to be re-laid out because section contents, and so their heights, may have
        // changed.
        this.fastViewTable.Reposition();
    }

    /// <summary>
    /// Fills each quality counter from the manager's per-quality totals. It also sets the score and
    /// the single stage indicator.
    /// </summary>
    private void RefreshStrongHoldCount()
    {
        Dictionary<StrongHoldQuality, int> _qualityCounts = PluginSingleton<GuildWarMgr>.Instance.GetQualityCounts();

        for (int i = 0; i < this.qualityCount.Count; ++i)
        {
            int _count = 0;
            // A quality missing from the dictionary leaves _count at 0.
            _qualityCounts.TryGetValue(this.qualityCount[i].strongHoldQuality.Quality, out _count);
            this.qualityCount[i].SetGroupValue(_count);
        }

        this.score.text = GameMessage.GetLang("$Win_Act_Divination_Score") + ":" + PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.score;

        // At most one indicator is active. In states other than Garrison, Plunder and Close, all
        // three are hidden.
        this.stageGarrison.SetActive(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Garrison);
        this.stagePlunder.SetActive(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Plunder);
        this.stageClose.SetActive(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Close);
    }

    private void RefreshChallengeTimes()
    {
        // The Garrison stage shows guild signups used against the signup limit. Every other state
        // shows the daily fights left. Either count is colored red only when it reaches exactly 0.
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Garrison)
        {
            int _restCount = PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount - PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.signupCount;
            string _restColor = _restCount == 0 ? "[FF0000]" : "[FFFFFF]";
            this.times.text = GameMessage.GetLang("Point_SignupCount", _restColor, PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.signupCount,
                PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount);
        }
        else
        {
            int _amount = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.GuildWarFighting);
            int _restFightCount = PluginSingleton<GeneralDefine>.Instance.GuildWarDailyChallengeCount - _amount;
            string _restColor = _restFightCount == 0 ? "[FF0000]" : "[FFFFFF]";
            // Example: a limit of 3 with 1 fight used gives the label followed by
            // ":[FFFFFF]2[-]/3".
            this.times.text = GameMessage.GetLang("$Win_TrialReady_FightTime") + string.Format(":{0}{1}[-]/{2}", _restColor, _restFightCount, PluginSingleton<GeneralDefine>.Instance.GuildWarDailyChallengeCount);
        }
        
    }
  
    #region 服务器返回数据处理
    //跨服信息返回服务器数据
    private void OnDailyRefreshEvent(object[] _objs)
    {
        // The refresh type is read from the last argument. Only Crossed updates the count label.
        DailyRefresh_ValueType _refreshType = (DailyRefresh_ValueType)(int)_objs[_objs.Length - 1];
        if (_refreshType == DailyRefresh_ValueType.Crossed)
        {
            this.RefreshChallengeTimes();
        }
    }

    void UpdateGuildWarInfo(NetworkPacket _msg)
    {
       var _data = _msg.GetPacketData<S_GuildWar_QueryGuildWarInfo.data>();

       // The decision uses the manager's state, not the packet. When the war has ended, the window
       // leaves through OnReturn instead of redrawing.
       if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.GuildWarState_End)
        {
            // 跨服战结束
            this.OnReturn();
            return;
        }
       
        this.RefreshWnd();
    }

    void GetStrongHoldList(NetworkPacket _msg)
    {
        // Redraws only the map and quick view. The quality counters and the count label are left
        // as they are.
        this.RefreshStrongHoldList();
    }

    void UpdateStrongHold(NetworkPacket _msg)
    {
        var _data = _msg.GetPacketData<S_GuildWar_UpdateStrongHoldInfo.data>();

        // Only the id comes from the packet. The matching group redraws from the StrongHoldInfo it
        // already holds.
        for (int i = 0; i < this.strongHoldList.Count; ++i)
        {
            if (this.strongHoldList[i].sid == _data.holdInfo.id)
            {
                this.strongHoldList[i].Refresh();
            }
        }

        this.RefreshFastViewList();
    }

    void EnterPlunderPrepare(NetworkPacket _msg)
    {
        var _data = _msg.GetPacketData<S_GuildWar_EnterPlunderPrepare.data>();
        // Opens the prepare window only on success; any other result opens nothing.
        if (_data.ret == GeneralErrorResult.R_SUCCESSED)
        {
            BaseWindowWrapper<GuildPlunderPrepareWindow>.instance.OpenPlunderPrepare(_data.id);
        }
    }

    void GetPointSignupInfo(NetworkPacket _msg)
    {
        var _data = _msg.GetPacketData<S_GuildWar_SignupInfo.data>();
        if (_data.ret == GeneralErrorResult.R_SUCCESSED)
        {
            BaseWindowWrapper<GuildWarSignWindow>.instance.OpenSignupWindow(_data.id);
        }
    }
    #endregion
    
}
