/*
 * Lists guild war history in two windows. GuildWarLogWindow requests logs as it opens, then on the
 * 10/53 reply sorts GuildWarMgr's log list into pooled per-day groups. GuildWarPointLogWindow
 * shows GuildWarMgr's cached fight records in pooled UIPlayerFightGroup rows; each row's playback
 * button requests that record's detail, and the 10/0x3f reply opens the damage statistics window
 * or shows a failure message. UIPlayerFightGroup can also request a guild final report, using the
 * match type of the open GuildWarFinalWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildWarLogWindow : BaseWindowWrapper<GuildWarLogWindow>
{
    private UIButton buttonClose;
    private UIPanel logPanel;
    private UITable logTable;
    private GameObject logPrefab;
    /// <summary>
    /// Pool of day groups, reused across refreshes.
    /// </summary>
    private List<GuildDailyLog> logListView = new List<GuildDailyLog>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // 按钮控件初始化
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(buttonClose.onClick, OnReturn);
        // 战报控件
        logPanel = uiPrefab.GetChildControl<UIPanel>("UISv_GuildLog/Panel");
        logTable = uiPrefab.GetChildControl<UITable>("UISv_GuildLog/Panel/UIGrid");
        logListView.Clear();
        logPrefab = uiPrefab.GetChildControl<Transform>("UISv_GuildLog/LogTemp").gameObject;
        logPrefab.SetActive(false);

        subUIPanels.Add(logPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 53 /* S0a35_GuildWarLogs */, S0a35_GuildWarLogs);
        // The request is sent after the handler is registered, so the reply is caught.
        PluginSingleton<GuildWarMgr>.Instance.Send_GuildWarLog();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 53 /* S0a35_GuildWarLogs */, S0a35_GuildWarLogs);
    }

    /// <summary>
    /// Groups logs by how many calendar days ago they were, on the local clock. A log from day 3
    /// viewed on day 5 goes into bucket 2.
    /// </summary>
    private void RefreshLogListView()
    {
        var dayMap = new Dictionary<int, List<GuildLogInfo>>();
        for (int i = 0, imax = PluginSingleton<GuildWarMgr>.Instance.guildWarLogList.Count; i < imax; i++)
        {
            var item = PluginSingleton<GuildWarMgr>.Instance.guildWarLogList[i];
            // Compares dates only, so the time of day does not matter. A log dated after today
            // would get a negative key.
            var less = (DateTime.Now.Date - item.dateTime.Date).Days;
            List<GuildLogInfo> logList = null;
            if (!dayMap.TryGetValue(less, out logList))
            {
                logList = new List<GuildLogInfo>();
                dayMap.Add(less, logList);
            }
            logList.Add(item);
        }
        // Groups are placed in the order the dictionary yields them, not sorted by day count.
        var valueList = new List<List<GuildLogInfo>>(dayMap.Values);
        for (int i = 0; i < valueList.Count; i++)
        {
            // Groups are pooled; extra pooled groups from an earlier refresh are hidden below.
            if (logListView.Count <=  i)
            {
                var group = new GuildDailyLog();
                group.InitGroup(NGUITools.AddChild(logTable.gameObject, logPrefab));
                logListView.Add(group);
            }
            // Both new clones and groups hidden by an earlier refresh are inactive, so every
            // filled group is activated.
            logListView[i].parent.SetActive(true);
            logListView[i].SetGroupValue(valueList[i]);
            // Zero-padded so the names compare in index order as strings: 2 gives "00000002",
            // which sorts before "00000010".
            logListView[i].parent.name = i.ToString("D8");
        }
        for (int i = valueList.Count; i < logListView.Count; i++)
        {
            logListView[i].parent.SetActive(false);
        }
        logTable.Reposition();
    }

    /// <summary>
    /// The packet contents are not read. The view is rebuilt from the list held by GuildWarMgr.
    /// </summary>
    private void S0a35_GuildWarLogs(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshLogListView();
    }
}

public class GuildWarPointLogWindow : BaseWindowWrapper<GuildWarPointLogWindow>
{
    private UIButton btnClose;
    private UIPanel recordPanel;
    private UITable recordTable;
    private GameObject recordPrefab;
    private List<UIPlayerFightGroup> recordListView = new List<UIPlayerFightGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // 按钮控件初始化
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        // 战报控件
        recordPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");
        recordTable = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
        recordListView.Clear();
        recordPrefab = uiPrefab.GetChildControl<Transform>("UISv_RecordList/Group_Record").gameObject;
        recordPrefab.SetActive(false);

