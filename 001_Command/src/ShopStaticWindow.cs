/*
 * Shows a store for one tab, curType, which is fixed when the window opens: OpenWindow stores the
 * requested type, and OnPreOpen turns it into curType, registers the packet handlers and asks
 * ShopMarketMgr for that store's goods and next refresh time. RefreshWnd redraws the currency
 * title, the goods rows and the refresh-time text. It runs on open and again when a goods list,
 * VIP change or guild member packet arrives. Packets supply only the store type or goods id used
 * to filter and look up; what is drawn comes from ShopMarketMgr, PlayerInforMgr and GuildMgr.
 * Goods rows are ShopItemGroup objects cloned from a shared template and pooled in goodUIList.
 * They are hidden rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
using c2g;
using CrystalNetClient;

/// <summary>
/// 固定页签的商店
/// </summary>
public class ShopStaticWindow : BaseWindowWrapper<ShopStaticWindow>
{

	#region 成员变量和方法

	/// <summary>
	/// 关闭按钮
	/// </summary>
	private UIButton btnClose;
	/// <summary>
	/// 商店标题
	/// </summary>
	private UISprite sptShopTitle;
	/// <summary>
	/// 刷新按钮
	/// </summary>
	private UIButton btnRefresh;
	/// <summary>
	/// 下次刷新剩余时间label
	/// </summary>
	private UILabelEx lblRefreshTimeTip;
	/// <summary>
	/// 货币数量label
	/// </summary>
	private UILabelEx lblCoinValue;
	/// <summary>
	/// 货币图标
	/// </summary>
	private UISprite sptCurrencyIcon;
	/// <summary>
	/// 商品列表panel，用于超出裁剪
	/// </summary>
	private UIPanel shopPanel;

	/// <summary>
	/// 商品ItemGroup列表
	/// </summary>
	List<ShopItemGroup> goodUIList = new List<ShopItemGroup>();

	/// <summary>
	/// Static, so it is shared by every instance of this window class and reassigned each time
	/// OnInitUIControlLogic runs; it is kept inactive, so every clone made from it in ShowGoodsList
	/// starts hidden until its row is activated.
	/// </summary>
	private static GameObject ITEM_TEMPLATE = null;

	/// <summary>
	/// 活动或商品列表栏目
	/// </summary>
	private UITable goodsTable;
	private UIScrollView shopScrollView;

	/// <summary>
	/// Store type passed to OpenWindow; OnPreOpen copies it into curType, treating SHOP_TYPE_STATIC
	/// as a request for the secret store.
	/// </summary>
	private StoreType autoRedirect;//用来外部指定打开某一页
	/// <summary>
	/// The tab used by every request, redraw and packet filter in this window; OnPreOpen assigns it
	/// before anything is drawn, so this initial value is always replaced.
	/// </summary>
	private StoreType curType = StoreType.SHOP_TYPE_SECRET;//初始打开方式
	#endregion

	#region 固有方法
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		// Rows from an earlier initialisation are dropped from the pool here, so ShowGoodsList
		// clones fresh rows under the table found below.
		goodUIList.Clear();
		//商品模板
		ITEM_TEMPLATE = LocalAssetMgr.Instance.Load_UI("Prefab_ShopItem", false, true);
		ITEM_TEMPLATE.SetActive(false);

		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		sptShopTitle = uiPrefab.GetChildControl<UISprite>("Spt_Title/Spt_Icon");
		btnRefresh = uiPrefab.GetChildControl<UIButton>("Btn_Refrash");
		lblRefreshTimeTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_RefreshTimeTip");
		lblCoinValue = uiPrefab.GetChildControl<UILabelEx>("Lbl_CoinValue");
		lblCoinValue.text = "0";
		sptCurrencyIcon = uiPrefab.GetChildControl<UISprite>("Lbl_CoinValue/Spt_Icon");
		shopPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Item/Panel");
		goodsTable = shopPanel.gameObject.GetComponentInChildrenFast<UITable>();

		//统一找UITable组件，不再每次通过名字查找，不放在Open方法中处理了
		shopScrollView = shopPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
		if (goodsTable != null)
		{
			goodsTable.sorting = UITable.Sorting.Custom;
			// Each time the table finishes laying out its rows, the scroll view is reset so its
			// content bounds match the new set of rows.
			goodsTable.onReposition += shopScrollView.ResetPosition;
		}

		subUIPanels.Add(shopPanel);
		EventDelegate.Set(btnClose.onClick, OnReturn);
		EventDelegate.Set(btnRefresh.onClick, OnRefreshEvent);
	}

	protected override void OnPreOpen()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0940_STORE_GOODS_LIST, OnStoreGoodsList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0941_UPDATE_STORE_GOODS_INFO, OnUpdateStoreGoodsInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0203_PLAYER_GOLDEN_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020D_PLAYER_CRYSTAL_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020A_PLAYER_BATTLEFORCE_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020B_PLAYER_LEVEL_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020C_PLAYER_REMAINEXP_CHANGE, OnCurrencyChange);

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0207_PLAYER_VIP_CHANGE, OnPlayerVipChange);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0952_STORE_REFRESH_TIME, S0952_UpdateStoreRefreshTime);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.GUILD, (int)GuildMsgType.S1015_REFRESH_MEMBER_INFOR, OnRefreshMember);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.GUILD, (int)GuildMsgType.S1018_MEMBER_LIST, OnGetMemberList);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0212_PLAYER_RMB_CHANGE, OnCurrencyChange);

		// Example: OpenWindow(SHOP_TYPE_ARENA) gives curType SHOP_TYPE_ARENA, while a request for
		// SHOP_TYPE_STATIC gives SHOP_TYPE_SECRET.
		curType = autoRedirect != StoreType.SHOP_TYPE_STATIC ? autoRedirect : StoreType.SHOP_TYPE_SECRET;

		//请求对应的商品列表
		PluginSingleton<ShopMarketMgr>.Instance.Send_RequireStoreGoodsList(curType);
		// Both requests go out before the window is drawn; OnOpen draws from whatever the manager
		// holds at that moment, and the goods-list and refresh-time handlers redraw when newer
		// data arrives.
		PluginSingleton<ShopMarketMgr>.Instance.Send_QueryStoreRefreshInfo(curType);

		// Opening a tab clears that tab's red-tag state in the manager.
		PluginSingleton<ShopMarketMgr>.Instance.SetRedTagState(curType, false);

		// Added here and removed in OnPreClose, so the return action closes this window while it
		// is open and is detached once it closes.
		EventDelegate.Add(Launch.OnClickReturn, this.DoClose);
		base.OnPreOpen();
	}
	protected override void OnPreClose()
	{
		// Each registration made in OnPreOpen has its counterpart here with the same module,
		// message id and method; adding a handler there means adding its removal here.
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0940_STORE_GOODS_LIST, OnStoreGoodsList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0941_UPDATE_STORE_GOODS_INFO, OnUpdateStoreGoodsInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0203_PLAYER_GOLDEN_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020D_PLAYER_CRYSTAL_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020A_PLAYER_BATTLEFORCE_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020B_PLAYER_LEVEL_CHANGE, OnCurrencyChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S020C_PLAYER_REMAINEXP_CHANGE, OnCurrencyChange);

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0207_PLAYER_VIP_CHANGE, OnPlayerVipChange);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.SHOP, (int)ShopMsgType.S0952_STORE_REFRESH_TIME, S0952_UpdateStoreRefreshTime);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.GUILD, (int)GuildMsgType.S1015_REFRESH_MEMBER_INFOR, OnRefreshMember);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.GUILD, (int)GuildMsgType.S1018_MEMBER_LIST, OnGetMemberList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ModuleId.PACKAGE, (int)PackageMsgType.S0212_PLAYER_RMB_CHANGE, OnCurrencyChange);

		EventDelegate.Remove(Launch.OnClickReturn, this.DoClose);
		base.OnPreClose();
	}
	/// <summary>
	/// Draws from the data the managers hold when the window opens; if there is no goods list for
	/// curType yet, ShowGoodsList leaves the rows as they are until OnStoreGoodsList redraws.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();

		//请求或刷新商品列表ScrollView位置
		this.RefreshWnd();

		DefaultOpen.CheckGoldCard();
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Rows are only hidden, not destroyed, so the next ShowGoodsList reuses them; the coin
		// text goes back to the same zero set in OnInitUIControlLogic.
		foreach (var item in goodUIList)
		{
			item.parent.SetActive(false);
		}
		lblCoinValue.text = "0";
	}

	#endregion

	#region 自定义方法

	/// <summary>
	/// autoRedirect must be set before Open so that OnPreOpen can pick it up as curType.
	/// </summary>
	public void OpenWindow(StoreType _storeType)
	{
		autoRedirect = _storeType;
		Open();
	}

	/// <summary>
	/// 整体刷新
	/// </summary>
	private void RefreshWnd()
	{
		this.RefreshShopTitle();
		this.ShowGoodsList();
		this.RefreshNextRefreshTimeTip();
	}

	/// <summary>
	/// 更新商品状态
	/// </summary>
	private void ShowGoodsList()
	{
		// Rows are pooled by index, so row i shows goods i. Example: with 3 pooled rows and 5
		// goods, rows 3 and 4 are cloned and all 5 are shown; a later list of 2 goods reuses rows
		// 0 and 1 and hides rows 2 to 4.
		shopScrollView.ResetPosition();
		List<StoreGoods> goodsList = PluginSingleton<ShopMarketMgr>.Instance.GetStoreGoodsList(curType);
		// On null the method returns before the hide loop and the relayout request, so the rows
		// keep whatever they last showed.
		if (goodsList == null)
			return;

		for (int i = 0; i < goodsList.Count; i++)
		{
			if (i >= goodUIList.Count)
			{
				//创建
				ShopItemGroup item = new ShopItemGroup();
				GameObject go = NGUITools.AddChild(goodsTable.gameObject, ITEM_TEMPLATE);
				item.InitGroup(go);
				goodUIList.Add(item);
			}

			// New clones copy the inactive template, and older rows may have been hidden by a
			// shorter list or by OnClose, so each shown row is activated here.
			goodUIList[i].parent.SetActive(true);
			goodUIList[i].SetItemGroupValue(goodsList[i]);
		}

		//隐藏以前创建但现在已经不需要的ItemGroup
		for (int i = goodsList.Count; i < goodUIList.Count; i++)
		{
			goodUIList[i].parent.SetActive(false);
		}

		// When the table repositions, the onReposition hook added in OnInitUIControlLogic resets
		// the scroll view again for the new row count.
		goodsTable.repositionNow = true;
	}

	/// <summary>
	/// 刷新商店标题（货币图标和数量）
	/// </summary>
	private void RefreshShopTitle()
	{
		// Only the arena and secret tabs have a title sprite; the other tabs clear it, so no earlier
		// tab's title stays.
		switch (curType)
		{
			// Each listed tab shows its matching balance next to its currency icon. The guild tab
			// reads the remaining donation from GuildMgr rather than PlayerInforMgr. Any other
			// store type hides the balance and clears both sprites.
			case StoreType.SHOP_TYPE_ARENA:
				lblCoinValue.SetActive(true);
				lblCoinValue.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.fame.ToString();

				sptShopTitle.SetSprite(PluginSingleton<GeneralDefine>.Instance.ArenaShopTitleIcon);
				sptCurrencyIcon.SetSprite(PluginSingleton<GeneralDefine>.Instance.FameIcon);
				break;
			case StoreType.SHOP_TYPE_SECRET:
				lblCoinValue.SetActive(true);
				lblCoinValue.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.dreamCoins.ToString();
				sptShopTitle.SetSprite(PluginSingleton<GeneralDefine>.Instance.ChallengeShopTitleIcon);
				sptCurrencyIcon.SetSprite(PluginSingleton<GeneralDefine>.Instance.DreamCoin);
				break;
			case StoreType.SHOP_TYPE_GUILD:
				lblCoinValue.SetActive(true);
				lblCoinValue.text = PluginSingleton<GuildMgr>.Instance.memberInfo.leftDonate.ToString();
				sptShopTitle.SetSprite(string.Empty);
				sptCurrencyIcon.SetSprite(PluginSingleton<GeneralDefine>.Instance.GuildDonate);
				break;
			case StoreType.SHOP_TYPE_EVOLVE:
				lblCoinValue.SetActive(true);
				lblCoinValue.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.evolveStone.ToString();
				sptShopTitle.SetSprite(string.Empty);
				sptCurrencyIcon.SetSprite(PluginSingleton<GeneralDefine>.Instance.EvolveStone);
				break;
			case StoreType.SHOP_TYPE_PET:
				lblCoinValue.SetActive(true);
				lblCoinValue.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.petSoul.ToString();
				sptShopTitle.SetSprite(string.Empty);
				sptCurrencyIcon.SetSprite(PluginSingleton<GeneralDefine>.Instance.PetSoul);
				break;
			default:
				lblCoinValue.SetActive(false);
				sptShopTitle.SetSprite(string.Empty);
				sptCurrencyIcon.SetSprite(string.Empty);
				break;
		}
	}

	/// <summary>
	/// 根据商品唯一ID得到对应的商品UI
	/// </summary>
	/// <param name="_uniqueId"></param>
	/// <returns></returns>
	private ShopItemGroup GetShopItemGroup(int _uniqueId)
	{
		// Linear search over all pooled rows, hidden ones included; returns the first row whose
		// uniqueId matches, or null.
		for (int i = 0; i < goodUIList.Count; i++)
		{
			if (goodUIList[i].uniqueId == _uniqueId)
				return goodUIList[i];
		}

		return null;
	}

	private void RefreshNextRefreshTimeTip()
	{
		// Only hours and minutes of the refresh time are shown; when the manager has no entry for
		// curType, an error is logged and the label keeps its previous text.
		StoreNextRefreshTime srt = PluginSingleton<ShopMarketMgr>.Instance.GetStoreNextRefreshTime(curType);
		if (srt != null)
			lblRefreshTimeTip.text = GameMessage.GetLang("ShopNextRefrehsTimeTip", srt.refreshTime.ToString("HH:mm"));
		else
			Debug.LogError("找不到" + curType + "对应的下次刷新时间！");
	}

	#endregion

	#region 消息响应

	/// <summary>
	/// 响应刷新事件
	/// </summary>
	private void OnRefreshEvent()
	{
		// Only sends the request; the rows change when the refreshed list reaches
		// OnStoreGoodsList.
		PluginSingleton<ShopMarketMgr>.Instance.ManualRefreshStore(curType);
	}

	/// <summary>
	/// 响应商店商品列表消息（进入商店或者刷新商店后触发）
	/// </summary>
	/// <param name="_msg"></param>
	private void OnStoreGoodsList(NetworkPacket _msg)
	{
		S_StoreGoodsList.data msg = _msg.GetPacketData<S_StoreGoodsList.data>();
		// Goods-list packets for any store reach this handler; those for other tabs are dropped,
		// and the packet body is not drawn itself, since RefreshWnd reads the list back from
		// ShopMarketMgr.
		StoreType type = (StoreType)msg.storeType;
		if (type != curType)
			return;
		this.RefreshWnd();
	}

	/// <summary>
	/// 更新指定商品的商品状态
	/// </summary>
	/// <param name="_msg"></param>
	private void OnUpdateStoreGoodsInfo(NetworkPacket _msg)
	{
		S_UpdateStoreGoodsInfo.data msg = _msg.GetPacketData<S_UpdateStoreGoodsInfo.data>();
		StoreType type = (StoreType)msg.storeType;

		// The goods are found with the store type from the packet, and the row by uniqueId alone;
		// if no pooled row carries that id, no row changes but a relayout is still requested.
		StoreGoods goods = PluginSingleton<ShopMarketMgr>.Instance.GetSecretStoreGoods(type, msg.uniqueId);
		if (goods == null)
			return;

		ShopItemGroup item = GetShopItemGroup(msg.uniqueId);
		if (item != null)
			item.SetItemGroupValue(goods);

		goodsTable.repositionNow = true;
	}

	private void OnCurrencyChange(NetworkPacket _packet)
	{
		// Registered for the gold, crystal, battle force, level, remaining exp and RMB change
		// packets; each one redraws the balance and lets every row recolour its price against the
		// new amounts.
		RefreshShopTitle();
		foreach (var item in goodUIList)
			item.RefreshPriceColor();
	}

	/// <summary>
	/// 响应玩家VIP等级变化（玩家VIP等级变化后会刷新商店）
	/// </summary>
	/// <param name="_msg"></param>
	private void OnPlayerVipChange(NetworkPacket _msg)
	{
		RefreshWnd();
	}

	/// <summary>
	/// 刷新下次刷新时间
	/// </summary>
	/// <param name="_msg"></param>
	private void S0952_UpdateStoreRefreshTime(NetworkPacket _msg)
	{
		RefreshNextRefreshTimeTip();
	}

	/// <summary>
	/// 刷新公会商品（贡献会变化）
	/// </summary>
	/// <param name="_msg"></param>
	private void OnRefreshMember(NetworkPacket _msg)
	{
		// Guild member changes can alter the remaining donation shown on the guild tab, so the
		// whole window is redrawn.
		RefreshWnd();
	}

	private void OnGetMemberList(NetworkPacket _msg)
	{
		// Same full redraw as OnRefreshMember, here for the member list packet.
		RefreshWnd();
	}


	#endregion
}
