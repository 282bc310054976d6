/*
 * Runs a purchase confirmation dialog for one store entry. OpenWnd stores the goods, then opens
 * the window. On open, packet handlers are registered and RefreshWnd fills the view, either for a
 * single item (with equipment stats, fate or suit panels, and package contents) or for a group-buy
 * package. OnSureBuy checks inventory limits, expiry and currency, then sends the matching buy
 * request and closes. Currency and guild packets only recolor the price. EquipFateUI, defined at
 * the end, fills the pooled fate-card list that RefreshWnd drives for equipment.
 */
using UnityEngine;
using System;
using core;
using core.ProtoEnum;
using c2g;
using System.Collections.Generic;

public class SureBuyWindow : BaseWindowWrapper<SureBuyWindow>
{
    /// <summary>
    /// Scrolling list of reward cards, used for package or skin contents and for group-buy rewards.
    /// </summary>
    private WrapItemListViewer      itemList = new WrapItemListViewer();
    private UIButton                btnSure;
    private UILabelEx               name;
    private UILabelEx               alreadyHas;
    private BagItemGroup            itemGroup;
    private UILabelEx               desc;
    private UIToggle                fateTog;
    private UIToggle                suitTog;
    private UIButton                btnViewFate;
    private GameObject              chestInfo;
    private UILabelEx               chestDesc;
    private UISprite                costType;      
    private UILabelEx               cost;
    private UIGrid                  equipDescGrid;
    /// <summary>
    /// The two equipment base-attribute rows: index 0 is bound to "Lbl_AddTwo" and index 1 to
    /// "Lbl_AddOne" in the loop below.
    /// </summary>
    private UILabelEx[]             lblBouns = new UILabelEx[2];
    private UILabelEx[]             lblPropName = new UILabelEx[2];
    private StoreGoods              goods;
    private EquipFateUI             fateGroup = new EquipFateUI();
    private SuitViewGroup           suitView = new SuitViewGroup();

    /// <summary>
    /// Tweens that slide and fade the point, fate and suit containers and the fate toggle's
    /// background.
    /// </summary>
    private TweenPosition           tpContainPoint;
    private TweenPosition           tpContainFate;
    private TweenPosition           tpContainSuit;
    private TweenAlpha              taContainFate;
    private TweenAlpha              taContainSuit;
    private TweenAlpha              taBackgroud;

    public SureBuyWindow()
    {
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnSure         = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        name            = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        alreadyHas      = uiPrefab.GetChildControl<UILabelEx>("Lbl_Own");
        desc             = uiPrefab.GetChildControl<UILabelEx>("Lbl_Introduce");
        fateTog         = uiPrefab.GetChildControl<UIToggle>("Tge_Fate");
        // Both toggles start hidden; RefreshWnd shows at most one of them, and only for equipment
        // or equipment chips.
        fateTog.gameObject.SetActive(false);
        suitTog          = uiPrefab.GetChildControl<UIToggle>("Tge_Suit");
        suitTog.gameObject.SetActive(false);
        chestInfo     = uiPrefab.GetChildControl<Transform>("Container_ChestDesc").gameObject;
        chestDesc = uiPrefab.GetChildControl<UILabelEx>("Container_ChestDesc/Lbl_Introduce");

        itemList.Init(uiPrefab.GetChildControl<UIPanel>("Container_ChestDesc/Panel"));
        itemList.Sort = null;
            
        costType        = uiPrefab.GetChildControl<UISprite>("Spt_CostIcon");
        cost            = uiPrefab.GetChildControl<UILabelEx>("Spt_CostIcon/Lbl_CostNum");
        equipDescGrid   = uiPrefab.GetChildControl<UIGrid>("GoodsNatureAdd");
        // Maps index 0 to the "Two" widgets and index 1 to the "One" widgets, both for the value
        // label and for its child name label.
        for (int i = 0; i < 2; i++)
        {
            lblBouns[i] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_Add" + (i == 0 ? "Two" : "One"));
            lblPropName[i] = uiPrefab.GetChildControl<UILabelEx>("GoodsNatureAdd/Lbl_Add" + (i == 0 ? "Two" : "One") + "/Lbl_Name");
        }
                
        itemGroup = new BagItemGroup();
        itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_Item").gameObject);
        EventDelegate.Set(btnSure.onClick, OnSureBuy);
            
        fateGroup.OnInit(uiPrefab.GetChildControl<Transform>("Container_Fate").gameObject);
        subUIPanels.Add(fateGroup.panel);
        subUIPanels.Add(itemList.itemPanel);
        suitView.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Suit").gameObject);
        subUIPanels.Add(suitView.itemPanel);

        //init twwner pos info
        tpContainPoint = uiPrefab.GetChildControl<TweenPosition>("Container_Point");
        tpContainFate = uiPrefab.GetChildControl<TweenPosition>("Container_Fate");
        taContainFate = uiPrefab.GetChildControl<TweenAlpha>("Container_Fate");
        tpContainSuit = uiPrefab.GetChildControl<TweenPosition>("Container_Suit");
        taContainSuit = uiPrefab.GetChildControl<TweenAlpha>("Container_Suit");
        taBackgroud = uiPrefab.GetChildControl<TweenAlpha>("Tge_Fate/Background");
    }

