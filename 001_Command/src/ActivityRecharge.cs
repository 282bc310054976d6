/*
 * Shows the daily-recharge activity as pages of up to seven day toggles above a list of reward
 * tiers for the selected day. Opening reads the current open day from ActivityMgr, works out the
 * page and toggle that contain it, subscribes to packets 22/48 and 22/49, and requests the panel
 * data. Every reply calls Refresh, which recomputes the page count and rebuilds the toggles and
 * rewards. Paging and toggle clicks go through the CurPage and Idx setters, which redraw only when
 * the value actually changes.
 */
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

public class ActivityRecharge : ActivitySubWindow
{
	/// <summary>
	/// One day tab. idx is its fixed slot position from 0 to 6, and day is the activity day
	/// currently shown in that slot.
	/// </summary>
	public class DailyTogGroup : UIGroup
	{
		public int idx;

		public UIToggle tog;

		public UIButtonEx btn;

		public UILabelEx lblDay;

		public UILabelEx redTag;

		public UISprite lockTag;

		public int day;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			tog = _parent.GetComponent<UIToggle>();
			btn = _parent.GetComponent<UIButtonEx>();
			lblDay = _parent.GetChildControl<UILabelEx>("Lbl_Day");
			redTag = _parent.GetChildControl<UILabelEx>("Lbl_Tag");
			lockTag = _parent.GetChildControl<UISprite>("Spt_Lock");
		}

