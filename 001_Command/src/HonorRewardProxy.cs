/*
 * Shows one tier of the honor ranking prizes: its rank range in one of three labels and up to four
 * reward items taken from the tier's mail prize. The constructor binds the labels and four
 * ItemGroups from Reward1 to Reward4. SetData hides all items before filling them, so it can be
 * called again on the same row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HonorRewardProxy
{
	private const int MaxLength = 4;
	private GameObject go;
	private UILabel lblRankOne;
	private UILabel lblRankTwo;
	private UILabel lblRankThree;

	private List<ItemGroup> itemList = new List<ItemGroup>();

	public HonorRewardProxy(GameObject _go)
	{
		go = _go;
		lblRankOne = go.GetChildControl<UILabel>("Lbl_Ranking");
		lblRankTwo = go.GetChildControl<UILabel>("Lbl_Other");
		lblRankThree = go.GetChildControl<UILabel>("Lbl_Other2");
		itemList.Clear();

		for (int i = 1; i <= MaxLength; i++)
		{
			GameObject itemGo = go.GetChildControl<Transform>("RewardList/Reward" + i).gameObject;
			ItemGroup _item = new ItemGroup();
			_item.InitGroup(itemGo);
			itemList.Add(_item);
		}
	}

	public void SetData(RefHonourArenaRankingPrize refArenaScoreGrade)
	{
		// The name carries the tier's first rank for alphabetic sorting, for example Ranking 5
		// gives "10000005".
		go.name = (10000000 + refArenaScoreGrade.Ranking).ToString();
		//基本数据
		//单一名次的情况
		if (refArenaScoreGrade.Ranking == refArenaScoreGrade.MaxRanking)
		{
			lblRankOne.gameObject.SetActive(true);
			lblRankTwo.gameObject.SetActive(false);
			lblRankThree.gameObject.SetActive(false);
			lblRankOne.text = GeneralDefine.GetRankString(refArenaScoreGrade.Ranking);
		}
		//最后一名的情况
		else if (refArenaScoreGrade.MaxRanking == 9999999 || refArenaScoreGrade.MaxRanking <= 0)
		{
			lblRankOne.gameObject.SetActive(false);
			lblRankTwo.gameObject.SetActive(false);
			lblRankThree.gameObject.SetActive(true);
		}
		//普通情况
		else
		{
			lblRankOne.gameObject.SetActive(false);
			lblRankTwo.gameObject.SetActive(true);
			lblRankThree.gameObject.SetActive(false);
			// For a 4 to 10 tier, the text is the rank string of 4, then "ArenaRank~", then the
			// rank string of 10.
			lblRankTwo.text = GeneralDefine.GetRankString(refArenaScoreGrade.Ranking) + "ArenaRank~" +
			                  GeneralDefine.GetRankString(refArenaScoreGrade.MaxRanking);
		}

		//奖励
		for (int i = 0; i < itemList.Count; i++)
		{
			ItemGroup _group = itemList[i];
			// All four slots are hidden first, so a tier with fewer rewards leaves no stale items
			// from an earlier tier.
			_group.parent.SetActive(false);
		}
		RefMail _mail = RefMail.GetRef(refArenaScoreGrade.MailID);
		if (_mail == null)
			return;
		List<RewardStruct> refList = RefReward.GetRewardList(_mail.PrizeID);

		// At most four rewards are shown; any extra rewards in the list are left out.
		int count = Math.Min(refList.Count, itemList.Count);
		for (int i = 0; i < count; i++)
		{
			itemList[i].SetGroupValue(refList[i]);
			itemList[i].UseItemTips(UIWidget.Pivot.TopLeft);
		}
	}

}
