/*
 * Drives the main hub screen: function buttons, red-dot badges, team portraits, feature-unlock
 * animations and timed pop-ups. OnInitUIControlLogic binds prefab children once and fills the
 * tagLabel, unlockObject and effectPathName maps that the rest of the class indexes. OnPreOpen
 * subscribes to protocol packets, window messages and timers, and OnPreClose removes the same set.
 * OnOpen calls each refresh handler with null to load the current state. Badge counts go through
 * SetTag into tagCount, which RefreshToggle sums onto the collapse toggle's badge.
 */
using System;
using System.Collections.Generic;
using core.ProtoEnum;
using UnityEngine;

/// <summary>
/// Singleton window reached through BaseWindowWrapper&lt;MainWindow&gt;.instance; ShowFirstBuy
/// reads firstBtnType through that instance rather than through this.
/// </summary>
public class MainWindow : BaseWindowWrapper<MainWindow>
{
	private UIButton activity;

	/// <summary>
	/// Last count passed to SetTag for each badge. RefreshToggle sums these to build the
	/// collapsed-menu total, so a stale entry here shows up in that total.
	/// </summary>
	private Dictionary<TagType, int> tagCount = new Dictionary<TagType, int>();

	/// <summary>
	/// Badge label for each TagType, filled once in OnInitUIControlLogic. SetTag indexes it
	/// directly, so a TagType with no entry throws KeyNotFoundException.
	/// </summary>
	private Dictionary<TagType, UILabelEx> tagLabel = new Dictionary<TagType, UILabelEx>();

	private UIToggle toggleFunction;

	private UILabelEx functionTag;

	private UITweener horizontalTween;

	private UITweener verticalTween;

	private UIPanel horizontal;

	private UIGrid horizontalGrid;

	private UIButton level;

	private UIButton challenge;

	private UIButton arena;

	private UIButton guild;

	private UIButton friend;

	private UIButton team;

	private UIButton buttonBag;

	private UIButton btnRecyle;

	private UIButton btnGuardian;

	private UIButton btnAtlas;

	private UIPanel vertical;

	private UIGrid verticalGrid;

	private UIButton cultivate;

	private UIButton buttonHero;

	private UIButton buttonEquip;

	private UIButton buttonTask;

	private UIButton shop;

	private UIButton divination;

	private UIButton btnViewReward;

	private UIButton btnVURwdViewReward;

	private UIButtonEx btnChampionship;

	private UILabelEx lblChampionTime;

	private UIButton btnHappySeven;

	private UIButton btn_Boss;

	private UIButton userCenter;

	private UIButton btnFirstBuy;

	private UIButton rankButton;

	private UILabel lblRankRedFlag;

	/// <summary>
	/// Starts as a list of five null slots so Count is 5 before the init loop replaces each slot.
	/// Slots 0–3 show battle cards and slot 4 shows a reserve card.
	/// </summary>
	private List<ViewAvatarGroup> roleArray = new List<ViewAvatarGroup>(new ViewAvatarGroup[5]);

	/// <summary>
	/// Buttons and team slots hidden or shown by unlock state. The keys are also the candidates
	/// passed to PullReadyUnlock.
	/// </summary>
	private Dictionary<UnlockType, GameObject> unlockObject = new Dictionary<UnlockType, GameObject>();

	/// <summary>
	/// iTweenPath names used by UnlockEffectMiddle for the flying effect. Only the function-button
	/// unlocks have entries, not the team-position ones.
	/// </summary>
	private Dictionary<UnlockType, string> effectPathName = new Dictionary<UnlockType, string>();

	/// <summary>
	/// Unlock whose animation is currently playing. It is read by the three UnlockEffect steps
	/// across their OnFinished callbacks.
	/// </summary>
	private UnlockType currentUnlock;

	/// <summary>
	/// Decides what OnFirstBuyBtnClick opens. It is set only by OnSetFirstBuyBtnInfo.
	/// </summary>
	public FirstBtnInfo firstBtnType;

	/// <summary>
	/// Underscore-joined account and player summary that OnOpen builds and hands to
	/// processEnterGame.
	/// </summary>
	public string accountMSG;

	public int userCenterChildCount;

	/// <summary>
	/// Cleared the first time OnPreOpen schedules ShowFirstBuy, so the five-second first-buy pop-up
	/// is scheduled at most once per window instance, not once per open.
	/// </summary>
	private bool isShowFirstBuy = true;

	private OnlineRewardButtonUI onlineRwdButtonUI;

	private UILabelEx localTime;

	private UILabelEx lbl_ServerTime;

	/// <summary>
	/// True after ShowFirstBuy opened the first-buy window. It makes ShowFirstBuy skip
	/// ShowDirectBuy, and OnWindowClose clears it when that window closes.
	/// </summary>
	private bool isShowingFirstBuy;

	/// <summary>
	/// When true, OnPreOpen does not schedule ShowActNotice.
	/// </summary>
	public bool ActNoticeIsShowing;

	public MainWindow()
	{
	}

