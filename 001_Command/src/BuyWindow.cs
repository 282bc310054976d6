/*
 * Runs a purchase dialog for one StoreGoods entry in two modes, chosen by whether
 * GetGroupBuyRewardItemList returns null: a single item, or a group-buy package with its rewards
 * in a scrolling list. OpenWnd stores the goods before Open, so OnOpen's RefreshWnd can fill
 * labels and set curTotalNum, the largest buyable quantity. The slider and step buttons all go
 * through SldSelectOne, which clamps the quantity into curNum, moves the slider and recomputes the
 * total. RefreshPriceColor colors that total by affordability, and OnBuyGoods checks limits and
 * funds, sends a request and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyWindow : BaseWindowWrapper<BuyWindow>
{
    private UIButton btnClose;

    private UIButton btnBuy;

    private BagItemGroup itemGroup;

    private UILabelEx lblPrice;

    private UISprite sptMoneyType;

    private UILabelEx lblItemName;

    private UILabelEx lblAlreadyHas;

    private UILabelEx lblDesc;

    private UILabelEx lblTotalPrice;

    private UISprite sptMoneyType_Total;

    private UISliderEx sldNum;

    private UIButton btnReduce;

    private UIButton btnAdd;

    private UILabelEx lblCurNum;

    private UILabelEx lblMinNum;

    private UILabelEx lblMaxNum;

    private GameObject rewardListPrefab;

    /// <summary>
    /// Set by OpenWnd; RefreshWnd returns without changes while it is null.
    /// </summary>
    private StoreGoods goods;

    /// <summary>
    /// Upper bound of the quantity selector: the item's count in single mode, or
    /// GetGroupBuyRewardMax in package mode. A value of 0 disables the selector.
    /// </summary>
    private int curTotalNum;

    /// <summary>
    /// Quantity multiplied into the price on purchase. Only the non-zero branch of SldSelectOne
    /// writes it.
    /// </summary>
    private int curNum;

    private WrapItemListViewer itemList = new WrapItemListViewer();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        this.btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(this.btnClose.onClick, new EventDelegate.Callback(Close));
        this.btnBuy = uiPrefab.GetChildControl<UIButton>("Btn_Sell");
        EventDelegate.Set(this.btnBuy.onClick, new EventDelegate.Callback(this.OnBuyGoods));
        this.itemGroup = new BagItemGroup();
        this.itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_Item").gameObject);
        this.lblPrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_Price");
        this.sptMoneyType = uiPrefab.GetChildControl<UISprite>("Lbl_Price/Spt_Icon");
        this.lblItemName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        this.lblAlreadyHas = uiPrefab.GetChildControl<UILabelEx>("Lbl_Num");
        this.lblDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_ItemExplain");
        this.lblTotalPrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_GoldGet");
        this.sptMoneyType_Total = uiPrefab.GetChildControl<UISprite>("Lbl_GoldGet/Spt_Icon");
        this.sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
        this.lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
        this.lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
        this.lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        this.btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        this.btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");
        this.rewardListPrefab = uiPrefab.GetChildControl<Transform>("Container_ChestDesc").gameObject;
        this.itemList.Init(uiPrefab.GetChildControl<UIPanel>("Container_ChestDesc/Panel"));
        this.subUIPanels.Add(this.itemList.itemPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // OnCurrencyChange is registered on four message ids, and any of them only recolors the
        // total price.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 13, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 10, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 11, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange), false);
        EventDelegate.Add(Launch.OnClickReturn, base.DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 13, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 10, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 11, new ProtolHandler.NetMessageHandler(this.OnCurrencyChange));
        EventDelegate.Remove(Launch.OnClickReturn, base.DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OpenWnd(StoreGoods _goods)
    {
        this.goods = _goods;
        Open();
    }

    private void RefreshWnd()
    {
        if (this.goods == null)
        {
            return;
        }
        // Single-item mode: the reward list is hidden, the owned count shows red at zero or below,
        // and the price and maximum quantity come from the item itself.
        if (this.goods.GetGroupBuyRewardItemList() == null)
        {
            this.itemList.itemPanel.gameObject.SetActive(false);
            this.lblItemName.text = this.goods.item.itemName;
            int itemCount = ItemMgr.GetItemCount(this.goods.item.ItemType, this.goods.item.ItemID);
            string arg = (itemCount <= 0) ? string.Format("[FF0000]{0}[-]", itemCount) : itemCount.ToString();
            this.lblAlreadyHas.text = string.Format(GameMessage.GetLang("HadOwnNumbers"), arg);
            this.lblDesc.text = this.goods.GetDesc();
            this.lblPrice.text = this.goods.CurrentPrice.ToString();
            this.itemGroup.SetGroupValue(this.goods.item, false);
            this.curTotalNum = this.goods.item.count;
        }
        else
        {
            // Package mode: no owned count or description. The icon, name, price and maximum come
            // from the package data, the quality frame is fixed, and each reward entry gets a
            // tooltip pivoted at the top.
            this.lblAlreadyHas.text = string.Empty;
            this.itemList.itemPanel.gameObject.SetActive(true);
            this.lblDesc.text = string.Empty;
            RefIcon.SetSprite(this.itemGroup.itemSprite, this.goods.GetGroupBuyRewardIconID());
            RefIcon.SetSprite(this.itemGroup.itemQuality, "QualityPurple");
            this.lblItemName.text = GameMessage.GetLang(this.goods.GetGroupBuyRewardPackageName());
            this.lblPrice.text = this.goods.GetGroupBuyRewardPrice().ToString();
            this.curTotalNum = this.goods.GetGroupBuyRewardMax();
            this.rewardListPrefab.SetActive(true);
            this.itemList.RefreshListView(this.goods.GetGroupBuyRewardItemList());
            for (int i = 0; i < this.itemList.wrapCardList.Count; i++)
            {
                this.itemList.wrapCardList[i].UseItemTips(UIWidget.Pivot.Top);
            }
        }
        // The quantity badge on the item icon is hidden in both modes.
        this.itemGroup.itemNumber.gameObject.SetActive(false);
        // The initial selection is the maximum quantity, since SldSelectOne clamps to curTotalNum.
        // With 10 buyable, 10 is preselected with a total of 10 × price.
        this.SldSelectOne(this.curTotalNum);
        RefIcon.SetSprite(this.sptMoneyType, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(this.goods.moneyType));
        RefIcon.SetSprite(this.sptMoneyType_Total, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(this.goods.moneyType));
        // EventDelegate.Set replaces any earlier callback, so repeated refreshes do not stack
        // handlers.
        EventDelegate.Set(this.sldNum.onChange, new EventDelegate.Callback(this.OnSldChange));
        EventDelegate.Set(this.btnReduce.onClick, new EventDelegate.Callback(this.OnReduce));
        EventDelegate.Set(this.btnAdd.onClick, new EventDelegate.Callback(this.OnAdd));
    }

    private void SldSelectOne(int value = 1)
    {
        // No quantity available: the slider and both step buttons are disabled and every number
        // shows 0.
        if (this.curTotalNum == 0)
        {
            this.sldNum.value = 0f;
            this.lblMinNum.text = "0";
            this.lblCurNum.text = "0";
            this.lblMaxNum.text = "0";
            this.sldNum.enabled = false;
            this.btnAdd.enabled = false;
            this.btnReduce.enabled = false;
        }
        else
        {
            // Clamps to [1, curTotalNum] and maps the quantity to a slider position of
            // (value-1)/(total-1). For total 10 and quantity 4, that is 3/9 ≈ 0.333.
            int num = this.curTotalNum - 1;
            value = Mathf.Min(value, this.curTotalNum);
            value = Mathf.Max(1, value);
            this.sldNum.value = (float)(value - 1) / (float)num;
            this.curNum = value;
            this.lblCurNum.text = value.ToString();
            this.lblMinNum.text = "1";
            this.lblMaxNum.text = this.curTotalNum.ToString();
            this.sldNum.enabled = true;
            // A step button is enabled only when its step stays in range: + below the maximum, -
            // above 1.
            this.btnAdd.enabled = (value < this.curTotalNum);
            this.btnReduce.enabled = (value > 1);
            // The total uses the same unit price that RefreshWnd showed for the current mode, then
            // its color is updated.
            if (this.goods.GetGroupBuyRewardItemList() == null)
            {
                this.lblTotalPrice.text = (this.goods.CurrentPrice * value).ToString();
            }
            else
            {
                this.lblTotalPrice.text = (this.goods.GetGroupBuyRewardPrice() * value).ToString();
            }
            this.RefreshPriceColor();
        }
    }

    /// <summary>
    /// Blanks every label and icon. SldSelectOne(0) is clamped to 1 unless curTotalNum is 0.
    /// </summary>
    private void Clear()
    {
        this.lblPrice.text = string.Empty;
        RefIcon.SetSprite(this.sptMoneyType, string.Empty);
        this.lblItemName.text = string.Empty;
        this.lblAlreadyHas.text = string.Empty;
        this.lblDesc.text = string.Empty;
        this.lblTotalPrice.text = string.Empty;
        RefIcon.SetSprite(this.sptMoneyType_Total, string.Empty);
        this.SldSelectOne(0);
        this.rewardListPrefab.SetActive(false);
    }

    public void RefreshPriceColor()
    {
        // Reads the total back from the label text, so it depends on the plain integer written by
        // SldSelectOne. An empty label returns early, and unparsable text is logged and leaves the
        // color unchanged.
        if (string.IsNullOrEmpty(this.lblTotalPrice.text))
        {
            return;
        }
        int price = 0;
        try
        {
            price = int.Parse(this.lblTotalPrice.text);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            return;
        }
        // Red when the total can't be paid in goods.moneyType, otherwise yellow for discounted
        // goods and white for the rest. Affordability takes priority over the discount.
        bool enough = ItemMgr.CheckItemCount(this.goods.moneyType, price, 0, false, 0);
        if (!enough)
        {
            this.lblTotalPrice.color = Color.red;
        }
        else if (this.goods.HasDiscount)
        {
            this.lblTotalPrice.color = Color.yellow;
        }
        else
        {
            this.lblTotalPrice.color = Color.white;
        }
    }

    private void OnBuyGoods()
    {
        int price2;
        if (this.goods.GetGroupBuyRewardItemList() == null)
        {
            // In single mode, an equipment purchase stops before any funds check when
            // CheckEquipLimit(true) returns true.
            if (this.goods.item.ItemType == PrizeType.Equip && PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
            {
                return;
            }
            price2 = this.goods.CurrentPrice * this.curNum;
        }
        else
        {
            price2 = this.goods.GetGroupBuyRewardPrice() * this.curNum;
        }
        // The funds check passes true as its fourth argument, where RefreshPriceColor passes
        // false. When it returns false, nothing is sent and the window stays open.
        bool enough = ItemMgr.CheckItemCount(this.goods.moneyType, price2, 0, true, 0);
        if (enough)
        {
            if (this.goods.GetGroupBuyRewardItemList() != null)
            {
                // The package's reward list is stored on ActivityMgr before the equipment limit
                // check and before the send.
                PluginSingleton<ActivityMgr>.Instance.limitGroupBuyRewardList = this.goods.GetGroupBuyRewardItemList();
                if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
                {
                    return;
                }
                PluginSingleton<ActivityMgr>.Instance.Send_C0ca1_GroupBuyingPurchase(this.goods.gId, this.curNum);
                this.DoClose();
                return;
            }
            else
            {
                // Single-item purchases go through ShopMarketMgr with store type, index, quantity
                // and unique id. Both branches close the window right after sending, without
                // waiting for a reply.
                PluginSingleton<ShopMarketMgr>.Instance.Send_BuySecretStoreGoods(this.goods.storeType, this.goods.goodsIdx, this.curNum, this.goods.uniqueId);
                this.DoClose();
            }
        }
    }

    private void OnSldChange()
    {
        // Inverse of the mapping in SldSelectOne, with truncation: a slider at 0.5 with total 10
        // gives (int)4.5 + 1 = 5, and SldSelectOne then snaps the slider to 4/9.
        int num = (int)(this.sldNum.value * (float)(this.curTotalNum - 1)) + 1;
        num = Mathf.Max(1, num);
        // A zero total forces 0, which SldSelectOne's zero branch handles.
        num = ((this.curTotalNum == 0) ? 0 : num);
        this.lblCurNum.text = num.ToString();
        this.SldSelectOne(num);
    }

    private void OnReduce()
    {
        // The step buttons read the current quantity from the thumb label and leave clamping of
        // the result to SldSelectOne.
        int num = int.Parse(this.lblCurNum.text);
        num--;
        this.SldSelectOne(num);
    }

    private void OnAdd()
    {
        int num = int.Parse(this.lblCurNum.text);
        num++;
        this.SldSelectOne(num);
    }

    /// <summary>
    /// Currency updates only change affordability, so only the price color is refreshed.
    /// </summary>
    private void OnCurrencyChange(CrystalNetClient.NetworkPacket _packet)
    {
        this.RefreshPriceColor();
    }
}
