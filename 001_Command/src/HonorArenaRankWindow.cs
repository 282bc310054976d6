/*
 * A window lists the current and last honor arena rankings behind two toggles. Above the list it
 * shows either a voting tip with a countdown or the player already invested in, plus today's
 * praise count. Opening registers handlers for protocol group 23 messages 2, 4 and 5 and a
 * per-minute timer, draws from cached HonorArenaMgr state and requests a fresh ranking list. Each
 * response redraws the list for whichever tab is checked and then refreshes the relevant header
 * parts. RefreshList publishes the chosen tab through the static isCurInfo, which rank rows read
 * before opening a team view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using c2g;

public class HonorArenaRankWindow : BaseWindowWrapper<HonorArenaRankWindow>
{
    /// <summary>
    /// Written only by RefreshList and read by HonorArenaRankProxy.ClickHandle; unlike the per-row
    /// flag, it does not depend on NowBegin.
    /// </summary>
    public static bool isCurInfo = false;
     
    #region variable

    UIToggle tgeCurrent;
    UIToggle tgeLast;
    UIButton btnClose;
    UILabel lblTodayPariseTime;
    UIPlayerGroup playerGroup = new UIPlayerGroup();
    UILabel lblRank;
    UILabel lblBattleScore;
    UILabel lblReward;
    UILabel lblPariseTip;
    UIWidget widgetInvestPlayer;

    List<HonorArenaRankProxy> proxyList = new List<HonorArenaRankProxy>();
    /// <summary>
    /// Owns the scrolling list and its row proxies.
    /// </summary>
    HonorRankList rankListView = new HonorRankList();

    #endregion

    #region init

    protected override void OnInitUIControlLogic()
    {
        tgeCurrent = uiPrefab.GetChildControl<UIToggle>("Tge_Current");
        tgeLast = uiPrefab.GetChildControl<UIToggle>("Tge_Last");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        lblTodayPariseTime = uiPrefab.GetChildControl<UILabel>("Lbl_PraiseTodayTime");
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Vote/Prefab_PlayerGroup").gameObject);
        lblBattleScore = uiPrefab.GetChildControl<UILabel>("Vote/Lbl_BattleForce");
        lblRank = uiPrefab.GetChildControl<UILabel>("Vote/Lbl_Ranking");
        lblReward = uiPrefab.GetChildControl<UILabel>("Vote/Lbl_Valve");
        lblPariseTip = uiPrefab.GetChildControl<UILabel>("Lbl_Ifno");
        widgetInvestPlayer = uiPrefab.GetChildControl<UIWidget>("Vote");

        proxyList.Clear();

        EventDelegate.Set(btnClose.onClick, DoClose);
        // Each toggle loads its own list, and only the current tab passes true, which enables row
        // buttons and player clicks.
        EventDelegate.Set(tgeCurrent.onChange, delegate () { RefreshList(Singleton<HonorArenaMgr>.Instance.curRankList, true); });
        EventDelegate.Set(tgeLast.onChange, delegate () { RefreshList(Singleton<HonorArenaMgr>.Instance.lastRankList, false); });

        rankListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"));
        subUIPanels.Add(rankListView.listPanel);
    }

    #endregion

    #region overrides

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Rank list, like and invest responses (23/2, 23/4, 23/5) each redraw the list and the
        // parts of the header they affect.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            23, 2, GetGloryArenaRankList, false);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            23, 4, GloryArenaLike, false);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            23, 5, GloryArenaInvest, false);

        // Updates the voting countdown once a minute; OnPreClose removes it.
        OnTimeMsg.RegisterMsg(OnTimeMsgType.Minute, RefreshRestTime);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        OnTimeMsg.UnregisterMsg(OnTimeMsgType.Minute, RefreshRestTime);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Draws cached state right away; the request below later triggers GetGloryArenaRankList
        // with fresh data.
        Refresh();

        // Starts on the current tab, so isCurInfo and the list begin with the current ranking.
        tgeCurrent.value = true;

        Singleton<HonorArenaMgr>.Instance.SendGetGloryArenaRankList();
    }

    #endregion

    #region method

    void Refresh()
    {
        // A cid of 0 means no player has been invested in: the tip is shown, and otherwise the
        // invested-player panel is shown instead.
        lblPariseTip.gameObject.SetActive(Singleton<HonorArenaMgr>.Instance.investPlayerInfo.cid == 0);
        widgetInvestPlayer.gameObject.SetActive(Singleton<HonorArenaMgr>.Instance.investPlayerInfo.cid != 0);

        RefreshPraiseTime();
        RefreshRestTime();

        // Returns early so the player group is never filled from an empty invested entry.
        if (Singleton<HonorArenaMgr>.Instance.investPlayerInfo.cid == 0)
            return;

        playerGroup.SetGroupValue(Singleton<HonorArenaMgr>.Instance.investPlayerInfo);
        // Clears the portrait click so the invested player's group does nothing when tapped.
        playerGroup.groupButton.onClick.Clear();

        lblRank.text = RefLanguage.GetLang("$Win_Activity_FristLevel_Rank2") + Singleton<HonorArenaMgr>.Instance.investPlayerInfo.ranking;
        lblBattleScore.text = RefLanguage.GetLang("$Win_CardTips_Power") + Singleton<HonorArenaMgr>.Instance.investPlayerInfo.fightPower;
        lblReward.text = RefLanguage.GetLang("HonorAreanRankReward") + Singleton<HonorArenaMgr>.Instance.investReward;
    }

    void RefreshPraiseTime()
    {
        // Before the round begins the praise count is blank.
        if (!Singleton<HonorArenaMgr>.Instance.NowBegin())
        {
            lblTodayPariseTime.text = string.Empty;
            return;
        }

        // A count of zero is prefixed with RedColor, so 0 shows as RedColor + "0" while 3 shows
        // plainly as "3".
        lblTodayPariseTime.text = string.Format(RefLanguage.GetLang("HonorArenaTodayPariseTime"),
            (Singleton<HonorArenaMgr>.Instance.todayPariseTime == 0 ?
            PluginSingleton<GeneralDefine>.Instance.RedColor : string.Empty) + Singleton<HonorArenaMgr>.Instance.todayPariseTime);
    }

    void RefreshRestTime(params object[] _objs)
    {
        // Only works while the tip is visible, that is, before any vote; once a vote is cast the
        // minute ticks do nothing.
        if (!lblPariseTip.gameObject.activeSelf)
            return;

        if (!Singleton<HonorArenaMgr>.Instance.NowBegin())
        {
            lblPariseTip.text = RefLanguage.GetLang("HonorVoteWait");
            return;
        }

        // Truncated seconds left; for example, 3725.9 seconds becomes 3725 before formatting by
        // SecondsToTime_Twe.
        int s = (int)Singleton<HonorArenaMgr>.Instance.investTime.Subtract(DateTime.Now).TotalSeconds;

        if (s <= 0)
        {
            lblPariseTip.text = RefLanguage.GetLang("HonorVoteEnd");
        }
        else
        {
            lblPariseTip.text = RefLanguage.GetLang("HonorVoteLimit") + TimeUtil.SecondsToTime_Twe(s);
        }
    }

    void RefreshList(List<ArenaOpponentInfo> list, bool isCur)
    {
        // The static flag keeps the raw tab choice, but the rows also need NowBegin; before the
        // start, current-tab rows allow player clicks while their buttons stay disabled.
        isCurInfo = isCur;
        isCur = isCur && Singleton<HonorArenaMgr>.Instance.NowBegin();

        rankListView.RefreshListView(list, isCur);
    }

    #endregion

    #region network

    void GetGloryArenaRankList(CrystalNetClient.NetworkPacket _msg)
    {
        // Checks tgeLast so a response does not switch away from the last-ranking tab the user
        // chose.
        if (tgeLast.value)
            RefreshList(Singleton<HonorArenaMgr>.Instance.lastRankList, false);
        else
            RefreshList(Singleton<HonorArenaMgr>.Instance.curRankList, true);
        // Header refresh after the list, so the invested-player panel reflects the new data.
        Refresh();
    }

    void GloryArenaLike(CrystalNetClient.NetworkPacket _msg)
    {
        if (tgeLast.value)
            RefreshList(Singleton<HonorArenaMgr>.Instance.lastRankList, false);
        else
            RefreshList(Singleton<HonorArenaMgr>.Instance.curRankList, true);
        // A like changes only the list and the praise count, so the header is not rebuilt.
        RefreshPraiseTime();
    }

    void GloryArenaInvest(CrystalNetClient.NetworkPacket _msg)
    {
        if (tgeLast.value)
            RefreshList(Singleton<HonorArenaMgr>.Instance.lastRankList, false);
        else
            RefreshList(Singleton<HonorArenaMgr>.Instance.curRankList, true);

        // Refresh re-reads investPlayerInfo, so the tip and the invested-player panel swap once
        // its cid becomes non-zero.
        Refresh();
    }

    #endregion
}
