/*
 * Shows one guild final battlefield: the attacking and defending guild headers, a panel per side
 * with its summed member score and live log, the player's own score and rank, and a countdown for
 * the current match state. OpenBattlefeildWindow sets matchTeamInfo and battlefieldInfo and then
 * opens the window, and OnOpen's RefreshWnd reads both. While the window is open it handles
 * messages 10/80 and 10/81, updates the countdown every frame, and queries battlefield info every
 * 15 seconds. A successful 10/81 reply redraws everything from battlefieldInfo, and OnPreClose
 * removes each of these hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildWarFinalWindow : BaseWindowWrapper<GuildWarFinalWindow>
{
    /// <summary>
    /// One side's panel: guild name with its server name, guild icon, total member score, and a
    /// scrollable list of pooled log labels.
    /// </summary>
    public class GuildLogGroup : UIGroup
    {
        public UILabelEx guildName;
        public UISprite guildIcon;
        public UILabelEx guildScore;

        public GameObject logGo;
        public UIPanel logPanel;
        public UIScrollView logScroll;
        public UITable logTable;
        public GameObject logPrefab;
        /// <summary>
        /// Pool of cloned log labels. It grows to the largest log count seen, and labels beyond the
        /// current count are hidden rather than destroyed.
        /// </summary>
        public List<UILabelEx> logList = new List<UILabelEx>();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            guildName = parent.GetChildControl<UILabelEx>("Lbl_Name");
            guildIcon = parent.GetChildControl<UISprite>("Spt_Icon");
            guildScore = parent.GetChildControl<UILabelEx>("Lbl_Score");

            logGo = parent.GetChildControl<Transform>("UISv_Live").gameObject;
            logPanel = parent.GetChildControl<UIPanel>("UISv_Live/Panel");
            logScroll = parent.GetChildControl<UIScrollView>("UISv_Live/Panel");
            logTable = parent.GetChildControl<UITable>("UISv_Live/Panel/UIGrid");
            logList.Clear();
            logPrefab = parent.GetChildControl<Transform>("UISv_Live/Lbl_Live").gameObject;
            // The template is deactivated, so clones made from it also start inactive.
            // SetGroupValue activates each label it fills.
            logPrefab.SetActive(false);
        }

        /// <summary>
        /// Looks up the guild by id in the shared match info and fills the name as "name(server)".
        /// The score is the sum of the member scores, each cast to int before it is added: members
        /// at 120 and 85 give 205.
        /// </summary>
        public void SetGroupValue(GuildBattleInfo _battleInfo)
        {
            var matchInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo;
            var guildInfo = matchInfo.GetMatchGuild(_battleInfo.guildId);
            guildName.text = string.Format("{0}({1})", guildInfo.name, Singleton<LoginMgr>.Instance.GetServerName(guildInfo.serverId));
            RefIcon.SetGuildIcon(guildIcon, guildInfo.icon);
            // 当前积分
            var score = 0;
            for (int i = 0; i < _battleInfo.memberList.Count; i++)
            {
                score += (int)_battleInfo.memberList[i].score;
            }
            guildScore.text = GameMessage.GetLang("$GuildWarFinal_GuildScore", score);
            // 实况信息
            logGo.SetActive(_battleInfo.logList.Count > 0);
            for (int i = 0; i < _battleInfo.logList.Count; i++)
            {
                // A new label is cloned only when the index passes the pool size. With 3 pooled
                // labels and 5 logs, 2 clones are added and all 5 are shown. A later call with 2
                // logs reuses labels 0 and 1 and hides labels 2 to 4.
                if (i >= logList.Count)
                {
                    var cloneGo = NGUITools.AddChild(logTable.gameObject, logPrefab);
                    logList.Add(cloneGo.GetComponent<UILabelEx>());
                }
                logList[i].gameObject.SetActive(true);
                logList[i].text = _battleInfo.logList[i].log;
                // Runs the label's Update now so it takes in its new text before Reposition lays
                // out the table below, instead of waiting for the next frame.
                logList[i].Update();
            }
            for (int i = _battleInfo.logList.Count; i < logList.Count; i++)
            {
                logList[i].gameObject.SetActive(false);
            }
            logTable.Reposition();
            // Repositioning comes first so the scroll view resets against the new content size.
            logScroll.ResetPosition();
        }
    }

    private UIButton btnReward;

    private UIButton btnRank;

    private UIButton btnRule;

    private UILabelEx myScore;

    private UILabelEx myRank;

    private UILabelEx cdTime;

    /// <summary>
    /// Filled from battlefieldInfo.attackGuild. The header name and icon below are separate
    /// controls and are set in RefreshWnd.
    /// </summary>
    private GuildLogGroup attackLog = new GuildLogGroup();
    private UILabelEx attackGuildName;
    private UISprite attackGuildIcon;

    private GuildLogGroup defendLog = new GuildLogGroup();
    private UILabelEx defendGuildName;
    private UISprite defendGuildIcon;

    private UIButton btnViewAttack;

    private UIButton btnViewDefend;

    private UIButton btnViewMulti;

    private UIButton btnViewSingle;

    private GameObject vsGo;

    /// <summary>
    /// Public because UIPlayerFightGroup.ViewGuildFinalReport reads the match type from this
    /// window's instance.
    /// </summary>
    public MatchTeamInfo matchTeamInfo;
    public GuildBattlefield battlefieldInfo;

    /// <summary>
    /// Binds every control once and hooks up the button handlers. Both log panels go into
    /// subUIPanels alongside the window's own panel.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnReward = uiPrefab.GetChildControl<UIButton>("Info/Btn_Reward");
        EventDelegate.Add(btnReward.onClick, GuildWarFinalRewardWindow.Open);

        btnRank = uiPrefab.GetChildControl<UIButton>("Info/Btn_Rank");
        EventDelegate.Add(btnRank.onClick, GuildWarFinalRankWindow.Open);

        btnRule = uiPrefab.GetChildControl<UIButton>("Info/Btn_Rule");
        EventDelegate.Add(btnRule.onClick, new EventDelegate.Callback(delegate ()
        {
            RuleWindow.instance.OpenWindow(RuleType.GuildFinalBattlefield);
        }));

        myScore = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Score");
        myRank = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Rank");

        cdTime = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Time");

        // 进攻方
        attackGuildName = uiPrefab.GetChildControl<UILabelEx>("Container_HoldAttack/Lbl_Name");
        attackGuildIcon = uiPrefab.GetChildControl<UISprite>("Container_HoldAttack/Spt_Icon");
        attackLog.InitGroup(uiPrefab.GetChildControl<Transform>("Guild1").gameObject);
        subUIPanels.Add(attackLog.logPanel);
        // 防守方
        defendGuildName = uiPrefab.GetChildControl<UILabelEx>("Container_HoldDefend/Lbl_Name");
        defendGuildIcon = uiPrefab.GetChildControl<UISprite>("Container_HoldDefend/Spt_Icon");
        defendLog.InitGroup(uiPrefab.GetChildControl<Transform>("Guild2").gameObject);
        subUIPanels.Add(defendLog.logPanel);

        // The header containers themselves act as buttons that open that side's point view.
        btnViewAttack = uiPrefab.GetChildControl<UIButton>("Container_HoldAttack");
        EventDelegate.Add(btnViewAttack.onClick, ViewAttackPoint);

        btnViewDefend = uiPrefab.GetChildControl<UIButton>("Container_HoldDefend");
        EventDelegate.Add(btnViewDefend.onClick, ViewDefendPoint);

        btnViewMulti = uiPrefab.GetChildControl<UIButton>("Container_HoldMulti");
        EventDelegate.Add(btnViewMulti.onClick, ViewMultiPoint);

        btnViewSingle = uiPrefab.GetChildControl<UIButton>("Container_HoldSingle");
        EventDelegate.Add(btnViewSingle.onClick, ViewSinglePoint);

        // Used only as the anchor for the versus effect while a match is underway.
        vsGo = uiPrefab.GetChildControl<Transform>("Texture_Bg/Spt_NewName").gameObject;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PlayerResourceBarWindow.instance.SwitchWindow(ToggleWindow.GuildWarFinal);
        // These handlers and the hooks below are registered on every open and removed one for one
        // in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 80, S0a50_FinalMatchInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo);
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateTime);
        // Runs RepeatedQueryBattleInfo every 15 seconds under a name that OnPreClose uses to stop
        // it.
        TimerCallBack.StartTimer("RepeatedQueryBattleInfo", 15.0f, true, true,
            new EventDelegate.Callback[] { RepeatedQueryBattleInfo });
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();
        // Draws from the cached data at once and sends a query right away, rather than waiting for
        // the first 15-second tick.
        RepeatedQueryBattleInfo();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        // Each removal mirrors a registration in OnPreOpen. Without it, a packet, frame update or
        // timer tick would call back into the closed window.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 80, S0a50_FinalMatchInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateTime);
        TimerCallBack.StopTimer("RepeatedQueryBattleInfo");
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Fills the headers, starts the background effects, shows the self score and rank only when
    /// the player's guild is in this match, and rebuilds both log panels. The versus, multi and
    /// single effects start only while the match is underway, and the last two only for a
    /// participating guild. When the match is not underway, all three effects are stopped.
    /// </summary>
    private void RefreshWnd()
    {
        // 进攻方
        var attackGuild = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(matchTeamInfo.attackGuild);
        attackGuildName.text = attackGuild.name;
        RefIcon.SetGuildIcon(attackGuildIcon, attackGuild.icon);
        // 防守方
        var defendGuild = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(matchTeamInfo.defendGuild);
        defendGuildName.text = defendGuild.name;
        RefIcon.SetGuildIcon(defendGuildIcon, defendGuild.icon);
        // 特效处理
        UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal", uiPrefab, true);
        UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal03", btnViewAttack.gameObject, true);
        UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal_R", btnViewDefend.gameObject, true);
        // 是否参赛
        myScore.gameObject.SetActive(matchTeamInfo.SelfGuildMatch());
        myRank.gameObject.SetActive(matchTeamInfo.SelfGuildMatch());
        if (PluginSingleton<GuildFinalMgr>.Instance.IsMatchUnderway(matchTeamInfo.matchType))
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal04", vsGo, true);
            if (matchTeamInfo.SelfGuildMatch())
            {
                UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal_01", btnViewMulti.gameObject, true);
                UIWidgetEffect.BeginEffect(this, "UI_GuildWarFinal_02", btnViewSingle.gameObject, true);
            }
        }
        else
        {
            UIWidgetEffect.StopEffect(btnViewMulti.gameObject);
            UIWidgetEffect.StopEffect(btnViewSingle.gameObject);
            UIWidgetEffect.StopEffect(vsGo);
        }

        // 查找自己信息
        var rankList = battlefieldInfo.GetAllRank();
        for (int i = 0; i < rankList.Count; i++)
        {
            var item = rankList[i];
            if (item.isSelf)
            {
                this.myScore.text = GameMessage.GetLang("TrailScore") + ":" + item.score.ToString();
                this.myRank.text = GameMessage.GetLang("$Win_GuildInfo_RankT") + item.ranking.ToString();
                break;
            }
        }

        attackLog.SetGroupValue(battlefieldInfo.attackGuild);
        defendLog.SetGroupValue(battlefieldInfo.defendGuild);
    }

    private void RepeatedQueryBattleInfo()
    {
        // The reply comes back through the 10/81 handler, which calls RefreshWnd on success.
        PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(matchTeamInfo.matchType);
    }

    /// <summary>
    /// Runs every frame. Timed states show a prefix plus the seconds left until matchInfo.dueTime
    /// by server time: with dueTime 90 seconds after serverNow, 90 is passed to the formatter.
    /// Close and stop states show a message only, and any unlisted state leaves the label
    /// unchanged.
    /// </summary>
    private void UpdateTime()
    {
        var matchInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo;
        switch (matchInfo.matchState)
        {
            case GuildFinalState.Semifinal_Ready:
            cdTime.text = GameMessage.GetLang("WaitSemifinalsTime")
                + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;
            case GuildFinalState.Semifinal_Battle:
            cdTime.text = GameMessage.GetLang("SemifinalsTime")
                + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;

            case GuildFinalState.Final_Ready:
            cdTime.text = GameMessage.GetLang("WaitFinalsTime")
            + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;

            case GuildFinalState.Final_Battle:
            cdTime.text = GameMessage.GetLang("FinalsTime")
            + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;

            case GuildFinalState.Stop:
            cdTime.text = GameMessage.GetLang("GuildFinalClose");
            break;

            case GuildFinalState.Pre_Eighth_Ready:
            cdTime.text = GameMessage.GetLang("WaitEighthTime") + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;
            case GuildFinalState.Pre_Eighth_Battle:
            cdTime.text = GameMessage.GetLang("InEighthTime") + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;
            case GuildFinalState.Pre_Eighth_Close:
            cdTime.text = GameMessage.GetLang("EndEighthTime");
            break;

            case GuildFinalState.Top_Eighth_Ready:
            cdTime.text = GameMessage.GetLang("WaitQuarterTime") + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;
            case GuildFinalState.Top_Eighth_Battle:
            cdTime.text = GameMessage.GetLang("InQuarterTime") + TimeUtil.SecondsToTime_Twe((matchInfo.dueTime - PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
            break;
            case GuildFinalState.Top_Eighth_Close:
            cdTime.text = GameMessage.GetLang("EndQuarterTime");
            break;
            default:
            break;
        }
    }

    /// <summary>
    /// If the player's guild is the defender and the match is underway, the attacker's points open
    /// in the enemy window so the player can act on them. Otherwise the attacker's info opens
    /// read-only.
    /// </summary>
    private void ViewAttackPoint()
    {
        var defendGuild = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(matchTeamInfo.defendGuild);
        if (defendGuild.sid == PluginSingleton<GuildMgr>.Instance.longGuildId && 
            PluginSingleton<GuildFinalMgr>.Instance.IsMatchUnderway(matchTeamInfo.matchType))
        {
            GuildWarFinalEnemyPointWindow.instance.PrepareAttackGuild(battlefieldInfo.attackGuild);
        }
        else
        {
            GuildWarFinalPointWindow.instance.OpenGuildBattleInfo(battlefieldInfo.attackGuild);
        }
    }

    /// <summary>
    /// Mirror of ViewAttackPoint: the defender's points open in the enemy window only when the
    /// player's guild is the attacker and the match is underway.
    /// </summary>
    private void ViewDefendPoint()
    {
        var attacker = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(matchTeamInfo.attackGuild);
        if (attacker.sid == PluginSingleton<GuildMgr>.Instance.longGuildId && PluginSingleton<GuildFinalMgr>.Instance.IsMatchUnderway(matchTeamInfo.matchType))
        {
            GuildWarFinalEnemyPointWindow.instance.PrepareAttackGuild(battlefieldInfo.defendGuild);
        }
        else
        {
            GuildWarFinalPointWindow.instance.OpenGuildBattleInfo(battlefieldInfo.defendGuild);
        }
    }

    /// <summary>
    /// Checks participation before timing, so a guild that is not in the match gets the access
    /// message even before the match starts. It passes 1, and ViewSinglePoint passes 2.
    /// </summary>
    private void ViewMultiPoint()
    {
        if (matchTeamInfo.SelfGuildMatch())
        {
            if (PluginSingleton<GuildFinalMgr>.Instance.IsMatchUnderway(matchTeamInfo.matchType))
            {
                GuildWarFinalPVEWindow.instance.OpenGuildFinalPVEWindow(1);
            }
            else
            {
                GameMessage.ShowMessage("GameNotBegin");
            }
        }
        else
        {
            GameMessage.ShowMessage("OnlyMatchGuildAccess");
        }
    }

    private void ViewSinglePoint()
    {
        if (matchTeamInfo.SelfGuildMatch())
        {
            if (PluginSingleton<GuildFinalMgr>.Instance.IsMatchUnderway(matchTeamInfo.matchType))
            {
                GuildWarFinalPVEWindow.instance.OpenGuildFinalPVEWindow(2);
            }
            else
            {
                GameMessage.ShowMessage("GameNotBegin");
            }
        }
        else
        {
            GameMessage.ShowMessage("OnlyMatchGuildAccess");
        }
    }

    /// <summary>
    /// The packet contents are ignored. Each 10/80 message rechecks whether this match type is
    /// still valid and closes the window if it is not.
    /// </summary>
    private void S0a50_FinalMatchInfo(CrystalNetClient.NetworkPacket _msg)
    {
        if (!PluginSingleton<GuildFinalMgr>.Instance.IsMatchValid(matchTeamInfo.matchType))
        {
            OnReturn();
        }
    }

    private void S0a51_BattlefieldInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // On any other result nothing happens, and the previous display stays.
        var rsp = _msg.GetPacketData<c2g.S_GuildFinals_BattlefieldInfo.data>();
        if (rsp.res == core.ProtoEnum.GeneralErrorResult.Success)
        {
            RefreshWnd();
        }
    }

    /// <summary>
    /// Must be the entry point. Both fields are assigned before the window opens, because OnOpen
    /// reads them straight away. The resource bar window is opened and recorded together with this
    /// one.
    /// </summary>
    public void OpenBattlefeildWindow(MatchTeamInfo _matchInfo)
    {
        matchTeamInfo = _matchInfo;
        battlefieldInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfoMap[matchTeamInfo.matchType];
        WindowManager.Instance.OpenAndRecordAllOpen<GuildWarFinalWindow>(
            this, PlayerResourceBarWindow.instance);
    }
}
