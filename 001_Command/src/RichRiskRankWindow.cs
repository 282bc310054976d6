/*
 * Shows the rich-risk activity ranking: the player's own score and rank, up to four reward slots
 * for that rank, and a scrolling ranked list with per-rank rewards. Opening registers the
 * rank-list response handler and a per-update countdown refresh, then sends the rank-list request,
 * and closing removes both. When the response arrives, the handler reads the stored score, rank,
 * rank list and reward table from ActivityMgr rather than from the packet, and redraws every part
 * of the window.
 */
using core;
using CrystalNetClient;
using UnityEngine;

public class RichRiskRankWindow : BaseWindowWrapper<RichRiskRankWindow>
{
    UIButton btnClose;

    UILabelEx lblTime;
    WrapRankAndReward rankRewardView = new WrapRankAndReward();

    UILabelEx score;
    UILabelEx rank;
    GameObject noRewardTips;

    /// <summary>
    /// Four fixed reward slots, bound at init to the children named Prefab_Reward0 through
    /// Prefab_Reward3.
    /// </summary>
    ItemGroup[] rewardList = new ItemGroup[4];

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);

        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");

        rankRewardView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"), GameMessage.GetLang("$LimitDivination_Score"));
        // Starts the ranked list at zero rows, so nothing is drawn until the rank-list response
        // fills it.
        rankRewardView.wrapGrid.allItemCount = 0;

        score = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Score");
        rank = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Rank");
        noRewardTips = uiPrefab.GetChildControl<Transform>("Info/Lbl_NoRewardTip").gameObject;
        for (int i = 0; i < rewardList.Length; i++)
        {
            if (rewardList[i] == null)
            {
                rewardList[i] = new ItemGroup();
            }
            rewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Info/RewardList/Prefab_Reward" + i).gameObject);
        }

        subUIPanels.Add(rankRewardView.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_RankList,
            S174a_RichRiskActivityRank);

        // The countdown label is rewritten on every window-manager update while the window is
        // open, and OnPreClose removes this subscription.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
        // The request goes out after the handler above is registered, so the reply has a handler
        // to reach.
        PluginSingleton<ActivityMgr>.Instance.Send_C174a_RichRiskRankList();
    }


    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_RankList,
           S174a_RichRiskActivityRank);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshTime()
    {
        lblTime.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.richriskActInfo.endTime);
    }
    
    void S174a_RichRiskActivityRank(NetworkPacket _msg)
    {
        var info = PluginSingleton<ActivityMgr>.Instance.richriskActInfo;

        if (info != null)
        {
            score.text = PluginSingleton<ActivityMgr>.Instance.richriskScore.ToString();
            // A rank of 0 means the player is outside the ranking, and the label then shows the
            // out-of-range text built with the activity's rankLimit instead of a rank number.
            rank.text = PluginSingleton<ActivityMgr>.Instance.richriskRank == 0 ?
                GameMessage.GetLang("OutofTenRank", info.rankLimit) :
                GameMessage.GetLang("SprintLevel_InRank", PluginSingleton<ActivityMgr>.Instance.richriskRank);
        }

        var rewardInfo = ActivityMgr.GetRankReward(PluginSingleton<ActivityMgr>.Instance.richriskRank,
            PluginSingleton<ActivityMgr>.Instance.richriskRewards);
        // Rewards beyond the four slots are dropped. For example, 6 entries show 4, while 2
        // entries fill slots 0 and 1 and the loop below hides slots 2 and 3. No reward info gives
        // 0, which shows the no-reward tip and hides every slot.
        var count = rewardInfo != null ? Mathf.Min(rewardInfo.rewardList.Count, rewardList.Length) : 0;
        noRewardTips.SetActive(count == 0);
        for (int i = 0; i < count; i++)
        {
            rewardList[i].SetGroupValue(rewardInfo.rewardList[i]);
            rewardList[i].UseItemTips(UIWidget.Pivot.Top);
        }
        for (int i = count; i < rewardList.Length; i++)
        {
            rewardList[i].Show(false);
        }

        // The ranked list is drawn from the stored rank list with the same reward table used for
        // the player's own rewards.
        rankRewardView.RefreshListView(PluginSingleton<ActivityMgr>.Instance.richriskRankList,
            PluginSingleton<ActivityMgr>.Instance.richriskRewards);
    }
}
