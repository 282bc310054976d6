/*
 * Fills a shop goods cell from a StoreGoods: name, discount badge, original and discounted prices,
 * currency icon, sold-out mask, tip text and an inner BagItemGroup for the item icon. InitGroup
 * must run first, because it caches the starting colors of the price and tip labels so that
 * ClearGroup can restore them. SetItemGroupValue clears the cell, renames its root so cells sort
 * by store-specific keys, fills everything, then calls RefreshRemainTime and RefreshPriceColor.
 * Those two can be called again later to update the timer and the affordability colors. Clicking
 * an unsold cell opens a buy window.
 */
using UnityEngine;

public class ShopItemGroup : UIGroup
{
    public UILabelEx lblItemName;

    public UILabelEx lblDisCount;

    public UISprite sptSelloutFlag;

    public UISprite sptMoneyType;

    public UILabelEx lblPrice_1;

    public UILabelEx lblPrice_2;

    public UILabelEx lblTip;

    public BagItemGroup itemGroup;

    public StoreGoods goods;

    private Color origColor;

    private Color origColor_Tip;

    public int uniqueId;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        lblItemName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        lblDisCount = _parent.GetChildControl<UILabelEx>("Lbl_DisCount");
        sptSelloutFlag = _parent.GetChildControl<UISprite>("Spt_LockMask");
        sptMoneyType = _parent.GetChildControl<UISprite>("Spt_Cost/Spt_CostIcon");
        lblPrice_1 = _parent.GetChildControl<UILabelEx>("Spt_Cost/Lbl_Cost");
        // Both price labels are later reset to this one color.
        origColor = lblPrice_1.color;
        lblPrice_2 = _parent.GetChildControl<UILabelEx>("Lbl_DisCost");
        lblTip = _parent.GetChildControl<UILabelEx>("Lbl_Tip");
        origColor_Tip = lblTip.color;
        itemGroup = new BagItemGroup();
        itemGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_Item").gameObject);
        // The inner item's collider is disabled so that it does not take clicks itself.
        itemGroup.parent.GetComponent<BoxCollider>().enabled = false;
    }
    protected override void ClearGroup()
    {
        base.ClearGroup();
        lblItemName.text = string.Empty;
        lblDisCount.SetActive(false);
        lblPrice_1.text = string.Empty;
        lblPrice_2.text = string.Empty;
        lblPrice_1.color = origColor;
        lblPrice_2.color = origColor;
        lblTip.text = string.Empty;
        lblTip.color = origColor_Tip;
        RefIcon.SetSprite(sptMoneyType, string.Empty);
        goods = null;
    }

    /// <summary>
    /// Always clears first; a null goods hides the cell.
    /// </summary>
    public virtual void SetItemGroupValue(StoreGoods _goods)
    {
        ClearGroup();
        if (_goods == null)
        {
            parent.SetActive(false);
            return;
        }
        uniqueId = _goods.uniqueId;
        goods = _goods;
        int lefttime = _goods.GetRemainTime();
        // Root names act as sort keys. Limit stores put the sold-out flag first, then the
        // zero-padded remaining time and id, so count 0, time 120 and id 7 give
        // "1_0000000120_0000000007". Card and equip stores put the card or equipment itself (0)
        // before other goods (1).
        switch (_goods.storeType)
        {
            case StoreType.STORE_PRIVILEGE:
                this.parent.name = _goods.gId.ToString("D10");
                break;
            case StoreType.SOTRE_LIMIT:
            case StoreType.STORE_LIMIT_TIME:
                this.parent.name = string.Format("{0}_{1:D10}_{2:D10}",(_goods.item.count==0?1:0),lefttime, _goods.uniqueId);
                break;
            case StoreType.STORE_CARD:
                int tmpSortIndex = goods.item.uniformData.ItemType == PrizeType.Card ? 0 : 1;
                this.parent.name = string.Format("{0}{1}", tmpSortIndex, _goods.uniqueId);
                break;
            case StoreType.STORE_EQUIP:
                int sortIndex = goods.item.uniformData.ItemType == PrizeType.PRIZE_EQUIPMENT ? 0 : 1;
                this.parent.name = string.Format("{0}{1}", sortIndex, _goods.uniqueId);
                break;
            default:
                this.parent.name = _goods.uniqueId.ToString("D10");
                break;
        }
        int tmpPrice = _goods.CurrentPrice;
        bool isTimeDiscount = _goods.CheckHasTimeLimitDiscount();
        bool isDiscount = _goods.HasDiscount;
        bool isPrivilegeStore = _goods.storeType == StoreType.STORE_PRIVILEGE;
        bool isLimitStore = goods.CheckIsLimitStore();

        // The time-limited discount text is set first. Limit-time stores and discounted limit
        // stores override it, and privilege stores override it again below.
        lblDisCount.SetActive(isTimeDiscount);
        lblDisCount.text = string.Format(GameMessage.GetLang("$Win_ShopMarket_DisCount"));
        if (_goods.storeType == StoreType.STORE_LIMIT_TIME)
        {
            lblDisCount.SetActive(true);
            lblDisCount.text = string.Format( GameMessage.GetLang("LimitTime"));
        }
        else if (_goods.storeType == StoreType.SOTRE_LIMIT)
        {
            if (isDiscount)
            {
                lblDisCount.SetActive(true);
                lblDisCount.text = string.Format( GameMessage.GetLang("$Win_Act_TimeLimitDiscount"));
            }
        }
        lblPrice_2.SetActive(isDiscount);
        // Privilege prices are shown per goods. Other stores multiply by the item count, so a
        // price of 20 for 5 items shows 100.
        if (isDiscount)
        {
            if (isPrivilegeStore)
            {
                lblPrice_1.text = _goods.origPrice.ToString();
                lblPrice_2.text = tmpPrice.ToString();
            }
            else
            {
                lblPrice_1.text = (_goods.origPrice * _goods.item.count).ToString();
                lblPrice_2.text = (tmpPrice * _goods.item.count).ToString();
            }
        }
        else
        {
            if (isPrivilegeStore)
            {
                lblPrice_1.text = tmpPrice.ToString();
            }
            else
            {
                lblPrice_1.text = (tmpPrice * _goods.item.count).ToString();
            }
        }
        lblItemName.text = _goods.item.itemName;
        itemGroup.SetData(_goods.item);
        // Counts above 99999 use the smaller font.
        itemGroup.itemNumber.fontSize = _goods.item.count > 99999 ? 32 : 40;
        bool issellout = _goods.item.count == 0;
        sptSelloutFlag.gameObject.SetActive(issellout);
        lblTip.SetActive(isPrivilegeStore || isLimitStore);
        if (isPrivilegeStore)
        {
            RefVIP vipref = RefVIP.GetRefFromPrivilegeGiftGood(goods.gId);
            if (vipref != null)
            {
                lblTip.text = string.Format(GameMessage.GetLang("PrivilegeStoreVipTip", vipref.VIPLevel));
                this.parent.SetActive(!issellout);
                // Badge visibility depends on CheckConsumeVipLimit for the gift's VIP level.
                lblDisCount.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(vipref.VIPLevel, false));
                lblDisCount.text = GameMessage.GetLang("PrivateGiftCanBuy");
            }
        }
        RefreshRemainTime();
        // The count is hidden for privilege goods, overriding what BagItemGroup.SetData set.
        itemGroup.itemNumber.gameObject.SetActive(!isPrivilegeStore);
        RefIcon.SetSprite(sptMoneyType, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(_goods.moneyType));
        RefreshPriceColor();
        if (!issellout)
        {
            // Privilege goods with more than one item open the quantity buy window; all other
            // goods open the confirm window. No click handler is set here for sold-out goods.
            SetOnClickCall(() =>
            {
                if (isPrivilegeStore && _goods.item.count > 1)
                {
                    BaseWindowWrapper<BuyWindow>.instance.OpenWnd(_goods);
                }
                else
                {
                    BaseWindowWrapper<SureBuyWindow>.instance.OpenWnd(_goods);
                }
                
            }, false);
        }
        // This final assignment decides visibility over the earlier privilege-store one: a cell
        // stays visible unless it is sold out and not daily-refreshed.
        parent.SetActive(!issellout || _goods.isDailyRefresh);
    }

    /// <summary>
    /// Acts only on limit-store goods, and blanks the tip for sold-out ones without touching its
    /// color. A time of zero or less shows the expire text, a time above 43200000 shows nothing,
    /// and anything else shows the formatted remaining time.
    /// </summary>
    public void RefreshRemainTime()
    {
        if(goods == null)
        {
            return;
        }
        if (!goods.CheckIsLimitStore())
        {
            return;
        }
        if (goods.item.count == 0)
        {
            lblTip.text = string.Empty;
            return;
        }
        int lefttime = goods.GetRemainTime();
        if (lefttime <= 0)
        {
            lblTip.text = GameMessage.GetLang("StoreGoodsExpire");
        }
        else if (lefttime > 43200000)
        {
            lblTip.text = string.Empty;
        }
        else
        {
            lblTip.text = GameMessage.GetLang("RemainBuyTime", TimeUtil.SecondsToTime_Twe(lefttime));
        }
        // Green above 3600 and red otherwise, set even when the text above is blank.
        lblTip.color = lefttime > 3600 ? Color.green : Color.red;
    }

    /// <summary>
    /// Reads the shown total back from the price label, using the discounted one when the goods is
    /// discounted, and asks ItemMgr whether that much of the currency is held. Unaffordable prices
    /// turn red, affordable discounted prices turn yellow, and affordable full prices get the
    /// original color. Empty or unparseable text leaves the color unchanged, and a parse failure
    /// logs an error.
    /// </summary>
    public virtual void RefreshPriceColor()
    {
        if(goods==null)
        {
            return;
        }
        UILabelEx priceLable = null;
        bool isDiscount = goods.HasDiscount;
        if(isDiscount)
        {
            priceLable = lblPrice_2;
        }
        else
        {
            priceLable = lblPrice_1;
        }
        if (string.IsNullOrEmpty(priceLable.text))
        {
            return;
        }
        int itemCnt = 0;
        try
        {
            itemCnt = int.Parse(priceLable.text);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return;
        }
        bool ret = ItemMgr.CheckItemCount(goods.moneyType, itemCnt, 0, false);
        if (!ret)
        {
            priceLable.color = Color.red;
            return;
        }
        else
        {
            if (goods.HasDiscount)
            {
                priceLable.color = Color.yellow;
            }
            else
            {
                priceLable.color = origColor;
            }
        }
        
        
    }
}
