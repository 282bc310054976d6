/*
 * Runs the accumulated-recharge card activity panel, where reaching a recharge stage lets the
 * player claim one of up to three cards. Refresh pulls the activity and stage reward data from
 * ActivityMgr. It shows the date range or countdown, the recharge progress and the button that
 * fits the reward's fetch status, then lays out the card slots. Clicking a slot stores its reward
 * in selected when the stage is finished, and OnGetReward asks for confirmation before sending the
 * fetch request. Server packets registered between OnPreOpen and OnPreClose trigger full refreshes
 * or a progress update.
 */
using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;

public class ActivityRechargeGetCard : ActivitySubWindow
{
	private UILabelEx time;
	private UILabelEx lblCondition;

	private UILabelEx lblAccumRecharge;
	private UISliderEx sldProgress;
	private UILabelEx lblTip;
	private UIButtonEx btnGetReward;

	private UIButtonEx btnRecharge;
	private UISprite sptGetDone;
	/// <summary>
	/// Sizes the four parallel slot arrays; index i refers to the same slot in each.
	/// </summary>
	private const int Max_Item_Count = 3;
	private UITeamCardGroup[] itemGroupList = new UITeamCardGroup[Max_Item_Count];
	private UIButtonEx[] itemBtnList = new UIButtonEx[Max_Item_Count];
	private UIToggle[] itemToggleList = new UIToggle[Max_Item_Count];
	private ViewCardGroup[] viewCardGroupList = new ViewCardGroup[Max_Item_Count];

	/// <summary>
	/// Null until a slot is clicked while the stage is finished; Clear does not reset it, so it
	/// keeps the last choice across refreshes.
	/// </summary>
	private RewardStruct selected;
	private HashSet<RewardStruct> qualityRaised = new HashSet<RewardStruct>();

	/// <summary>
	/// Both are null until the first Refresh; RefreshTime and the progress handler check for that.
	/// </summary>
	private core.ARActivityInfo.data actInfo;
	private StageRewardInfo rwdInfo;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		lblCondition = uiPrefab.GetChildControl<UILabelEx>("Lbl_Condition");

		lblAccumRecharge = uiPrefab.GetChildControl<UILabelEx>("Slider_Need/Lbl_Need");
		sldProgress = uiPrefab.GetChildControl<UISliderEx>("Slider_Need");
		lblTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
		btnGetReward = uiPrefab.GetChildControl<UIButtonEx>("Btn_GetReward");
		// The three state controls start hidden; Refresh shows the one that matches the fetch
		// status.
		btnGetReward.gameObject.SetActive(false);
		EventDelegate.Set(btnGetReward.onClick, OnGetReward);
		btnRecharge = uiPrefab.GetChildControl<UIButtonEx>("Btn_Recharge");
		btnRecharge.gameObject.SetActive(false);
		EventDelegate.Set(btnRecharge.onClick, OnRecharge);
		sptGetDone = uiPrefab.GetChildControl<UISprite>("Btn_GetDone");
		sptGetDone.gameObject.SetActive(false);


