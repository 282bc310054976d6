/*
 * Drives a seven-day task window: a table of seven day tabs, each bound to one entry of
 * ActivityMgr's serverSevenDayTask, and a detail panel for the selected day's task, progress,
 * rewards and one action button. Refresh binds every tab, turns on the first tab that is today's
 * or has a claimable reward, then lets each tab report itself; only a tab whose toggle is on
 * passes its task to RefreshTaskDetail. The button jumps to another window through Goto, sends a
 * claim, or does nothing for days not yet open. The 0x0c/0x5a handler lives only between OnPreOpen
 * and OnPreClose.
 */
using System;
using UnityEngine;
using core;

public class ActivityNewServer : ActivitySubWindow
{
	#region UI
	UIButton receive;
	UILabelEx buttonLabel;
	GameObject done;
	GameObject outDate;
	UILabelEx taskTitle;
	UILabelEx taskDesc;
	UILabelEx taskProgress;
	/// <summary>
	/// Tabs map one-to-one to Container_Toggle0..6 and to indices 0..6 of serverSevenDayTask, so
	/// Refresh needs at least seven task entries.
	/// </summary>
	DailyGroup[] dailyList = new DailyGroup[7];
	/// <summary>
	/// Five reward slots; reward items past the fifth are not shown.
	/// </summary>
	ItemGroup[] itemList = new ItemGroup[5];
	#endregion

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		rewardPanel = uiPrefab.GetChildControl<UIPanel>("TogglePanel");
		rewardTable = uiPrefab.GetChildControl<UITable>("TogglePanel/Table");
		rewardScroll = uiPrefab.GetChildControl<UIScrollView>("TogglePanel");

		subUIPanels.Add(rewardPanel);
		for (int i = 0; i < dailyList.Length; ++i)
		{
			dailyList[i] = new DailyGroup();
			dailyList[i].InitGroup(uiPrefab.GetChildControl<Transform>("TogglePanel/Table/Container_Toggle" + i).gameObject);
		}

		receive = uiPrefab.GetChildControl<UIButton>("Container_Info/Btn_Go");
		buttonLabel = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Btn_Go/Lbl_Content");
		done = uiPrefab.GetChildControl<Transform>("Container_Info/Spt_Done").gameObject;
		outDate = uiPrefab.GetChildControl<Transform>("Container_Info/Spt_OutDate").gameObject;
		taskTitle = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Title");
		taskDesc = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Description");
		taskProgress = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Number");

