/*
 * Keeps a client-side cache of store data and the store network traffic around it. Init registers
 * one handler per server reply and Clear removes the same set. Each handler writes into
 * dictionaries keyed by StoreType: goods lists, refresh counts, next-refresh times and red-dot
 * flags. UI code reads these through the getters and sends requests through the Send_ methods, so
 * every table fills only after its reply arrives. StoreGoods computes the prices of one entry and
 * counts down its remaining time each second. StoreNextRefreshTime turns server time data into
 * DateTime values, and SignetInfo decides from the player's item count whether a signet can be
 * unlocked.
 */
using core;
using c2g;
using CrystalNetClient;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton manager; all store state lives in the four dictionaries below. Entries are created
/// only by the server handlers, so every getter has to cope with a missing key.
/// </summary>
public class ShopMarketMgr : PluginSingleton<ShopMarketMgr>
{

	/// <summary>
	/// Item whose count lets ManualRefreshStore send a refresh request at once, skipping the paid
	/// confirmation dialog.
	/// </summary>
	public const int Refresh_Roll_ItemId = 96; // 刷新令.
	/// <summary>
	/// Lists are reused and cleared in place by OnStoreGoodsList and S0953_GetTimeLimitStore, so a
	/// list obtained earlier from GetStoreGoodsList changes when later packets arrive.
	/// </summary>
	private Dictionary<StoreType, List<StoreGoods>> shopItemTable = new Dictionary<StoreType, List<StoreGoods>>();
	/// <summary>
	/// Refreshes already done per store, written by 0912 replies and by successful 0913 replies.
	/// </summary>
	private Dictionary<StoreType, Int32> refreshTimesTable = new Dictionary<StoreType, Int32>();
	/// <summary>
	/// Keys appear only through 0951/0952 packets; SetRedTagState refuses store types that are not
	/// yet present here.
	/// </summary>
	private Dictionary<StoreType, bool> redTags = new Dictionary<StoreType, bool>();
	/// <summary>
	/// Rebuilt from scratch by 0951 and updated one entry at a time by 0952.
	/// </summary>
	private Dictionary<StoreType, StoreNextRefreshTime> nextRefreshTimeTable = new Dictionary<StoreType, StoreNextRefreshTime>();
	/// <summary>
	/// Points at the limited-level goods entry most recently updated by S0955_NotifyTimeLimitGoods.
	/// </summary>
	public StoreGoods viewGoods = null;
	/// <summary>
	/// Recomputed from HasPrivilegeGoodsCanBuy whenever the VIP level changes.
	/// </summary>
	public bool viewNewGift = false;

