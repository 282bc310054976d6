/*
 * Keeps the crystal shop's goods and the payment state in step with server packets. Init binds (9,
 * n) packets to handlers on ProtolHandler, and requests go out through Launch.session.Send. A
 * goods-list reply rebuilds table, drops month cards that are not buyable again, and CompareTable
 * rebuilds rechargeInfoList, the display order; single-goods updates patch the same table.
 * Purchase replies hand strings to ThirdPlatformMgr, balance replies update balance and canBuy,
 * and a balance reply can chain straight into a purchase attempt.
 */
using System;
using core;
using UnityEngine;
using System.Collections.Generic;
using c2g;

/// <summary>
/// 购买水晶管理器
/// </summary>
public class ShopBuyCrystalMgr : Singleton<ShopBuyCrystalMgr>
{
    /// <summary>
    /// 首充信息
    /// </summary>
    public bool isFirstBuyCrystal;

    public string activiteName;
    // 账户余额
    public int balance;
    //是否可以交易
    public bool canBuy;

    /// <summary>
    /// Display order built by CompareTable: super card, then general card, then the sorted
    /// rechargeInfoList2 entries.
    /// </summary>
    public List<RechargeInfo> rechargeInfoList = new List<RechargeInfo>();
    //充值界面下半部分的item，经过排序
    public List<RechargeInfo> rechargeInfoList2 = new List<RechargeInfo>();
    /// <summary>
    /// Shown goods keyed by goods ID; rebuilt by OnStoreGoodsList and patched by
    /// UpdateCrystalGoodsInfo.
    /// </summary>
    public Dictionary<int, RechargeInfo> table = new Dictionary<int, RechargeInfo>();

    /// <summary>
    /// First-recharge rewards from UpdateFirstBuyCrystal, kept as parallel ID and count lists.
    /// </summary>
    public List<int> itemIDList = new List<int>();
    public List<int> itemCountList = new List<int>();

    /// <summary>
    /// Run by S0980_getBalanceForTencent on a successful balance reply; a failed reply clears the
    /// list.
    /// </summary>
    public List<EventDelegate> GetTencentPayBalanceCallback = new List<EventDelegate>();

    /// <summary>
    /// Must run before any of the replies below can be handled, since it binds each packet pair to
    /// its handler method.
    /// </summary>
    public void Init()
    {
        rechargeInfoList.Clear();

        
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 112, OnStoreGoodsList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 113, UpdateCrystalGoodsInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 114, OnBuyCrystal, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 120, UpdateFirstBuyCrystal, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 116, S0974_NotifyBuyCrystal, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 122, S097A_NaverNotifyBuyCrystal, true);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 128, S0980_getBalanceForTencent, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(9, 129, S0981_tryBuyCrystalForTencent, true);

