/*
 * Manages the defenders of one stronghold that the player's own guild holds. OpenPointTeamWindow
 * loads the stronghold and the guild's point info for an id, and opens only when the point is the
 * guild's own. While open, packets 10/16 and 10/17 redraw the whole point, 10/36 and 10/37 redraw
 * only the team list, and 10/56 opens the fight log. Two toggles, sort and kick, switch every team
 * row between mutually exclusive view modes, and each full refresh turns both off.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;

public class GuildWarDefendWindow : BaseWindowWrapper<GuildWarDefendWindow>
{
    private UIButton                            btnClose;           //关闭按钮
    private UILabelEx                           pointName;          //据点名称  
    private UIToggle                            sorting;            //据点排序
    private UIToggle                            fire;               //据点开除
    private UIButton                            warReport;          //战报
    private UILabelEx                           reviveTimes;        //复活次数
    private UILabelEx                           defendCount;        //防守队数量
    private UILabelEx                           defendReward;       //防守奖励
    //防守队列
    private UIPanel                             teamPanel;          //面板
    private UITable                             teamTable;          //队列
    private UIScrollView                        teamScroll;         //滚动
    private GameObject                          teamPrefab;         //队伍预设
    /// <summary>
    /// Pooled team rows cloned from teamPrefab; the pool grows as needed and surplus rows are
    /// hidden.
    /// </summary>
    private List<DefendTeamGroup>               defenderList        = new List<DefendTeamGroup>();//队伍列表
    //据点相关信息
    private StrongHoldInfo                      strongHoldInfo;     //据点信息
    private GuildPointInfo                      guildPointInfo;     //公会据点信息

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        //关闭按钮
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        //据点名称
        pointName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        sorting = uiPrefab.GetChildControl<UIToggle>("Btn_Sort");
        fire = uiPrefab.GetChildControl<UIToggle>("Btn_KickOut");
        warReport = uiPrefab.GetChildControl<UIButton>("Btn_Log");
        // Each toggle handler turns the other toggle off when switched on, so at most one mode is
        // active.
        EventDelegate.Add(sorting.onChange, SortPointTeam); 
        EventDelegate.Add(fire.onChange, FirePointTeam);
        EventDelegate.Add(warReport.onClick, ViewWarReport);
        //复活次数
        reviveTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_Rebirth");
        //防守队数量
        defendCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Defensive");
        //防守奖励
        defendReward = uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");
        //防守队列
        teamPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Player/Panel");
        teamTable = uiPrefab.GetChildControl<UITable>("UISv_Player/Panel/UIGrid");
        teamScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Player/Panel");
        teamPrefab = uiPrefab.GetChildControl<Transform>("UISv_Player/Prafab_Temp").gameObject;
        // The template stays hidden; clones are made under teamTable.
        teamPrefab.SetActive(false);
        //清空
        defenderList.Clear();

        subUIPanels.Add(teamPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Each registration is matched by an UnregisterHandler in OnPreClose with the same
        // arguments.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 16, RefreshPointInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 17, RefreshPointInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 36, RefreshTeamList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 37, RefreshTeamList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 56, S0a38_QueryFightRecord, false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // A full refresh runs with a null packet; neither refresh handler reads its packet.
        RefreshPointInfo(null);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 16, RefreshPointInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 17, RefreshPointInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 36, RefreshTeamList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 37, RefreshTeamList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 56, S0a38_QueryFightRecord);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override void OnReturn()
    {
        // Both modes are turned off and the list is scrolled back before leaving, so the next open
        // starts in normal view.
        sorting.value = false;
        fire.value = false;
        teamScroll.ResetPosition();
        base.OnReturn();
    }
    
    /// <summary>
    /// 刷新队伍窗口信息
    /// </summary>
    void RefreshTeamTips()
    {
        for (int i = 0; i < defenderList.Count; i++)
        {
            // Every pooled row gets the guild's selfSignup value, including hidden ones.
            defenderList[i].RefreshTips(guildPointInfo.selfSignup);
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    void SortPointTeam()
    {
        // Turning sort off returns rows to Normal only when kick is also off, so moving from sort
        // to kick keeps the Fire mode.
        if (sorting.value)
        {
            fire.value = false;            

            for (int i = 0; i < defenderList.Count; i++)
            {
                defenderList[i].ChangeViewMode(ViewMode.Sorting);
            }
        }
        else
        {
            if (!fire.value)//开除
            {
                for (int i = 0; i < defenderList.Count; i++)
                {
                    defenderList[i].ChangeViewMode(ViewMode.Normal);
                }
            }
        }        
    }

    /// <summary>
    /// 开除
    /// </summary>
    void FirePointTeam()
    {
        // Mirrors SortPointTeam: kick on forces sort off, and kick off restores Normal only when
        // sort is off.
        if (fire.value)
        {
            sorting.value = false;

            for (int i = 0; i < defenderList.Count; i++)
            {
                defenderList[i].ChangeViewMode(ViewMode.Fire);
            }
        }
        else
        {
            if (!sorting.value)//排序
            {
                for (int i = 0; i < defenderList.Count; i++)
                {
                    defenderList[i].ChangeViewMode(ViewMode.Normal);
                }
            }
        }
    }

    /// <summary>
    /// 旋转排序
    /// </summary>
    public void RotateSort()
    {
        // Plays each row's rotate tween forward only while sort mode is on.
        if (sorting.value)
        {
            for (int i = 0; i < defenderList.Count; ++i)
            {
                defenderList[i].rotateSort.PlayForward();
            }
        }
    }

    /// <summary>
    /// 战报
    /// </summary>
    void ViewWarReport()
    {
        PluginSingleton<GuildWarMgr>.Instance.Send_QueryFightRecord(strongHoldInfo.id);       
    }
    
    void RefreshPointInfo(CrystalNetClient.NetworkPacket _msg)
    {        
        // In StageStart each toggle is shown only if the member's job has that permission; in
        // PrepareState both are hidden; other states keep their current visibility.
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.StageStart)
        {
            //排序开除
            sorting.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.SortPointTeam > 0);
            fire.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.FirePointTeam > 0);
        }
        else if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.PrepareState)
        {
            sorting.gameObject.SetActive(false);
            fire.gameObject.SetActive(false);
        }
        sorting.value = false;
        fire.value = false;
        //据点名
        pointName.text = strongHoldInfo.strongHold.GetName();
        //复活
        int reviveCount = (int)(PluginSingleton<GeneralDefine>.Instance.GuildWarReviveRate * strongHoldInfo.garrisonCount);
        int remainTimes = reviveCount - guildPointInfo.reviveAmount;   
        reviveTimes.text = GameMessage.GetLang("Point_ReviveTims", remainTimes, reviveCount);
        //防守人数上限
        defendCount.text = GameMessage.GetLang("Point_DefenderCount", strongHoldInfo.garrisonCount, guildPointInfo.strongHoldQuality.DefenderCount);
        //奖励积分
        defendReward.text = GameMessage.GetLang("Point_RewardScore", strongHoldInfo.strongHoldQuality.Score);
        // The team list is redrawn last, after both toggles have been reset.
        RefreshTeamList(null);  //刷新队伍
    }

    /// <summary>
    /// 刷新队伍列表
    /// </summary>
    void RefreshTeamList(CrystalNetClient.NetworkPacket _msg)
    {
        DefendTeamGroup group = null;
        // Rows are reused by index and missing ones are cloned; leftover rows are hidden when the
        // defender list shrinks.
        for (int i = 0; i < guildPointInfo.defenderList.Count; ++i)
        {
            if (defenderList.Count <= i)
            {
                group = new DefendTeamGroup();
                group.InitGroup(NGUITools.AddChild(teamTable.gameObject, teamPrefab));
                defenderList.Add(group);
            }
            defenderList[i].SetGroupValue(guildPointInfo.defenderList[i]);
        }
        for (int i = guildPointInfo.defenderList.Count; i < defenderList.Count; i++)
        {
            defenderList[i].parent.SetActive(false);
        }

        // The current toggle modes are reapplied so new or reused rows match them; after
        // RefreshPointInfo both are off, so every row goes to Normal.
        SortPointTeam();
        FirePointTeam();

        RefreshTeamTips();
        teamTable.Reposition();
    }

    /// <summary>
    /// 战报信息
    /// </summary>
    /// <param name="_msg"></param>
    void S0a38_QueryFightRecord(CrystalNetClient.NetworkPacket _msg)
    {
        //战报
        c2g.S_GuildWar_QueryFightRecord.data data = _msg.GetPacketData<c2g.S_GuildWar_QueryFightRecord.data>();
        // The log window opens only when the query succeeds; any other result is ignored.
        if (data.ret == core.ProtoEnum.GeneralErrorResult.Success)//成功
        {
            BaseWindowWrapper<GuildWarPointLogWindow>.Open();
        }
    }

    public void OpenPointTeamWindow(int _id)
    {
        strongHoldInfo = PluginSingleton<GuildWarMgr>.Instance.GetStrongHoldInfo(_id);
        guildPointInfo = PluginSingleton<GuildWarMgr>.Instance.GetGuildPointInfo(_id);
        // Returns without opening when the stronghold is missing or is not the guild's own.
        if ( null == strongHoldInfo 
            || false == strongHoldInfo.selfPoint)
            return;
        DoOpen();
    }
}
