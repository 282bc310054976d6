/*
 * Drives the rebirth tab of the recycle window. The player picks a card, equipment or guardian
 * from a wrapping list, sees a crystal price, and confirms to send a rebirth request to the
 * server. The selection is held in recastObj. The RecastObj setter, list clicks and the success
 * handlers all go through SetSelectedItemDetail, which clears the panel and rebuilds the preview,
 * the reward toggles and the price. For cards, stateTable records which reward kinds the card has
 * anything to return, and selectedTypeList records which ones the player keeps; both feed the
 * price and the value sent with the request. SetActive(true) registers the network handlers and
 * SetActive(false) removes them, so replies are handled only while the tab is shown.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;
using core.ProtoEnum;

/// <summary>
/// 回收的唤醒界面
/// </summary>
public class RecyleRecastGroup : RecyleBaseGroup
{
    /// <summary>
    /// Wraps one reward toggle under the Reward node: its button, its check mark sprite and the
    /// rebirth type it stands for. The click handler reads the check mark's active state as the
    /// selected state.
    /// </summary>
    public class ProductTypeGroup
    {
        public GameObject parent;
        public UIButtonEx button;
        public bool unlock;
        public CardRebirthType productType;
        public UISprite sptCheckMark;

        public ProductTypeGroup(CardRebirthType _productType, GameObject _parent)
        {
            parent = _parent;
            productType = _productType;
            sptCheckMark = _parent.GetChildControl<UISprite>("Checkmark");
            button = _parent.GetComponent<UIButtonEx>();
        }

        /// <summary>
        /// Disables the button when the type has nothing to return and shows the check mark
        /// according to _selected. EventDelegate.Set replaces the click list instead of appending
        /// to it, so repeated refreshes don't stack handlers.
        /// </summary>
        public void SetGroupValue(bool _unlock, bool _selected, EventDelegate.Callback del)
        {
            unlock = _unlock;
            button.isEnabled = _unlock;
            sptCheckMark.gameObject.SetActive(_selected);
            EventDelegate.Set(button.onClick, del);
        }
    }

    const int Max_Selected_Count = 5;
    UIButton btnRecast;
    RecyleItemBase selectedItem;
    UILabelEx lblTip1;
    UILabelEx lblTip2;
    UILabelEx lblSpand;
    UILabelEx lblExplain;
    UILabelEx lblGuardianDes;
    UISprite sptIfNoEquip;
    /// <summary>
    /// Currently selected item, or null. The setter and OnCardEnterEvent compare it by reference.
    /// </summary>
    RecyleItemData recastObj;
    /// <summary>
    /// Price last shown on the spend label. OnExcuseRecast checks and quotes this value, so it has
    /// to be recomputed whenever the selection or the kept rewards change.
    /// </summary>
    int curCrystalCost = 0;
    GameObject products;
    /// <summary>
    /// This array and tgeItemType look up the same three tab objects, one for their UIButton and
    /// one for their UIToggle.
    /// </summary>
    UIButton[] btnRecyleType = new UIButton[3];
    UIToggle[] tgeItemType = new UIToggle[3];
    WrapRecyleItemListViewer<RecyleItemBase> itemListView = new WrapRecyleItemListViewer<RecyleItemBase>();
    /// <summary>
    /// Reward types the player keeps. Every type is reset to true on each new selection, and the
    /// reward check marks toggle them.
    /// </summary>
    Dictionary<CardRebirthType, bool> selectedTypeList = new Dictionary<CardRebirthType, bool>();
    /// <summary>
    /// One toggle group per rebirth type, built once in OnInitUI. Its keys drive the loop in
    /// RefreshSelectedProductsList.
    /// </summary>
    Dictionary<CardRebirthType, ProductTypeGroup> prodectToggleList = new Dictionary<CardRebirthType, ProductTypeGroup>();
    /// <summary>
    /// Whether the selected card has anything of each type to return, filled by
    /// ResetProdectStateList.
    /// </summary>
    Dictionary<CardRebirthType, bool> stateTable = new Dictionary<CardRebirthType, bool>();
    string Recast_Effect_Name = "UI_CardRebirth_1";

    /// <summary>
    /// Write-only. Assigning the object already selected deselects it, so a second click on the
    /// same list item acts as a toggle. Assigning null clears the selection. Either way the detail
    /// panel is rebuilt.
    /// </summary>
    public RecyleItemData RecastObj
    {
        set
        {
            if (!object.ReferenceEquals(recastObj, value))
            {
                recastObj = value;
            }
            else
            {
                recastObj = null;
            }
            SetSelectedItemDetail(recastObj);
        }
    }

    /// <summary>
    /// Caches controls and wires the three list tabs to switch the view type and the rebirth button
    /// to OnExcuseRecast. It also builds one ProductTypeGroup for each of the seven reward toggles.
    /// It must run before SetActive or Refresh, which use these fields.
    /// </summary>
    public override void OnInitUI(RecyleWindow _window, GameObject _parent)
    {
        base.OnInitUI(_window, _parent);
        lblTip1 = _parent.GetChildControl<UILabelEx>("Lbl_Tips");
        lblTip2 = _parent.GetChildControl<UILabelEx>("Lbl_Tips2");
        lblSpand = _parent.GetChildControl<UILabelEx>("Btn_Relive/Lbl_Spend");
        lblExplain = _parent.GetChildControl<UILabelEx>("Lbl_Explain");
        lblGuardianDes = _parent.GetChildControl<UILabelEx>("Lbl_Guardian");

        selectedItem = new RecyleItemBase();
        selectedItem.InitGroup(_parent.GetChildControl<Transform>("Prefab_OwnCard").gameObject);

        itemListView.Init(_parent.GetChildControl<UIPanel>("UISv_CardList/Panel"));
        _window.subUIPanels.Add(itemListView.itemListPanel);

        btnRecyleType[0] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Hero");
        EventDelegate.Set(btnRecyleType[0].onClick, delegate {
            itemListView.ViewType = Recyle_ViewType.CardRecyle;
        });

        btnRecyleType[1] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Equip");
        EventDelegate.Set(btnRecyleType[1].onClick, delegate {
            itemListView.ViewType = Recyle_ViewType.EquipRecyle;
        });
        btnRecyleType[2] = _parent.GetChildControl<UIButton>("UISv_CardList/Tge_Guardian");
        EventDelegate.Set(btnRecyleType[2].onClick, delegate
        {
            itemListView.ViewType = Recyle_ViewType.GuardianRecyle;
        });

        tgeItemType[0] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Hero");
        tgeItemType[1] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Equip");
        tgeItemType[2] = _parent.GetChildControl<UIToggle>("UISv_CardList/Tge_Guardian");
        sptIfNoEquip = _parent.GetChildControl<UISprite>("UISv_CardList/Spt_IfNoEquip");

        btnRecast = _parent.GetChildControl<UIButton>("Btn_Relive");
        EventDelegate.Set(btnRecast.onClick, OnExcuseRecast);

        // Each node under Reward is paired with the rebirth type it controls. A new reward type
        // needs a node here and entries in ResetProdectStateList, because
        // RefreshSelectedProductsList reads stateTable for every key in prodectToggleList.
        products = _parent.GetChildControl<Transform>("Reward").gameObject;
        var runeObj = _parent.GetChildControl<Transform>("Reward/Tge_Rune").gameObject;
        CardRebirthType type = CardRebirthType.CardRebirthType_GotRune;
        var group = new ProductTypeGroup(type, runeObj);
        prodectToggleList[type] = group;

        var expDustObj = _parent.GetChildControl<Transform>("Reward/Tge_ExpDust").gameObject;
        type = CardRebirthType.CardRebirthType_GotExpDust;
        group = new ProductTypeGroup(type, expDustObj);
        prodectToggleList[type] = group;

        var evoObj = _parent.GetChildControl<Transform>("Reward/Tge_EvoStone").gameObject;
        type = CardRebirthType.CardRebirthType_GotEvolveStone;
        group = new ProductTypeGroup(type, evoObj);
        prodectToggleList[type] = group;

        var cardObj = _parent.GetChildControl<Transform>("Reward/Tge_Card").gameObject;
        type = CardRebirthType.CardRebirthType_GotCardCost;
        group = new ProductTypeGroup(type, cardObj);
        prodectToggleList[type] = group;

        var goldObj = _parent.GetChildControl<Transform>("Reward/Tge_Gold").gameObject;
        type = CardRebirthType.CardRebirthType_GotSkillCostGold;
        group = new ProductTypeGroup(type, goldObj);
        prodectToggleList[type] = group;

        var breakObj = _parent.GetChildControl<Transform>("Reward/Tge_Breakthrough").gameObject;
        type = CardRebirthType.CardRebirthType_GotSoulStone;
        group = new ProductTypeGroup(type, breakObj);
        prodectToggleList[type] = group;

        var beanObj = _parent.GetChildControl<Transform>("Reward/Tge_Bean").gameObject;
        type = CardRebirthType.CardRebirthType_GotBean;
        group = new ProductTypeGroup(type, beanObj);
        prodectToggleList[type] = group;
    }

    /// <summary>
    /// Returns the panel to its empty state: tips hidden, preview cleared, button disabled, price
    /// zeroed, and reward and explanation areas hidden. It leaves recastObj alone, so callers
    /// decide whether the selection survives.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        lblTip1.SetActive(false);
        lblTip2.SetActive(false);
        selectedItem.Clear();
        sptIfNoEquip.gameObject.SetActive(false);
        btnRecast.isEnabled = false;
        lblSpand.text = string.Empty;
        curCrystalCost = 0;
        products.SetActive(false);
        lblExplain.SetActive(false);
        lblGuardianDes.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the whole panel from the current selection.
    /// </summary>
    public override void Refresh()
    {
        SetSelectedItemDetail(recastObj);
    }

    /// <summary>
    /// On show, registers the three rebirth replies and currency updates, resets the list to the
    /// card tab with nothing selected, and redraws. On hide, unregisters the same handlers and
    /// clears the highlight on the selected row. Registration and removal are kept paired, so
    /// replies only reach the tab while it is visible.
    /// </summary>
    public override void SetActive( bool _active )
    {
        base.SetActive( _active );

        if (_active)
        {
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_CARD_REBIRTH_SUCCESS), S0319_CardRebirth, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_EQUIP_REBIRTH_SUCCESS), S031e_EquipRebirth, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_GUARDIAN_REBIRTH_SUCCESS), S11b3_GuardianRebirth, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)(G2C_MODULE.CURRENCY), (int)(G2C_CURRENCY.CURRENCY_CHANGE_NOTIFY), OnCurrencyChange, false);

            itemListView.recyleType = Recyle_Type.Recast;
            itemListView.ViewType = Recyle_ViewType.CardRecyle;
            // The toggle is set by hand so the tab strip matches the forced CardRecyle view.
            tgeItemType[0].value = true;
            itemListView.ItemClickEvent = OnClickItem;
            itemListView.ItemWrapEnterEvent = OnCardEnterEvent;
            itemListView.ItemWrapOutEvent = OnCardOutEvent;
            EventDelegate.Add(itemListView.RefreshCallback, OnRefreshListView);
            // The field is cleared directly rather than through the setter, so no toggling
            // happens. Refresh then shows the empty state.
            recastObj = null;
            Refresh();
            itemListView.RefreshListView();
        }
        else
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_CARD_REBIRTH_SUCCESS), S0319_CardRebirth);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_EQUIP_REBIRTH_SUCCESS), S031e_EquipRebirth);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)(G2C_MODULE.CARD_REBIRTH), (int)(G2C_CARD_REBIRTH.S2C_GUARDIAN_REBIRTH_SUCCESS), S11b3_GuardianRebirth);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)(G2C_MODULE.CURRENCY), (int)(G2C_CURRENCY.CURRENCY_CHANGE_NOTIFY), OnCurrencyChange);
            // The row highlight is reset before the field is cleared, because GetItemGroup needs
            // the data object to find its row.
            if (recastObj != null)
            {
                RecyleItemBase group = itemListView.GetItemGroup(recastObj);
                if (group != null)
                {
                    group.SetSelectedFlag(false);
                }
                recastObj = null;
            }
        }
    }

    protected override void OnOpenRuleWnd()
    {
        base.OnOpenRuleWnd();
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RULE_REBIRTH);
    }

    /// <summary>
    /// Always starts from Clear. With null, only the first tip shows. Otherwise it fills the
    /// preview, makes a click on the preview deselect the item, recomputes the reward states, and
    /// then draws the reward toggles and price. ResetProdectStateList must run before
    /// RefreshSelectedProductsList, which reads stateTable for each type.
    /// </summary>
    void SetSelectedItemDetail(RecyleItemData _itemData)
    {
        Clear();
        if (_itemData == null)
        {
            lblTip1.SetActive(true);
            return;
        }
        else
        {
            // Callers pass recastObj itself, so this enables the button whenever something is
            // selected.
            btnRecast.isEnabled = (recastObj != null);
        }

        lblTip2.SetActive(true);
        selectedItem.SetGroupValue(_itemData);
        // Clicking the preview unhighlights the list row and clears the selection through the
        // setter. Assigning null clears whatever is currently selected.
        selectedItem.SetOnClickCall(delegate
        {
            if (recastObj != null)
            {
                RecyleItemBase group = itemListView.GetItemGroup(recastObj);
                if (group != null)
                {
                    group.SetSelectedFlag(false);
                }
            }
            RecastObj = null;
        },false);
        ResetProdectStateList();
        RefreshSelectedProductsList(_itemData);
    }

    /// <summary>
    /// Looks up the card with the selected sid in CardListMgr. When none is found it returns, and
    /// both tables keep their earlier contents. Otherwise each type is marked available only if the
    /// card spent something of that kind. For example, star cards count only when the current star
    /// level is above the base StarLevel[0]: base 3 with current 5 qualifies, while equal stars do
    /// not.
    /// </summary>
    void ResetProdectStateList()
    {
        var info = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(recastObj.sid);
        if (info == null)
        {
            return;
        }
        stateTable[CardRebirthType.CardRebirthType_GotCardCost] = info.starLevel > info.cardData.StarLevel[0];
        stateTable[CardRebirthType.CardRebirthType_GotRune] = info.GetRuneCost().Count > 0;
        stateTable[CardRebirthType.CardRebirthType_GotEvolveStone] = info.GetEvolveStoneCost() > 0;
        stateTable[CardRebirthType.CardRebirthType_GotSkillCostGold] = info.GetTotalUpgradeSkillCostGold() > 0;
        stateTable[CardRebirthType.CardRebirthType_GotExpDust] = info.GetTotalExp() > 0;
        stateTable[CardRebirthType.CardRebirthType_GotSoulStone] = info.GetBreakInfoCost(PrizeType.Gold) > 0;
        stateTable[CardRebirthType.CardRebirthType_GotBean] = info.GetBeanCost() > 0;

        // Every type starts kept, so by default all rewards are returned.
        selectedTypeList[CardRebirthType.CardRebirthType_GotCardCost] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotRune] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotEvolveStone] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotSkillCostGold] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotExpDust] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotSoulStone] = true;
        selectedTypeList[CardRebirthType.CardRebirthType_GotBean] = true;
    }

    /// <summary>
    /// Shows the reward toggles only for cards, the explanation label only for equipment and the
    /// guardian label only for guardians. For cards, each toggle starts enabled and checked exactly
    /// when its type is available.
    /// </summary>
    void RefreshSelectedProductsList(RecyleItemData _itemData)
    {
        bool isCard = _itemData.itemType == Recyle_ItemType.Card;
        products.SetActive( isCard );

        lblExplain.SetActive(_itemData.itemType == Recyle_ItemType.Equip);
        lblGuardianDes.SetActive(_itemData.itemType == Recyle_ItemType.Guardian);

        if (isCard)
        {
            CardRebirthType type;
            foreach (var key in prodectToggleList.Keys)
            {
                type = key;
                // group is declared inside the loop body, so each click callback captures its own
                // toggle rather than the last one.
                var group = prodectToggleList[type];
                bool state = stateTable[type];
                // Unchecking asks for confirmation first, and only after that drops the type and
                // reprices. Checking applies at once. The check mark sprite, not selectedTypeList,
                // decides which branch runs.
                group.SetGroupValue(state, state, delegate
                {
                    if (group.sptCheckMark.gameObject.activeSelf)
                    {
                        string tip = GameMessage.GetLang(group.productType.ToString());
                        string cancelTip = GameMessage.GetLang("Recyle_Recast_CancelProduct", tip);
                        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(cancelTip, GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), UnityEngineExtends.DoNothing, () =>
                        {
                            group.sptCheckMark.gameObject.SetActive(false);
                            DelSelectedProduct(group.productType);
                            RefreshCrystalCost();
                        });
                    }
                    else
                    {
                        group.sptCheckMark.gameObject.SetActive(true);
                        AddSelectedProduct(group.productType);
                        RefreshCrystalCost();
                    }
                });
            }
        }
        // Runs for every item type, so equipment and guardians also get a price.
        RefreshCrystalCost();
    }

    /// <summary>
    /// Computes the price, writes it to the label and then recolours it. The colour step parses the
    /// label, so it must follow the text update.
    /// </summary>
    void RefreshCrystalCost()
    {
        curCrystalCost = GetRecastCostCrystal();
        lblSpand.text = curCrystalCost.ToString();
        RefreshCostPriceColor();
    }

    /// <summary>
    /// Colours the price red when the player lacks that many crystals and white otherwise. The
    /// amount is read back from the label text, which RefreshCrystalCost writes as a plain integer.
    /// If parsing throws, the error is logged and the colour stays as it was. With nothing selected
    /// it does nothing.
    /// </summary>
    void RefreshCostPriceColor()
    {
        if (recastObj == null)
        {
            return;
        }
        int curcostvalue = 0;
        try
        {
            curcostvalue = int.Parse(lblSpand.text);
        }
        catch (Exception _e)
        {
            Debug.LogError(_e.ToString());
            return;
        }

        bool isEnough = ItemMgr.CheckItemCount(PrizeType.Crystal, curcostvalue,0,false,0);
        if (!isEnough)
        {
            lblSpand.color = Color.red;
        }
        else
        {
            lblSpand.color = Color.white;
        }
    }

    /// <summary>
    /// Changes only selectedTypeList; the caller recomputes the price.
    /// </summary>
    void AddSelectedProduct(CardRebirthType _type)
    {
        selectedTypeList[_type] = true;
    }

    void DelSelectedProduct(CardRebirthType _type)
    {
        selectedTypeList[_type] = false;
    }

    /// <summary>
    /// 计算卡牌回收价格
    /// </summary>
    /// <returns></returns>
    float CalcRecastCardCostCrystal()
    {
        // Adds base charges for quality and star level, plus a charge for each reward type the
        // player keeps. With no card for the sid it returns 0, which GetRecastCostCrystal then
        // raises to the minimum.
        float costCrystal = 0;

        CardInfo _cInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(recastObj.sid);
        if (_cInfo == null)
        {
            return costCrystal;
        }

        // Quality and star level are counted from 1, so they index these lists at value minus one.
        List<int> qualityBaseCrystalCost = RefCardrebirthfactor.GetRef("QualityCrystalCostList").ValueList;
        List<int> starLevelBaseCrystalCost = RefCardrebirthfactor.GetRef("StarLevelCardCrystalCost").ValueList;
        List<int> runeQualityBaseCrystalCost = RefCardrebirthfactor.GetRef("RuneCrystalCostList").ValueList;
        // Factor entries are stored as integers and scaled down. Dividing by 10000 turns 2500 into
        // 0.25, while the skill gold factor is divided by 100000, so the same 2500 becomes 0.025.
        float evolveStoneFactor = RefCardrebirthfactor.GetRef("EvolveStoneFactor").ValueList[0] / 10000.0f;
        float upgradeSkillGoldFactor = RefCardrebirthfactor.GetRef("UpgradeSkillGoldFactor").ValueList[0] / 100000.0f;
        float expFactor = RefCardrebirthfactor.GetRef("ExpFactor").ValueList[0] / 10000.0f;
        List<int> starLevelCardNeededBaseCrystalCost = RefCardrebirthfactor.GetRef("SameCardCostList").ValueList;
        List<int> evoStoneBaseCrystalCost = RefCardrebirthfactor.GetRef("EquipCostList").ValueList;
        float beanFactor = RefCardrebirthfactor.GetRef("BeanCrystalCost").ValueList[0] / 10000.0f;
        float crystalFactor = RefCardrebirthfactor.GetRef("DreamChipCrystalCost").ValueList[0] / 10000.0f;
        float lightenCrystalFactor = RefCardrebirthfactor.GetRef("lightenCrystalCost").ValueList[0] / 10000.0f;

        //1、卡牌的品质基础价格
        costCrystal += qualityBaseCrystalCost[_cInfo.quality - 1];
        //2、卡牌的升星基础价格
        costCrystal += starLevelBaseCrystalCost[_cInfo.starLevel - 1];

        //7、升星
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotCardCost])
        {
            int removeStarCost = 0;

            // Walks each star step from the base star StarLevel[0] up to, but not including, the
            // current star, and adds the cards consumed at that step times a per-card price. For
            // example, base 3 with current 5 visits steps 3 and 4. Steps with no table entry are
            // skipped. The per-card price is the first list entry when the base star is below 4
            // and the second otherwise.
            for (int i = _cInfo.cardData.StarLevel[0]; i < _cInfo.starLevel; i++)
            {
                RefStarLvlUpInfo _inInfo = RefStarLvlUpInfo.GetUpgradeInfo(_cInfo.cardData.StarLevel[0], i);
                if (_inInfo == null)
                {
                    continue;
                }
                //被吞噬卡牌
                if(_cInfo.cardData.StarLevel[0] < 4)
                {
                    removeStarCost += _inInfo.CardExpense * starLevelCardNeededBaseCrystalCost[0];
                }
                else
                {
                    removeStarCost += _inInfo.CardExpense * starLevelCardNeededBaseCrystalCost[1];
                }
            }
            costCrystal += removeStarCost;
            //升级突破消耗的基础卡也算钻石值
            int cost = 0;
            //3、破阶被吞噬卡
            List<RewardStruct> breakCostItemList = _cInfo.GetAllBreakCostItems();
            // The loop stops at the first Card entry among the break costs. That entry's count is
            // priced with the same two per-card prices, chosen by that card's base star.
            for (int i = 0; i < breakCostItemList.Count; i++)
            {
                RewardStruct _reward = breakCostItemList[i];
                if (_reward.ItemType == PrizeType.Card)
                {
                    RefCard _cardData = RefCard.GetCardData(_reward.ItemID);
                    if (_cardData.StarLevel[0] < 4)
                    {
                        cost = _reward.count * starLevelCardNeededBaseCrystalCost[0];
                    }
                    else
                    {
                        cost = _reward.count * starLevelCardNeededBaseCrystalCost[1];
                    }
                    break;
                }
            }
            costCrystal += cost;
        }

        //4、符文技能价格
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotRune])
        {
            //每个符文的品质对应的钻石消耗量不同。用品质来乘以系数。
            int runeAmount = 0;
            // Each rune's quality, counted from 1, picks its price from the rune price list. Runes
            // with no table entry add nothing.
            List<int> runeList = _cInfo.GetRuneCost();
            foreach (var runeID in runeList)
            {
                RefRune _rune = RefRune.GetRef(runeID);
                if (_rune == null)
                {
                    continue;
                }
                runeAmount += runeQualityBaseCrystalCost[((int)_rune.Quality) - 1];
            }
            costCrystal += runeAmount;
        }

        //5、升进阶石
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotEvolveStone])
        {
            // Evolve stones, skill gold, experience and beans each scale linearly: amount spent
            // times factor.
            costCrystal += _cInfo.GetEvolveStoneCost() * evolveStoneFactor;
        }

        //6、升技能
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotSkillCostGold])
        {
            costCrystal += _cInfo.GetTotalUpgradeSkillCostGold() * upgradeSkillGoldFactor;
        }
        //8、升级
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotExpDust])
        {
            costCrystal += _cInfo.GetTotalExp() * expFactor;
        }

        //9、突破
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotSoulStone])
        {
            //加钱的地方在卡牌升星里面 变成了突破石
        }
        //10、突破培养
        if (selectedTypeList[CardRebirthType.CardRebirthType_GotBean])
        {
            costCrystal += _cInfo.GetBeanCost() * beanFactor;
        }

        // Dream chip and lighten costs are added whenever the card has star data, whether or not
        // any reward type is kept.
        if (_cInfo.starLangInfo != null)
        {
            costCrystal += _cInfo.starLangInfo.dreamChipCost * crystalFactor;

            costCrystal += _cInfo.GetLightenCostMythScrolls() * lightenCrystalFactor;
        }
        int cost2 = 0;
        // Evolve stones spent on breaks are priced regardless of the toggles. The first
        // EvolveStone entry's quality, counted from 1, picks a unit price, which is multiplied by
        // its count.
        List<RewardStruct> breakCostItemList2 = _cInfo.GetAllBreakCostItems();
        for (int i = 0; i < breakCostItemList2.Count; i++)
        {
            RewardStruct _reward = breakCostItemList2[i];
            if (_reward.ItemType == PrizeType.EvolveStone)
            {
                cost2 = evoStoneBaseCrystalCost[_reward.quality - 1] * _reward.count;
                break;
            }
        }
        costCrystal += cost2;

        return costCrystal;
    }


    /// <summary>
    /// Prices equipment from enhancement gold, from wash progress converted to stones, and, for
    /// refined equipment, from the refine returns. It returns 0 when no equipment with the sid
    /// exists.
    /// </summary>
    float CalcRecastEquipCostCrystal()
    {
        float upgradeSkillGoldFactor = RefCardrebirthfactor.GetRef("UpgradeSkillGoldFactor").ValueList[0] / 100000.0f;
        float equipGoldFactor = RefCardrebirthfactor.GetRef("EquipGoldFactor").ValueList[0] / 10000.0f;
        float attrRateToStoneFactor = RefCardrebirthfactor.GetRef("AttrRateToStone").ValueList[0] / 10000.0f;
        float stoneToCrystalFactor = RefCardrebirthfactor.GetRef("StoneToCrystal").ValueList[0] / 10000.0f;

        float costCrystal = 0;

        EquipInfo _equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(recastObj.sid);
        if (_equipInfo == null)
        {
            return costCrystal;
        }

        // The enhancement cost is turned into gold by equipGoldFactor and then priced with the
        // same gold factor that cards use for skills.
        float skillGold = _equipInfo.enhanceCost * equipGoldFactor;
        costCrystal += skillGold * upgradeSkillGoldFactor;

        //强化石
        float attrRateAll = 0f;
        // For each current attribute, the wash bonus is divided by its cap at the reference level,
        // giving its share of the cap; attributes with no cap entry are skipped. For example, two
        // attributes at half their caps sum to 1.0, and times 100 that is 100.
        // attrRateToStoneFactor turns this into a stone count, truncated to an integer, which
        // stoneToCrystalFactor then prices.
        var attrList = _equipInfo.GetCurAttrsList();
        for (int i = 0; i < attrList.Count; i++)
        {
            EquipAttr attr = attrList[i];
            float value = _equipInfo.GetWashAttrAddValue(attr.buffType);
            RefEquipWashUpLimit _rEquipWashUpLimit = RefEquipWashUpLimit.GetEquipWashUpLimit(attr.buffType, PluginSingleton<GeneralDefine>.Instance.EquipWashRefrenceLevel);
            if (_rEquipWashUpLimit == null)
            {
                continue;
            }
            int uplimit = _rEquipWashUpLimit.Uplimit;
            attrRateAll += value / uplimit;
        }
        int attrRateValue = (int)(attrRateAll * 100 * attrRateToStoneFactor);
        costCrystal += attrRateValue * stoneToCrystalFactor;

        //精炼等级返还/ 精炼花费
        if (_equipInfo.refineLevel > 0)
        {
            //精炼返还石
            costCrystal += _equipInfo.GetReturnEquipCostCrystal();

            //强化返还强化石
            costCrystal += _equipInfo.GetRefineWashStoneCost() * stoneToCrystalFactor;

            //强化返还金币
            costCrystal += _equipInfo.GetRefineGoldCost() * upgradeSkillGoldFactor;
        }

        return costCrystal;
    }

    /// <summary>
    /// Prices a guardian from its level, taming level and growth level, then clamps the result to
    /// the guardian-specific minimum and maximum. GetRecastCostCrystal clamps it again with the
    /// general limits. The arithmetic here is all integer.
    /// </summary>
    float CalcRecastGuardianCostCrystal()
    {
        int costCrystal = 0;
        int minCrystalCost = RefCardrebirthfactor.GetRef("PetMinCrystalCost").ValueList[0];
        int maxCrystalCost = RefCardrebirthfactor.GetRef("PetMaxCrystalCost").ValueList[0];
        int upgradeCrystalPriceBase = RefCardrebirthfactor.GetRef("PetLeveCrystallCost").ValueList[0];
        List<int> tamingCostList = RefCardrebirthfactor.GetRef("PetTameCrystalCost").ValueList;
        List<int> evolveCostList = RefCardrebirthfactor.GetRef("PetGrowCrystalCost").ValueList;

        GuardianInfo info = PluginSingleton<GuardianMgr>.Instance.GetGuardianInfoBySid(recastObj.sid);

        //等级
        costCrystal += (upgradeCrystalPriceBase / 10000) * (info.guardianLevel.Level - 1);

        int count;
        //调教
        count = tamingCostList.Count;
        // Taming level 1 adds nothing. Higher levels index the list starting from level 2, so
        // level 3 reads entry 1. Levels beyond the list length use its last entry, as level 5 does
        // with a four-entry list.
        if (info.data.tameLevel > 1)
        {
            if (info.data.tameLevel <= count)
            {
                costCrystal += tamingCostList[info.data.tameLevel - 2];
            }
            else
            {
                costCrystal += tamingCostList[tamingCostList.Count - 1];
            }
        }

        //进化
        count = evolveCostList.Count;
        // Growth level follows the same indexing rule as taming, using its own list.
        if (info.data.growLevel > 1)
        {
            if (info.data.growLevel <= count)
            {
                costCrystal += evolveCostList[info.data.growLevel - 2];
            }
            else
            {
                costCrystal += evolveCostList[evolveCostList.Count - 1];
            }
        }
        // For example, with limits of 50 and 400, a sum of 30 becomes 50 and a sum of 600 becomes
        // 400.
        costCrystal = Mathf.Max(costCrystal, minCrystalCost);

        return costCrystal > maxCrystalCost ? maxCrystalCost : costCrystal;
    }

    /// <summary>
    /// Dispatches on the item type, rounds the result up and clamps it between the general minimum
    /// and maximum. With nothing selected it returns the minimum. For example, 12.2 rounds up to 13
    /// and is then raised to the minimum if below it. Unknown item types log an error and end at
    /// the minimum.
    /// </summary>
    int GetRecastCostCrystal()
    {
        int minCrystalCost = RefCardrebirthfactor.GetRef("MinCrystalCost").ValueList[0];
        int maxCrystalCost = RefCardrebirthfactor.GetRef("MaxCrystalCost").ValueList[0];

        if (recastObj == null)
        {
            return minCrystalCost;
        }

        float costCrystal = 0;
        if (recastObj.itemType == Recyle_ItemType.Card)
        {
            costCrystal = CalcRecastCardCostCrystal();
        }
        else if (recastObj.itemType == Recyle_ItemType.Equip)
        {
            costCrystal = CalcRecastEquipCostCrystal();
        }
        else if (recastObj.itemType == Recyle_ItemType.Guardian)
        {
            costCrystal = CalcRecastGuardianCostCrystal();
        }
        else
        {
            Debug.LogError("出错了,只能重生卡牌、装备和宠物.");
        }

        int retValue = Mathf.CeilToInt(costCrystal);
        retValue = Mathf.Max(retValue, minCrystalCost);

        return retValue > maxCrystalCost ? maxCrystalCost : retValue;
    }

    /// <summary>
    /// Adds the integer value of every type that is both available for the card and kept by the
    /// player. The sum is sent as the second argument of the card rebirth request. A type the
    /// player unchecked, or one with nothing to return, contributes nothing.
    /// </summary>
    int GetCardRecastProducesValue()
    {
        int index = 0;
        foreach ( var key in selectedTypeList.Keys )
        {
            var type = key;
            bool selected = selectedTypeList[type];
            bool state = stateTable[type];
            if (state && selected)
            {
                index += (int)key;
            }
        }
        return index;
    }

    #region Click
    /// <summary>
    /// Confirms and sends the rebirth. The crystal check uses curCrystalCost as last displayed. If
    /// it passes, a prompt quotes the item name and price. Confirming routes cards through
    /// DoRebirthCard and sends guardian and equipment requests directly. The button is disabled
    /// once a request is sent, and each reply handler re-enables it on failure.
    /// </summary>
    void OnExcuseRecast()
    {
        if( recastObj == null )
        {
            return;
        }

        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, curCrystalCost, true))
        {
            string tip = string.Format( GameMessage.GetLang( "Recyle_Recast_Warnning_Tip" ) ,recastObj.GetName( ) , curCrystalCost );
            // When ruPlural is set, the amount is replaced by the number followed by a word that
            // GetRuLang picks by count from three language keys.
            if (PluginSingleton<VersionMgr>.Instance.ruPlural)
            {
                string curCrystalCostStr = curCrystalCost.ToString( ) + " " + GameMessage.GetLang( GameMessage.GetRuLang( curCrystalCost ,"Diamonds_Ru1","Diamonds_Ru2" , "Diamonds_Ru5" ) );
                tip = string.Format( GameMessage.GetLang( "Recyle_Recast_Warnning_Tip" ) ,recastObj.GetName( ) , curCrystalCostStr );
            }
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(tip, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, () =>
            {
                if (recastObj.itemType == Recyle_ItemType.Card)
                {
                    DoRebirthCard(recastObj);
                }
                else if (recastObj.itemType == Recyle_ItemType.Guardian)
                {
                    btnRecast.isEnabled = false;
                    PluginSingleton<GuardianMgr>.Instance.Send_C11b3_GuardianRebirth(recastObj.sid);
                }
                else
                {
                    RecyleMgr.Instance.Send_C031e_EquipRebirth(recastObj.sid);
                    btnRecast.isEnabled = false;
                }
            });
        }
    }

    /// <summary>
    /// A card that is in no team is removed from the TD mine search team and sent at once.
    /// Otherwise the player is told which teams hold it. After confirming, a card still in a TD or
    /// ladder team gets a second prompt whose OK opens that window instead of sending; any other
    /// card is sent.
    /// </summary>
    void DoRebirthCard(RecyleItemData recastObj)
    {
        if (recastObj == null)
        {
            return;
        }
        // An empty result means the card is in none of the teams that GetExistTeamName checks.
        string teamNameString = GetExistTeamName(recastObj.sid);
        if (teamNameString == string.Empty)
        {
            PluginSingleton<GuildTDMgr>.Instance.LeaveTDMineSearchTeam(recastObj.sid);
            int index = GetCardRecastProducesValue();
            RecyleMgr.Instance.Send_C0319_CardRebirth(recastObj.sid, index);
            btnRecast.isEnabled = false;
        }
        else
        {
            string tipString = GameMessage.GetLang("RebirthCardTip", teamNameString);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(tipString, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, () =>
            {
                long sid = recastObj.sid;
                if (PluginSingleton<GuildTDMgr>.Instance.CheckCardRebirth(sid))
                {
                    string str = GameMessage.GetLang("RebirthTDTeamCard");
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(str, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, DefaultOpen.OpenTDWindow);
                }
                else if (PluginSingleton<LadderArenaMgr>.Instance.IsInOnCardTeam(sid))
                {
                    string str = GameMessage.GetLang("RebirthLadderTeamCard");
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(str, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, DefaultOpen.OpenLadderArenaWindow);
                }
                else
                {
                    PluginSingleton<GuildTDMgr>.Instance.LeaveTDMineSearchTeam(sid);
                    int index = GetCardRecastProducesValue();
                    RecyleMgr.Instance.Send_C0319_CardRebirth(recastObj.sid, index);
                    btnRecast.isEnabled = false;
                }
            });
            
        }
    }
    /// <summary>
    /// Collects the localized name of every team or assignment that holds the card with this sid,
    /// in a fixed order, joined by commas. A comma goes only between names, never before the first.
    /// Returns an empty string when none match.
    /// </summary>
    public static string GetExistTeamName(long _sid)
    {
        string teamNameString = string.Empty;
        if (PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistTeamBySid(_sid))
        {
            string str = GameMessage.GetLang("TeamType_Normal");
            teamNameString += teamNameString == string.Empty ? str : "," + str;
        }
        if (PluginSingleton<CardTeamMgr>.Instance.arenaTeam.IsExistTeamBySid(_sid))
        {
            string str = GameMessage.GetLang("TeamType_Arena");
            teamNameString += teamNameString == string.Empty ? str : "," + str;
        }

        if (PluginSingleton<CardTeamMgr>.Instance.endlessTeam.IsExistTeamBySid(_sid))
        {
            string tmStr = GameMessage.GetLang("TeamName_Endless");
            teamNameString += teamNameString == string.Empty ? tmStr : "," + tmStr;
        }

        if (PluginSingleton<GuildWarMgr>.Instance.IsExistCardInGuildWar(_sid))
        {
            string tmStr = GameMessage.GetLang("TeamName_GuildWar");
            teamNameString += teamNameString == string.Empty ? tmStr : "," + tmStr;
        }

        var mercCard = PluginSingleton<GuildMercenaryMgr>.Instance.GetMercenaryCardInfo(_sid);
        if(mercCard != null )
        {
            string mercStr = GameMessage.GetLang( "TeamName_Mercenary" );
            teamNameString += teamNameString == string.Empty ? mercStr : "," + mercStr;
        }

        if (PluginSingleton<GuildTDMgr>.Instance.IsExistTDDefenceTeamBySid(_sid))
        {
            string tdStr = GameMessage.GetLang( "TeamName_TD" );
            teamNameString += teamNameString == string.Empty ? tdStr : "," + tdStr;
        }

        if (PluginSingleton<LadderArenaMgr>.Instance.IsExistTeamBySid(_sid))
        {
            string tmStr = GameMessage.GetLang("Unlock_LadderArena");
            teamNameString += teamNameString == string.Empty ? tmStr : "," + tmStr;
        }

        if (PluginSingleton<CardTeamMgr>.Instance.honorAttackTeam.IsExistTeamBySid(_sid))
        {
            string tmStr = GameMessage.GetLang("TeamType_GloryAttack");
            teamNameString += teamNameString == string.Empty ? tmStr : "," + tmStr;
        }

        if (PluginSingleton<CardTeamMgr>.Instance.honorDefenseTeam.IsExistTeamBySid(_sid))
        {
            string tmStr = GameMessage.GetLang("TeamType_GloryDefense");
            teamNameString += teamNameString == string.Empty ? tmStr : "," + tmStr;
        }

        return teamNameString;
    }
    #endregion

    #region Server
    /// <summary>
    /// On success, shades the UI and plays the rebirth effect on the preview icon. Once the effect
    /// finishes, it unshades, clears the selection, refreshes the list and opens the result window
    /// with the returned items. On failure the button is re-enabled so the player can retry.
    /// </summary>
    void S0319_CardRebirth(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_CardRebirth.data>();
        if( data.result == ItemRecycleResult.SUCCESS )
        {
            UINormalEffect eff = UINormalEffect.BeginEffect(baseWindow, Recast_Effect_Name, selectedItem.sptIcon.gameObject, 0f, 3f, true);
            UIEffectControl.Instance.ShadeNGUI(true);

            // The selection is cleared only after the effect ends, so the preview icon the effect
            // plays on stays filled until then.
            EventDelegate.Add(eff.OnFinished, delegate
            {
                UIEffectControl.Instance.ShadeNGUI(false);
                RecastObj = null;
                itemListView.RefreshListView();

                var _resultData = new SellResultData(data.recycleItem, Recyle_ViewType.CardRecyle, Recyle_Type.Recast);
                BaseWindowWrapper<RecyleSuccessWindow>.instance.OpenSuccessWindow(_resultData);
            });
        }
        else
        {
            btnRecast.isEnabled = true;
        }
    }


    /// <summary>
    /// Same flow as the card reply, for equipment results.
    /// </summary>
    void S031e_EquipRebirth(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_EquipRebirth.data>();
        if( data.result == ItemRecycleResult.SUCCESS )
        {
            UIEffectControl.Instance.ShadeNGUI(true);
            UINormalEffect eff = UINormalEffect.BeginEffect(baseWindow, Recast_Effect_Name, selectedItem.sptIcon.gameObject, 0f, 3f, true);
            EventDelegate.Add(eff.OnFinished, delegate
            {
                UIEffectControl.Instance.ShadeNGUI(false);
                RecastObj = null;
                itemListView.RefreshListView();


                var _resultData = new SellResultData(data.recycleItem, Recyle_ViewType.CardRecyle, Recyle_Type.Recast);
                BaseWindowWrapper<RecyleSuccessWindow>.instance.OpenSuccessWindow(_resultData);
            });
        }
        else
        {
            btnRecast.isEnabled = true;
        }
    }

    /// <summary>
    /// Same flow for guardians; a failure also shows a system notice.
    /// </summary>
    void S11b3_GuardianRebirth(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_GuardianRebirth.data>();
        if (data.result == GeneralErrorResult.SUCCEE)
        {
            UIEffectControl.Instance.ShadeNGUI(true);
            UINormalEffect eff = UINormalEffect.BeginEffect(baseWindow, Recast_Effect_Name, selectedItem.sptIcon.gameObject, 0f, 3f, true);
            EventDelegate.Add(eff.OnFinished, delegate
            {
                UIEffectControl.Instance.ShadeNGUI(false);
                RecastObj = null;
                itemListView.RefreshListView();
                var _resultData = new SellResultData(data.recycleItem, Recyle_ViewType.GuardianRecyle, Recyle_Type.Recast);
                BaseWindowWrapper<RecyleSuccessWindow>.instance.OpenSuccessWindow(_resultData);
            });
        }
        else
        {
            btnRecast.isEnabled = true;
            GameMessage.ShowSystemNotice(GameMessage.GetLang("GUARDIANREBIRTH"));
        }
    }

    #endregion

    /// <summary>
    /// Rows with the black mask cannot be chosen; the in-battle or protected marker picks which
    /// notice is shown. Otherwise the previous row is unhighlighted and the data goes through the
    /// setter. Clicking the selected row again therefore deselects it, and the final line leaves
    /// that row unhighlighted.
    /// </summary>
    void OnClickItem( RecyleItemBase _group , RecyleItemData _itemData , int _index )
    {
        if (_group.sptBlackMask.gameObject.activeSelf)
        {
            if (_group.sptInBattle.gameObject.activeSelf)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("guardianInBattle"), MessageWindowType.FLOAT_TEXT);
            }
            else if (_group.sptInProtect.gameObject.activeSelf)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("guardianInProtect"), MessageWindowType.FLOAT_TEXT);
            }
            return;
        }

        if (recastObj != null)
        {
            RecyleItemBase group = itemListView.GetItemGroup(recastObj);
            if (group != null)
            {
                group.SetSelectedFlag(false);
            }
        }
        RecastObj = _itemData;
        _group.SetSelectedFlag(recastObj != null);
    }

    /// <summary>
    /// Wrapped rows are reused for different data as the list scrolls, so the highlight is
    /// recomputed by reference each time a row is filled.
    /// </summary>
    void OnCardEnterEvent( RecyleItemBase _group ,RecyleItemData _itemData , int _index )
    {
        _group.SetSelectedFlag( object.ReferenceEquals(recastObj , _itemData ) );
    }

    void OnCardOutEvent( RecyleItemBase _group , RecyleItemData _itemData , int _index )
    {
    }

    /// <summary>
    /// After the list rebuilds, the selected item's row is highlighted again if it is present. The
    /// empty-list sprite shows when the list has no data.
    /// </summary>
    void OnRefreshListView()
    {
        if (recastObj != null)
        {
            RecyleItemBase group = itemListView.GetItemGroup(recastObj);
            if (group != null)
            {
                group.SetSelectedFlag(true);
            }
        }

        sptIfNoEquip.gameObject.SetActive(itemListView.wrapData.Count == 0);
    }

    /// <summary>
    /// A crystal balance change only recolours the price; the amount itself stays the same.
    /// </summary>
    void OnCurrencyChange(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshCostPriceColor();
    }
}
