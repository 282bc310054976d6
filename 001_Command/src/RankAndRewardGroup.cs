/*
 * Binds one row of a ranked reward list: the player holding that rank, the rank or its medal, and
 * up to four reward items. InitGroup can run again on recycled objects and keeps its existing
 * ItemGroup instances.
 */
using UnityEngine;

public class RankAndRewardGroup : UIGroup
{
	UILabelEx rank;
	UISprite rankBg;
	UILabelEx otherRank1;
	UILabelEx otherRank2;

	UIPlayerGroup playerGroup = new UIPlayerGroup();
	ItemGroup[] rewardList = new ItemGroup[4];

	public RankAndRewardGroup()
	{}

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		rank = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
		rankBg = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
		otherRank1 = _parent.GetChildControl<UILabelEx>("Lbl_Other");
		otherRank2 = _parent.GetChildControl<UILabelEx>("Lbl_Other2");
		playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
		//装备
		for(int i = 0; i < rewardList.Length; i++)
		{
			// Each ItemGroup is created only once, so repeated InitGroup calls from the wrap list
			// rebind the same objects.
			if(rewardList[i] == null)
				rewardList[i] = new ItemGroup();
			rewardList[i].InitGroup(_parent.GetChildControl<Transform>("RewardList/Prefab_Reward" + i).gameObject);
		}
	}

	public void SetGroupValue(ArenaOpponentInfo _playerInfo, RankRewardInfo _rankReward, string _title)
	{
		// The rank becomes sid. A null reward hides and clears the row.
		sid = _rankReward != null ? _rankReward.rank : 0;
		parent.SetActive(_rankReward != null);
		if(_rankReward == null)
		{
			ClearGroup();
			return;
		}

		// With no player the player group is left as it was; it is hidden below.
		if(_playerInfo != null)
		{
			playerGroup.SetGroupValue(_playerInfo);
			// The title is a format string whose {0} receives the player's score.
			playerGroup.SetScore(string.Format(_title, _playerInfo.score));
		}
		
		int count = Mathf.Min(_rankReward.rewardList.Count, rewardList.Length);
		for(int i = 0; i < count; i++)
		{
			rewardList[i].SetGroupValue(_rankReward.rewardList[i], false);
			rewardList[i].UseItemTips(UIWidget.Pivot.Top);
		}
		for(int i = count; i < rewardList.Length; i++)
		{
			rewardList[i].Show(false);
		}

		// A positive rank with a player shows the player group. A positive rank shows the rank
		// label. A negative rank shows Lbl_Other2 instead.
		playerGroup.parent.SetActive(sid > 0 && _playerInfo != null);
		rank.gameObject.SetActive(sid > 0);
		otherRank1.gameObject.SetActive(false);
		otherRank2.gameObject.SetActive(sid < 0);
		// Ranks 1 to 3 show only the medal sprite; other ranks show text on "ArenaRankBg".
		rank.text = sid <= 3 && sid > 0? string.Empty: GeneralDefine.GetRankString((int)sid);
		RefIcon.SetSprite(rankBg, sid <= 3 && sid > 0? ArenaMgr.ArenaRankIcon[sid]: "ArenaRankBg");
	}
}