	/// <summary>
	/// Any handler added here must also be removed in Clear with the same message ids and delegate,
	/// or it stays registered.
	/// </summary>
	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0910_StoreGoodsList, OnStoreGoodsList, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0911_UpdateStoreGoodsInfo, OnUpdateStoreGoodsInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0912_QueryStoreRefreshInfo, OnQueryStoreRefreshInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0913_RefreshStoreGoods, OnRefreshStoreGoods, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0914_EnterStore, S0914_EnterStore, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0918_BuyStoreGoods, OnBuyStoreGoods, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0951_StoreRefreshTimeList, S0951_StoreRefreshTimeList, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0952_UpdateStoreRefreshTime, S0952_UpdateStoreRefreshTime, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0953_GetTimeLimitStore, S0953_GetTimeLimitStore, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0955_NotifyTimeLimitGoods, S0955_NotifyTimeLimitGoods, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort) S2CMsg.S2C_MSG_PLAYER, (ushort) NetMsg_Player.S_0207_PlayerVipChange, OnPlayerVipChange, true);
	}

	/// <summary>
	/// Only unregisters handlers; the cached tables keep their contents.
	/// </summary>
	public void Clear()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0910_StoreGoodsList, OnStoreGoodsList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0911_UpdateStoreGoodsInfo, OnUpdateStoreGoodsInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0912_QueryStoreRefreshInfo, OnQueryStoreRefreshInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0913_RefreshStoreGoods, OnRefreshStoreGoods);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0914_EnterStore, S0914_EnterStore);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0918_BuyStoreGoods, OnBuyStoreGoods);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0951_StoreRefreshTimeList, S0951_StoreRefreshTimeList);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0952_UpdateStoreRefreshTime, S0952_UpdateStoreRefreshTime);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0953_GetTimeLimitStore, S0953_GetTimeLimitStore);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_STORE, (ushort) NetMsg_Store.S_0955_NotifyTimeLimitGoods, S0955_NotifyTimeLimitGoods);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort) S2CMsg.S2C_MSG_PLAYER, (ushort) NetMsg_Player.S_0207_PlayerVipChange, OnPlayerVipChange);
	}

	// 得到某一商店的商品.
	public StoreGoods GetSecretStoreGoods(StoreType _storeType, int _uniqueId)
	{
		// Despite its name, the update and buy handlers use this lookup for every store type. It
		// searches linearly by uniqueId and returns null when the store has no list or no match.
		List<StoreGoods> list = null;
		shopItemTable.TryGetValue(_storeType, out list);

		if (list == null)
		{
			return null;
		}

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].uniqueId == _uniqueId)
			{
				return list[i];
			}
		}

		return null;
	}

	// 得到商店的商品列表....
	public List<StoreGoods> GetStoreGoodsList(StoreType _storeType)
	{
		// On a miss this returns a fresh empty list that is not stored, so adding to it does not
		// change the table. On a hit it returns the live cached list.
		List<StoreGoods> list = null;
		shopItemTable.TryGetValue(_storeType, out list);

		if (list == null)
		{
			list = new List<StoreGoods>();
		}

		return list;
	}

	// 得到今天已经刷新的次数.
	public int GetAlreadyRefreshTimes(StoreType _storeType)
	{
		// TryGetValue yields 0 on a miss, so a store with no refresh info reads as zero refreshes
		// done. The variable holds refreshes done, not refreshes left.
		int remainTimes = 0;
		refreshTimesTable.TryGetValue(_storeType, out remainTimes);
		return remainTimes;
	}

	// 主动刷新商店.
	public void ManualRefreshStore(StoreType _storeType)
	{
		// Three stages: the VIP daily-limit check (Secret and Gold stores only), then the
		// refresh-item shortcut, then a paid confirmation dialog.
		int refreshTime = ShopMarketMgr.Instance.GetAlreadyRefreshTimes(_storeType);
		// 检查次数.
		if (_storeType == StoreType.SecretStore)
		{
			RefVIP vip = PlayerInforMgr.Instance.GetVipInfo();
			// Example: with a VIP limit of 5 and 5 refreshes done, 5 - 5 = 0 blocks the refresh;
			// with 4 done it continues.
			if (vip.DailySecretStoreMaxRefresh - refreshTime <= 0)
			{
				if (VersionMgr.Instance.openVipView)
				{
					if (!vip.IsMaxLv)
					{
						// Called with the next VIP level; its return value is not used here.
						PlayerInforMgr.Instance.CheckConsumeVipLimit(vip.VIPLevel + 1);
					}
					else
					{
						GameMessage.ShowMessage("ShopRefreshReachMax1");
					}
				}
				else
				{
					GameMessage.ShowMessage("ShopRefreshReachMax1");
				}
				// Every blocked branch returns, so neither the item shortcut nor the paid dialog
				// is reached.
				return;
			}
		}
		else if (_storeType == StoreType.GoldStore)
		{
			RefVIP info = PlayerInforMgr.Instance.GetVipInfo();
			if (info.DailyGoldStoreMaxRefresh - refreshTime <= 0)
			{
				if (VersionMgr.Instance.openVipView)
				{
					if (!info.IsMaxLv)
					{
						PlayerInforMgr.Instance.CheckConsumeVipLimit(info.VIPLevel + 1);
					}
					else
					{
						GameMessage.ShowMessage("ShopRefreshReachMax1");
					}	
				}
				else
				{
					GameMessage.ShowMessage("ShopRefreshReachMax1");
				}
				return;
			}
		}
		// With enSecretShopType on, the equip store can also use the refresh item. With no item in
		// the bag, control falls through to the paid path below.
		if (VersionMgr.Instance.enSecretShopType)
		{
			if (_storeType == StoreType.SecretStore || _storeType == StoreType.EquipStore)
			{
				if (ItemMgr.Instance.GetItemCount(Refresh_Roll_ItemId) > 0)
				{
					ShopMarketMgr.Instance.Send_RefreshStoreGoods(_storeType);
					return;
				}
			}
		}
		else
		{
			if (_storeType == StoreType.SecretStore)
			{
				if (ItemMgr.Instance.GetItemCount(Refresh_Roll_ItemId) > 0)
				{
					ShopMarketMgr.Instance.Send_RefreshStoreGoods(_storeType);
					return;
				}
			}
		}


		// 得到花费的水晶.
		RefCrystalPrice crystalPriceRef = RefCrystalPrice.GetRefCrystalPrice(refreshTime);
		int refreshCost = 0;
		// Crystal stays the currency for Secret, Equip, MagicBox and Gold stores. Store types not
		// in the switch keep a cost of 0 in Crystal.
		PrizeType costType = PrizeType.Crystal;
		switch (_storeType)
		{
		case StoreType.SecretStore:
			refreshCost = crystalPriceRef.RefreshSecretStore;
			break;
		case StoreType.EquipStore:
			refreshCost = crystalPriceRef.RefreshSecretStore;
			break;
		case StoreType.MagicBox:
			refreshCost = crystalPriceRef.RefreshMagicBoxStorePrice;
			break;
		case StoreType.ArenaStore:
			refreshCost = crystalPriceRef.RefreshArenaStorePrice;
			costType = PrizeType.Fame;
			break;
		case StoreType.ChallengeStore:
			refreshCost = crystalPriceRef.RefreshShopCrystalCost;
			costType = PrizeType.DreamCoin;
			break;
		case StoreType.GoldStore:
			refreshCost = crystalPriceRef.RefreshGoldStorePrice;
			break;
		case StoreType.GuildStore:
			refreshCost = crystalPriceRef.RefreshGuildStorePrice;
			costType = PrizeType.GuildDonate;
			break;
		case StoreType.WorldStore:
			refreshCost = crystalPriceRef.RefreshWorldStorePrice;
			costType = PrizeType.EvolveStone;
			break;
		case StoreType.PetStore:
			refreshCost = crystalPriceRef.RefreshPetStorePrice;
			costType = PrizeType.PetSoul;
			break;
		}

		// The language key is built from the enum name, e.g. "MoneyName_Fame" for the arena store.
		string moneyName = GameMessage.GetLang("MoneyName_" + costType);
		string tip1 = string.Format(GameMessage.GetLang("IsCostMoneyReflashGoods"), refreshCost, moneyName);
		// Currency is checked only when the player confirms, through ItemMgr.CheckItemCount, and
		// the request is sent only if that check passes. The local refresh count changes only when
		// the 0913 reply arrives.
		Session.ShowTooltip1(tip1, () => 
            {
                if (ItemMgr.CheckItemCount(costType, refreshCost))
                {
                    ShopMarketMgr.Instance.Send_RefreshStoreGoods(_storeType);
                }
			}, UnityEngineExtends.DoNothing, false);

	}

	/// <summary>
	/// Returns null until a 0951 or 0952 packet has covered this store.
	/// </summary>
	public StoreNextRefreshTime GetStoreNextRefreshTime(StoreType _type)
	{
		StoreNextRefreshTime val = null;
		nextRefreshTimeTable.TryGetValue(_type, out val);
		return val;
	}

	/// <summary>
	/// A new list holding LimitedLevelStore goods first, then LimitedStore goods. The StoreGoods
	/// objects in it are the cached instances, not copies.
	/// </summary>
	public List<StoreGoods> GetAllLimitGoods()
	{
		List<StoreGoods> goodsList = new List<StoreGoods>();

		goodsList.AddRange(ShopMarketMgr.Instance.GetStoreGoodsList(StoreType.LimitedLevelStore));
		goodsList.AddRange(ShopMarketMgr.Instance.GetStoreGoodsList(StoreType.LimitedStore));
		
		return goodsList;
	}

	/// <summary>
	/// Returns the first uniqueId match, so if both limited stores hold the same id, the
	/// LimitedLevelStore entry wins.
	/// </summary>
	public StoreGoods GetLimitGoods(int _uniqueId)
	{
		List<StoreGoods> goodsList = GetAllLimitGoods();

		for(int i = 0; i < goodsList.Count; i++)
		{
			if(goodsList[i].uniqueId == _uniqueId)
			{
				return goodsList[i];
			}
		}

		return null;
	}

	public bool GetRedTagState(StoreType _storeType)
	{
		// Stores with no flag yet count as having no red dot.
		if (!redTags.ContainsKey(_storeType))
		{
			return false;
		}
		return redTags[_storeType];
	}

	/// <summary>
	/// 获取商店小红点状态
	/// </summary>
	public bool GetRedTagState(MarketTab _tab)
	{
		// The Limited tab reads only LimitedLevelStore, not LimitedStore; unlisted tabs return
		// false.
		switch(_tab)
		{
			case MarketTab.Limited:
			return GetRedTagState(StoreType.LimitedLevelStore);
			
			case MarketTab.Gold:
			return GetRedTagState(StoreType.GoldStore);

			case MarketTab.MagicBox:
			return GetRedTagState(StoreType.MagicBox);

			case MarketTab.Secret:
			return GetRedTagState(StoreType.SecretStore);

			case MarketTab.SecretEquipment:
			return GetRedTagState(StoreType.EquipStore);

			default:
			return false;
		}
	}

	public void SetRedTagState(StoreType _storeType, bool _state)
	{
		// A missing key means no 0951/0952 data for this store yet, so the call is logged and
		// ignored.
		if (!redTags.ContainsKey(_storeType))
		{
			Debug.LogError("商店小红点数据未存在key:  " + _storeType);
			return;
		}
		bool prevState = redTags[_storeType];


		// EnterStore is sent only when the flag goes from true to false. Repeated false calls send
		// nothing, and setting true never sends.
		if (prevState != _state)
		{
			redTags[_storeType] = _state;
			if (!_state)
			{
				Send_C0914_EnterStore(_storeType);
			}
		}
	}

	/// <summary>
	/// Tabs not listed here are ignored.
	/// </summary>
	public void SetRedTagState(MarketTab _tab, bool _state)
	{
		switch(_tab)
		{
			case MarketTab.Limited:
			SetRedTagState(StoreType.LimitedLevelStore, _state);
			break;
			
			case MarketTab.Gold:
			SetRedTagState(StoreType.GoldStore, _state);
			break;

			case MarketTab.MagicBox:
			SetRedTagState(StoreType.MagicBox, _state);
			break;

			case MarketTab.Secret:
			SetRedTagState(StoreType.SecretStore, _state);
			break;

			case MarketTab.SecretEquipment:
			SetRedTagState(StoreType.EquipStore, _state);
			break;
		}
	}

   /// <summary>
   /// Sends all requests at once; replies are handled asynchronously, so the tables fill in
   /// whatever order the server answers. LimitedStore goods come through 0953 rather than 0910, and
   /// EquipStore is queried only when enSecretShopType is on.
   /// </summary>
   public void QueryShopMarket()
    {
        Send_RequireStoreGoodsList(StoreType.SecretStore);
        if (VersionMgr.Instance.enSecretShopType)
        {
            Send_RequireStoreGoodsList(StoreType.EquipStore);
        }    
        Send_RequireStoreGoodsList(StoreType.MagicBox);
        Send_RequireStoreGoodsList(StoreType.GoldStore);
        Send_RequireStoreGoodsList(StoreType.LimitedLevelStore);
        Send_C0953_GetTimeLimitStore();

		Send_QueryStoreRefreshInfo(StoreType.SecretStore);
		Send_QueryStoreRefreshInfo(StoreType.MagicBox);
		Send_QueryStoreRefreshInfo(StoreType.GoldStore);
		Send_QueryStoreRefreshInfo(StoreType.LimitedLevelStore);
        if (VersionMgr.Instance.enSecretShopType)
        {
            Send_QueryStoreRefreshInfo(StoreType.EquipStore);
        }     
    }

	/// <summary>
	/// Counts flags that are true for unlocked stores. Keys of store types not in the switch keep
	/// open false and are never counted. Example: Gold unlocked and flagged, Secret flagged but
	/// locked, gives 1.
	/// </summary>
	public int GetRedTagCount()
	{
		int count = 0;
		foreach (StoreType key in redTags.Keys)
		{
			bool open = false;
			bool hasNew = false;
			switch (key)
			{

			case StoreType.GoldStore:
				open = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.GoldShop, false);
				hasNew = redTags[key];
				break;
			case StoreType.MagicBox:
				open = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.MagicBoxShop, false);
				hasNew = redTags[key];
				break;
			case StoreType.SecretStore:
				open = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.SecretShop, false);
				hasNew = redTags[key];
				break;
				
			case StoreType.EquipStore:
				open = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.SecretEquipStore, false);
				hasNew = redTags[key];
				break;
			
			case StoreType.LimitedLevelStore:
				open = UnlockFunctionMgr.Instance.IsReadyOrUnlock(UnlockType.LimitedShop, false);
				hasNew = redTags[key];
				break;
			}

			if (open && hasNew)
			{
				count++;
			}
		}

		return count;
	}

    /// <summary>
    /// Stops at the first MagicBox goods that maps to a VIP privilege gift and whose VIP level
    /// passes CheckConsumeVipLimit with false as its second argument. Goods with no such mapping
    /// are skipped.
    /// </summary>
    public bool HasPrivilegeGoodsCanBuy()
    {
        bool b = false;
        List<StoreGoods> magicStoreGoodsList = GetStoreGoodsList(StoreType.MagicBox);
        for (int i = 0; i < magicStoreGoodsList.Count; i++)
        {
            var magicStoreGoods = magicStoreGoodsList[i];
            if (magicStoreGoods.storeType != StoreType.MagicBox)
            {
                continue;
            }

            var refVip = RefVIP.GetRefFromPrivilegeGiftGood(magicStoreGoods.gId);
            if (refVip == null)
            {
                continue;
            }

            if (PlayerInforMgr.Instance.CheckConsumeVipLimit(refVip.VIPLevel, false))
            {
                b = true;
                break;
            }
        }

        return b;
    }

    #region NetEvent
    // 得到商店信息.
	void OnStoreGoodsList(NetworkPacket _msg)
	{
		
		S_StoreGoodsList.data mdata = _msg.GetPacketData<S_StoreGoodsList.data>();
		// The server sends the store type as an int; it is cast straight to the enum and used as
		// the table key.
		StoreType storeType = (StoreType)mdata.storeType;

		// 得到本次的商品列表.
		List<StoreGoods> goodsList = null;
		shopItemTable.TryGetValue(storeType, out goodsList);

		// 如果没有， 则开辟空间.
		if (goodsList == null)
		{
			goodsList = new List<StoreGoods>();
			// The list is stored once and afterwards reused for this store type.
			shopItemTable.Add(storeType, goodsList);
		}
		
		// Clearing and rebuilding replaces the whole store. The loop index is passed to SetData,
		// which keeps it as goodsIdx.
		goodsList.Clear();
		// 数据解析.
		for (int i = 0; i < mdata.list.Count; i++)
		{
			StoreGoods storeGoods = new StoreGoods();
			storeGoods.SetData(storeType, mdata.list[i], i);
            goodsList.Add(storeGoods);
        }
		
	}

	// 更新商店物品信息.
	void OnUpdateStoreGoodsInfo(NetworkPacket _msg)
	{
		// Only the count is updated; goods not in the cache are ignored.
		S_UpdateStoreGoodsInfo.data mdata = _msg.GetPacketData<S_UpdateStoreGoodsInfo.data>();
		StoreType storeType = (StoreType)mdata.storeType;

		StoreGoods storeGoods = GetSecretStoreGoods(storeType, mdata.uniqueId);
		if (storeGoods == null)
		{
			return;
		}
		storeGoods.item.count = mdata.info.count;
	}

	// 查询刷新信息.
	void OnQueryStoreRefreshInfo(NetworkPacket _msg)
	{
		// Overwrites any earlier value, whether larger or smaller.
		S_QueryStoreRefreshInfo.data mdata = _msg.GetPacketData<S_QueryStoreRefreshInfo.data>();
		StoreType storeType = (StoreType)mdata.storeType;

		// 储存.
		refreshTimesTable[storeType] = mdata.currentRefreshTimes;
	}

	// 刷新物品.
	void OnRefreshStoreGoods(NetworkPacket _msg)
	{
		// A failed refresh leaves the count unchanged. This handler never touches the goods list
		// itself.
		S_RefreshStoreGoods.data mdata = _msg.GetPacketData<S_RefreshStoreGoods.data>();
		if (!mdata.success)
		{
			return;
		}
		StoreType storeType = (StoreType)mdata.storeType;

		// 修改刷新次数.
		refreshTimesTable[storeType] = mdata.currentRefreshTimes;
	}

	// 进入商店的回应.
	void S0914_EnterStore(NetworkPacket _msg)
	{
		S_EnterStore.data mdata = _msg.GetPacketData<S_EnterStore.data>();
		// Any non-success result is shown as a message keyed by the enum name.
		switch (mdata.res)
		{
			case core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS:
			break;
			default:
				GameMessage.ShowMessage(mdata.res.ToString());
				break;
		}
	}

	// 购买商品.
	void OnBuyStoreGoods(NetworkPacket _msg)
	{
		S_BuyStoreGoods.data mdata = _msg.GetPacketData<S_BuyStoreGoods.data>();
		switch (mdata.res)
		{
			case core.ProtoEnum.StoreBuyResult.SSB_SUCCESS:
                // If the bought goods are not cached, no popup is shown and no count is updated.
                StoreType storeType = (StoreType)mdata.storeType;
                StoreGoods storeGoods = GetSecretStoreGoods(storeType, mdata.uniqueId);
                if (storeGoods == null)
                {
                    return;
                }
                // Configured reward bundles show their sub-items in the reward popup; other goods
                // show themselves, with the count bought.
                if (storeGoods.item.ItemType == PrizeType.ConfReward)
                {
					WinMsg.SendMsg(WinMsgType.GetReward, storeGoods.item.subItemList);
                }
                else
                {
                    WinMsg.SendMsg(WinMsgType.GetReward, storeGoods.item);
                }
                // The cached count is replaced with the server's goodsCount after the popup
                // message has been sent.
                storeGoods.item.count = mdata.goodsCount; // 数量.
				break;
			default:
				GameMessage.ShowMessage(mdata.res.ToString());
				break;
		}
		
	}
	#endregion


	#region new shop server
	void S0951_StoreRefreshTimeList(NetworkPacket _msg)
	{
		// Clearing first drops time entries for stores missing from this list. Red-dot flags are
		// not cleared, so those stores keep their old flags.
		S_StoreRefreshTimeList.data mdata = _msg.GetPacketData<S_StoreRefreshTimeList.data>();
		nextRefreshTimeTable.Clear();
		foreach (core.StoreRefreshTime.data data in mdata.list)
		{
			StoreNextRefreshTime timeData = new StoreNextRefreshTime(data);
			nextRefreshTimeTable[timeData.storeType] = timeData;
			// Any flushIcon of 1 or more sets the flag, e.g. 0 gives false and 2 gives true.
			redTags[timeData.storeType] = data.flushIcon >= 1;
		}
	}

	void S0952_UpdateStoreRefreshTime(NetworkPacket _msg)
	{
		S_UpdateStoreRefreshTime.data mdata = _msg.GetPacketData<S_UpdateStoreRefreshTime.data>();

		// Inserts or replaces a single entry, then sends ShopMarketUpdate; the full list handler
		// sends no such message.
		StoreNextRefreshTime timeData = new StoreNextRefreshTime(mdata.refreshTime);
		nextRefreshTimeTable[timeData.storeType] = timeData;
		redTags[timeData.storeType] = mdata.refreshTime.flushIcon >= 1;
		WinMsg.SendMsg(WinMsgType.ShopMarketUpdate);
	}

	void S0953_GetTimeLimitStore(NetworkPacket _msg)
	{
		S_GetTimeLimitStore.data mdata = _msg.GetPacketData<S_GetTimeLimitStore.data>();

		// Creates the LimitedStore list on first use, then clears it so each reply replaces the
		// whole set.
		if (!shopItemTable.ContainsKey(StoreType.LimitedStore))
		{
			shopItemTable[StoreType.LimitedStore] = new List<StoreGoods>();
		}
		shopItemTable[StoreType.LimitedStore].Clear();

		for (int i = 0; i < mdata.goodsList.Count; i++)
		{
			StoreGoods storeGoods = new StoreGoods();
			storeGoods.SetData(mdata.goodsList[i]);
			shopItemTable[StoreType.LimitedStore].Add(storeGoods);
		}


	}

	/// <summary>
	/// Upserts one limited-level item by uniqueId and leaves viewGoods pointing at it. Example: if
	/// id 7 is cached, that instance is refilled; otherwise a new entry is appended.
	/// </summary>
	void S0955_NotifyTimeLimitGoods(NetworkPacket _msg)
	{

		S_NotifyTimeLimitGoods.data mdata = _msg.GetPacketData<S_NotifyTimeLimitGoods.data>();

		List<StoreGoods> goodsList = null;
		shopItemTable.TryGetValue(StoreType.LimitedLevelStore, out goodsList);
		if (goodsList == null)
		{
			goodsList = new List<StoreGoods>();
			shopItemTable[StoreType.LimitedLevelStore] = goodsList;
		}

		bool hasInit = false;

		for (int i = 0; i < goodsList.Count; i++)
		{
			if (goodsList[i].uniqueId == mdata.uniqueId)
			{
				hasInit = true;
				viewGoods = goodsList[i];
				viewGoods.SetData(mdata.uniqueId, mdata.goodsId, mdata.goodsCount, mdata.timeLeft);
				break;
			}
		}

		if (!hasInit)
		{
			viewGoods = new StoreGoods();
			viewGoods.SetData(mdata.uniqueId, mdata.goodsId, mdata.goodsCount, mdata.timeLeft);
			goodsList.Add(viewGoods);
		}
	}

    void OnPlayerVipChange(NetworkPacket _msg)
    {
        // Recomputes the flag before notifying, so listeners see the new value.
        viewNewGift = HasPrivilegeGoodsCanBuy();
        WinMsg.SendMsg(WinMsgType.ShopMarketUpdate);
    }
	#endregion
	#region Send
	/// <summary>
	/// Each Send_ wrapper only builds the packet, casts the store type to int and sends it; replies
	/// come back through the handlers registered in Init.
	/// </summary>
	public void Send_RequireStoreGoodsList(StoreType _storeType)
	{
		Session.session.Send(make_C0910_StoreGoodsList.Make((int)_storeType));
	}

	/// <summary>
	/// The buy reply is handled by OnBuyStoreGoods, which looks the goods up again by store type
	/// and uniqueId.
	/// </summary>
	public void Send_BuySecretStoreGoods(StoreType _storeType, int _goodsIdx, int _buyCount, int _uniqueId)
	{
		Session.session.Send(make_C0918_BuyStoreGoods.Make((int)_storeType, _goodsIdx, _buyCount, _uniqueId));
	}

	public void Send_QueryStoreRefreshInfo(StoreType _storeType)
	{
		Session.session.Send(make_C0912_QueryStoreRefreshInfo.Make((int) _storeType));
	}

	public void Send_RefreshStoreGoods(StoreType _storeType)
	{
		Session.session.Send(make_C0913_RefreshStoreGoods.Make((int)_storeType));
	}

	public void Send_C0914_EnterStore(StoreType _storeType)
	{
		Session.session.Send(make_C0914_EnterStore.Make((int)_storeType));
	}

	public void Send_C0953_GetTimeLimitStore()
	{
		Session.session.Send(make_C0953_GetTimeLimitStore.Make());
	}
	#endregion
}

