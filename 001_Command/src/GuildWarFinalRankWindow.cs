/*
 * Shows the guild final battlefield's score ranking and the player's own place in it. Opening
 * sends a battlefield query for GuildWarFinalWindow's match type. RefreshWnd draws from that
 * window's battlefieldInfo, both on open and on each successful reply.
 */
using UnityEngine;

using c2g;
using core;
using System.Collections.Generic;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

[CustomWindow("GuildWarFinalRankWindow")]
public class GuildWarFinalRankWindow : BaseWindowWrapper<GuildWarFinalRankWindow>
{
	UIButton btnClose;
	UILabelEx myRank;
	/// <summary>
	/// Scrolling rank list; its panel is added to subUIPanels right after Init.
	/// </summary>
	PlayerRankList<GuildFinalPlayerGroup> scoreRank = new PlayerRankList<GuildFinalPlayerGroup>();
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Add(btnClose.onClick, OnReturn);
		
		myRank = uiPrefab.GetChildControl<UILabelEx>("Lbl_Rank");
		
		scoreRank.Init(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_RankList/Panel/UIGrid"));
		subUIPanels.Add(scoreRank.listPanel);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo, false);
		PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(BaseWindowWrapper<GuildWarFinalWindow>.instance.matchTeamInfo.matchType);
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
		
		RefreshWnd();
	}
	
	/// <summary>
	/// myRank is cleared first, so with no isSelf entry it stays empty rather than showing a stale
	/// rank. With the own entry at ranking 7, the label reads the ranking text followed by 7.
	/// </summary>
	void RefreshWnd()
	{
		List<ArenaOpponentInfo> infoList = BaseWindowWrapper<GuildWarFinalWindow>.instance.battlefieldInfo.GetAllRank();
		scoreRank.RefreshListView(infoList);
		
		myRank.text = string.Empty;
		for(int i = 0; i < infoList.Count; i++)
		{
			if(infoList[i].isSelf)
			{
				myRank.text = GameMessage.GetLang("$Win_ArenaPrepare_Ranking") + infoList[i].ranking;
				break;
			}
		}
	}
	
	/// <summary>
	/// Non-OK replies are ignored, and the list keeps its earlier data.
	/// </summary>
	void S0a51_BattlefieldInfo(NetworkPacket _msg)
	{
		S_GuildFinals_BattlefieldInfo.data data = _msg.GetPacketData<S_GuildFinals_BattlefieldInfo.data>();
		if (data.res == ProtoEnum.GeneralErrorResult.OK)
		{
			RefreshWnd();
		}
	}
}