		for (int i = 0; i < itemList.Length; ++i)
		{
			itemList[i] = new ItemGroup();
			itemList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Container_Info/Container_Reward/Prefab_Reward" + i).gameObject);
		}
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// The open-panel request goes out only when the manager reports pending work for the
		// seven-day activity.
		if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.NewServerTheSeven))
			PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(1016);
		// The panel the server sends again after a claim redraws the open tab.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x5a, S0c5a_NewServerPanel);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		// Removing the same method keeps a closed window from redrawing on later packets.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x5a, S0c5a_NewServerPanel);
	}

	void S0c5a_NewServerPanel(CrystalNetClient.NetworkPacket _msg)
	{
		Refresh();
	}

	protected override void Refresh()
	{
		base.Refresh();

		for (int i = 0; i < dailyList.Length; ++i)
		{
			dailyList[i].SetGroupValue(PluginSingleton<ActivityMgr>.Instance.serverSevenDayTask[i]);
			// Plain assignment replaces the callback, so repeated refreshes never stack handlers.
			dailyList[i].changeEvent = RefreshTaskDetail;
		}

		for (int i = 0; i < dailyList.Length; ++i)
		{
			// The loop stops at the first match: with curOpenDay 3 and day 1 still claimable, tab
			// 0 is chosen over tab 2. If nothing matches, no toggle is set here.
			if (PluginSingleton<ActivityMgr>.Instance.serverSevenDayTask[i].openDay == PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo.curOpenDay ||
				PluginSingleton<ActivityMgr>.Instance.serverSevenDayTask[i].status == FetchStatus.canFetch)
			{
				dailyList[i].toggleDay.value = true;
				break;
			}
		}
		// Each tab is asked again so the detail panel is filled even when the chosen toggle was
		// already on.
		for (int i = 0; i < dailyList.Length; ++i)
		{
			dailyList[i].ToggleDaily();
		}

		// Layout runs after SetGroupValue has renamed the tabs.
		rewardTable.Reposition();
		rewardScroll.ResetPosition();
	}

	void RefreshTaskDetail(NewServerTaskInfo _data)
	{
		var info = PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo;
		done.SetActive(_data.status == FetchStatus.alreadyFetch);
		// With curOpenDay 3: a day-5 task that is not yet reached shows the button (disabled
		// below), while a day-2 one hides it and shows the expired mark instead.
		receive.gameObject.SetActive((_data.status == FetchStatus.canFetch) || (_data.openDay >= info.curOpenDay && _data.status != FetchStatus.alreadyFetch));
		outDate.SetActive((_data.status == FetchStatus.notenough) && (_data.openDay < info.curOpenDay));
		receive.isEnabled = _data.openDay <= info.curOpenDay;
		// An open day already claimed matches neither branch; its button is hidden by the
		// visibility rule above.
		if (_data.openDay <= info.curOpenDay)
		{
			if (_data.status == FetchStatus.notenough)
			{
				buttonLabel.text = GameMessage.GetLang("$Win_GuildDungeon_Go");
				// Set replaces any earlier click handler, so only the selected day's action runs.
				EventDelegate.Set(receive.onClick, delegate ()
				{
					Goto(_data.achieve);
				});
			}
			else if (_data.status == FetchStatus.canFetch)
			{
				buttonLabel.text = GameMessage.GetLang("$Win_Activity_CallFriend_GetReward");
				EventDelegate.Set(receive.onClick, delegate ()
				{
					PluginSingleton<ActivityMgr>.Instance.Send_ReceiveNewServerRewar(_data.awardID);
				});
			}
		}
		else
		{
			receive.onClick.Clear();
			buttonLabel.text = GameMessage.GetLang("$Win_WorldBoss_FightNoOpen");
		}

		taskProgress.text = string.Format("{0}/{1}", _data.curCount, _data.achieveCount);

		// With three rewards, slots 0–2 are filled and slots 3–4 hidden.
		var showCount = Mathf.Min(itemList.Length, _data.rwdItemList.Count);
		for (int i = 0; i < showCount; ++i)
		{
			itemList[i].Show(true);
			itemList[i].SetGroupValue(_data.rwdItemList[i], false);
			itemList[i].SetCount(_data.rwdItemList[i].count.ToString(), false);
			itemList[i].UseItemTips(UIWidget.Pivot.Right);
		}
		for (int i = showCount; i < itemList.Length; ++i)
		{
			itemList[i].Show(false);
		}

		if (_data.achieve != null)
		{
			// The achievement title is a format string that takes achieveCount as {0}.
			taskTitle.text = string.Format(_data.achieve.GetTitle(), _data.achieveCount);
			taskDesc.text = _data.achieve.GetDescription();
		}
	}

	void Goto(RefAchievement _achievement)
	{
		// A task with no achievement gives a silent no-op; unmatched names fall to the "notopen"
		// message.
		if (_achievement == null)
			return;
		switch (_achievement.AchieveName)
		{
			case Achievement.achGotoRiskLevel:
				DefaultOpen.OpenRiskLevelWindow();
				break;
			case Achievement.achGotoTeamPk:
				DefaultOpen.OpenPvpWindow();
				break;
			case Achievement.achGotoBossLevel:
				DefaultOpen.OpenBossLevelWindow();
				break;
			case Achievement.achGotoElectrify:
				DefaultOpen.OpenEquipWindow();
				break;
			case Achievement.achGotoClimbTower:
				DefaultOpen.OpenClimbTowerWindow();
				break;
			case Achievement.achGotoStore:
				DefaultOpen.OpenBagWindow();
				break;
			case Achievement.achGotoWorldBoss:
				DefaultOpen.OpenWorldBossWindow();
				break;
			case Achievement.achGotoElement:
				DefaultOpen.OpenElementLevel();
				break;
			default:
				GameMessage.ShowMessage("notopen");
				break;
		}

	}

	#region class DailyGroup
	/// <summary>
	/// One day tab: holds its task and forwards it to the owner when its toggle is on.
	/// </summary>
	public class DailyGroup : UIGroup
	{
		public UIToggle toggleDay;
		public UILabelEx title;
		public UISprite icon;

		NewServerTaskInfo taskInfo;
		public Action<NewServerTaskInfo> changeEvent;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);

			toggleDay = _parent.GetComponent<UIToggle>();
			// ToggleDaily forwards only while the toggle is on, so a tab being switched off never
			// redraws the details.
			EventDelegate.Add(toggleDay.onChange, ToggleDaily);
			title = _parent.GetChildControl<UILabelEx>("Lbl_Title");
			icon = _parent.GetChildControl<UISprite>("Spt_Icon");
		}

		public void SetGroupValue(NewServerTaskInfo _data)
		{
			// Null data leaves sid 0, clears the visuals and makes ToggleDaily forward nothing.
			sid = _data != null ? _data.awardID : 0;
			taskInfo = _data;
			if (_data == null)
			{
				ClearGroup();
				return;
			}

			var info = PluginSingleton<ActivityMgr>.Instance.serverSevenDayInfo;
			// Names sort tabs: past days that cannot be claimed get "b", others "a", plus the
			// zero-padded day, so day 3 becomes "a0003" or "b0003" and the "a" tabs come first in
			// name order.
			if (_data.openDay < info.curOpenDay && _data.status != FetchStatus.canFetch)
				parent.name = "b" + _data.openDay.ToString("D4");
			else
				parent.name = "a" + _data.openDay.ToString("D4");
			// Puts the day number into the tab title.
			title.text = string.Format("第{0}天", _data.openDay);
			if (_data.achieve != null)
				RefIcon.SetSprite(icon, _data.achieve.Icon);
		}

		public void ToggleDaily()
		{
			if (!toggleDay.value)
				return;
			if (taskInfo != null && changeEvent != null)
				changeEvent(taskInfo);
		}
	}
	#endregion
}
