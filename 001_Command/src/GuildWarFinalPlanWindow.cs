/*
 * Shows the guild final's semifinals, final and third-place match together, with a countdown for
 * the current stage. RefreshMatchView fills four match groups from GuildFinalMgr's match info, on
 * open and on each successful match-info reply. UpdateTime rewrites the time label every frame.
 * The reply handler and the frame hook are added in OnPreOpen and removed in OnPreClose.
 */
using UnityEngine;

using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

[CustomWindow("GuildWarFinalPlanWindow")]
public class GuildWarFinalPlanWindow : BaseWindowWrapper<GuildWarFinalPlanWindow>
{
	UIButton	btnClose;
	UIButton	btnRule;
	UILabelEx	matchTime;
	/// <summary>
	/// Each group is bound to its own container once: semifinal14 to GuildList14, semifinal23 to
	/// GuildList23, finalMatch to GuildListFinal, and thirdMatch to GuildListThird.
	/// </summary>
	GuildMatchGroup matchGroup14 = new GuildMatchGroup();
	GuildMatchGroup matchGroup23 = new GuildMatchGroup();
	GuildMatchGroup matchGroupfinal = new GuildMatchGroup();
	GuildMatchGroup matchGroupthird = new GuildMatchGroup();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(btnClose.onClick, OnReturn);
		
		btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		EventDelegate.Add(btnRule.onClick,()=>{BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.YYYJRX);});
		
		matchTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		matchGroup14.InitGroup(uiPrefab.GetChildControl<Transform>("GuildList14").gameObject);
		matchGroup23.InitGroup(uiPrefab.GetChildControl<Transform>("GuildList23").gameObject);
		matchGroupfinal.InitGroup(uiPrefab.GetChildControl<Transform>("GuildListFinal").gameObject);
		matchGroupthird.InitGroup(uiPrefab.GetChildControl<Transform>("GuildListThird").gameObject);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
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
	/// Fills all four matches at once, whatever the current stage; there is no paging.
	/// </summary>
	void RefreshMatchView()
	{
		matchGroup14.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.semifinal14, this);
		matchGroup23.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.semifinal23, this);
		matchGroupfinal.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.finalMatch, this);
		matchGroupthird.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.thirdMatch, this);
	}
	
	/// <summary>
	/// Handles only the semifinal, final and Close stages; any other stage leaves the label
	/// unchanged. In FINALS_PREPARE with dueTime 3600 seconds after serverNow, the label is the
	/// WaitFinalsTime text plus SecondsToTime_Twe(3600).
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
		}
	}
	
	/// <summary>
	/// Non-OK replies are ignored, and the groups keep their earlier data.
	/// </summary>
	void S0a50_FinalMatchInfo(NetworkPacket _msg)
	{
		S_GuildFinals_QueryMatchInfo.data data = _msg.GetPacketData<S_GuildFinals_QueryMatchInfo.data>();
		if (data.res == ProtoEnum.GeneralErrorResult.OK)
		{
			RefreshMatchView();
		}
	}
}