    /// <summary>
    /// Plays every tween backwards, including the suit ones, so the containers go back toward their
    /// start state.
    /// </summary>
    private void ReserveViewFate()
    {
        tpContainPoint.PlayReverse();
        tpContainFate.PlayReverse();
        taContainFate.PlayReverse();
        tpContainSuit.PlayReverse();
        taContainSuit.PlayReverse();
        taBackgroud.PlayReverse();
    }

    /// <summary>
    /// Flips the direction of the point, fate and background tweens; the suit tweens are left
    /// untouched.
    /// </summary>
    private void ToggleViewFate()
    {
        tpContainPoint.Toggle();
        tpContainFate.Toggle();
        taContainFate.Toggle();
        taBackgroud.Toggle();
    }

    /// <summary>
    /// The goods must be set before Open, because opening triggers RefreshWnd, which reads this
    /// field.
    /// </summary>
    public void OpenWnd(StoreGoods _goods)
    {
        goods = _goods;
        Open();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
        // Reverses the tweens on close so a later open starts from the collapsed layout.
        ReserveViewFate();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Registered in OnOpen and removed in OnClose; the registrations and removals must stay
        // paired in both places.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G_CSBaseProtocal, (byte)CS_CMDID.CMDID_BuyStoreGoods, OnBuyStoreGoods);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencySetRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyAddRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyCheckRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyUpdateRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PROTOCAL.PDEFINE_G2C_PlayerInfo, (byte)GUILD_CMDID.CMDID_GetMyGuildInfo, OnRefreshMember);

        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G_CSBaseProtocal, (byte)CS_CMDID.CMDID_BuyStoreGoods, OnBuyStoreGoods);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencySetRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyAddRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyCheckRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_C2G_COMMONCURRENCY, (byte)Common_CMDID.CMDID_C2GCommonCurrencyUpdateRet, OnCurrencyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PROTOCAL.PDEFINE_G2C_PlayerInfo, (byte)GUILD_CMDID.CMDID_GetMyGuildInfo, OnRefreshMember);
    }

    /// <summary>
    /// The window shows one of two layouts. A null group-buy reward list means a normal single
    /// item; any other value means a group-buy package.
    /// </summary>
    private void RefreshWnd()
    {
        ClearWnd();
        if (goods == null)
        {
            return;
        }
        // A null group-buy reward list selects the single-item layout.
        if (goods.GetGroupBuyRewardItemList() == null)
        {
            var b = goods.item.ItemType == PrizeType.Equip || goods.item.ItemType == PrizeType.Equipchip;
            fateTog.gameObject.SetActive(b);
            RefEquipInfo equipInfo = null;
            if (goods.item.ItemType == PrizeType.Equip)
            {
                equipInfo = RefEquipInfo.GetRefEquip(goods.item.ItemID);
            }
            else if (goods.item.ItemType == PrizeType.Equipchip)
            {
                RefEquipChip refEquipChip = RefEquipChip.GetRef(goods.item.ItemID);
                equipInfo = RefEquipInfo.GetRefEquip(refEquipChip.EquipID);
            }

            // Equipment with a nonzero SuitID shows the suit toggle; other equipment or equipment
            // chips show the fate toggle instead. Anything else shows neither.
            var hasSuit = b && equipInfo.SuitID != 0;
            fateTog.gameObject.SetActive(!hasSuit && b);
            suitTog.gameObject.SetActive(hasSuit);

            if (b)
            {
                // The fate toggle is reset to off on every refresh.
                fateTog.value = false;
                if (hasSuit)
                {
                    suitView.Refresh(equipInfo.SuitID, this, equipInfo);
                }
                // For a chip, the attributes and fates come from the equipment that the chip
                // points to. If the chip's config entry is missing, equipRef stays null and no
                // attribute rows are shown.
                RefEquipInfo equipRef = null;
                if (goods.item.ItemType == PrizeType.Equip)
                {
                    equipRef = RefEquipInfo.GetRefEquip(goods.item.ItemID);
                    fateGroup.SetData(equipRef.EquipId);
                }
                else
                {
                    RefEquipChip refEquipChip = RefEquipChip.GetRef(goods.item.ItemID);
                    if (refEquipChip != null)
                    {
                        equipRef = RefEquipInfo.GetRefEquip(refEquipChip.EquipID);
                        fateGroup.SetData(refEquipChip.EquipID);
                    }
                }

                //equip mainAtti info
                if (equipRef != null)
                {
                    // Shows up to two base attributes. With one attribute type, row 0 reads "+val"
                    // with its property name and row 1 is hidden. BaseValue is cast to int, which
                    // truncates a value such as 12.7 to 12.
                    for (int i = 0; i < 2; i++)
                    {
                        if (i >= equipRef.AttributeType.Count)
                        {
                            lblBouns[i].SetActive(false);
                        }
                        else
                        {
                            lblBouns[i].SetActive(true);
                            int val   = (int)equipRef.BaseValue[i];
                            BuffType tp  = equipRef.AttributeType[i];
                            lblBouns[i].text = string.Format("+{0}", val);
                            lblPropName[i].text = GeneralDefine.GetPropName(tp);
                        }
                    }
                }
                // Repositions the grid so the hidden attribute rows leave no gaps.
                equipDescGrid.Reposition();
            }

            // A package lists the contents of its first reward entry, and a skin lists its
            // sub-items. Every other type leaves this null, so the plain description is shown
            // instead of the list.
            List<RewardStruct> itemInfoStruct = null;
            if (goods.item.ItemType == PrizeType.PRIZETYPE_PACKAGE)
            {
                RefItem ref_item = RefItem.GetRefItem(goods.item.ItemID);
                if (ref_item.RewardList.Count > 0)
                {
                    itemInfoStruct = RefReward.GetRewardList(ref_item.RewardList[0]);
                }
            }
            else if (goods.item.ItemType == PrizeType.PRIZETYPE_SKIN)
            {
                itemInfoStruct = goods.item.subItemList;
            }
            name.text = goods.item.itemName;
            alreadyHas.gameObject.SetActive(goods.item.ItemType != PrizeType.PRIZETYPE_SKIN);

            // Gem-forge items are counted by filtering the gem list; every other type uses the
            // generic item count.
            int curNum = 0;
            if (goods.item.ItemType == PrizeType.PRIZETYPE_GEM_FORGE_SUCCESS)
                curNum = ItemMgr.GetGemsList(GemInfo.CheckElement, null, goods.item.ItemID).Count;
            else
                curNum = ItemMgr.GetItemCount(goods.item.ItemType, goods.item.ItemID);

            // A count of zero or less is wrapped in NGUI color markup; a positive count is shown
            // as plain digits.
            string valueStr = (curNum > 0 ? curNum.ToString() : string.Format("[FF0000]{0}[-]", curNum));
            alreadyHas.text = string.Format(GameMessage.GetLang("HadOwnNumbers"), valueStr);
            itemGroup.SetGroupValue(goods.item, false);
            itemGroup.SetData(goods.item, false);

            // The contents list replaces the plain description only when there is at least one
            // entry to show.
            if (itemInfoStruct != null && itemInfoStruct.Count > 0)
            {
                chestInfo.SetActive(true);
                desc.gameObject.SetActive(false);
                itemList.RefreshListView(itemInfoStruct);
                for (int i = 0; i < itemList.wrapCardList.Count; i++)
                {
                    itemList.wrapCardList[i].UseItemTips(UIWidget.Pivot.Top);
                }
            }
            else
            {
                chestInfo.SetActive(false);
                desc.gameObject.SetActive(true);
            }
            desc.text = goods.GetDesc();
            chestDesc.text = goods.GetDesc();
            // Total price is the unit price times the quantity; for example, 50 × 3 gives "150".
            // RefreshPriceColor parses this text back into a number.
            cost.text = (goods.CurrentPrice * goods.item.count).ToString();
        }
        else
        {
            // Group-buy layout: the name, icon, fixed quality frame, price and reward list all
            // come from the goods' group-buy getters, not from goods.item.
            ClearWnd();
            alreadyHas.text = GameMessage.GetLang("GroupBuySoldCount", goods.GetGroupBuySoldCount());
            chestDesc.text = GameMessage.GetLang("GroupBuyCanGetWhat");
            itemGroup.itemNumber.text = string.Empty;
            RefIcon.SetSprite(itemGroup.itemSprite, goods.GetGroupBuyRewardIconID());
            RefIcon.SetSprite(itemGroup.itemQuality, "QualityPurple");
            name.text = GameMessage.GetLang(goods.GetGroupBuyRewardPackageName());
            cost.text = goods.GetGroupBuyRewardPrice().ToString();
            itemList.RefreshListView(goods.GetGroupBuyRewardItemList());
            for (int i = 0; i < itemList.wrapCardList.Count; i++)
            {
                itemList.wrapCardList[i].UseItemTips(UIWidget.Pivot.Top);
            }
        }

        // Runs for both layouts: the item's own count badge is hidden, and the currency icon
        // follows the goods' money type.
        itemGroup.itemNumber.gameObject.SetActive(false);
        RefIcon.SetSprite(costType, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(goods.moneyType));
               
        RefreshPriceColor();
    }

    /// <summary>
    /// Colors the price by affordability. Red means the player does not have enough currency;
    /// otherwise yellow marks a discount and white is the default.
    /// </summary>
    private void RefreshPriceColor()
    {
        int priceValue = 0;
        try
        {
            // The price is read back from the label text. If the text is not an integer (for
            // example, empty after ClearWnd), the error is logged and the color is left unchanged.
            priceValue = int.Parse(cost.text);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return;
        }
        var enough = ItemMgr.CheckItemCount((PrizeType)goods.moneyType, priceValue, 0, false);
        if (!enough)
        {
            cost.color = Color.red;
        }
        else if (goods.HasDiscount)
        {
            cost.color = Color.yellow;
        }
        else
        {
            cost.color = Color.white;
        }
    }

    /// <summary>
    /// Blanks the text and cost icon and hides both attribute rows before each refresh, so nothing
    /// from the previous goods stays visible.
    /// </summary>
    private void ClearWnd()
    {
        name.text = string.Empty;
        alreadyHas.text = string.Empty;
        desc.text = string.Empty;
        cost.text = string.Empty;
        RefIcon.SetSprite(costType, string.Empty);
        lblBouns[0].SetActive(false);
        lblBouns[1].SetActive(false);
    }

    /// <summary>
    /// Works out the price by the same rule as RefreshWnd: the group-buy price, or the unit price
    /// times the quantity. It then runs the checks that can stop the purchase before any request is
    /// sent.
    /// </summary>
    private void OnSureBuy()
    {
        var costValue = 0;
        if (goods.GetGroupBuyRewardItemList() != null)
        {
            costValue = (int)goods.GetGroupBuyRewardPrice();
        }
        else
        {
            // Equipment is checked against the equipment limit, and cards against the card limit;
            // a true result from either check stops the purchase.
            if (goods.item.ItemType == PrizeType.Equip)
                if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                    return;
            costValue = goods.CurrentPrice * goods.item.count;
            if (goods.item.ItemType == PrizeType.Card)
                if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
                    return;
        }

        // A limited-store entry whose remaining time is exactly 0 shows an expiry message instead
        // of buying.
        if (goods.CheckIsLimitStore() && goods.GetRemainTime() == 0)
        {
            GameMessage.ShowMessage("StoreGoodsExpireTip");
            return;
        }

        if (ItemMgr.CheckItemCount((PrizeType)goods.moneyType, costValue, 0, true))
        {
            if (goods.GetGroupBuyRewardItemList() != null)
            {
                if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                    return;
                if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
                    return;
                // The reward list is stored on ActivityMgr before the purchase is sent with a
                // quantity of 1. Both inventory limits are checked first, because a package can
                // contain equipment and cards.
                PluginSingleton<ActivityMgr>.Instance.limitGroupBuyRewardList = goods.GetGroupBuyRewardItemList();
                PluginSingleton<ActivityMgr>.Instance.Send_C0ca1_GroupBuyingPurchase(goods.gId, 1);
                DoClose();
            }
            else
            {
                // A VIP-store entry that maps to a VIP privilege gift is sent only if the VIP
                // consumption check passes. Non-VIP entries, and VIP entries without a mapping,
                // are sent directly.
                if (goods.storeType != StoreType.StoreType_VIP)
                {
                    PluginSingleton<ShopMarketMgr>.Instance.Send_BuySecretStoreGoods(goods.storeType, goods.goodsIdx, goods.item.count, goods.uniqueId);
                }
                else
                {
                    var vipRefInfo = RefVIP.GetRefFromPrivilegeGiftGood(goods.gId);
                    if (vipRefInfo != null)
                    {
                        if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(vipRefInfo.VIPLevel, true))
                        {
                            PluginSingleton<ShopMarketMgr>.Instance.Send_BuySecretStoreGoods(goods.storeType, goods.goodsIdx, goods.item.count, goods.uniqueId);
                        }
                    }
                    else
                    {
                        PluginSingleton<ShopMarketMgr>.Instance.Send_BuySecretStoreGoods(goods.storeType, goods.goodsIdx, goods.item.count, goods.uniqueId);
                    }
                }
                // DoClose runs after any non-group-buy branch, including one where the VIP check
                // held the request back.
                DoClose();
            }
        }
    }

    private void OnBuyStoreGoods(CrystalNetClient.NetworkPacket _msg)
    {
        S_BuyStoreGoods.data _data = _msg.GetPacketData<S_BuyStoreGoods.data>();
        // Only a success result closes the window; other results leave it open.
        if (_data.res == StoreBuyResult.STOREBUYRES_SUCCESS)
        {
            Close();
        }
    }

    /// <summary>
    /// Currency updates can change whether the player can afford the price, so only the price color
    /// is recomputed.
    /// </summary>
    private void OnCurrencyChange(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshPriceColor();
    }

    private void OnRefreshMember(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshPriceColor();
    }

}