/// <summary>
/// Holds one store's refresh timing as absolute DateTime values, built from a single server record.
/// </summary>
public class StoreNextRefreshTime{
	public StoreType storeType;
	/// <summary>
	/// Local time at construction plus remainsec, e.g. remainsec 3600 gives one hour after the
	/// packet was handled.
	/// </summary>
	public DateTime leftTime;

	// 下次刷新的时间.
	public DateTime refreshTime;
	/// <summary>
	/// The raw server record is kept alongside the converted fields.
	/// </summary>
	public core.StoreRefreshTime.data dataFromServer;

	public StoreNextRefreshTime(core.StoreRefreshTime.data _timeData)
	{
		dataFromServer = _timeData;
		storeType = (StoreType)_timeData.type;
		leftTime = DateTime.Now.AddSeconds(_timeData.remainsec);

		// The timestamp is in seconds and is multiplied by 1000 for TimeUtil.FromUTC; the long
		// literal makes that product use 64-bit arithmetic.
		refreshTime = TimeUtil.FromUTC(_timeData.timestamp*1000L);
	}
}

/// <summary>
/// origPrice is the list price, cfg_DiscountPrice the configured selling price, and remain a
/// countdown used only by the two limited store types.
/// </summary>
public class StoreGoods
{
	public int uniqueId;
	public int goodsIdx;
	public StoreType storeType;
	public int gId;
	public int origPrice;
	private int remain;
	private int cfg_DiscountPrice;
	public PrizeType moneyType;
	public RewardStruct item;

