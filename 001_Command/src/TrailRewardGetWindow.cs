/*
 * Shows a one-off currency reward for trial score ranks, using gold for idol trials and exp for
 * exp trials. OpenWindow adds up the reward table entries for the given score ids, and ClearUI
 * hides both icons and the number on setup and before each close.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailRewardGetWindow : BaseWindowWrapper<TrailRewardGetWindow> {
	UISprite goldSprite;
	UISprite expSprite;
	UILabel rwdNumLabel;

	public void OpenWindow(TrialLevelType _trialLvType, List<int> _scoreIdList) {
		Open();
		// Other trial types open the window with the cleared, empty layout.
		if (_trialLvType != TrialLevelType.TrialExp_1 && _trialLvType != TrialLevelType.TrialIdol_3) return;		
		int totalGold = 0;
		int totalExp = 0;
		for (int i = 0; i < _scoreIdList.Count; i++) {
			RefTrialScoreRankPrize rewardRef = RefTrialScoreRankPrize.GetScoreRewardId(_scoreIdList[i]);
			// One unknown score id stops the method before any icon or number is set, so the
			// window stays blank.
			if (rewardRef == null) {
				return;
			}
			totalGold += rewardRef.Gold;
			totalExp += rewardRef.Exp;
		}
		
		if (_trialLvType == TrialLevelType.TrialIdol_3) {
			NGUITools.SetActive(goldSprite.gameObject, true);
			rwdNumLabel.text = string.Format("{0}", totalGold);
		} else {
			NGUITools.SetActive(expSprite.gameObject, true);
			rwdNumLabel.text = string.Format("{0}", totalExp);
		}
	}
	
	protected override void OnInitUIControlLogic () {
		GameObject rewardObject = uiPrefab.GetChildControl<Transform>("Prefab_Currency").gameObject;
		NGUITools.SetActive(rewardObject, true);
		
		goldSprite = uiPrefab.GetChildControl<UISprite>("Prefab_Currency/Spt_Gold");	
		expSprite = uiPrefab.GetChildControl<UISprite>("Prefab_Currency/Spt_Exp");
		rwdNumLabel = uiPrefab.GetChildControl<UILabel>("Prefab_Currency/Lbl_Num");
		
		// Starting blank means only the icon chosen in OpenWindow becomes visible.
		ClearUI();
	}

	protected override void OnPreClose () {
		base.OnPreClose ();
		ClearUI();
	}
	
	private void ClearUI() {
		NGUITools.SetActive(goldSprite.gameObject, false);	
		NGUITools.SetActive(expSprite.gameObject, false);	
		rwdNumLabel.text = string.Empty;
	}
}
