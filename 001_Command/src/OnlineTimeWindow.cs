/*
 * Shows the window where the player claims the current online reward. OnInitUIControlLogic caches
 * the controls once and wires the claim button to the reward manager's fetch request. OnPreOpen
 * registers two fetch-result packet handlers, the return hook and the per-second timer, then fills
 * the window through RefreshUI; OnPreClose removes the same registrations. While the window is
 * open, the timer keeps the countdown and the claim button's enabled state in step with the
 * manager's remaining seconds. On a successful fetch result the window opens the reward popup with
 * the reward list and closes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using core;
using ProtoEnum = core.ProtoEnum;

public class OnlineTimeWindow : BaseWindowWrapper<OnlineTimeWindow> 
{
	/// <summary>
	/// One reward cell built from the prefab, showing a single reward through an ItemGroup whose
	/// tips are anchored to the right.
	/// </summary>
	private class TableItem
	{
		protected GameObject parentGO;

		private ItemGroup itemGroup;

		public TableItem(GameObject _parent)
		{
			parentGO = _parent;
			itemGroup = new ItemGroup();
			itemGroup.InitGroup(_parent);
			itemGroup.UseItemTips(UIWidget.Pivot.Right);
		}

		public void Init(RewardStruct _value)
		{
			itemGroup.SetGroupValue(_value, false);
		}	

		public void SetActive(bool _value)
		{
			parentGO.SetActive(_value);
		}
	}

	UILabel haveRwdLabel;

	UILabel noRwdLabel;

	UILabel leftTimeLabel;

	UILabel dailyOnlineTitle;

	UIButton getRwdButton;

	UITable table;

	UIScrollView scorllView;

	GameObject itemPrefab;

	/// <summary>
	/// Cells are keyed by their position in the reward list and reused between refreshes, so prefab
	/// instances are not recreated each time.
	/// </summary>
	Dictionary<int, TableItem> itemDict = new Dictionary<int, TableItem>();


	protected override void OnInitUIControlLogic ()
	{
		base.OnInitUIControlLogic ();

		haveRwdLabel = uiPrefab.GetChildControl<UILabel>("Lbl_TipGetReward");
		noRwdLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Tip");
		leftTimeLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Time");
		dailyOnlineTitle = uiPrefab.GetChildControl<UILabel>("Container_Bg/Lbl_Title");
		leftTimeLabel.gameObject.SetActive(true);

		getRwdButton = uiPrefab.GetChildControl<UIButton>("Btn_Get");
		EventDelegate.Set(getRwdButton.onClick, Singleton<OnlineRewardMgr>.Instance.SendFetchOnlineRwd);

		table = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");

		scorllView = uiPrefab.GetChildControl<UIScrollView>("UISv_Reward/Panel");

		itemPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward");

		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel"));
	}

	protected override void OnPreOpen ()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler ((CrystalNetClient.NetworkPacket.PacketType)c2g.Protocal.MC_ONLINE_AWARD, 
            (byte)c2g.ProtocalMC.FetchOnlineAwardResult, OnFetchOnlineReward);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler ((CrystalNetClient.NetworkPacket.PacketType)c2g.Protocal.MC_ONLINE_AWARD, 
            (byte)c2g.ProtocalMC.FetchDailyOnlineAwardResult, OnFetchDailyOnlineRward);
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
		Launch.TimerInSecond += UpdateInSecond;

		// Refreshing before OnOpen means the cells already exist when OnOpen repositions the
		// table.
		RefreshUI();
	}

	protected override void OnOpen ()
	{
		base.OnOpen();
		// Laying out the table and resetting the scroll view after RefreshUI added cells shows the
		// list from its start.
		table.Reposition();
		scorllView.ResetPosition();
	}

	protected override void OnPreClose ()
	{
		base.OnPreClose();

		// Removes exactly what OnPreOpen registered, so neither the packet handlers nor the timer
		// reach this window after it closes.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler ((CrystalNetClient.NetworkPacket.PacketType)c2g.Protocal.MC_ONLINE_AWARD, 
            (byte)c2g.ProtocalMC.FetchOnlineAwardResult, OnFetchOnlineReward);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler ((CrystalNetClient.NetworkPacket.PacketType)c2g.Protocal.MC_ONLINE_AWARD, 
            (byte)c2g.ProtocalMC.FetchDailyOnlineAwardResult, OnFetchDailyOnlineRward);
		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
		Launch.TimerInSecond -= UpdateInSecond;
	}

	/// <summary>
	/// Runs every second while the window is open. Any time above zero shows the countdown and
	/// disables claiming; zero or less hides the countdown and enables the claim button.
	/// </summary>
	private void UpdateInSecond()
	{
		int leftSeconds = Singleton<OnlineRewardMgr>.Instance.GetRemainSeconds();
		if (leftSeconds > 0)
		{
			haveRwdLabel.gameObject.SetActive(false);
			noRwdLabel.gameObject.SetActive(true);
			getRwdButton.isEnabled = false;
			leftTimeLabel.gameObject.SetActive(true);
			leftTimeLabel.text = TimeUtil.SecondsToTime_Twe(leftSeconds);
		}
		else
		{
			haveRwdLabel.gameObject.SetActive(true);
			noRwdLabel.gameObject.SetActive(false);
			getRwdButton.isEnabled = true;
			leftTimeLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Repeats the UpdateInSecond state first, so the window is correct before the first tick. It
	/// then rebuilds the reward list for the next reward id.
	/// </summary>
	private void RefreshUI()
	{
		int leftSeconds = Singleton<OnlineRewardMgr>.Instance.GetRemainSeconds();
		if (leftSeconds > 0)
		{
			haveRwdLabel.gameObject.SetActive(false);
			noRwdLabel.gameObject.SetActive(true);
			getRwdButton.isEnabled = false;
			leftTimeLabel.gameObject.SetActive(true);
			leftTimeLabel.text = TimeUtil.SecondsToTime_Twe(leftSeconds);
		}
		else
		{
			haveRwdLabel.gameObject.SetActive(true);
			noRwdLabel.gameObject.SetActive(false);
			getRwdButton.isEnabled = true;
			leftTimeLabel.gameObject.SetActive(false);
		}

		var refOnlineAward = RefOnlineAward.GetRef(Singleton<OnlineRewardMgr>.Instance.GetNextRwdId());
		// Without a config entry for the next id, the title and the list keep their previous
		// contents.
		if (null == refOnlineAward)
		{
			return;
		}
		// Cyclic rewards use the daily title; others use the one-off title.
		dailyOnlineTitle.text = GameMessage.GetLang(refOnlineAward.IsCycle ? "$Win_DailyOnlineTime_Title" : "$Win_OnlineTime_Title");

		// All cached cells are hidden first, so a list shorter than the previous one leaves no
		// stale cells visible.
		foreach (var kvp in itemDict)
		{
			kvp.Value.SetActive(false);
		}

		var objList = RefReward.GetRewardList(refOnlineAward.RewardID);
		for (int i = 0; i < objList.Count; ++i)
		{
			TableItem item = null;
			if (!itemDict.TryGetValue(i, out item))
			{
				GameObject go = NGUITools.AddChild(table.gameObject, itemPrefab);
				item = new TableItem(go);
				item.Init(objList[i]);
				// Count equals i here, because keys are added in order from 0 and this branch runs
				// only when key i is missing. For example, with 3 cached cells and a 5-reward
				// list, keys 3 and 4 are added.
				itemDict.Add(itemDict.Count, item);
			}
			else
			{
				item.Init(objList[i]);
			}
			item.SetActive(true);
			// Asks the table to lay itself out again on its next update after the cells changed.
			table.repositionNow = true;
		}
	}

	private void OnFetchOnlineReward(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_FetchOnlineAward.data result = _msg.GetPacketData<c2g.S_FetchOnlineAward.data>();
		// Only a GR_OK result shows the popup; any other result leaves the window as it is.
		if (ProtoEnum.GeneralErrorResult.GR_OK == result.ret)
		{
			// The id is read from the manager when the result arrives, and the popup shows the
			// rewards for whatever id it returns at that moment.
			var refOnlineAward = RefOnlineAward.GetRef(Singleton<OnlineRewardMgr>.Instance.GetNextRwdId());
			if (null == refOnlineAward)
			{
				return;
			}

			BaseWindowWrapper<GetRewardWindow>.Open();
			BaseWindowWrapper<GetRewardWindow>.instance.SetData(RefReward.GetRewardList(refOnlineAward.RewardID));

			BaseWindowWrapper<OnlineTimeWindow>.Close();
		}
	}

	/// <summary>
	/// Handles the daily fetch result the same way as the one-off result above.
	/// </summary>
	private void OnFetchDailyOnlineRward(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_FetchDailyOnlineAward.data result = _msg.GetPacketData<c2g.S_FetchDailyOnlineAward.data>();
		if (ProtoEnum.GeneralErrorResult.GR_OK == result.ret)
		{

			var refOnlineAward = RefOnlineAward.GetRef(Singleton<OnlineRewardMgr>.Instance.GetNextRwdId());
			if (null == refOnlineAward)
			{
				return;
			}

			BaseWindowWrapper<GetRewardWindow>.Open();
			BaseWindowWrapper<GetRewardWindow>.instance.SetData(RefReward.GetRewardList(refOnlineAward.RewardID));

			BaseWindowWrapper<OnlineTimeWindow>.Close();
		}
	}

}