    public bool isDailyRefresh = true;
	public DiscountType discountType;


	/// <summary>
	/// During a matching rebate the activity percentage is used, e.g. 80 gives 0.8. Otherwise it is
	/// the configured ratio, e.g. 80 / 100 = 0.8.
	/// </summary>
	public float Discount
	{
		get
		{
			// 看看是否有限时特惠情况.
			if (CheckHasTimeLimitDiscount())
			{
				return ActivityMgr.Instance.rebateStoreInfo.discount/100.0f;
			}
			return (float)cfg_DiscountPrice / (float)origPrice;
		}
	}

	public int CurrentPrice
	{
		get
		{
			if (CheckHasTimeLimitDiscount())
			{
				// Rounds half up: origPrice 150 at 0.85 gives 127.5 + 0.5 = 128, floored to 128.
				return Mathf.FloorToInt(origPrice * Discount + 0.5f);
			}
			else
			{
				return cfg_DiscountPrice;
			}
		}
	}

    public bool HasDiscount
	{
		get
		{
			// Example: a current price of 80 against an original of 100 counts as discounted.
			return CurrentPrice < origPrice;
		}
	}

	public string DiscountShowStr
	{
		get
		{
			// One decimal is shown only when there is a fraction: 0.8 gives "0.8", while 1.0 gives
			// "1".
			float discount = Discount;
			int intTmp = (int) discount;
			if (discount - intTmp > 0)
			{
				return discount.ToString("0.0");
			}
			return intTmp.ToString();
		}
	}

