/*
 * Shows the power-competition ranking: a countdown to its end, the player's rank and score, the
 * rewards for that rank, and the full rank list. OnPreOpen subscribes to packet 16/115 and to the
 * per-frame update, then asks the server for data. The reply handler reads everything from
 * ActivityMgr.powerRankInfo. OnPreClose removes both subscriptions, so nothing is updated while
 * the window is closed.
 */
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

public class ActivityPowerRank : ActivitySubWindow
{
	private UILabelEx time;

	private UILabelEx rank;

	private UILabelEx score;

	private GameObject noRewardTips;

	/// <summary>
	/// There are four fixed reward slots, bound to the children Prefab_Reward0 to Prefab_Reward3 in
	/// the prefab.
	/// </summary>
	private ItemGroup[] rewardList = new ItemGroup[4];

	private WrapRankAndReward rankRewardView = new WrapRankAndReward();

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
			{
				rewardList[i] = new ItemGroup();
			}
			rewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Info/RewardList/Prefab_Reward" + i).gameObject);
		}
		rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
		rankRewardView.Init(rewardPanel, GameMessage.GetLang("$PowerRank_Power"));
		subUIPanels.Add(rewardPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 115, OnUpdataUI, false);
		EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
		// The request is sent after the handler is registered, so the reply can always be handled.
		PluginSingleton<ActivityMgr>.Instance.Send_OpenPowerCompetitionUI();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 115, OnUpdataUI);
		EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
	}

	private void RefreshTime()
	{
		time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.powerRankInfo.endTime);
	}

	private void OnUpdataUI(NetworkPacket _msg)
	{
		RankActivityInfo rankActivityInfo = PluginSingleton<ActivityMgr>.Instance.powerRankInfo;
		// Ranks below 50 show their number, for example 49 shows "49". Rank 50 and above show a
		// localized text instead.
		rank.text = ((rankActivityInfo.myRank < 50) ? rankActivityInfo.myRank.ToString() : GameMessage.GetLang("ActivityCompetitionLv"));
		score.text = rankActivityInfo.myScore.ToString();
		RankRewardInfo rankReward = ActivityMgr.GetRankReward(rankActivityInfo.myRank, rankActivityInfo.rewardList);
		// The visible count is capped at the four slots. When no reward matches the rank it is 0,
		// which shows the no-reward tip.
		int num = ((rankReward != null) ? Mathf.Min(rankReward.rewardList.Count, rewardList.Length) : 0);
		noRewardTips.SetActive(num == 0);
		for (int i = 0; i < num; i++)
		{
			rewardList[i].SetGroupValue(rankReward.rewardList[i], false);
			rewardList[i].UseItemTips(UIWidget.Pivot.Top);
		}
		// Slots beyond the reward count are hidden, so items left from an earlier packet do not
		// remain on screen.
		for (int j = num; j < rewardList.Length; j++)
		{
			rewardList[j].Show(false);
		}
		rankRewardView.RefreshListView(rankActivityInfo.rankList, rankActivityInfo.rewardList);
	}
}