		public void SetGroupValue(int _day, bool _hasReward)
		{
			day = _day;
			lblDay.text = GameMessage.GetLang("DailyRecharge_Day", _day);
			// Every day other than the static openDay shows the lock mark, including days that
			// have already passed.
			lockTag.gameObject.SetActive(_day != openDay);
			redTag.gameObject.SetActive(_hasReward);
		}
	}

	/// <summary>
	/// One recharge tier row, with up to four reward items and buttons that depend on fetch status
	/// and on how the row's day compares with openDay.
	/// </summary>
	public class RewardGroup : UIGroup
	{
		private const int Max_Item_Count = 4;

		private UILabelEx lblRecharge;

		public UIButton btnGet;

		public UIButton btnRecharge;

		public UISprite sptOverdue;

		public UISprite sptUnReach;

		public GameObject gotDone;

		private DailyRechargeReward info;

		private ItemGroup[] itemGroupList = new ItemGroup[Max_Item_Count];

		private UISprite[] sptGotDoneMark = new UISprite[Max_Item_Count];

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			lblRecharge = _parent.GetChildControl<UILabelEx>("Lbl_Text");
			btnGet = _parent.GetChildControl<UIButton>("Btn_Get");
			btnRecharge = _parent.GetChildControl<UIButton>("Btn_Buy");
			sptOverdue = _parent.GetChildControl<UISprite>("Spt_OutDate");
			sptUnReach = _parent.GetChildControl<UISprite>("Spt_NotDone");
			gotDone = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;
			EventDelegate.Set(btnGet.onClick, OnGetReward);
			EventDelegate.Set(btnRecharge.onClick, OnRecharge);
			for (int i = 0; i < itemGroupList.Length; i++)
			{
				string path = $"RewardList/Reward{i + 1}";
				BagItemGroup bagItemGroup = new BagItemGroup();
				bagItemGroup.InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
				itemGroupList[i] = bagItemGroup;
				sptGotDoneMark[i] = bagItemGroup.parent.GetChildControl<UISprite>("Spt_GetDone");
			}
		}

		public void SetGroupValue(DailyRechargeReward _info)
		{
			if (_info == null)
			{
				return;
			}
			info = _info;
			lblRecharge.text = GameMessage.GetLang("DailyRecharge_Condition", _info.recharge);
			List<RewardStruct> itemList = _info.itemList;
			int num = Mathf.Min(itemGroupList.Length, itemList.Count);
			for (int i = 0; i < num; i++)
			{
				itemGroupList[i].parent.SetActive(true);
				RewardStruct content = itemList[i];
				itemGroupList[i].SetGroupValue(content, false);
				itemGroupList[i].SetCount(content.count.ToString(), false);
				// Counts above 99999 switch to a smaller font so the longer number still fits.
				itemGroupList[i].itemNumber.fontSize = ((content.count > 99999) ? 32 : 40);
				// Item positions 0 to 2 anchor their tooltip to the right and position 3 to the
				// left.
				itemGroupList[i].UseItemTips((i <= 2) ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
				sptGotDoneMark[i].gameObject.SetActive(_info.status == FetchStatus.Fetched);
				sptGotDoneMark[i].type = ((!content.IsChip()) ? UIBasicSprite.Type.Sliced : UIBasicSprite.Type.Advanced);
			}
			for (int j = num; j < itemGroupList.Length; j++)
			{
				itemGroupList[j].parent.SetActive(false);
			}
			btnGet.gameObject.SetActive(_info.status == FetchStatus.CanFetch);
			// Recharge is offered only on today's unclaimed tier. Earlier days show the overdue
			// mark and later days the not-reached mark.
			btnRecharge.gameObject.SetActive(_info.status == FetchStatus.CanNotFetch && _info.day == openDay);
			sptOverdue.gameObject.SetActive(_info.status == FetchStatus.CanNotFetch && _info.day < openDay);
			sptUnReach.gameObject.SetActive(_info.status == FetchStatus.CanNotFetch && _info.day > openDay);
			gotDone.gameObject.SetActive(_info.status == FetchStatus.Fetched);
			// The object name sets the order of the alphabetically sorted table: claimable tiers
			// (a) first, then unclaimed (b), then fetched (c). Zero-padding to ten digits makes
			// amounts sort by size, for example 500 becomes a0000000500 and sorts before
			// a0000001000.
			parent.name = ((_info.status == FetchStatus.Fetched) ? ("c" + _info.recharge.ToString("D10")) : ((_info.status == FetchStatus.CanFetch) ? ("a" + _info.recharge.ToString("D10")) : ("b" + _info.recharge.ToString("D10"))));
		}

		private void OnGetReward()
		{
			// Clicks are ignored unless the tier is currently claimable; the reply then triggers a
			// full Refresh.
			if (info != null && info.status == FetchStatus.CanFetch)
			{
				PluginSingleton<ActivityMgr>.Instance.Send_C1631_FetchDRAward(info.day, info.recharge);
			}
		}

		private void OnRecharge()
		{
			DefaultOpen.OpenRechargeWindow();
		}
	}

	/// <summary>
	/// Template cloned for every reward row. It is static, so it is shared across instances and
	/// overwritten at each init.
	/// </summary>
	private static GameObject RewardGroupTmp;

	private static int Show_Day_Count = 7;

	/// <summary>
	/// Static, so the nested group classes can compare their day against it without holding a
	/// window reference.
	/// </summary>
	private static int openDay;

	private UILabelEx time;

	private UIButtonEx btnLeft;

	private UIButtonEx btnRight;

	private int totalPage;

	private int curPage;

	private int idx;

	private List<DailyTogGroup> daiylTogGroupList = new List<DailyTogGroup>();

	private List<RewardGroup> rewardGroupList = new List<RewardGroup>();

	private List<int> days = new List<int>();

	/// <summary>
	/// Write-only. A new index redraws the reward list and moves the toggle highlight; setting the
	/// same index does nothing.
	/// </summary>
	public int Idx
	{
		set
		{
			if (idx != value)
			{
				idx = value;
				RefreshDailyRechargeRewards();
				UnCheckOtherToggles(idx);
			}
		}
	}

	/// <summary>
	/// Changing page resets the selection to the first toggle of the new page and then rebuilds it.
	/// </summary>
	public int CurPage
	{
		get
		{
			return curPage;
		}
		set
		{
			if (curPage != value)
			{
				curPage = value;
				idx = 0;
				RefreshDayTogGroupList();
			}
		}
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		daiylTogGroupList.Clear();
		rewardGroupList.Clear();
		time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		btnLeft = uiPrefab.GetChildControl<UIButtonEx>("Table/Btn_Left");
		btnRight = uiPrefab.GetChildControl<UIButtonEx>("Table/Btn_Right");
		btnLeft.gameObject.SetActive(value: false);
		btnRight.gameObject.SetActive(value: false);
		EventDelegate.Set(btnLeft.onClick, OnViewLastPage);
		EventDelegate.Set(btnRight.onClick, OnViewNextPage);
		string text = "UISv_Reward/Panel";
		rewardPanel = uiPrefab.GetChildControl<UIPanel>(text);
		rewardTable = uiPrefab.GetChildControl<UITable>(text + "/UIGrid");
		rewardScroll = uiPrefab.GetChildControl<UIScrollView>(text);
		RewardGroupTmp = uiPrefab.GetChildControl<Transform>(text + "/Prefab_Reward").gameObject;
		subUIPanels.Add(rewardPanel);
		if (rewardTable != null)
		{
			// Alphabetic sorting works together with the a/b/c row names set in
			// RewardGroup.SetGroupValue.
			rewardTable.sorting = UITable.Sorting.Alphabetic;
			rewardTable.onReposition = rewardScroll.ResetPosition;
		}
		for (int i = 0; i < 7; i++)
		{
			text = $"Table/Container_Toggle{i}";
			DailyTogGroup dailyTog = new DailyTogGroup();
			dailyTog.InitGroup(uiPrefab.GetChildControl<Transform>(text).gameObject);
			dailyTog.idx = i;
			// Group 0 leaves the toggles outside NGUI's radio grouping; UnCheckOtherToggles
			// enforces the single selection instead.
			dailyTog.tog.group = 0;
			// dailyTog is declared inside the loop, so each closure captures its own tab rather
			// than the last one.
			EventDelegate.Set(dailyTog.btn.onClick, delegate
			{
				Idx = dailyTog.idx;
			});
			daiylTogGroupList.Add(dailyTog);
		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 48, S1630_DailyRechargeAwardPanel, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 49, S1631_FetchDRAward, false);
		openDay = PluginSingleton<ActivityMgr>.Instance.drInfo.openDay;
		// The fields are set directly, not through the setters, so nothing is drawn before data
		// arrives. openDay 9 gives page 2 (the ceiling of 9/7) and idx (9-1)%7 = 1, the second
		// toggle.
		curPage = ((openDay % Show_Day_Count == 0) ? (openDay / Show_Day_Count) : (openDay / Show_Day_Count + 1));
		idx = (openDay - 1) % Show_Day_Count;
		PluginSingleton<ActivityMgr>.Instance.Send_C1630_DailyRechargeAwardPanel();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 48, S1630_DailyRechargeAwardPanel);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 49, S1631_FetchDRAward);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void Refresh()
	{
		base.Refresh();
		int count = PluginSingleton<ActivityMgr>.Instance.dailyRechargeRwdsList.Count;
		// Ceiling division: for example, 10 days give 2 pages and 14 give 2.
		totalPage = ((count % Show_Day_Count == 0) ? (count / Show_Day_Count) : (count / Show_Day_Count + 1));
		openDay = PluginSingleton<ActivityMgr>.Instance.drInfo.openDay;
		RefreshTime();
		RefreshDayTogGroupList();
	}

	private void RefreshTime()
	{
		time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.drInfo.dtEnd);
	}

	private void RefreshDayTogGroupList()
	{
		List<int> list = new List<int>(PluginSingleton<ActivityMgr>.Instance.dailyRechargeRwdsList.Keys);
		list.Sort();
		// The slice starts at the page's first day. A full page takes 7 days and the last page
		// takes the remainder, so 10 days on page 2 take indices 7 to 9.
		int num = (curPage - 1) * Show_Day_Count;
		int num2 = ((list.Count % Show_Day_Count == 0) ? Show_Day_Count : (list.Count % Show_Day_Count));
		int num3 = ((curPage != totalPage) ? Show_Day_Count : num2);
		days = list.GetRange(num, num3);
		for (int i = 0; i < days.Count; i++)
		{
			int num4 = days[i];
			daiylTogGroupList[i].parent.SetActive(true);
			List<DailyRechargeReward> dailyRechargeRewards = PluginSingleton<ActivityMgr>.Instance.GetDailyRechargeRewards(num4);
			// The tab's red tag is lit when any tier of that day is claimable.
			bool _hasReward = false;
			foreach (DailyRechargeReward item in dailyRechargeRewards)
			{
				if (item.status == FetchStatus.CanFetch)
				{
					_hasReward = true;
					break;
				}
			}
			daiylTogGroupList[i].SetGroupValue(num4, _hasReward);
		}
		for (int j = days.Count; j < daiylTogGroupList.Count; j++)
		{
			daiylTogGroupList[j].parent.SetActive(false);
		}
		RefreshDailyRechargeRewards();
		UnCheckOtherToggles(idx);
		RefreshPageSwitchButton();
	}

	private void RefreshPageSwitchButton()
	{
		btnLeft.gameObject.SetActive(totalPage > 1 && curPage != 1);
		btnRight.gameObject.SetActive(totalPage > 1 && curPage != totalPage);
	}

	private void RefreshDailyRechargeRewards()
	{
		// idx indexes the current page slice, so it is a position within the page and not a day
		// number.
		int key = days[idx];
		List<DailyRechargeReward> dailyRechargeRewards = PluginSingleton<ActivityMgr>.Instance.GetDailyRechargeRewards(key);
		for (int i = 0; i < dailyRechargeRewards.Count; i++)
		{
			DailyRechargeReward content = dailyRechargeRewards[i];
			// Rows are created from the template only when more are needed, and are reused on
			// later refreshes.
			if (i >= rewardGroupList.Count)
			{
				RewardGroup rewardGroup = new RewardGroup();
				rewardGroup.InitGroup(NGUITools.AddChild(rewardTable.gameObject, RewardGroupTmp));
				rewardGroupList.Add(rewardGroup);
			}
			rewardGroupList[i].parent.SetActive(true);
			rewardGroupList[i].SetGroupValue(content);
		}
		for (int j = dailyRechargeRewards.Count; j < rewardGroupList.Count; j++)
		{
			rewardGroupList[j].parent.SetActive(false);
		}
		// This asks the table to re-sort by name on its next update; its onReposition then resets
		// the scroll position.
		rewardTable.repositionNow = true;
	}

	private void UnCheckOtherToggles(int idx)
	{
		foreach (DailyTogGroup daiylTogGroup in daiylTogGroupList)
		{
			// Exactly one toggle is checked, and its button is disabled so clicking the active day
			// again does nothing.
			daiylTogGroup.tog.value = daiylTogGroup.idx == idx;
			daiylTogGroup.btn.isEnabled = daiylTogGroup.idx != idx;
		}
	}

	private void OnViewLastPage()
	{
		if (curPage != 1)
		{
			// Going through the property makes the page change redraw the view.
			CurPage--;
		}
	}

	private void OnViewNextPage()
	{
		if (curPage != totalPage)
		{
			CurPage++;
		}
	}

	private void S1630_DailyRechargeAwardPanel(NetworkPacket _msg)
	{
		// Both the panel data and the fetch result lead to a complete rebuild from ActivityMgr's
		// data.
		Refresh();
	}

	private void S1631_FetchDRAward(NetworkPacket _msg)
	{
		Refresh();
	}
}