	public void SetData(StoreType _storeType, core.StoreGoodsInfo.data _data, int _idx)
	{
		uniqueId = _data.uniqueId;
		// Type, item id and price come from the goods table entry for the server's goods id.
		RefGoodsInfo refGoodsInfo = RefGoodsInfo.GetRefGoodsInfo(_data.id);

		item = new RewardStruct(refGoodsInfo.GoodsType, refGoodsInfo.GoodsID, _data.count);

		gId = refGoodsInfo.ID;
		goodsIdx = _idx;
		storeType = _storeType;
		remain = _data.timeLeft;
		isDailyRefresh = _data.isDailyRefresh;

		// Both prices start at the table price. For LimitedLevelStore the count-based discount is
		// divided by 10, e.g. 8 gives 0.8 and a price of 200 becomes 160. A table Discount of 0
		// means the price is unchanged.
		origPrice = cfg_DiscountPrice = refGoodsInfo.Price;
		if (_storeType == StoreType.LimitedLevelStore)
		{
			isDailyRefresh = false;
			RefRandomCount refRandomCount = RefRandomCount.GetRef((int)item.ItemType);
			if (refRandomCount != null)
			{
				float discount = refRandomCount.GetDiscount(item.count) / 10f;
				cfg_DiscountPrice = Mathf.FloorToInt(refGoodsInfo.Price * discount + 0.5f);
			}
		}
		else
		{
			cfg_DiscountPrice = refGoodsInfo.Discount == 0 ? refGoodsInfo.Price : refGoodsInfo.Discount;
		}

		discountType = refGoodsInfo.DiscountType;
		moneyType = refGoodsInfo.MoneyType;
        // Subscribes to the per-second timer so UpdateInSecond can count down remain.
        Session.TimerInSecond += UpdateInSecond;
	}