		for (int i = 0; i < Max_Item_Count; i++)
		{
			string gameObjectPath = string.Format("Reward/Container_Select/Tge_Reward{0}", (i + 1));
			UITeamCardGroup target = new UITeamCardGroup();
			target.InitGroup(uiPrefab.GetChildControl<Transform>(gameObjectPath).gameObject);
			itemGroupList[i] = target;

			itemBtnList[i] = target.parent.GetComponent<UIButtonEx>();
			itemToggleList[i] = target.parent.GetComponent<UIToggle>();
			itemToggleList[i].value = false;

			//view
			gameObjectPath = string.Format("Reward/Prefab_Reward{0}", (i + 1));
			ViewCardGroup viewCG = new ViewCardGroup();
			viewCG.InitGroup(uiPrefab.GetChildControl<Transform>(gameObjectPath).gameObject);
			viewCardGroupList[i] = viewCG;
		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		ProtolHandler.Instance.RegisterHandler(12, 64, S0c40_AccumRechargeCardPanel);
		ProtolHandler.Instance.RegisterHandler(12, 65, S0c41_FetchAccumRechargeCardAward);
		ProtolHandler.Instance.RegisterHandler(12, 66, S0c42_UpdateAccumRechargeCardAward);
		ProtolHandler.Instance.RegisterHandler(12, 67, S0c43_UpdateAccumRechargeCardNum);
		// The countdown is driven every frame only under this format flag; otherwise Refresh
		// writes a fixed date range. OnPreClose checks the same flag, so the add and the remove
		// stay paired.
		if(VersionMgr.Instance.europeandateformat)
		{  
		   EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);   
		}
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		ProtolHandler.Instance.UnregisterHandler(12, 64, S0c40_AccumRechargeCardPanel);
		ProtolHandler.Instance.UnregisterHandler(12, 65, S0c41_FetchAccumRechargeCardAward);
		ProtolHandler.Instance.UnregisterHandler(12, 66, S0c42_UpdateAccumRechargeCardAward);
		ProtolHandler.Instance.UnregisterHandler(12, 67, S0c43_UpdateAccumRechargeCardNum);
		if(VersionMgr.Instance.europeandateformat)
		{
			EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);  
		}
	}

	protected override void Refresh()
	{
		base.Refresh();
		actInfo = ActivityMgr.Instance.arGetCardInfo;
		rwdInfo = ActivityMgr.Instance.arGetCardRwdInfo;
		// Timestamps are in seconds; the long literal keeps the millisecond product in 64-bit
		// arithmetic before conversion.
		System.DateTime beginTime = TimeUtil.FromUTC(actInfo.beginTime * 1000L);
		System.DateTime endTime = TimeUtil.FromUTC(actInfo.endTime * 1000L);
		if(!VersionMgr.Instance.europeandateformat)
		{
		    time.text = GameMessage.GetLang("$Win_Act_Time", beginTime.Month, beginTime.Day, beginTime.Hour, endTime.Month, endTime.Day, endTime.Hour);
		}		
		lblCondition.text = rwdInfo.stage.ToString();

		RefreshProgress(actInfo.recharge, rwdInfo.stage);
		// NotFinished shows the recharge button with the progress bar. Finished shows the claim
		// button, the tip and the button effect in place of the bar. Applied shows the done mark
		// with the bar.
		btnRecharge.gameObject.SetActive(rwdInfo.status == FetchStatus.NotFinished);
		btnGetReward.gameObject.SetActive(rwdInfo.status == FetchStatus.Finished);
		sptGetDone.gameObject.SetActive(rwdInfo.status == FetchStatus.Applied);
		sldProgress.gameObject.SetActive(rwdInfo.status != FetchStatus.Finished);
		lblTip.gameObject.SetActive(rwdInfo.status == FetchStatus.Finished);

		RefreshRwardList(rwdInfo.rwdItemList);
		if (rwdInfo.status == FetchStatus.Finished)
			UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_2", btnGetReward.gameObject);
		else
			UIWidgetEffect.StopEffect(btnGetReward.gameObject);
	}

	private void RefreshTime()
	{
		if (actInfo == null)
		{
			return;
		}
		time.text = TimeUtil.GetActivityTime(actInfo.endTime);
	}

	private void RefreshProgress(int _cur, int _total)
	{
		lblAccumRecharge.text = string.Format("{0}/{1}", _cur, _total);
		// For example, 300 recharged against a stage of 1000 shows "300/1000" and fills 0.3 of the
		// bar. A stage of 0 makes the float division yield NaN or infinity.
		sldProgress.value = (float)_cur / (float)_total;
	}

	/// <summary>
	/// 刷新奖励列表
	/// </summary>
	private void RefreshRwardList(List<RewardStruct> _rsList)
	{
		// All slots are hidden first, so only the slots filled below become visible.
		Clear();

		// At most three rewards are shown. A non-card or unknown card leaves its slot hidden,
		// while the next reward still goes to its own index.
		int min = Mathf.Min(itemGroupList.Length, _rsList.Count);
		for (int j = 0; j < min; j++)
		{
			var rs = _rsList[j];
			if (rs.ItemType != PrizeType.Card)
			{
				continue;
			}
			RefCard refCard = RefCard.GetCardData(rs.ItemID);
			if (refCard == null)
			{
				continue;
			}
			CardInfo cInfo = new CardInfo();
			cInfo.level = 1;
			// The star level is taken from the first entry only when the card lists at least two;
			// otherwise the CardInfo default stays.
			if (refCard.StarLevel.Count >= 2)
			{
				cInfo.starLevel = refCard.StarLevel[0];
			}
			cInfo.cardData = refCard;

			itemGroupList[j].parent.SetActive(true);
			itemGroupList[j].SetCardGroupValue(cInfo);

			ViewCardGroup target = viewCardGroupList[j];

			target.SetCardGroupValue(cInfo, this);
			target.preview.ClickAvatar(true);

			itemToggleList[j].enabled = rwdInfo.status == FetchStatus.Finished;
			itemBtnList[j].onClick.Clear();
			// Slots of an already claimed stage get no click handler. The Clear call above also
			// drops handlers left from earlier refreshes.
			if (rwdInfo.status != FetchStatus.Applied)//已领取
			{
				EventDelegate.Set(itemBtnList[j].onClick, delegate
				{
					if (rwdInfo.status != FetchStatus.Finished)//未达成和已领取的状态都弹
					{
						GameMessage.ShowMessage("$Win_ActDivine_Tip");
						return;
					}

					// rs is declared inside the loop, so each handler stores its own slot's
					// reward.
					selected = rs;
				});
			}
		}
	}

	private void Clear()
	{
		foreach (ViewCardGroup i in viewCardGroupList)
		{
			i.SetCardGroupValue(null, null);
		}

		foreach (UITeamCardGroup i in itemGroupList)
		{
			i.parent.SetActive(false);
		}
	}

	/// <summary>
	/// 选择物品
	/// </summary>
	public void OnGetReward()
	{
		// A claim is only possible once the stage is finished; other states return without
		// feedback.
		if (rwdInfo == null || rwdInfo.status != FetchStatus.Finished)
		{
			return;
		}

		if (selected == null)
		{
			BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("SelectCardFirst"));
			return;
		}

		if (selected.ItemType != PrizeType.Card)
		{
			Debug.LogError("奖励配置错误,不是卡牌");
			return;
		}
		RefCard refCard = RefCard.GetCardData(selected.ItemID);
		if (refCard == null)
		{
			return;
		}
		string ask = string.Format(GameMessage.GetLang("SelectCard_Tip"), refCard.GetName());//弹出确认框

		// This raises the stored reward's quality once per reward, however often the dialog opens.
		if (VersionMgr.Instance.openMaxStarAight && qualityRaised.Add(selected))
		{
			selected.quality += 1;
		}

		BaseWindowWrapper<SelectedItemTipWindow>.instance.SetItemReward(selected);
		BaseWindowWrapper<SelectedItemTipWindow>.instance.OpenAndShowTooltip(ask, UnityEngineExtends.DoNothing, new EventDelegate.Callback(delegate()
		{
			// selected is read when the player confirms, so the request carries the reward chosen
			// at that moment.
			ActivityMgr.Instance.Send_C0c41_FetchAccumRechargeCardAward(rwdInfo.rewardID, selected.UniformID);
		}));//选择后发送协议
	}

	public void OnRecharge()
	{
		DefaultOpen.OpenRechargeWindow();
	}

	#region Protol

	private void S0c40_AccumRechargeCardPanel(NetworkPacket _msg)
	{
		Refresh();
	}

	private void S0c41_FetchAccumRechargeCardAward(NetworkPacket _msg)
	{
		//领奖奖励,关闭界面 	     
		c2g.S_FetchAccumRechargeCardAward.data info = _msg.GetPacketData<c2g.S_FetchAccumRechargeCardAward.data>();
		if (info.ret == core.ProtoEnum.GeneralErrorResult.SUCC)
		{
			Refresh();
		}
	}

	private void S0c42_UpdateAccumRechargeCardAward(NetworkPacket _msg)
	{
		Refresh();
	}

	private void S0c43_UpdateAccumRechargeCardNum(NetworkPacket _msg)
	{
		// Only the progress text and bar are updated here, using the data cached by the last
		// Refresh.
		if (actInfo == null || rwdInfo == null)
		{
			return;
		}
		RefreshProgress(actInfo.recharge, rwdInfo.stage);
	}

	#endregion
}
