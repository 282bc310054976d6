/*
 * Runs the limited-time divination activity panel: its one-draw and ten-draw buttons, their
 * crystal prices, a showcase card, the activity countdown and free-try timer, and the player's
 * score, rank and rank rewards. OnInitUIControlLogic binds the prefab controls once. OnPreOpen
 * subscribes to three network replies, an item broadcast and the per-frame update, and OnPreClose
 * undoes each of them. All displayed data is read from the ActivityMgr, LotteryMgr and
 * PlayerInforMgr singletons, so the handlers only redraw from that cached state.
 */
using System;
using UnityEngine;

public class ActivityDivination : ActivitySubWindow
{
	private UIButton drawOnce;
	private UIButton drawTen;
	private ViewCardGroup viewCard = new ViewCardGroup();
	private UILabelEx oncePrice;
	private UILabelEx tenPrice;
	private UIButton rewardRule;
	private UILabelEx time;
	private UILabelEx tips;
	private UILabelEx score;
	private UILabelEx rank;
	private GameObject noRewardTips;
	/// <summary>
	/// Four reward slots. Ranks with more rewards than this show only the first four.
	/// </summary>
	private ItemGroup[] rewardList = new ItemGroup[4];
	private WrapRankAndReward rankRewardView = new WrapRankAndReward();
	private UISprite freeTryTip;
	private UILabelEx leftTime_FreeTry;