	/// <summary>
	/// Prices come directly from the packet. The item is resolved from the uniform item table, or
	/// else from a configured reward bundle with the same goods id.
	/// </summary>
	public void SetData(core.TimeLimitGoods.data _data)
	{
		uniqueId = _data.uniqueId;
		storeType = StoreType.LimitedStore;
		isDailyRefresh = false;
		discountType = (DiscountType) _data.discountType;
		moneyType = (PrizeType) _data.moneyType;
		origPrice = _data.price;
		cfg_DiscountPrice = _data.discount == 0 ? _data.price : _data.discount;
		remain = _data.timeLeft;
		RefUniformItem refUniformItem = RefUniformItem.GetRef((PrizeType)_data.goodsType, _data.goodsID, false);
		if (refUniformItem != null)
		{
			item = new RewardStruct(refUniformItem, _data.count);
		}
		else
		{
			ConfRewardInfo confrewardInfo = ActivityMgr.Instance.GetConfRewardInfo(_data.goodsID);
			if (confrewardInfo == null)
			{
				Debug.LogError("server 下发数据出错,找不到后台配置的礼包, id: " + _data.goodsID);
				// This early return leaves item unset and skips the timer subscription.
				return;
			}
			item = new RewardStruct(confrewardInfo, _data.count);
		}
		Session.TimerInSecond += UpdateInSecond;

	}

