/*
 * Shows the score-threshold prizes for one trial level type and lets the player claim one prize or
 * all claimable prizes. OpenWindow stores the type in a static field that the nested row class
 * also reads. OnPreOpen registers two server message handlers and builds the rows from
 * ChallengeMgr's trial record. Each server response rebuilds the rows again. Row objects are
 * pooled and reused across refreshes, and the table orders them by the names each row sets for
 * itself.
 */
using System.Collections.Generic;
using c2g;
using UnityEngine;

public class TrialRewardWindow : BaseWindowWrapper<TrialRewardWindow>
{
	private UIButton closeButton;

	private UILabel todayTotalPointsLabel;

	private UITable rewardItemTable;

	private UIScrollViewEx scroll;

	private GameObject rewardItem_Template;

	private UILabel title1Label;

	private UILabel title2Label;

	private UIButtonEx btnGetAllReward;

	private List<RewardItemUI> rwdItemList = new List<RewardItemUI>();

	/// <summary>
	/// Static so that RewardItemUI instances can read it; it keeps its value between openings.
	/// </summary>
	private static TrialLevelType currentTrailLevelType;

	/// <summary>
	/// IDs of the prizes whose status was canFetch at the last refresh; they gate the claim-all
	/// button and are sent by OnGetAllReward.
	/// </summary>
	private List<int> prizeIdList = new List<int>();

	protected override void OnInitUIControlLogic()
	{
		closeButton = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Set(closeButton.onClick, DoClose);
		todayTotalPointsLabel = uiPrefab.GetChildControl<UILabel>("Lbl_PlayerDps");
		rewardItem_Template = uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Container_Reward").gameObject;
		rewardItemTable = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
		if (rewardItemTable != null)
		{
			rewardItemTable.sorting = UITable.Sorting.Alphabetic;
		}
		scroll = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_RankList/Panel");
		title1Label = uiPrefab.GetChildControl<UILabel>("Lbl_PlayerDps/Lbl_TitleExp");
		title2Label = uiPrefab.GetChildControl<UILabel>("Lbl_PlayerDps/Lbl_TitleGold");
		UIPanel item = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
		// Adds the scroll panel to the base class's subUIPanels list.
		subUIPanels.Add(item);
		btnGetAllReward = uiPrefab.GetChildControl<UIButtonEx>("Btn_Get");
		EventDelegate.Set(btnGetAllReward.onClick, OnGetAllReward);
		// Blanks the labels and hides both titles before the first refresh.
		ClearUI();
	}