	private UIButton btnRule;
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		this.drawOnce = this.uiPrefab.GetChildControl<UIButton>("Btn_DrawOnce");
		this.drawTen = this.uiPrefab.GetChildControl<UIButton>("Btn_DrawTen");
		EventDelegate.Add(this.drawOnce.onClick, new EventDelegate.Callback(Singleton<LotteryMgr>.Instance.ActivityDrawOnce));
		EventDelegate.Add(this.drawTen.onClick, new EventDelegate.Callback(Singleton<LotteryMgr>.Instance.ActivityTenTimes));
		this.oncePrice = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_TimeFree/Lbl_Cost");
		this.tenPrice = this.uiPrefab.GetChildControl<UILabelEx>("Btn_DrawTen/Lbl_Cost");
		this.viewCard.InitGroup(this.uiPrefab.GetChildControl<Transform>("Prefab_CardView").gameObject);
		this.time = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		this.tips = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
		this.score = this.uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Score");
		this.rank = this.uiPrefab.GetChildControl<UILabelEx>("Info/Lbl_Rank");
		this.noRewardTips = this.uiPrefab.GetChildControl<Transform>("Info/Lbl_NoRewardTip").gameObject;
		// Binds each slot to the prefab children Prefab_Reward0 through Prefab_Reward3. A slot is
		// created only if it is still null, so an existing ItemGroup is kept.
		for (int i = 0; i < this.rewardList.Length; i++)
		{
			bool flag = this.rewardList[i] == null;
			if (flag)
			{
				this.rewardList[i] = new ItemGroup();
			}
			this.rewardList[i].InitGroup(this.uiPrefab.GetChildControl<Transform>("Info/RewardList/Prefab_Reward" + i).gameObject);
		}
		this.rewardPanel = this.uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
		this.rankRewardView.Init(this.rewardPanel, GameMessage.GetLang("$LimitDivination_Score"));
		this.freeTryTip = this.uiPrefab.GetChildControl<UISprite>("Spt_FreeTip");
		this.leftTime_FreeTry = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_TimeFree");
		// Registers the rank list panel with this window's sub-panels.
		this.subUIPanels.Add(this.rewardPanel);
		this.btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		EventDelegate.Set(this.btnRule.onClick, OnRuleClick);
	}
	private void OnRuleClick()
	{
		BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RANK_DIVINATION_TITLE);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Handlers are registered before the rank query two lines below is sent, so the reply to
		// it can be caught.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 26, new ProtolHandler.NetMessageHandler(this.OnGetTimeDivinationInfo), false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 27, new ProtolHandler.NetMessageHandler(this.OnGetDivinationRankList), false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 34, new ProtolHandler.NetMessageHandler(this.OnGetDrawCardResult), false);
		WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, new BroadcastCallBack(this.OnUpdateItem));
		PluginSingleton<ActivityMgr>.Instance.Send_QueryTimeDivinationRank();
		// Both handlers are called with null to draw prices and the showcase from cached data at
		// once. Neither handler reads its argument.
		this.OnUpdateItem(null);
		this.OnGetTimeDivinationInfo(null);
		// Both timers are redrawn on every WindowManager update while the window is open.
		EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
		EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshLeftTimeOfFreeTry));
	}
	protected override void OnPreClose()
	{
		base.OnPreClose();
		// Each delegate is built from the same instance method used in OnPreOpen, so it pairs with
		// that registration.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 26, new ProtolHandler.NetMessageHandler(this.OnGetTimeDivinationInfo));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 27, new ProtolHandler.NetMessageHandler(this.OnGetDivinationRankList));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 34, new ProtolHandler.NetMessageHandler(this.OnGetDrawCardResult));
		WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, new BroadcastCallBack(this.OnUpdateItem));
		// Clears the showcase card so that a later open does not show the previous card.
		this.viewCard.SetCardGroupValue(null, null);
		EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshTime));
		EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(this.RefreshLeftTimeOfFreeTry));
	}

	protected override void Refresh()
	{
		// Builds the showcase card from showCardId. If the id is 0, or it has no RefUniformItem
		// entry, the view is not updated and keeps its current content.
		CardInfo cardInfo = new CardInfo();
		core.TDCActivityInfo.data timeDivineInfo = PluginSingleton<ActivityMgr>.Instance.timeDivineInfo;
		bool flag = timeDivineInfo.showCardId != 0;
		if (flag)
		{
			RefUniformItem refUniformItem = RefUniformItem.GetRef(timeDivineInfo.showCardId);
			bool flag2 = refUniformItem != null;
			if (flag2)
			{
				cardInfo.SetRefData(refUniformItem.ItemID, 1);
				this.viewCard.SetCardGroupValue(cardInfo, this);
			}
		}
		this.tips.text = GameMessage.GetLang("$Win_ActDivination_Tip", timeDivineInfo.scoreBasic);
	}

	private void OpenActivityRule()
	{
		core.TDCActivityInfo.data timeDivineInfo = PluginSingleton<ActivityMgr>.Instance.timeDivineInfo;
		BaseWindowWrapper<ActivityRuleWindow>.instance.OpenRuleWindow("$Win_RuleTitle_LimitDivine", GameMessage.GetLang("$Win_Rule_LimitDivine", new object[]
		{
			timeDivineInfo.scoreBasic,
			timeDivineInfo.rankLimit,
			timeDivineInfo.scoreLimit
		}));
	}

	/// <summary>
	/// Shows each cost in white when the player's crystal covers it and in red when it does not.
	/// For example, with 250 crystal and OneCost 280, the one-draw price turns red. This runs again
	/// on each UpdateUniformItem broadcast.
	/// </summary>
	private void OnUpdateItem(object[] _objs)
	{
		RefRandomCard activityRandom = Singleton<LotteryMgr>.Instance.activityRandom;
		this.oncePrice.text = activityRandom.OneCost.ToString();
		this.oncePrice.color = ((PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= activityRandom.OneCost) ? Color.white : Color.red);
		this.tenPrice.text = activityRandom.TenCost.ToString();
		this.tenPrice.color = ((PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= activityRandom.TenCost) ? Color.white : Color.red);
	}

	private void OnGetTimeDivinationInfo(CrystalNetClient.NetworkPacket _msg)
	{
		this.Refresh();
	}

	private void RefreshTime()
	{
		this.time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.timeDivineInfo.endTime);
	}
	private void RefreshLeftTimeOfFreeTry()
	{
		// Converts the time left until the next free try to whole seconds. The int cast truncates,
		// so 90.7 s becomes 90 and 0.5 s becomes 0. At 0 or below, the free-tip sprite shows and
		// the label switches to the free text. Otherwise the label shows a countdown.
		int num = (int)(PluginSingleton<ActivityMgr>.Instance.nextFreeTryTime - DateTime.Now).TotalSeconds;
		this.freeTryTip.gameObject.SetActive(num <= 0);
		this.leftTime_FreeTry.gameObject.SetActive(num > 0);
		if (num > 0)
		{
			string text = TimeUtil.SecondsToTime_Twe((double)num);
			this.leftTime_FreeTry.text= GameMessage.GetLang("$freetimeCD", new object[] { text });
		}
		else 
		{
			this.leftTime_FreeTry.text =  GameMessage.GetLang("$Win_Divination_Timeforfree");
		}
	}
	/// <summary>
	/// Redraws score, rank and rewards from ActivityMgr after a rank reply. For example, with
	/// rankLimit 50, rank 12 shows in green and looks up the rewards for rank 12. Rank 0 or 80
	/// shows the out-of-rank text. If the score still reaches scoreLimit, -1 is passed to
	/// GetRankReward instead of the rank.
	/// </summary>
	private void OnGetDivinationRankList(CrystalNetClient.NetworkPacket _msg)
	{
		core.TDCActivityInfo.data timeDivineInfo = PluginSingleton<ActivityMgr>.Instance.timeDivineInfo;
		this.score.text = GameMessage.GetLang("$LimitDivination_ScoreNow", PluginSingleton<ActivityMgr>.Instance.divineScore);
		int num = PluginSingleton<ActivityMgr>.Instance.divineRank;
		bool flag = num <= timeDivineInfo.rankLimit && num > 0;
		if (flag)
		{
			this.rank.text = string.Format(GameMessage.GetLang("SprintLevel_InRank"), num);
			this.rank.color = Color.green;
		}
		else
		{
			bool flag2 = PluginSingleton<ActivityMgr>.Instance.divineScore >= timeDivineInfo.scoreLimit;
			if (flag2)
			{
				num = -1;
			}
			this.rank.text = string.Format(GameMessage.GetLang("SprintLevel_OutRank"), timeDivineInfo.rankLimit);
			this.rank.color = Color.white;
		}
		RankRewardInfo rankReward = ActivityMgr.GetRankReward(num, PluginSingleton<ActivityMgr>.Instance.divineRewards);
		// Fills at most four slots. For example, 6 rewards fill 4 slots. With 2 rewards, slots 2
		// and 3 are hidden. With no reward found, the no-reward tip shows.
		int num2 = (rankReward != null) ? Mathf.Min(rankReward.rewardList.Count, this.rewardList.Length) : 0;
		this.noRewardTips.SetActive(num2 == 0);
		for (int i = 0; i < num2; i++)
		{
			this.rewardList[i].SetGroupValue(rankReward.rewardList[i], false);
			this.rewardList[i].UseItemTips(UIWidget.Pivot.Top);
		}
		for (int j = num2; j < this.rewardList.Length; j++)
		{
			this.rewardList[j].Show(false);
		}
		this.rankRewardView.RefreshListView(PluginSingleton<ActivityMgr>.Instance.divineRankList, PluginSingleton<ActivityMgr>.Instance.divineRewards);
	}

	/// <summary>
	/// Acts only on a SUCCESS result. It records the open windows, opens the result window and
	/// plays its effect. Any other result does nothing here.
	/// </summary>
	private void OnGetDrawCardResult(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_DrawRandomCards.data packetData = _msg.GetPacketData<c2g.S_DrawRandomCards.data>();
		core.ProtoEnum.GeneralErrorResult res = packetData.res;
		bool flag = res != core.ProtoEnum.GeneralErrorResult.SUCCESS;
		if (!flag)
		{
			WindowManager.Instance.OpenAndRecordAllOpen<DivinationResultWindow>(new BaseWindow[]
			{
				BaseWindowWrapper<DivinationResultWindow>.instance
			});
			BaseWindowWrapper<DivinationResultWindow>.instance.PlayEffect();
		}
	}
}
