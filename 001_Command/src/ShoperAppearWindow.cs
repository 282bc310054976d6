/*
 * Shows a single limited-time store offer: its item, owned count, price with or without discount,
 * remaining time and a buy button. OpenWindow ignores null and otherwise stores the goods before
 * Open. Refresh, the timer callback, the buy handlers and OnClose all read that field. Buying
 * sends a request and disables the button; the buy-result packet redraws the window and closes it
 * on success. Currency updates sent through WinMsg redraw the cost. The remaining-time label
 * drives the countdown through its update callback.
 */
using UnityEngine;
using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;
/// <summary>
/// 神秘商人出现界面
/// </summary>
public class ShoperAppearWindow : BaseWindowWrapper<ShoperAppearWindow>
{
	/// <summary>
	/// 购买按钮
	/// </summary>
	UIButtonEx btnBuy;
	/// <summary>
	/// 名字
	/// </summary>
	UILabelEx lblName;
	/// <summary>
	/// 剩余时间
	/// </summary>
	UILabelEx lblRemainTime;
	/// <summary>
	/// 已拥有数量
	/// </summary>
	UILabelEx lblHas;
	/// <summary>
	/// 描述
	/// </summary>
	UILabelEx lblDesc;
	/// <summary>
	/// 当前价格
	/// </summary>
	UILabelEx lblCurPrice;
	/// <summary>
	/// 原价
	/// </summary>
	UILabelEx lblOrigPrice;
	/// <summary>
	/// 折后价格
	/// </summary>
	UILabelEx lblDiscountCost;
	/// <summary>
	/// 货币类型
	/// </summary>
	UISprite sptCostType;
	/// <summary>
	/// 物品模型列表
	/// </summary>
	ItemGroup itemGroup;
	/// <summary>
	/// 折后价格父节点
	/// </summary>
	GameObject disCostParent;
	/// <summary>
	/// 当前商品
	/// </summary>
	StoreGoods goods;
	/// <summary>
	/// Set false after the NPC guide opens in OnClose and never set back in this class, so the
	/// guide appears at most once per window instance.
	/// </summary>
	bool showNpcTip = true;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		UIButtonEx btnCloseWindow = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
		btnBuy = uiPrefab.GetChildControl<UIButtonEx>("Btn_Buy");
		lblName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
		lblRemainTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		lblHas = uiPrefab.GetChildControl<UILabelEx>("Lbl_OwnNum");
		lblHas.color = Color.white;//不变颜色先
		lblDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");
		lblCurPrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost");
		lblOrigPrice = uiPrefab.GetChildControl<UILabelEx>("Container_DisCost/Lbl_Cost");
		lblDiscountCost = uiPrefab.GetChildControl<UILabelEx>("Container_DisCost/Lbl_DisCost");
		sptCostType = uiPrefab.GetChildControl<UISprite>("Lbl_Cost/Spt_Icon");
		itemGroup = new ItemGroup();
		itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("ItemParent/Prefab_Item").gameObject);

		EventDelegate.Set(btnCloseWindow.onClick, Close);
		EventDelegate.Set(btnBuy.onClick, OnBuyClick);

		subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("ItemParent"));
		disCostParent = uiPrefab.GetChildControl<Transform>("Container_DisCost").gameObject;
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
		// RefreshTime runs on each update callback of the remaining-time label, which keeps the
		// countdown text and colour current while the window is open.
		EventDelegate.Add(lblRemainTime.UpdateCallBack, RefreshTime);
		// Buy-result handler, registered by numeric module and message ids; OnPreClose unregisters
		// the same pair.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 24, OnBuyStoreGoods);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		Refresh();
		UINormalEffect.BeginEffect(this, "UI_Mysterybusinessman", itemGroup.parent, 0);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
		EventDelegate.Remove(lblRemainTime.UpdateCallBack, RefreshTime);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 24, OnBuyStoreGoods);
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Relies on OpenWindow having set goods. If the manager still lists this offer among its
		// limit goods with a positive item count, the NPC guide opens, once only.
		StoreGoods limitGoods = PluginSingleton<ShopMarketMgr>.Instance.GetLimitGoods(goods.uniqueId);
		if (showNpcTip && limitGoods != null && limitGoods.item.count > 0)
		{
			BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("BuyFromLimitStore");
			showNpcTip = false;
		}
		// Clears the manager's viewed goods when the window closes.
		PluginSingleton<ShopMarketMgr>.Instance.viewGoods = null;
		UINormalEffect.StopEffect(itemGroup.parent);
	}

	/// <summary>
	/// 打开购买界面
	/// </summary>
	/// <param name="_goods"></param>
	public void OpenWindow(StoreGoods _goods)
	{
		if (_goods == null)
			return;
		goods = _goods;
		Open();
	}

	private void Refresh()
	{
		// The discount container and the plain price label are never shown together: one holds the
		// original and discounted totals, the other a single total.
		bool hasDiscount = goods.HasDiscount;
		disCostParent.gameObject.SetActive(hasDiscount);
		lblCurPrice.gameObject.SetActive(!hasDiscount);
		lblName.text = goods.item.itemName;
		lblHas.text = GameMessage.GetLang("$Win_SureBuy_Own", GetOwnerCountString());
		lblDesc.text = goods.GetDesc();
		itemGroup.SetGroupValue(goods.item);
		SetCost();
		RefreshTime();
		// Buy is enabled only if the player holds the full total. Example: CurrentPrice 50 and
		// item count 2 require 100 of moneyType.
		btnBuy.isEnabled = ItemMgr.CheckItemCount(goods.moneyType, goods.CurrentPrice * goods.item.count, 0, false);
	}

	private void SetCost()
	{
		if (goods == null)
			return;
		sptCostType.SetSprite(PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(goods.moneyType));
		if (goods.HasDiscount)
		{
			// Totals are unit price times item count. Example: origPrice 30, CurrentPrice 20,
			// count 3 shows 90 crossed against 60.
			lblOrigPrice.text = (goods.origPrice * goods.item.count).ToString();
			lblDiscountCost.text = (goods.CurrentPrice * goods.item.count).ToString();
		}
		else
		{
			lblCurPrice.text = (goods.origPrice * goods.item.count).ToString();
		}
		RefreshPriceColor();
	}

	private void RefreshTime()
	{
		int remainSec = goods.GetRemainTime();
		if (remainSec <= 0)
		{
			lblRemainTime.text = GameMessage.GetLang("StoreGoodsExpire");
		}
		else
		{
			lblRemainTime.text = GameMessage.GetLang("RemainBuyTime", TimeUtil.SecondsToTime_Twe(remainSec));
		}
		// Green only above one hour; exactly 3600 seconds or less, including an expired offer,
		// shows red.
		lblRemainTime.color = (remainSec > 3600) ? Color.green : Color.red;
	}

	private void RefreshPriceColor()
	{
		int ownMoney = 0;
		// ownMoney receives the displayed total parsed back from label text, so SetCost must fill
		// that label first; a failed parse leaves 0. Only lblCurPrice is recoloured, red when the
		// player cannot pay that total.
		int.TryParse(goods.HasDiscount ? lblDiscountCost.text : lblCurPrice.text, out ownMoney);
		var enough = ItemMgr.CheckItemCount(goods.moneyType, ownMoney, 0, false);
		lblCurPrice.color = enough ? Color.white : Color.red;
	}

	private string GetOwnerCountString()
	{
		string ownerCountString = string.Empty;
		int ownCount = ItemMgr.GetItemCount(goods.item.ItemType, goods.item.ItemID);
		// For chips the text compares the owned count with the count from the chip's config
		// record; needCount stays -1 when the lookup fails or the chip type is none of the three
		// cases, and an empty string is returned after logging.
		if (goods.item.IsChip())
		{
			//碎片数量比较特殊，需要分开拿
			int needCount = -1;
			switch (goods.item.ItemType)
			{
				case PrizeType.Cardchip:
					RefCardChip chipRef = RefCardChip.GetRef(goods.item.ItemID);
					if (chipRef != null)
					{
						needCount = chipRef.ChipCount;
					}
					break;
				case PrizeType.Equipchip:
					RefEquipChip equipChipRef = RefEquipChip.GetRef(goods.item.ItemID);
					if (equipChipRef != null)
					{
						needCount = equipChipRef.ChipCount;

					}
					break;
				case PrizeType.ePrizeType_RuneChip:
					RefRune runeRecordChip = RefRune.GetRef(goods.item.ItemID);
					if (runeRecordChip != null)
					{
						RefRune runeRecord = runeRecordChip.GetChipToRune();
						if (runeRecord != null)
						{
							needCount = runeRecord.GetMergeNeedCount(goods.item.ItemID);
						}
					}
					break;
			}

			if (needCount == -1)
			{
				Debug.LogError("出错了～类型不对，" + goods.item.ItemType);
				return ownerCountString;
			}

			// NGUI colour codes, where [-] ends a colour. Example: 12 owned of 10 needed shows
			// "12/10" in yellow; 3 of 10 shows 3 in red, an uncoloured slash, and 10 in yellow.
			if (ownCount >= needCount)
			{
				ownerCountString = string.Format("{0}{1}/{2}[-]",
					PluginSingleton<GeneralDefine>.Instance.YellowColor, ownCount, needCount);
			}
			else
			{
				ownerCountString = string.Format("{0}{1}[-]/{2}{3}[-]",
					PluginSingleton<GeneralDefine>.Instance.RedColor, ownCount,
					PluginSingleton<GeneralDefine>.Instance.YellowColor, needCount);
			}
		}
		else
		{
			// Non-chip items are yellow when the count is zero or more, and red only for a
			// negative count.
			ownerCountString = string.Format("{0}{1}[-]",
				ownCount >= 0 ? PluginSingleton<GeneralDefine>.Instance.YellowColor : PluginSingleton<GeneralDefine>.Instance.RedColor,
				ownCount);
		}
		return ownerCountString;
	}

	private void OnNotifyNewGoods(object[] objs)
	{
		// Ignored while the window is already open, so a newer offer does not replace the one on
		// screen; objs[0] is expected to be the StoreGoods.
		if (hasOpen)
			return;
		StoreGoods goods = objs[0] as StoreGoods;
		OpenWindow(goods);
	}

	private void OnBuyClick()
	{
		// Stops with the expiry message when no seconds remain; an equip purchase also stops when
		// CheckEquipLimit(true) returns true.
		if (goods.GetRemainTime() == 0)
		{
			GameMessage.ShowMessage("Expire");
			return;
		}
		if (goods.item.ItemType == PrizeType.Equip && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
		{
			return;
		}
		PluginSingleton<ShopMarketMgr>.Instance.Send_BuySecretStoreGoods(goods.storeType, goods.goodsIdx, goods.item.count, goods.uniqueId);
		// Disabled until the buy result arrives; OnBuyStoreGoods calls Refresh, which sets
		// isEnabled again from the player's balance.
		btnBuy.isEnabled = false;
	}

	private void OnUpdateItem(object[] _objs)
	{
		PrizeType type = (PrizeType)(int)_objs[0];
		// Only currency updates matter here, since they can change whether the shown price is
		// affordable.
		if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(type))
			SetCost();
	}

	private void OnBuyStoreGoods(NetworkPacket _msg)
	{
		S_BuyStoreGoods.data msg = _msg.GetPacketData<S_BuyStoreGoods.data>();
		Refresh();//挤掉卡片后，神秘商人比较特殊，它使用的是特殊模型，模型上拥有是憎恶不是卡牌。所以无法从道具界面观察到变化。
		// Refresh runs for every result, so the owned count and button state update even on
		// failure; only a successful purchase closes the window.
		if (msg.res == ProtoEnum.StoreBuyResult.STORE_BUY_SUCCEED)
		{
			DoClose();
			return;
		}
	}
}
