/*
 * Shows a donation window for one guild building, where gold, crystal or chosen inventory items
 * are donated, and displays the building's level, its buff text or reward list, a donate progress
 * bar and the daily donation counts left. OpenGuildDonateWindow has to run before the window
 * opens, because it loads buildingInfo and donateTimes, which OnOpen reads without a null check in
 * RefreshInitView. While the window is open it listens for three server replies (group 18, ids 0
 * to 2), and a per-frame update springs the progress bar toward the building's donate value plus
 * the value of the items selected but not yet sent. Item rows come from WrapDonateItemListViewer,
 * which keeps one DonateItemGroup per entry to hold its selectCount. CheckCanSelect adds those
 * selections into addDonate, and DonateItems sends them to GuildDonateMgr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildDonateWindow : BaseWindowWrapper<GuildDonateWindow>
{
	private UILabelEx schoolName;
	private UILabelEx buffLevel;
	private UILabelEx buffDesc;

	private UIPanel rewardPanel;
	private UIScrollView rewardScorll;
	private UITable rewardTable;
	/// <summary>
	/// Pool of reward cells under rewardTable. It grows when needed and is reused, and cells beyond
	/// the current reward count are hidden rather than destroyed.
	/// </summary>
	private List<ItemGroup> rewardList = new List<ItemGroup>();

	private UIProgressBar levelProgress;
	private UILabelEx donateValue;

	private UILabelEx goldValue;
	private UILabelEx rewardByGold;
	private UILabelEx goldTimes;
	private UIButton donateByGold;

	private UILabelEx crystalValue;
	private UILabelEx rewardByCrystal;
	private UILabelEx crystalTimes;
	private UIButton donateByCrystal;

	private UIButton openItemDonate;
	private UIButton closeItemDonate;
	private GameObject containerDonate;
	private GameObject containerItem;

	private GameObject noneTips;
	private WrapDonateItemListViewer listView = new WrapDonateItemListViewer();
	private UILabelEx itemNumber;
	private UIButton confirmDonate;

	/// <summary>
	/// Both set by OpenGuildDonateWindow from GuildDonateMgr. S1200 and S1202 re-read these same
	/// objects instead of reading the packet.
	/// </summary>
	private GuildBuildingInfo buildingInfo;
	private BuildingDonateTimes donateTimes;
	/// <summary>
	/// targetDonate is the building's last read donate value. currentDonate is the value on screen,
	/// which each frame moves toward targetDonate + addDonate.
	/// </summary>
	private float targetDonate;
	private float currentDonate;
	/// <summary>
	/// The guild donate value of the selected items, found as the sum of ConvertGuildDonate ×
	/// selectCount. It is rebuilt by CheckCanSelect and set to zero by RefreshBuildinfInfo.
	/// </summary>
	private int addDonate;

	private GameObject buffContainer;
	private GameObject rewardContainer;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		schoolName = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Lbl_Title");
		buffLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Lbl_BufLevel");
		buffDesc = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Buff/Lbl_Buf");

		rewardList.Clear();
		rewardPanel = uiPrefab.GetChildControl<UIPanel>("Container_Donate/Container_Reward/Panel");
		// The panel and the scroll view are both components of the same "Panel" node.
		rewardScorll = uiPrefab.GetChildControl<UIScrollView>("Container_Donate/Container_Reward/Panel");
		rewardTable = uiPrefab.GetChildControl<UITable>("Container_Donate/Container_Reward/Panel/UIGrid");

		levelProgress = uiPrefab.GetChildControl<UIProgressBar>("Container_Donate/UIPrg_Level");
		donateValue = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/UIPrg_Level/Lbl_Content");

		goldValue = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Gold/Lbl_Give");
		rewardByGold = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Gold/Lbl_Get");
		goldTimes = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Gold/Btn_Donate/Lbl_T");
		donateByGold = uiPrefab.GetChildControl<UIButtonEx>("Container_Donate/Container_Gold/Btn_Donate");
		EventDelegate.Add(donateByGold.onClick, DonateByGold);

		crystalValue = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Crystal/Lbl_Give");
		rewardByCrystal = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Crystal/Lbl_Get");
		crystalTimes = uiPrefab.GetChildControl<UILabelEx>("Container_Donate/Container_Crystal/Btn_Donate/Lbl_T");
		donateByCrystal = uiPrefab.GetChildControl<UIButtonEx>("Container_Donate/Container_Crystal/Btn_Donate");
		EventDelegate.Add(donateByCrystal.onClick, DonateByCryStal);

		openItemDonate = uiPrefab.GetChildControl<UIButton>("Container_Donate/Container_Item/Btn_Donate");
		closeItemDonate = uiPrefab.GetChildControl<UIButton>("Container_Item/Btn_Close");
		// Both buttons rebuild the item list from the inventory. This drops every selection and
		// recomputes addDonate as zero.
		EventDelegate.Add(openItemDonate.onClick, RefreshItemListView);
		EventDelegate.Add(closeItemDonate.onClick, RefreshItemListView);

		containerDonate = uiPrefab.GetChildControl<Transform>("Container_Donate").gameObject;
		containerItem = uiPrefab.GetChildControl<Transform>("Container_Item").gameObject;

		noneTips = uiPrefab.GetChildControl<Transform>("Container_Item/UISv_ItemList/Spt_IfNoEquip").gameObject;
		listView.Init(uiPrefab.GetChildControl<UIPanel>("Container_Item/UISv_ItemList/Panel"));
		// The sort and callbacks are set before OnOpen's first RefreshListView, so the first fill
		// is already sorted.
		listView.Sort = SortItemList;
		listView.ItemClickEvent = ItemClick;
		listView.ItemDeductEvent = ItemDeduct;

		itemNumber = uiPrefab.GetChildControl<UILabelEx>("Container_Item/Lbl_DonateNum");
		confirmDonate = uiPrefab.GetChildControl<UIButton>("Container_Item/Btn_Donate");
		EventDelegate.Add(confirmDonate.onClick, DonateItems);

		buffContainer = uiPrefab.GetChildControl<Transform>("Container_Donate/Container_Buff").gameObject;
		rewardContainer = uiPrefab.GetChildControl<Transform>("Container_Donate/Container_Reward").gameObject;

		subUIPanels.Add(rewardPanel);
		subUIPanels.Add(listView.itemPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Registered here and removed in OnPreClose, so these handlers and UpdateDonateGrowth run
		// only while the window is between open and close.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 0, S1200_GuildBuildingInfo, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 1, S1201_GuildBuildingDonate, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 2, S1202_GuildBuildingDonateTimes, false);
		EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateDonateGrowth);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		// Order matters. RefreshBuildinfInfo(false) snaps the bar and sets addDonate to zero, and
		// RefreshItemListView runs last so that CheckCanSelect sets addDonate again for the new
		// list.
		RefreshInitView();
		RefreshBuildinfInfo(false);
		RefreshDonateTimes();
		RefreshItemListView();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 0, S1200_GuildBuildingInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 1, S1201_GuildBuildingDonate);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 2, S1202_GuildBuildingDonateTimes);

		EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateDonateGrowth);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	public override void OnReturn()
	{
		base.OnReturn();
		GuildStage.guildControl.CameraTween(false);
		containerDonate.BeginTween(true, true);
		containerDonate.ResetTween(true);
		containerItem.BeginTween(true, true);
		containerItem.ResetTween(true);
	}

	private void RefreshInitView()
	{
		// Exactly one of the two containers is shown. Only GuildReward buildings show a reward
		// list, and all other types show the buff text.
		buffContainer.SetActive(buildingInfo.buildingLevel.Type != GuildBuildingType.GuildReward);
		rewardContainer.SetActive(buildingInfo.buildingLevel.Type == GuildBuildingType.GuildReward);
		goldValue.text = PluginSingleton<GeneralDefine>.Instance.DonateGoldNum.ToString();
		// The shown reward is the currency amount divided by its rate, formatted with no decimals.
		// For example, 1000 gold at a rate of 10 displays "100".
		rewardByGold.text = (PluginSingleton<GeneralDefine>.Instance.DonateGoldNum / PluginSingleton<GeneralDefine>.Instance.Gold2DonateRate).ToString("F0");
		crystalValue.text = PluginSingleton<GeneralDefine>.Instance.DonateCrystalNum.ToString();
		rewardByCrystal.text = (PluginSingleton<GeneralDefine>.Instance.DonateCrystalNum / PluginSingleton<GeneralDefine>.Instance.Crystal2DonateRate).ToString("F0");
		schoolName.text = GameMessage.GetLang(buildingInfo.buildingLevel.Type.ToString());
	}

	private void RefreshBuildinfInfo(bool _lerpProgress)
	{
		if (buildingInfo == null)
			return;

		addDonate = 0;
		// Without lerp, currentDonate snaps to the new value and is drawn once. With lerp, which
		// is used for server updates, only targetDonate moves and the per-frame spring animates
		// the bar.
		if (!_lerpProgress)
		{
			currentDonate = targetDonate = buildingInfo.donate;
			UpdateDonateGrowth();
		}
		targetDonate = buildingInfo.donate;

		buffLevel.text = "Lv " + buildingInfo.buildingLevel.Level;
		var buildingInfor = buildingInfo.buildingLevel;
		switch (buildingInfo.buildingLevel.Type)
		{
			case GuildBuildingType.Normal:
				break;

			case GuildBuildingType.Pray:
			case GuildBuildingType.GemPool:
				// A SkillID of 0 means the building has no skill, so the description is cleared.
				if (buildingInfor.SkillID == 0)
					buffDesc.text = string.Empty;
				else
				{
					var skillData = RefSkillInfo.GetRefSkillInfo(buildingInfor.SkillID);
					buffDesc.text = skillData.GetSkillDesc(buildingInfor.BuffLevel);
				}
				break;

			case GuildBuildingType.GuildReward:
				// Stays empty when RewardID is 0. The fill loop then does nothing and the hide
				// loop hides every pooled cell.
				var data = new List<RewardStruct>();
				if (buildingInfor.RewardID != 0)
				{
					data = RefReward.GetRewardList(buildingInfor.RewardID);
				}
				for (int i = 0; i < data.Count; ++i)
				{
					ItemGroup group = null;
					// Creates a cell only when the pool is too short. The new cell is then read
					// back through rewardList[i] like any reused cell.
					if (i >= rewardList.Count)
					{
						group = new ItemGroup();
						group.InitGroup(NGUITools.AddChild(rewardTable.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
						rewardList.Add(group);
					}
					group = rewardList[i];
					group.parent.SetActive(true);
					group.SetGroupValue(data[i]);
					group.UseItemTips(UIWidget.Pivot.Top);
					group.SetRareEffect(instance);
				}
				for (int i = data.Count; i < rewardList.Count; ++i)
				{
					rewardList[i].parent.SetActive(false);
				}

				rewardTable.Reposition();
				// The scroll is reset only on the first fill, so refreshes from the server keep
				// the player's scroll position.
				if (!_lerpProgress)
					rewardScorll.ResetPosition();
				break;

			case GuildBuildingType.WeakBoss:
				break;
		}
	}

	private void UpdateDonateGrowth()
	{
		// Moves currentDonate part of the way toward the target each frame, and Time.deltaTime
		// keeps the speed independent of frame rate. For example, 450 out of an UpgradeDonate of
		// 1000 sets the bar to 0.45. The label turns green while a pending item selection is part
		// of the target.
		currentDonate = NGUIMath.SpringLerp(currentDonate, targetDonate + addDonate, 5f, Time.deltaTime);
		var buildingInfor = buildingInfo.buildingLevel;
		float level = currentDonate / buildingInfor.UpgradeDonate;
		levelProgress.value = level;
		string color = addDonate > 0 ? "[00FF00]" : "[FFFFFF]";
		donateValue.text = string.Format("{0}{1}[-]/{2}", color, currentDonate.ToString("F0"), buildingInfor.UpgradeDonate);
	}

	private void RefreshDonateTimes()
	{
		// Remaining count = daily limit − used. With a limit of 5 and 5 used, it shows a red "0/5"
		// and disables the button. Any count at or below zero is shown in red and disables the
		// button.
		int times = PluginSingleton<GeneralDefine>.Instance.DailyGoldDonateTimes - donateTimes.donateGoldCount;
		string color = times <= 0 ? "[FF0000]" : "[FFFFFF]";
		goldTimes.text = string.Format("{0}{1}[-]/{2}", color, times, PluginSingleton<GeneralDefine>.Instance.DailyGoldDonateTimes);
		donateByGold.isEnabled = times > 0;

		times = PluginSingleton<GeneralDefine>.Instance.DailyCrystalDonateTimes - donateTimes.donateCrystalCount;
		color = times <= 0 ? "[FF0000]" : "[FFFFFF]";
		crystalTimes.text = string.Format("{0}{1}[-]/{2}", color, times, PluginSingleton<GeneralDefine>.Instance.DailyCrystalDonateTimes);
		donateByCrystal.isEnabled = times > 0;
	}

	private void RefreshItemListView()
	{
		// Runes are added before donatable equipment, but the viewer re-sorts the combined list
		// with SortItemList.
		var itemList = new List<RewardStruct>();
		itemList.AddRange(PluginSingleton<ItemMgr>.Instance.GetRuneList());
		itemList.AddRange(PluginSingleton<ItemMgr>.Instance.GetDonateEquipList());

		listView.RefreshListView(itemList);
		noneTips.SetActive(itemList.Count <= 0);

		CheckCanSelect();
	}

	private void CheckCanSelect()
	{
		// Recomputed from zero over every group. This includes groups scrolled off screen, because
		// wrapItemList holds one group per data entry.
		addDonate = 0;
		for (int i = 0; i < listView.wrapItemList.Count; ++i)
		{
			var item = listView.wrapItemList[i];
			addDonate += item.itemData.uniformData.ConvertGuildDonate * item.selectCount;
		}

		int dailyValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ITEM_DONATE);

		// Adds today's item donations to the pending value and caps the display at the limit. With
		// a limit of 500, 300 already donated and 250 pending, it shows a red "500/500". Confirm
		// is enabled only when something is selected.
		string color = PluginSingleton<GeneralDefine>.Instance.LimitGainDonate <= dailyValue + addDonate ? "[FF0000]" : "[FFFFFF]";
		itemNumber.text = string.Format("{0}{1}[-]/{2}", color, Mathf.Min(dailyValue + addDonate, PluginSingleton<GeneralDefine>.Instance.LimitGainDonate), PluginSingleton<GeneralDefine>.Instance.LimitGainDonate);
		confirmDonate.isEnabled = addDonate > 0;
	}

	private int SortItemList(RewardStruct c1, RewardStruct c2)
	{
		// Sorts by ItemType descending, then quality ascending, then ItemID ascending.
		int result = c2.ItemType.CompareTo(c1.ItemType);
		if (result == 0)
		{
			result = c1.quality.CompareTo(c2.quality);
			if (result == 0)
				result = c1.ItemID.CompareTo(c2.ItemID);
		}

		return result;
	}

	private void ItemClick(DonateItemGroup _group, RewardStruct _item, int _index)
	{
		// The selection can never be more than the number owned.
		if (_group.selectCount >= _item.count)
			return;

		int dailyValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ITEM_DONATE);
		int nowValue = dailyValue + addDonate;

		if (_item.count > 1)
		{
			// For stacks, opens DonateWindow with the remaining headroom (limit − nowValue) so a
			// quantity can be picked. The final true is NGUI's oneShot flag, so CheckCanSelect
			// runs once when that window closes. If the cap is reached and selectCount is 1 or
			// less, the code falls through to the limit message.
			if (_group.selectCount > 1 || nowValue < PluginSingleton<GeneralDefine>.Instance.LimitGainDonate)
			{
				BaseWindowWrapper<DonateWindow>.instance.OpenDonate(_group, PluginSingleton<GeneralDefine>.Instance.LimitGainDonate - nowValue);
				EventDelegate.Add(BaseWindowWrapper<DonateWindow>.instance.OnPreCloseCallBack, CheckCanSelect, true);
				return;
			}
		}

		if (nowValue >= PluginSingleton<GeneralDefine>.Instance.LimitGainDonate)
		{
			GameMessage.ShowMessage("SelectItemLimit");
			return;
		}

		// A single click adds one more item, but only while today's donations plus the pending
		// value are still below the cap.
		_group.RefreshDeductView(_group.selectCount + 1);
		CheckCanSelect();
	}

	private void ItemDeduct(DonateItemGroup _group, RewardStruct _item, int _index)
	{
		int dailyValue = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.ITEM_DONATE);
		int nowValue = dailyValue + addDonate;

		if (_item.count > 1)
		{
			// Deducting from a stack opens the same quantity picker. A single owned item is simply
			// reduced by one.
			BaseWindowWrapper<DonateWindow>.instance.OpenDonate(_group, PluginSingleton<GeneralDefine>.Instance.LimitGainDonate - nowValue);
			EventDelegate.Add(BaseWindowWrapper<DonateWindow>.instance.OnPreCloseCallBack, CheckCanSelect, true);
			return;
		}

		_group.RefreshDeductView(_group.selectCount - 1);
		CheckCanSelect();
	}

	private void DonateByGold()
	{
		// Checks the local daily count first, so no request is sent after the limit is reached.
		if (donateTimes.donateGoldCount >= PluginSingleton<GeneralDefine>.Instance.DailyGoldDonateTimes)
		{
			GameMessage.ShowMessage("DonateLimit");
			return;
		}

		bool _isEnough = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold,
			PluginSingleton<GeneralDefine>.Instance.DonateGoldNum, true);
		if (_isEnough)
			PluginSingleton<GuildDonateMgr>.Instance.Send_BuildingDonate(buildingInfo.buildingLevel.Type, PrizeType.Gold, new List<core.UniformItem.data>());
	}

	private void DonateByCryStal()
	{
		if (donateTimes.donateCrystalCount >= PluginSingleton<GeneralDefine>.Instance.DailyCrystalDonateTimes)
		{
			GameMessage.ShowMessage("DonateLimit");
			return;
		}

		bool _isEnough = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal,
			PluginSingleton<GeneralDefine>.Instance.DonateCrystalNum, true);
		if (_isEnough)
			PluginSingleton<GuildDonateMgr>.Instance.Send_BuildingDonate(buildingInfo.buildingLevel.Type, PrizeType.Crystal, new List<core.UniformItem.data>());
	}

	private void DonateItems()
	{
		List<core.UniformItem.data> items = new List<core.UniformItem.data>();
		// Collects only groups with a selection, as UniformID and count. They are sent under
		// PrizeType.Equip whether the entries are runes or equipment.
		for (int i = 0; i < listView.wrapItemList.Count; ++i)
		{
			if (listView.wrapItemList[i].selectCount > 0)
			{
				core.UniformItem.data data = new core.UniformItem.data();
				data.itemID = listView.wrapItemList[i].itemData.UniformID;
				data.count = listView.wrapItemList[i].selectCount;
				items.Add(data);
			}
		}
		PluginSingleton<GuildDonateMgr>.Instance.Send_BuildingDonate(buildingInfo.buildingLevel.Type, PrizeType.Equip, items);
	}

	private void S1200_GuildBuildingInfo(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildBuildingInfo.data protocol = _msg.GetPacketData<c2g.S_GuildBuildingInfo.data>();
		core.ProtoEnum.GeneralErrorResult result = protocol.result;
		switch (result)
		{
			// Only SUCCEED is handled. Any other result leaves the window unchanged.
			case core.ProtoEnum.GeneralErrorResult.SUCCEED:
				RefreshBuildinfInfo(true);
				break;
		}
	}

	private void S1201_GuildBuildingDonate(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildBuilding_Donate.data protocol = _msg.GetPacketData<c2g.S_GuildBuilding_Donate.data>();
		core.ProtoEnum.GeneralErrorResult result = protocol.result;
		switch (result)
		{
			case core.ProtoEnum.GeneralErrorResult.SUCCEED:
				// Refreshes with lerp so the bar animates to the new value. It then rebuilds the
				// item list, which clears the donated selections, and shows the amount from the
				// reply as guild experience.
				RefreshBuildinfInfo(true);
				RefreshItemListView();

				RewardStruct reward = new RewardStruct(PrizeType.KEY_GUILD_EXP, 0, protocol.donate);
				BaseWindowWrapper<GetRewardWindow>.Open();
				BaseWindowWrapper<GetRewardWindow>.instance.SetData(new RewardStruct[] { reward });
				break;
		}
	}

	private void S1202_GuildBuildingDonateTimes(CrystalNetClient.NetworkPacket _msg)
	{
		// The packet's content is not read. The counts come from the donateTimes object held since
		// opening.
		RefreshDonateTimes();
	}

	public void OpenGuildDonateWindow(GuildBuildingType _type)
	{
		// Loads the state that OnOpen needs before Open starts the window's open sequence.
		buildingInfo = PluginSingleton<GuildDonateMgr>.Instance.GetBuildingInfo(_type);
		donateTimes = PluginSingleton<GuildDonateMgr>.Instance.GetDonateTimes(_type);
		BaseWindowWrapper<GuildDonateWindow>.Open();
	}
}

/// <summary>
/// A reusable item cell with a minus button. selectCount holds how many of this entry are chosen
/// and stays with the group when its GameObject is recycled.
/// </summary>
public class DonateItemGroup : ItemGroup
{
	public UIButton deduct;
	public int selectCount;
	public float pressDelay;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);
		deduct = parent.GetChildControl<UIButton>("Btn_Less");
	}

	public void SetGroupValue(RewardStruct _struct)
	{
		base.SetGroupValue(_struct);
		// Entries that are null or have a UniformID of 0 are left without updating the minus
		// button.
		if (_struct == null || _struct.UniformID == 0)
			return;
		deduct.gameObject.SetActive(selectCount > 0);
	}

	public void RefreshDeductView(int _selectCount)
	{
		selectCount = _selectCount;
		deduct.gameObject.SetActive(selectCount > 0);
		// The string argument is ignored. SetCount builds the label from selectCount and itemData.
		SetCount(string.Empty);
	}

	public override void SetCount(string _count, bool _isShowX = false)
	{
		if (selectCount > 0)
		{
			// Red once the selection reaches the owned count, for example "3/3". With no
			// selection, only the owned count is shown.
			string check = itemData.count <= selectCount ? "[FF0000]" : "[FFFFFF]";
			itemNumber.text = string.Format("{0}{1}[-]/{2}", check, selectCount, itemData.count);
		}
		else
			itemNumber.text = itemData.count.ToString();
	}
}

/// <summary>
/// Binds a list of RewardStruct to recycled cells of a UIWrapItem. wrapData and wrapItemList have
/// the same indices, and the grid calls UpdateScrollView to attach a GameObject to an index.
/// </summary>
public class WrapDonateItemListViewer
{
	public UIPanel itemPanel;
	public UIScrollView scrollView;
	public UIWrapItem wrapGrid;
	public ItemGroupNotify ItemWrapOutEvent = null;
	public ItemGroupNotify ItemWrapEnterEvent = null;
	public ItemGroupNotify ItemClickEvent = null;
	public ItemGroupNotify ItemDeductEvent = null;
	public Predicate<RewardStruct> Predicate = null;
	public Comparison<RewardStruct> Sort = null;

	public List<RewardStruct> wrapData = new List<RewardStruct>();
	public List<DonateItemGroup> wrapItemList = new List<DonateItemGroup>();

	public void Init(UIPanel _panel)
	{
		if (_panel == null)
		{
			Debug.LogError("卡牌列表panel不存在或查找层级错误");
			return;
		}

		itemPanel = _panel;
		wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
		scrollView = _panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		wrapGrid.updateItem = UpdateScrollView;
	}

	public void RefreshListView(List<RewardStruct> _itemData)
	{
		// Keeps the caller's list itself, so Sort and RemoveAll change that list in place. Entries
		// that match Predicate are removed.
		wrapData = _itemData;
		if (Sort != null)
			wrapData.Sort(Sort);
		if (Predicate != null)
			wrapData.RemoveAll(Predicate);

		// A new group is made for every entry on each refresh, so all selections start at zero.
		wrapItemList = new List<DonateItemGroup>();
		for (int i = 0; i < wrapData.Count; ++i)
		{
			var data = new DonateItemGroup();
			data.itemData = wrapData[i];
			wrapItemList.Add(data);
		}

		// Setting the count and resetting the position makes the grid bind its visible cells again
		// through UpdateScrollView.
		wrapGrid.allItemCount = wrapData.Count;
		wrapGrid.ResetPosition();
	}

	private void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
	{
		// Indices past the end of the data are ignored.
		if (_curIndex >= wrapData.Count)
			return;

		var group = wrapItemList[_curIndex];
		RewardStruct enterCard = wrapData[_curIndex];
		// Attaches the persistent group to the recycled GameObject, so selectCount and the minus
		// button survive scrolling.
		group.InitGroup(_item);
		group.SetGroupValue(enterCard);

		// EventDelegate.Set replaces the old handlers, so a recycled cell does not keep firing for
		// the entry it showed before.
		EventDelegate.Set(group.groupButton.onClick, delegate() { ClickItem(enterCard); });
		EventDelegate.Set(group.deduct.onClick, delegate() { DeductItem(enterCard); });

		if (ItemWrapOutEvent != null)
		{
			// Lets listeners know which entry this cell showed before.
			var group1 = wrapItemList[_oldIndex];
			var card1 = wrapData[_oldIndex];
			ItemWrapOutEvent(group1, card1, _oldIndex);
		}
		if (ItemWrapEnterEvent != null)
			ItemWrapEnterEvent(group, enterCard, _curIndex);
	}

	public void ClickItem(RewardStruct _item)
	{
		if (ItemClickEvent != null)
		{
			// Finds the entry's position to get its matching group in wrapItemList. IndexOf
			// returns the first equal entry.
			var index = wrapData.IndexOf(_item);
			DonateItemGroup group = null;
			group = wrapItemList[index];
			ItemClickEvent(group, _item, index);
		}
	}

	public void DeductItem(RewardStruct _item)
	{
		if (ItemDeductEvent != null)
		{
			var index = wrapData.IndexOf(_item);
			DonateItemGroup group = null;
			group = wrapItemList[index];
			ItemDeductEvent(group, _item, index);
		}
	}

	/// <summary>
	/// The callback signature shared by every event of the viewer: the cell's group, its data entry
	/// and its index.
	/// </summary>
	public delegate void ItemGroupNotify(DonateItemGroup _group, RewardStruct _item, int _index);
}
