/*
 * Drives the honor arena screen: on open it registers server-reply handlers and a once-per-second
 * timer, requests any card team not yet loaded, asks for the player info and the fight-review
 * list, and then draws the header and the opponent list from HonorArenaMgr. Replies come back
 * through the handlers to RefreshWindow, RefreshList, RefreshRestTime or the record flag, and
 * OnPreClose unregisters the same handlers and timer. Opponent rows are HonorPrepareRankProxy
 * objects kept in rankProxyList and reused across refreshes, and rows past the current challenge
 * list are hidden, not destroyed. lastChanllengeState is shared by RefreshList and
 * RefreshRestTime, so the row challenge buttons are only pushed a new state when the cooldown
 * crosses zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CrystalNetClient;
using c2g;

public class HonorArenaWindow : BaseWindowWrapper<HonorArenaWindow>
{
	#region mamber_Field

	private UILabel lblRank; //我的排名
	private UILabel lblRestNum; //剩余次数
	private UILabel lblCurRankReward; //当前可领取声望数量
	private UILabel lblTotalReward; //当前可领取声望数量
	private UILabel lblTimeCD;//挑战倒计时
	private UILabel lblOnlyTimeCD;//挑战倒计时
	private UIButton btnReward; //声望奖励信息按钮
	private UIButton btnShop; //商店
	private UIButton btnRecord; //记录
	private UIButton btnRank; //排行
	private UIButton btnRule; //规则
	private UIButton btnReset;//重置
	private UISprite sptRecord; //战报提示红点
	private UIButtonEx btnGetReward; //领取声望按钮
	private GameObject prefab;
	private UIPanel panel;
	private UITable table;
	private UIScrollView scorllView;

	/// <summary>
	/// Shows the local player in the header; RefreshWindow fills it even when no arena info has
	/// arrived.
	/// </summary>
	private UIPlayerGroup playerGroup = new UIPlayerGroup();
	/// <summary>
	/// Last cooldown-expired state pushed to the rows. It starts true, and RefreshRestTime compares
	/// against it each second so rows are only touched on a change.
	/// </summary>
	private bool lastChanllengeState = true;

	/// <summary>
	/// Only grows, to the longest challenge list seen so far; entry i always shows challengeList[i]
	/// after RefreshList.
	/// </summary>
	List<HonorPrepareRankProxy> rankProxyList = new List<HonorPrepareRankProxy>(); //用来控制列表的显示层级

	#endregion

	#region Base_Mothed

	protected override void OnInitUIControlLogic()
	{
		// Every control is found by its child path under the window prefab, so renaming a child in
		// the prefab means changing the matching path here.
		playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_PlayerInfo/Prefab_PlayerGroup").gameObject);
		lblRank = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_Ranking");
		lblRestNum = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_FightTime");
		lblCurRankReward = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_RewardTime");
		lblTotalReward = uiPrefab.GetChildControl<UILabel>("Container_PlayerInfo/Lbl_RewardNow");
		btnReward = uiPrefab.GetChildControl<UIButton>("Btn_Viewreward");
		btnRecord = uiPrefab.GetChildControl<UIButton>("Btn_Record");
		btnRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
		btnShop = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
		btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		btnGetReward = uiPrefab.GetChildControl<UIButtonEx>("Container_PlayerInfo/Btn_Get");
		sptRecord = uiPrefab.GetChildControl<UISprite>("Btn_Record/Spt_Flag");
		prefab = uiPrefab.GetChildControl<Transform>("UISv_Player/Prefab_Player").gameObject;
		panel = uiPrefab.GetChildControl<UIPanel>("UISv_Player/Panel");
		// panel and scorllView are read from the same child, which carries both the UIPanel and
		// the UIScrollView.
		scorllView = uiPrefab.GetChildControl<UIScrollView>("UISv_Player/Panel");
		table = uiPrefab.GetChildControl<UITable>("UISv_Player/Panel/UIGrid");
		lblTimeCD = uiPrefab.GetChildControl<UILabel>("Lbl_TimeCD");
		lblOnlyTimeCD = uiPrefab.GetChildControl<UILabel>("Lbl_OnlyTimeCD");
		btnReset = uiPrefab.GetChildControl<UIButton>("Btn_Reset");

		// Alphabetic sorting orders rows by GameObject name. HonorPrepareRankProxy.SetData names
		// each row 100000 + ranking, so rank 7 ("100007") sorts before rank 12 ("100012").
		table.sorting = UITable.Sorting.Alphabetic;

		// The red dot starts hidden; only RefreshRecordFlag, run after the review-list reply, can
		// turn it on.
		sptRecord.gameObject.SetActive(false);
		EventDelegate.Set(btnReward.onClick, OnRewardClick);
		EventDelegate.Set(btnRecord.onClick, OnRecordClick);
		EventDelegate.Set(btnShop.onClick, OnShopClick);
		EventDelegate.Set(btnRank.onClick, OnRankClick);
		EventDelegate.Set(btnRule.onClick, OnRuleClick);
		EventDelegate.Set(btnGetReward.onClick, OnGetRewardClick);
		EventDelegate.Set(btnReset.onClick, OnResetClick);
		subUIPanels.Add(panel);

	}

	public void InitOpenEvent()
	{
		// One-shot hook: the next time the table finishes repositioning, the scroll view snaps
		// back to its start and the callback removes itself, so later repositions from RefreshList
		// keep the user's scroll position.
		table.onReposition = () =>
		{
			scorllView.ResetPosition();
			table.onReposition = null;
		};
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.HonorArena);
		// Each RegisterHandler here has a matching UnregisterHandler in OnPreClose; a new handler
		// needs both, or it keeps firing after the window closes.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(c2g.STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_GetGloryArenaPlayerInfo, GetGloryArenaPlayerInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(c2g.STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_QueryGloryArenaFightReviewList, QueryGloryArenaFightReviewList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(c2g.STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_GetGloryArenaRankRewards, GetGloryArenaRankRewards);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(c2g.STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_BuyGloryArenaFightTimes, BuyGloryArenaFightTimes);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(c2g.STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_ResetGloryArenaFightCD, ResetGloryArenaFightCD);

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(STOC_Code.SC_Cardteam, (int)c2g.CardTeamCmd.S_GetCardTeam, OnGetCardTeam);


		// RefreshRestTime runs every second while the window is open and drives both the cooldown
		// and the fight-recovery countdowns.
		OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, RefreshRestTime);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_GetGloryArenaPlayerInfo, GetGloryArenaPlayerInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_QueryGloryArenaFightReviewList, QueryGloryArenaFightReviewList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_GetGloryArenaRankRewards, GetGloryArenaRankRewards);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_BuyGloryArenaFightTimes, BuyGloryArenaFightTimes);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_GloryArena, (int)c2g.GloryArenaCmd.S_ResetGloryArenaFightCD, ResetGloryArenaFightCD);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(STOC_Code.SC_Cardteam, (int)c2g.CardTeamCmd.S_GetCardTeam, OnGetCardTeam);

		OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, RefreshRestTime);
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		// A null first entry in recordBattle is read as "team not loaded yet". Each missing team
		// is requested on its own, and the reply reaches OnGetCardTeam.
		if (PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.recordBattle[0] == null)
		{
			//向服务器请求出战卡组
			PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.HonorDefendTeam);
		}
		if (PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam.recordBattle[0] == null)
		{
			PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.HonorAttackTeam);
		}

		// The requests are only sent here; RefreshWindow and RefreshList then draw whatever
		// HonorArenaMgr already holds, and GetGloryArenaPlayerInfo redraws both when the reply
		// arrives.
		Singleton<HonorArenaMgr>.Instance.SendGetGloryArenaPlayerInfo();
		Singleton<HonorArenaMgr>.Instance.SendQueryGloryArenaFightReviewList();
		RefreshWindow();
		RefreshList();
	}

	void RefreshWindow()
	{
		playerGroup.SetGroupValue(PluginSingleton<PlayerInforMgr>.Instance.playerInfo);
		if (Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo == null)
		{
			ClearWindow();
			return;
		}
		// The player's rank is inserted into the localized "HonorAreanCurRank" format string.
		lblRank.text = string.Format(RefLanguage.GetLang("HonorAreanCurRank"), Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.rank);
		RefreshRestTime();
		lblCurRankReward.text = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.curRankRewards.ToString();
		lblTotalReward.text = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.totalRankRewards.ToString();
		// The claim button is enabled only while there is a non-zero total to collect.
		btnGetReward.isEnabled = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.totalRankRewards != 0;
	}

	/// <summary>
	/// 无排名等情况下的表现
	/// </summary>
	void ClearWindow()
	{
		// Only the rank, fight-count and reward labels are blanked; the cooldown labels and the
		// reset button are left as they were.
		lblRank.text = string.Empty;
		lblRestNum.text = string.Empty;
		lblCurRankReward.text = string.Empty;
		lblTotalReward.text = string.Empty;
		btnGetReward.isEnabled = false;
	}

	/// <summary>
	/// 刷新列表
	/// </summary>
	void RefreshList()
	{
		// Without arena info the list is left as is, so rows keep whatever they showed before.
		if (Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo == null)
			return;

		for (int i = 0; i < Singleton<HonorArenaMgr>.Instance.challengeList.Count; i++)
		{
			HonorPrepareRankProxy proxy = null;
			// A proxy is created only when the list is longer than any list seen before; the new
			// row is a clone of prefab under the table.
			if (rankProxyList.Count <= i)
			{
				proxy = new HonorPrepareRankProxy(NGUITools.AddChild(table.gameObject, prefab));
				rankProxyList.Add(proxy);
			}
			else
			{
				proxy = rankProxyList[i];
			}
			// Seconds left on the fight cooldown; zero or less means challenges are open. For
			// example, fightCDTime 30 s in the future gives 30, so the row's button is disabled.
			int timeSpan = (int)Singleton<HonorArenaMgr>.Instance.fightCDTime.Subtract(DateTime.Now).TotalSeconds;
			proxy.SetData(Singleton<HonorArenaMgr>.Instance.challengeList[i], timeSpan <= 0);

			// Recorded so that the next RefreshRestTime tick does not push the same state to every
			// row again.
			lastChanllengeState = timeSpan <= 0;
		}
		// Hides surplus rows. If 10 rows exist and the list now has 8, rows 8 and 9 are hidden.
		for (int i = Singleton<HonorArenaMgr>.Instance.challengeList.Count; i < rankProxyList.Count; i++)
		{
			rankProxyList[i].Show(false);
		}

		// Asks the table to reposition, which sorts rows by name and fires onReposition if
		// InitOpenEvent set it.
		table.repositionNow = true;
	}

	#endregion

	#region Button_Mothed

	void OnGetRewardClick()
	{
		// Only sends the claim; the label and button are updated in GetGloryArenaRankRewards when
		// the reply comes.
		Singleton<HonorArenaMgr>.Instance.SendGetGloryArenaRankRewards();
	}

	void OnRewardClick()
	{
		BaseWindowWrapper<HonorRewardWindow>.instance.DoOpen();
	}

	void OnRecordClick()
	{
		BaseWindowWrapper<HonorArenaRecordWindow>.instance.DoOpen();
		// Opening the record window clears the red dot locally, without waiting for the server.
		sptRecord.gameObject.SetActive(false);
	}

	void OnShopClick()
	{
		BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.HonorArena);

	}

	void OnRankClick()
	{
		BaseWindowWrapper<HonorArenaRankWindow>.instance.DoOpen();
	}

	void OnRuleClick()
	{
		BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Honour);
	}

	void OnResetClick()
	{
		// The number of resets already done selects the price row, so the cost can differ from one
		// reset to the next.
		int curResetTime = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.resetCDtimes;
		int resetCost = RefCrystalPrice.GetRefCrystalPrice(curResetTime).RefreshGloryArenaFightCD;
		string tips = GameMessage.GetLang("$arenaresetcd", resetCost) + '\n' + GameMessage.GetLang("$alreadyresetcount", curResetTime);
		// The confirm callback sends the reset and the cancel callback does nothing; the reply is
		// handled in ResetGloryArenaFightCD.
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(tips, () =>
		{
			// The request goes out only when CheckItemCount reports enough Yuanbao for resetCost.
			if (ItemMgr.CheckItemCount(PrizeType.T_Yuanbao, resetCost))
			{
				Singleton<HonorArenaMgr>.Instance.SendResetGloryArenaFightCD();
			}
		}, () => { });

	}

	#endregion

	#region Broad_Casting

	/// <summary>
	/// 刷新战报红点提示
	/// </summary>
	void RefreshRecordFlag()
	{
		// The flag is read from HonorArenaMgr, not from the reply packet.
		sptRecord.gameObject.SetActive(Singleton<HonorArenaMgr>.Instance.needShowRecordFlag);
	}

	/// <summary>
	/// 查看战报回调
	/// </summary>
	/// <param name="_msg"></param>
	private void QueryGloryArenaFightReviewList(NetworkPacket _msg)
	{
		c2g.S_QueryGloryArenaFightReviewList.data _data =
			_msg.GetPacketData<c2g.S_QueryGloryArenaFightReviewList.data>();
		RefreshRecordFlag();
	}

	/// <summary>
	/// 领取声望回调
	/// </summary>
	/// <param name="_msg"></param>
	private void GetGloryArenaRankRewards(NetworkPacket _msg)
	{
		// Both values come from HonorArenaMgr, not from the packet, and follow the same rule as
		// RefreshWindow: the button is enabled only for a non-zero total.
		lblTotalReward.text = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.totalRankRewards.ToString();
		btnGetReward.isEnabled = Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.totalRankRewards != 0;
	}

	/// <summary>
	/// //购买竞技场挑战次数回调
	/// </summary>
	/// <param name="_msg"></param>
	private void BuyGloryArenaFightTimes(NetworkPacket _msg)
	{
		// The fight count is shown in lblRestNum, which RefreshRestTime redraws.
		RefreshRestTime();
	}

	/// <summary>
	/// 重置挑战CD回调
	/// </summary>
	/// <param name="_msg"></param>
	private void ResetGloryArenaFightCD(NetworkPacket _msg)
	{
		// A reset moves fightCDTime, so the countdown area is redrawn right away instead of
		// waiting for the next tick.
		RefreshRestTime();
	}

	/// <summary>
	/// 刷新玩家声望信息回调
	/// </summary>
	/// <param name="_msg"></param>
	private void GetGloryArenaPlayerInfo(NetworkPacket _msg)
	{
		// A new player-info reply can change the rank, the rewards and the challenge list, so both
		// the header and the list are redrawn.
		RefreshWindow();
		RefreshList();
	}

	/// <summary>
	/// 获取玩家的挑战队伍，战力可能刷新了
	/// </summary>
	/// <param name="_msg"></param>
	private void OnGetCardTeam(NetworkPacket _msg)
	{
		// Own rows show the local defence team's power, which may only now be loaded, so every row
		// recomputes its power.
		for (int i = 0; i < rankProxyList.Count; i++)
		{
			if (rankProxyList[i] != null)
			{
				rankProxyList[i].RefreshBattlePower();
			}
		}
	}

	/// <summary>
	/// The params signature fits the OnTimeMsg callback; the window also calls this directly with
	/// no arguments.
	/// </summary>
	void RefreshRestTime(params object[] _objs)
	{
		if (Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo == null)
			return;

		// For example, fightCDTime 90 s ahead gives timeSpan 90, so canchallenge is false.
		int timeSpan = (int)Singleton<HonorArenaMgr>.Instance.fightCDTime.Subtract(DateTime.Now).TotalSeconds;
		bool canchallenge = timeSpan <= 0;
		if (canchallenge != lastChanllengeState)
		{
			lastChanllengeState = canchallenge;
			for (int i = 0; i < rankProxyList.Count; i++)
			{
				rankProxyList[i].SetChallengeState(canchallenge);
			}
		}

		if (timeSpan > 0)
		{

			// When switchtime is below GloryArenaIntenseTime, only lblOnlyTimeCD shows and the
			// reset button is hidden; otherwise lblTimeCD and the reset button show. The "true &&"
			// terms do not change the result.
			bool isSwitchTime = Singleton<HonorArenaMgr>.Instance.arenaInfo.switchtime - PluginSingleton<GeneralDefine>.Instance.GloryArenaIntenseTime < 0;

			lblRestNum.gameObject.SetActive(false);
			lblTimeCD.gameObject.SetActive(true && !isSwitchTime);
			lblOnlyTimeCD.gameObject.SetActive(true && isSwitchTime);
			btnReset.gameObject.SetActive(true && !isSwitchTime);
			// Both labels get the same text; only the one made active above is seen.
			lblTimeCD.text = TimeUtil.SecondsToTime_Twe(timeSpan) + RefLanguage.GetLang("$Win_ArenaPrepare_TimeTitle");
			lblOnlyTimeCD.text = TimeUtil.SecondsToTime_Twe(timeSpan) + RefLanguage.GetLang("$Win_ArenaPrepare_TimeTitle");
		}
		else
		{
			lblTimeCD.gameObject.SetActive(false);
			lblOnlyTimeCD.gameObject.SetActive(false);
			btnReset.gameObject.SetActive(false);
			lblRestNum.gameObject.SetActive(true);
			// The remaining count is red at 0 and white otherwise, "[-]" ends the color tag, and
			// the maximum follows. For example, 3 fights left of 5 gives title + white color +
			// "3[-]/5".
			lblRestNum.text = RefLanguage.GetLang("$Win_ArenaPrepare_Title") + (Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.fightTimes == 0 ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor) + Singleton<HonorArenaMgr>.Instance.arenaPlayerInfo.fightTimes + "[-]/" + PluginSingleton<GeneralDefine>.Instance.GloryArena_MaxFightTimes;
			//恢复时间
			int span = (int)Singleton<HonorArenaMgr>.Instance.fightRecoverTime.Subtract(DateTime.Now).TotalSeconds;
			// The recovery countdown is added in brackets only while fightRecoverTime is still in
			// the future.
			if (span > 0)
			{
				lblRestNum.text += string.Format("({0})", TimeUtil.SecondsToTime_Twe(span));
			}
		}
	}
	#endregion
}
