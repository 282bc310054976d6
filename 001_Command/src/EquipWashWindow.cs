/*
 * Drives an equipment reroll ("wash") screen: the player picks one of three cost tiers, asks for
 * one or ten rerolls, compares the pending attribute changes with the equipment's current
 * attributes, then saves or discards them. Button clicks run DoWash, then WashNoCheck, then either
 * a direct send or CheckCrystalWash; each send records times_last and disables the wash buttons.
 * The S1110 reply fills washTmpAttrList after an effect finishes and switches to Washing. The
 * S1111 reply resets to Initial. RefreshWnd redraws everything from eqInfo, status and
 * washTmpAttrList, and sets the hasUp flag that the next DoWash reads.
 */
using System.Collections.Generic;
using core;
using UnityEngine;
using ProtoEnum = core.ProtoEnum;

public class EquipWashWindow : BaseWindowWrapper<EquipWashWindow>
{
	/// <summary>
	/// One selectable tier row: a toggle, a currency icon, a cost label and an optional item-count
	/// label, all bound to one child object by InitGroup.
	/// </summary>
	public class WashToggleCost : UIGroup
	{
		public UIToggle toggle;

		public UISprite moneyType;

		public UILabelEx cost;

		public UIButtonEx btn;

		public EquipWashType washType;

		public UILabelEx lblCostItem;

		/// <summary>
		/// The toggle and button are read from the row object itself and the labels from its named
		/// children; SetGroupValue allows lblCostItem to be null.
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			toggle = _parent.GetComponent<UIToggle>();
			btn = _parent.GetComponent<UIButtonEx>();
			moneyType = _parent.GetChildControl<UISprite>("Spt_Icon");
			cost = _parent.GetChildControl<UILabelEx>("Lbl_Cost");
			lblCostItem = _parent.GetChildControl<UILabelEx>("Lbl_Cost2");
		}

