/*
 * Drives the element-level preparation window. OpenWindow stores the chosen level and opens the
 * window; OnPreOpen registers the network and message handlers and asks the server whether
 * sweeping is allowed; OnOpen fills in level info, monsters, rewards, team and the optional point
 * ranking. Server replies and daily-count changes re-run only the refresh step they affect, and
 * OnPreClose removes every handler OnPreOpen added. Fight and sweep clicks share CheckFight before
 * sending their requests. The rank rows, reward items and team card groups are created once and
 * then reused, and OnClose returns the team cards to the card pool.
 */
using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ElementWindow : BaseWindowWrapper<ElementWindow>
{
	/// <summary>
	/// Name of the effect that UINormalEffect.BeginEffect plays over sweepRusultEffectGo after a
	/// successful sweep.
	/// </summary>
	private string resultEffectName = "UI_Completesweep";
	private GameObject REWARDUI_TEMPLATE;
	private GameObject sweepRusultEffectGo;
	private UILabelEx levelName;
	private UILabelEx levelIntroduce;
	private UISprite useElement;
	private UILabelEx strengthSpend;
	private UILabelEx lblLeftTime;
	/// <summary>
	/// Starting colour of lblLeftTime, kept so RefreshLeftTimes can switch back from red once the
	/// remaining count is above zero again.
	/// </summary>
	private Color origColor;

	//Button
	private UIButton btnRuleWnd;
	private UIButton changeTeam;

	// Panels
	private UIPanel rolePanel;
	private UIPanel rewardsPanel;
	private UITable rewardsGrid;
	private UIScrollView rewardsScrollView;
	private UIPanel extraPanel;
	private UITable extraGrid;
	private UIScrollView extraScrollView;
	private UIGrid btnGrid;
	private UIButton beginFight;
	private UIButton btnSweep;

	/// <summary>
	/// These three lists are built from four-element arrays, so Count is already 4 and the indexers
	/// can assign slots 0 to 3 directly. battleTeam entries stay null until a card is placed in
	/// that slot.
	/// </summary>
	private List<Transform> battlePos = new List<Transform>(new Transform[4]);
	private List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);
	private List<UIMobGroup> mobList = new List<UIMobGroup>(new UIMobGroup[4]);
	/// <summary>
	/// Reward item groups are kept across refreshes and only hidden when unused, so growing the
	/// reward list adds new children and shrinking it never destroys them.
	/// </summary>
	private List<RewardItemGroup> rewardUIList = new List<RewardItemGroup>();
	private List<RewardItemGroup> extraUIList = new List<RewardItemGroup>();
	private RefLevel currentLevel;
	private RefElementLevel curElementLevel;


    //点数排行
    public UILabelEx lbl_Rank;
    public UILabelEx lbl_Score;
    public UITable table_PointRank;
    public UIScrollViewEx scrollView;
    /// <summary>
    /// Sets both how many rank rows are built up front and the cutoff that decides whether lbl_Rank
    /// shows the player's own rank or the "outside the list" text.
    /// </summary>
    private int rankCount = 50;
    private List<PointRankGroup> damageList = new List<PointRankGroup>();
    private GameObject pointRank_Template;
    private UIButton btnReward;
    private UIPanel panel;

	public ElementWindow()
	{
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		rewardUIList.Clear();
		// All lookups use paths inside the window prefab, so renaming a child in the prefab breaks
		// the matching lookup here.
		levelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
		btnRuleWnd = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
		EventDelegate.Set(btnRuleWnd.onClick, ElementRuleWindow.Open);
		levelIntroduce = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");
		strengthSpend = uiPrefab.GetChildControl<UILabelEx>("Lbl_PowerNum");
		useElement = uiPrefab.GetChildControl<UISprite>("Monster/Spt_Element");
		UIEventTrigger component = useElement.GetComponent<UIEventTrigger>();
		EventDelegate.Set(component.onClick, ElementExplainWindow.Open);
		lblLeftTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_HowMany");
		origColor = lblLeftTime.color;
		changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Replace");
		// Each of the four monster slots is bound to the child named UISpr_Mob_0 to UISpr_Mob_3.
		for (int i = 0; i < mobList.Count; i++)
		{
			mobList[i] = new UIMobGroup();
			string path = string.Format("Monster/MobList/UISpr_Mob_{0}", i);
			mobList[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
		}
		REWARDUI_TEMPLATE = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward");
		rewardsPanel = uiPrefab.GetChildControl<UIPanel>("Reward/UISv_RewardList/Panel");
		rewardsGrid = rewardsPanel.gameObject.GetComponentInChildrenFast<UITable>();
		rewardsScrollView = rewardsPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		if (rewardsGrid != null)
		{
			rewardsGrid.sorting = UITable.Sorting.Alphabetic;
			// After the table lays out its items, the scroll view is reset to its starting
			// position so a refreshed list does not keep an old scroll offset.
			rewardsGrid.onReposition = rewardsScrollView.ResetPosition;
		}
		extraPanel = uiPrefab.GetChildControl<UIPanel>("Reward/UISv_RewardList2/Panel");
		extraGrid = extraPanel.gameObject.GetComponentInChildrenFast<UITable>();
		extraScrollView = extraPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		if (extraGrid != null)
		{
			extraGrid.sorting = UITable.Sorting.Alphabetic;
			extraGrid.onReposition = extraScrollView.ResetPosition;
		}
		rolePanel = uiPrefab.GetChildControl<UIPanel>("RoleList");
		for (int j = 0; j < battleTeam.Count; j++)
		{
			string path2 = string.Format("RoleList/UISpr_Role_{0}/", j);
			battlePos[j] = uiPrefab.GetChildControl<Transform>(path2);
			path2 = string.Format("RoleList/UISpr_Role_{0}/Lbl_OpenLevel", j);
			UILabelEx childControl = uiPrefab.GetChildControl<UILabelEx>(path2);
			// The label shows the level at which slot j opens, using j + 1, so slot 0 asks for
			// position 1. RefreshTeamInfo later hides this label for slots the player already has.
			childControl.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(j + 1));
		}
		btnGrid = uiPrefab.GetChildControl<UIGrid>("Btn");
		beginFight = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Fight");
		btnSweep = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Sweep");
		// The sweep button stays hidden until the server's S0565 reply says sweeping is allowed.
		RefreshButtons(false);
		subUIPanels.Add(rewardsPanel);
		subUIPanels.Add(extraPanel);
		subUIPanels.Add(rolePanel);
		EventDelegate.Set(beginFight.onClick, EnterTheFight);
		EventDelegate.Set(btnSweep.onClick, OnDoSweep);
		EventDelegate.Set(changeTeam.onClick, DefaultOpen.OpenNormalTeamWindow);
		sweepRusultEffectGo = uiPrefab.GetChildControl<Transform>("SweepRusultEffct").gameObject;

        // The point-rank widgets are looked up and built only when this version flag is on.
        // OnRefreshpPointRank checks the same flag, so the null rank fields are never used when it
        // is off.
        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            scrollView = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_Rank/Panel");
            pointRank_Template = uiPrefab.GetChildControl<Transform>("UISv_Rank/Panel/UIGrid/Prefab_RankTemp").gameObject;
            pointRank_Template.SetActive(false);
            table_PointRank = uiPrefab.GetChildControl<UITable>("UISv_Rank/Panel/UIGrid");
            lbl_Rank = uiPrefab.GetChildControl<UILabelEx>("Lbl_Rank");
            lbl_Score = uiPrefab.GetChildControl<UILabelEx>("Lbl_Score");
            btnReward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
            // The lambda reads curElementLevel when it is clicked, not when it is created, so it
            // always uses the level most recently passed to OpenWindow.
            EventDelegate.Set(btnReward.onClick, () => { Singleton<ElementLevelMgr>.Instance.Send_C0568_ElemLevelRankAwardPanel(curElementLevel.ID); });
            panel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
            subUIPanels.Add(panel);
            damageList.Clear();
            for (int i = 0; i < rankCount; i++)
            {
                GameObject _obj = NGUITools.AddChild(table_PointRank.gameObject, pointRank_Template);
                // The rows are zero-padded to ten digits, for example 7 becomes "0000000007". With
                // Alphabetic sorting on the table, text order then matches numeric order, so
                // "0000000010" comes after "0000000009".
                _obj.name = i.ToString("D10");
                PointRankGroup item = new PointRankGroup();
                item.Init(_obj);
                damageList.Add(item);
                _obj.SetActive(false);
            }

            table_PointRank.sorting = UITable.Sorting.Alphabetic;
            table_PointRank.onReposition = scrollView.ResetPosition;
            table_PointRank.repositionNow = true;
        }
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Each handler registered here is unregistered in OnPreClose with the same numbers and
		// method. Without that, a closed window would keep receiving packets.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 96, S0560_QueryElemLevelInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 6, OnPlayerActivityChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnGetCardInfoResult);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 17, OnUpdateActivityIcon);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 101, S0565_ElemLevelSweepBtn);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 102, S0566_SweepElemLevel);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 103, S0567_QueryElemLevelRank);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 104, S0568_ElemLevelRankAwardPanel);
		WinMsg.RegisterMsg(WinMsgType.DailyRefreshValueChanged, OnDailyChalengeCountUpdate);
		EventDelegate.Add(Launch.OnClickReturn, OnReturn);
		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ResourceReturn);
		// curElementLevel must already be set by OpenWindow, because this reads its ID. The S0565
		// reply turns on the sweep button.
		Singleton<ElementLevelMgr>.Instance.Send_C0565_ElemLevelSweepBtn(curElementLevel.ID);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		WinMsg.SendMsg(WinMsgType.BattleCanMove, "ElementPrepare");
		// The refresh runs after OnPreOpen so that the handlers are already in place before the UI
		// is filled in.
		RefreshLevelInfoWindow();

        Singleton<ElementLevelMgr>.Instance.DoCheckHasReward();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 96, S0560_QueryElemLevelInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 6, OnPlayerActivityChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnGetCardInfoResult);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 17, OnUpdateActivityIcon);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 101, S0565_ElemLevelSweepBtn);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 102, S0566_SweepElemLevel);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 103, S0567_QueryElemLevelRank);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 104, S0568_ElemLevelRankAwardPanel);
		WinMsg.UnregisterMsg(WinMsgType.DailyRefreshValueChanged, OnDailyChalengeCountUpdate);
		EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Goes through the four team slots. Each card still held is stopped, cleared and given
		// back to CardPoolManager, so reopening the window asks the pool for fresh cards.
		for (int i = 0; i < 4; i++)
		{
			if (battleTeam[i] != null)
			{
				battleTeam[i].StopEffect();
				battleTeam[i].SetCardGroupValue(null);
				Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
				battleTeam[i] = null;
			}
		}
		RefreshButtons(false);
	}

	public void OpenWindow(RefElementLevel _refElementLevel)
	{
		// Both fields must be set before the open call, because OnPreOpen and OnOpen read them
		// right away.
		curElementLevel = _refElementLevel;
		currentLevel = RefLevel.GetRefLevel(_refElementLevel.LevelID);
		WindowManager.Instance.OpenAndRecordAllOpen<ElementWindow>(this, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
	}

	protected void RefreshLevelInfoWindow()
	{
		RefreshLevelInfo();
		RefreshMobAndReward();
		RefreshTeamInfo();
		OnRefreshpPointRank();
	}

	private void RefreshLevelInfo()
	{
		levelName.text = currentLevel.GetName();
		int activityCost = Singleton<ElementLevelMgr>.Instance.ActivityCost;
		// The cost turns red when the player's current activity is below ActivityCost. For
		// example, 5 activity against a cost of 6 shows red.
		strengthSpend.color = ((PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity >= activityCost) ? Color.white : Color.red);
		strengthSpend.text = activityCost.ToString();
		RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(currentLevel.ElementType));
		levelIntroduce.text = currentLevel.GetIntro();
		RefreshLeftTimes();
	}

	private void RefreshLeftTimes()
	{
		int leftCount = Singleton<ElementLevelMgr>.Instance.GetLeftCount(curElementLevel.Element);
		lblLeftTime.text = leftCount.ToString();
		// A count of zero turns the label red. Any other count restores origColor.
		lblLeftTime.color = ((leftCount != 0) ? origColor : Color.red);
		if (PluginSingleton<VersionMgr>.Instance.ruPlural)
		{
			// arg is only used in the else branch, where the count is not positive. It wraps the
			// number in NGUI colour markup so that only the number shows in red.
			string arg = ((leftCount != 0) ? leftCount.ToString() : string.Format("[FF0000]{0}[-]", leftCount));
			if (leftCount > 0)
			{
				lblLeftTime.text = string.Format(GameMessage.GetDesc("TrialChallengesTime", leftCount, PluralUnit.LEVEL_TIMES));
			}
			else
			{
				lblLeftTime.text = string.Format(GameMessage.GetLang("Win_TrailSelect_Time_3", arg));
			}
		}
	}

	private void RefreshMobAndReward()
	{
		// Monsters fill the slots in order, and a slot is marked as boss when its card ID equals
		// BossID. With two monsters, slots 0 and 1 are set and the next loop clears slots 2 and 3
		// with null.
		for (int i = 0; i < currentLevel.Monsters.Count && i < mobList.Count; i++)
		{
			int cardID = currentLevel.Monsters[i];
			mobList[i].SetGroupValue(RefCard.GetCardData(cardID), currentLevel.BossID == cardID);
		}
		for (int j = currentLevel.Monsters.Count; j < mobList.Count; j++)
		{
			mobList[j].SetGroupValue(null, false);
		}
		List<RewardStruct> cardChipRewardList = Singleton<ElementLevelMgr>.Instance.GetCardChipRewardList(curElementLevel);
		for (int k = 0; k < cardChipRewardList.Count; k++)
		{
			RewardItemGroup rewardItemGroup = null;
			// A new item is created only when the pool is too small. The item is then always read
			// back from the list by index, so new and reused items take the same path.
			if (k >= rewardUIList.Count)
			{
				rewardItemGroup = new RewardItemGroup();
				GameObject parent = NGUITools.AddChild(rewardsGrid.gameObject, REWARDUI_TEMPLATE);
				rewardItemGroup.InitGroup(parent);
				rewardUIList.Add(rewardItemGroup);
			}
			rewardItemGroup = rewardUIList[k];
			rewardItemGroup.parent.SetActive(true);
			rewardItemGroup.SetData(cardChipRewardList[k], false);
			rewardItemGroup.itemNumber.SetActive(false);
			rewardItemGroup.UseItemTips(UIWidget.Pivot.Right);
		}
		// Items left over from a longer earlier list are hidden. For example, 3 rewards now and 5
		// items in the pool hides items 3 and 4.
		for (int l = cardChipRewardList.Count; l < rewardUIList.Count; l++)
		{
			rewardUIList[l].parent.SetActive(false);
		}
		rewardsGrid.repositionNow = true;
		RefreshExReward();
	}

	private void RefreshExReward()
	{
		// A Reward value of 0 means the level has no extra reward, so every pooled extra item is
		// hidden and the list is not looked up.
		if (currentLevel.Reward == 0)
		{
			for (int k = 0; k < extraUIList.Count; k++)
			{
				extraUIList[k].parent.SetActive(false);
			}
			return;
		}
		List<RewardStruct> rewardList = RefReward.GetRewardList(currentLevel.Reward);
		for (int i = 0; i < rewardList.Count; i++)
		{
			RewardItemGroup rewardItemGroup = null;
			if (i >= extraUIList.Count)
			{
				rewardItemGroup = new RewardItemGroup();
				GameObject parent = NGUITools.AddChild(extraGrid.gameObject, REWARDUI_TEMPLATE);
				rewardItemGroup.InitGroup(parent);
				extraUIList.Add(rewardItemGroup);
			}
			rewardItemGroup = extraUIList[i];
			rewardItemGroup.parent.SetActive(true);
			rewardItemGroup.SetData(rewardList[i], false);
			rewardItemGroup.itemNumber.SetActive(false);
			rewardItemGroup.UseItemTips(UIWidget.Pivot.Right);
		}
		for (int j = rewardList.Count; j < extraUIList.Count; j++)
		{
			extraUIList[j].parent.SetActive(false);
		}
		extraGrid.repositionNow = true;
	}

	private void RefreshTeamInfo()
	{
		int totalBattleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
		int i = 0;
		// Slots below the player's unlocked battle count either show the recorded card or give
		// back a card they no longer hold, and their open-level label is hidden. The second loop
		// shows that label on the remaining locked slots. For example, a count of 3 handles slots
		// 0 to 2 and marks slot 3 as locked.
		while (i != totalBattleNumber)
		{
			CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i];
			if (cardInfo != null)
			{
				if (battleTeam[i] == null)
				{
					battleTeam[i] = new UITeamCardGroup();
					battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
				}
				battleTeam[i].SetCardGroupValue(cardInfo);
				// The effect is driven by the level's element, so the team cards are redrawn
				// against the current level each time.
				battleTeam[i].PlayAllelopathyEffect(curElementLevel.Element, this);
			}
			else if (battleTeam[i] != null)
			{
				battleTeam[i].StopEffect();
				battleTeam[i].SetCardGroupValue(null);
				Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
				battleTeam[i] = null;
			}
			battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
			i++;
		}
		while (i < 4)
		{
			battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
			i++;
		}
	}

	private void RefreshButtons(bool _showSweep)
	{
		btnSweep.gameObject.SetActive(_showSweep);
		// The grid is laid out again so the remaining buttons close the gap when the sweep button
		// is hidden or shown.
		btnGrid.Reposition();
	}

	private bool CheckFight()
	{
		// The checks run in this order: a missing level, no attempts left (with a fade tip), not
		// enough activity, then the equipment limit. The first one that fails stops the action.
		// Both fight and sweep depend on these checks.
		if (curElementLevel == null)
		{
			Debug.LogError("curElementLevel == null");
			return false;
		}
		int leftCount = Singleton<ElementLevelMgr>.Instance.GetLeftCount(curElementLevel.Element);
		if (leftCount == 0)
		{
			BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("TodayNoChance"));
			return false;
		}
		if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Activity, Singleton<ElementLevelMgr>.Instance.ActivityCost, true))
		{
			return false;
		}
		if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit())
		{
			return false;
		}
		return true;
	}

	// Callbacks
	protected void EnterTheFight()
	{
		if (!CheckFight())
		{
			return;
		}
		// When the team is not full, a confirmation prompt appears. One choice does nothing and
		// the other sends the same enter request as the full-team path.
		if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.CheckBattleNotFull())
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringNotFull"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, delegate
			{
				Singleton<ElementLevelMgr>.Instance.Send_C0561_EnterElemLevel(curElementLevel.ID);
			});
		}
		else
		{
			Singleton<ElementLevelMgr>.Instance.Send_C0561_EnterElemLevel(curElementLevel.ID);
		}
	}

	private void OnDoSweep()
	{
		if (!CheckFight())
		{
			return;
		}
		Singleton<ElementLevelMgr>.Instance.Send_C0566_SweepElemLevel(curElementLevel.ID);
	}

	private void S0560_QueryElemLevelInfo(NetworkPacket _packet)
	{
		S_QueryElemLevelInfo.data packetData = _packet.GetPacketData<S_QueryElemLevelInfo.data>();
		// A server reply carrying a group other than the one ElementLevelMgr holds closes this
		// window.
		if (Singleton<ElementLevelMgr>.Instance.groupID != packetData.group) {
			Close();
		}
	}

	private void OnPlayerActivityChange(NetworkPacket _msg)
	{
		RefreshLevelInfo();
	}

	private void OnGetCardInfoResult(NetworkPacket _msg)
	{
		RefreshTeamInfo();
	}

	private void S0565_ElemLevelSweepBtn(NetworkPacket _packet)
	{
		S_ElemLevelSweepBtn.data packetData = _packet.GetPacketData<S_ElemLevelSweepBtn.data>();
		RefreshButtons(packetData.success);
	}

	private void S0566_SweepElemLevel(NetworkPacket _packet)
	{
		S_SweepElemLevel.data packetData = _packet.GetPacketData<S_SweepElemLevel.data>();
		if (!packetData.success)
		{
			// A failed sweep shows an error prompt whose callback returns to the city main window,
			// and no effect is played.
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatError"), BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
			return;
		}
		// The NGUI shade stays on while the result effect plays. The OnFinished callback both
		// lifts it and runs the reward check.
		UIEffectControl.Instance.ShadeNGUI(true);
		UIEffect uIEffect = UINormalEffect.BeginEffect(this, resultEffectName, sweepRusultEffectGo);

		uIEffect.ForceBringToFront(10);
		EventDelegate.Set(uIEffect.OnFinished, delegate
		{
			Singleton<ElementLevelMgr>.Instance.DoCheckHasReward();
			UIEffectControl.Instance.ShadeNGUI(false);
		});
	}

    #region
    private void S0567_QueryElemLevelRank(NetworkPacket _packet)
    {
        OnRefreshpPointRank();
    }

    private void S0568_ElemLevelRankAwardPanel(NetworkPacket _packet)
    {
        BaseWindowWrapper<ElementRankRewardWindow>.Open();
    }
    #endregion


	private void OnDailyChalengeCountUpdate(params object[] _objs)
	{
		// The first argument is boxed as an int and cast to the enum. Only element-challenge
		// values refresh the remaining count.
		DailyRefresh_ValueType value = (DailyRefresh_ValueType)(int)_objs[0];
		if (PluginSingleton<DailyRefreshValueMgr>.Instance.CheckElementChallengeValue(value))
		{
			RefreshLeftTimes();
		}
	}

	private void OnUpdateActivityIcon(NetworkPacket _msg)
	{
		S_UpdateActivityIcon.data data = _msg.GetPacketData<S_UpdateActivityIcon.data>();
		RefActivity refData = RefActivity.GetRef(data.activity);
		// Activity icon updates refresh the count only for element-level activities. Unknown
		// activity IDs, which come back as null, are ignored.
		if (refData != null && refData.Type == ActivityType.ELEMENT_LEVEL_TYPE)
		{
			RefreshLeftTimes();
		}
	}

    // 点数排行
    #region 点数排行
    public void OnRefreshpPointRank()
    {
        if (!PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            return;
        }
        // Every row is hidden first, and then one row is filled and shown per entry, up to
        // rankCount. Entries past the 50th are skipped, and fewer entries leave the later rows
        // hidden.
        for (int i = 0; i < damageList.Count; ++i)
        {
            damageList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < Singleton<ElementLevelMgr>.Instance.elementPointInfoList.Count; ++i)
        {
            var item = Singleton<ElementLevelMgr>.Instance.elementPointInfoList[i];
            if (i < damageList.Count)
            {
                damageList[i].SetData(item);
                damageList[i].gameObject.SetActive(true);
            }
        }
        lbl_Score.text = GameMessage.GetLang("ElementWindow_Score", Singleton<ElementLevelMgr>.Instance.myScore);
        // A rank within rankCount shows the player's rank. Anything above it shows the "outside"
        // text with the cutoff. For example, rank 37 shows 37, while rank 120 shows the text with
        // 50.
        lbl_Rank.text = Singleton<ElementLevelMgr>.Instance.myRank <= rankCount ? GameMessage.GetLang("ElementWindow_RankIn", Singleton<ElementLevelMgr>.Instance.myRank) : GameMessage.GetLang("ElementWindow_RankOut", rankCount);

        table_PointRank.repositionNow = true;
    }

    /// <summary>
    /// Holds the label references for one rank row, bound to a cloned template by Init. SetData
    /// fills a row from one ElementPointInfo entry.
    /// </summary>
    public class PointRankGroup
    {
        private UILabelEx lbl_Rank;
        private UISprite spt_Rank;
        private UILabelEx lbl_Name;
        private UILabelEx lbl_Damage;
        public GameObject gameObject;
        public PointRankGroup()
        {
        }

        public void Init(GameObject _parent)
        {
            gameObject = _parent;
            lbl_Rank = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
            lbl_Name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            lbl_Damage = _parent.GetChildControl<UILabelEx>("Lbl_DPS");
        }

        public void SetData(ElementPointInfo _data)
        {
            lbl_Rank.text = ValueToString(_data.rank);
            lbl_Name.text = _data.playerName;
            lbl_Damage.text = _data.score.ToString();
        }

        /// <summary>
        /// Builds a key for each digit of the rank and joins them in order. For example, 12 gives
        /// "ArenaRank1ArenaRank2", and the result is put straight into the rank label.
        /// </summary>
        public string ValueToString(int _value)
        {
            string arg = string.Empty;
            string nameKey = "ArenaRank";
            string _numberStr = _value.ToString();
            int length = _numberStr.Length;
            for (int i = 0; i != length; ++i)
            {
                string name = nameKey + _numberStr[i];
                arg += name;
            }

            return arg;
        }
    }
    #endregion

}
