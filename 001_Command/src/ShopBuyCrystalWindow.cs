/*
 * Runs the crystal recharge shop window. OnPreOpen registers four network handlers and the return
 * button, then asks ShopBuyCrystalMgr for the goods list. The reply rebuilds the VIP header and
 * the item grid from the manager's rechargeInfoList, and later update replies each refresh one
 * part. Rows with a running countdown go into countDownList, and a per-second timer stays
 * registered only while that list has entries, with isBindPro recording the registration. Buy
 * buttons route by recharge type to a confirmation window, a buy-any window, or ProcessBuyCrystal,
 * which stores the order details statically and sends the purchase request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CrystalNetClient;

public class ShopBuyCrystalWindow : BaseWindowWrapper<ShopBuyCrystalWindow>
{
    #region 自动生成
    private UILabelEx lblCurVip;
    private UILabelEx lblNextVip;
    private UISliderEx sldProgress;
    private UILabelEx lblNeed;
    private UILabelEx lblMoreNum;
    private UIButton btnVipInfo;

    private UILabelEx maxLevelTip;
    private GameObject rechargeTitle;
    private UIPanel panel;
    private UITable table;
    private GameObject prefabShopItem;
    private GameObject goRenWu;
    private GameObject goKuangKuang;
    #endregion

    /// <summary>
    /// One crystal reward, prepared in OnInitUIControlLogic and reused for every purchase result;
    /// only its count changes.
    /// </summary>
    private RewardStruct rewardStruct = new RewardStruct();
    private List<RewardStruct> rewardList = new List<RewardStruct>();
    private List<RechargeItemGroup> activityUIList = new List<RechargeItemGroup>();
    /// <summary>
    /// Public so that rows can remove themselves when their countdown ends. It is rebuilt on every
    /// RefreshGrid.
    /// </summary>
    public List<RechargeItemGroup> countDownList = new List<RechargeItemGroup>();
    /// <summary>
    /// True while UpdateBySecond is registered with the per-second timer, which keeps it from being
    /// registered twice.
    /// </summary>
    public bool isBindPro = false;
    /// <summary>
    /// Details of the most recent order, set by ProcessBuyCrystal just before the request is sent.
    /// </summary>
    public static string billTitle;
    public static int rechargeId;
    public static int price = 0;

    protected override void OnClose()
    {
        base.OnClose();
        // The timer is unregistered only if RefreshGrid registered it.
        if (isBindPro)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            isBindPro = false;
        }
    }

    protected override void OnOpen()
    {
        // The frame effect appears only when enRechargeEffect is off. When it is on, RefreshGrid
        // puts an effect on the month-card buy buttons instead.
        if (!PluginSingleton<VersionMgr>.Instance.enRechargeEffect)
        {
            UINormalEffect.BeginEffect(this, "UI_Rechargeinterface_1", goKuangKuang, 0, 0, true);
        }

        UINormalEffect.BeginEffect(this, "UI_Rechargeinterface_2", goRenWu, 0, 0, true);
    }

    protected override void OnPreOpen()
    {
        // The handlers are registered before the goods list is requested, so they are in place for
        // the reply that OnStoreGoodsList handles. OnPreClose removes the same four handlers.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 112, OnStoreGoodsList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 115, OnBuyCrystalRes, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 113, UpdateCrystalGoodsInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 38, OnUpdateVipInfo, false);

        //返回按钮
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        //货币条
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.BUY_CRYSTAL);

        Singleton<ShopBuyCrystalMgr>.Instance.Send_RequireStoreGoodsList();

        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 112, OnStoreGoodsList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 115, OnBuyCrystalRes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 113, UpdateCrystalGoodsInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 38, OnUpdateVipInfo);

        //返回按钮
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        base.OnPreClose();
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        activityUIList.Clear();
        goRenWu = uiPrefab.GetChildControl<Transform>("effect_RenWu").gameObject;
        goKuangKuang = uiPrefab.GetChildControl<Transform>("effect_KuangKuang").gameObject;
        btnVipInfo = uiPrefab.GetChildControl<UIButton>("Btn_CheckVip");
        lblCurVip = uiPrefab.GetChildControl<UILabelEx>("Lbl_VipLevel");
        lblNextVip = uiPrefab.GetChildControl<UILabelEx>("Lbl_VipLevelNext");
        maxLevelTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_MaxLevelTip");
        rechargeTitle = uiPrefab.GetChildControl<Transform>("JapanTitle").gameObject;
        sldProgress = uiPrefab.GetChildControl<UISliderEx>("Slider_vip");
        lblNeed = uiPrefab.GetChildControl<UILabelEx>("Slider_vip/Lbl_Need");
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Item/Panel");
        table = uiPrefab.GetChildControl<UITable>("UISv_Item/Panel/UIGrid");
        prefabShopItem = uiPrefab.GetChildControl<Transform>("UISv_Item/ShopItem_Template").gameObject;
        // The template stays hidden, and RefreshGrid clones it for each row.
        prefabShopItem.SetActive(false);
		lblMoreNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_MoreNum");

        subUIPanels.Add(panel);
        EventDelegate.Set(btnVipInfo.onClick, BaseWindowWrapper<VipWindow>.Open);

        // Crystal rewards use item ID 0. Their quality and name are looked up once here for the
        // reward window.
        rewardStruct.ItemType = PrizeType.Crystal;
        rewardStruct.UniformID = (ushort)PrizeType.Crystal;
        rewardStruct.ItemID = 0;
        rewardStruct.quality = RefUniformItem.GetItemQuality(rewardStruct.ItemType, rewardStruct.ItemID);
        rewardStruct.itemName = RefUniformItem.GetItemName(rewardStruct.ItemType, rewardStruct.ItemID);

    }



    void OnUpdateVipInfo(NetworkPacket _msg)
    {
        //更新精英值，VIP等级
        RefreshVipInfo();
    }

    //更新商品购买信息
    void UpdateCrystalGoodsInfo(NetworkPacket _msg)
    {
        RefreshGrid();
    }

    void OnBuyCrystalRes(NetworkPacket _msg)
    {
        c2g.S_NotifyBuyCrystalResult.data stData = _msg.GetPacketData<c2g.S_NotifyBuyCrystalResult.data>();

        // A res of 0 shows no reward window.
        if (stData.res == 0)
            return;

        rewardList.Clear();
        // The server's rechargeCount becomes the crystal count in the single-entry list passed to
        // the reward window.
        rewardStruct.count = stData.rechargeCount;
        rewardList.Add(rewardStruct);
        BaseWindowWrapper<GetRewardWindow>.Open();

        BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewardList);
    }

    void OnStoreGoodsList(NetworkPacket _msg)
    {
        RefreshWnd();
    }

    private void RefreshWnd()
    {
        RefreshVipInfo();
        RefreshGrid();
    }

    void RefreshVipInfo()
    {
        if (PluginSingleton<VersionMgr>.Instance.openVipView)
        {
            lblCurVip.gameObject.SetActive(true);
            btnVipInfo.gameObject.SetActive(true);
            sldProgress.gameObject.SetActive(true);
            rechargeTitle.SetActive(false);

            RefVIP cfg = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
            lblCurVip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(cfg.VIPLevel);
            if (maxLevelTip != null)
                NGUITools.SetActive(maxLevelTip.gameObject, cfg.IsMaxLv);
            lblNextVip.SetActive(!cfg.IsMaxLv);
			lblMoreNum.SetActive(!cfg.IsMaxLv);
            if (cfg.IsMaxLv)
            {
                lblNeed.text = string.Empty;
            }
            else
            {
                RefVIP next_cfg = RefVIP.GetRefVIPInfo(cfg.VIPLevel + 1);
                lblNextVip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(next_cfg.VIPLevel);
                lblNeed.text = string.Format("{0}/{1}", PluginSingleton<PlayerInforMgr>.Instance.vipExp, next_cfg.Amount);
                // Progress is measured from the current level's Amount. For example, Amount 100,
                // next Amount 300 and vipExp 150 give a slider value of 50 / 200 = 0.25, lblNeed
                // 150/300 and lblMoreNum 200 - 50 = 150.
                sldProgress.value = (float)(PluginSingleton<PlayerInforMgr>.Instance.vipExp - cfg.Amount) / (float)(next_cfg.Amount - cfg.Amount);
                lblMoreNum.text = (next_cfg.Amount - cfg.Amount - (PluginSingleton<PlayerInforMgr>.Instance.vipExp - cfg.Amount)).ToString();
            }
        }
        else {
            // With the VIP view off, all VIP controls are hidden and the plain recharge title is
            // shown instead.
            if (maxLevelTip != null)
                NGUITools.SetActive(maxLevelTip.gameObject, false);
            lblCurVip.gameObject.SetActive(false);
            lblNextVip.gameObject.SetActive(false);
	    lblMoreNum.SetActive(false);
            btnVipInfo.gameObject.SetActive(false);
            sldProgress.gameObject.SetActive(false);
            rechargeTitle.SetActive(true);
        }
    }

    void RefreshGrid()
    {
        // A missing or empty list leaves both the grid and the timer as they are.
        if (Singleton<ShopBuyCrystalMgr>.Instance.rechargeInfoList == null ||
            Singleton<ShopBuyCrystalMgr>.Instance.rechargeInfoList.Count == 0)
            return;
        List<RechargeInfo> rechargeInfoList = Singleton<ShopBuyCrystalMgr>.Instance.rechargeInfoList;
        int rechargeCount = rechargeInfoList.Count;
         countDownList.Clear();
        for (int i = 0; i < rechargeCount; i++)
        {
            RechargeInfo rechargeInfo = rechargeInfoList[i];
            // Rows are reused by index, and a new row is cloned from the template only when the
            // list has grown past the existing rows. Extra rows are hidden after the loop.
            if (activityUIList.Count <= i)
            {
                GameObject go = NGUITools.AddChild(table.gameObject, prefabShopItem);
                RechargeItemGroup group = new RechargeItemGroup();
                group.InitGroup(go);
                activityUIList.Add(group);
            }
            // One-cent offers are hidden once buyedCount reaches amount; every other type is
            // shown.
            activityUIList[i].Show(rechargeInfo.rechargeType == ERechargeActivities.oneCents ?
                rechargeInfo.buyedCount < rechargeInfo.amount : true);
            activityUIList[i].SetGroupValue(rechargeInfo);
            // rechargeInfo is declared inside the loop, so each button's closure keeps its own
            // entry. Set also replaces the handler from a previous refresh instead of adding a
            // second one.
            EventDelegate.Set(activityUIList[i].btnBuy.onClick, () =>
                {
                    OnBuy(rechargeInfo);
                });
            // fixedTime is read after SetGroupValue, which zeroes it for expired or sold-out rows,
            // so only live countdowns are ticked.
            if (activityUIList[i].fixedTime > 0)
                countDownList.Add(activityUIList[i]);
        }

        for (int i = rechargeCount; i < activityUIList.Count; i++)
        {
            activityUIList[i].Show(false);
        }
        // The timer is registered when the first countdown appears and unregistered when a refresh
        // finds none. If rows empty the list by reaching zero, the timer stays registered until
        // the next refresh or close.
        if (!isBindPro && countDownList.Count > 0)
        {
            OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            isBindPro = true;
        }
        if (isBindPro && countDownList.Count <= 0)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            isBindPro = false;
        }

        // Asks the table to lay out the shown rows again.
        table.repositionNow = true;

        if (PluginSingleton<VersionMgr>.Instance.enRechargeEffect)
        {
            for (int i = 0; i < rechargeCount; i++)
            {
                if (rechargeInfoList[i].monthCardType == MonthCardType.MonthCard
                    || rechargeInfoList[i].monthCardType == MonthCardType.MonthAndWeekCard)
                {
                    UINormalEffect.BeginEffect(this, "UI_Rechargeinterface_EN_1", activityUIList[i].btnBuy.gameObject, 0, 0, false);
                }
            }
        }
    }

    void UpdateBySecond(object[] _objs)
    {
        // The loop walks backwards because OnCountDown can remove the current row from
        // countDownList.
        for (int i = countDownList.Count - 1; i >= 0; i--)
        {
            RechargeItemGroup group = countDownList[i];
            group.OnCountDown();
        }
    }

    void OnBuy(RechargeInfo _rechargeInfo)
    {
        // One-cent and buy-any offers go through their own windows. Every other type goes straight
        // to ProcessBuyCrystal with its listed price and title.
        if (_rechargeInfo.rechargeType == ERechargeActivities.oneCents)
        {
            BaseWindowWrapper<CrystalSureBuyWindow>.instance.OpenWnd(_rechargeInfo);
        }
        else if (_rechargeInfo.rechargeType == ERechargeActivities.buyAny)
        {
            BaseWindowWrapper<BuyAnyCrystalWindow>.instance.OpenWindow(_rechargeInfo);
        }
        else
        {
            ProcessBuyCrystal(_rechargeInfo, _rechargeInfo.price, GameMessage.GetLang(_rechargeInfo.title, _rechargeInfo.amount));
        }
    }

    public void ProcessBuyCrystal(RechargeInfo _rechargeInfo, int _price, string _title)
    {
        // An ouput offer with more remainDays than buyAgainRemainDays is refused with a fading
        // tip, and no request is sent.
        if (_rechargeInfo.rechargeType == ERechargeActivities.ouput &&
            _rechargeInfo.remainDays > _rechargeInfo.buyAgainRemainDays)
        {
            string msg = string.Format(GameMessage.GetLang("RechargeReturnBenefitTips"),
                _rechargeInfo.amount, _rechargeInfo.buyAgainRemainDays);
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, msg);
            return;
        }
        // The order details are kept in static fields, which can be read without a window
        // instance.
        price = _price;
        billTitle = _title;
        rechargeId = _rechargeInfo.ID;
        string appKey = null;
        string partnerID = null;
        bool isTencent = false;
			appKey = "YOUR_SUPERSDK_APP_KEY";
			partnerID = "SuperSDKForAndroid";

        // The last request argument is 1, except for buy-any offers, where it carries the chosen
        // _price.
        int monthFake = 1;
        if (_rechargeInfo.rechargeType == ERechargeActivities.buyAny)
            monthFake = _price;
        if (!isTencent)
        {
            Singleton<ShopBuyCrystalMgr>.Instance.Send_RequestBuyCrystal(_rechargeInfo.ID, appKey, partnerID, _rechargeInfo.activity, monthFake);
        }
        else {
            if (!Singleton<ShopBuyCrystalMgr>.Instance.canBuy)
            {
                GameMessage.ShowMessage("OrderBeingProcessed");
                return;
            }
            if (Singleton<ShopBuyCrystalMgr>.Instance.balance < price)
            {
                Singleton<ShopBuyCrystalMgr>.Instance.Send_RequestBuyCrystal(_rechargeInfo.ID, appKey, partnerID, _rechargeInfo.activity, monthFake);
            }
            else
                Singleton<ShopBuyCrystalMgr>.Instance.TryBuyCrystalForTencent(_rechargeInfo.ID, _price);
        }
    }
}