        subUIPanels.Add(recordPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 0x3f, S0a3f_QueryRecordDetail, true);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Draws from the cached fightRecord list. This window sends no request of its own.
        RefreshRecordList();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 0x3f, S0a3f_QueryRecordDetail);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Rows are reused. This loop does not activate rows itself: SetGroupValue activates a row for
    /// a non-null record and hides it for null.
    /// </summary>
    private void RefreshRecordList()
    {
        for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.fightRecord.Count; i++)
        {
            if (i >= recordListView.Count)
            {
                var item = new UIPlayerFightGroup();
                item.InitGroup(NGUITools.AddChild(this.recordTable.gameObject, recordPrefab));
                recordListView.Add(item);
            }
            recordListView[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.fightRecord[i]);
            // Set replaces any earlier handler, so a reused row does not pile up click callbacks.
            EventDelegate.Set(recordListView[i].viewReport.onClick, recordListView[i].ViewGuildWarReport);
        }
        for (int i = PluginSingleton<GuildWarMgr>.Instance.fightRecord.Count; i < recordListView.Count; i++)
        {
            recordListView[i].parent.SetActive(false);
        }
        recordTable.Reposition();
    }

    /// <summary>
    /// Handles the detail reply from a playback click. On success it opens the fight review, and
    /// otherwise it shows a failure message.
    /// </summary>
    private void S0a3f_QueryRecordDetail(CrystalNetClient.NetworkPacket _msg)
    {
        var rsp = _msg.GetPacketData<c2g.S_GuildWar_QueryRecordDetail.data>();
        if (rsp.result == core.ProtoEnum.GeneralErrorResult.Success)
        {
            ArenaDamageStatisticsWindow.instance.OpenRecoredInfo(rsp.fightReview, false);
        }
        else
        {
            GameMessage.ShowMessage("ReadAreanRecordFail");
        }
    }
}

/// <summary>
/// One fight record row: a playback button, the two players, and a win or lose tag for each side.
/// </summary>
public class UIPlayerFightGroup : UIGroup
{
    // 回放按钮
    public UIButton viewReport;

    // 攻击方信息
    public UIPlayerGroup attacker;
    public UISprite attackTag;

    // 防御方信息
    public UIPlayerGroup defender;
    public UISprite defendTag;

    // 数据层
    public ArenaRecordInfo record;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        viewReport = _parent.GetChildControl<UIButton>("Btn_Playback");

        attacker = new UIPlayerGroup();
        attacker.InitGroup(_parent.GetChildControl<Transform>("Container_Attacker").gameObject);
        attackTag = _parent.GetChildControl<UISprite>("Spt_StateAttacker");

        defender = new UIPlayerGroup();
        defender.InitGroup(_parent.GetChildControl<Transform>("Container_Defender").gameObject);
        defendTag = _parent.GetChildControl<UISprite>("Spt_StateDefender");
    }

    /// <summary>
    /// A null record gives sid 0, hides the row and clears it. Result 0 marks the attacker side as
    /// winner, and result 1 marks the defender side.
    /// </summary>
    public void SetGroupValue(ArenaRecordInfo _record)
    {
        sid = _record != null ? _record.fightId : 0;
        record = _record;
        parent.SetActive(_record != null);
        if(_record == null)
        {
            ClearGroup();
            return;
        }
        // 玩家1信息
        RefIcon.SetSprite(attackTag, _record.result == 0 ? "ArenaWin" : "ArenaLose");
        attacker.SetGroupValue(_record.sideInfo);
        // Clears the player panels' clicks so that only the playback button responds.
        attacker.groupButton.onClick.Clear();
        // 玩家2信息
        RefIcon.SetSprite(defendTag, (int)_record.result == 1 ? "ArenaWin" : "ArenaLose");
        defender.SetGroupValue(_record.ourInfo);
        defender.groupButton.onClick.Clear();
        // Later save times give smaller names, so newer rows sort first by name. saveTime 2000
        // gives 999999999998000, which sorts before 999999999999000 for saveTime 1000.
        parent.name = ((long)1e15 - _record.saveTime).ToString();
    }

    public void ViewGuildWarReport()
    {
        // Sends this row's sid. The reply is handled by GuildWarPointLogWindow's 10/0x3f handler.
        PluginSingleton<GuildWarMgr>.Instance.Send_QueryRecordDetail(sid);
    }

    public void ViewGuildFinalReport()
    {
        // Reads the match type from GuildWarFinalWindow, so that window must have been opened
        // through OpenBattlefeildWindow first.
        PluginSingleton<GuildFinalMgr>.Instance.Send_FightRecordDetail(GuildWarFinalWindow.instance.matchTeamInfo.matchType, sid);
    }
}
