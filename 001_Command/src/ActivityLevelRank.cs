/*
 * Shows the level competition ranking. OnPreOpen registers the CompetitionInfo battle handler and
 * the per-frame countdown, then asks ActivityMgr to open the competition UI. OnUpdataUI fills the
 * player's rank, score, rank reward and the rank list from ActivityMgr.levelRankInfo rather than
 * from the packet. OnPreClose removes both registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CrystalNetClient;
using core;

public class ActivityLevelRank : ActivitySubWindow
{
    #region ui变量
    UILabelEx time;
    UILabelEx rank;
    UILabelEx score;
    GameObject noRewardTips;
    /// <summary>
    /// Four slots, bound to Prefab_Reward0 to Prefab_Reward3, for the reward of the player's
    /// current rank.
    /// </summary>
    ItemGroup[] rewardList = new ItemGroup[4];
    WrapRankAndReward rankRewardView = new WrapRankAndReward();
    #endregion

    #region 初始化
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        rank = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Rank");
        score = uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Score");
        noRewardTips = uiPrefab.GetChildControl<Transform>("Info/Lbl_NoRewardTip").gameObject;

        for (int i = 0; i < rewardList.Length; i++)
        {
            if (rewardList[i] == null)
                rewardList[i] = new ItemGroup();
            rewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Info/RewardList/Prefab_Reward" + i).gameObject);
        }
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        rankRewardView.Init(rewardPanel, GameMessage.GetLang("$LevelRank_Level"));

        subUIPanels.Add(rewardPanel);
    }
    #endregion

    #region 重载
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_BATTLE, (int)ProtocolHandle.BATTLE_COMMAND.SI_CompetitionInfo, OnUpdataUI, false);
        // RefreshTime runs on every WindowManager update while the window is open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
        PluginSingleton<ActivityMgr>.Instance.Send_OpenLvCompetitionUI();
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_BATTLE, (int)ProtocolHandle.BATTLE_COMMAND.SI_CompetitionInfo, OnUpdataUI);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }
    #endregion

    #region func
    void RefreshTime()
    {
        time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.levelRankInfo.endTime);
    }
    #endregion
    #region 协议响应
    void OnUpdataUI(NetworkPacket _msg)
    {        
        RankActivityInfo info = PluginSingleton<ActivityMgr>.Instance.levelRankInfo;
#region 关卡排行
        // Ranks of 50 or more show the ActivityCompetitionLv text in place of a number; for
        // example, rank 12 shows "12" and rank 50 shows the text.
        rank.text = info.myRank >=50 ? GameMessage.GetLang("ActivityCompetitionLv") : info.myRank.ToString();
        score.text = info.myScore.ToString();

        // A null bracket counts as zero items and shows the no-reward tip. For example, a 3-item
        // bracket fills slots 0–2 and hides slot 3.
        RankRewardInfo reward = ActivityMgr.GetRankReward(info.myRank, info.rewardList);
        int rewardCount = reward != null ? Mathf.Min(reward.rewardList.Count, rewardList.Length) : 0;
        noRewardTips.SetActive(rewardCount == 0);
        for (int i = 0; i < rewardCount; i++)
        {
            rewardList[i].SetGroupValue(reward.rewardList[i], false);
            rewardList[i].UseItemTips(UIWidget.Pivot.Top);
        }
        for (int i = rewardCount; i < rewardList.Length; i++)
            rewardList[i].Show(false);

        rankRewardView.RefreshListView(info.rankList, info.rewardList);
        #endregion
    }
    #endregion
}
