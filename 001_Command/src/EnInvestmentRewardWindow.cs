/*
 * Shows a scrolling list of investment rewards, one row per reward day, each with up to five
 * reward items. OnSetReward opens the window and reuses or clones pooled rows from a hidden
 * prefab. It names each row after its day and hides leftover rows. The table then reorders rows
 * numerically by those names and the scroll view resets.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnInvestmentRewardWindow : BaseWindowWrapper<EnInvestmentRewardWindow>
{
	/// <summary>
	/// A row has a title label and five item slots bound to RewardList/Reward1 through Reward5,
	/// stored at indices 0 to 4.
	/// </summary>
	private class EnInvestReward : UIGroup
	{
		public UILabel lblTitle;

		public BagItemGroup[] itemGroupList = new BagItemGroup[5];

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			this.parent = _parent;
			this.lblTitle = this.parent.GetChildControl<UILabel>("Lbl_Text");
			for (int i = 1; i < 6; i++)
			{
				this.itemGroupList[i - 1] = new BagItemGroup();
				this.itemGroupList[i - 1].InitGroup(this.parent.GetChildControl<Transform>("RewardList/Reward" + i).gameObject);
				this.itemGroupList[i - 1].parent = this.parent.GetChildControl<Transform>("RewardList/Reward" + i).gameObject;
			}
		}

		/// <summary>
		/// Expects at most five rewards. Slots up to the list's count are shown and filled, and the
		/// rest are hidden.
		/// </summary>
		public void SetGroupValue(List<RewardStruct> rewardList)
		{
			for (int i = 0; i < rewardList.Count; i++)
			{
				this.itemGroupList[i].parent.gameObject.SetActive(true);
				this.itemGroupList[i].SetGroupValue(rewardList[i], false);
                this.itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
			}
			for (int j = rewardList.Count; j < this.itemGroupList.Length; j++)
			{
				this.itemGroupList[j].parent.gameObject.SetActive(false);
			}
		}
	}

	private UIPanel panel;

	private UITable table;

	private UIScrollViewEx scrollView;

	private GameObject rewardPrefab;

	private RefInvestmentreward investmentReward;

	private List<EnInvestmentRewardWindow.EnInvestReward> rwdGroupList = new List<EnInvestmentRewardWindow.EnInvestReward>();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		this.panel = this.uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel");
		this.table = this.uiPrefab.GetChildControl<UITable>("UISv_List/Panel/UIGrid");
		this.scrollView = this.uiPrefab.GetChildControl<UIScrollViewEx>("UISv_List/Panel");
		this.rewardPrefab = this.uiPrefab.GetChildControl<Transform>("UISv_List/Panel/Prefab_Reward").gameObject;
		this.rewardPrefab.SetActive(false);
		this.subUIPanels.Add(this.panel);
		// The table orders rows by the day number in each row's name, so day 2 sorts before day 10.
		this.table.sorting = UITable.Sorting.Custom;
		this.table.onCustomSort = (a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name));
	}

	/// <summary>
	/// Rows are created only when the list is longer than the pool. A shorter list hides the
	/// surplus rows instead of destroying them. Each row is named after its day before Reposition
	/// runs, because the custom sort parses the names as integers.
	/// </summary>
	public void OnSetReward(List<RefInvestmentreward> InvestmentRewardList)
	{
		this.DoOpen();
		for (int i = 0; i < InvestmentRewardList.Count; i++)
		{
			bool flag = i >= this.rwdGroupList.Count;
			if (flag)
			{
				EnInvestmentRewardWindow.EnInvestReward enInvestReward = new EnInvestmentRewardWindow.EnInvestReward();
				enInvestReward.InitGroup(NGUITools.AddChild(this.table.gameObject, this.rewardPrefab));
				this.rwdGroupList.Add(enInvestReward);
			}
			this.rwdGroupList[i].parent.SetActive(true);
			this.rwdGroupList[i].parent.name = InvestmentRewardList[i].day.ToString();
			List<RewardStruct> rewardList = RefReward.GetRewardList(InvestmentRewardList[i].rewardID, null);
			this.rwdGroupList[i].SetGroupValue(rewardList);
			this.rwdGroupList[i].lblTitle.text = GameMessage.GetLang("enInvestDay" + InvestmentRewardList[i].day);
		}
		for (int j = InvestmentRewardList.Count; j < this.rwdGroupList.Count; j++)
		{
			this.rwdGroupList[j].parent.SetActive(false);
		}
		this.table.Reposition();
		// Resets the scroll view after repositioning so the reordered list starts from its start.
		this.scrollView.ResetPosition();
	}
}
