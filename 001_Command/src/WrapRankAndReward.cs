/*
 * Drives a UIWrapItem list that recycles its item objects, binding each visible object to a
 * RankAndRewardGroup for one reward band and its player. Init must run before RefreshListView,
 * which sets the item count and scrolls back to the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class WrapRankAndReward
{
	//panel
	public UIPanel listPanel;
	//控件
	public UIWrapItem wrapGrid;
	//描述
	public string title;

	//数据列表
	List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();
	List<RankRewardInfo> rankRewards = new List<RankRewardInfo>();
	List<RankAndRewardGroup> rankRewardView = new List<RankAndRewardGroup>();

	public WrapRankAndReward()
	{}

	public void Init(UIPanel _panel, string _title)
	{
		// A null panel logs an error and leaves wrapGrid unset.
		if(_panel == null)
		{
			Debug.LogError("列表panel不存在或查找层级错误");
			return;
		}
		listPanel = _panel;
		wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
		wrapGrid.updateItem = UpdateScrollView;
		title = _title;
	}

	public void RefreshListView(List<ArenaOpponentInfo> _rankDatas, List<RankRewardInfo> _rankRewards)
	{
		// The caller's lists are stored by reference, not copied.
		rankDatas = _rankDatas;
		rankRewards = _rankRewards;
		//数据补齐
		for(int i = 0; i < rankRewards.Count; i++)
		{
			if(i >= rankRewardView.Count)
			{
				RankAndRewardGroup view = new RankAndRewardGroup();
				rankRewardView.Add(view);
			}
		}
		//设置数量和恢复位置
		wrapGrid.allItemCount = rankRewards.Count;
		wrapGrid.ResetPosition();
	}

	void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
	{
		// Indexes past the reward count are ignored.
		if(_curIndex >= rankRewards.Count)
			return;
		RankAndRewardGroup view = rankRewardView[_curIndex];
		RankRewardInfo rankReward = rankRewards[_curIndex];

		// InitGroup runs on every update because the wrap list hands over recycled item objects.
		view.InitGroup(_item);
		view.SetGroupValue(ActivityMgr.GetRankPlayer(rankReward.rank, rankDatas), rankReward, title);
	}
}
