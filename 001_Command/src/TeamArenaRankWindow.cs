/*
 * Shows the ladder rankings, with one tab for the current list and one for the previous list.
 * Before opening, the window registers a handler for message (11, 192) and sends a rank list
 * query. When the reply arrives, the handler calls both refresh methods, and each one acts only if
 * its own toggle is on, so only the visible tab is redrawn. The handler is removed in OnPreClose,
 * which pairs it with the registration.
 */
using UnityEngine;

public class TeamArenaRankWindow : BaseWindowWrapper<TeamArenaRankWindow>
{

    UIButton btnClose;
    UILabelEx myRank;
    UIToggle toggleCurrent;
    UIToggle toggleBack;

    LadderRankList rankListView = new LadderRankList();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        myRank = uiPrefab.GetChildControl<UILabelEx>("Lbl_MyRank");
        toggleCurrent = uiPrefab.GetChildControl<UIToggle>("Tge_Current");
        toggleBack = uiPrefab.GetChildControl<UIToggle>("Tge_Last");
        EventDelegate.Set(toggleCurrent.onChange, RefreshCurrentRank);
        EventDelegate.Set(toggleBack.onChange, RefreshBackRank);
        rankListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"));
        subUIPanels.Add(rankListView.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 192, S0bc0_LadderArenaRankList,false);
        PluginSingleton<LadderArenaMgr>.Instance.Send_QueryRankList();

    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Turning the toggle on fires its onChange, so the current tab draws the cached data
        // before the query reply arrives.
        toggleCurrent.value = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 192, S0bc0_LadderArenaRankList);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshCurrentRank()
    {
        if (toggleCurrent.value)
        {
            int currentRank = PluginSingleton<LadderArenaMgr>.Instance.curRank;
            // A rank of 0 or below shows the out-of-ranking text. A rank of 12 shows the localized
            // ranking label followed by "12".
            myRank.text = currentRank > 0 ? GameMessage.GetLang("$Win_ArenaPrepare_Ranking") + currentRank.ToString() : GameMessage.GetLang("Rank_OutRan");
            rankListView.RefreshListView(PluginSingleton<LadderArenaMgr>.Instance.rankList);

        }
    }

    void RefreshBackRank()
    {
        if (toggleBack.value)
        {
            int preRank = PluginSingleton<LadderArenaMgr>.Instance.preRank;
            // Uses the same labelling rule as the current tab, applied to the previous rank and
            // its list.
            myRank.text = preRank > 0 ? GameMessage.GetLang("$Win_ArenaPrepare_Ranking") + preRank.ToString() : GameMessage.GetLang("Rank_OutRan");
            rankListView.RefreshListView(PluginSingleton<LadderArenaMgr>.Instance.preRankList);
        }
    }

    void S0bc0_LadderArenaRankList(CrystalNetClient.NetworkPacket _msg)
    {
        // Both methods are called because the reply can update either list, and each one returns
        // early unless its tab is selected.
        RefreshCurrentRank();
        RefreshBackRank();
    }
}
