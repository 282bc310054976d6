/*
 * Shows one timed boss level, lets the player check it and starts the fight. The screen shows the
 * boss's name, level, element, remaining HP and time left, the energy it costs, the player's
 * current battle team, the drops and the recommended heroes. OpenBossLevelInfoWindow stores the
 * boss sid and opens the window. OnPreOpen registers the activity handler and calls
 * RefreshLevelInfoWindow. Each method looks the boss up again by that sid, and a failed lookup
 * leads to a timeout tooltip. Team cards are taken from CardPoolManager and returned to it on
 * refresh or in OnClose. Reward slots are created once and reused on later opens.
 */
using System;
using System.Collections.Generic;
using c2g;
using core;
using UnityEngine;

public class BossLevelInfoWindow : BaseWindowWrapper<BossLevelInfoWindow>
{
	//体力  
	private UILabelEx lbl_PowerNum;
	//换队伍  
	private UIButton changeTeam;

	//奖励部分  
	private GameObject REWARDUI_TEMPLATE;
	/// <summary>
	/// The panel, table and scroll view are found once in OnInitUIControlLogic, and the table's
	/// reposition is wired to reset the scroll view.
	/// </summary>
	private UIPanel rewardsPanel;
	private UITable rewardsGrid;
	private UIScrollView rewardsScrollView;
	//推荐角色  
	private BuffCardGroup weekRecommendHeroUI;


	//战斗按钮  
	private UIButton btn_Fight;  
	
	//BOSS名  
	private UILabelEx lbl_BossName;
	//Boss等级  
	private UILabelEx lbl_BossLv;
	//Boss血量  
	private UIProgressBarEx uiProg_Hp;
	//Boss血量文字  
	private UILabelEx lbl_BossHp;
	//Boss属性  
	private UISprite useElement;

	//Boss剩余时间  
	private UILabelEx lbl_HowTime;

	//模型  
	private ModelPreview modelPreview;
	private UITexture avatar;
	private GameObject avatarControl;

	/// <summary>
	/// Sid of the boss shown. It is set by OpenBossLevelInfoWindow before the window opens, and
	/// every lookup through BossLevelMgr reads it.
	/// </summary>
	private long currentSid;

	/// <summary>
	/// Four team slots with indices 0 to 3, matched to RoleList/UISpr_Role_0 to
	/// RoleList/UISpr_Role_3. A null entry in battleTeam means no pooled card is attached to that
	/// slot.
	/// </summary>
	private List<Transform> battlePos = new List<Transform> { null, null, null, null };
	private List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup> { null, null, null, null };

	/// <summary>
	/// Grows as needed and is never shrunk. Slots beyond the current reward count are hidden, not
	/// destroyed.
	/// </summary>
	private List<BagItemGroup> rewardUIList = new List<BagItemGroup>();
	/// <summary>
	/// Three daily recommended-hero cards, filled from the dailyHero fields 1 to 3.
	/// </summary>
	private BuffCardGroup[] dayRecommendHeroUI = new BuffCardGroup[3];

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		rewardUIList.Clear();
		

		changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Replace");
		lbl_PowerNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_PowerNum");
		lbl_BossName = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossName");
		lbl_BossLv = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossLv");
		uiProg_Hp = uiPrefab.GetChildControl<UIProgressBarEx>("UIPrg_BossHp");
		lbl_BossHp = uiPrefab.GetChildControl<UILabelEx>("UIPrg_BossHp/Lbl_Content");
		useElement = uiPrefab.GetChildControl<UISprite>("Spt_Element");
		lbl_HowTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_TimeValue");
		avatar = uiPrefab.GetChildControl<UITexture>("Spt_AvatarControl/Texture_Avatar");
		avatarControl = uiPrefab.GetChildControl<Transform>("Spt_AvatarControl").gameObject;
		NGUITools.SetActive(avatarControl.gameObject, true);

		for (int i = 0; i < battleTeam.Count; i++)
		{
			string pos = string.Format("RoleList/UISpr_Role_{0}/", i);
			battlePos[i] = uiPrefab.GetChildControl<Transform>(pos);

			pos = string.Format("RoleList/UISpr_Role_{0}/Lbl_OpenLevel", i);
			UILabelEx lev = uiPrefab.GetChildControl<UILabelEx>(pos);
			// Positions are 1-based for RefTeamexp, so slot 0 shows the open level of position 1.
			lev.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
		}

		REWARDUI_TEMPLATE = uiPrefab.GetChildControl<Transform>("Reward/UISpr_Reward_Template").gameObject;
		// The template stays hidden. Visible reward slots are clones of it added under the rewards
		// table.
		REWARDUI_TEMPLATE.SetActive(false);