	public void OpenWindow(TrialLevelType _tLT, RefLevel _refLv)
	{
		// Only types one and two with a non-null level open the window; otherwise nothing happens.
		if ((_tLT != TrialLevelType.one && _tLT != TrialLevelType.two) || null == _refLv)
		{
			return;
		}
		currentTrailLevelType = _tLT;
		Open();
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// These handlers are registered only while the window is open and are removed again in
		// OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 82, OnQueryTrialInfo, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 83, OnPickUpTrialScorePrize, false);
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
		RefreshWnd();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 82, OnQueryTrialInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 83, OnPickUpTrialScorePrize);
		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
		ClearUI();
	}

	private void RefreshWnd()
	{
		scroll.ResetPosition();
		// If there is no record for the current type, the method stops after resetting the scroll,
		// so the cleared UI stays as it is.
		if (!PluginSingleton<ChallengeMgr>.Instance.trialInfoRecordDict.TryGetValue(currentTrailLevelType, out var value))
		{
			return;
		}
		todayTotalPointsLabel.text = $"{value.totalScore}";
		// Prizes follow the dictionary's value order, and each one is paired by index with
		// value.prizeStatusList[num].
		List<RefTrialScoreRankPrize> list = new List<RefTrialScoreRankPrize>(RefTrialScoreRankPrize.trialScoreRankPrize.Values);
		prizeIdList.Clear();
		for (int num = 0; num < list.Count; num++)
		{
			// Rows are created only as needed, so the pool grows to the longest list seen and
			// never shrinks; surplus rows are hidden below.
			if (num >= rwdItemList.Count)
			{
				RewardItemUI rewardItemUI = new RewardItemUI();
				GameObject parent = NGUITools.AddChild(rewardItemTable.gameObject, rewardItem_Template);
				rewardItemUI.InitGroup(parent);
				rwdItemList.Add(rewardItemUI);
			}
			rwdItemList[num].Show(true);
			FetchStatus fetchStatus = (FetchStatus)value.prizeStatusList[num];
			if (fetchStatus == FetchStatus.canFetch)
			{
				prizeIdList.Add(list[num].ID);
			}
			rwdItemList[num].SetGroupValue(list[num], value.totalScore, fetchStatus);
		}
		for (int num2 = list.Count; num2 < rwdItemList.Count; num2++)
		{
			rwdItemList[num2].Show(false);
		}
		// Repositioning re-sorts the table alphabetically by the row names just assigned in
		// SetGroupValue.
		rewardItemTable.repositionNow = true;
		btnGetAllReward.isEnabled = prizeIdList.Count > 0;
		// Type one shows title1, and any other type shows title2; ClearUI hides both on close.
		if (currentTrailLevelType == TrialLevelType.one)
		{
			NGUITools.SetActive(title1Label.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(title2Label.gameObject, true);
		}
	}

	private void ClearUI()
	{
		todayTotalPointsLabel.text = string.Empty;
		foreach (RewardItemUI rwdItem in rwdItemList)
		{
			rwdItem.ClearUI();
		}
		NGUITools.SetActive(title1Label.gameObject, false);
		NGUITools.SetActive(title2Label.gameObject, false);
	}

	private void OnQueryTrialInfo(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshWnd();
	}

	private void OnPickUpTrialScorePrize(CrystalNetClient.NetworkPacket _msg)
	{
		// Refreshes first, then opens TrailRewardGetWindow with the trial type and score ID from
		// the packet, but only if the claim succeeded.
		RefreshWnd();
		S_PickUpTrialScorePrize.data packetData = _msg.GetPacketData<S_PickUpTrialScorePrize.data>();
		if (packetData.success)
		{
			BaseWindowWrapper<TrailRewardGetWindow>.instance.OpenWindow((TrialLevelType)packetData.trialTypeId, packetData.trialScoreId);
		}
	}

	private void OnGetAllReward()
	{
		if (prizeIdList.Count != 0)
		{
			// Disabled so the request can't be repeated; the next RefreshWnd works out its state
			// again from the statuses.
			btnGetAllReward.isEnabled = false;
			PluginSingleton<ChallengeMgr>.Instance.PickUpTrialScorePrize(currentTrailLevelType, prizeIdList);
		}
	}

	/// <summary>
	/// Wraps one clone of the reward template and shows a single prize row.
	/// </summary>
	private class RewardItemUI : UIGroup
	{
		private UILabel needPointNumLabel;

		private UISprite prizeGoldSprite;

		private UISprite prizeExpSprite;

		private UILabel getPrizeNumLabel;

		private UISprite hadGetRwdSprite;

		private UIButton getRwdButton;

		private UISprite noAchieveRwdSprite;

		private RefTrialScoreRankPrize refScore;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			needPointNumLabel = parent.GetChildControl<UILabel>("Lbl_Dps");
			prizeGoldSprite = parent.GetChildControl<UISprite>("Lbl_Gold/Spt_Gold");
			prizeExpSprite = parent.GetChildControl<UISprite>("Lbl_Gold/Spt_Exp");
			getPrizeNumLabel = parent.GetChildControl<UILabel>("Lbl_Gold");
			hadGetRwdSprite = parent.GetChildControl<UISprite>("Spt_GetDone");
			getRwdButton = parent.GetChildControl<UIButton>("Btn_More");
			EventDelegate.Set(getRwdButton.onClick, delegate
			{
				// Claims only this row's prize, sent as a one-element ID array.
				if (refScore != null)
				{
					PluginSingleton<ChallengeMgr>.Instance.PickUpTrialScorePrize(currentTrailLevelType, new int[1]
					{
						refScore.ID
					});
				}
			});
			noAchieveRwdSprite = parent.GetChildControl<UISprite>("Spt_NoGet");
		}

		public void Show(bool _show)
		{
			NGUITools.SetActive(parent, _show);
		}

		public void SetGroupValue(RefTrialScoreRankPrize _refScoreRankPrize, int _totalScore, FetchStatus _status)
		{
			ClearUI();
			// Returns early only for a null prize while a type is set; by then ClearUI has already
			// hidden everything.
			if (_refScoreRankPrize == null && currentTrailLevelType != TrialLevelType.None)
			{
				return;
			}
			refScore = _refScoreRankPrize;
			// Type two shows the gold amount and gold score; any other type shows the experience
			// amount and experience score.
			if (currentTrailLevelType == TrialLevelType.two)
			{
				NGUITools.SetActive(prizeGoldSprite.gameObject, true);
				getPrizeNumLabel.text = $"{_refScoreRankPrize.Gold}";
				needPointNumLabel.text = $"{_refScoreRankPrize.GoldScore}";
			}
			else
			{
				NGUITools.SetActive(prizeExpSprite.gameObject, true);
				getPrizeNumLabel.text = $"{_refScoreRankPrize.Exp}";
				needPointNumLabel.text = $"{_refScoreRankPrize.ExpScore}";
			}
			// For the three known statuses, exactly one of the claim button, done mark or
			// not-achieved mark is visible.
			NGUITools.SetActive(getRwdButton.gameObject, _status == FetchStatus.canFetch);
			NGUITools.SetActive(hadGetRwdSprite.gameObject, _status == FetchStatus.fetched);
			NGUITools.SetActive(noAchieveRwdSprite.gameObject, _status == FetchStatus.unachieve);
			// The name prefix sets the alphabetic order: claimable rows come first, then
			// unachieved, then fetched, with ID order inside each group. For example, ID 7 with
			// canFetch becomes "a0000000007".
			switch (_status)
			{
			case FetchStatus.canFetch:
				parent.name = "a" + _refScoreRankPrize.ID.ToString("D10");
				break;
			case FetchStatus.unachieve:
				parent.name = "b" + _refScoreRankPrize.ID.ToString("D10");
				break;
			case FetchStatus.fetched:
				parent.name = "c" + _refScoreRankPrize.ID.ToString("D10");
				break;
			}
		}

		/// <summary>
		/// Leaves refScore and the object name unchanged.
		/// </summary>
		public void ClearUI()
		{
			needPointNumLabel.text = string.Empty;
			getPrizeNumLabel.text = string.Empty;
			NGUITools.SetActive(prizeGoldSprite.gameObject, false);
			NGUITools.SetActive(prizeExpSprite.gameObject, false);
			NGUITools.SetActive(hadGetRwdSprite.gameObject, false);
			NGUITools.SetActive(getRwdButton.gameObject, false);
			NGUITools.SetActive(noAchieveRwdSprite.gameObject, false);
		}
	}
}
