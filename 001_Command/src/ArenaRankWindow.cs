/*
 * Shows the arena leaderboard as a scrolling list with two tabs: the current ranking and last
 * week's ranking. Both lists are read from ArenaMgr. OpenRankWindow opens the window and requests
 * fresh rank data. The window listens for message (6, 5) only between OnOpen and OnClose, and each
 * reply redraws the current tab. Rows are ArenaRankGroup objects cloned from a hidden template.
 * They sit in one pool that only grows and is shared by both tabs, and spare rows are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using CrystalNetClient;
/// <summary>
/// 竞技场排行榜
/// </summary>
public class ArenaRankWindow : BaseWindowWrapper<ArenaRankWindow>
{
    #region 成员变量
    /// <summary>
    /// 关闭按钮
    /// </summary>
    UIButton close;

    /// <summary>
    /// 切换到当前榜
    /// </summary>
    UIButton toggleCurrent;

    /// <summary>
    /// 切换到上周榜
    /// </summary>
    UIButton toggleBack;

    /// <summary>
    /// 排行表格
    /// </summary>
    UITable listGrid;

    /// <summary>
    /// 列表面板
    /// </summary>
    UIPanel listPanel;

    /// <summary>
    /// 排名选项
    /// </summary>
    GameObject rankGroup;

    /// <summary>
    /// Row pool for both tabs. RefreshRank adds rows when a list is longer than the pool, and hides
    /// rather than destroys rows past the end of a shorter list.
    /// </summary>
    List<ArenaRankGroup> rankListView = new List<ArenaRankGroup>();
    #endregion
    #region 继承方法
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rankListView.Clear();
        toggleCurrent = uiPrefab.GetChildControl<UIButton>("Tge_Current");
        toggleBack = uiPrefab.GetChildControl<UIButton>("Tge_Last");
        EventDelegate.Set(toggleCurrent.onClick, RefreshCurrentRank);
        EventDelegate.Set(toggleBack.onClick, RefreshBackRank);
        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        listGrid = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");


        close = uiPrefab.GetChildControl<UIButton>("Btn_Out");

        // The row template sits inside the list panel, so it is hidden here; AddGroup clones it
        // for each real row.
        rankGroup = listPanel.gameObject.GetChildControl<Transform>("Group_Rank").gameObject;
        rankGroup.SetActive(false);


        if (close != null)
        {
            EventDelegate.Set(close.onClick, DoClose);
        }

        subUIPanels.Add(listPanel);
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // While the window is open, the global return action closes it. OnPreClose removes the
        // same delegate.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Registered on open and removed in OnClose, so replies that arrive while the window is
        // closed are not handled here.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 5, OnGetRankListView, false);

        // First draws whatever ArenaMgr already holds; a later (6, 5) reply redraws it.
        RefreshCurrentRank();
        listPanel.gameObject.SetActive(true);
    }

    protected override void OnClose()
    {

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 5, OnGetRankListView);
        base.OnClose();
        listPanel.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 刷新当前排行
    /// </summary>
    void RefreshCurrentRank()
    {
        // Setting the toggle marks the tab as selected even when the refresh comes from code, such
        // as on open or on a server reply.
        toggleCurrent.GetComponent<UIToggle>().value = true;
        RefreshRank(Singleton<ArenaMgr>.Instance.currentRank);
    }

    /// <summary>
    /// 刷新背周排行
    /// </summary>
    void RefreshBackRank()
    {
        toggleBack.GetComponent<UIToggle>().value = true;
        RefreshRank(Singleton<ArenaMgr>.Instance.backRank);
    }

    /// <summary>
    /// 刷新排行
    /// </summary>
    void RefreshRank(List<ArenaOpponentInfo> _rankList)
    {
        // Grows the pool to the list length. For example, with 5 pooled rows and 8 entries, rows 5
        // to 7 are created and the table is told to lay itself out again.
        for (int i = rankListView.Count, iMax = _rankList.Count; i < iMax; ++i)
        {
            rankListView.Add(AddGroup());
            listGrid.repositionNow = true;
        }
        for (int i = 0, iMax = _rankList.Count; i != iMax; ++i)
        {
            rankListView[i].SetGroupValue(_rankList[i]);
        }
        // Rows past the list get null, which hides them. With 8 pooled rows and a 3-entry list,
        // rows 3 to 7 are hidden.
        for (int i = _rankList.Count, iMax = rankListView.Count; i < iMax; ++i)
        {
            rankListView[i].SetGroupValue(null);
            listGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// 添加排行item
    /// </summary>
    ArenaRankGroup AddGroup()
    {
        ArenaRankGroup ret = new ArenaRankGroup();
        var trans = NGUITools.AddChild(listGrid.gameObject, rankGroup);
        ret.InitGroup(trans);
        return ret;
    }

    /// <summary>
    ///  收到排行榜数据
    /// </summary>
    /// <param name="_msg"></param>
    void OnGetRankListView(NetworkPacket _msg)
    {
        // The packet is not read; the data comes from ArenaMgr, and the view switches to the
        // current tab even if last week's tab was showing.
        RefreshCurrentRank();
    }

    public static void OpenRankWindow()
    {
        BaseWindowWrapper<ArenaRankWindow>.Open();
        Singleton<ArenaMgr>.Instance.Send_RequireRankList();
    }
}
/// <summary>
/// One leaderboard row bound to a cloned template. Its sid holds the shown player's cid, or 0 while
/// the row is hidden.
/// </summary>
public class ArenaRankGroup : UIGroup
{
    /// <summary>
    /// 排名
    /// </summary>
    UILabelEx ranking;
    UISprite sptRanking;

    /// <summary>
    /// 玩家段位
    /// </summary>
    UILabelEx playerGrade;
    UISprite sptPlayerGrade;

    /// <summary>
    /// 玩家积分
    /// </summary>
    UILabelEx playerScore;

    /// <summary>
    /// 玩家战力
    /// </summary>
    UILabelEx playerPower;

    UIPlayerGroup playerGroup = new UIPlayerGroup();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Adds a click trigger to the row root if it has none; SetGroupValue hooks the
        // opponent-details view onto it.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");

        playerGrade = _parent.GetChildControl<UILabelEx>("Spt_Phase/Lbl_PhaseLevel");
        sptPlayerGrade = _parent.GetChildControl<UISprite>("Spt_Phase");
        playerScore = _parent.GetChildControl<UILabelEx>("Lbl_Record/Lbl_Number");
        playerPower = _parent.GetChildControl<UILabelEx>("Lbl_BattleForce/Lbl_Number");
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
    }

    public void SetGroupValue(ArenaOpponentInfo _arenaInfo)
    {
        // A null entry clears sid and hides the row before returning, so nothing below reads from
        // null.
        sid = _arenaInfo != null ? _arenaInfo.cid : 0;
        parent.SetActive(_arenaInfo != null);
        if (_arenaInfo == null) return;
        // Ranks up to 3 show an icon from ArenaRankIcon indexed by rank, with empty text. For
        // example, rank 2 uses ArenaRankIcon[2], while rank 7 shows GetRankString(7) over the
        // "ArenaRankBg" sprite.
        ranking.text = (_arenaInfo.ranking <= 3) ? string.Empty : GeneralDefine.GetRankString((int)_arenaInfo.ranking);
        RefIcon.SetSprite(sptRanking, (_arenaInfo.ranking <= 3) ? ArenaMgr.ArenaRankIcon[(int)_arenaInfo.ranking] : "ArenaRankBg");
        // The grade comes from the score through GetArenaGrade and indexes both the label table
        // here and the icon table on the next line.
        playerGrade.text = ArenaMgr.ArenaGradeLabel[ArenaMgr.GetArenaGrade(_arenaInfo.score)];
        RefIcon.SetSprite(sptPlayerGrade, ArenaMgr.ArenaGradeIcon[ArenaMgr.GetArenaGrade(_arenaInfo.score)]);
        playerScore.text = _arenaInfo.score.ToString();
        playerPower.text = _arenaInfo.fightPower.ToString();
        playerGroup.SetGroupValue(_arenaInfo);

        // Uses Add rather than Set, so the opponent-details handler joins any delegates already on
        // this row's click trigger.
        EventDelegate.Add(this.groupButton.onClick, playerGroup.ViewOpponentData);
    }
}
