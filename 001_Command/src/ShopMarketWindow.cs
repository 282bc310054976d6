/*
 * Drives a tabbed shop window: each tab shows the goods of one store from the shop manager, and
 * the Limited tab gathers the time-limited goods of every store. OnInitUIControlLogic looks up the
 * controls and wires the tab buttons, and it must run before the open hooks. OnPreOpen subscribes
 * to network packets, the return button, a per-second timer and a window message, and OnPreClose
 * removes each one. Packet handlers either call RefreshWnd in full or call the smaller Refresh
 * methods it is made of. Those methods read the current tab in togViewType and the goods list in
 * itemList, and RefreshShop binds that list to a pool of reusable item rows in goodUIList.
 */
using c2g;
using CrystalNetClient;
using UnityEngine;
using System.Collections.Generic;

public class ShopMarketWindow : BaseWindowWrapper<ShopMarketWindow>
{
    UIButton btnRecharge;
    UIButton btnRefresh;
    UIButton btnPrivilegeGift;
    static GameObject ITEM_TEMPLATE = null;

    /// <summary>
    /// Slots map to tabs by index: 0 GoldShop, 1 MagicBox, 2 Shop, 3 Limited, 4 Equip. Slot 4 is
    /// filled only when enSecretShopType is set.
    /// </summary>
    UIButton[] btnMarketTabs = new UIButton[5];
    UILabelEx privilegeGiftTag;
    UILabelEx lockSecret;
    UILabelEx lockSecretEquipment;
    /// <summary>
    /// Holds one tag label per tab. The Equip entry exists only under enSecretShopType, so every
    /// read of it sits behind the same flag check.
    /// </summary>
    Dictionary<MarketTab, UILabelEx> redTags = new Dictionary<MarketTab, UILabelEx>();
    UIPanel shopPanel;
    UIGrid shopGrid; // shop items go to this grid
    UIScrollView shopScrollView;
    /// <summary>
    /// Rows are pooled and never destroyed while the window lives. Row i shows itemList[i], and
    /// rows past itemList.Count are hidden.
    /// </summary>
    List<ShopItemGroup> goodUIList = new List<ShopItemGroup>(); // UI of shop items
    UILabelEx lblSoulStone;
    UIButtonEx btnAddSoulStone;

    UILabelEx lblRefreshTimeTip;
    UILabelEx lblRefreshRoll;
    UISprite sptRefreshRoll;
    /// <summary>
    /// Kept so RefreshRollNum can restore the label colour after it turns red at a zero count.
    /// </summary>
    Color origRollColor;
    UILabelEx lblNoItemTip;

    MarketTab togViewType = MarketTab.GoldShop;
    /// <summary>
    /// Holds the tab that OpenShopMarket asks for. OnOpen uses it once and then resets it to None,
    /// so a later plain open starts on GoldShop.
    /// </summary>
    MarketTab autoRedirect = MarketTab.GoldShop;
    /// <summary>
    /// Holds the goods of the current tab. RefreshWnd replaces it with the manager's list, and
    /// UpdateInSecond walks it every second.
    /// </summary>
    List<StoreGoods> itemList = new List<StoreGoods>();

    public MarketTab TogViewType
    {
        get { return togViewType; }
        // The refresh runs only on a real change, so clicking the tab that is already selected
        // rebuilds nothing.
        set
        {
            if (togViewType != value)
            {
                togViewType = value;
                RefreshWnd();
            }
        }
    }
    // listening completion of UI control
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        goodUIList.Clear();

        // The template is static, so all instances share it. It is reloaded each time the controls
        // initialise and kept inactive so the loaded prefab stays hidden.
        ITEM_TEMPLATE = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_ShopItem", false, true);
        ITEM_TEMPLATE.SetActive(false);

