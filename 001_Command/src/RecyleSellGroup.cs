/*
 * Runs the sell tab of a recycle window. The player picks up to 10 cards or equipment pieces from
 * a scrolling list, sees their total price and sends them to the server to sell. Selections are
 * kept in sellDataList, keyed by item type and sid. Each change goes through ShowOnSellList, which
 * redraws the pooled OnSellItemGroup tiles, the count, the gold total and the button states.
 * SetActive(true) registers the network handler and list callbacks and picks the Equip view, and
 * SetActive(false) unregisters them and drops the selection. A successful server reply starts a
 * three-step effect chain that clears the selection and opens the reward window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using core;
using c2g;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;
 
public class RecyleSellGroup : RecyleBaseGroup
{
	/// <summary>
	/// Both arrays bind to the same two child objects, Tge_Hero and Tge_Equip: the buttons switch
	/// the list view on click, and the toggles let SetActive force the Equip tab on.
	/// </summary>
	UIButton[] btnRecyleType = new UIButton[2];
    UIToggle[] tgeItemType = new UIToggle[2];
	UIButton btnConfirmSell;
	UIButton btnQuickPutIn;
    UILabelEx lblTip1;
	UILabelEx lblGold;
    UISprite sptIfNoEquip;
    UIGrid sellsGrip;
    UILabelEx lblSellNum;
    GameObject sellTemplate;
    UIEventTrigger buttonSpend;
    UISprite sellListBg;
    Color origColor;
    /// <summary>
    /// Scrolling list of sellable items; its wrapData is the visible data set that quick put-in and
    /// the empty-list sprite read.
    /// </summary>
    WrapRecyleItemListViewer<RecyleItemGroup> itemListView = new WrapRecyleItemListViewer<RecyleItemGroup>();
    /// <summary>
    /// Keyed by type plus sid, so a card and an equipment piece with the same sid are separate
    /// entries; never holds more than 10 entries, enforced by CheckUnRecahMaxCount and the quick
    /// put-in loops.
    /// </summary>
    Dictionary<RecyleItemID, RecyleItemData> sellDataList = new Dictionary<RecyleItemID, RecyleItemData>();
    /// <summary>
    /// Pool of tiles for the selected-items strip; it only grows, and tiles beyond the current
    /// selection count are hidden, not destroyed.
    /// </summary>
    List<OnSellItemGroup> sellsList = new List<OnSellItemGroup>();
    /// <summary>
    /// Set by the server reply and read when the last effect finishes, so it must be assigned
    /// before the effect chain starts.
    /// </summary>
    SellResultData sellResult;
    /// <summary>
    /// True while the sell animation plays; CheckQuickPutIn reads it to keep quick put-in disabled
    /// until the selection is cleared.
    /// </summary>
    bool isPlayerEffect;
    UILabelEx ownAmountLabel;

    public override void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        base.OnInitUI(_window, _parent);

        lblTip1 = _parent.GetChildControl<UILabelEx>("Lbl_Tips");
        // Kept so SetSellCount can switch the count label back from red once the selection drops
        // below 10.
        origColor = lblTip1.color;
        lblSellNum = _parent.GetChildControl<UILabelEx>("Lbl_SelectedNum");
        sptIfNoEquip = _parent.GetChildControl<UISprite>("UISv_CardList/Spt_IfNoEquip");
        lblGold = _parent.GetChildControl<UILabelEx>("Container_Reward/Lbl_Gold");

        itemListView.Init(_parent.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        _window.subUIPanels.Add(itemListView.itemListPanel);

        sellsGrip = _parent.GetChildControl<UIGrid>("SelectCard/UIGrid");
        sellsGrip.animateSmoothly = false;
        sellTemplate = _parent.GetChildControl<Transform>("SelectCard/Prefab_SpendCard").gameObject;
        sellTemplate.SetActive(false);
        // The whole selected-items strip is clickable; each click removes one selection through
        // CancelSellItem.
        buttonSpend = _parent.GetChildControl<Transform>("SelectCard").gameObject.AddMissingComponent<UIEventTrigger>();
        EventDelegate.Set(buttonSpend.onClick, CancelSellItem);
        sellListBg = _parent.GetChildControl<UISprite>("SelectCard/Spt_Bg");
        
        btnRecyleType[0] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Hero");
        EventDelegate.Set(btnRecyleType[0].onClick, () => {
            itemListView.ViewType = Recyle_ViewType.Card;
            // The owned-amount label depends on the view type, so it is redrawn after every tab
            // switch.
            RefreshAmount(null);
        });
        btnRecyleType[1] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Equip");
        EventDelegate.Set(btnRecyleType[1].onClick, () => {
            itemListView.ViewType = Recyle_ViewType.Equip;
            RefreshAmount(null);
        });

        tgeItemType[0] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Hero");
        tgeItemType[1] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Equip");

        btnConfirmSell = _parent.GetChildControl<UIButton>("Btn_Sell");
        btnQuickPutIn = _parent.GetChildControl<UIButton>("Btn_OneKeySelect");
        EventDelegate.Set(btnConfirmSell.onClick, OnConfirmSell);
        EventDelegate.Set(btnQuickPutIn.onClick, OnQuickPutIn);

        ownAmountLabel = _parent.GetChildControl<UILabelEx>("Lbl_CardAmount");
    }

    public override void Refresh()
    {
        RefreshAmount(null);
        Clear();
    }

    /// <summary>
    /// Fills the owned-amount label for the current view. In Equip view the count is green when
    /// within the limit and red above it, e.g. 45 with a limit of 50 gives "[00FF00]45[-]/50" in
    /// NGUI color markup.
    /// </summary>
    public void RefreshAmount(object[] _objs)
    {
        switch (itemListView.ViewType)
        {
            case Recyle_ViewType.Card:
                ownAmountLabel.text = PluginSingleton<CardListMgr>.Instance.CardCountView();
                break;
            case Recyle_ViewType.Equip:
                int curEquipCount = PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount();
                string color = curEquipCount <= PluginSingleton<ItemMgr>.Instance.limitEquipNum ? "[00FF00]" : "[FF0000]";
                ownAmountLabel.text = color + curEquipCount + "[-]/" + PluginSingleton<ItemMgr>.Instance.limitEquipNum;
                break;
            default: 
                break;
        }
    }

    /// <summary>
    /// Resets the price and count labels to zero, but the confirm button follows the live
    /// sellDataList count, so a kept selection still leaves it enabled.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        sptIfNoEquip.gameObject.SetActive(false);
        SetSellCount(0);
        lblGold.text = "0";
        isPlayerEffect = false;
        btnConfirmSell.isEnabled = sellDataList.Count > 0;
    }

    public override void SetActive(bool _active)
    {
        base.SetActive(_active);
        if (_active)
        {
            // The reply handler is registered only while the tab is visible and removed in the
            // else branch, so replies while hidden do not run the effect chain.
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MessageType.GAME, (int)G2CID.S_RecycleItem, S031a_RecycleItem, false);
            
            itemListView.recyleType = Recyle_Type.Sell;
            itemListView.ViewType = Recyle_ViewType.Equip;
            // Forces the Equip toggle on to match the ViewType set just above.
            tgeItemType[1].value = true;

            itemListView.ItemClickEvent = OnClickItem;
            itemListView.ItemWrapEnterEvent = OnCardEnterEvent;
            itemListView.ItemWrapOutEvent = OnCardOutEvent;
            
			EventDelegate.Add(itemListView.RefreshCallback, OnRefreshListView);

            // Refresh runs before RefreshListView, so labels are reset before the list callbacks
            // fire.
            Refresh();
            itemListView.RefreshListView();
        }
        else
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MessageType.GAME, (int)G2CID.S_RecycleItem, S031a_RecycleItem);

            // Only the data is dropped here; the item tiles' selected flags are redrawn by
            // OnCardEnterEvent the next time the list shows them.
            sellDataList.Clear();
            foreach (OnSellItemGroup group in sellsList)
            {
                group.Active(false);
            }
        }
    }

    protected override void OnOpenRuleWnd()
    {
        base.OnOpenRuleWnd();
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Sell);
    }

    /// <summary>
    /// Shared redraw of the count, gold total and confirm button, called at the end of every
    /// ShowOnSellList.
    /// </summary>
    private void RefreshDetail()
    {
        lblTip1.SetActive(true);
        int sellCount = sellDataList.Count;
        SetSellCount(sellCount);
        SetSellPrice();
        btnConfirmSell.isEnabled = sellCount > 0;
    }

    private void SetSellCount(int _count)
    {
        // Shows the count against the fixed cap of 10, e.g. "7/10"; the label turns red at 10.
        lblSellNum.text = string.Format("{0}/{1}", _count, 10);
        lblSellNum.color = _count >= 10 ? Color.red : origColor;
    }

    /// <summary>
    /// Total price is the sum of GetPrice over every selected item; an empty selection gives "0".
    /// </summary>
    private void SetSellPrice()
    {
        int gold = 0;
        foreach (RecyleItemData sell in sellDataList.Values)
        {
            gold += sell.GetPrice();
        }
        lblGold.text = gold.ToString();
    }

    /// <summary>
    /// Returns false and shows the "MoreThanMax" tip when 10 items are already selected, which
    /// blocks adding an 11th.
    /// </summary>
    private bool CheckUnRecahMaxCount()
    {
        if (sellDataList.Count >= 10)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("MoreThanMax"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Click handler that flips one item in or out of the selection. Removal always succeeds, while
    /// adding is refused at the cap and then leaves the list unchanged.
    /// </summary>
    public void ToggleOnSell(RecyleItemGroup _cardGroup, RecyleItemData _itemData)
    {
        RecyleItemID _itemID = new RecyleItemID(_itemData.itemType, _itemData.sid);
        if (sellDataList.ContainsKey(_itemID))
        {
            _cardGroup.SetSelectedFlag(false);
            sellDataList.Remove(_itemID);
        }
        else
        {
            if (!CheckUnRecahMaxCount())
            {
                return;
            }
            _cardGroup.SetSelectedFlag(true);
            sellDataList.Add(_itemID, _itemData);
        }
        ShowOnSellList();
    }

    /// <summary>
    /// Rebuilds the strip from sellDataList. Tile i shows the i-th value in enumeration order, and
    /// new tiles are cloned from the hidden template only when the pool is too short.
    /// </summary>
    void ShowOnSellList()
    {
        List<RecyleItemData> putList = new List<RecyleItemData>(sellDataList.Values);
        for (int i = 0; i < putList.Count; i++)
        {
            OnSellItemGroup group = null;
            if (i >= sellsList.Count)
            {
                group = new OnSellItemGroup();
                GameObject temp = NGUITools.AddChild(sellsGrip.gameObject, sellTemplate);
                group.InitGroup(temp);
                sellsList.Add(group);
            }
            group = sellsList[i];
            // Active(true) deactivates the tile and restores its alpha; SetGroupValue then
            // reactivates it, so this order must be kept.
            group.Active(true);
            group.SetGroupValue(putList[i]);
            // The zero-padded name keeps name order equal to index order, e.g. 2 becomes
            // "00000002", which sorts before "00000010".
            group.parent.name = i.ToString("D8");
            // Each tile gets a fresh depth above everything under the strip's parent, and SetDepth
            // stacks its three sprites on top of it.
            int depth = NGUITools.CalculateNextDepth(sellsGrip.transform.parent.gameObject);
            group.SetDepth(depth);
        }

        // Hides pool tiles left over from a larger earlier selection, e.g. 5 tiles with 3
        // selections hides tiles 3 and 4.
        for (int i = putList.Count; i < sellsList.Count; i++)
        {
            sellsList[i].Active(false);
        }

        sellsGrip.Reposition();
        RefreshDetail();
        // Recomputed after every change so quick put-in turns off once the cap is reached.
        btnQuickPutIn.isEnabled = CheckQuickPutIn();
    }
    
    /// <summary>
    /// Removes the last value in the dictionary's enumeration order and then clears that item's
    /// selected flag in the list if its tile is visible.
    /// </summary>
    void CancelSellItem()
    {
        if (sellDataList.Count <= 0)
        {
            return;
        }

        List<RecyleItemData> listData = new List<RecyleItemData>(sellDataList.Values);
        RecyleItemData itemData = listData[listData.Count - 1];
        RecyleItemID itemID = new RecyleItemID(itemData.itemType, itemData.sid);
        sellDataList.Remove(itemID);

        ShowOnSellList();
        OnRecyleItemSelected(itemData, false);
    }

    /// <summary>
    /// Sends the sids split by type; selected entries that are neither Hero nor Equip are not
    /// included in the request.
    /// </summary>
    private void OnConfirmSell()
    {
		if (sellDataList.Count == 0)
		{
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("Recyle_Sell_PutInCard"));
			return;
		}

        List<long> cardSids = new List<long>();
        List<long> equipSids = new List<long>();
        foreach (RecyleItemData sell in sellDataList.Values)
        {
            if (sell.itemType == Recyle_ItemType.Hero)
            {
                cardSids.Add(sell.sid);
            }
            else if (sell.itemType == Recyle_ItemType.Equip)
            {
                equipSids.Add(sell.sid);
            }
        }

        Singleton<RecyleMgr>.Instance.Send_C031a_RecycleItem(cardSids, equipSids);
        // Disabled so the same selection cannot be sent twice while the reply is pending;
        // ShowOnSellList enables it again through RefreshDetail.
        btnConfirmSell.isEnabled = false;
    }

    /// <summary>
    /// Quick put-in needs a non-empty list, fewer than 10 selections and no running sell animation.
    /// </summary>
    private bool CheckQuickPutIn()
    {
        if (isPlayerEffect)
        {
            return false;
        }
        if (itemListView.wrapData.Count == 0)
        {
            return false;
        }
        if (sellDataList.Count >= 10)
        {
            return false;
        }
        return true;
    }

    private void OnQuickPutIn()
    {
        if (itemListView.ViewType == Recyle_ViewType.Card)
        {
            QuickPutInCard();
        }
        else if (itemListView.ViewType == Recyle_ViewType.Equip)
        {
            QuickPutInEquip();
        }
    }

    /// <summary>
    /// Adds every card from the list that is not yet selected, has quality 1 or lower, is not above
    /// its base star level and is level 1, until 10 are selected.
    /// </summary>
    void QuickPutInCard()
    {
        int toBeSelectedCount = itemListView.wrapData.Count;
        for (int i = 0; i < itemListView.wrapData.Count; i++)
        {
            int remainCount = 10 - sellDataList.Count;
            if (remainCount <= 0)
            {
                break;
            }
            // ShowOnSellList turns the button off when the cap is reached, so this also ends the
            // loop at 10 selections.
            if (!btnQuickPutIn.isEnabled)
            {
                break;
            }

            long cardSid = itemListView.wrapData[i].sid;
            RecyleItemID itemKey = new RecyleItemID(Recyle_ItemType.Hero, cardSid);
            if (sellDataList.ContainsKey(itemKey))
            {
                continue;
            }

            CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(cardSid);
            if (card == null)
            {
                continue;
            }
            //未觉醒及0星为可出售卡牌
            if (card.quality > 1 || card.starLevel > card.cardData.StarLevel[0])
            {
                continue;
            }

            //1级为可出售卡牌
            if (card.level > 1)
            {
                continue;
            }

            sellDataList.Add(itemKey, itemListView.wrapData[i]);
            ShowOnSellList();
            OnRecyleItemSelected(itemListView.wrapData[i], true);
        }

        // When fewer than all listed cards end up selected and the cap was not reached, a tip asks
        // for manual selection. Example: 15 cards listed and 4 eligible leaves 11 unselected, with
        // the button still on, so the tip shows.
        int nowSelectCount = GetSelectedCount();
        int toCancelCount = toBeSelectedCount - nowSelectCount;
        if (btnQuickPutIn.isEnabled && toCancelCount > 0 )
        {
			BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("ManualAddCard"));
        }
    }

    /// <summary>
    /// Same pass as QuickPutInCard, but for equipment: only pieces with an enhance level of 0 are
    /// added.
    /// </summary>
    void QuickPutInEquip()
    {
        int toBeSelectedCount = itemListView.wrapData.Count;
        for (int i = 0; i < toBeSelectedCount; i++)
        {
            int remainCount = 10 - sellDataList.Count;
            if (remainCount <= 0)
            {
                break;
            }
            if (!btnQuickPutIn.isEnabled)
            {
                break;
            }

            long equipSid = itemListView.wrapData[i].sid;
            RecyleItemID itemKey = new RecyleItemID(Recyle_ItemType.Equip, equipSid);
            if (sellDataList.ContainsKey(itemKey))
            {
                continue;
            }

            EquipInfo equip = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(equipSid);
            if (equip == null)
            {
                continue;
            }

            if (equip.enhanceLevel > 0)
            {
                continue;
            }

            sellDataList.Add(itemKey, itemListView.wrapData[i]);
            ShowOnSellList();
            OnRecyleItemSelected(itemListView.wrapData[i], true);
        }

        int nowSelectCount = GetSelectedCount();
        int toCancelCount = toBeSelectedCount - nowSelectCount;
        if (btnQuickPutIn.isEnabled && toCancelCount > 0)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("ManualAddCard"));
        }
    }

    /// <summary>
    /// The item may be scrolled out of view, in which case no tile exists and only the data
    /// changes; OnCardEnterEvent redraws the flag later.
    /// </summary>
    private void OnRecyleItemSelected(RecyleItemData itemData, bool _selected)
    {
        RecyleItemGroup group = itemListView.GetItemGroup(itemData);
        if (group != null)
        {
            group.SetSelectedFlag(_selected);
        }
    }

    /// <summary>
    /// Counts only selections that are in the current list, so items chosen under the other view
    /// type are not counted.
    /// </summary>
    int GetSelectedCount()
    {
        int count = 0;
        foreach (RecyleItemData item in itemListView.wrapData)
        {
            RecyleItemID id = new RecyleItemID(item.itemType, item.sid);
            if (sellDataList.ContainsKey(id))
            {
                count++;
            }
        }
        return count;
    }

	/// <summary>
	/// First step of the sell effect: it fades the tiles out after 1 s over 0.5 s, shades the UI,
	/// plays an effect on the strip background and hands over to step 2 after 0.8 s.
	/// </summary>
	IEnumerator PlayerEffect_Step_1()
	{
		isPlayerEffect = true;
		foreach (OnSellItemGroup item in sellsList)
		{
            item.FadeOut(1f, 0.5f);
		}
		
		UIEffectControl.Instance.ShadeNGUI(true);

		UINormalEffect.BeginEffect(baseWindow, "UI_SellItem_F", sellListBg.gameObject, 0f, 1.2f, true);
		yield return new WaitForSeconds(0.8f);

		PlayerEffect_Step_2();
	}
	
    /// <summary>
    /// Flies an effect along the "Gold_Fly_Path" path; step 3 runs when the flight finishes, and
    /// the large depth keeps it above the shade.
    /// </summary>
    void PlayerEffect_Step_2()
	{
		UIPathEffect fly = UIPathEffect.BeginEffect(baseWindow, "UI_Card_LevelUp_M", sellListBg.gameObject, 
		                                            iTween.Hash("path", iTweenPath.GetPath("Gold_Fly_Path"), "delay", 0.2, "time", 0.6f), true);
		EventDelegate.Add(fly.OnFinished, PlayerEffect_Step_3);
		fly.ForceBringToFront(1000000);
	}
	
    /// <summary>
    /// Removes the shade and plays an effect on the resource bar's gold label. Only when that
    /// finishes are the selection, strip, list and quick put-in state reset and the reward window
    /// opened with sellResult.
    /// </summary>
    void PlayerEffect_Step_3()
	{
		UIEffectControl.Instance.ShadeNGUI(false);
        
		UILabel mainGoldLabel = BaseWindowWrapper<PlayerResourceBarWindow>.instance.MainGold.value;
		UINormalEffect effect = UINormalEffect.BeginEffect(BaseWindowWrapper<PlayerResourceBarWindow>.instance, "UI_SellItem_S", mainGoldLabel.gameObject, 0f, 0.5f, true);
		EventDelegate.Add(effect.OnFinished, () => {
            sellDataList.Clear();
            ShowOnSellList();
            itemListView.RefreshListView();
            isPlayerEffect = false;
            btnQuickPutIn.isEnabled = CheckQuickPutIn();

			BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(sellResult.itemList);
        });
		effect.ForceBringToFront(1000000);
	}
	
	/// <summary>
	/// Server reply to the sell request. Any result other than SUCCESS returns at once, leaving the
	/// selection and tiles as they were.
	/// </summary>
	void S031a_RecycleItem(NetworkPacket _msg)
	{
		S_RecycleItem.data result = _msg.GetPacketData<S_RecycleItem.data>();
        if (result.result != ProtoEnum.ItemRecycleResult.SUCCESS)
        {
			return;
		}

		// The result data carries only the gold from the reply.
		core.RecycleItemInfo.data recyleInfo = new core.RecycleItemInfo.data();
		recyleInfo.gold = result.gold;
        sellResult = new SellResultData(recyleInfo, Recyle_ViewType.SELL_SUCCESS, Recyle_Type.Sell);

		// The coroutine runs on the window's MonoBehaviour because this group is not a component.
		baseWindow.uiWindow.StartCoroutine(PlayerEffect_Step_1());
	}

	void OnClickItem(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
	{
		ToggleOnSell(_group, _itemData);
	}
	
	/// <summary>
	/// Called when the wrapping list reuses a tile for an item; it marks the tile selected if the
	/// item is in sellDataList, keeping flags right while scrolling.
	/// </summary>
	void OnCardEnterEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
	{
        RecyleItemID itemID = new RecyleItemID(_itemData.itemType, _itemData.sid);
        if (sellDataList.ContainsKey(itemID))
		{
			_group.SetSelectedFlag(true);
		}
	}
	
	void OnCardOutEvent(RecyleItemGroup _group, RecyleItemData _itemData, int _index)
	{
	}

    /// <summary>
    /// Runs after each list refresh so the quick put-in button and the "no equipment" sprite match
    /// the new wrapData.
    /// </summary>
    void OnRefreshListView()
    {
        btnQuickPutIn.isEnabled = CheckQuickPutIn();
        sptIfNoEquip.gameObject.SetActive(itemListView.wrapData.Count == 0);
    }
}

/// <summary>
/// Tile in the selected-items strip that shows one selected item's icon, quality mark and
/// background.
/// </summary>
public class OnSellItemGroup : UIGroup
{
    public long sid;
    public UISprite portrait;
    public UISprite quality;
    public UISprite sptBg;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        groupButton = _parent.AddMissingComponent<UIEventTrigger>();
        portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
        quality = _parent.GetChildControl<UISprite>("Spt_Quality");
        sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
    }

    /// <summary>
    /// A null item gives sid 0 and a cleared tile. Otherwise the tile is reactivated, chip items
    /// use Advanced sprites, the default quality background is set, and then the quality icon and
    /// background are chosen by item type.
    /// </summary>
    public void SetGroupValue(RecyleItemData _sell)
    {
        sid = (_sell != null ? _sell.sid : 0);
        if (_sell == null)
        {
            ClearGroup();
            return;
        }

        parent.SetActive(true);
        bool isChip = _sell.item.IsChip();
        portrait.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        sptBg.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        sptBg.gameObject.SetActive(true);
        RefIcon.SetSprite(sptBg, PluginSingleton<GeneralDefine>.Instance.QualityNormalBg);
        RefIcon.SetSprite(portrait, RefUniformItem.GetItemIconID(_sell.item.ItemType, _sell.item.ItemID));
        SetQuality(_sell.item.quality, isChip);

        switch (_sell.itemType)
        {
            case Recyle_ItemType.Hero:
                CardInfo card = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_sell.sid);
                if (card != null)
                {
                    // Awakened cards get the "FightAwakeIcon" mark instead of their quality icon.
                    RefIcon.SetSprite(quality, card.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(card.quality));
                }
                break;
            case Recyle_ItemType.Item:
                RefIcon.SetSprite(quality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(_sell.item.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_sell.item.quality));
                break;
            case Recyle_ItemType.Equip:
                RefIcon.SetSprite(quality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(_sell.item.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_sell.item.quality));
                EquipInfo equip = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(_sell.sid);
                if (equip != null)
                {
                    // Equipment swaps the default background for one based on the equipment's
                    // reference quality, when that equipment is found.
                    RefIcon.SetSprite(sptBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)equip.refEquip.Quality));
                }
                break;
            case Recyle_ItemType.EquipChip:
                RefIcon.SetSprite(quality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(_sell.item.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_sell.item.quality));
                // Equipment chips take their background from the quality of the equipment their
                // reference points to; either lookup failing keeps the default background.
                RefEquipChip refEquipChip = RefEquipChip.GetRef(_sell.item.ItemID);
                if (refEquipChip != null)
                {
                    RefEquipInfo refEquip = RefEquipInfo.GetRefEquip(refEquipChip.EquipID);
                    if (refEquip != null)
                    {
                        RefIcon.SetSprite(sptBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)refEquip.Quality));
                    }
                }
                break;
            case Recyle_ItemType.Compensate:
                // Compensate items override the portrait and always use the chip-style quality
                // icon.
                RewardStruct itemReward = _sell.item;
                if (itemReward != null)
                {
                    RefIcon.SetSprite(portrait, itemReward.uniformData.IconID);
                    RefIcon.SetSprite(quality, PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(itemReward.quality));
                }
                break;
            default:
                break;
        }
    }

    public void SetQuality(int _quality, bool _isChip)
    {
        if (quality == null)
        {
            return;
        }

        RefIcon.SetSprite(quality, _isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(_quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_quality));
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();

        RefIcon.SetSprite(portrait, string.Empty);
        RefIcon.SetSprite(quality, string.Empty);
        sptBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stacks background, portrait and quality mark at depths one, two and three above the given
    /// base, e.g. base 20 gives 21, 22 and 23.
    /// </summary>
    public void SetDepth(int _depth)
    {
        sptBg.depth = _depth + 1;
        portrait.depth = _depth + 2;
        quality.depth = _depth + 3;
    }

    /// <summary>
    /// Tweens the tile to alpha 0 after the delay, then calls Active(false); it returns the tween
    /// so callers can add more handlers.
    /// </summary>
    public TweenAlpha FadeOut(float _delay, float _duration)
    {
        TweenAlpha fadeOut = TweenAlpha.Begin(parent, _duration, 0);
        fadeOut.delay = _delay;
        EventDelegate.Add(fadeOut.onFinished, ()=>{
            Active(false);
        });
        return fadeOut;
    }

    /// <summary>
    /// Either path leaves the object inactive. False also zeroes the sprite depths, and true sets
    /// alpha back to 1 in a zero-length tween, so a tile faded by FadeOut is visible again once
    /// SetGroupValue reactivates it.
    /// </summary>
    public void Active(bool _active)
    {
        parent.SetActive(false);
        if (!_active)
        {
            sptBg.depth = 0;
            portrait.depth = 0;
            quality.depth = 0;
        }
        else
        {
            TweenAlpha.Begin(parent, 0, 1);
        }
    }
}
