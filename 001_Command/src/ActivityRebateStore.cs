/*
 * Shows the rebate store activity: its date range, the daily discount hours, a text naming the
 * store, the item types on discount and the rate, and a button that opens that store. Panel data
 * is requested on open only when ActivityMgr reports pending activity work for the discount state.
 * Its reply, like any later one, calls Refresh, which rebuilds every label from ActivityMgr's
 * rebate store info. The Go button gets an effect while the discount is active.
 */
using CrystalNetClient;
using c2g;
using core;
using UnityEngine;

public class ActivityRebateStore : ActivitySubWindow 
{
	UILabelEx time;
    UILabelEx lblRebateTime;
	UIButtonEx btnGoTo;
    UILabelEx lblActDesc;
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        lblRebateTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_DiscountTime");
        lblRebateTime.text = string.Empty;
		btnGoTo = uiPrefab.GetChildControl<UIButtonEx>("Btn_Go");
        lblActDesc = uiPrefab.GetChildControl<UILabelEx>("Spt_LeftBg/Lbl_NewName");
		EventDelegate.Set(btnGoTo.onClick, OnGoToShopMarket);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 44, S0c2c_RebateStorePanel);
		// When nothing is pending, no request is sent and the labels keep whatever they last
		// showed.
		if(PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.ACT_DISCOUNT_STATE))
		{
			PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(1011);
		}
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 44, S0c2c_RebateStorePanel);
	}
    RebateStoreInfo info;
	protected override void Refresh()
	{
        base.Refresh();
		info = PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo;
        // European date format passes month names and days without hours. The other format also
        // passes the hours.
        if (PluginSingleton<VersionMgr>.Instance.europeandateformat)
        {
            time.text = GameMessage.GetLang("$Win_Act_Time", (EURMonth)this.info.beginTime.Month, this.info.beginTime.Day, (EURMonth)this.info.endTime.Month, this.info.endTime.Day);
        }
        else
        {
            time.text = GameMessage.GetLang("$Win_Act_Time", this.info.beginTime.Month, this.info.beginTime.Day, this.info.beginTime.Hour, this.info.endTime.Month, this.info.endTime.Day, this.info.endTime.Hour);
        }

        string beginTimeStr = "{0}:00--{1}:00";
        // Only the hours are shown. For example, a rebate from 20 to 22 gives "20:00--22:00".
        lblRebateTime.text = string.Format(beginTimeStr, info.beginRebate.Hour, info.endRebate.Hour);

        //文字描述
        StoreType storeType = PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.storeType;
        int rate = PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.discount;
        string storeName = GameMessage.GetLang("ShopName_" + storeType);
        if (PluginSingleton<VersionMgr>.Instance.enSecretShopType)
        {
            switch (storeType)
            {
                case StoreType.HERO_STORE: storeName = GameMessage.GetLang("$Win_ShopMarket_HeroShop"); break;
                case StoreType.SUIT_STORE: storeName = GameMessage.GetLang("$ShopMarket_EquipShopT"); break;
            }
        }

        //字串含义为折扣物品种类
        string discountName = string.Empty;
        foreach (int goodType in PluginSingleton<ActivityMgr>.Instance.rebateStoreInfo.goodTypes)
        {
            DiscountType disType = (DiscountType)goodType;
            // Type names are joined with "、", with no separator before the first one.
            discountName += discountName.Length == 0 ? GameMessage.GetLang("DiscountItemTypeName_" + disType) : "、" + GameMessage.GetLang("DiscountItemTypeName_" + disType);
        }

        // The discount is in tenths. For example, 80 shows as "8" and 85 shows as "8.5".
        string rateValue = rate % 10 == 0 ? (rate / 10).ToString() : (rate / 10f).ToString("0.0");

        if(PluginSingleton<VersionMgr>.Instance.krRebateShowType)
        {
            // In this mode the shown value is the percentage taken off instead. For example, 80
            // shows as "20".
            rateValue = (100 - rate).ToString();
        }
        
        string desStr = string.Format(GameMessage.GetLang("Act_DisCount_Tip"), storeName, discountName, rateValue);
        lblActDesc.text = desStr;

        //特效
		if (info.IsDiscountTime)
		{
			UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_1", btnGoTo.gameObject, true);
		}
		else
		{
			UIWidgetEffect.StopEffect(btnGoTo.gameObject);
		}
	}

	void OnGoToShopMarket()
	{
		// info stays null until the first Refresh, so clicks before any data arrives are ignored.
		if(info == null)
			return;
		DefaultOpen.OpenMarketShopWindow(info.storeType);
	}

    void S0c2c_RebateStorePanel(NetworkPacket _msg)
    {
        Refresh();
    }
}