/// <summary>
/// Fills a scrollable table with the fate cards of one piece of equipment, reusing pooled card
/// views across calls.
/// </summary>
public class EquipFateUI
{
    public UIPanel panel;

    public UITable uiTable;
    public UIScrollViewEx sv;

    private UISprite sptTip;
    private List<UIEquipFateGroup> cardProxyList = new List<UIEquipFateGroup>();
    private GameObject cardPrefab;

    public void OnInit(GameObject _parent)
    {
        sptTip = _parent.GetChildControl<UISprite>("Spt_IfNo");
        panel = _parent.GetChildControl<UIPanel>("UISv_People/Panel");
        sv = _parent.GetChildControl<UIScrollViewEx>("UISv_People/Panel");
        uiTable = _parent.GetChildControl<UITable>("UISv_People/Panel/UIGrid");
        cardPrefab = _parent.GetChildControl<Transform>("UISv_People/Panel/RoleTemplate").gameObject;
        cardProxyList.Clear();

        if (uiTable != null)
        {
            uiTable.sorting = UITable.Sorting.Alphabetic;
            // After each table reposition, the scroll view's position is reset.
            uiTable.onReposition = new UITable.OnReposition(sv.ResetPosition);
        }
    }

    /// <summary>
    /// Hides every pooled card, then shows one per fate, creating new views only past the current
    /// pool size. A pool of 3 with 5 fates reuses views 0–2 and creates views 3 and 4. With 2
    /// fates, view 2 stays hidden.
    /// </summary>
    public void SetData(int _equipId)
    {
        var fates = PluginSingleton<CardManualMgr>.Instance.GetEquipFateList(_equipId);
        // The "none" tip is shown only when the equipment has no fates.
        sptTip.gameObject.SetActive(fates.Count == 0);
        var lastNum = cardProxyList.Count;
        for (int i = 0; i < cardProxyList.Count; i++)
        {
            var fateCard = cardProxyList[i];
            fateCard.parent.gameObject.SetActive(false);
        }
        var unlockCards = PluginSingleton<CardManualMgr>.Instance.unlockCardsList;
        for (int i = 0; i < fates.Count; i++)
        {
            var fateCard = fates[i];
            UIEquipFateGroup cardView;
            if (i >= lastNum)
            {
                cardView = new UIEquipFateGroup();
                var obj = NGUITools.AddChild(uiTable.gameObject, cardPrefab);
                cardView.InitGroup(obj);
                cardProxyList.Add(cardView);
            }
            else
            {
                cardView = cardProxyList[i];
            }
            // A card is marked as unlocked when its ID is in CardManualMgr's unlocked-card list.
            bool isUnlock = unlockCards.Contains(fateCard.refCard.ID);
            cardView.SetCardGroupValue(fateCard, isUnlock);
            cardView.parent.gameObject.SetActive(true);
        }
        // Requests a layout pass, which sorts the cards alphabetically and then triggers the
        // scroll reset hooked up in OnInit.
        uiTable.repositionNow = true;
    }
}