        btnRecharge = uiPrefab.GetChildControl<UIButton>("Btn_BuyCrystal");
        btnRefresh = uiPrefab.GetChildControl<UIButton>("Content_Shop/Btn_Refresh");
        btnPrivilegeGift = uiPrefab.GetChildControl<UIButton>("Btn_PrivilegeGift");
        privilegeGiftTag = uiPrefab.GetChildControl<UILabelEx>("Btn_PrivilegeGift/Lbl_Tag");
        privilegeGiftTag.gameObject.SetActive(false);

        btnMarketTabs[0] = uiPrefab.GetChildControl<UIButton>("Tge_GoldShop");
        EventDelegate.Set(btnMarketTabs[0].onClick, () =>
        {
            TogViewType = MarketTab.GoldShop;
        });
        btnMarketTabs[1] = uiPrefab.GetChildControl<UIButton>("Tge_MagicBox");
        EventDelegate.Set(btnMarketTabs[1].onClick, () =>
        {
            TogViewType = MarketTab.MagicBox;
        });
        btnMarketTabs[2] = uiPrefab.GetChildControl<UIButton>("Tge_Shop");
        EventDelegate.Set(btnMarketTabs[2].onClick, () =>
        {
            TogViewType = MarketTab.Shop;
        });
        btnMarketTabs[3] = uiPrefab.GetChildControl<UIButton>("Tge_LimitShop");
        EventDelegate.Set(btnMarketTabs[3].onClick, () =>
        {
            TogViewType = MarketTab.Limited;
        });
        // The Equip tab and its level label are wired only when this flag is on; otherwise
        // btnMarketTabs[4] and lockSecretEquipment stay null.
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            btnMarketTabs[4] = uiPrefab.GetChildControl<UIButton>("Tge_EquipShop");
            EventDelegate.Set(btnMarketTabs[4].onClick, () =>
            {
                TogViewType = MarketTab.Equip;
            });
            lockSecretEquipment = uiPrefab.GetChildControl<UILabelEx>("EquipShop_OpenLevel");
        }

        lockSecret = uiPrefab.GetChildControl<UILabelEx>("MagicBox_OpenLevel");

        redTags[MarketTab.GoldShop] = uiPrefab.GetChildControl<UILabelEx>("Tge_GoldShop/Lbl_Tag");
        redTags[MarketTab.MagicBox] = uiPrefab.GetChildControl<UILabelEx>("Tge_MagicBox/Lbl_Tag");
        redTags[MarketTab.Shop] = uiPrefab.GetChildControl<UILabelEx>("Tge_Shop/Lbl_Tag");
        redTags[MarketTab.Limited] = uiPrefab.GetChildControl<UILabelEx>("Tge_LimitShop/Lbl_Tag");
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            redTags[MarketTab.Equip] = uiPrefab.GetChildControl<UILabelEx>("Tge_EquipShop/Lbl_Tag");
        }

        shopPanel = uiPrefab.GetChildControl<UIPanel>("Content_Shop/UISv_Item/Panel");
        shopGrid = shopPanel.gameObject.GetComponentInChildrenFast<UIGrid>();
        shopScrollView = shopPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        // The null check guards only this setup; RefreshShop uses shopGrid without a check.
        if (null != shopGrid)
        {
            shopGrid.sorting = UIGrid.Sorting.Custom;
            shopGrid.animateSmoothly = false;
            // After each Reposition, the scroll view is reset, so a list that shrinks does not
            // leave the view scrolled past its end.
            shopGrid.onReposition = shopScrollView.ResetPosition;
        }

        subUIPanels.Add(shopPanel);

        EventDelegate.Set(btnRecharge.onClick, OnRecharge);
        EventDelegate.Set(btnRefresh.onClick, OnManualRefresh);
        EventDelegate.Set(btnPrivilegeGift.onClick, BaseWindowWrapper<VipWindow>.Open);

        lblSoulStone = uiPrefab.GetChildControl<UILabelEx>("Content_Shop/Lbl_CoinValue");
        lblSoulStone.text = "0";
        btnAddSoulStone = uiPrefab.GetChildControl<UIButtonEx>("Content_Shop/Lbl_CoinValue/Btn_AddSoulStone");
        // The add button next to the soul stone count opens the recycle window rather than a
        // purchase.
        EventDelegate.Set(btnAddSoulStone.onClick, () => DefaultOpen.OpenRecyleWindow());

        lblRefreshTimeTip = uiPrefab.GetChildControl<UILabelEx>("Content_Shop/Lbl_RefreshTimeTip");
        lblRefreshRoll = uiPrefab.GetChildControl<UILabelEx>("Content_Shop/Lbl_RefreshNum");
        // The colour is captured before any refresh can paint the label red.
        origRollColor = lblRefreshRoll.color;
        sptRefreshRoll = uiPrefab.GetChildControl<UISprite>("Content_Shop/Lbl_RefreshNum/Spt_Icon");

        lblNoItemTip = uiPrefab.GetChildControl<UILabelEx>("Content_Shop/Lbl_NoItemTip");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each handler registered here has a matching UnregisterHandler in OnPreClose with the
        // same two numbers. Adding a packet means changing both places, or the handler stays bound
        // after close.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 16, OnStoreGoodsList, false); // Request StoreGoodsList
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 17, OnUpdateStoreGoodsInfo, false); // purchase notification
        // Four currency packets share OnCurrencyChange, which only recolours prices and updates
        // the soul stone label.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, OnCurrencyChange, false); // gold change
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 13, OnCurrencyChange, false); // changes crystals
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 10, OnCurrencyChange, false); // coin change
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 11, OnCurrencyChange, false); // change credits
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 7, OnPlayerVipChange, false); // vip changes
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 82, S0952_UpdateStoreRefreshTime, false); // updates the next refresh time
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 44, S0c2c_RebateStorePanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 17, OnUpdateActivityIcon, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 2, OnAddItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 3, OnDelItem, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 38, OnUpdateVipInfo, false);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Market);
        btnPrivilegeGift.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.openVipView);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        // UpdateInSecond ticks once per second only while the window is open; OnPreClose detaches
        // it.
        Launch.TimerInSecond += UpdateInSecond;

        WinMsg.RegisterMsg(WinMsgType.OpenVipUpgrade, OnOpenVipUpgrade);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 16, OnStoreGoodsList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 17, OnUpdateStoreGoodsInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 13, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 10, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 11, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 82, S0952_UpdateStoreRefreshTime);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 44, S0c2c_RebateStorePanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 17, OnUpdateActivityIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 2, OnAddItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 3, OnDelItem);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 38, OnUpdateVipInfo);

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        Launch.TimerInSecond -= UpdateInSecond;

        WinMsg.UnregisterMsg(WinMsgType.OpenVipUpgrade, OnOpenVipUpgrade);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // The window's record is replaced by a new stack holding a single entry with the main
        // window and the resource bar. Any record from an earlier open is dropped.
        WindowManager.Instance.recordOpenList[windowName] = new Stack<List<BaseWindow>>();
        WindowManager.Instance.recordOpenList[windowName].Push(new List<BaseWindow> { (BaseWindow)BaseWindowWrapper<MainWindow>.instance, (BaseWindow)BaseWindowWrapper<PlayerResourceBarWindow>.instance });

        // The field is set directly, not through TogViewType, so the property's change check
        // cannot skip the refresh. RefreshWnd is called below instead.
        togViewType = autoRedirect == MarketTab.None ? MarketTab.GoldShop : autoRedirect;
        autoRedirect = MarketTab.None;
        // SetSelectedTogView only moves the toggle visuals and the field; the data load happens in
        // RefreshWnd.
        SetSelectedTogView(togViewType);
        RefreshWnd();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Market);
        DefaultOpen.CheckGoldCard();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Each row is unbound on close, but the rows stay in goodUIList so the next open reuses
        // them.
        foreach (ShopItemGroup item in goodUIList)
        {
            item.SetItemGroupValue(null);
        }
    }

    // return from the shop
    public override void OnReturn()
    {
        if (Singleton<StageMgr>.Instance.GameScene == GameStage.BattleLoading)
        {
            // in loading scene not return to main, or will get stuck
            base.OnReturn();
        }
        else
        {
            // Outside battle loading, a ReturnCity message is sent, and its callback opens the
            // main window.
            Send.SendMsg(SendType.ReturnCity, new System.Action(DefaultOpen.OpenMainWindow));
        }
    }

    // check that the tab is unlocked before opening
    public void OpenShopMarket(MarketTab _tab)
    {
        // A tab that is still locked aborts the open. None and any tab outside these five pass
        // through without a check.
        switch (_tab)
        {
            case MarketTab.GoldShop:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopGold, true))
                {
                    return;
                }
                break;
            case MarketTab.MagicBox:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopMagicBox, true))
                {
                    return;
                }
                break;
            case MarketTab.Shop:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopSecret, true))
                {
                    return;
                }
                break;
            case MarketTab.Limited:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopLimited, true))
                {
                    return;
                }
                break;
            case MarketTab.Equip:
                if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopEquip, true))
                {
                    return;
                }
                break;
        }
        // The open itself does not take the tab; OnOpen reads it back from autoRedirect.
        autoRedirect = _tab;
        WindowManager.Instance.OpenAndRecordAllOpen<ShopMarketWindow>(BaseWindowWrapper<ShopMarketWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }

    void RefreshWnd()
    {
        if (togViewType == MarketTab.Limited)
        {
            // the limited tab collects the limited goods of all stores
            itemList = PluginSingleton<ShopMarketMgr>.Instance.GetAllLimitGoods();
        }
        else
        {
            // Every tab except Limited maps to a single store through MarketTabToStoreType.
            StoreType param = MarketTabToStoreType(togViewType);
            itemList = PluginSingleton<ShopMarketMgr>.Instance.GetStoreGoodsList(param);
        }
        // The empty-list tip shows only when the chosen store has no goods at all.
        lblNoItemTip.gameObject.SetActive(itemList.Count == 0);

        // RefreshShop must follow the itemList assignment, because it binds rows from that list.
        RefreshShop();
        switch (togViewType)
        {
            case MarketTab.GoldShop:
                WinMsg.SendMsg(WinMsgType.ActiveShow, UnlockType.ShopGold.ToString());
                break;
            case MarketTab.MagicBox:
                WinMsg.SendMsg(WinMsgType.ActiveShow, UnlockType.ShopMagicBox.ToString());
                break;
            case MarketTab.Shop:
                WinMsg.SendMsg(WinMsgType.ActiveShow, UnlockType.ShopSecret.ToString());
                break;
            case MarketTab.Limited:
                WinMsg.SendMsg(WinMsgType.ActiveShow, UnlockType.ShopLimited.ToString());
                break;
            // The Equip tab sends no ActiveShow message.
            default:
                break;
        }
        RefreshSoulStone();
        RefreshNextRefreshTimeTip();
        RefreshManualRefreshBtn();
        RefreshRollNum();
        CheckUnlock();
        RefreshRedTag();
        RefreshLimitedTabState();
    }

    void RefreshManualRefreshBtn()
    {
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            // The manual refresh button appears on the Shop and GoldShop tabs, plus Equip under
            // the flag, so OnManualRefresh never runs for MagicBox or Limited.
            btnRefresh.gameObject.SetActive(togViewType == MarketTab.Shop || togViewType == MarketTab.GoldShop || togViewType == MarketTab.Equip);
        }
        else
        {
            btnRefresh.gameObject.SetActive(togViewType == MarketTab.Shop || togViewType == MarketTab.GoldShop);
        }
    }

	void RefreshNextRefreshTimeTip()
    {
        // The Limited tab has no single store, so its refresh tip is blanked.
        if (togViewType == MarketTab.Limited)
        {
            lblRefreshTimeTip.text = string.Empty;
            return;
        }

        StoreType storeType = MarketTabToStoreType(togViewType);
        StoreNextRefreshTime time = PluginSingleton<ShopMarketMgr>.Instance.GetStoreNextRefreshTime(storeType);

        // When the manager has no time for the store, the label keeps whatever text it already
        // had.
        if (time != null)
        {
            lblRefreshTimeTip.text = GameMessage.GetLang("ShopNextRefrehsTimeTip", time.refreshTime.ToString("HH:mm"));
        }
    }

    void RefreshRedTag()
    {
        //refresh red tags of the tabs
        PluginSingleton<ShopMarketMgr>.Instance.SetRedTagState(togViewType, false);
        if (togViewType == MarketTab.MagicBox)
            PluginSingleton<ShopMarketMgr>.Instance.viewNewGift = false;

        redTags[MarketTab.GoldShop].gameObject.SetActive(PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(MarketTab.GoldShop));
        // The MagicBox tag also lights for viewNewGift, which is cleared above only while MagicBox
        // is the viewed tab.
        bool immShowMagicBox = PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(MarketTab.MagicBox) || PluginSingleton<ShopMarketMgr>.Instance.viewNewGift;
        redTags[MarketTab.MagicBox].gameObject.SetActive(immShowMagicBox);

        redTags[MarketTab.Shop].gameObject.SetActive(PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(MarketTab.Shop));
        redTags[MarketTab.Limited].gameObject.SetActive(PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(MarketTab.Limited));
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            redTags[MarketTab.Equip].gameObject.SetActive(PluginSingleton<ShopMarketMgr>.Instance.GetRedTagState(MarketTab.Equip));
        }
        privilegeGiftTag.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.CheckHasAnyFetch());
    }

    void RefreshSoulStone()
    {
        lblSoulStone.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone.ToString();
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            // The soul stone count shows on Shop only, or on Shop and Equip when the secret shop
            // flag is on.
            lblSoulStone.SetActive(togViewType == MarketTab.Shop || togViewType == MarketTab.Equip);
        }
        else
        {
            lblSoulStone.SetActive(togViewType == MarketTab.Shop);
        }
    }

    void RefreshRollNum()
    {
        // The second SetActive overrides this one when the flag is on, adding the Equip tab.
        lblRefreshRoll.SetActive(togViewType == MarketTab.Shop);
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            lblRefreshRoll.SetActive(togViewType == MarketTab.Shop || togViewType == MarketTab.Equip);
        }
        // Item 96 is read here both for the count and for the icon shown next to it. The count
        // turns red at zero and goes back to the saved colour otherwise, for example red at 0 and
        // normal at 3.
        int count = PluginSingleton<ItemMgr>.Instance.GetItemCount(96);
        lblRefreshRoll.text = count.ToString();
        lblRefreshRoll.color = (count == 0) ? Color.red : origRollColor;
        RefIcon.SetSprite(sptRefreshRoll, RefUniformItem.GetItemIconID(PrizeType.Item, 96));
    }

    void CheckUnlock()
    {
        // One unlock state gates both the Shop tab and the Equip tab. When locked, each tab button
        // is hidden and its level label shows in its place.
        bool immiUnlock = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.ShopSecret, false);
        lockSecret.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ShopSecret).UnlockLevel);
        lockSecret.gameObject.SetActive(!immiUnlock);
        btnMarketTabs[2].gameObject.SetActive(immiUnlock);

        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            lockSecretEquipment.text = GameMessage.GetLang("LevelOpenAfterLevelUp", RefUnlockFunction.GetUnlockData(UnlockType.ShopSecret).UnlockLevel);
            lockSecretEquipment.gameObject.SetActive(!immiUnlock);
            btnMarketTabs[4].gameObject.SetActive(immiUnlock);
        }

    }

    void OnOpenVipUpgrade(object[] _objs)
	{
		// The NPC tip shows only the first time. Finishing guide group 48 makes AlreadyGuide
		// return true afterwards.
		if (! Singleton<GameGuideMgr>.Instance.AlreadyGuide(48))
		{
			BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("VipGiftTip");
			Singleton<GameGuideMgr>.Instance.FinishGuideGroup(48, true);
		}
	}
    #region Shop related
    // refresh store
    void RefreshShop()
    {
        // Rows are created only when the list outgrows the pool. For example, with 7 goods and 5
        // rows, 2 new rows are cloned from the template, and all 7 are activated and bound.
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (i >= goodUIList.Count)
            {
                ShopItemGroup newIG = new ShopItemGroup();
                GameObject temp = NGUITools.AddChild(shopGrid.gameObject, ITEM_TEMPLATE);
                newIG.InitGroup(temp);
                goodUIList.Add(newIG);
            }
            goodUIList[i].parent.SetActive(true);
            goodUIList[i].SetItemGroupValue(itemList[i]);
        }

        // With 3 goods and 5 rows, rows 3 and 4 are hidden but keep their last bound goods.
        for (int i = itemList.Count; i < goodUIList.Count; ++i)
        {
            goodUIList[i].parent.SetActive(false);
        }
        shopGrid.Reposition();
	}

    ShopItemGroup GetUIGoodsGroup(int _uniqueId)
    {
        // This is a linear search by uniqueId and returns the first match, or null when no row has
        // that id.
        for (int i = 0; i < goodUIList.Count; ++i)
        {
            if (goodUIList[i].uniqueId == _uniqueId)
                return goodUIList[i];
        }
        return null;
    }

    // Get the storType corresponding to shopping mall tab
    public static StoreType MarketTabToStoreType(MarketTab _type)
    {
        switch (_type)
        {
            case MarketTab.Shop:
                return StoreType.SecretStore;//   Top-secret stores
            case MarketTab.MagicBox:
                return StoreType.MagicBox;// treasure
            case MarketTab.GoldShop:
                return StoreType.GoldStore;// Gold store
            case MarketTab.Equip:
                return StoreType.EquipStore;// Hidden equipment dealers
            // Limited and None have no store of their own and fall back to SecretStore. RefreshWnd
            // and RefreshNextRefreshTimeTip check for Limited before calling this.
            default:
                return StoreType.SecretStore;
        }
    }

    // StoreType corresponding to Get Mall tab
    public static MarketTab StoreTypeTo(StoreType _storeType)
    {
        switch (_storeType)
        {
            case StoreType.SecretStore:
                return MarketTab.Shop;
            case StoreType.MagicBox:
                return MarketTab.MagicBox;
            case StoreType.GoldStore:
                return MarketTab.GoldShop;
            case StoreType.EquipStore:
                return MarketTab.Equip;
            // This is the inverse of MarketTabToStoreType; any store type outside the four maps to
            // the Shop tab.
            default:
                return MarketTab.Shop;
        }
    }

    // Set ontab state
    public void SetSelectedTogView(MarketTab _tab)
    {
        if (_tab == MarketTab.None)
        {
            return;
        }

        // The button index is (int)_tab - 1, so this relies on GoldShop through Equip converting
        // to 1 through 5 in the same order as btnMarketTabs.
        togViewType = _tab;
        ((UnityEngine.Component)btnMarketTabs[(int)_tab - 1]).GetComponent<UIToggle>().value = true;
    }

    //Refresh restricted purchase store specially
    void RefreshLimitedTabState()
    {
        // The Limited tab button is hidden whenever no store holds limited goods, even if the
        // Limited tab is the current one.
        List<StoreGoods> tmpList = PluginSingleton<ShopMarketMgr>.Instance.GetAllLimitGoods();
        btnMarketTabs[3].gameObject.SetActive(tmpList.Count > 0);
    }

    void UpdateInSecond()
    {
        // Only the Limited tab shows countdowns, so the other tabs skip the per-second work.
        if (togViewType != MarketTab.Limited)
        {
            return;
        }
        // update restricted time
        for (int i = 0; i < (int)itemList.Count; i++)
        {
            if (i > goodUIList.Count) { break; }
            goodUIList[i].RefreshRemainTime();
        }
    }

    // jump to refill page
    void OnRecharge()
    {
        // When isFirstBuyCrystal is true, or the oenFirstBuy switch is off, the recharge window
        // opens. The first-buy window opens only when both allow it, and its entry point is set
        // first.
        if (Singleton<ShopBuyCrystalMgr>.Instance.isFirstBuyCrystal)
        {
            DefaultOpen.OpenRechargeWindow();
        }
        else
        {
            if (PluginSingleton<VersionMgr>.Instance.oenFirstBuy)
            {
                BaseWindowWrapper<FirstBuyWindow>.instance.enterPoint = EnterPoint.ShopMarket;
                DefaultOpen.OpenFirstBuyWindow();
            }
            else
            {
                DefaultOpen.OpenRechargeWindow();
            }
        }
    }

    void OnManualRefresh()
    {
        StoreType param = MarketTabToStoreType(togViewType);
        // The manager sends the request; the window updates later, when the goods-list packet
        // arrives and calls RefreshWnd.
        PluginSingleton<ShopMarketMgr>.Instance.ManualRefreshStore(param);
    }

    // receive message StoreGoodsList
    void OnStoreGoodsList(NetworkPacket _msg)
    {
        RefreshWnd();
    }

    void OnUpdateStoreGoodsInfo(NetworkPacket _msg)
    {
        S_UpdateStoreGoodsInfo.data cmdData = _msg.GetPacketData<S_UpdateStoreGoodsInfo.data>();
        // The goods are looked up by the store type and uniqueId from the packet. Unknown goods
        // are ignored.
        StoreGoods target = PluginSingleton<ShopMarketMgr>.Instance.GetSecretStoreGoods((StoreType)cmdData.storeType, cmdData.uniqueId);
        if (null == target)
        {
            return;
        }
        ShopItemGroup temp = GetUIGoodsGroup(cmdData.uniqueId);
        // If no row shows these goods, nothing is rebound, but the grid is still marked for
        // repositioning.
        if (temp != null)
            temp.SetItemGroupValue(target);
        // Setting repositionNow makes the grid re-sort and re-lay out its rows, rather than
        // calling Reposition at once.
        shopGrid.repositionNow = true;
    }
    #endregion

    // gold, coin, crystal, credits
    void OnCurrencyChange(NetworkPacket _packet)
    {
        foreach (ShopItemGroup item in goodUIList)
        {
            item.RefreshPriceColor();
        }
        // This sets only the soul stone text, not the label's visibility, which RefreshSoulStone
        // controls.
        lblSoulStone.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.soulStone.ToString();
    }

    void OnPlayerVipChange(NetworkPacket _msg)
    {
        RefreshWnd();
    }

    // refresh time
    void S0952_UpdateStoreRefreshTime(NetworkPacket _msg)
    {
        // Only the tip and the tab tags are redrawn; the goods list is left as it is.
        RefreshNextRefreshTimeTip();
        RefreshRedTag();
    }

    void S0c2c_RebateStorePanel(NetworkPacket _msg)
    {
        RefreshWnd();
    }

    void OnUpdateActivityIcon(NetworkPacket _msg)
    {
        S_UpdateActivityIcon.data cmdData = _msg.GetPacketData<S_UpdateActivityIcon.data>();
        RefActivity refActivity = RefActivity.GetRef(cmdData.activity);
        if (refActivity == null)
        {
            return;
        }
        // Only activities of the Return type trigger a full refresh; an activity id with no
        // reference data is ignored.
        if (refActivity.Type == ActivityType.Return)
        {
            RefreshWnd();
        }
    }

    void OnAddItem(NetworkPacket _msg)
    {
        // Any item being added refreshes the item 96 count, whichever item it was.
        RefreshRollNum();
    }

    void OnDelItem(NetworkPacket _msg)
    {
        RefreshRollNum();
    }

    void OnUpdateVipInfo(NetworkPacket _msg)
    {
        // A VIP info update can change only the tab tags and the privilege gift tag, so nothing
        // else is redrawn.
        RefreshRedTag();
    }
}
