/*
 * Drives the magic divination screen: four preview card slots, single and ten-draw buttons bound
 * to LotteryMgr, and price labels that switch to a discount panel when the rebate is under 100.
 * Packet and item-update handlers are registered in OnPreOpen and removed in OnPreClose. OnOpen
 * fills the prices, then fills the card previews with a preview modifier of 0.6, then chooses
 * plain or discounted price display. OnClose sets the modifier back to 1 and clears every card
 * slot. A successful draw result opens DivinationResultWindow.
 */
using UnityEngine;
using CrystalNetClient;
using core;
using System;
using c2g;

public class SpecialDivinationWindow : BaseWindowWrapper<SpecialDivinationWindow>
{
    /// <summary>
    /// 占卜按钮
    /// </summary>
    private UIButton drawOnce;

    /// <summary>
    /// 十连占卜按钮
    /// </summary>
    private UIButton drawTen;

    /// <summary>
    /// 单次占卜消耗的水晶
    /// </summary>
    private UILabelEx oncePrice;

    /// <summary>
    /// 十连占卜消耗的水晶
    /// </summary>
    private UILabelEx tenPrice;


    /// <summary>
    /// 魔法神谕折扣
    /// </summary>
    private GameObject magicRebate;

    /// <summary>
    /// 原价-一次
    /// </summary>
    private UILabelEx oncePriceBefore;

    /// <summary>
    /// 折扣价-一次
    /// </summary>
    private UILabelEx oncePriceNow;

    /// <summary>
    /// 折扣-一次
    /// </summary>
    private UILabelEx onceRebate;

    /// <summary>
    /// 原价-10连抽
    /// </summary>
    private UILabelEx tenPriceBefore;

    /// <summary>
    /// 折扣价-10连抽
    /// </summary>
    private UILabelEx tenPriceNow;

    /// <summary>
    /// 折扣-10连抽
    /// </summary>
    private UILabelEx tenRebate;

    /// <summary>
    /// 当前大奖概率
    /// </summary>
    private UILabelEx luckValue;

    /// <summary>
    /// 查看奖励
    /// </summary>
    private UIButton btnReward;

    public bool showTip = false;

    /// <summary>
    /// Four card slots bound to Table/CardView_1 through CardView_4. They are filled in
    /// RefreshDrawCrads and cleared in OnClose.
    /// </summary>
    private ViewCardGroup[] luckCards = new ViewCardGroup[4];
    /**
     * 初始化UI窗口
    */
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        for (int i = 0; i < luckCards.Length; i++)
        {
            // Slots are created only once, so a repeated init rebinds the existing groups to their
            // objects instead of replacing them.
            if (luckCards[i] == null)
            {
                luckCards[i] = new ViewCardGroup();
            }
            var cardname = string.Format("Table/CardView_{0}", i+1);
            luckCards[i].InitGroup(uiPrefab.GetChildControl<Transform>(cardname).gameObject);
        }
        drawOnce = uiPrefab.GetChildControl<UIButton>("Btn_DrawOnce");
        drawTen = uiPrefab.GetChildControl<UIButton>("Btn_DrawTen");
        // EventDelegate.Add appends the LotteryMgr draw actions to the button listeners rather
        // than replacing them.
        EventDelegate.Add(drawOnce.onClick, Singleton<LotteryMgr>.Instance.MagicDrawOnce);
        EventDelegate.Add(drawTen.onClick, Singleton<LotteryMgr>.Instance.MagicDrawTenTimes);

        oncePrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_SpendOne");
        tenPrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_SpendTen");
        luckValue = uiPrefab.GetChildControl<UILabelEx>("Lbl_LuckValue");


        magicRebate = uiPrefab.GetChildControl<Transform>("Container_DisCount").gameObject;
        oncePriceBefore = magicRebate.GetChildControl<UILabelEx>("One/Lbl_Before");
        oncePriceNow = magicRebate.GetChildControl<UILabelEx>("One/Lbl_After");
        onceRebate = magicRebate.GetChildControl<UILabelEx>("One/Lbl_DisCount");
        tenPriceBefore = magicRebate.GetChildControl<UILabelEx>("Ten/Lbl_Before");
        tenPriceNow = magicRebate.GetChildControl<UILabelEx>("Ten/Lbl_After");
        tenRebate = magicRebate.GetChildControl<UILabelEx>("Ten/Lbl_DisCount");

