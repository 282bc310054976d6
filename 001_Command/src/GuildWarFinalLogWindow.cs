/*
 * Lists the guild final fight records held by GuildFinalMgr and opens a record's detailed review.
 * A record-list reply redraws rows from the manager's list, reusing row objects cloned from a
 * hidden template. A detail reply opens the damage statistics window, or shows a failure message
 * when the result is not OK. Both handlers are registered in OnPreOpen and removed in OnPreClose.
 */
using UnityEngine;

using c2g;
using core;
using System;
using System.Collections.Generic;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

[CustomWindow("GuildWarFinalLogWindow")]
public class GuildWarFinalLogWindow : BaseWindowWrapper<GuildWarFinalLogWindow>
{
	UIButton	btnClose;

	UIPanel		recordPanel;
	UITable		recordTable;
	/// <summary>
	/// Inactive template; every visible row is a copy added under recordTable.
	/// </summary>
	GameObject	recordPrefab;
	GameObject	noneRecord;
	/// <summary>
	/// Row pool that only grows: entry i displays fightRecordList[i], and rows past the list's end
	/// are hidden, not destroyed.
	/// </summary>
	List<UIPlayerFightGroup> recordListView = new List<UIPlayerFightGroup>();
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Add(btnClose.onClick, OnReturn);
		
		recordPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RecordList/Panel");
		recordTable = uiPrefab.GetChildControl<UITable>("UISv_RecordList/Panel/UIGrid");
		recordListView.Clear();
		recordPrefab = uiPrefab.GetChildControl<Transform>("UISv_RecordList/Group_Record").gameObject;
		recordPrefab.SetActive(false);
		
		subUIPanels.Add(recordPanel);
	}
	
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 90, S0a5a_FightRecordList, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 91, S0a5b_FightRecordDetail, false);
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
	}
	
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 90, S0a5a_FightRecordList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 91, S0a5b_FightRecordDetail);
	}
	
	/// <summary>
	/// Creates rows only when the list outgrows the pool. For example, 5 records with 3 pooled rows
	/// adds 2 rows, while 2 records hides the third pooled row. EventDelegate.Set replaces the
	/// click handler, so a reused row keeps a single handler across refreshes. Reposition then lays
	/// out the table.
	/// </summary>
	void RefreshRecordList()
	{
		for (int i = 0; i < PluginSingleton<GuildFinalMgr>.Instance.fightRecordList.Count; ++i)
		{
			if (i >= recordListView.Count)
			{
				UIPlayerFightGroup group = new UIPlayerFightGroup();
				group.InitGroup(NGUITools.AddChild(recordTable.gameObject, recordPrefab));
				recordListView.Add(group);
			}
			
			UIPlayerFightGroup group2 = recordListView[i];
			group2.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.fightRecordList[i]);
			
			EventDelegate.Set(group2.viewReport.onClick, group2.ViewGuildFinalReport);
		}
		
		for (int i = PluginSingleton<GuildFinalMgr>.Instance.fightRecordList.Count; i < recordListView.Count; ++i)
		{
			recordListView[i].parent.SetActive(false);
		}
		
		recordTable.Reposition();
	}
	
	/// <summary>
	/// The packet itself is not read; the rows come from GuildFinalMgr.fightRecordList.
	/// </summary>
	void S0a5a_FightRecordList(NetworkPacket _msg)
	{
		RefreshRecordList();
	}
	
	void S0a5b_FightRecordDetail(NetworkPacket _msg)
	{
		var data = _msg.GetPacketData<S_GuildFinals_PointFightDetail.data>();
		if(data.result == ProtoEnum.GeneralErrorResult.OK)
		{
			BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenRecoredInfo(data.fightReview, false);
		}
		else
		{
			GameMessage.ShowMessage("ReadAreanRecordFail");
		}
	}
}