	/// <summary>
	/// Fills a limited-level entry from a notify packet. The discount type is fixed to None, so the
	/// rebate discount cannot apply to it.
	/// </summary>
	public void SetData(int _uniqueId, int _refId, int _count, int _timeLeft)
	{
		uniqueId = _uniqueId;
		RefGoodsInfo refGoodsInfo = RefGoodsInfo.GetRefGoodsInfo(_refId);
		moneyType = refGoodsInfo.MoneyType;
		item = new RewardStruct(refGoodsInfo.GoodsType, refGoodsInfo.GoodsID, _count);
		storeType = StoreType.LimitedLevelStore;
		remain = _timeLeft;
		isDailyRefresh = false;

		discountType = DiscountType.None;


		origPrice = cfg_DiscountPrice = refGoodsInfo.Price;
		RefRandomCount refRandomCount = RefRandomCount.GetRef((int)item.ItemType);
		if (refRandomCount != null)
		{
			float discount = refRandomCount.GetDiscount(item.count) / 10f;
			cfg_DiscountPrice = Mathf.FloorToInt(origPrice * discount + 0.5f);
		}
		// Unsubscribing first keeps a single subscription when S0955 refills an instance it
		// already subscribed.
		Session.TimerInSecond -= UpdateInSecond;
		Session.TimerInSecond += UpdateInSecond;

	}

