/*
 * Shows the game's rankings in one window: a left-hand tree of tab groups, one per unlock type,
 * each opening into child tabs for single rankings, and a right-hand area with one list view per
 * ranking type. Opening a group turns on its first child tab. A child tab that turns on stores
 * itself in the static RankTab.viewType and asks RankDataMgr to query that ranking from the
 * server. While the window is open, every registered server reply runs GetRankSystemInfo, which
 * redraws only the ranking named by viewType, using the manager that holds its data. Handlers are
 * added in OnPreOpen and removed in OnPreClose, and OnPreOpen must build the tab groups before
 * OnOpen turns one on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CrystalNetClient;
using core.ProtoEnum;

/// <summary>
/// rankTabView maps each unlock type to its left-hand group, and rankListGo maps each ranking type
/// to the GameObject that RefreshRankList shows or hides.
/// </summary>
public class AllRankWindow : BaseWindowWrapper<AllRankWindow>
{
	/// <summary>
	/// One collapsible group on the left: its toggle opens or closes a table of child RankTab
	/// entries, copied from a template found inside the group itself. Child tabs are pooled in
	/// rankTabList and reused on later refreshes; they are never destroyed.
	/// </summary>
	public class RankSystemTab : UIGroup
	{
		public UIToggle toggle;
		public UILabelEx tabName1;
		public UILabelEx tabName2;
		public UISprite systemIcon;
		public UITable rankTable;
		/// <summary>
		/// Pooled child tabs. Index i shows entry i of the last list passed to SetGroupValue, and
		/// entries past that list's count are kept but hidden.
		/// </summary>
		public List<RankTab> rankTabList = new List<RankTab>();
		public GameObject tabPrefab;
		
		/// <summary>
		/// Binds to the group's own GameObject. The template child is hidden so that only its
		/// copies appear in rankTable.
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			toggle = parent.GetComponent<UIToggle>();
			// Lets the group toggle go off, so a group can be closed again by the player or by
			// OnReturn.
			toggle.optionCanBeNone = true;
			EventDelegate.Add(toggle.onChange, ChangeTab);
			tabName1 = parent.GetChildControl<UILabelEx>("Background/Lbl_NewName");
			tabName2 = parent.GetChildControl<UILabelEx>("Checkmark/Lbl_NewName");
			systemIcon = parent.GetChildControl<UISprite>("Spt_Icon");
			rankTable = parent.GetChildControl<UITable>("UIGrid");
			// The template lives inside each group, and OnOpen reads its BoxCollider height to
			// size the group's child list when scrolling.
			tabPrefab = parent.GetChildControl<Transform>("Tab_Template").gameObject;
			tabPrefab.SetActive(false);		
		}
		
		/// <summary>
		/// Fills the group from rankings that share one unlock type, as RefreshTabList groups them.
		/// The group ends up visible only when its function is unlocked and at least one ranking is
		/// open. Example: three entries, two of them reported open by RankSystemOpen, give two
		/// visible child tabs, one hidden tab and a visible group.
		/// </summary>
		public void SetGroupValue(List<RefRankSystem> _rankList)
		{
			parent.SetActive(_rankList != null && _rankList.Count > 0);
			if (_rankList == null || _rankList.Count <= 0)
			{
				return;
			}
			
			// The first entry stands for the whole group for the unlock check, the name and the
			// icon, since every entry passed here has the same UnlockType.
			RefRankSystem system = _rankList[0];
			
			// A locked function hides the whole group and leaves its child tabs as they were.
			if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(system.UnlockType, false))
			{
				parent.SetActive(false);
				return;
			}
			
			string name = GameMessage.GetLang(system.GroupName);
			tabName2.text = tabName1.text = name;
			RefIcon.SetSprite(systemIcon, system.GroupIcon);
			
			bool groupVisible = false;
			for (int i = 0; i < _rankList.Count; ++i)
			{
				// Child tabs are created only when the list is longer than the pool, so calling
				// this again with the same list adds nothing.
				if (i >= rankTabList.Count)
				{
					var rankTab = new RankTab();
					rankTab.InitGroup(NGUITools.AddChild(rankTable.gameObject, tabPrefab));
					rankTabList.Add(rankTab);
				}
				
				// A ranking that is not open still gets its tab filled, but the tab is hidden.
				var visible = Singleton<RankDataMgr>.Instance.RankSystemOpen(_rankList[i].RankType);
				if (visible)
				{
					groupVisible = true;
				}
				rankTabList[i].SetGroupValue(_rankList[i]);
				rankTabList[i].parent.SetActive(visible);
			}
			// Pooled tabs beyond the current list, left from a longer earlier list, are hidden.
			for (int i = _rankList.Count; i < rankTabList.Count; ++i)
			{
				rankTabList[i].parent.SetActive(false);
			}
			rankTable.Reposition();
			// Overrides the SetActive at the top: if no child ranking is open, the group is hidden
			// even though its function is unlocked.
			parent.SetActive(groupVisible);
		}
		
		/// <summary>
		/// Runs on every change of the group toggle. It shows or hides the child table and sets
		/// whether the child toggles may go off.
		/// </summary>
		private void ChangeTab()
		{
			rankTable.gameObject.SetActive(toggle.value);
			if (!toggle.value)
			{
				// Children get optionCanBeNone first so they are allowed to go off. Each child
				// that was on raises its own onChange, which ToggleTab ignores because the new
				// value is off.
				for (int i = 0; i < rankTabList.Count; ++i)
				{
					rankTabList[i].toggle.optionCanBeNone = true;
					rankTabList[i].toggle.value = false;
				}
			}
			else
			{
				// While the group is open, no child may be switched off, so one ranking always
				// stays selected.
				for (int i = 0; i < rankTabList.Count; ++i)
				{
					rankTabList[i].toggle.optionCanBeNone = false;
				}
				// Turning the first child on raises its onChange, so opening a group also sends
				// the query for its first ranking. This needs at least one child tab in
				// rankTabList. A toggle set within another's onChange reports no change, so the
				// group's report is ended first.
				UIToggle.current = null;
				rankTabList[0].toggle.value = true; 
				rankTable.Reposition();
			}
			
			instance.tabTable.repositionNow = true; // 重新排列外面一层table
		}
	}
	
	/// <summary>
	/// A single ranking entry under a group. The selected entry is kept in the static viewType,
	/// which all instances and the window share.
	/// </summary>
	public class RankTab : UIGroup
	{
		public UIToggle toggle;
		public UILabelEx rankName1;
		public UILabelEx rankName2;
		/// <summary>
		/// The config row shown. It is null after SetGroupValue(null), and the tab is hidden in
		/// that case.
		/// </summary>
		public RefRankSystem rankSystem; 
		/// <summary>
		/// Last tab switched on. It is static, so it keeps its value after the window closes, and
		/// RefreshRankList reads it on every reply.
		/// </summary>
		public static RankTab viewType;        
		
		/// <summary>
		/// Unlike RankSystemTab, this toggle keeps its default optionCanBeNone here; the owning
		/// group changes it in ChangeTab.
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			rankName1 = parent.GetChildControl<UILabelEx>("Background/Lbl_NewName");
			rankName2 = parent.GetChildControl<UILabelEx>("Checkmark/Lbl_NewName");
			toggle = parent.GetComponent<UIToggle>();
			EventDelegate.Add(toggle.onChange, ToggleTab);
		}		
		
		public void SetGroupValue(RefRankSystem _rankSystem)
		{
			parent.SetActive(_rankSystem != null);
			rankSystem = _rankSystem;
			if (_rankSystem == null)
			{
				return;
			}
			string name = _rankSystem.GetName();
			rankName1.text = rankName2.text = name;
            // Renames the copied GameObject to the ranking type's enum name, so each child carries
            // its own name in the hierarchy.
            parent.name = _rankSystem.RankType.ToString();
		}
		
		/// <summary>
		/// Only a switch to on sends a query. Turning off, as ChangeTab does for every child when a
		/// group closes, does nothing.
		/// </summary>
		private void ToggleTab()
		{
			if (!toggle.value)
			{
				return;
			}
			// Stored before the query goes out, so that when the reply arrives, GetRankSystemInfo
			// redraws the list for this tab.
			viewType = this;   
			Singleton<RankDataMgr>.Instance.Send_QueryRankSystemInfo(rankSystem.RankType);
		}      
	}
	
	protected UIButton btnClose;
	
	protected UILabelEx rankTitle;
	protected UILabelEx lblMyRank;
	protected UIPanel tabPanel;
	protected UIScrollView tabScroll;
	protected UITable tabTable;
	
	protected GameObject tabPrefab;
	protected GameObject lastThreeBg;
	protected GameObject effectPosition;
	protected UILabel lblNoDataTip;
	
	/// <summary>
	/// Left-hand groups keyed by unlock type. RefreshTabList fills this lazily, and it is emptied
	/// only by the Clear during control setup.
	/// </summary>
	protected Dictionary<UnlockType, RankSystemTab> rankTabView = new Dictionary<UnlockType, RankSystemTab>();
	/// <summary>
	/// Right-hand view per ranking type. RefreshRankList shows the one for the selected ranking and
	/// hides the rest, and OnReturn hides them all.
	/// </summary>
	protected Dictionary<RankSystemType, GameObject> rankListGo = new Dictionary<RankSystemType, GameObject>();
	
	UIScrollViewEx scroll;
	
	// 荣耀排行榜
	WrapHonorRankList honorNow = new WrapHonorRankList();
	// 荣耀上届排行榜
	WrapHonorRankList honorBefore = new WrapHonorRankList();
	// 行会动力排行榜
	GuildRankList guildPower = new GuildRankList();
	// 行会捐献
	GuildRankList guildDonate = new GuildRankList();
	// 行会战排行页面
	GuildRankList guildRank = new GuildRankList();
	// 卡牌图鉴
	PlayerRankList<PlayerRankGroup> cardTJ = new PlayerRankList<PlayerRankGroup>();	
	// 世界boss输出排行榜
	PlayerRankList<PlayerRankGroup> worldBossDps = new PlayerRankList<PlayerRankGroup>();
	//无尽之塔排行
	PlayerRankList<PlayerRankGroup> endless = new PlayerRankList<PlayerRankGroup>();
	//行会战个人战力排行
	PlayerRankList<PlayerRankGroup> guildWarSingle = new PlayerRankList<PlayerRankGroup>();
	//总战斗力排行
	PlayerRankList<PlayerRankGroup> fightPower = new PlayerRankList<PlayerRankGroup>();
	//组队等级排行
	PlayerRankList<PlayerRankGroup> teamLevel = new PlayerRankList<PlayerRankGroup>();
	// 通缉排行榜
	PlayerRankList<PlayerRankGroup> searchLevel = new PlayerRankList<PlayerRankGroup>();
	LadderRankList ladderNow = new LadderRankList();
	LadderRankList ladderBefore = new LadderRankList();
	GuildWarRankList guildWarRank = new GuildWarRankList();
	// 当前竞技场排行榜
	ArenaRankList arenaNow = new ArenaRankList();
	// 上届竞技场排行榜
	ArenaRankList arenaBefore = new ArenaRankList();
	// 上届竞技场前三
	PreThreeRankProxy lastArenaThreeList = new PreThreeRankProxy();
	// 上届荣耀前三
	PreThreeRankProxy lastHonorThreeList = new PreThreeRankProxy();  
	// 上届天梯前三
	PreThreeRankProxy lastLadderThreeList = new PreThreeRankProxy(); 
	// 上届行会前三
	PreThreeRankProxy lastGuildThreeList = new PreThreeRankProxy(); 
	
	/// <summary>
	/// Group to open. OpenWindow sets it, it keeps its value between openings, and OnPreOpen
	/// replaces it when that group is hidden.
	/// </summary>
	private UnlockType showType = UnlockType.All;
	
	/// <summary>
	/// Finds the window's controls once. Each list view pairs the shared 'UISv_Rank/Panel' scroll
	/// panel with its own item template. Each view's GameObject is stored in rankListGo, so only
	/// one view is shown at a time.
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		
		// 标题&关闭
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Add(btnClose.onClick, OnReturn);
		rankTitle = uiPrefab.GetChildControl<UILabelEx>("Lbl_RankTitle");
		lblMyRank = uiPrefab.GetChildControl<UILabelEx>("Lbl_MyRank");
		
		// 左侧
		tabPanel = uiPrefab.GetChildControl<UIPanel>("UISv_ActivityList/Panel");
		// tabPanel, tabScroll and scroll are all components of the same 'UISv_ActivityList/Panel'
		// object.
		tabScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_ActivityList/Panel");
		tabTable = uiPrefab.GetChildControl<UITable>("UISv_ActivityList/Panel/UIGrid");
		rankTabView.Clear();
		tabPrefab = uiPrefab.GetChildControl<Transform>("UISv_ActivityList/Tge_Template").gameObject;
		tabPrefab.gameObject.SetActive(false);
		
		// 右侧
		honorNow.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_HonorNow"));
		// The wrapGrid object of each list is what RefreshRankList and OnReturn show or hide, not
		// the list itself.
		rankListGo[RankSystemType.RankSystemType_Honor_Now] = honorNow.wrapGrid.gameObject;
		
		honorBefore.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_HonorBefore"));
		rankListGo[RankSystemType.RankSystemType_Honor_Before] = honorBefore.wrapGrid.gameObject;
		
		guildPower.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_GuildPower"));
		guildPower.languageKey = "RankSystem_GuildPower";
		rankListGo[RankSystemType.RankSystemType_Guild_Power] = guildPower.wrapGrid.gameObject;
		
		guildDonate.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_GuildDonate"));
		guildDonate.languageKey = "RankSystem_GuildDonate";
		rankListGo[RankSystemType.RankSystemType_Guild_Donate] = guildDonate.wrapGrid.gameObject;
		
		guildRank.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_GuildRank"));
		guildRank.languageKey = "RankSystem_GuildRank";
		rankListGo[RankSystemType.RankSystemType_Guild_Rank] = guildRank.wrapGrid.gameObject;
		
		cardTJ.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_CardTJ"));
		cardTJ.languageKey = "RankSystem_PlayerAtlas";
		rankListGo[RankSystemType.RankSystemType_PlayerAtlas] = cardTJ.wrapGrid.gameObject;
		
		worldBossDps.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_WorldBossDps"));
		worldBossDps.languageKey = "RankSystem_WorldBossDps";
		rankListGo[RankSystemType.RankSystemType_WorldBossDps] = worldBossDps.wrapGrid.gameObject;
		
		ladderNow.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_LadderNow"));
		rankListGo[RankSystemType.RankSystemType_Ladder_Now] = ladderNow.wrapGrid.gameObject;
		
		ladderBefore.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_LadderBefore"));
		rankListGo[RankSystemType.RankSystemType_Ladder_Before] = ladderBefore.wrapGrid.gameObject;
		
		endless.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_Endless"));
		endless.languageKey = "RankSystem_Endless";
		rankListGo[RankSystemType.RankSystemType_Endless] = endless.wrapGrid.gameObject;
		
		guildWarRank.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_GuildWarRank"));
		rankListGo[RankSystemType.RankSystemType_GuildWar_Rank] = guildWarRank.wrapGrid.gameObject;
		
		guildWarSingle.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_GuildWarSingle"));
		guildWarSingle.languageKey = "RankSystem_GuildWarSingle";
		rankListGo[RankSystemType.RankSystemType_GuildWar_Single] = guildWarSingle.wrapGrid.gameObject;
		
		fightPower.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_FightPower"));
		fightPower.languageKey = "RankSystem_FightPower";
		rankListGo[RankSystemType.RankSystemType_FightPower] = fightPower.wrapGrid.gameObject;
		
		teamLevel.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_TeamLevel"));
		teamLevel.languageKey = "RankSystem_TeamLevel";
		rankListGo[RankSystemType.RankSystemType_TeamLevel] = teamLevel.wrapGrid.gameObject;
		
		arenaNow.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_ArenaNow"));
		rankListGo[RankSystemType.RankSystemType_Arena_Now] = arenaNow.wrapGrid.gameObject;
		
		arenaBefore.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_ArenaBefore"));
		rankListGo[RankSystemType.RankSystemType_Arena_Before] = arenaBefore.wrapGrid.gameObject;
		
		searchLevel.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Rank/Panel/RankSystem_SearchLevel"));
		searchLevel.languageKey = "RankSystem_SearchLevel";
		searchLevel.isSearchLevel = true;
		rankListGo[RankSystemType.RankSystemType_SearchLevel] = searchLevel.wrapGrid.gameObject;
		
		// The four top-three views are whole GameObjects, not wrap lists. They are emptied on
		// close and before each redraw.
		lastArenaThreeList.Init(uiPrefab.GetChildControl<Transform>("UISv_Rank/RankSystem_ArenaTopThree").gameObject);
		rankListGo[RankSystemType.RankSystemType_Arena_Last_Three] = lastArenaThreeList.gameObject;
		
		lastHonorThreeList.Init(uiPrefab.GetChildControl<Transform>("UISv_Rank/RankSystem_HonorArenaTopThree").gameObject);
		rankListGo[RankSystemType.RankSystemType_Honor_Last_Three] = lastHonorThreeList.gameObject;
		
		lastGuildThreeList.Init(uiPrefab.GetChildControl<Transform>("UISv_Rank/RankSystem_GuildTopThree").gameObject);
		rankListGo[RankSystemType.RankSystemType_Guild_Last_Three] = lastGuildThreeList.gameObject;
		
		lastLadderThreeList.Init(uiPrefab.GetChildControl<Transform>("UISv_Rank/RankSystem_TeamArenaTopThree").gameObject);
		rankListGo[RankSystemType.RankSystemType_Ladder_Last_Three] = lastLadderThreeList.gameObject;
		
		lastThreeBg = uiPrefab.GetChildControl<Transform>("Prefab_Bg/Texture_Bg").gameObject;
		effectPosition = uiPrefab.GetChildControl<Transform>("Prefab_Bg/EffectPosition").gameObject;
		lblNoDataTip = uiPrefab.GetChildControl<UILabel>("Lbl_Ifno");
		
		scroll = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_ActivityList/Panel");
		
		// The nested panels are handed to the base class through subUIPanels; this includes each
		// top-three view's own panel.
		subUIPanels.Add(tabPanel);
		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"));
		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RankSystem_TeamArenaTopThree/Panel"));
		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RankSystem_HonorArenaTopThree/Panel"));
		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RankSystem_GuildTopThree/Panel"));
		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RankSystem_ArenaTopThree/Panel"));
	}

	/// <summary>
	/// Builds the tab tree and picks the group to open before OnOpen turns it on. Every reply
	/// registered below goes to GetRankSystemInfo, whatever its module. Each pair must also be
	/// removed in OnPreClose, or the handler stays registered after the window closes.
	/// </summary>
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		
		// 服务器消息
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.RankCmd_SendRankSystemInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Arena, (int)ArenaCmd.GetScoreRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Guild, (int)GuildCmd.GetPreRelationRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_LadderArena, (int)LadderCmd.LadderCmd_Rank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Activity, (int)ActivityCmd.ActivityCmd_S2C_ChallengeRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_ClimbingTower, (int)ClimbingTowerCmd.Rank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_ClimbingTower, (int)ClimbingTowerCmd.PreRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.RankCmd_SendGuildWarInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.BountySendUpInfoRank_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.BountyQueryRankInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ModuleID.ModuleID_Guild, (int)GuildCmd.GetRelationRank, GetRankSystemInfo);
		// Pairs given as raw numbers are registered the same way as the named ones and are
		// mirrored in OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x16, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x02, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0a, 0x33, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0a, 0x34, GetRankSystemInfo);

		// Must run before the lookup below, because that lookup reads rankTabView[showType], and
		// the group for showType has to exist by then.
		RefreshTabList();
		// When the requested group is hidden, because it is locked or has no open ranking, the
		// first visible group the dictionary yields is used instead. If no group is visible,
		// showType stays unchanged.
		if( !rankTabView[showType].parent.activeSelf )
		{
			foreach(var v in rankTabView)
			{
				if( v.Value.parent.activeSelf )
				{
					showType = v.Key;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Opening the chosen group starts the chain that selects its first ranking and queries the
	/// server. The method then scrolls the left list so that the group can be seen.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();
		// Raises ChangeTab on the group, which turns on its first child tab, and that child's
		// ToggleTab sends the query.
		rankTabView[showType].toggle.value = true;
		
		tabTable.Reposition();
		scroll.ResetPosition();
		
		// Scroll distance is the open group's child list (tab count times the template collider
		// height), plus a 60 unit margin, plus how far the group sits below the view. Example: 3
		// tabs of height 50, a group at y -500 and a view height of 400 give 150 + 60 + 100 = 310.
		int interval = 60;
		float rankTabHeight = rankTabView[showType].rankTabList.Count * rankTabView[showType].tabPrefab.GetComponent<BoxCollider>().size.y;
		float currentPostionY = rankTabView[showType].parent.transform.localPosition.y;
		// Only a group that starts below the visible height moves the list; a group already in
		// view keeps the position set by ResetPosition above.
		if(currentPostionY < -tabPanel.GetViewSize().y)
		{
			float delta = rankTabHeight + interval + Mathf.Abs(currentPostionY + tabPanel.GetViewSize().y);
			scroll.MoveRelative(new Vector3(0,delta,0));
		}
		
	}
	
	/// <summary>
	/// Stores the group for OnPreOpen and OnOpen to use, then opens the window. Called without an
	/// argument, it requests UnlockType.All.
	/// </summary>
	public void OpenWindow(UnlockType _showType = UnlockType.All)
	{
		showType = _showType;
		DoOpen();
	}
	
	/// <summary>
	/// Removes exactly the handlers OnPreOpen added, so replies stop reaching this window once it
	/// is closing.
	/// </summary>
	protected override void OnPreClose()
	{
		base.OnPreClose();
		
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.RankCmd_SendRankSystemInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Arena, (int)ArenaCmd.GetScoreRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Guild, (int)GuildCmd.GetPreRelationRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_LadderArena, (int)LadderCmd.LadderCmd_Rank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Activity, (int)ActivityCmd.ActivityCmd_S2C_ChallengeRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_ClimbingTower, (int)ClimbingTowerCmd.Rank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_ClimbingTower, (int)ClimbingTowerCmd.PreRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.RankCmd_SendGuildWarInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.BountySendUpInfoRank_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Rank, (int)RankCmd.BountyQueryRankInfo_S, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ModuleID.ModuleID_Guild, (int)GuildCmd.GetRelationRank, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x16, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x02, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0a, 0x33, GetRankSystemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0a, 0x34, GetRankSystemInfo);
	}
	
	/// <summary>
	/// The top-three views are emptied on close; RefreshRankList fills them again when they are
	/// next shown.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
		
		lastArenaThreeList.Clear();
		lastHonorThreeList.Clear();
		lastGuildThreeList.Clear();
		lastLadderThreeList.Clear();
	}
	
	/// <summary>
	/// Closes every group, which through ChangeTab switches off all child tabs. It then hides every
	/// ranking view and scrolls the left list back to the start. RankTab.viewType keeps its value.
	/// </summary>
	public override void OnReturn()
	{
		base.OnReturn();
		foreach (var v in rankTabView.Values)
		{
			v.toggle.value = false;
		}
		foreach(var v in rankListGo.Values)
		{
			v.SetActive(false);
		}
		tabScroll.ResetPosition();
	}

	/// <summary>
	/// Groups every configured ranking by unlock type, then creates a group tab for each new unlock
	/// type and refills every group. Rankings are added in the order rankSystemMap yields them, and
	/// that order sets the order of the child tabs.
	/// </summary>
	private void RefreshTabList()
	{
		Dictionary<UnlockType, List<RefRankSystem>> viewList = new Dictionary<UnlockType, List<RefRankSystem>>();		
		foreach (var v in RefRankSystem.rankSystemMap.Values)
		{
			List<RefRankSystem> rankList = null;
			if (!viewList.TryGetValue(v.UnlockType, out rankList))
			{
				rankList = new List<RefRankSystem>();
				viewList.Add(v.UnlockType, rankList);
			}
			rankList.Add(v);
		}	
		
		foreach (var v in viewList)
		{
			RankSystemTab rankSystemTab = null;
			if (!rankTabView.TryGetValue(v.Key, out rankSystemTab))
			{
				rankSystemTab = new RankSystemTab();
				// A new group is a copy of the hidden template, added under tabTable.
				rankSystemTab.InitGroup(NGUITools.AddChild(tabTable.gameObject, tabPrefab));
				rankTabView.Add(v.Key, rankSystemTab);
			}
			rankSystemTab.SetGroupValue(v.Value);
		}
		
		tabTable.repositionNow = true; // 重新排列外面一层table
	}

	/// <summary>
	/// Redraws the right side for the ranking in RankTab.viewType, using the data its manager
	/// holds. It does nothing until a child tab has been switched on. The same ranking is redrawn
	/// whichever reply arrived.
	/// </summary>
	private void RefreshRankList()
	{
		if (RankTab.viewType == null)
		{
			return;
		}
        // The top-three views are emptied first, so a view shown earlier keeps no stale entries.
        lastArenaThreeList.Clear();
        lastHonorThreeList.Clear();
        lastGuildThreeList.Clear();
        lastLadderThreeList.Clear();
		// Only the view whose key equals the selected ranking type is shown; a type with no view
		// leaves every view hidden.
		foreach(var v in rankListGo)
		{
			v.Value.SetActive(v.Key == RankTab.viewType.rankSystem.RankType);
		}
		
		// The title copies the selected tab's label text, so it matches what the tab shows.
		rankTitle.text = RankTab.viewType.rankName1.text;
		// myRank is the player's rank: 0 when the player is not found, and -1 to hide the label.
		// showMyRank marks the top-three layouts and turns on their background and effect, not the
		// rank label.
		int myRank = 0;
		bool showMyRank = false;
		bool noData = false;
		switch (RankTab.viewType.rankSystem.RankType)
		{
			case RankSystemType.RankSystemType_Guild_Power:
				// Each case scans for the player's own entry without breaking, so if several
				// entries match, the last one's rank is kept. Guild rankings match by guild id;
				// the others match by isSelf or by player id and server.
				for (int i = 0; i < Singleton<RankDataMgr>.Instance.guildPowerList.Count; i++)
				{
					if (Singleton<RankDataMgr>.Instance.guildPowerList[i].sid == PluginSingleton<GuildMgr>.Instance.guildInfo.sid)
					{
						myRank = Singleton<RankDataMgr>.Instance.guildPowerList[i].rank;
					}
				}
				guildPower.RefreshListView(Singleton<RankDataMgr>.Instance.guildPowerList);
				noData = Singleton<RankDataMgr>.Instance.guildPowerList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Guild_Donate:
				for (int i = 0; i < Singleton<RankDataMgr>.Instance.guildDonateList.Count; i++)
				{
					if (Singleton<RankDataMgr>.Instance.guildDonateList[i].sid == PluginSingleton<GuildMgr>.Instance.guildInfo.sid)
					{
						myRank = Singleton<RankDataMgr>.Instance.guildDonateList[i].rank;
					}
				}
				guildDonate.RefreshListView(Singleton<RankDataMgr>.Instance.guildDonateList);
				noData = Singleton<RankDataMgr>.Instance.guildDonateList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Guild_Rank:
				for (int i = 0; i < PluginSingleton<GuildMgr>.Instance.guildRankList.Count; i++)
				{
					if (PluginSingleton<GuildMgr>.Instance.guildRankList[i].sid == PluginSingleton<GuildMgr>.Instance.guildInfo.sid)
					{
						myRank = PluginSingleton<GuildMgr>.Instance.guildRankList[i].rank;
					}
				}
				guildRank.RefreshListView(PluginSingleton<GuildMgr>.Instance.guildRankList);
				noData = PluginSingleton<GuildMgr>.Instance.guildRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_GuildWar_Rank:
				for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.guildRankList.Count; i++)
				{
					// This list is compared with longGuildId, not with guildInfo.sid as the other
					// guild rankings are.
					if (PluginSingleton<GuildWarMgr>.Instance.guildRankList[i].sid == PluginSingleton<GuildMgr>.Instance.longGuildId)
					{
						myRank = PluginSingleton<GuildWarMgr>.Instance.guildRankList[i].rank;
					}
				}
				guildWarRank.RefreshListView(PluginSingleton<GuildWarMgr>.Instance.guildRankList);
				noData = PluginSingleton<GuildWarMgr>.Instance.guildRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_PlayerAtlas:
				for (int i = 0; i < Singleton<RankDataMgr>.Instance.atlasCountList.Count; i++)
				{
					if (Singleton<RankDataMgr>.Instance.atlasCountList[i].isSelf)
					{
						myRank = Singleton<RankDataMgr>.Instance.atlasCountList[i].ranking;
					}
				}
				cardTJ.RefreshListView(Singleton<RankDataMgr>.Instance.atlasCountList);
				noData = Singleton<RankDataMgr>.Instance.atlasCountList.Count == 0;
				break;
			case RankSystemType.RankSystemType_WorldBossDps:
				for (int i = 0; i < Singleton<RankDataMgr>.Instance.worldDamageList.Count; i++)
				{
					if (Singleton<RankDataMgr>.Instance.worldDamageList[i].isSelf)
					{
						myRank = Singleton<RankDataMgr>.Instance.worldDamageList[i].ranking;
					}
				}
				worldBossDps.RefreshListView(Singleton<RankDataMgr>.Instance.worldDamageList);
				noData = Singleton<RankDataMgr>.Instance.worldDamageList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Arena_Now:
				for (int i = 0; i < Singleton<ArenaMgr>.Instance.currentRank.Count; i++)
				{
					if (Singleton<ArenaMgr>.Instance.currentRank[i].isSelf)
					{
						myRank = Singleton<ArenaMgr>.Instance.currentRank[i].ranking;
					}
				}
				arenaNow.RefreshListView(Singleton<ArenaMgr>.Instance.currentRank);
				noData = Singleton<ArenaMgr>.Instance.currentRank.Count == 0;
				break;
			case RankSystemType.RankSystemType_Arena_Before:
				for (int i = 0; i < Singleton<ArenaMgr>.Instance.backRank.Count; i++)
				{
					if (Singleton<ArenaMgr>.Instance.backRank[i].isSelf)
					{
						myRank = Singleton<ArenaMgr>.Instance.backRank[i].ranking;
					}
				}
				arenaBefore.RefreshListView(Singleton<ArenaMgr>.Instance.backRank);
				noData = Singleton<ArenaMgr>.Instance.backRank.Count == 0;
				break;
			case RankSystemType.RankSystemType_Honor_Now:
				for (int i = 0; i < Singleton<HonorArenaMgr>.Instance.curRankList.Count; i++)
				{
					// An honor entry counts as the player's only when both its cid and its
					// serverId match the player's id and the chosen server.
					if (Singleton<HonorArenaMgr>.Instance.curRankList[i].cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id 
                        && Singleton<HonorArenaMgr>.Instance.curRankList[i].serverId == Singleton<LoginMgr>.Instance.selectServer)
					{
						myRank = Singleton<HonorArenaMgr>.Instance.curRankList[i].ranking;
					}
				}
				honorNow.RefreshListView(Singleton<HonorArenaMgr>.Instance.curRankList);
				noData = Singleton<HonorArenaMgr>.Instance.curRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Honor_Before:
				for (int i = 0; i < Singleton<HonorArenaMgr>.Instance.lastRankList.Count; i++)
				{
                    if (Singleton<HonorArenaMgr>.Instance.lastRankList[i].cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id
                        && Singleton<HonorArenaMgr>.Instance.lastRankList[i].serverId == Singleton<LoginMgr>.Instance.selectServer)
					{
						myRank = Singleton<HonorArenaMgr>.Instance.lastRankList[i].ranking;
					}
				}
				honorBefore.RefreshListView(Singleton<HonorArenaMgr>.Instance.lastRankList);
				noData = Singleton<HonorArenaMgr>.Instance.lastRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Ladder_Now:
				for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.rankList.Count; i++)
				{
					if (PluginSingleton<LadderArenaMgr>.Instance.rankList[i].isSelf)
					{
						myRank = PluginSingleton<LadderArenaMgr>.Instance.rankList[i].ranking;
					}
				}
				ladderNow.RefreshListView(PluginSingleton<LadderArenaMgr>.Instance.rankList);
				noData = PluginSingleton<LadderArenaMgr>.Instance.rankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Ladder_Before:
				for (int i = 0; i < PluginSingleton<LadderArenaMgr>.Instance.preRankList.Count; i++)
				{
					if (PluginSingleton<LadderArenaMgr>.Instance.preRankList[i].isSelf)
					{
						myRank = PluginSingleton<LadderArenaMgr>.Instance.preRankList[i].ranking;
					}
				}
				ladderBefore.RefreshListView(PluginSingleton<LadderArenaMgr>.Instance.preRankList);
				noData = PluginSingleton<LadderArenaMgr>.Instance.preRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Endless:
				for (int i = 0; i < PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList.Count; i++)
				{
					if (PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList[i].isSelf)
					{
						myRank = PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList[i].ranking;
					}
				}
				endless.RefreshListView(PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList);
				noData = PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList.Count == 0;
				break;
			case RankSystemType.RankSystemType_GuildWar_Single:
				for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.singleRankList.Count; i++)
				{
					if (PluginSingleton<GuildWarMgr>.Instance.singleRankList[i].isSelf)
					{
						myRank = PluginSingleton<GuildWarMgr>.Instance.singleRankList[i].ranking;
					}
				}
				guildWarSingle.RefreshListView(PluginSingleton<GuildWarMgr>.Instance.singleRankList);
				noData = PluginSingleton<GuildWarMgr>.Instance.singleRankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_FightPower:
				for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.powerRankInfo.rankList.Count; i++)
				{
					if (PluginSingleton<ActivityMgr>.Instance.powerRankInfo.rankList[i].isSelf)
					{
						myRank = PluginSingleton<ActivityMgr>.Instance.powerRankInfo.rankList[i].ranking;
					}
				}
				fightPower.RefreshListView(PluginSingleton<ActivityMgr>.Instance.powerRankInfo.rankList);
				noData = PluginSingleton<ActivityMgr>.Instance.powerRankInfo.rankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_TeamLevel:
				for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.levelRankInfo.rankList.Count; i++)
				{
					if (PluginSingleton<ActivityMgr>.Instance.levelRankInfo.rankList[i].isSelf)
					{
						myRank = PluginSingleton<ActivityMgr>.Instance.levelRankInfo.rankList[i].ranking;
					}
				}
				teamLevel.RefreshListView(PluginSingleton<ActivityMgr>.Instance.levelRankInfo.rankList);
				noData = PluginSingleton<ActivityMgr>.Instance.levelRankInfo.rankList.Count == 0;
				break;
			case RankSystemType.RankSystemType_Arena_Last_Three:
				// Top-three views show no personal rank: -1 hides lblMyRank, and noData comes from
				// the statue list for that type.
				myRank = -1;
				showMyRank = true;
				lastArenaThreeList.SetData(Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Arena], DTStatueType.Arena);
				noData = Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Arena].Count == 0;
				break;
			case RankSystemType.RankSystemType_Guild_Last_Three:
				myRank = -1;
				showMyRank = true;
				lastGuildThreeList.SetData(Singleton<RankDataMgr>.Instance.rankList[DTStatueType.GuildWar], DTStatueType.GuildWar);
				noData = Singleton<RankDataMgr>.Instance.rankList[DTStatueType.GuildWar].Count == 0;
				break;
			case RankSystemType.RankSystemType_Honor_Last_Three:
				myRank = -1;
				showMyRank = true;
				lastHonorThreeList.SetData(Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Honor], DTStatueType.Honor);
				noData = Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Honor].Count == 0;
				break;
			case RankSystemType.RankSystemType_Ladder_Last_Three:
				myRank = -1;
				showMyRank = true;
				lastLadderThreeList.SetData(Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Ladder], DTStatueType.Ladder);
				noData = Singleton<RankDataMgr>.Instance.rankList[DTStatueType.Ladder].Count == 0;
				break;
			case RankSystemType.RankSystemType_SearchLevel:
				for (int i = 0; i < Singleton<RankDataMgr>.Instance.searchLevelList.Count; i++)
				{
					if (Singleton<RankDataMgr>.Instance.searchLevelList[i].isSelf)
					{
						myRank = Singleton<RankDataMgr>.Instance.searchLevelList[i].ranking;
					}
				}
				searchLevel.RefreshListView(Singleton<RankDataMgr>.Instance.searchLevelList);
				noData = Singleton<RankDataMgr>.Instance.searchLevelList.Count == 0;
				break;
			// An unlisted type keeps myRank 0 and noData false, so the label shows the
			// out-of-ranking text and the no-data tip stays hidden.
			default:
				break;
		}

		// Worked values: a rank of 5 shows the ranking text followed by 5, 0 shows the
		// out-of-ranking text, and -1 hides the label.
		lblMyRank.gameObject.SetActive(myRank >= 0);
		lblMyRank.text = myRank > 0 ? GameMessage.GetLang("$Win_ArenaPrepare_Ranking") + myRank : GameMessage.GetLang("Rank_OutRan");
		
		lastThreeBg.SetActive(showMyRank);

		lblNoDataTip.gameObject.SetActive(noData);

		// The top-three effect is started at effectPosition only for those layouts and is stopped
		// for every other ranking.
		if(showMyRank)
		{
			UIWidgetEffect.BeginEffect(this, "UI_TopThree", effectPosition, true);
		}
		else
		{
			UIWidgetEffect.StopEffect(effectPosition);
		}
    }

	/// <summary>
	/// Shared handler for every registered reply. The packet itself is not read; the list is
	/// redrawn from the managers' data for the selected tab.
	/// </summary>
	private void GetRankSystemInfo(NetworkPacket _msg)
	{
		RefreshRankList();
	}
}
