/*
 * Shows the guild final's early knockout rounds as a paged bracket, two matches per page, with a
 * countdown to the current stage's deadline. RefreshMatchView reads the stage and matches from
 * GuildFinalMgr and fills the two match groups for pageIndex. The arrow buttons step pageIndex and
 * redraw. A successful match-info reply resets paging, then either redraws or hands over to the
 * main final window. The reply handler and the per-frame UpdateTime hook are added in OnPreOpen
 * and removed in OnPreClose.
 */
using UnityEngine;

using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

[CustomWindow("GuildWarFinalInitialWindow")]
public class GuildWarFinalInitialWindow : BaseWindowWrapper<GuildWarFinalInitialWindow>
{
	UIButton	btnClose;
	UIButton	btnRule;
	UILabelEx	matchTime;
	/// <summary>
	/// Left and right match slots of the current page; each is bound to its container once in
	/// OnInitUIControlLogic and refilled on every page change.
	/// </summary>
	ENGuildMatchGroup matchGroup14 = new ENGuildMatchGroup();
	ENGuildMatchGroup matchGroup23 = new ENGuildMatchGroup();

	/// <summary>
	/// Zero-based bracket page. It is not clamped here: it stays in range because RefreshMatchView
	/// hides whichever arrow would step past either end.
	/// </summary>
	int			pageIndex;

	UIButton	changeLeft;
	UIButton	changeRight;

	UIButton	fight;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(btnClose.onClick, OnReturn);

		btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		EventDelegate.Add(btnRule.onClick,()=>{BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.YYYJRX);});

		matchTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");

		changeLeft = uiPrefab.GetChildControl<UIButton>("Btn_L");
		EventDelegate.Add(changeLeft.onClick, ChangeLeft);
		changeRight = uiPrefab.GetChildControl<UIButton>("Btn_R");
		EventDelegate.Add(changeRight.onClick, ChangeRight);

		fight = uiPrefab.GetChildControl<UIButton>("Btn_ViewBattlefield");
		fight.isEnabled = false;

		matchGroup14.InitGroup(uiPrefab.GetChildControl<Transform>("GuildList14").gameObject);
		matchGroup23.InitGroup(uiPrefab.GetChildControl<Transform>("GuildList23").gameObject);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
		// Paired with the UnregisterHandler call in OnPreClose, which must use the same ids and
		// delegate to remove it again.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 80, S0a50_FinalMatchInfo, false);
		EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateTime);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		RefreshMatchView();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 80, S0a50_FinalMatchInfo);
		EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateTime);
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	/// <summary>
	/// Chooses the match pair for pageIndex from the current stage, then sets arrow visibility from
	/// maxPage. Eighth-final stages have eight matches, so pages 0 to 3; quarter-final stages have
	/// four, so pages 0 to 1. Example: in ON_QUARTER_FINAL with pageIndex 1, the page shows
	/// quarterFinal3 and quarterFinal4, shows the left arrow and hides the right one. Any other
	/// stage leaves both groups unchanged and maxPage at 0, so on page 0 both arrows are hidden.
	/// </summary>
	void RefreshMatchView()
	{
		int maxPage = 0;
		switch(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.matchState)
		{
		case GuildFinalState.EIGHT_FINAL_PREPARE:
		case GuildFinalState.ON_EIGHT_FINAL:
		case GuildFinalState.END_EIGHT_FINAL:
			switch(pageIndex)
			{
			case 0:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal1, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal2, this);
				break;
			case 1:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal3, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal4, this);
				break;
			case 2:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal5, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal6, this);
				break;
			case 3:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal7, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.eighthFinal8, this);
				break;
			}
			maxPage = 3;
			break;
		case GuildFinalState.QUARTER_FINAL_PREPARE:
		case GuildFinalState.ON_QUARTER_FINAL:
		case GuildFinalState.END_QUARTER_FINAL:
			switch(pageIndex)
			{
			case 0:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.quarterFinal1, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.quarterFinal2, this);
				break;
			case 1:
				matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.quarterFinal3, this);
				matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.quarterFinal4, this);
				break;
			}
			maxPage = 1;
			break;
		}
		
		changeLeft.gameObject.SetActive(pageIndex > 0);
		changeRight.gameObject.SetActive(pageIndex < maxPage);
	}
	
	/// <summary>
	/// Runs every frame and rewrites the time label for the current stage. Waiting and running
	/// stages append the seconds from serverNow to dueTime, e.g. the stage prefix plus
	/// SecondsToTime_Twe(90) when 90 seconds remain. Ended stages and Close show only text, and
	/// unlisted stages leave the label as it was.
	/// </summary>
	void UpdateTime()
	{
		var data = PluginSingleton<GuildFinalMgr>.Instance.matchInfo;
		switch (data.matchState)
		{
		case GuildFinalState.SEMIFINAL_PREPARE:
			matchTime.text = GameMessage.GetLang("WaitSemifinalsTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.ON_SEMIFINAL:
			matchTime.text = GameMessage.GetLang("SemifinalsTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.FINALS_PREPARE:
			matchTime.text = GameMessage.GetLang("WaitFinalsTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);	
			break;
		case GuildFinalState.ON_FINALS:
			matchTime.text = GameMessage.GetLang("FinalsTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);	
			break;
		case GuildFinalState.Close:
			matchTime.text = GameMessage.GetLang("GuildFinalClose");
			break;
			
		case GuildFinalState.EIGHT_FINAL_PREPARE:
			matchTime.text = GameMessage.GetLang("WaitEighthTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.ON_EIGHT_FINAL:
			matchTime.text = GameMessage.GetLang("InEighthTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.END_EIGHT_FINAL:
			matchTime.text = GameMessage.GetLang("EndEighthTime");
			break;
			
		case GuildFinalState.QUARTER_FINAL_PREPARE:	
			matchTime.text = GameMessage.GetLang("WaitQuarterTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.ON_QUARTER_FINAL:
			matchTime.text = GameMessage.GetLang("InQuarterTime") + TimeUtil.SecondsToTime_Twe(data.dueTime.Subtract(PluginSingleton<VersionMgr>.Instance.serverNow).TotalSeconds);
			break;
		case GuildFinalState.END_QUARTER_FINAL:
			matchTime.text = GameMessage.GetLang("EndQuarterTime");
			break;
		}
	}
	
	/// <summary>
	/// Non-OK replies are ignored. On success the page resets to 0, so a page such as 3 from the
	/// eighth finals cannot carry over into the quarter finals, which only have pages 0 and 1. A
	/// finalMatchInfo.state of 0 closes this window and opens the one from
	/// DefaultOpen.OpenGuildWarFinalWindow instead of redrawing.
	/// </summary>
	void S0a50_FinalMatchInfo(NetworkPacket _msg)
	{
		S_GuildFinals_QueryMatchInfo.data data = _msg.GetPacketData<S_GuildFinals_QueryMatchInfo.data>();
		if (data.res == ProtoEnum.GeneralErrorResult.OK)
		{
			pageIndex = 0;
			if(data.finalMatchInfo.state == 0)
			{
				DoClose();
				DefaultOpen.OpenGuildWarFinalWindow();
			}
			else
				RefreshMatchView();
		}
	}
	
	/// <summary>
	/// Adds no bounds check; it relies on RefreshMatchView having hidden the arrow at each end of
	/// the page range.
	/// </summary>
	void ChangeLeft()
	{
		pageIndex--;
		RefreshMatchView();
	}
	
	void ChangeRight()
	{
		pageIndex++;
		RefreshMatchView();
	}
}