	private void UpdateInSecond()
	{
        // Counts down one per timer tick and only for limited stores, stopping at 0.
        if (CheckIsLimitStore() && remain > 0)
		{
			remain -= 1;
		}
	}

	public string GetDesc()
	{
	    return RefUniformItem.GetItemDescribe(item.ItemType, item.ItemID);
	}

    public string GetIconID()
	{
	  return  RefUniformItem.GetItemIconID(item.ItemType, item.ItemID);
	}

	/// <summary>
	/// All three conditions must hold: the rebate's store type matches, its goodTypes include this
	/// discount type, and the rebate is in its discount time.
	/// </summary>
	public bool CheckHasTimeLimitDiscount()
	{
		RebateStoreInfo rebateInfo = ActivityMgr.Instance.rebateStoreInfo;
		bool discountRight = rebateInfo.goodTypes.Contains((int)discountType);
		return rebateInfo.storeType == this.storeType && discountRight && rebateInfo.IsDiscountTime; 
	}

    public bool CheckIsLimitStore()
    {
        return storeType == StoreType.LimitedLevelStore || storeType == StoreType.LimitedStore;
    }

    public int GetRemainTime()
    {
        // Non-limited goods always report 0 remaining time.
        if (CheckIsLimitStore())
        {
            return remain;
        }
        return 0;
    }

    #region GroupBuy
    /// <summary>
    /// Set only through SetGroupBuyInfoData and independent of the SetData overloads.
    /// </summary>
    List<RewardStruct> groupBuyRewardItemList;
    string groupBuyRewardPackageName;
    int groupBuyRewardPrice;
    int groupBuyRewardMax;
    string groupBuyIcon;
    int groupBuySoldCount;

    /// <summary>
    /// Also overwrites gId and moneyType, which the SetData overloads fill as well.
    /// </summary>
    public void SetGroupBuyInfoData( List<RewardStruct> _groupBuyRewardItemList, string _groupBuyRewardPackageName, int _groupBuyRewardPrice, int _groupBuyRewardMax, int _gid, PrizeType _prizeType, string _icon, int _soldcount)
    {
        groupBuyRewardItemList = _groupBuyRewardItemList;
        groupBuyRewardPackageName = _groupBuyRewardPackageName;
        groupBuyRewardPrice = _groupBuyRewardPrice;
        groupBuyRewardMax = _groupBuyRewardMax;
        gId = _gid;
        moneyType = _prizeType;
        groupBuyIcon = _icon;
        groupBuySoldCount = _soldcount;
    }

    public List<RewardStruct> GetGroupBuyRewardItemList()
    {
        return groupBuyRewardItemList;
    }

    public string GetGroupBuyRewardIconID()
    {
        return groupBuyIcon;
    }

    public string GetGroupBuyRewardPackageName()
    {
        return groupBuyRewardPackageName;
    }

    public int GetGroupBuyRewardPrice()
    {
        return groupBuyRewardPrice;
    }

    public int GetGroupBuyRewardMax()
    {
        return groupBuyRewardMax;
    }

    public int GetGroupBuySoldCount()
    {
        return groupBuySoldCount;
    }
    #endregion

}
/// <summary>
/// Pairs a signet table row with its unlock flag. IsCanUnlock is true when the player holds at
/// least one of its activation item.
/// </summary>
public class SignetInfo
{
    public int refId;
    public RefSignet refData;
    public bool isUnlock;

    public SignetInfo(RefSignet _refData, bool _isUnlock)
    {
        refId = _refData.ID;
        refData = _refData;
        isUnlock = _isUnlock;
    }

    public bool IsCanUnlock()
    {
        bool ret = false;
        RefUniformItem refItem = RefUniformItem.GetRef(this.refData.ActivationUniItem);
        // A missing activation item reference means the signet cannot be unlocked.
        if (refItem == null)
        {
            return ret;
        }

        ret = ItemMgr.GetItemCount(PrizeType.Item, refItem.ItemID) > 0;
        return ret;
    }
}