	/// <summary>
	/// Runs once when the prefab is loaded. Each badge label must be stored in tagLabel before
	/// OnResetEvent runs below, because SetTag indexes that map.
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
		toggleFunction = uiPrefab.GetChildControl<UIToggle>("Tge_Function");
		tagLabel[TagType.tag_toggle] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/Lbl_Tag");
		horizontalTween = uiPrefab.GetChildControl<UITweener>("Tge_Function/PanelHorizontal/Function");
		verticalTween = uiPrefab.GetChildControl<UITweener>("Tge_Function/PanelVertical/Function");
		// Set replaces any callbacks already on the toggle, so collapsing and expanding always
		// goes through RefreshToggle.
		EventDelegate.Set(toggleFunction.onChange, new EventDelegate.Callback(RefreshToggle));
		horizontal = uiPrefab.GetChildControl<UIPanel>("Tge_Function/PanelHorizontal");
		horizontalGrid = uiPrefab.GetChildControl<UIGrid>("Tge_Function/PanelHorizontal/Function");
		divination = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Divination");
		tagLabel[TagType.tag_divination] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Divination/Lbl_Tag");
		challenge = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Challenge");
		tagLabel[TagType.tag_challenge] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Challenge/Lbl_Tag");
		// Button and effect path share the same UnlockType key. UnlockEffectMiddle looks up
		// effectPathName with whatever key the animation chain is playing.
		unlockObject[UnlockType.Challenge] = challenge.gameObject;
		effectPathName[UnlockType.Challenge] = "UnlockType_Challenge";
		btnGuardian = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Guardian");
		tagLabel[TagType.tag_guardian] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Guardian/Lbl_Tag");
		unlockObject[UnlockType.GuardianUnlock] = btnGuardian.gameObject;
		effectPathName[UnlockType.GuardianUnlock] = "UnlockType_Guardian";
		arena = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Pvp");
		tagLabel[TagType.tag_arena] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Pvp/Lbl_Tag");
		unlockObject[UnlockType.Arena] = arena.gameObject;
		effectPathName[UnlockType.Arena] = "UnlockType_PVP";
		guild = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Guild");
		tagLabel[TagType.tag_guild] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Guild/Lbl_Tag");
		unlockObject[UnlockType.Guild] = guild.gameObject;
		effectPathName[UnlockType.Guild] = "UnlockType_Guild";
		tagLabel[TagType.tag_friend] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Friend/Lbl_Tag");
		friend = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Friend");
		team = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Team");
		tagLabel[TagType.tag_bag] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelHorizontal/Function/Btn_Bag/Lbl_Tag");
		buttonBag = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Bag");
		btnRecyle = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Recyle");
		unlockObject[UnlockType.Recycle] = btnRecyle.gameObject;
		effectPathName[UnlockType.Recycle] = "UnlockType_Recycle";
		EventDelegate.Set(divination.onClick, new EventDelegate.Callback(DefaultOpen.OpenDivinationWindow));
		EventDelegate.Set(challenge.onClick, new EventDelegate.Callback(OnOpenChallengeWindow));
		EventDelegate.Set(arena.onClick, new EventDelegate.Callback(DefaultOpen.OpenArenaSelectWindow));
		EventDelegate.Set(guild.onClick, new EventDelegate.Callback(DefaultOpen.OpenGuildWindow));
		EventDelegate.Set(friend.onClick, new EventDelegate.Callback(DefaultOpen.OnGameFriendWindow));
		EventDelegate.Set(team.onClick, new EventDelegate.Callback(DefaultOpen.OpenNormalTeamWindow));
		EventDelegate.Set(buttonBag.onClick, new EventDelegate.Callback(DefaultOpen.OpenBagWindow));
		EventDelegate.Set(btnRecyle.onClick, new EventDelegate.Callback(DefaultOpen.OpenRecyleWindow));
		EventDelegate.Set(btnGuardian.onClick, new EventDelegate.Callback(DefaultOpen.OpenGuardianWindow));
		btnAtlas = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelHorizontal/Function/Btn_Atlas");
		EventDelegate.Set(btnAtlas.onClick, new EventDelegate.Callback(DefaultOpen.OpenAtlasWindow));
		vertical = uiPrefab.GetChildControl<UIPanel>("Tge_Function/PanelVertical");
		verticalGrid = uiPrefab.GetChildControl<UIGrid>("Tge_Function/PanelVertical/Function");
		tagLabel[TagType.tag_cultivate] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Cultivate/Lbl_Tag");
		cultivate = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Cultivate");
		tagLabel[TagType.tag_hero] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Hero/Lbl_Tag");
		buttonHero = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Hero");
		tagLabel[TagType.tag_equip] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Equip/Lbl_Tag");
		buttonEquip = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Equip");
		unlockObject[UnlockType.Equip] = buttonEquip.gameObject;
		effectPathName[UnlockType.Equip] = "UnlockType_Equip";
		tagLabel[TagType.tag_task] = uiPrefab.GetChildControl<UILabelEx>("Tge_Function/PanelVertical/Function/Btn_Task/Lbl_Tag");
		buttonTask = uiPrefab.GetChildControl<UIButton>("Tge_Function/PanelVertical/Function/Btn_Task");
		unlockObject[UnlockType.TaskUnlock] = buttonTask.gameObject;
		effectPathName[UnlockType.TaskUnlock] = "UnlockType_Task";
		EventDelegate.Set(cultivate.onClick, new EventDelegate.Callback(DefaultOpen.OpenUpgradeWindow));
		EventDelegate.Set(buttonHero.onClick, new EventDelegate.Callback(DefaultOpen.OpenHeroWindow));
		EventDelegate.Set(buttonEquip.onClick, new EventDelegate.Callback(DefaultOpen.OpenEquipWindow));
		EventDelegate.Set(buttonTask.onClick, new EventDelegate.Callback(DefaultOpen.OpenTaskWindow));
		btnViewReward = uiPrefab.GetChildControl<UIButton>("Btn_ClimbTowerReward");
		btnViewReward.gameObject.SetActive(false);
		EventDelegate.Set(btnViewReward.onClick, new EventDelegate.Callback(OnRewardClick));
		btnVURwdViewReward = uiPrefab.GetChildControl<UIButton>("Btn_UpdateReward");
		btnVURwdViewReward.gameObject.SetActive(false);
		EventDelegate.Set(btnVURwdViewReward.onClick, new EventDelegate.Callback(OnVersionUpdateRwdView));
		activity = uiPrefab.GetChildControl<UIButton>("Btn_Activity");
		tagLabel[TagType.tag_activity] = uiPrefab.GetChildControl<UILabelEx>("Btn_Activity/Lbl_Tag");
		EventDelegate.Set(activity.onClick, new EventDelegate.Callback(DefaultOpen.OnOpenActivities));
		btnChampionship = uiPrefab.GetChildControl<UIButtonEx>("Btn_Championship");
		btnChampionship.gameObject.SetActive(false);
		EventDelegate.Set(btnChampionship.onClick, new EventDelegate.Callback(OnClickChampionshipBtn));
		lblChampionTime = uiPrefab.GetChildControl<UILabelEx>("Btn_Championship/Lbl_Time");
		lblChampionTime.gameObject.SetActive(false);
		tagLabel[TagType.tag_championshipReward] = uiPrefab.GetChildControl<UILabelEx>("Btn_Championship/Lbl_Tag");
		shop = uiPrefab.GetChildControl<UIButton>("Btn_Mall");
		EventDelegate.Set(shop.onClick, new EventDelegate.Callback(DefaultOpen.OpenMarketShopWindow));
		tagLabel[TagType.tag_shopMarket] = uiPrefab.GetChildControl<UILabelEx>("Btn_Mall/Lbl_Tag");
		level = uiPrefab.GetChildControl<UIButton>("Btn_GuanQia");
		EventDelegate.Set(level.onClick, new EventDelegate.Callback(DefaultOpen.OpenRiskLevelWindow));
		btnHappySeven = uiPrefab.GetChildControl<UIButtonEx>("Btn_HappySeven");
		EventDelegate.Set(btnHappySeven.onClick, new EventDelegate.Callback(DefaultOpen.OpenHappySevenWindow));
		tagLabel[TagType.tag_happySeven] = uiPrefab.GetChildControl<UILabelEx>("Btn_HappySeven/Lbl_Tag");
		btnHappySeven.gameObject.SetActive(true);
		// roleArray.Count is 5 here because of the pre-sized list. Each group binds to
		// TeamRoleInfo_0 to TeamRoleInfo_4 and starts empty.
		for (int i = 0; i < roleArray.Count; i++)
		{
			roleArray[i] = new ViewAvatarGroup();
			string childPath = $"TeamRoleInfo_{i}";
			roleArray[i].InitGroup(uiPrefab.GetChildControl<Transform>(childPath).gameObject);
			roleArray[i].SetCardGroupValue(null, 0);
		}
		// Team positions 2–4 take part in unlocking through the parent object of the matching
		// portrait slot.
		unlockObject[UnlockType.TeamPosition2] = roleArray[2].parent;
		unlockObject[UnlockType.TeamPosition3] = roleArray[3].parent;
		unlockObject[UnlockType.TeamPosition4] = roleArray[4].parent;
		tagLabel[TagType.tag_boss] = uiPrefab.GetChildControl<UILabelEx>("Btn_Boss/Lbl_Tag");
		btn_Boss = uiPrefab.GetChildControl<UIButton>("Btn_Boss");
		// Add appends to the click list, unlike the Set calls above that replace it.
		EventDelegate.Add(btn_Boss.onClick, new EventDelegate.Callback(DefaultOpen.OpenBossLevelWindow));
		// Zeroes the listed badges now that every one of their labels has been looked up.
		OnResetEvent();
		subUIPanels.Add(horizontal);
		subUIPanels.Add(vertical);
		subUIPanels.Add(uiPanel);
		userCenter = uiPrefab.GetChildControl<UIButton>("Btn_User");
		// Btn_User may be absent from the prefab. The button is shown only when the platform SDK
		// reports at least one user-center entry.
		if (userCenter != null)
		{
			EventDelegate.Set(userCenter.onClick, new EventDelegate.Callback(BaseWindowWrapper<UserHomeWindow>.Open));
			userCenterChildCount = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKUserCenterAmount();
			if (userCenterChildCount > 0)
			{
				userCenter.gameObject.SetActive(true);
			}
			else
			{
				userCenter.gameObject.SetActive(false);
			}
		}
		onlineRwdButtonUI = new OnlineRewardButtonUI(uiPrefab.GetChildControl<Transform>("Btn_OnlineTime").gameObject);
		UISprite childControl = uiPrefab.GetChildControl<UISprite>("Btn_OnlineTime/Spt_Bg");
		// Clears the sprite's anchor targets so its position no longer follows an anchor.
		childControl.SetAnchor((GameObject)null, 0, 0, 0, 0);
		btnFirstBuy = uiPrefab.GetChildControl<UIButton>("Btn_FirstBuy");
		EventDelegate.Add(btnFirstBuy.onClick, new EventDelegate.Callback(OnFirstBuyBtnClick));
		rankButton = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
		lblRankRedFlag = uiPrefab.GetChildControl<UILabel>("Btn_Rank/Lbl_Tag");
		EventDelegate.Add(rankButton.onClick, () => BaseWindowWrapper<AllRankWindow>.instance.OpenWindow(UnlockType.UT_AllRank));
		// Registered here, not in OnPreOpen, so OnWindowClose stays subscribed while this window
		// is closed.
		WinMsg.RegisterMsg(WinMsgType.WindowClose, OnWindowClose);
		if (PluginSingleton<VersionMgr>.Instance.ruLocalTimeShow)
		{
			// localTime and lbl_ServerTime are assigned only under these flags. UpdateInSecond and
			// RefreshTime check the same flags before writing to them.
			localTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
			localTime.gameObject.SetActive(true);
		}
		if (PluginSingleton<VersionMgr>.Instance.enUseSeverTime)
		{
			lbl_ServerTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		}
	}

	/// <summary>
	/// Both branches can run, so one click may open the climb-tower reward window and also pass the
	/// mercenary rewards to MainRewardWindow.
	/// </summary>
	private void OnRewardClick()
	{
		if (PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.waitSweepReward)
		{
			BaseWindowWrapper<ClimbTowerReward>.instance.OpenWnd(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.beginSweepLevel);
		}
		if (PluginSingleton<FriendMercenaryMgr>.Instance.rewardList.Count != 0)
		{
			BaseWindowWrapper<MainRewardWindow>.instance.SetData(PluginSingleton<FriendMercenaryMgr>.Instance.rewardList);
		}
	}

	/// <summary>
	/// Any firstBtnType other than the two handled cases does nothing.
	/// </summary>
	private void OnFirstBuyBtnClick()
	{
		switch (firstBtnType)
		{
		case FirstBtnInfo.FB_FirstBuy:
			BaseWindowWrapper<FirstBuyWindow>.instance.enterPoint = EnterPoint.MainWindow;
			DefaultOpen.OpenFirstBuyWindow();
			break;
		case FirstBtnInfo.FB_Recharge:
			DefaultOpen.OpenRechargeWindow();
			break;
		}
	}

	/// <summary>
	/// An already-fetched reward only logs an error; any other status opens the update-reward
	/// window.
	/// </summary>
	private void OnVersionUpdateRwdView()
	{
		if (PluginSingleton<ActivityMgr>.Instance.versionUpdateRwdInfo.status == FetchStatus.AlreadyFetch)
		{
			Debug.LogError("状态错误中,客户端板本更新奖励领取后,此按钮应该是隐藏状态中");
		}
		else
		{
			BaseWindowWrapper<UpdateRewardWindow>.instance.OpenWnd();
		}
	}

	/// <summary>
	/// The order of checks matters. An ended event with no reward and no fight in progress hides
	/// the entry and shows a tip. Otherwise, a running event with autoFight on opens the reward
	/// window. Every other case opens the main championship window.
	/// </summary>
	private void OnClickChampionshipBtn()
	{
		bool flag = Singleton<ChampionshipMgr>.Instance.IsExistReward();
		bool flag2 = Singleton<ChampionshipMgr>.Instance.playerInfo.autoFight;
		if (Singleton<ChampionshipMgr>.Instance.IsChampionshipEnd() && !flag && !Singleton<ChampionshipMgr>.Instance.IsStillFighting())
		{
			GameMessage.ShowMessage("ChampionShip_EndTip2");
			btnChampionship.gameObject.SetActive(false);
		}
		else if (Singleton<ChampionshipMgr>.Instance.activtyInfo.IsBeginning() && flag2)
		{
			BaseWindowWrapper<ChampionshipRewardWindow>.Open();
		}
		else
		{
			DefaultOpen.OpenChampionshipWindow();
		}
	}

	private void OnOpenChallengeWindow()
	{
		DefaultOpen.OpenChallengeWindow();
	}

	/// <summary>
	/// Calls the base class first, then clears eight of the badges. It runs during init and
	/// whenever the base class resets events.
	/// </summary>
	protected override void OnResetEvent()
	{
		base.OnResetEvent();
		SetTag(TagType.tag_cultivate, 0);
		SetTag(TagType.tag_bag, 0);
		SetTag(TagType.tag_equip, 0);
		SetTag(TagType.tag_friend, 0);
		SetTag(TagType.tag_arena, 0);
		SetTag(TagType.tag_guild, 0);
		SetTag(TagType.tag_happySeven, 0);
		SetTag(TagType.tag_guardian, 0);
	}

	/// <summary>
	/// Every registration here has a matching removal in OnPreClose. A handler added without one
	/// would keep firing while the window is closed.
	/// </summary>
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnRefreshToBattleTeam, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 12, OnRefreshToBattleTeam, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 64, OnS0540_QueryEndlessInfo, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 37, OnTeamLevelChange, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x44, 0x22, OnQueryCommissionInfo, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(4, 2, RefreshDailyValue, false);
		// The App Store score request is sent on each open while openAppstoreScore is set.
		if (PluginSingleton<VersionMgr>.Instance.openAppstoreScore)
		{
			SendShowAppStoreWnd();
		}
		if (isShowFirstBuy && PluginSingleton<VersionMgr>.Instance.firstBuyTips)
		{
			isShowFirstBuy = false;
			// ShowFirstBuy unregisters itself when it runs, so this fires on the first five-second
			// tick only.
			OnTimeMsg.RegisterMsg(OnTimeMsgType.FIVE_SECOND, ShowFirstBuy);
		}
		if (Singleton<GameGuideMgr>.Instance.curGroup == 0 && PluginSingleton<VersionMgr>.Instance.enActNotice && !ActNoticeIsShowing)
		{
			OnTimeMsg.RegisterMsg(OnTimeMsgType.FIVE_SECOND, ShowActNotice);
		}
		WinMsg.RegisterMsg(WinMsgType.WM_UnlockFunction, OnUpdateChallengeCount);
		WinMsg.RegisterMsg(WinMsgType.UpdateTaskCount, OnUpdateTaskCount);
		WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
		WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
		if (PluginSingleton<VersionMgr>.Instance.jpFriendActionRemind)
		{
			WinMsg.RegisterMsg(WinMsgType.WM_Friend, OnUpdateFriendListCount);
		}
		WinMsg.RegisterMsg(WinMsgType.WM_Achivement, OnUpdateChallengeCount);
		WinMsg.RegisterMsg(WinMsgType.UpdateBossLevel, OnUpdateBossLevel);
		WinMsg.RegisterMsg(WinMsgType.WM_Guide, RefreshGuideLevel);
		WinMsg.RegisterMsg(WinMsgType.UpdateChampionshipEntry, OnUpdateChampionshipEntry);
		WinMsg.RegisterMsg(WinMsgType.WM_ChampionshipReward, OnChampionshipReward);
		WinMsg.RegisterMsg(WinMsgType.UpdateHappySeven, OnUpdateHappySeven);
		WinMsg.RegisterMsg(WinMsgType.ShopMarketUpdate, OnUpdateShopmarket);
		WinMsg.RegisterMsg(WinMsgType.OpenVipUpgrade, OnOpenVipUpgrade);
		WinMsg.RegisterMsg(WinMsgType.UpdataGuardianInfo, OnUpdateGuardian);
		// OnReturn is what OnClickReturn triggers while this window is open.
		EventDelegate.Add(Launch.OnClickReturn, new EventDelegate.Callback(OnReturn));
		Launch.TimerInSecond += new EventDelegate.Callback(UpdateInSecond);
		ActivityMgr.onVUActivityIconEvent += OnVUActivityIconEvent;
		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.TW_Main);
		// The button's visibility comes from the VersionMgr flag. Its mode comes from whether the
		// first crystal purchase has been made.
		OnSetFirstBuyBtnShow(PluginSingleton<VersionMgr>.Instance.oenFirstBuy);
		OnSetFirstBuyBtnInfo(!Singleton<ShopBuyCrystalMgr>.Instance.isFirstBuyCrystal);
		onlineRwdButtonUI.OnPreOpen();
		// RefreshChampionshipTime runs through the label's UpdateCallBack as well as on
		// championship entry updates.
		EventDelegate.Add(lblChampionTime.UpdateCallBack, new EventDelegate.Callback(RefreshChampionshipTime));
		if (Singleton<GameGuideMgr>.Instance.curGroup == 0 && PluginSingleton<VersionMgr>.Instance.enActNotice && !ActNoticeIsShowing)
		{
			OnTimeMsg.RegisterMsg(OnTimeMsgType.FIVE_SECOND, ShowActNotice);
		}
		if (PluginSingleton<VersionMgr>.Instance.enUseSeverTime)
		{
			EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(RefreshTime));
		}
		PluginSingleton<PlayerInforMgr>.Instance.Send_QueryAdditionBuff();
		if (PluginSingleton<VersionMgr>.Instance.enUseSeverTime)
		{
			EventDelegate.Add(WindowManager.Instance.onUpdate, new EventDelegate.Callback(RefreshTime));
		}
	}

	/// <summary>
	/// Messages and packets may have arrived while the window was closed. Each refresh handler is
	/// called once with null to rebuild the current state, and the handlers ignore their argument.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();
		RefreshViewRewardState();
		RefreshVersionUpdateReward();
		CheckEffectView();
		OnRefreshToBattleTeam(null);
		OnUpdateTaskCount(null);
		OnUpdateItem(null);
		OnUpdateActivityCount(null);
		OnChampionshipReward(null);
		OnUpdateChampionshipEntry(null);
		if (PluginSingleton<VersionMgr>.Instance.jpFriendActionRemind)
		{
			OnUpdateFriendListCount(null);
		}
		OnUpdateChallengeCount(null);
		OnUpdateBossLevel(null);
		RefreshGuideLevel(null);
		OnUpdateHappySeven(null);
		OnUpdateShopmarket(null);
		OnUpdateGuardian(null);
		// Setting the toggle to true fires onChange, which runs RefreshToggle, clears the toggle
		// badge and starts the expanded-menu effects.
		toggleFunction.value = true;
		UIWidgetEffect.BeginEffect(this, "UI_LevelButton", level.gameObject, false);
		BaseWindowWrapper<WallpaperInfoWindow>.instance.OnSetSwitch(true);
		// The wallpaper window is opened only if it is not already open and has entries queued to
		// show.
		if (!BaseWindowWrapper<WallpaperInfoWindow>.instance.hasOpen && BaseWindowWrapper<WallpaperInfoWindow>.instance.OnGetToShowCount() > 0)
		{
			BaseWindowWrapper<WallpaperInfoWindow>.Open();
		}
		if (!Singleton<ShopBuyCrystalMgr>.Instance.isFirstBuyCrystal && PluginSingleton<VersionMgr>.Instance.oenFirstBuy)
		{
			UINormalEffect.BeginEffect(this, "UI_FirstRecharge", btnFirstBuy.gameObject, 0f, 0f, false);
		}
		accountMSG = $"{Singleton<Account_ThirdPlatform>.Instance.UserID}_{PluginSingleton<PlayerInforMgr>.Instance.creatSelectId}_{PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id}_{PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name}_{PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel}_{Singleton<LoginMgr>.Instance.selectServer}_{Singleton<LoginMgr>.Instance.serverName}";
		PluginSingleton<ThirdPlatformMgr>.Instance.processEnterGame(accountMSG);
		// The record of opened windows is cleared whenever the hub opens.
		WindowManager.Instance.recordOpenList.Clear();
		// isCheckBindStatue is never reset here, so the two SDK config queries run at most once
		// per session, and only with Facebook enabled.
		if (PluginSingleton<VersionMgr>.Instance.enFaceBook && !PluginSingleton<PlayerInforMgr>.Instance.isCheckBindStatue)
		{
			PluginSingleton<PlayerInforMgr>.Instance.isCheckBindStatue = true;
			PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_2");
			PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_3");
		}
		RefreshDailyValue(null);
	}

	/// <summary>
	/// Undoes OnPreOpen. A delegate built from the same method compares equal, so each removal
	/// matches the instance that was added.
	/// </summary>
	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnRefreshToBattleTeam);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 12, OnRefreshToBattleTeam);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 64, OnS0540_QueryEndlessInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 37, OnTeamLevelChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x44, 0x22, OnQueryCommissionInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(4, 2, RefreshDailyValue);
		Launch.TimerInSecond -= new EventDelegate.Callback(UpdateInSecond);
		ActivityMgr.onVUActivityIconEvent -= OnVUActivityIconEvent;
		WinMsg.UnregisterMsg(WinMsgType.WM_UnlockFunction, OnUpdateChallengeCount);
		WinMsg.UnregisterMsg(WinMsgType.UpdateTaskCount, OnUpdateTaskCount);
		WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
		WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
		if (PluginSingleton<VersionMgr>.Instance.jpFriendActionRemind)
		{
			WinMsg.UnregisterMsg(WinMsgType.WM_Friend, OnUpdateFriendListCount);
		}
		WinMsg.UnregisterMsg(WinMsgType.WM_Achivement, OnUpdateChallengeCount);
		WinMsg.UnregisterMsg(WinMsgType.UpdateBossLevel, OnUpdateBossLevel);
		WinMsg.UnregisterMsg(WinMsgType.WM_Guide, RefreshGuideLevel);
		WinMsg.UnregisterMsg(WinMsgType.UpdateChampionshipEntry, OnUpdateChampionshipEntry);
		WinMsg.UnregisterMsg(WinMsgType.WM_ChampionshipReward, OnChampionshipReward);
		WinMsg.UnregisterMsg(WinMsgType.UpdateHappySeven, OnUpdateHappySeven);
		WinMsg.UnregisterMsg(WinMsgType.ShopMarketUpdate, OnUpdateShopmarket);
		WinMsg.UnregisterMsg(WinMsgType.OpenVipUpgrade, OnOpenVipUpgrade);
		WinMsg.UnregisterMsg(WinMsgType.UpdataGuardianInfo, OnUpdateGuardian);
		EventDelegate.Remove(Launch.OnClickReturn, new EventDelegate.Callback(OnReturn));
		onlineRwdButtonUI.OnPreClose();
		// Stops the guide-message timer that RefreshGuideLevel may have started.
		TimerCallBack.StopTimer("GuildLevelButton");
		EventDelegate.Remove(lblChampionTime.UpdateCallBack, new EventDelegate.Callback(RefreshChampionshipTime));
		if (PluginSingleton<VersionMgr>.Instance.enUseSeverTime)
		{
			EventDelegate.Remove(WindowManager.Instance.onUpdate, new EventDelegate.Callback(RefreshTime));
		}
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Clears every portrait when closing. OnRefreshToBattleTeam refills them on the next open.
		for (int i = 0; i < roleArray.Count; i++)
		{
			roleArray[i].SetCardGroupValue(null, 0);
		}
		// Turns the unlock shade off in case the window closes in the middle of an unlock
		// animation.
		UIEffectControl.Instance.ShadeNGUI(false);
		BaseWindowWrapper<WallpaperInfoWindow>.instance.OnSetSwitch(false);
		BaseWindowWrapper<WallpaperInfoWindow>.instance.OnClearList();
		if (!Singleton<ShopBuyCrystalMgr>.Instance.isFirstBuyCrystal && PluginSingleton<VersionMgr>.Instance.oenFirstBuy)
		{
			UINormalEffect.StopEffect(btnFirstBuy.gameObject);
		}
	}

	/// <summary>
	/// Back-button handler. Unless SDK config "14" equals "1", the player must confirm in a prompt
	/// whose confirm action is processExitGame. Otherwise the game exits at once.
	/// </summary>
	public override void OnReturn()
	{
		if (PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("14") != "1")
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Exist_Tips"), GameMessage.GetLang("ExitGame"), GameMessage.GetLang("$cancel"), PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame, UnityEngineExtends.DoNothing, false);
		}
		else
		{
			PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame();
		}
	}

	/// <summary>
	/// Plays both tweens toward the collapsed state when the toggle is off. In that state the
	/// toggle badge shows the sum of all other badges except activity and boss, which sit outside
	/// the menu. Example: task 2, bag 1, activity 1 gives a toggle count of 3. When expanded the
	/// toggle badge is cleared.
	/// </summary>
	private void RefreshToggle()
	{
		horizontalTween.Play(!toggleFunction.value);
		verticalTween.Play(!toggleFunction.value);
		if (!toggleFunction.value)
		{
			int num = 0;
			// tag_toggle is skipped so the total never includes its own previous value.
			foreach (KeyValuePair<TagType, int> item in tagCount)
			{
				switch (item.Key)
				{
				case TagType.tag_toggle:
				case TagType.tag_activity:
				case TagType.tag_boss:
					break;
				default:
					num += item.Value;
					break;
				}
			}
			SetTag(TagType.tag_toggle, num);
		}
		else
		{
			SetTag(TagType.tag_toggle, 0);
		}
		RefreshFunctionEffect(toggleFunction.value);
	}

	/// <summary>
	/// Starts at most one pending unlock animation per call. PullReadyUnlock chooses among the
	/// unlockObject keys and returns Invalid when none is pending. UnlockEffectEnd calls back into
	/// this method, so several pending unlocks play one after another until none is left.
	/// </summary>
	public void CheckEffectView()
	{
		currentUnlock = PluginSingleton<UnlockFunctionMgr>.Instance.PullReadyUnlock(new List<UnlockType>(unlockObject.Keys));
		// Sub-features of equipment and hero growth being ready put a guide circle on the
		// Challenge button, but only once Challenge itself is unlocked.
		if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.Promotion) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.chip) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.Fuse) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.EquipmentUp) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.EquipmentCirculation))
		{
			if (PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.Challenge))
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", challenge.gameObject);
			}
		}
		if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.arena_league) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.arena_leagueReward) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.arena_championship) || PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyUnlock(UnlockType.championship_create))
		{
			if (PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(UnlockType.Arena))
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", arena.gameObject);
			}
		}
		// Resets every unlockable object's tween before any new unlock animation is started.
		foreach (KeyValuePair<UnlockType, GameObject> item in unlockObject)
		{
			item.Value.BeginTween(true, true);
		}
		if (currentUnlock != UnlockType.Invalid)
		{
			// The unlock is marked finished before the animation, so it is not picked again when
			// the chain re-enters this method.
			PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(currentUnlock);
			UnlockEffectFirst();
		}
		// Visibility follows each object's unlock state, and the grids are then repositioned so
		// hidden buttons leave no gaps.
		foreach (KeyValuePair<UnlockType, GameObject> item2 in unlockObject)
		{
			item2.Value.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.CheckUnlock(item2.Key));
		}
		horizontalGrid.Reposition();
		verticalGrid.Reposition();
	}

	/// <summary>
	/// First step of the chain: it shades the UI and plays the first effect. Function-button
	/// unlocks also fade the button in from alpha 0 over 0.5 s. Team slots play the position effect
	/// with a 1.5 value instead. Each case hands off to UnlockEffectMiddle through OnFinished.
	/// </summary>
	private void UnlockEffectFirst()
	{
		UIEffectControl.Instance.ShadeNGUI(true);
		switch (currentUnlock)
		{
		case UnlockType.Arena:
		case UnlockType.Guild:
		case UnlockType.Recycle:
		case UnlockType.Challenge:
		case UnlockType.Equip:
		case UnlockType.TaskUnlock:
		case UnlockType.GuardianUnlock:
		{
			SoundManager.instance.PlaySound("UI_UnlockFunction_1");
			UINormalEffect uINormalEffect2 = UINormalEffect.BeginEffect(this, "UI_UnlockFunction_1", toggleFunction.gameObject, 0f, 0.2f, true);
			EventDelegate.Add(uINormalEffect2.OnFinished, new EventDelegate.Callback(UnlockEffectMiddle));
			TweenAlpha tweenAlpha = TweenAlpha.Begin(unlockObject[currentUnlock], 0.5f, 1f);
			tweenAlpha.from = 0f;
			unlockObject[currentUnlock].ResetTween(true);
			break;
		}
		case UnlockType.TeamPosition2:
		case UnlockType.TeamPosition3:
		case UnlockType.TeamPosition4:
		{
			UINormalEffect uINormalEffect = UINormalEffect.BeginEffect(this, "UI_UnlockPosition_1", unlockObject[currentUnlock], 0f, 1.5f, true);
			EventDelegate.Add(uINormalEffect.OnFinished, new EventDelegate.Callback(UnlockEffectMiddle));
			break;
		}
		}
	}

	/// <summary>
	/// Function unlocks fly an effect along the iTweenPath stored in effectPathName for
	/// currentUnlock, then continue to UnlockEffectEnd. Team positions skip straight to
	/// UnlockEffectEnd.
	/// </summary>
	private void UnlockEffectMiddle()
	{
		switch (currentUnlock)
		{
		case UnlockType.Arena:
		case UnlockType.Guild:
		case UnlockType.Recycle:
		case UnlockType.Challenge:
		case UnlockType.Equip:
		case UnlockType.Invalid:
		case UnlockType.TaskUnlock:
		case UnlockType.GuardianUnlock:
		{
			SoundManager.instance.PlaySound("UI_UnlockFunction_2", 0.5f);
			// effectPathName is indexed directly, so currentUnlock must be one of the keys added
			// in OnInitUIControlLogic for this lookup to succeed.
			UIPathEffect uIPathEffect = UIPathEffect.BeginEffect(this, "UI_UnlockFunction_2", toggleFunction.gameObject, iTween.Hash("path", iTweenPath.GetPath(effectPathName[currentUnlock]), "time", 1f, "delay", 0.5f));
			EventDelegate.Add(uIPathEffect.OnFinished, new EventDelegate.Callback(UnlockEffectEnd));
			break;
		}
		case UnlockType.TeamPosition2:
		case UnlockType.TeamPosition3:
		case UnlockType.TeamPosition4:
			UnlockEffectEnd();
			break;
		}
	}

	/// <summary>
	/// Final step: it plays the landing effect and guide circle on the unlocked button, removes the
	/// shade and announces the unlock through WM_UnlockFunction, which also reaches
	/// OnUpdateChallengeCount. It then calls CheckEffectView to start any next pending unlock.
	/// </summary>
	private void UnlockEffectEnd()
	{
		switch (currentUnlock)
		{
		case UnlockType.Arena:
		case UnlockType.Guild:
		case UnlockType.Recycle:
		case UnlockType.Challenge:
		case UnlockType.Equip:
		case UnlockType.Invalid:
		case UnlockType.TaskUnlock:
		case UnlockType.GuardianUnlock:
			unlockObject[currentUnlock].BeginTween(true, true);
			SoundManager.instance.PlaySound("UI_UnlockFunction_3");
			UINormalEffect.BeginEffect(this, "UI_UnlockFunction_3", unlockObject[currentUnlock], 0f, 0f, true);
			UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", unlockObject[currentUnlock]);
			break;
		case UnlockType.TeamPosition2:
		case UnlockType.TeamPosition3:
		case UnlockType.TeamPosition4:
			break;
		}
		UIEffectControl.Instance.ShadeNGUI(false);
		WinMsg.SendMsg(WinMsgType.WM_UnlockFunction, currentUnlock.ToString());
		CheckEffectView();
	}

	/// <summary>
	/// Task badge is the sum of reachable counts from regular tasks and two achievement categories.
	/// For example, 1 + 2 + 0 gives 3. It then recomputes the toggle total.
	/// </summary>
	private void OnUpdateTaskCount(object[] _objs)
	{
		int num = 0;
		num += Singleton<TaskMgr>.Instance.GetReachCnt();
		num += Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.ch);
		num += Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.daily);
		SetTag(TagType.tag_task, num);
		RefreshToggle();
	}

	private void RefreshBagTag()
	{
		int num = 0;
		num += PluginSingleton<ItemMgr>.Instance.GetBagCanMerge();
		SetTag(TagType.tag_bag, num);
	}

	/// <summary>
	/// One point for each condition: a rune to equip, a star-up and a quality-up. The hero badge
	/// therefore ranges from 0 to 3.
	/// </summary>
	private void RefreshHeroTag()
	{
		int num = 0;
		if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasRuneToTeam())
		{
			num++;
		}
		if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanStarUp())
		{
			num++;
		}
		if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanQualityUp())
		{
			num++;
		}
		SetTag(TagType.tag_hero, num);
	}

	private void RefreshCultivateTag()
	{
	}

	/// <summary>
	/// Divination badge counts the two free draws, 0 to 2. The same message also refreshes the
	/// hero, bag and cultivate badges before the toggle total.
	/// </summary>
	private void OnUpdateItem(object[] _objs)
	{
		int num = 0;
		if (Singleton<LotteryMgr>.Instance.rareFree)
		{
			num++;
		}
		if (Singleton<LotteryMgr>.Instance.elementFree)
		{
			num++;
		}
		SetTag(TagType.tag_divination, num);
		RefreshHeroTag();
		RefreshBagTag();
		RefreshCultivateTag();
		RefreshToggle();
	}

	/// <summary>
	/// Updates two badges at once: activity (0 or 1) and guild. The guild badge adds up to three
	/// points, but only when guildInfo.sid is above 0.
	/// </summary>
	private void OnUpdateActivityCount(object[] _objs)
	{
		int num = 0;
		if (PluginSingleton<ActivityMgr>.Instance.CheckActivityRedTagShow())
		{
			num++;
		}
		SetTag(TagType.tag_activity, num);
		num = 0;
		if (PluginSingleton<GuildMgr>.Instance.guildInfo.sid > 0)
		{
			if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.GUILD))
			{
				num++;
			}
			if (PluginSingleton<GuildMgr>.Instance.ShowTotalTip())
			{
				num++;
			}
			// Counts as pending while today's claimed welfare rewards are below the allowed times.
			// For example, 2 allowed and 1 claimed adds a point.
			if (PluginSingleton<GeneralDefine>.Instance.WelfarePrizeRecieveTimes > PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DailyRefresh_GuildWelfareRwd))
			{
				num++;
			}
		}
		SetTag(TagType.tag_guild, num);
	}

	private void OnChampionshipReward(object[] _objs)
	{
		int num = 0;
		if (Singleton<ChampionshipMgr>.Instance.playerInfo.rewardStatus)
		{
			num++;
		}
		SetTag(TagType.tag_championshipReward, num);
	}

	/// <summary>
	/// The entry is shown while the event is within its display time, has an unclaimed reward, or
	/// still has fighting in progress. The time label is refreshed on each update.
	/// </summary>
	private void OnUpdateChampionshipEntry(object[] _objs)
	{
		bool flag = Singleton<ChampionshipMgr>.Instance.IsTimeToShow();
		bool flag2 = Singleton<ChampionshipMgr>.Instance.IsExistReward();
		bool flag3 = Singleton<ChampionshipMgr>.Instance.IsStillFighting();
		btnChampionship.gameObject.SetActive(flag || flag2 || flag3);
		RefreshChampionshipTime();
	}

	private void OnUpdateHappySeven(object[] _objs)
	{
		IconShowType iconShowType = PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.SevenDayWelfare);
		btnHappySeven.gameObject.SetActive(iconShowType != IconShowType.IST_HIDE);
		// Only IST_RedPoint lights the badge. Any other non-hidden type shows the button and
		// effect without a badge.
		SetTag(TagType.tag_happySeven, (iconShowType == IconShowType.IST_RedPoint) ? 1 : 0);
		if (iconShowType != IconShowType.IST_HIDE)
		{
			UIWidgetEffect.BeginEffect(this, "UI_HappyServen", btnHappySeven.gameObject);
		}
		else
		{
			UIWidgetEffect.StopEffect(btnHappySeven.gameObject);
		}
	}

	/// <summary>
	/// The VIP-privilege guide runs once. Finishing guide group 49 makes AlreadyGuide true on later
	/// calls.
	/// </summary>
	private void OnOpenVipUpgrade(object[] _objs)
	{
		if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(49))
		{
			BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("PrivilegeTip");
			UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", shop.gameObject);
			Singleton<GameGuideMgr>.Instance.FinishGuideGroup(49, true);
		}
	}

	/// <summary>
	/// Shop badge adds the market's own red-tag count plus one each for an unseen new gift and any
	/// fetchable item. It then refreshes the activity and guild badges.
	/// </summary>
	private void OnUpdateShopmarket(object[] _objs)
	{
		int num = 0;
		num += PluginSingleton<ShopMarketMgr>.Instance.GetRedTagCount();
		if (PluginSingleton<ShopMarketMgr>.Instance.viewNewGift)
		{
			num++;
		}
		if (PluginSingleton<PlayerInforMgr>.Instance.CheckHasAnyFetch())
		{
			num++;
		}
		SetTag(TagType.tag_shopMarket, num);
		OnUpdateActivityCount(null);
	}

	private void OnUpdateGuardian(object[] _objs)
	{
		int num = 0;
		if (PluginSingleton<GuardianMgr>.Instance.IsGuardianCanUpDate() || PluginSingleton<GuardianMgr>.Instance.IsGuardianChipReadyCompand())
		{
			num++;
		}
		SetTag(TagType.tag_guardian, num);
	}

	/// <summary>
	/// beginRemain is compared with 86400, the number of seconds in a day, to pick the format. For
	/// example, 3600 uses SecondsToTime_Twe and 90000 uses SecondsToTime_One. Before the start it
	/// shows a white countdown. When running and not applied it shows green sign-up text. When
	/// ended with a reward it shows green reward text. Otherwise the label is hidden.
	/// </summary>
	private void RefreshChampionshipTime()
	{
		int beginRemain = Singleton<ChampionshipMgr>.Instance.GetBeginRemain();
		bool flag = Singleton<ChampionshipMgr>.Instance.activtyInfo.IsEnd();
		lblChampionTime.gameObject.SetActive(true);
		if (beginRemain > 0)
		{
			lblChampionTime.gameObject.SetActive(true);
			lblChampionTime.color = Color.white;
			string text = string.Empty;
			text = ((beginRemain < 86400) ? TimeUtil.SecondsToTime_Twe(beginRemain) : TimeUtil.SecondsToTime_One(beginRemain));
			lblChampionTime.text = GameMessage.GetLang("ChampionShip_OpenTip", text);
		}
		else if (!flag && !Singleton<ChampionshipMgr>.Instance.playerInfo.applyStatus)
		{
			lblChampionTime.gameObject.SetActive(true);
			lblChampionTime.text = GameMessage.GetLang("ChampionShip_CanSignup");
			lblChampionTime.color = Color.green;
		}
		else if (flag && Singleton<ChampionshipMgr>.Instance.playerInfo.rewardStatus)
		{
			lblChampionTime.gameObject.SetActive(true);
			lblChampionTime.text = GameMessage.GetLang("CanGetReward");
			lblChampionTime.color = Color.green;
		}
		else
		{
			lblChampionTime.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Badge is 1 if any friend can send or receive, or if there are pending requests. Because the
	/// check sits inside the loop over friendList, an empty friend list leaves it 0 even when
	/// requests are waiting.
	/// </summary>
	public void OnUpdateFriendListCount(object[] _objs)
	{
		int count = PluginSingleton<FriendMgr>.Instance.friendReqList.Count;
		int num = 0;
		foreach (core.FriendInfo.data current in PluginSingleton<FriendMgr>.Instance.friendList)
		{
			if (current.recvEnable || count > 0 || current.sendEnable)
			{
				num = 1;
				break;
			}
			num = 0;
		}
		SetTag(TagType.tag_friend, num);
	}

	private void OnUpdateChallengeCount(object[] _objs)
	{
		int num = 0;
		if (PluginSingleton<ChallengeMgr>.Instance.CaluChallengeCnt() > 0)
		{
			num++;
		}
		SetTag(TagType.tag_challenge, num);
		RefreshToggle();
	}

	/// <summary>
	/// Guide 54 must be finished first. With it done, the button is enabled when any boss or prize
	/// is pending, and the effect plays while bosses remain. The badge lights only for prizes with
	/// no bosses left. For example, 0 bosses and 2 prizes gives enabled, no effect, badge 1.
	/// </summary>
	private void OnUpdateBossLevel(object[] _objs)
	{
		bool flag = Singleton<GameGuideMgr>.Instance.AlreadyGuide(54);
		btn_Boss.isEnabled = Singleton<BossLevelMgr>.Instance.BossCount + Singleton<BossLevelMgr>.Instance.PrizeCount > 0 && flag;
		if (Singleton<BossLevelMgr>.Instance.BossCount > 0 && flag)
		{
			UIWidgetEffect.BeginEffect(this, "UI_BossEffect_1", btn_Boss.gameObject);
		}
		else
		{
			UIWidgetEffect.StopEffect(btn_Boss.gameObject);
		}
		int num = 0;
		if (Singleton<BossLevelMgr>.Instance.BossCount == 0 && Singleton<BossLevelMgr>.Instance.PrizeCount > 0 && flag)
		{
			num++;
		}
		SetTag(TagType.tag_boss, num);
	}

	/// <summary>
	/// Once guide 1201 is done, the stage button gets a guide circle while level 10153 has no
	/// progress. The prompt timer is started only while the saved prompt count is below 3.
	/// </summary>
	private void RefreshGuideLevel(object[] _objs)
	{
		if (Singleton<GameGuideMgr>.Instance.AlreadyGuide(1201))
		{
			if (PluginSingleton<LevelMgr>.Instance.GetLevelProgress(10153) == null)
			{
				UINormalEffect.BeginEffect(this, "UI_GuideCircle", level.gameObject);
			}
			else
			{
				UINormalEffect.StopEffect(level.gameObject);
			}
			int @int = LocalSave.GetInt("GuildLevelButton");
			if (@int < 3)
			{
				TimerCallBack.StartTimer("GuildLevelButton", 3f, true, true, GuildLevelButton);
			}
		}
	}

	/// <summary>
	/// Each tick shows the prompt and increments a count kept in LocalSave. The count survives
	/// restarts, so across sessions the prompt appears until it reaches 3 and the timer is then
	/// stopped.
	/// </summary>
	private void GuildLevelButton()
	{
		int num = LocalSave.GetInt("GuildLevelButton");
		num++;
		LocalSave.SetInt("GuildLevelButton", num);
		GameMessage.ShowMessage("GuideLevelButton");
		if (num >= 3)
		{
			TimerCallBack.StopTimer("GuildLevelButton");
		}
	}

	/// <summary>
	/// During a guide group the detail window opens on the initial card, otherwise on the first
	/// battle slot.
	/// </summary>
	public void OpenHeroWindowEvent(CardDetailType _type)
	{
		if (Singleton<GameGuideMgr>.Instance.inGuideGroup)
		{
			BaseWindowWrapper<CardDetailWindow>.instance.OpenWindow(PluginSingleton<CardListMgr>.Instance.GetInitCard(), _type);
		}
		else
		{
			BaseWindowWrapper<CardDetailWindow>.instance.OpenWindow(PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[0], _type);
		}
	}

	/// <summary>
	/// Called by two team packets and by OnOpen. It clears all five portraits, then fills slots 0–3
	/// from recordBattle. Slot 4 shows a random non-null card from the first three reserve slots.
	/// </summary>
	public void OnRefreshToBattleTeam(CrystalNetClient.NetworkPacket _pack)
	{
		for (int i = 0; i < roleArray.Count; i++)
		{
			roleArray[i].SetCardGroupValue(null, 0);
		}
		for (int j = 0; j != 4; j++)
		{
			CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[j];
			roleArray[j].SetCardGroupValue(cardInfo, Depth - 1);
		}
		for (int k = 4; k != 5; k++)
		{
			List<CardInfo> list = new List<CardInfo>();
			for (int l = 0; l != 3; l++)
			{
				CardInfo cardInfo2 = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordReserve[l];
				if (cardInfo2 != null)
				{
					list.Add(cardInfo2);
				}
			}
			// Random.Range with int arguments excludes the upper bound. For reserves [A, null, B]
			// the list is [A, B] and the index is 0 or 1. With no reserves, slot 4 stays empty.
			if (list.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, list.Count);
				roleArray[k].SetCardGroupValue(list[index], Depth - 1);
			}
		}
	}

	/// <summary>
	/// Shown while a climb-tower sweep reward is waiting or mercenary rewards exist, which are the
	/// same two cases OnRewardClick handles.
	/// </summary>
	private void RefreshViewRewardState()
	{
		btnViewReward.gameObject.SetActive(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.waitSweepReward || PluginSingleton<FriendMercenaryMgr>.Instance.rewardList.Count != 0);
	}

	private void RefreshVersionUpdateReward()
	{
		btnVURwdViewReward.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.UpdateReward) != IconShowType.IST_HIDE);
	}

	/// <summary>
	/// Expanded menu: starts the divination effects scaled to 80% and adds guide circles for unmet
	/// hero, recycle and cultivate guides. Collapsed menu: stops the divination, hero and recycle
	/// effects.
	/// </summary>
	private void RefreshFunctionEffect(bool _open)
	{
		if (_open)
		{
			UIWidgetEffect uIWidgetEffect = UIWidgetEffect.BeginEffect(this, "UI_choukadibu", divination.gameObject);
			uIWidgetEffect.transform.localScale *= 0.8f;
			uIWidgetEffect = UIWidgetEffect.BeginEffect(this, "UI_choukaqiu", divination.transform.GetChild(0).gameObject);
			uIWidgetEffect.transform.localScale *= 0.8f;
			if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(2301) && PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanQualityUp())
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonHero.gameObject);
			}
			if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(51) && PluginSingleton<CardTeamMgr>.Instance.normalTeam.HasCanStarUp())
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonHero.gameObject);
			}
			if (NGUITools.GetActive(btnRecyle.gameObject) && ((PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Recycling, false) && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(55)) || (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Decompose, false) && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(56))))
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", btnRecyle.gameObject);
			}
			if (NGUITools.GetActive(cultivate.gameObject) && PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.GuardianUnlock, false) && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(84))
			{
				UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", cultivate.gameObject);
			}
		}
		else
		{
			UIWidgetEffect.StopEffect(divination.gameObject);
			UIWidgetEffect.StopEffect(divination.transform.GetChild(0).gameObject);
			UIWidgetEffect.StopEffect(buttonHero.gameObject);
			UIWidgetEffect.StopEffect(btnRecyle.gameObject);
		}
	}

	private void OnS0540_QueryEndlessInfo(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshViewRewardState();
	}

	private void OnTeamLevelChange(CrystalNetClient.NetworkPacket _msg)
	{
		BaseWindowWrapper<LevelUpWindow>.instance.OpenLevelChangeWindow(null);
	}

	private void OnQueryCommissionInfo(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshViewRewardState();
	}

	/// <summary>
	/// Rank badge shows while votes remain today. For example, a max of 3 with 1 used leaves 2, so
	/// it is shown.
	/// </summary>
	private void RefreshDailyValue(CrystalNetClient.NetworkPacket _msg)
	{
		lblRankRedFlag.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.StatueVoteMaxCount - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DailyRefresh_VoteValue) > 0);
	}

	/// <summary>
	/// Driven by Launch.TimerInSecond. It shows UTC shifted by three hours as HH:mm.
	/// </summary>
	private void UpdateInSecond()
	{
		if (PluginSingleton<VersionMgr>.Instance.ruLocalTimeShow)
		{
			DateTime dateTime = DateTime.UtcNow.AddHours(3.0);
			localTime.text = dateTime.ToString("HH:mm");
		}
	}

	private void OnVUActivityIconEvent(bool _show)
	{
		btnVURwdViewReward.gameObject.SetActive(_show);
	}

	/// <summary>
	/// Stores the count and shows the label only when it is above 0. The text is always cleared, so
	/// the label acts as a dot rather than a number.
	/// </summary>
	private void SetTag(TagType _type, int _cnt)
	{
		bool active = _cnt > 0;
		tagCount[_type] = _cnt;
		tagLabel[_type].SetActive(active);
		tagLabel[_type].text = string.Empty;
		// With divRedPointEffect on, the divination badge gets a UI_RedPoint effect child created
		// on first use and reused later. The child is shown or hidden with the badge.
		if (PluginSingleton<VersionMgr>.Instance.divRedPointEffect && _type == TagType.tag_divination)
		{
			UINormalEffect uINormalEffect = tagLabel[_type].gameObject.GetChildControl<UINormalEffect>("UI_RedPoint");
			if (uINormalEffect == null)
			{
				uINormalEffect = UINormalEffect.BeginEffect(this, "UI_RedPoint", tagLabel[_type].gameObject);
			}
			if (active)
			{
				uINormalEffect.gameObject.SetActive(true);
			}
			else
			{
				uINormalEffect.gameObject.SetActive(false);
			}
		}
	}

	public void ReturnCityMainWindow()
	{
		Send.SendMsg(SendType.ReturnCity, new Action(DefaultOpen.OpenMainWindow));
	}

	/// <summary>
	/// The move animation plays only when hiding a button whose enabled flag is still true.
	/// </summary>
	public void OnSetFirstBuyBtnShow(bool _show)
	{
		if (btnFirstBuy.enabled != _show && !_show)
		{
			onlineRwdButtonUI.PlayeMoveAnim();
		}
		btnFirstBuy.gameObject.SetActive(_show);
	}

	/// <summary>
	/// True means the first crystal purchase has not been made, so the button opens the first-buy
	/// offer. Otherwise it opens recharge, with a matching sprite in each case.
	/// </summary>
	public void OnSetFirstBuyBtnInfo(bool _isFirstFinish)
	{
		if (_isFirstFinish)
		{
			firstBtnType = FirstBtnInfo.FB_FirstBuy;
			btnFirstBuy.normalSprite = "btn_RechargeActivity";
		}
		else
		{
			firstBtnType = FirstBtnInfo.FB_Recharge;
			btnFirstBuy.normalSprite = "btn_Recharge";
		}
	}

	/// <summary>
	/// Sends the score request and listens for the reply. ShowAppStoreWnd removes its own handler,
	/// so each request is answered once.
	/// </summary>
	public void SendShowAppStoreWnd()
	{
		Launch.session.Send(c2g.make_C1050_AppStoreScoreRequest.Make());
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 80, ShowAppStoreWnd, false);
	}

	private void ShowAppStoreWnd(CrystalNetClient.NetworkPacket _msg)
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 80, ShowAppStoreWnd);
		c2g.S_AppStoreScoreRequest.data packetData = _msg.GetPacketData<c2g.S_AppStoreScoreRequest.data>();
		if (packetData.open)
		{
			BaseWindowWrapper<AppStoreScoreWindow>.Open();
			if (PluginSingleton<VersionMgr>.Instance.tipsWriteComment)
			{
				// With tipsWriteComment on, the comment URL comes from the reference table under
				// this key. Otherwise the App Store URL is used.
				string key = "KR2";
				string url = RefWriteCommentUrlList.GetRef(key).Url;
				BaseWindowWrapper<AppStoreScoreWindow>.instance.InitAndroid(url);
			}
			else
			{
				BaseWindowWrapper<AppStoreScoreWindow>.instance.InitAppstore(AppStoreScoreWindow.APPSTORE_URL);
			}
		}
	}

	/// <summary>
	/// The isShowWnd flag is cleared after showing, so later calls do nothing until it is set
	/// again.
	/// </summary>
	private void ShowDirectBuy(object[] _objs)
	{
		if (Singleton<KrLimitBagMgr>.Instance.isShowWnd)
		{
			Singleton<KrLimitBagMgr>.Instance.ShowWnd();
			Singleton<KrLimitBagMgr>.Instance.isShowWnd = false;
		}
	}

	/// <summary>
	/// Unregisters itself first so it runs once per scheduling. Players below the configured team
	/// level get nothing. Otherwise the first-buy offer opens only in the main city, if not yet
	/// tipped today and while the button is in first-buy mode. If it did not open, the limited bag
	/// may be shown instead.
	/// </summary>
	public void ShowFirstBuy(object[] _objs)
	{
		OnTimeMsg.UnregisterMsg(OnTimeMsgType.FIVE_SECOND, ShowFirstBuy);
		int intValue = RefGeneral.GetIntValue("KRPopupGiftOpenLevel", 6);
		if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel < intValue)
		{
			return;
		}
		if (PluginSingleton<VersionMgr>.Instance.firstBuyTips && Singleton<StageMgr>.Instance.GameScene == GameStage.MainCity && !FirstBuyWindow.isTipsFirstBuyToday() && BaseWindowWrapper<MainWindow>.instance.firstBtnType == FirstBtnInfo.FB_FirstBuy)
		{
			BaseWindowWrapper<FirstBuyWindow>.instance.enterPoint = EnterPoint.MainWindow;
			DefaultOpen.OpenFirstBuyWindow();
			isShowingFirstBuy = true;
		}
		if (!isShowingFirstBuy)
		{
			ShowDirectBuy(_objs);
		}
	}

	/// <summary>
	/// _objs[0] must be the closed window. The exact type must be FirstBuyWindow. After the
	/// first-buy pop-up closes, the direct-buy check is scheduled on the five-second message.
	/// </summary>
	private void OnWindowClose(object[] _objs)
	{
		if (PluginSingleton<VersionMgr>.Instance.krPopupGift && isShowingFirstBuy && typeof(FirstBuyWindow) == _objs[0].GetType())
		{
			OnTimeMsg.RegisterMsg(OnTimeMsgType.FIVE_SECOND, ShowDirectBuy);
			isShowingFirstBuy = false;
		}
	}

	/// <summary>
	/// Unregisters only while enActNotice is on, so with the flag off this handler stays
	/// registered.
	/// </summary>
	public void ShowActNotice(object[] _objs)
	{
		if (PluginSingleton<VersionMgr>.Instance.enActNotice)
		{
			OnTimeMsg.UnregisterMsg(OnTimeMsgType.FIVE_SECOND, ShowActNotice);
			BaseWindowWrapper<ActNoticeWindow>.instance.SetType();
		}
	}

	/// <summary>
	/// Runs on every WindowManager update while enUseSeverTime is set, which is the same flag that
	/// assigned lbl_ServerTime.
	/// </summary>
	private void RefreshTime()
	{
		lbl_ServerTime.text = PluginSingleton<VersionMgr>.Instance.serverNow.ToString("HH:mm:ss");
	}
}
