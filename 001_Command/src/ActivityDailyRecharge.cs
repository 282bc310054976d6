/*
 * Shows the one-off recharge reward tiers and lets the player pick one item from a reached tier
 * and claim it. Each tier is drawn by a pooled RwdGroup row that is cloned from a hidden template.
 * The outer window reads its data from ActivityMgr during Refresh. Picking an item only records it
 * in the row. Claiming opens a confirm tip, and confirming sends the request through ActivityMgr.
 * Server replies reach the window through handlers that are registered when it opens and removed
 * when it closes, and each reply redraws either the whole panel, only the list, or only the
 * recharge label.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

public class  ActivityDailyRecharge : ActivitySubWindow
{
	/// <summary>
	/// One tier row: a title, a receive or recharge button, a done tag and up to MAX_ITEM_COUNT
	/// selectable reward slots.
	/// </summary>
	public class RwdGroup : UIGroup
	{
		private const int MAX_ITEM_COUNT = 5;

		public UILabelEx lblTitle;
		public UIButton btnReceive;
		public UIButton btnRecharge;
		public GameObject receiveDoneTag;
		public GameObject canReceiveFlag;

		public RewardStruct selectedItem;

		public OnceRechargeRwdInfo rwdInfo;

		public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
		public UIToggle[] markList = new UIToggle[MAX_ITEM_COUNT];
		public UIButtonEx[] selectedBtn = new UIButtonEx[MAX_ITEM_COUNT];
		public UISprite[] doneMarkList = new UISprite[MAX_ITEM_COUNT];

		/// <summary>
		/// Must run once before SetGroupValue, because it looks up every child control and fills
		/// the slot arrays by index, so slot i comes from "RewardList/Reward{i+1}".
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			lblTitle = _parent.GetChildControl<UILabelEx>("Lbl_Text");
			btnReceive = _parent.GetChildControl<UIButton>("Btn_Get");
			EventDelegate.Set(btnReceive.onClick, ReceiveLevelReward);
			btnRecharge = _parent.GetChildControl<UIButton>("Btn_Buy");
			EventDelegate.Set(btnRecharge.onClick, OnRecharge);
			receiveDoneTag = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;
			canReceiveFlag = _parent.GetChildControl<Transform>("Spt_Light").gameObject;
			canReceiveFlag.SetActive(false);
			for (int i = 0; i < itemGroupList.Length; ++i)
			{
				string str = string.Format("RewardList/Reward{0}", i+1);
				BagItemGroup itemGrp = new BagItemGroup();
				itemGrp.InitGroup(_parent.GetChildControl<Transform>(str).gameObject);
				itemGroupList[i] = itemGrp;
				markList[i] = itemGrp.parent.GetComponent<UIToggle>();
				selectedBtn[i] = itemGrp.parent.GetComponent<UIButtonEx>();
				doneMarkList[i] = itemGroupList[i].parent.GetChildControl<UISprite>("Spt_GetDone");
			}
		}

		/// <summary>
		/// _idx is the row's position in the list. It is used only to give this row's toggles their
		/// own radio group.
		/// </summary>
		public void SetGroupValue(OnceRechargeRwdInfo _rwdInfo, int _idx)
		{
			// Clearing first drops any pick and toggle group left over from the data this pooled
			// row showed before.
			Clear();
			if (_rwdInfo == null) return;
			rwdInfo = _rwdInfo;
			lblTitle.text = string.Format(GameMessage.GetLang("$Win_Act_BuyMoreGetMore_Condition"), _rwdInfo.stage);
			receiveDoneTag.SetActive(rwdInfo.status == FetchStatus.RECEIVED);
			btnReceive.gameObject.SetActive(rwdInfo.status == FetchStatus.RECEIVEABLE);
			canReceiveFlag.SetActive(rwdInfo.status == FetchStatus.RECEIVEABLE);
			btnRecharge.gameObject.SetActive(rwdInfo.status == FetchStatus.UNRECEIVEABLE);
			// Puts the status letter first and then the stage padded to ten digits, so name order
			// follows status and then numeric stage. For example, stage 5 not yet received becomes
			// "a0000000005", which sorts before "a0000000010" and before every "b" (received)
			// name.
			parent.name = rwdInfo.status == FetchStatus.RECEIVED ? "b" + rwdInfo.stage.ToString("D10") : "a" + rwdInfo.stage.ToString("D10");
			List<RewardStruct> itemList = _rwdInfo.rwdItemList;
			// Extra reward items beyond the five slots are not shown, and unused slots are hidden
			// by the loop below.
			int maxCount = Mathf.Min(itemGroupList.Length, itemList.Count);
			for (int i = 0; i < maxCount; ++i)
			{
				itemGroupList[i].parent.SetActive(true);
				RewardStruct rs = itemList[i];
				itemGroupList[i].SetData(rs);
				itemGroupList[i].SetCount(rs.count.ToString(), false);
				// Counts above 99999 (six or more digits) get a smaller font so they fit in the
				// slot.
				itemGroupList[i].itemNumber.fontSize = rs.count > 99999 ? 32 : 40;
				itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
				var btn = selectedBtn[i];
				// Click handlers are cleared because rows are reused, so a handler from an earlier
				// tier must not stay attached.
				btn.onClick.Clear();
				var tog = markList[i];
				tog.group = 0;
				tog.enabled = true;
				tog.value = false;
				// TweenAlpha.Begin takes a duration and a target alpha, so this fades the done
				// mark out over one second.
				TweenAlpha.Begin(doneMarkList[i].gameObject, 1.0f, 0.0f);
				switch (_rwdInfo.status)
				{
				case FetchStatus.RECEIVEABLE:
					EventDelegate.Set(btn.onClick, () =>
					{
						// rs is declared inside the loop, so each slot's closure captures its own
						// item rather than the last one.
						selectedItem = rs;
					});
					break;
				case FetchStatus.RECEIVED:
					if(_rwdInfo.selectedItem == rs.UniformID)
					{
						tog.value = false;
						// A duration of zero shows the done mark on the item that was picked at
						// once.
						TweenAlpha.Begin(doneMarkList[i].gameObject, 0.0f, 1.0f);
					}
					tog.enabled = false;
					break;
				case FetchStatus.UNRECEIVEABLE:
					tog.enabled = false;
					break;
				default:
					break;
				}
			}
			for (int i = maxCount; i < itemGroupList.Length; ++i)
			{
				itemGroupList[i].parent.SetActive(false);
			}
			for (int i = 0 ; i < maxCount; ++i)
			{
				// Toggles that share a nonzero group act as radio buttons, so each row's items
				// become mutually exclusive with group 80 + _idx while rows stay independent of
				// each other. Only the shown slots get the group.
				markList[i].group = 80 + _idx;
			}
		}

		/// <summary>
		/// Group 0 takes every toggle out of any radio group.
		/// </summary>
		public void Clear()
		{
			selectedItem = null;
			foreach (var toggle in markList)
				toggle.group = 0;
		}

		public void ReceiveLevelReward()
		{
			// Only tiers that are currently receivable can be claimed.
			if (rwdInfo == null || rwdInfo.status != FetchStatus.RECEIVEABLE) return;
			if(selectedItem == null)
			{
				BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white,GameMessage.GetLang("$Win_Act_BuyMoreGetMore_CenterTip"));
				return;
			}
			// The claim itself is sent only from the confirm callback. The server's answer comes
			// back to the outer window's S0c29 handler.
			string proto = string.Format(GameMessage.GetLang("SelectItem_Tip"), selectedItem.itemName);
			BaseWindowWrapper<SelectedItemTipWindow>.instance.SetItemReward(selectedItem);
			BaseWindowWrapper<SelectedItemTipWindow>.instance.OpenAndShowTooltip(proto, UnityEngineExtends.DoNothing, () => 
				PluginSingleton<ActivityMgr>.Instance.Send_C0c29_FetchOnceRechargeAward(rwdInfo.rewardID, selectedItem.UniformID));
		}

		public void OnRecharge()
		{
			DefaultOpen.OpenRechargeWindow();
		}
	}

	/// <summary>
	/// Hidden template that each new row is cloned from under the table.
	/// </summary>
	GameObject rwdGroupTemplate;

	/// <summary>
	/// Row pool that grows on demand and is never shrunk. Rows not in use are only hidden.
	/// </summary>
	List<RwdGroup> rwdGroupList = new List<RwdGroup>();

	UILabelEx time;
	UILabelEx lblRecharge;
	ORActivityInfo.data info;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		rwdGroupList.Clear();
		string rwdPrefab = "UISv_Reward/Panel";
		rewardPanel = uiPrefab.GetChildControl<UIPanel>(rwdPrefab);
		rewardTable = uiPrefab.GetChildControl<UITable>(rwdPrefab+ "/UIGrid");
		rewardScroll = uiPrefab.GetChildControl<UIScrollView>(rwdPrefab);
		rwdGroupTemplate = uiPrefab.GetChildControl<Transform>(rwdPrefab+ "/Prefab_Reward").gameObject;
		rwdGroupTemplate.SetActive(false);
		rwdGroupList.Clear();
		time = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");
		lblRecharge = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Today");
		subUIPanels.Add(rewardPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Each handler is keyed by a pair of numbers. OnPreClose must unregister the same pairs
		// with the same methods.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 40, S0c28_OnceRechargePanel);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 41, S0c29_FetchOnceRechargeAward);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 42, S0c2a_UpdateOnceRechargeAward);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 43, S0c2b_UpdateOncemRechargeNum);
		// RefreshTime runs on every window update while the window is open, so the countdown stays
		// live.
		EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
		rewardScroll.ResetPosition();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 40, S0c28_OnceRechargePanel);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 41, S0c29_FetchOnceRechargeAward);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 42, S0c2a_UpdateOnceRechargeAward);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 43, S0c2b_UpdateOncemRechargeNum);
		EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
	}

	protected override void Refresh()
	{
		base.Refresh();
		// Reads the panel info that ActivityMgr holds at the moment of the call. The list redraw
		// that follows reads ActivityMgr's tier list.
		info = PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo;
		lblRecharge.text = info.recharge.ToString();
		RefreshRwardList();
	}

	void RefreshTime()
	{
		time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo.endTime);
	}

	void RefreshRwardList()
	{
		List<OnceRechargeRwdInfo> list = PluginSingleton<ActivityMgr>.Instance.onceRechargeRwdList;
		// Row i is reused if it exists, otherwise it is cloned and initialised. For example, 3
		// tiers with 5 pooled rows shows rows 0 to 2 and hides rows 3 and 4.
		for(int i = 0; i < list.Count; ++i)
		{
			if( i >= rwdGroupList.Count)
			{
				RwdGroup group = new RwdGroup();
				GameObject grp = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
				group.InitGroup(grp);
				rwdGroupList.Add(group);
			}
			rwdGroupList[i].parent.SetActive(true);
			rwdGroupList[i].SetGroupValue(list[i], i);
		}
		for(int i = list.Count; i < rwdGroupList.Count; ++i)
		{
			rwdGroupList[i].parent.SetActive(false);
		}
		// Asks the table to re-lay out its rows after rows are shown, hidden or renamed.
		rewardTable.repositionNow = true;
	}

	void S0c28_OnceRechargePanel(NetworkPacket _msg)
	{
		Refresh();
	}

	void S0c29_FetchOnceRechargeAward(NetworkPacket _msg)
	{
		// A successful claim shows the one granted item in the reward window and then redraws the
		// panel. Any other result does nothing here.
		var data = _msg.GetPacketData<S_FetchOnceRechargeAward.data>();
		if (data.ret == ProtoEnum.GeneralErrorResult.OK)
		{
			var rewardRef = RefUniformItem.GetRef(data.item);
			RewardStruct rewardStruct = new RewardStruct(rewardRef, data.count);
			List<RewardStruct> rewards = new List<RewardStruct>();
			rewards.Add(rewardStruct);
			BaseWindowWrapper<GetRewardWindow>.Open();
			BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewards);
			Refresh();
		}
	}

	void S0c2a_UpdateOnceRechargeAward(NetworkPacket _msg)
	{
		// Redraws only the tier rows and leaves the recharge total and time labels as they are.
		RefreshRwardList();
	}
	void S0c2b_UpdateOncemRechargeNum(NetworkPacket _msg)
	{
		// Updates only the recharge total.
		lblRecharge.text = PluginSingleton<ActivityMgr>.Instance.onceRechargeInfo.recharge.ToString();
	}
}