		rewardsPanel = uiPrefab.GetChildControl<UIPanel>("Reward/UISv_RewardList/Panel");
		rewardsGrid = rewardsPanel.gameObject.GetComponentInChildrenFast<UITable>();
		rewardsScrollView = rewardsPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		if (rewardsGrid != null)
		{
			rewardsGrid.sorting = UITable.Sorting.CustomHorizontal;
			rewardsGrid.onReposition = rewardsScrollView.ResetPosition;
		}

		// The weekly card and the three daily cards are built once here. OnClose only clears their
		// data.
		weekRecommendHeroUI = new BuffCardGroup();
		weekRecommendHeroUI.InitGroup(uiPrefab.GetChildControl<Transform>("Container_RecomendList/UISpr_Week").gameObject);
		for (int i = 0; i < dayRecommendHeroUI.Length; i++)
		{
			string path = string.Format("Container_RecomendList/UISpr_R{0}", i + 1);
			dayRecommendHeroUI[i] = new BuffCardGroup();
			dayRecommendHeroUI[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
		}

		

		btn_Fight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");

		subUIPanels.Add(rewardsPanel);

		EventDelegate.Set(btn_Fight.onClick, EnterTheFight);
		EventDelegate.Set(changeTeam.onClick, DefaultOpen.OpenNormalTeamWindow);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 6, OnPlayerActivityChange);
		EventDelegate.Add(Launch.OnClickReturn, OnReturn);
		RefreshLevelInfoWindow();
		
		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ResourceCommon);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnClose()
	{
		base.OnClose();
		
		ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
		modelPreview = null;
		// Every pooled team card is returned and its slot nulled, so the next refresh requests
		// fresh cards from the pool.
		for (int i = 0; i < 4; i++)
		{
			if (battleTeam[i] != null)
			{
				battleTeam[i].SetCardGroupValue(null);
				Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
				battleTeam[i] = null;
			}
		}

		weekRecommendHeroUI.SetData(0, 0);
		for (int i = 0; i < dayRecommendHeroUI.Length; i++)
		{
			dayRecommendHeroUI[i].SetData(0, 0);
		}

		// Stops the per-update countdown that RefreshLevelInfoWindow added to the time label.
		EventDelegate.Remove(lbl_HowTime.UpdateCallBack, CutDownTime);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		// The handler and the return hook are removed here, pairing with their registration in
		// OnPreOpen.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 6, OnPlayerActivityChange);
		EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
	}

	protected void RefreshLevelInfoWindow()
	{
		BossLevelInfo bossInfo = Singleton<BossLevelMgr>.Instance.GetBossInfo(currentSid);
		if (bossInfo == null)
		{
			// The boss is no longer listed, so no fields are filled and OnReturn is passed as the
			// tooltip's callback.
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BOSS_TIMEOUT"), OnReturn);
			return;
		}

		lbl_PowerNum.text = bossInfo.refData.Energy.ToString();
		// The cost shows white when the player's activity covers the energy cost and red
		// otherwise. OnPlayerActivityChange repeats this check later.
		lbl_PowerNum.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity >= bossInfo.refData.Energy ? Color.white : Color.red;

		RefCard bossData = RefCard.GetCardData(bossInfo.refData.BOSSID);
		lbl_BossName.text = bossInfo.refData.BossLevelName();
		lbl_BossLv.text = "[b]Lv." + bossInfo.bossGrade;
		RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(bossInfo.refData.ElementType));
		uiProg_Hp.value = bossInfo.hp / bossData.GetGrowHp(bossInfo.bossGrade);
		lbl_BossHp.text = string.Format("{0}/{1:F0}", bossInfo.hp,bossData.GetGrowHp(bossInfo.bossGrade));
		EventDelegate.Add(lbl_HowTime.UpdateCallBack, CutDownTime);
		// Called once right away so the label shows a value before the first update callback runs.
		CutDownTime();

		modelPreview = ModelPreviewManager.Instance.CreateModelPreview(bossData, avatar);
		// A null preview leaves the click and drag listeners on the avatar unchanged.
		if (modelPreview != null)
		{
			UIEventListener.Get(avatarControl).onClick = modelPreview.ClickAvatar;
			UIEventListener.Get(avatarControl).onDrag = modelPreview.DragAvatar;
		}

		int totalBattleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();

		// Example: with a total battle number of 2, slots 0 and 1 get or return a card and hide
		// their open-level label, and slots 2 and 3 show it.
		for (int pos = 0; pos != totalBattleNumber; ++pos)
		{
			CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[pos];
			if (cardInfo != null)
			{
				// A card is requested from the pool only the first time a slot gets a hero. After
				// that the existing group is refilled.
				if (battleTeam[pos] == null)
				{
					battleTeam[pos] = new UITeamCardGroup();
					battleTeam[pos].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[pos].gameObject, true));
				}

				battleTeam[pos].SetCardGroupValue(cardInfo);
			}
			else if (battleTeam[pos] != null)
			{
				battleTeam[pos].SetCardGroupValue(null);
				Singleton<CardPoolManager>.Instance.Recycle(battleTeam[pos].parent);
				battleTeam[pos] = null;
			}
			battlePos[pos].Find("Lbl_OpenLevel").gameObject.SetActive(false);
		}

		for (int pos = totalBattleNumber; pos < 4; ++pos)
		{
			battlePos[pos].Find("Lbl_OpenLevel").gameObject.SetActive(true);
		}

		//掉落  
		List<RewardStruct> reward = RefReward.GetItemRewardList(bossInfo.refData.SingleReward);

		for (int i = 0; i < reward.Count; i++)
		{
			BagItemGroup rewardGroup = null;

			// A missing slot is cloned from the template and appended, then taken from the list by
			// index like an existing one.
			if (i >= rewardUIList.Count)
			{
				rewardGroup = new BagItemGroup();
				rewardGroup.InitGroup(NGUITools.AddChild(rewardsGrid.gameObject, REWARDUI_TEMPLATE));
				rewardUIList.Add(rewardGroup);
			}

			rewardGroup = rewardUIList[i];
			rewardGroup.parent.SetActive(true);
			rewardGroup.SetData(reward[i], false);
			rewardGroup.UseItemTips(UIWidget.Pivot.Right);
		}

		// Example: 5 slots exist from an earlier open and 3 rewards arrive, so slots 3 and 4 are
		// hidden.
		for (int i = reward.Count; i < rewardUIList.Count; ++i)
		{
			rewardUIList[i].parent.SetActive(false);
		}
		// Asks the table to lay out again, and its onReposition then resets the scroll view.
		rewardsGrid.repositionNow = true;

		TrialHeroInfo.data recomendInfo = Singleton<BossLevelMgr>.Instance.GetDoubleCardInfo();
		weekRecommendHeroUI.SetData(recomendInfo.weeklyHeroRefId, recomendInfo.weeklyHeroDmgMultiple);

		dayRecommendHeroUI[0].SetData(recomendInfo.dailyHeroRefId_1, recomendInfo.dailyHeroDmgMultiple_1);
		dayRecommendHeroUI[1].SetData(recomendInfo.dailyHeroRefId_2, recomendInfo.dailyHeroDmgMultiple_2);
		dayRecommendHeroUI[2].SetData(recomendInfo.dailyHeroRefId_3, recomendInfo.dailyHeroDmgMultiple_3);

		//新手引导  
		if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(1401))
		{
			// Puts a guide circle on the fight button until guide 1401 has been recorded as done.
			UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", btn_Fight.gameObject, true);
		}
	}

	private void CutDownTime()
	{
		BossLevelInfo bossInfo = Singleton<BossLevelMgr>.Instance.GetBossInfo(currentSid);
		if (bossInfo == null)
		{
			// The callback is removed first so the timeout tooltip is opened only once, not on
			// every later update.
			EventDelegate.Remove(lbl_HowTime.UpdateCallBack, CutDownTime);
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BOSS_TIMEOUT"), OnReturn);
			return;
		}

		// Remaining seconds are the boss's expiry time minus the local clock, formatted by
		// TimeUtil.
		lbl_HowTime.text = TimeUtil.SecondsToTime_Twe(bossInfo.expiredTime.Subtract(DateTime.Now).TotalSeconds);
	}

	protected void EnterTheFight()
	{
		BossLevelInfo bossInfo = Singleton<BossLevelMgr>.Instance.GetBossInfo(currentSid);

		if (bossInfo == null)
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BOSS_TIMEOUT"));
			return; 
		}

		// The request is sent only when CheckItemCount accepts the activity needed for the energy
		// cost.
		if (!ItemMgr.CheckItemCount(PrizeType.Activity, bossInfo.refData.Energy))
		{
			return;
		}

		Singleton<CombatMgr>.Instance.SendEnterBossLevel(currentSid);
	}

	public void OpenBossLevelInfoWindow(BossLevelInfo _levelInfo)
	{
		// The sid must be set before opening, because OnPreOpen refreshes the window through it.
		currentSid = _levelInfo.sId;
		WindowManager.Instance.OpenAndRecordAllOpen<BossLevelInfoWindow>(this, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
	}

	private void OnPlayerActivityChange(CrystalNetClient.NetworkPacket _msg)
	{
		// Reads the energy cost back from the label text, which RefreshLevelInfoWindow filled with
		// an integer.
		lbl_PowerNum.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity >= int.Parse(lbl_PowerNum.text) ? Color.white : Color.red;
	}
}
