/*
 * Drives the tower activity sub-window, which shows the remaining time, the player's score and
 * rank, up to four rank rewards, a ranking list and the reward for the next tower level.
 * OnInitUIControlLogic binds the controls once. OnPreOpen registers the ranking-reply handler and
 * a per-frame time refresh, and OnPreClose removes both, so the two must stay paired. Each open
 * asks ActivityTowerMgr for the ranking list. RefreshPanel runs at once if progress info is
 * already cached; otherwise it is handed over as the tower-info callback. Everything shown is read
 * from ActivityTowerMgr.Instance at refresh time, not kept here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;

public class ActivityTower : ActivitySubWindow
{
    private WrapRankAndReward rankRewardView = new WrapRankAndReward();
    private UILabelEx time;
    private UIButton gotoTD;
    private UILabelEx score;
    private UILabelEx rank;
    /// <summary>
    /// Fixed four reward slots bound to Prefab_Reward0..Prefab_Reward3; RefreshPanel fills the
    /// first max slots and hides the rest.
    /// </summary>
    private ItemGroup[] rewardList = new ItemGroup[4];
    private GameObject noRewardTips;
    private RankRewardInfo rewardInfo;
    /// <summary>
    /// Number of rank-reward slots filled by the last RefreshPanel, between 0 and
    /// rewardList.Length.
    /// </summary>
    int max;
    private GameObject rewardPrefab;
    private UIPanel curRewardPanel;
    private UIGrid curRewardGrid;
    private UIButton btnRule;
    /// <summary>
    /// Pool of reward groups for the next-level grid; it grows when a level has more rewards than
    /// before and never shrinks, and surplus groups are only hidden.
    /// </summary>
    public List<BagItemGroup> itemGroupList = new List<BagItemGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        gotoTD = uiPrefab.GetChildControl<UIButton>("Information/Btn_Go");
        EventDelegate.Add(gotoTD.onClick, GoTowerWindow);
        score = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Score");
        rank = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Rank");
        noRewardTips = uiPrefab.GetChildControl<Transform>("Information/Lbl_NoRewardTip").gameObject;
        rewardPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false, true);
        curRewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        curRewardGrid = uiPrefab.GetChildControl<UIGrid>("UISv_Reward/Panel/UIGrid"); 
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(
            btnRule.onClick,
            () => { BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Ruletype_endless); }
            );
        // rewardPanel is assigned here before rankRewardView.Init uses it, so the order of these
        // two lines matters.
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        rankRewardView.Init(rewardPanel, GameMessage.GetLang("TowerLayer"));
        // A group is created only when its slot is null, so running init again rebinds the
        // existing ItemGroup objects instead of replacing them.
        for (int i = 0; i < rewardList.Length; i++)
        {
            if (rewardList[i] == null)
            {
                rewardList[i] = new ItemGroup();
            }
            rewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Information/RewardList/Prefab_Reward" + i).gameObject);
        }
        subUIPanels.Add(rewardPanel);
        subUIPanels.Add(curRewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The handler is added on every open and removed in OnPreClose; without the removal a
        // closed window would keep refreshing on ranking replies.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 134, OnS0586_QueryLevelTowerRankingList, false);
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);

        ActivityTowerMgr.Instance.Send_QueryEndlessRankingList();
        // A null progressInfo means tower info was never loaded, and RefreshPanel cannot run
        // without it because RefreshCurReward reads progressInfo.data.
        if (ActivityTowerMgr.Instance.progressInfo == null)
        {
            ActivityTowerMgr.Instance.towerInfoCallBack = RefreshPanel;
            ActivityTowerMgr.Instance.Send_QueryTowerInfo();
        }
        else
        {
            RefreshPanel();
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 134, OnS0586_QueryLevelTowerRankingList);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }

    void GoTowerWindow()
    {
        DateTime beginTime;
        // beginTime actually holds the activity end time; endTime is scaled by 1000 as a long
        // before TimeUtil.FromUTC converts it.
        beginTime = TimeUtil.FromUTC(ActivityTowerMgr.Instance.towerInfo.endTime * 1000L);

        // A negative span means the end time has passed, e.g. ended two hours ago gives -2, so the
        // timeout message is shown and the tower window is not opened.
        if (beginTime.Subtract(PluginSingleton<VersionMgr>.Instance.Now).TotalHours < 0)
        {
            GameMessage.ShowMessage("ActivityTimeOut");
            return;
        }
        DefaultOpen.OpenActivityTowerWindow();
    }

    private void RefreshPanel()
    {
        var cardData = RefCard.GetCardData(ActivityTowerMgr.Instance.towerInfo.multipleCard);
        score.text = ActivityTowerMgr.Instance.myScore.ToString();
        // A rank of 0 is treated as unranked and shows the OutofTenRank text with
        // ActivityMaxReward; any other rank is shown through SprintLevel_InRank.
        rank.text = ActivityTowerMgr.Instance.myRank == 0 ? GameMessage.GetLang("OutofTenRank", PluginSingleton<GeneralDefine>.Instance.ActivityMaxReward) : GameMessage.GetLang("SprintLevel_InRank", ActivityTowerMgr.Instance.myRank);
        rewardInfo = ActivityMgr.GetRankReward(ActivityTowerMgr.Instance.myRank, ActivityTowerMgr.Instance.towerRewards);
        // Example: six rewards for this rank give min(6, 4) = 4 filled slots; no reward info gives
        // 0, which also shows the no-reward tip.
        max = rewardInfo != null ? Mathf.Min(rewardInfo.rewardList.Count, rewardList.Length) : 0;
        noRewardTips.SetActive(max == 0);
        for (int i = 0; i < max; i++)
        {
            rewardList[i].SetGroupValue(rewardInfo.rewardList[i]);
            rewardList[i].UseItemTips(UIWidget.Pivot.Top);
        }

        for (int i = max; i < rewardList.Length; i++)
        {
            rewardList[i].Show(false);
        }

        rankRewardView.RefreshListView(ActivityTowerMgr.Instance.towerRankList, ActivityTowerMgr.Instance.towerRewards);
        RefreshCurReward();
    }

    private void RefreshCurReward()
    {
        ClimbRewardInfo info;
        // The reward preview is for the level after the current one, e.g. currentLevel 12 previews
        // level 13. A config from ClimbRewardJpWindow takes precedence over the RefLevelTower
        // reward list.
        var newID = ActivityTowerMgr.Instance.progressInfo.data.currentLevel + 1;
        var newRef = RefLevelTower.GetRef(newID);
        if (BaseWindowWrapper<ClimbRewardJpWindow>.instance.CheckHasConfig(newID) != null)
        {
            info = new ClimbRewardInfo(newID, BaseWindowWrapper<ClimbRewardJpWindow>.instance.CheckHasConfig(newID));
        }
        else
        {
            info = new ClimbRewardInfo(newID, RefReward.GetRewardList(newRef.Reward));
        }

        var rsList = info.rsList;
        for (int i = 0; i < rsList.Count; i++)
        {
            if (i >= itemGroupList.Count)
            {
                BagItemGroup group = new BagItemGroup();
                GameObject grid = NGUITools.AddChild(curRewardGrid.gameObject, rewardPrefab);
                group.InitGroup(grid);
                itemGroupList.Add(group);
            }
            itemGroupList[i].parent.SetActive(true);
            itemGroupList[i].SetGroupValue(rsList[i]);
            // Zero-padded names keep name order equal to index order, e.g. 9 becomes "00000009",
            // which sorts before "00000010".
            itemGroupList[i].parent.name = i.ToString("D8");
            curRewardGrid.repositionNow = true;
        }
        // Pooled groups beyond this level's reward count are hidden rather than destroyed.
        for (int i = rsList.Count; i < itemGroupList.Count; i++)
        {
            itemGroupList[i].parent.SetActive(false);
        }
    }

    private void OnS0586_QueryLevelTowerRankingList(NetworkPacket _msg)
    {
        // The ranking reply may arrive before tower progress is loaded; refreshing then would fail
        // in RefreshCurReward, so it waits for the info callback instead.
        if (ActivityTowerMgr.Instance.progressInfo != null)
        {
            RefreshPanel();
        }
    }

    /// <summary>
    /// Runs every frame through WindowManager.onUpdate while the window is open.
    /// </summary>
    private void RefreshTime()
    {
        time.text = TimeUtil.GetActivityTime(ActivityTowerMgr.Instance.towerInfo.endTime);
    }
}
