/*
 * Binds one row of a rank reward table to a RankRewardInfo: a single rank or a rank range, and up
 * to four reward item icons. InitGroup must run first so that the four item groups exist.
 */
using UnityEngine;

public class ActivityRewardGroup : UIGroup
{
	UILabelEx rank;
	UISprite rankBg;
	UILabelEx otherRank1;
	UILabelEx otherRank2;
	
	ItemGroup[] itemList = new ItemGroup[4];

	public ActivityRewardGroup()
	{}

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		rank = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
		rankBg = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
		otherRank1 = _parent.GetChildControl<UILabelEx>("Lbl_Other");
		otherRank2 = _parent.GetChildControl<UILabelEx>("Lbl_Other2");

		for(int i = 0; i < itemList.Length; i++)
		{
			itemList[i] = new ItemGroup();
			// The item slots are the children "Container_Item0" to "Container_Item3" under UIGrid.
			itemList[i].InitGroup(_parent.GetChildControl<Transform>("UIGrid/Container_Item" + i).gameObject);
		}
	}

	public void SetGroupValue(RankRewardInfo _data)
	{
		sid = _data != null ? _data.rank : 0;
		parent.SetActive(_data != null);
		if(_data == null)
		{
			ClearGroup();
			return;
		}
		
		//排名
		rank.text = _data.rank <= 3? string.Empty: GeneralDefine.GetRankString(_data.rank);
		// Joins the first and last rank of the band; this label is shown only for a real range.
		otherRank1.text = GeneralDefine.GetRankString(_data.rank) + "ArenaRank~" + GeneralDefine.GetRankString(_data.rankOver);
		RefIcon.SetSprite(rankBg, _data.rank <= 3 && _data.rank > 0 ? ArenaMgr.ArenaRankIcon[_data.rank] : "ArenaRankBg");
		// Equal positive bounds show the single rank label, for example rank 1 to 1. Different
		// positive bounds, such as 4 to 10, show the range label. Any negative bound shows
		// Lbl_Other2 instead.
		rank.gameObject.SetActive(_data.rank > 0 && _data.rankOver > 0 && _data.rank == _data.rankOver);
		otherRank1.gameObject.SetActive(_data.rank > 0 && _data.rankOver > 0 && _data.rank != _data.rankOver);
		otherRank2.gameObject.SetActive(_data.rank < 0 || _data.rankOver < 0);

		//奖励列表
		int count = Mathf.Min(itemList.Length, _data.rewardList.Count);
		for(int i = 0; i < count; i++)
		{
			itemList[i].Show(true);
			itemList[i].SetGroupValue(_data.rewardList[i], false);
			itemList[i].UseItemTips(UIWidget.Pivot.Right);
		}

		//多余的图标关闭掉
		for(int i = count; i < itemList.Length; i++)
		{
			itemList[i].Show(false);
		}
	}
}