        activiteName = GameMessage.GetLang("RechargeRecomend");
    }
    /// <summary>
    /// Unbinds handlers using the same packet pair and method that Init used.
    /// </summary>
    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 112, OnStoreGoodsList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 113, UpdateCrystalGoodsInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 114, OnBuyCrystal);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 120, UpdateFirstBuyCrystal);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 122, S097A_NaverNotifyBuyCrystal);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 128, S0980_getBalanceForTencent);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(9, 129, S0981_tryBuyCrystalForTencent); 
    }

    /// <summary>
    /// 请求购买灵玉的商店-灵玉商店
    /// </summary>
    public void Send_RequireStoreGoodsList()
    {
        // The reply is handled by OnStoreGoodsList; the request carries the current platform's
        // charge name from ThirdPlatformMgr.
        Launch.session.Send(c2g.make_C0970_CrystalGoodsList.Make(PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName()));
    }

    /// <summary>
    /// 请求购买商品
    /// </summary>
    public void Send_RequestBuyCrystal(int goodsId,string appID,string zoneID,int _activity,int _amount)
    {
        Launch.session.Send(make_C0972_RequestBuyCrystal.Make(goodsId,appID,zoneID,_activity,_amount));
    }


    /// <summary>
    /// The nine session strings come from GetTencentPayBalance, which takes them from the SDK
    /// config in this order. The reply's showRechargeRes decides whether a purchase request
    /// follows.
    /// </summary>
    public void Send_C0980_getBalanceForTencent(string sessionID,string sessionType,string openid, string openkey, string payToken, string pf, string pfkey,string appid,string appkey,int showRechargeRes)
    {
        Launch.session.Send(make_C0980_getBalanceForTencent.Make(sessionID,sessionType,openid, openkey, payToken, pf, pfkey,appid,appkey,showRechargeRes));
    }

    public void Send_C0981_tryBuyCrystalForTencent(int goodsID,string sessionID, string sessionType, string openid, string openkey, string payToken, string pf, string pfkey, string appid, string appkey,int money)
    {
        Launch.session.Send(make_C0981_tryBuyCrystalForTencent.Make(goodsID,sessionID, sessionType, openid, openkey, payToken, pf, pfkey, appid, appkey,money));
    }

    /// <summary>
    /// 接收购买灵玉的商店数据 , Send_RequireStoreGoodsList
    /// </summary>
    /// <param name="_msg">packet</param>
    private void OnStoreGoodsList(CrystalNetClient.NetworkPacket _msg)
    {
        // Rebuilds table and rechargeInfoList2 from scratch. Goods of type ERechargeActivities.필리핀
        // are skipped unless ClientVersionMgr.CheckOpenRechargeBuyAny allows them. Only
        // REC_TYPE_BUY goods go into rechargeInfoList2; month cards reach the display list only
        // through CompareTable's fixed first slots.
        S_CrystalGoodsList.data data = _msg.GetPacketData<S_CrystalGoodsList.data>();
        table.Clear();

        rechargeInfoList2.Clear();
        for (int i = 0; i < data.list.Count; i++)
        {
            CrystalGoodsInfo.data info = data.list[i];
            RechargeInfo rcgInfo = new RechargeInfo();
            rcgInfo.SetData(info,data.serverTime);

            if (rcgInfo.rechargeType == ERechargeActivities.필리핀
                && !Singleton<ClientVersionMgr>.Instance.CheckOpenRechargeBuyAny())
                continue;

            table.Add(rcgInfo.ID, rcgInfo);

            if (rcgInfo.monthCardType == MonthCardType.REC_TYPE_BUY)
            {
                rechargeInfoList2.Add(rcgInfo);
            }
        }

        //判断是否包含已购买的月卡
        if (table.ContainsKey(RechargeInfo.superCardGoodsID) && table[RechargeInfo.superCardGoodsID].buyedCount > 0)
        {
            table.Remove(RechargeInfo.superCardGoodsID);
        }

        // The super card above is dropped once bought at all. The general card is dropped only
        // while more days remain than buyAgainRemainDays: 20 days left with a threshold of 5 hides
        // it, and 3 days left keeps it.
        if (table.ContainsKey(RechargeInfo.generalCardGoodsID) && table[RechargeInfo.generalCardGoodsID].buyedCount > 0 && table[RechargeInfo.generalCardGoodsID].remainDays > table[RechargeInfo.generalCardGoodsID].buyAgainRemainDays)
        {
            table.Remove(RechargeInfo.generalCardGoodsID);
        }

        CompareTable(table);
    }
    /// <summary>
    /// * **更新灵玉商店数据**
    /// </summary>
    /// <param name="_msg">packet</param>
    private void UpdateCrystalGoodsInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // Only the first activitieType entry is checked against the 필리핀 filter. A goods ID not in
        // table is ignored, except the general card, which is re-added as the shared
        // RechargeInfo.generalCard instance before being updated. rechargeInfoList2 is not
        // touched; its entries are the same objects as in table, so they see the update.
        S_UpdateCrystalGoodsInfo.data data = _msg.GetPacketData<S_UpdateCrystalGoodsInfo.data>();
        ERechargeActivities activityType = (ERechargeActivities)data.info.activitieType[0];
        if (activityType == ERechargeActivities.필리핀
            && !Singleton<ClientVersionMgr>.Instance.CheckOpenRechargeBuyAny())
            return;
        if (!table.ContainsKey(data.goodsId))
        {
            if (data.goodsId == RechargeInfo.generalCardGoodsID)
            {
                table.Add(data.goodsId, RechargeInfo.generalCard);
            }
           
        }

        RechargeInfo temp = null;
        if (table.TryGetValue(data.goodsId, out temp))
        {
            temp.SetData(data.info, data.serverTime);
        }

        //判断是否包含已购买的月卡
        if (table.ContainsKey(RechargeInfo.superCardGoodsID) && table[RechargeInfo.superCardGoodsID].buyedCount > 0)
        {
            table.Remove(RechargeInfo.superCardGoodsID);
        }

        if (table.ContainsKey(RechargeInfo.generalCardGoodsID) && table[RechargeInfo.generalCardGoodsID].buyedCount > 0 && table[RechargeInfo.generalCardGoodsID].remainDays > table[RechargeInfo.generalCardGoodsID].buyAgainRemainDays)
        {
            table.Remove(RechargeInfo.generalCardGoodsID);
        }

        CompareTable(table);
    }
    /// <summary>
    /// *** 请求购买水晶***
    /// </summary>
    /// <param name="_msg"></param>
    private void OnBuyCrystal(CrystalNetClient.NetworkPacket _msg)
    {
        S_RequestBuyCrystal.data data = _msg.GetPacketData<S_RequestBuyCrystal.data>();
        // A res of 0 is logged and dropped. Otherwise the account, order ID, the window's bill
        // title and price, and the goods ID are joined with underscores for
        // ThirdPlatformMgr.processPlatformPay.
        if (data.res == 0)
        {
            Debug.LogError("data.res = " + data.res);
            return;
        }
        RechargeInfo curRecharge = table[data.goodsId];

        string reqBuyCrystalInfo = string.Format("{0}_{1}_{2}_{3}_{4}",BaseWindowWrapper<MainWindow>.instance.accountMSG,data.orderId,ShopBuyCrystalWindow.billTitle,ShopBuyCrystalWindow.price,data.goodsId);

        UnityEngine.Debug.LogError(reqBuyCrystalInfo);

        PluginSingleton<ThirdPlatformMgr>.Instance.processPlatformPay(reqBuyCrystalInfo);
    }

    /// <summary>
    /// 返回是否首充成功
    /// </summary>
    /// <param name="_msg"></param>
    private void UpdateFirstBuyCrystal(CrystalNetClient.NetworkPacket _msg)
    {
        S_RequestFirstRecharge.data data = _msg.GetPacketData<S_RequestFirstRecharge.data>();
        // isFirstBuyCrystal is true when firstRecharge is 0.
        isFirstBuyCrystal = data.firstRecharge == 0;
        
        // 首充购买成功，首充按钮文字隐藏掉
        if (isFirstBuyCrystal)
        {
            BaseWindowWrapper<MainWindow>.instance.OnSetFirstBuyBtnInfo(false);
        }

        // An empty reward list leaves the previous itemIDList and itemCountList untouched.
        if (data.reward.Count == 0)
        {
            Debug.LogError("S->C S0978首充信息中奖品列表为空");
            return;
        }

        itemIDList.Clear();
        itemCountList.Clear();
        for (int i = 0; i < data.reward.Count; i++)
        {
            itemIDList.Add(data.reward[i].itemID);
            itemCountList.Add(data.reward[i].count);
        }
    }


    private void S0974_NotifyBuyCrystal(CrystalNetClient.NetworkPacket _msg)
    {
        S_NotifyBuyCrystal.data data = _msg.GetPacketData<S_NotifyBuyCrystal.data>();
        string signedData = data.signedData;
        string signature = data.signature;

        // Purchase result, signed data and signature go to getSDKConfig as one string with its own
        // fixed prefix.
        string notifyInfo = "2_" + data.res + "_" + "signedData=" + signedData + "signature=" + signature;

        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(notifyInfo);
    }

    private void S097A_NaverNotifyBuyCrystal(CrystalNetClient.NetworkPacket _msg)
    {
        S_NaverNotifyBuyCrystal.data data = _msg.GetPacketData<S_NaverNotifyBuyCrystal.data>();
        string productCode = data.productCode;
     
        // The product code is forwarded to getSDKConfig with a different fixed prefix.
        string notifyInfo = "13_" + productCode;

        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(notifyInfo);
    }

    public void S0980_getBalanceForTencent(CrystalNetClient.NetworkPacket _msg)
    {
        S_getBalanceForTencent.data data = _msg.GetPacketData<S_getBalanceForTencent.data>();
        Debug.LogError("<S0980_getBalanceForTencent>\t\tdata.ret:  " + data.ret+ "\t\tdata.balance :  " + data.balance + "\t\tdata.canBuy: " + data.canBuy +"\t\tdata.showRechargeRes: "+ data.showRechargeRes);
        // Only ret == 1 updates balance and canBuy and runs the callbacks. Any other ret clears
        // the callbacks without running them.
        if (data.ret == 1)
        {
            balance = data.balance;
            canBuy = data.canBuy == 1;

            //如果不为空，执行更新腾讯支付信息的相关回调，回调不为空需要在使用完毕后清除掉，不然会叠加
            EventDelegate.Execute(GetTencentPayBalanceCallback);
            // A value of 1 goes straight on to a purchase for ShopBuyCrystalWindow.rechargeId and
            // price, so those static fields must be set before GetTencentPayBalance(1) is called.
            if (data.showRechargeRes == 1)
            {
                Singleton<ShopBuyCrystalMgr>.Instance.TryBuyCrystalForTencent(ShopBuyCrystalWindow.rechargeId, ShopBuyCrystalWindow.price);
            }
        }
        else
        {
            GetTencentPayBalanceCallback.Clear();
        }
            
    }

    public void S0981_tryBuyCrystalForTencent(CrystalNetClient.NetworkPacket _msg)
    {
        S_tryBuyCrystalForTencent.data data = _msg.GetPacketData<S_tryBuyCrystalForTencent.data>();
        Debug.LogError("<S0981_tryBuyCrystalForTencent>\t\tdata.ret:  " + data.ret+ "\t\tdata.balance :  " + data.balance + "\t\tdata.canBuy: " + data.canBuy);
        // Same ret == 1 rule as the balance reply, but with no callbacks and no chained request.
        if (data.ret == 1)
        {
            balance = data.balance;
            canBuy = data.canBuy == 1;
        }

    }


    /// <summary>
    /// 升级月卡的时候重新剩余天数
    /// </summary>
    public int GetGeneralCardRemainDays()
    {
        return RechargeInfo.generalCardRemainDays;
    }

    /// <summary>
    /// 将购买灵石面板上半部分的year和month信息与下半部分item列表进行组合
    /// </summary>
    /// <param name="_table"></param>
    private void CompareTable(Dictionary<int, RechargeInfo> _table)
    {
        // The super card comes first and the general card second, each only if still in _table.
        // rechargeInfoList2 is sorted in place by RechargeInfo.ComparerInstance before it is
        // appended.
        rechargeInfoList.Clear();

        if (_table.ContainsKey(RechargeInfo.superCardGoodsID))
        {
            rechargeInfoList.Add(_table[RechargeInfo.superCardGoodsID]);
        }
        if (_table.ContainsKey(RechargeInfo.generalCardGoodsID))
        {
            rechargeInfoList.Add(_table[RechargeInfo.generalCardGoodsID]);
        }
        //所有购买个数为无限制的物品排序
        rechargeInfoList2.Sort(RechargeInfo.ComparerInstance);

        for (int i = 0; i < rechargeInfoList2.Count; i++)
        {
            rechargeInfoList.Add(rechargeInfoList2[i]);
        }

    }


    public void OpenShopBuyCrystalWindow()
    {
        // Passes one of two fixed strings to getSDKConfig depending on VersionMgr.enSandBox,
        // before asking whether the platform shows its own screen for this account.
        if (PluginSingleton<VersionMgr>.Instance.enSandBox)
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("10_1");
        }
        else
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("10_0");
        }
        string account = BaseWindowWrapper<MainWindow>.instance.accountMSG;

        int curFlag = PluginSingleton<ThirdPlatformMgr>.Instance.getIsOpenPlatformScreen(account);
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface("10");

        if (curFlag == 1)       //打开平台自己的充值界面
        {
        }
        else if (curFlag == 0)  //打开原先的购买充值界面
        {
            // jpBuyHelp blocks the built-in window. A flag other than 0 or 1 opens nothing.
            if (PluginSingleton<VersionMgr>.Instance.jpBuyHelp)
                return;
            WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
        }
    }
    /// <summary>
    /// 获取应用宝宝的相关信息用于显示个人账户的余额
    /// </summary>
    /// <param name="_showRechargeRes"></param>
    public void GetTencentPayBalance(int _showRechargeRes = 0)
    {
        // The config is split on ':' and its first nine fields are passed in order as sessionID,
        // sessionType, openid, openkey, payToken, pf, pfkey, appid and appkey. With fewer than
        // nine fields nothing is sent and only the count is logged; an empty string, for example,
        // splits into one field.
        string tencentPayCfg = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("11");
        string[] tecentPayCfgArr = tencentPayCfg.Split(':');
        if (!string.IsNullOrEmpty(tencentPayCfg) && tecentPayCfgArr.Length >= 9)
        {
            Singleton<ShopBuyCrystalMgr>.Instance.Send_C0980_getBalanceForTencent(tecentPayCfgArr[0], tecentPayCfgArr[1], tecentPayCfgArr[2], tecentPayCfgArr[3],
                tecentPayCfgArr[4], tecentPayCfgArr[5], tecentPayCfgArr[6], tecentPayCfgArr[7], tecentPayCfgArr[8], _showRechargeRes);
        }
        else
        {
            Debug.LogError("应用宝宝配置错误, tencentPayCfg 项数： " + tecentPayCfgArr.Length);
        }
    }


    public void TryBuyCrystalForTencent(int goodsID,int _money)
    {
        // Uses the same nine config fields as GetTencentPayBalance and sends them with the goods
        // ID and amount.
        string tencentPayCfg = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("11");
        string[] tecentPayCfgArr = tencentPayCfg.Split(':');
        if (!string.IsNullOrEmpty(tencentPayCfg) && tecentPayCfgArr.Length >= 9)
        {
            Singleton<ShopBuyCrystalMgr>.Instance.Send_C0981_tryBuyCrystalForTencent(goodsID,tecentPayCfgArr[0], tecentPayCfgArr[1], tecentPayCfgArr[2], tecentPayCfgArr[3],
                tecentPayCfgArr[4], tecentPayCfgArr[5], tecentPayCfgArr[6], tecentPayCfgArr[7], tecentPayCfgArr[8],_money);
        }
        else
        {
            Debug.LogError("应用宝宝配置错误, tencentPayCfg 项数： " + tecentPayCfgArr.Length);
        }
    }
}