		/// <summary>
		/// Normal is priced in ChallengeMoney from Gold; Advance and Extreme are priced in
		/// BindYuanBao from Crystal. Any other wash type keeps PrizeType.Null and shows 0.
		/// </summary>
		public void SetGroupValue(RefEquipWashCost _cost)
		{
			parent.SetActive(true);
			PrizeType type = PrizeType.Null;
			int num = 0;
			switch (_cost.WashType)
			{
			case EquipWashType.Normal:
				type = PrizeType.ChallengeMoney;
				num = _cost.Gold;
				break;
			case EquipWashType.Advance:
				type = PrizeType.BindYuanBao;
				num = _cost.Crystal;
				break;
			case EquipWashType.Extreme:
			{
				type = PrizeType.BindYuanBao;
				num = _cost.Crystal;
				RefEquipWashConditions equipWashConditions = RefEquipWashConditions.GetEquipWashConditions(_cost.WashType);
				// The row was activated above, so Extreme hides it again when it has no conditions
				// row or the player fails the VIP check.
				parent.SetActive(equipWashConditions != null && PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(equipWashConditions.VipLevel));
				break;
			}
			}
			RefIcon.SetSprite(moneyType, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(type));
			cost.text = num.ToString();
			if (lblCostItem != null)
			{
				int costItemNum = _cost.GetCostItemNum();
				// A count of zero uses the red color tag; any other count uses the fixed color
				// tag.
				lblCostItem.text = ((costItemNum == 0) ? PluginSingleton<GeneralDefine>.Instance.RedColor : "[F8EF95]") + costItemNum;
			}
		}
	}

	/// <summary>
	/// Initial shows the before-wash container with the wash buttons, and Washing shows the
	/// after-wash container with give up, continue and save. The field starts at None until OnOpen
	/// sets it.
	/// </summary>
	public enum WashStatus
	{
		None,
		Initial,
		Washing
	}

	/// <summary>
	/// RefreshWnd fills the three tier rows only when the cost table has at least this many
	/// entries.
	/// </summary>
	public const int Max_Wash_Type_Count = 3;

	/// <summary>
	/// Used both by the multi-wash button and by its label.
	/// </summary>
	public const int Multi_Wash_Times = 10;

	private static string wash_effect_name = "UI_Refining_1";

	private GameObject effectPlaceGo;

	/// <summary>
	/// Four attribute rows, indexed in parallel with lblDelta and lblWashLimit; Clear and the setup
	/// loop hard-code 4.
	/// </summary>
	private UILabelEx[] lblBouns = new UILabelEx[4];

	private UILabelEx[] lblDelta = new UILabelEx[4];

	private UILabelEx[] lblWashLimit = new UILabelEx[4];

	private UIButtonEx btnWash_Once;

	private UIButtonEx btnWash_Multi;

	private UIButtonEx btnGiveUp;

	private UIButtonEx btnContinue;

	private UILabelEx lblContinueTimes;

	private UIButtonEx btnSave;

	private UISprite equipType;

	private UILabelEx equipName;

	private UILabelEx equipLevel;

	private EquipViewGroup viewEquipUI;

	private GameObject initalGo;

	private GameObject washingGo;

	private WashToggleCost normalWash = new WashToggleCost();

	private WashToggleCost advanceWash = new WashToggleCost();

	private WashToggleCost extremeWash = new WashToggleCost();

	private UILabelEx washItemNum;

	/// <summary>
	/// Set by OpenWindow before DoOpen. RefreshWnd returns early while it is null, but the wash,
	/// save and reply paths dereference it directly.
	/// </summary>
	private EquipInfo eqInfo;

	/// <summary>
	/// Selected tier. Tier button clicks set it, OnOpen resets it to Normal, and the cost and send
	/// paths read it.
	/// </summary>
	private EquipWashType washType;

	private WashStatus status;

	/// <summary>
	/// Pending rerolled attributes from the last successful S1110 reply. They are cleared on
	/// entering Initial, on close, and before each refill.
	/// </summary>
	private List<EquipAttr> washTmpAttrList = new List<EquipAttr>();

	/// <summary>
	/// Reroll count of the last request sent. The Continue button repeats this count, and its label
	/// shows it; zero means nothing has been sent since the last status change.
	/// </summary>
	private int times_last;

	private bool hasUp = true;

	/// <summary>
	/// Acts only on a real change, and every change zeroes times_last. Because of that, S1110
	/// writes the field directly when it switches to Washing, so that Continue keeps the count.
	/// </summary>
	public WashStatus Status
	{
		set
		{
			if (status != value)
			{
				status = value;
				times_last = 0;
				if (status == WashStatus.Initial)
				{
					washTmpAttrList.Clear();
				}
				RefreshWnd();
			}
		}
	}

	/// <summary>
	/// Both containers are activated here; RefreshWnd later hides whichever one does not match
	/// status.
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		UIButtonEx childControl = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
		EventDelegate.Set(childControl.onClick, OnHandlerClose);
		btnWash_Once = uiPrefab.GetChildControl<UIButtonEx>("Container_Before/Btn_One");
		EventDelegate.Set(btnWash_Once.onClick, OnHandlerWash_Once);
		btnWash_Multi = uiPrefab.GetChildControl<UIButtonEx>("Container_Before/Btn_More");
		EventDelegate.Set(btnWash_Multi.onClick, OnHandlerWashMulti);
		uiPrefab.GetChildControl<UILabelEx>("Container_Before/Btn_More/Lbl_Content").text = GameMessage.GetLang("EquipWashTimes", Multi_Wash_Times);
		btnGiveUp = uiPrefab.GetChildControl<UIButtonEx>("Container_After/Btn_No");
		EventDelegate.Set(btnGiveUp.onClick, OnGiveUp);
		btnContinue = uiPrefab.GetChildControl<UIButtonEx>("Container_After/Btn_Continue");
		NGUITools.SetActive(btnContinue.gameObject, b: true);
		EventDelegate.Set(btnContinue.onClick, OnContinueWash);
		btnSave = uiPrefab.GetChildControl<UIButtonEx>("Container_After/Btn_Save");
		EventDelegate.Set(btnSave.onClick, OnSave);
		lblContinueTimes = uiPrefab.GetChildControl<UILabelEx>("Container_After/Btn_Continue/Lbl_Content");
		for (int i = 0; i < 4; i++)
		{
			string ctrlPath = $"Info/Container_{i + 1}";
			lblBouns[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(ctrlPath + "/Lbl_EnhanceValue");
			lblBouns[i].color = Color.white;
			lblDelta[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(ctrlPath + "/Lbl_EffectAfter");
			lblDelta[i].color = Color.white;
			lblWashLimit[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(ctrlPath + "/Lbl_EnhanceTop");
			lblWashLimit[i].color = Color.white;
		}
		normalWash.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_Normal").gameObject);
		// Tier buttons only record the choice; the displayed costs do not depend on it, so no
		// refresh is needed.
		EventDelegate.Set(normalWash.btn.onClick, delegate
		{
			washType = EquipWashType.Normal;
		});
		advanceWash.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_High").gameObject);
		EventDelegate.Set(advanceWash.btn.onClick, delegate
		{
			washType = EquipWashType.Advance;
		});
		extremeWash.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_Highest").gameObject);
		EventDelegate.Set(extremeWash.btn.onClick, delegate
		{
			washType = EquipWashType.Extreme;
		});
		initalGo = uiPrefab.gameObject.GetChildControl<Transform>("Container_Before").gameObject;
		washingGo = uiPrefab.gameObject.GetChildControl<Transform>("Container_After").gameObject;
		NGUITools.SetActive(initalGo, b: true);
		NGUITools.SetActive(washingGo, b: true);
		equipType = uiPrefab.gameObject.GetChildControl<UISprite>("Info/Spt_Type");
		equipName = uiPrefab.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Name");
		equipLevel = uiPrefab.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Level");
		viewEquipUI = new EquipViewGroup();
		viewEquipUI.InitGroup(uiPrefab.GetChildControl<Transform>("Equip").gameObject);
		viewEquipUI.SetGroupValue((EquipInfo)null);
		// The wash effect is spawned on the equipment view's root object.
		effectPlaceGo = viewEquipUI.parent;
		washItemNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_WashValue");
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Reply handlers are live only while the window is open; OnPreClose removes the same
		// pairs.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 16, S1110_WashEquip);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 17, S1111_WashEquipAccept);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 16, S1110_WashEquip);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 17, S1111_WashEquipAccept);
	}

	/// <summary>
	/// Writing the status field instead of Status forces the RefreshWnd below, even when status is
	/// already Initial and the setter would skip it.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();
		washType = EquipWashType.Normal;
		// Keeps the toggle visuals in step with the Normal default set above.
		normalWash.toggle.value = true;
		status = WashStatus.Initial;
		times_last = 0;
		RefreshWnd();
		PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.ForgingTransfert);
		WinMsg.SendMsg(WinMsgType.EquipRedDotWindow, UnlockType.ForgingTransfert.ToString());
	}

	protected override void OnClose()
	{
		base.OnClose();
		washTmpAttrList.Clear();
		times_last = 0;
	}

	public void OpenWindow(EquipInfo _eqInfo)
	{
		eqInfo = _eqInfo;
		DoOpen();
	}

	/// <summary>
	/// Hides every row so rows beyond the current attribute count stay hidden after a redraw.
	/// </summary>
	private void Clear()
	{
		for (int i = 0; i < 4; i++)
		{
			lblBouns[i].SetActive(b: false);
			lblDelta[i].SetActive(b: false);
			lblWashLimit[i].SetActive(b: false);
		}
	}

	/// <summary>
	/// The first rows show the equipment's current attributes, each with its pending delta and its
	/// progress toward the cap. Any remaining rows show pending attributes of buff types the
	/// equipment lacks. The wash buttons are disabled only when every current attribute with a cap
	/// row is at its cap and the attribute total reaches the WashTypes count.
	/// </summary>
	private void RefreshWnd()
	{
		Clear();
		if (eqInfo == null)
		{
			return;
		}
		viewEquipUI.SetGroupValue(eqInfo);
		viewEquipUI.Show(true);
		RefIcon.SetSprite(equipType, GeneralDefine.GetEqTypeIconName(eqInfo.refEquip.Index));
		equipName.text = eqInfo.GetName();
		// The enhance level is shown as "+N" only when it is positive.
		equipLevel.text = ((eqInfo.enhanceLevel <= 0) ? string.Empty : $"+{eqInfo.enhanceLevel}");
		NGUITools.SetActive(initalGo, status == WashStatus.Initial);
		NGUITools.SetActive(washingGo, status == WashStatus.Washing);
		// The Continue label is updated only after a request has been sent in this state.
		if (status == WashStatus.Washing && times_last != 0)
		{
			lblContinueTimes.text = GameMessage.GetLang("EquipWashTimes", times_last);
		}
		List<RefEquipWashCost> list = new List<RefEquipWashCost>(RefEquipWashCost.eqwashcost.Values);
		// The three tier rows take the first three entries in RefEquipWashCost.Sort order.
		list.Sort(RefEquipWashCost.Sort);
		if (list.Count >= Max_Wash_Type_Count)
		{
			normalWash.SetGroupValue(list[0]);
			advanceWash.SetGroupValue(list[1]);
			extremeWash.SetGroupValue(list[2]);
		}
		int num = 0;
		bool flag = true;
		List<EquipAttr> list2 = eqInfo.GetAttrsList(eqInfo.curRefineId);
		if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
		{
			list2 = eqInfo.GetAttrsListByRefresh(eqInfo.curRefineId);
		}
		// Working copy of the pending attributes; entries matching current buff types are removed
		// below, leaving only new attribute types.
		List<EquipAttr> list3 = new List<EquipAttr>(washTmpAttrList);
		List<BuffType> list4 = new List<BuffType>();
		float num2 = 0f;
		for (int i = 0; i < list2.Count; i++)
		{
			if (i >= lblBouns.Length)
			{
				break;
			}
			EquipAttr equipAttr = list2[i];
			list4.Add(equipAttr.buffType);
			lblBouns[i].SetActive(b: true);
			lblBouns[i].text = equipAttr.GetContent(true);
			int washAttrAddValue = eqInfo.GetWashAttrAddValue(equipAttr.buffType);
			EquipAttr washTmpAttr = GetWashTmpAttr(equipAttr.buffType);
			if (washTmpAttr != null)
			{
				lblDelta[i].SetActive(b: true);
				// Zero and positive deltas are shown as they are. A loss is clamped to the value
				// already added: for example, a pending -30 with 12 already added shows -12, and a
				// loss with nothing added shows 0.
				if (washTmpAttr.AttrValue == 0)
				{
					lblDelta[i].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}{washTmpAttr.AttrValue}[-]";
				}
				else if (washTmpAttr.AttrValue > 0)
				{
					lblDelta[i].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}+{washTmpAttr.AttrValue}[-]";
				}
				else if (washAttrAddValue == 0)
				{
					lblDelta[i].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}{washAttrAddValue}[-]";
				}
				else
				{
					int num3 = Mathf.Min(Mathf.Abs(washTmpAttr.AttrValue), washAttrAddValue);
					lblDelta[i].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Cut}-{num3}[-]";
				}
			}
			RefEquipWashUpLimit equipWashUpLimit = RefEquipWashUpLimit.GetEquipWashUpLimit(equipAttr.buffType, eqInfo.enhanceLevel);
			if (equipWashUpLimit != null)
			{
				lblWashLimit[i].SetActive(b: true);
				// Capped progress, for example 50 added against a limit of 40 shows (40/40) in the
				// Cut color. flag stays true only while every row with a cap row is full.
				int num4 = Mathf.Min(washAttrAddValue, equipWashUpLimit.Uplimit);
				string text = $"{((num4 == equipWashUpLimit.Uplimit) ? PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Cut : PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add)}{num4}[-]";
				lblWashLimit[i].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_None}({text}/{equipWashUpLimit.Uplimit})[-]";
				flag &= num4 == equipWashUpLimit.Uplimit;
			}
			if (washTmpAttr != null && equipWashUpLimit != null)
			{
				// The ratio adds up only rerolled attributes. A positive sum sets hasUp, and
				// DoWash then asks whether to save before rerolling. A rerolled attribute with no
				// up-limit row is left out of the ratio.
				num2 += (float)washTmpAttr.AttrValue / (float)equipWashUpLimit.Uplimit;
			}
			for (int j = 0; j < list3.Count; j++)
			{
				if (list3[j].buffType == equipAttr.buffType)
				{
					list3.RemoveAt(j);
				}
			}
		}
		hasUp = num2 > 0f;
		// num counts current attributes here and adds the new pending types below.
		num += list2.Count;
		int num5 = list2.Count;
		// Trailing rows start after the current attributes; row k shows new pending type k - num5,
		// and rows with no matching entry stay hidden.
		for (int k = num5; k < lblBouns.Length; k++)
		{
			if (k - num5 >= list3.Count)
			{
				continue;
			}
			EquipAttr equipAttr2 = list3[k - num5];
			lblBouns[k].SetActive(b: true);
			lblBouns[k].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Wash}{GeneralDefine.GetPropName(equipAttr2.buffType)}[-]";
			lblDelta[k].SetActive(b: true);
			if (equipAttr2.AttrValue == 0)
			{
				lblDelta[k].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}{equipAttr2.AttrValue}[-]";
			}
			else if (equipAttr2.AttrValue > 0)
			{
				lblDelta[k].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}+{equipAttr2.AttrValue}[-]";
			}
			else
			{
				// A negative pending value on a new attribute type is displayed as 0.
				lblDelta[k].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add}{0}[-]";
			}
			int washAttrAddValue2 = eqInfo.GetWashAttrAddValue(equipAttr2.buffType);
			RefEquipWashUpLimit equipWashUpLimit2 = RefEquipWashUpLimit.GetEquipWashUpLimit(equipAttr2.buffType, eqInfo.enhanceLevel);
			if (equipWashUpLimit2 != null)
			{
				lblWashLimit[k].SetActive(b: true);
				// A negative added value counts as 0 before it is capped.
				int num6 = ((washAttrAddValue2 < 0) ? 0 : washAttrAddValue2);
				int num7 = Mathf.Min(num6, equipWashUpLimit2.Uplimit);
				string text2 = $"{((num7 == equipWashUpLimit2.Uplimit) ? PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Cut : PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add)}{num7}[-]";
				lblWashLimit[k].text = $"{PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_None}({text2}/{equipWashUpLimit2.Uplimit})[-]";
			}
		}
		num += list3.Count;
		// For example, with WashTypes holding 4 entries and 3 capped current attributes but no new
		// pending type, num is 3, so the buttons stay enabled.
		flag &= num >= eqInfo.refEquip.WashTypes.Count;
		btnWash_Once.isEnabled = !flag;
		btnWash_Multi.isEnabled = !flag;
		btnContinue.isEnabled = !flag;
		washItemNum.text = ItemMgr.GetEquipWashNum().ToString();
	}

	/// <summary>
	/// Linear search that returns the first pending attribute with this buff type, or null.
	/// </summary>
	public EquipAttr GetWashTmpAttr(BuffType _buffType)
	{
		foreach (EquipAttr washTmpAttr in washTmpAttrList)
		{
			if (washTmpAttr.buffType == _buffType)
			{
				return washTmpAttr;
			}
		}
		return null;
	}

	/// <summary>
	/// A missing cost or conditions row stops the wash silently, while the quality, team-level and
	/// VIP checks may show tips. When hasUp is set, a prompt offers OnSave or a reroll without
	/// saving.
	/// </summary>
	private void DoWash(int _times)
	{
		RefEquipWashCost equipWashCost = RefEquipWashCost.GetEquipWashCost(washType);
		if (equipWashCost == null)
		{
			return;
		}
		RefEquipWashConditions equipWashConditions = RefEquipWashConditions.GetEquipWashConditions(washType);
		if (equipWashConditions == null)
		{
			return;
		}
		if (!eqInfo.CheckWashQualityRequire(equipWashConditions) || !PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(equipWashConditions.TeamLevel, true) || !PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(equipWashConditions.VipLevel, needTips: true))
		{
			return;
		}
		if (hasUp)
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EquipWashUpTip"), OnSave, delegate
			{
				WashNoCheck(equipWashCost, _times);
			});
		}
		else
		{
			WashNoCheck(equipWashCost, _times);
		}
	}

	/// <summary>
	/// Each tier checks its own currency before sending. Normal needs Gold times the count. Extreme
	/// needs the full Crystal cost times the count.
	/// </summary>
	private void WashNoCheck(RefEquipWashCost washCost, int _times)
	{
		switch (washType)
		{
		case EquipWashType.Normal:
			if (ItemMgr.CheckItemCount(PrizeType.ChallengeMoney, washCost.Gold * _times))
			{
				times_last = _times;
				PluginSingleton<ItemMgr>.Instance.Send_C1110_WashEquip(eqInfo.sId, washType, _times);
				// The wash buttons stay disabled until a reply arrives; RefreshWnd then re-enables
				// them according to the cap check.
				btnWash_Multi.isEnabled = false;
				btnWash_Once.isEnabled = false;
			}
			break;
		case EquipWashType.Advance:
		{
			int costItemNum = washCost.GetCostItemNum();
			int equipWashNum = ItemMgr.GetEquipWashNum();
			// Wash items cover whole rerolls first: with 25 items, 10 items per reroll and 10
			// rerolls, 2 rerolls are covered and 8 are charged in Crystal. When items cover every
			// reroll, the charge clamps to 0.
			int needCrystal = Mathf.Max((_times - equipWashNum / costItemNum) * washCost.Crystal, 0);
			CheckCrystalWash(needCrystal, _times);
			break;
		}
		case EquipWashType.Extreme:
			CheckCrystalWash(washCost.Crystal * _times, _times);
			break;
		}
	}

	/// <summary>
	/// Sends the request only when the player holds enough BindYuanBao, then records the count and
	/// locks the buttons, as the Normal branch does.
	/// </summary>
	private void CheckCrystalWash(int needCrystal, int _times)
	{
		if (ItemMgr.CheckItemCount(PrizeType.BindYuanBao, needCrystal))
		{
			PluginSingleton<ItemMgr>.Instance.Send_C1110_WashEquip(eqInfo.sId, washType, _times);
			times_last = _times;
			btnWash_Multi.isEnabled = false;
			btnWash_Once.isEnabled = false;
		}
	}

	/// <summary>
	/// While results are pending, closing asks first; one prompt callback does nothing and the
	/// other closes the window.
	/// </summary>
	private void OnHandlerClose()
	{
		if (status == WashStatus.Washing)
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SaveWashResultTip"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, DoClose);
		}
		else
		{
			DoClose();
		}
	}

	private void OnHandlerWash_Once()
	{
		DoWash(1);
	}

	private void OnHandlerWashMulti()
	{
		DoWash(Multi_Wash_Times);
	}

	/// <summary>
	/// Has an effect only while results are pending. Confirming returns to Initial through the
	/// setter, which discards the results locally without sending a request.
	/// </summary>
	private void OnGiveUp()
	{
		if (status == WashStatus.Washing)
		{
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SaveWashResultTip_IfCancel"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, delegate
			{
				Status = WashStatus.Initial;
			});
		}
	}

	/// <summary>
	/// Repeats the last count with the currently selected tier, which may differ from the tier of
	/// the last request.
	/// </summary>
	private void OnContinueWash()
	{
		if (status != WashStatus.Initial && times_last != 0)
		{
			DoWash(times_last);
		}
	}

	/// <summary>
	/// Only sends the request; the window changes state when the S1111 reply reports success.
	/// </summary>
	private void OnSave()
	{
		PluginSingleton<ItemMgr>.Instance.Send_C1111_WashEquipAccept(eqInfo.sId);
	}

	/// <summary>
	/// On failure, RefreshWnd re-enables the buttons that were locked when the request was sent. A
	/// sid mismatch is logged and leaves the window unchanged.
	/// </summary>
	private void S1110_WashEquip(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_WashEquip.data packetData = _msg.GetPacketData<c2g.S_WashEquip.data>();
		if (packetData.result != ProtoEnum.GeneralErrorResult.Success)
		{
			RefreshWnd();
			return;
		}
		if (eqInfo.sId != packetData.sid)
		{
			Debug.LogError("服务器返回的装备sid和当前洗练的装备sid不一致！");
			return;
		}
		UINormalEffect uINormalEffect = UINormalEffect.BeginEffect(this, wash_effect_name, effectPlaceGo);
		// State changes wait for the effect to finish. The pending list is replaced, not merged,
		// and the status field is set directly so times_last survives for Continue.
		EventDelegate.Add(uINormalEffect.OnFinished, delegate
		{
			washTmpAttrList.Clear();
			for (int i = 0; i < packetData.attrs.Count; i++)
			{
				EquipAttr equipAttr = new EquipAttr();
				equipAttr.SetValue(packetData.attrs[i]);
				washTmpAttrList.Add(equipAttr);
			}
			status = WashStatus.Washing;
			RefreshWnd();
		});
	}

	/// <summary>
	/// Success drops the pending results and returns to Initial. On failure nothing changes.
	/// </summary>
	private void S1111_WashEquipAccept(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_WashEquipAccept.data packetData = _msg.GetPacketData<c2g.S_WashEquipAccept.data>();
		if (packetData.succ)
		{
			Status = WashStatus.Initial;
		}
	}
}