        // The reward button is looked up and bound only when VersionMgr's jpMagicDrawRewardBtn
        // flag is set; otherwise btnReward stays null.
        if (PluginSingleton<VersionMgr>.Instance.jpMagicDrawRewardBtn)
        {
            btnReward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
            EventDelegate.Set(btnReward.onClick, ShowReward);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_INFO, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_BY_MCID, OnGetDrawCardResult);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.MagicLottery);
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        OnUpdateItem(null);
        RefreshDrawCrads();
        // A rebate below 100 shows the discount container and hides the plain price labels. At 100
        // or more it is the reverse. For example, a rebate of 80 shows the before and after
        // prices.
        magicRebate.SetActive(Singleton<LotteryMgr>.Instance.divinationData.magicRebate < 100);
        oncePrice.SetActive(Singleton<LotteryMgr>.Instance.divinationData.magicRebate >= 100);
        tenPrice.SetActive(Singleton<LotteryMgr>.Instance.divinationData.magicRebate >= 100);
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_INFO, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_BY_MCID, OnGetDrawCardResult);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Restores the preview modifier lowered to 0.6 in RefreshDrawCrads. Every slot is then
        // given null so no card preview stays after close.
        ModelPreviewManager.Instance.SetPreviewModifier(1);
        for (int i = 0; i < luckCards.Length; i++)
        {
            luckCards[i].SetCardGroupValue(null, this);
        }
    }

    private void RefreshDrawCrads()
    {
        ModelPreviewManager.Instance.SetPreviewModifier(0.6f);
        // Fills at most four slots. With two draw cards, only slots 1 and 2 are set here and the
        // others keep whatever they last held.
        var cardCount = Mathf.Min(Singleton<LotteryMgr>.Instance.divinationData.drawCards.Count, luckCards.Length);
        for (int i = 0; i < cardCount; i++)
        {
            luckCards[i].SetCardGroupValue(Singleton<LotteryMgr>.Instance.divinationData.drawCards[i], this);
        }
    }

    private void OnUpdateItem(object[] _objs)
    {
        //神谕占卜
        var random = Singleton<LotteryMgr>.Instance.magicRandom;
        var strRate = Singleton<LotteryMgr>.Instance.divinationData.specialRate.ToString();
        var strLang = string.Empty;
        // Each digit of specialRate becomes a "Divine" key in turn; for example, 25 gives
        // "Divine2Divine5". The result is assigned to the label as is.
        for (int i = 0; i < strRate.Length; i++)
        {
            strLang += "Divine" + strRate[i];
        }
        luckValue.text = strLang;
        // Plain prices are shown red when the player's crystal is below the cost.
        oncePrice.text = random.OneCost.ToString();
        oncePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= random.OneCost ? Color.white : Color.red;
        tenPrice.text = random.TenCost.ToString();
        tenPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= random.TenCost ? Color.white : Color.red;

        oncePriceBefore.text = random.OneCost.ToString();
        tenPriceBefore.text = random.TenCost.ToString();
        // The rebate is passed divided by 10; for example, 80 becomes 8 for the
        // RechargeDiscountNum text.
        onceRebate.text = GameMessage.GetLang("RechargeDiscountNum", Singleton<LotteryMgr>.Instance.divinationData.magicRebate / 10f);
        tenRebate.text = GameMessage.GetLang("RechargeDiscountNum", Singleton<LotteryMgr>.Instance.divinationData.magicRebate / 10f);

        // The discounted price is the rebate percentage of the full cost. A rebate of 80 with
        // OneCost 300 gives 80*300/100 = 240. Affordable prices are yellow and the rest are red.
        var remindGod = Singleton<LotteryMgr>.Instance.divinationData.magicRebate*random.OneCost / 100;
        oncePriceNow.text = remindGod.ToString();
        oncePriceNow.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= remindGod ? Color.yellow : Color.red;
        // Same calculation for the ten-draw cost, reusing the variable.
        remindGod = Singleton<LotteryMgr>.Instance.divinationData.magicRebate*random.TenCost / 100;
        tenPriceNow.text = remindGod.ToString();
        tenPriceNow.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= remindGod ? Color.yellow : Color.red;
    }

    private void OnGetDrawCardInfo(NetworkPacket _msg)
    {
        // Only a closed special pool (specialOpen false) triggers the expiry prompt, which uses
        // OnReturn as its callback.
        if (!Singleton<LotteryMgr>.Instance.divinationData.specialOpen)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ActivityTimeOut"), new EventDelegate.Callback(OnReturn), null);
        }
    }

    private void OnGetDrawCardResult(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_DrawRandomCards.data>();
        var res = data.res;
        // Results other than SUC are ignored, so a failed draw leaves this window open as it is.
        if (res == core.ProtoEnum.GeneralErrorResult.SUC)
        {
            WindowManager.Instance.OpenAndRecordAllOpen<DivinationResultWindow>(BaseWindowWrapper<DivinationResultWindow>.instance);
            BaseWindowWrapper<DivinationResultWindow>.instance.PlayEffect();
        }

    }


    private void ShowReward()
    {
        // Only sends the request; this method opens no window itself.
        Singleton<LotteryMgr>.Instance.Send_RequireSpeicalRewardInfo();
    }
}
