/*
 * Displays the rule text for a trial type and closes from either its own button or the global
 * return action.
 */
using UnityEngine;

public class TrailRuleWindow : BaseWindowWrapper<TrailRuleWindow> {
	UIButton closeButton;
	UILabel content1Label;
	UILabel content2Label;
	
	public void OpenWindow(TrialLevelType _trialType) {
		Open();
		
		// Each label is shown only for its trial type, so any other type shows neither.
		NGUITools.SetActive(content1Label.gameObject, _trialType == TrialLevelType.TrialIdol_3);
		NGUITools.SetActive(content2Label.gameObject, _trialType == TrialLevelType.TrialExp_1);
	}
	
	protected override void OnInitUIControlLogic () {
		closeButton = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		content1Label = uiPrefab.GetChildControl<UILabel>("UISv_RankList/Panel/Lbl_Rule1");
		content2Label = uiPrefab.GetChildControl<UILabel>("UISv_RankList/Panel/Lbl_Rule2");
		EventDelegate.Set(closeButton.onClick, DoClose);
	}
	
	protected override void OnPreOpen ()
	{
		base.OnPreOpen ();
		// The return action is added on open and removed on close, so it only closes this window
		// while the window is open.
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
	}
	
	protected override void OnPreClose ()
	{
		base.OnPreClose ();
		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
	}
}
