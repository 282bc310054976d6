/*
 * Shows the draw-card screen. It has a normal draw paid with an item, a crystal draw with an
 * optional discount activity, and special and element draws that appear only while their flags in
 * LotteryMgr.divinationData are set. OnInitUIControlLogic finds controls by path once and wires
 * the draw buttons to LotteryMgr. OnPreOpen registers network handlers, per-frame callbacks and an
 * item listener, and OnPreClose removes the same set, so the two must stay paired. OnOpen sets the
 * grid layout and fills labels through OnUpdateItem and RefreshRebateView. After that,
 * UpdateGoldFree and UpdateCrystalFree redraw countdowns and prices every frame, reading
 * curCostNum, which OnUpdateItem keeps current.
 */
using core;
using core.ProtoEnum;
using c2g;
using UnityEngine;
using System;
using System.Collections.Generic;
using CrystalNetClient;

/// <summary>
/// 抽卡窗口
/// </summary>
public class DivinationWindow : BaseWindowWrapper<DivinationWindow>
{
    /// <summary>
    /// Holds the draw containers. It has two layouts: scale 1 with 850 cell width, or scale 0.9
    /// with 710 when a third container (special or element) is shown.
    /// </summary>
    UIGrid drawCardGrid;

    UILabelEx showNormalFree;//抽一次标签文字
    UIButton drawOneByNormal;//普通抽卡抽一次
    UIButton drawTenByNormal;//普通抽卡抽十次

    UILabelEx normalItemCount;//可用图书数/抽十次显示数字
    UILabelEx normalOneTimesPrice;//消耗金币/免费/十次消耗折扣金币
    UILabelEx normalTenTimesPrice;//消耗金币/免费/十次消耗原价
    UILabelEx ownNormalCount;//普通抽卡拥有数字

    UIPanel normalPanelFront;
    UIPanel normalPanelBehind;

    UILabelEx showNormalPrice;//物品消耗
    UILabelEx normalExpDust;//归元星辰

    UIPanel rarePanelBehind;
    UILabelEx showRareFreeTime;//倒计时标签

    UIButton drawOneBySpecial;//特殊抽卡抽一次
    UIButton drawTenBySpecial;//神殊抽卡抽十次

    UILabelEx surplusTimes1;//初次十抽提示倒计时
    UILabelEx rareOneTimesPrice;//水晶消耗
    UILabelEx rareTenTimesPrice;//水晶消耗

    GameObject rebateGroup;//折扣显示
    UILabelEx rebateTime;//时间
    UILabelEx oneTimePriceBefore;//原价
    UILabelEx oneTimePriceNow;//折扣价格
    UILabelEx tenTimePriceBefore;//原价
    UILabelEx tenTimePriceNow;//折扣价格

    GameObject firstTip;//彩蛋提示（新手十次）

    UIPanel rarePanelFront;

    UILabelEx showFreeTimes;//倒计时标签显示
    UILabelEx showRarePrice;//物品消耗显示
    UILabelEx surplusTimes2;//初次十次提示的动态倒计时

    GameObject rareTag;//物品消耗logo

    GameObject showRebateGroup;
    UILabelEx showOneTimePriceBefore;
    UILabelEx showOneTimePriceNow;
    UILabelEx rareExpDust;//归元星辰

    GameObject legendTips;//神抽提示
    UILabelEx legendRate;//神抽倍数

    GameObject specialGo;

    UIPanel specialPanel;
    UIEventTrigger specialEvent;
    UILabelEx specialTime;//神殊时间
    UILabelEx luckValue;//幸运值
    UILabelEx specialPrice;//神殊价格
    UILabelEx specialExpDust;//归元星辰

    GameObject magicRebate;
    UILabelEx magicPriceBefore;//神殊原价
    UILabelEx magicPriceNow;//神殊折扣价
    UILabelEx magicRebateValue;//折扣描述

    GameObject elementGo;
    UIPanel elementPanel;
    UIEventTrigger elementEvent;
    UILabelEx elementTime;//时效活动
    UILabelEx showElementFreeTime;//免费次数
    UILabelEx elementPrice;//价格
    UILabelEx elementExpDust;//归元星辰
    UISprite elementTip;//五行卡包类型标识
    GameObject elementTag;//五行物品消耗标识

    GameObject goRare;//spec
    GameObject golimitDivination;//limitDivination
    UIButton turnToLimitDiv;

    /// <summary>
    /// Count of the item that normal draws cost, set in OnUpdateItem. UpdateGoldFree compares it
    /// against OneCost each frame to color the single-draw price yellow when affordable and red
    /// when not.
    /// </summary>
    int curCostNum = 0;

    /// <summary>
    /// Finds every control by its hierarchy path under uiPrefab, so a renamed or moved prefab node
    /// breaks the lookup here. Controls inside the jpTurnToLimitDiv and jpElementDraw blocks are
    /// fetched only when those flags are set. Otherwise goRare, golimitDivination, turnToLimitDiv
    /// and all element fields stay null, and code that touches them must check the same flag first.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        drawCardGrid = uiPrefab.GetChildControl<UIGrid>("Grid");
        normalPanelFront = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Normal/Btn_Front/Panel");
        normalPanelBehind = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Normal/Btn_Reverse/Panel");

        showNormalFree = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Reverse/Panel/Lbl_Time");

        //抽一次按钮并点击抽卡
        drawOneByNormal =  uiPrefab.GetChildControl<UIButton>("Grid/Container_Normal/Btn_Reverse/Panel/Btn_DrawOnce");
        //抽十次
        drawTenByNormal = uiPrefab.GetChildControl<UIButton>("Grid/Container_Normal/Btn_Reverse/Panel/Btn_DrawTen");

        normalItemCount = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Reverse/Panel/Lbl_LastNumber");
        normalOneTimesPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Reverse/Panel/Lbl_SpendOne");
        normalTenTimesPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Reverse/Panel/Lbl_SpendTen");

        // EventDelegate.Set replaces whatever onClick held, so each normal button calls only the
        // matching LotteryMgr gold draw. The window sends no draw request itself; it only reacts
        // to the server reply in OnGetDrawCardResult.
        EventDelegate.Set(drawOneByNormal.onClick, Singleton<LotteryMgr>.Instance.GoldDrawOnce);
        EventDelegate.Set(drawTenByNormal.onClick, Singleton<LotteryMgr>.Instance.GoldDrawTenTimes);

        //另一面内容
        ownNormalCount = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Front/Panel/Lbl_CardNum");
        showNormalPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Front/Panel/Lbl_SpendNum");
        normalExpDust = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Normal/Btn_Front/Panel/Lbl_ExpDust");

        rarePanelFront = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Rare/Btn_Front/Panel");
        rarePanelBehind = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Rare/Btn_Reverse/Panel");
        // Shown by OnUpdateItem until the player's first ten-times crystal draw is recorded in
        // divinationData.
        firstTip = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_Front/Panel/Lbl_FristTenTip").gameObject;

        showRareFreeTime = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Lbl_Time");

        //抽一次按钮并点击抽卡
        drawOneBySpecial = uiPrefab.GetChildControl<UIButton>("Grid/Container_Rare/Btn_Reverse/Panel/Btn_DrawOnce");
        //抽十次
        drawTenBySpecial = uiPrefab.GetChildControl<UIButton>("Grid/Container_Rare/Btn_Reverse/Panel/Btn_DrawTen");

        surplusTimes1 = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Lbl_BottomTips");
        rareOneTimesPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Lbl_SpendOne");
        rareTenTimesPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Lbl_SpendTen");

        // The crystal buttons are wired the same way as the normal ones, replacing any earlier
        // handler with the LotteryMgr crystal draw.
        EventDelegate.Set(drawOneBySpecial.onClick, Singleton<LotteryMgr>.Instance.CrystalDrawOnce);
        EventDelegate.Set(drawTenBySpecial.onClick, Singleton<LotteryMgr>.Instance.CrystalDrawTenTimes);

        //另一面内容
        showFreeTimes = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Lbl_Time");
        showRarePrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Lbl_SpendNum");
        surplusTimes2 = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Lbl_BottomTips");
        rareTag = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_Front/Panel/Spt_Tag").gameObject;
        // Container for the legend multiplier; OnUpdateItem shows it only when legendRate is above
        // 1.
        legendTips = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Container_Tips").gameObject;
        legendRate = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Container_Tips/Lbl_LegendRate");
        rareExpDust = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Lbl_ExpDust");
        
        // The rare front and the limit-divination button are swapped in OnOpen and restored in
        // OnPreClose, but only when this flag is set, which matches this conditional lookup.
        if (PluginSingleton<VersionMgr>.Instance.jpTurnToLimitDiv)
        {
            goRare = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_Front").gameObject;
            golimitDivination = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_LimitDivination").gameObject;
            turnToLimitDiv = uiPrefab.GetChildControl<UIButton>("Grid/Container_Rare/Btn_LimitDivination/Panel/Btn_Go");
            EventDelegate.Add(turnToLimitDiv.onClick, TurnToLimitDiv);
        }

        // The front-face and reverse-face discount groups are toggled together by
        // RefreshRebateView against the plain price labels.
        showRebateGroup = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_Front/Panel/Container_DisCount").gameObject;
        showOneTimePriceBefore = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Container_DisCount/Lbl_SpendBefore");
        showOneTimePriceNow = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Front/Panel/Container_DisCount/Lbl_SpendNow");
        rebateGroup = uiPrefab.GetChildControl<Transform>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount").gameObject;
        rebateTime = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount/Lbl_Time");
        oneTimePriceBefore = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount/Lbl_SpendBefore");
        oneTimePriceNow = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount/Lbl_SpendNow");
        tenTimePriceBefore = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount/Lbl_SpendBeforeTen");
        tenTimePriceNow = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Rare/Btn_Reverse/Panel/Container_DisCount/Lbl_SpendNowTen");

        specialGo = uiPrefab.GetChildControl<Transform>("Grid/Container_Special").gameObject;

        specialPanel = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Special/Btn_Front/Panel");
        // AddMissingComponent reuses an existing UIEventTrigger or adds one, so tapping anywhere
        // on the special card's front opens the special divination window.
        specialEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Grid/Container_Special/Btn_Front"));
        EventDelegate.Add(specialEvent.onClick, DefaultOpen.OpenSpecialDivination);
        specialTime = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Special/Btn_Front/Panel/Lbl_OpenTime");
        luckValue = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Special/Btn_Front/Panel/Lbl_LuckValue");
        specialPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Special/Btn_Front/Panel/Lbl_SpendNum");
        specialExpDust = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Special/Btn_Front/Panel/Lbl_ExpDust");

        magicRebate = uiPrefab.GetChildControl<Transform>("Grid/Container_Special/Btn_Front/Panel/Container_DisCount").gameObject;
        // These three labels are looked up relative to the discount container rather than from the
        // window root.
        magicPriceBefore = magicRebate.GetChildControl<UILabelEx>("Lbl_SpendBefore");
        magicPriceNow = magicRebate.GetChildControl<UILabelEx>("Lbl_SpendNow");
        magicRebateValue = magicRebate.GetChildControl<UILabelEx>("Lbl_Title");
        if (PluginSingleton<VersionMgr>.Instance.jpElementDraw)
        {
            elementGo = uiPrefab.GetChildControl<Transform>("Grid/Container_Element").gameObject;
            elementPanel = uiPrefab.GetChildControl<UIPanel>("Grid/Container_Element/Btn_Front/Panel");
            // Same pattern as the special card: the whole element front becomes a click target
            // that opens the element divination window.
            elementEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Grid/Container_Element/Btn_Front"));
            EventDelegate.Add(elementEvent.onClick, DefaultOpen.OpenSpecialDivinationElement);
            elementTime = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Element/Btn_Front/Panel/Lbl_OpenTime");
            showElementFreeTime = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Element/Btn_Front/Panel/Lbl_Time");
            elementPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Element/Btn_Front/Panel/Lbl_SpendNum");
            elementExpDust = uiPrefab.GetChildControl<UILabelEx>("Grid/Container_Element/Btn_Front/Panel/Lbl_ExpDust");
            elementTip = uiPrefab.GetChildControl<UISprite>("Grid/Container_Element/Btn_Front/Panel/Spt_Tip");
            elementTag = uiPrefab.GetChildControl<Transform>("Grid/Container_Element/Btn_Front/Panel/Spt_Tag").gameObject;
            subUIPanels.Add(elementPanel);
        }
        subUIPanels.Add(specialPanel);
        subUIPanels.Add(specialPanel);
    }

    /// <summary>
    /// Every handler and callback attached here has a matching removal in OnPreClose. Adding one
    /// without the other leaves a callback into a closed window. The handlers are keyed by the
    /// numeric pairs passed as the first two arguments.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 32, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 34, OnGetDrawCardResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 17, RefreshRebateView);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 144, RefreshRebateView);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 192, OnShowRewardInfo);

        // Both free-draw refreshers run once per frame while the window is open, so countdown text
        // and prices stay current without server messages.
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateGoldFree);
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateCrystalFree);
        // The time-over hook is attached only when the free draw is not available now. The true
        // argument makes it a one-shot, so when the countdown ends LotteryMgr requests fresh draw
        // info once, and that reply reaches OnGetDrawCardInfo.
        if (Singleton<LotteryMgr>.Instance.rareFree == false)
            EventDelegate.Add(Singleton<LotteryMgr>.Instance.RareTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo, true);

        if (Singleton<LotteryMgr>.Instance.normalFree == false)
            EventDelegate.Add(Singleton<LotteryMgr>.Instance.NormalTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo, true);
        if (Singleton<LotteryMgr>.Instance.elementFree == false)
            EventDelegate.Add(Singleton<LotteryMgr>.Instance.ElementTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo, true);

        // OnUpdateItem reruns whenever uniform items change, so counts, ten-draw prices and colors
        // follow the inventory.
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        // Switches the shared resource bar to its divination layout for the time this window is
        // open.
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.DivinationWindowBar);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    /// <summary>
    /// Sets panel depths, effects and grid layout, then fills all labels once. Per-frame callbacks
    /// from OnPreOpen handle the rest.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        // The normal and rare front and back panels take specialPanel's depth for both depth and
        // sortingOrder, so all cards draw at the same level as the special card.
        normalPanelFront.depth = normalPanelBehind.depth = normalPanelBehind.sortingOrder = normalPanelFront.sortingOrder = specialPanel.depth;
        rarePanelFront.depth = rarePanelBehind.depth = rarePanelBehind.sortingOrder = rarePanelFront.sortingOrder = specialPanel.depth;
        // With element draws enabled, specialPanel first takes elementPanel's depth. That value
        // then flows into the normal and rare panels, so all four containers share the element
        // panel's depth.
        if (PluginSingleton<VersionMgr>.Instance.jpElementDraw)
        {
            specialPanel.depth = elementPanel.depth;
            normalPanelFront.depth = normalPanelBehind.depth = normalPanelBehind.sortingOrder = normalPanelFront.sortingOrder = specialPanel.depth;

            specialPanel.depth = elementPanel.depth;
            rarePanelFront.depth = rarePanelBehind.depth = rarePanelBehind.sortingOrder = rarePanelFront.sortingOrder = specialPanel.depth;

            elementGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.elementOpen);
        }

        UIWidgetEffect.BeginEffect(this, "UI_OtsugeUranainandesu_1", normalPanelFront.gameObject);
        UIWidgetEffect.BeginEffect(this, "UI_OtsugeUranainandesu_2", rarePanelFront.gameObject);

        specialGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.specialOpen);

        // Resets to the two-card layout before RefreshSpecial or RefreshElement may shrink it for
        // a third card. Without this, a layout from an earlier open would persist.
        drawCardGrid.transform.localScale = Vector3.one;
        drawCardGrid.cellWidth = 850f;
        drawCardGrid.Reposition();

        // Only one third card is laid out; when both flags are set, the special card wins and
        // RefreshElement is not called here.
        if (Singleton<LotteryMgr>.Instance.divinationData.specialOpen)
        {
            RefreshSpecial();
        }
        else if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            RefreshElement();
        }

        // Both methods ignore their argument, so passing null just forces a full label fill on
        // open.
        OnUpdateItem(null);
        // Decides whether discount or plain prices show on the crystal card, and starts the rebate
        // countdown when a discount is active.
        RefreshRebateView(null);

        UIWidgetEffect.BeginEffect(this, "UI_Divination_StarSky", uiPrefab, true);

        // Requests the two divine movie effects while the window opens.
        PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect("movie_Divine_1");
        PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect("movie_Divine_2");

        // jp转抽限定 神抽格子免费时间将被覆盖
        if (IsEnableJpTurnToLimitDiv() && PluginSingleton<VersionMgr>.Instance.jpTurnToLimitDiv
            && PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.TimeLimitDivination) != IconShowType.Closed)
        {
          
            // Activity times are in seconds and are scaled by 1000 for FromUTC. The swap happens
            // only when the end time has not passed. For example, with 30 minutes left TotalHours
            // is 0.5, so the limit-divination button replaces the rare front. With the end one
            // minute ago it is negative, and the rare front stays.
            core.TDCActivityInfo.data info = PluginSingleton<ActivityMgr>.Instance.timeDivineInfo;
            DateTime beginTime = TimeUtil.FromUTC(info.beginTime * 1000L);
            DateTime endTime = TimeUtil.FromUTC(info.endTime * 1000L);
            TimeSpan ts = endTime - PluginSingleton<VersionMgr>.Instance.Now;
            if (ts.TotalHours >= 0)
            {
                golimitDivination.SetActive(true);
                goRare.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Undoes everything OnPreOpen attached, plus RefreshRebateTime, which RefreshRebateView adds
    /// only while a discount is active.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 32, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 34, OnGetDrawCardResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 17, RefreshRebateView);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 144, RefreshRebateView);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 192, OnShowRewardInfo);

        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateGoldFree);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateCrystalFree);
        // These removals run whether or not the one-shot hooks were attached in OnPreOpen or have
        // already fired.
        EventDelegate.Remove(Singleton<LotteryMgr>.Instance.RareTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo);
        EventDelegate.Remove(Singleton<LotteryMgr>.Instance.NormalTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo);
        EventDelegate.Remove(Singleton<LotteryMgr>.Instance.ElementTimeOverCall, Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshRebateTime);
        
        // Restores the rare front so the next open starts from the default card. The level
        // condition is checked again at close time.
        if (IsEnableJpTurnToLimitDiv() && PluginSingleton<VersionMgr>.Instance.jpTurnToLimitDiv)
        {
            golimitDivination.SetActive(false);
            goRare.SetActive(true);
        }
    }

    /// <summary>
    /// magicRebate is read as a percentage of the full price. At 100 or above only the plain price
    /// shows; below 100 the discount block shows instead. The discount label receives magicRebate /
    /// 10, so 80 gives 8.0. Layout then follows specialOpen and is applied by the closing
    /// Reposition.
    /// </summary>
    void RefreshSpecial()
    {
        specialGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.specialOpen);

        specialPrice.gameObject.SetActive(Singleton<LotteryMgr>.Instance.divinationData.magicRebate >= 100);
        magicRebate.SetActive(Singleton<LotteryMgr>.Instance.divinationData.magicRebate < 100);
        magicRebateValue.text = GameMessage.GetLang("RechargeDiscountNum", Singleton<LotteryMgr>.Instance.divinationData.magicRebate / 10.0f);

        // Three cards need the smaller scale and narrower cells to fit; with the special card
        // hidden, its effect is stopped and the two-card layout returns.
        if (Singleton<LotteryMgr>.Instance.divinationData.specialOpen)
        {
            drawCardGrid.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            UIWidgetEffect.BeginEffect(this, "UI_OtsugeUranainandesu_3", specialPanel.gameObject);
            drawCardGrid.cellWidth = 710f;
        }
        else
        {
            drawCardGrid.transform.localScale = Vector3.one;
            UIWidgetEffect.StopEffect(specialPanel.gameObject);
            drawCardGrid.cellWidth = 850f;
        }

        drawCardGrid.Reposition();
    }

    /// <summary>
    /// Same layout logic as RefreshSpecial, but for the element card. It refuses to run when both
    /// activities are flagged open: it logs an error and returns without touching elementGo or the
    /// grid. elementGo exists only when jpElementDraw is set.
    /// </summary>
    void RefreshElement()
    {
        if (Singleton<LotteryMgr>.Instance.divinationData.specialOpen && Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            Debug.LogError("Can not simultaneously open two activities");
            return;
        }
        elementGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.elementOpen);

        if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            drawCardGrid.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            UIWidgetEffect.BeginEffect(this, "UI_OtsugeUranainandesu_3", elementPanel.gameObject);
            drawCardGrid.cellWidth = 710f;
        }
        else
        {
            drawCardGrid.transform.localScale = Vector3.one;
            UIWidgetEffect.StopEffect(elementPanel.gameObject);
            drawCardGrid.cellWidth = 850f;
        }

        drawCardGrid.Reposition();
    }

    /// <summary>
    /// Picks one of three states each frame. A running countdown comes first, so it overrides any
    /// free draws left. Next, when all free draws are used, the text is the timeout key, or empty
    /// when FreeTimes is 0. Otherwise free draws remain and the price reads Free.
    /// </summary>
    private void UpdateGoldFree()
    {
        var ref_obj = Singleton<LotteryMgr>.Instance.normalRandom;
        // Seconds until the next free normal draw, truncated by the int cast, so 59.7 becomes 59.
        // Zero or less means no countdown is running.
        int remainFreeSeconds = (int)Singleton<LotteryMgr>.Instance.divinationData.normalCompleteTime.Subtract(DateTime.Now).TotalSeconds;

        if (remainFreeSeconds > 0)
        {
            string realRemainTime = TimeUtil.SecondsToTime_Twe(remainFreeSeconds);
            showNormalFree.text = GameMessage.GetLang("$freetimeCD", realRemainTime);
            normalOneTimesPrice.text = ref_obj.OneCost.ToString();
            normalOneTimesPrice.color = curCostNum >= ref_obj.OneCost ? Color.yellow : Color.red;
        }
        else if (Singleton<LotteryMgr>.Instance.divinationData.alreadyGoldFree >= ref_obj.FreeTimes)
        {
            showNormalFree.text = ref_obj.FreeTimes != 0 ? "$freetimeout" : string.Empty;
            normalOneTimesPrice.text = ref_obj.OneCost.ToString();
            normalOneTimesPrice.color = curCostNum >= ref_obj.OneCost ? Color.yellow : Color.red;
        }
        else
        {
             // Remaining free draws shown as left/total. For example, FreeTimes 5 with 2 already
             // used gives "3/5".
             int lavishChance = ref_obj.FreeTimes - Singleton<LotteryMgr>.Instance.divinationData.alreadyGoldFree;
             string surplusTimes = lavishChance + "/" + ref_obj.FreeTimes;
            showNormalFree.text =GameMessage.GetLang("$surplusfree", surplusTimes);
            normalOneTimesPrice.text = GameMessage.GetLang("Free");
            normalOneTimesPrice.color = Color.yellow;
        }
    }

    /// <summary>
    /// Does the normal-draw state logic for the crystal card, writing the same text to the front
    /// and reverse faces. It then sets prices, and also runs the element card's free state, because
    /// this is the per-frame tick that exists.
    /// </summary>
    private void UpdateCrystalFree()
    {
        var ref_obj = Singleton<LotteryMgr>.Instance.rareRandom;
        core.YYBDCActivityInfo.data rebateInfo = PluginSingleton<ActivityMgr>.Instance.divinationRebate;

        // Discounted single price with integer division. For example, discount 80 and OneCost 250
        // gives 200, while discount 75 and OneCost 99 gives 7425 / 100 = 74. It is computed every
        // frame even when no discount is active; RefreshRebateView decides whether these labels
        // are visible.
        int discounRate = rebateInfo.discount * ref_obj.OneCost / 100;

        int remainFreeSeconds = (int)Singleton<LotteryMgr>.Instance.divinationData.rareCompleteTime.Subtract(DateTime.Now).TotalSeconds;

        if (remainFreeSeconds > 0)
        {
            string realRemainTime = TimeUtil.SecondsToTime_Twe(remainFreeSeconds);
            showRareFreeTime.text = showFreeTimes.text = GameMessage.GetLang("$freetimeCD", realRemainTime);
        }
        else if (Singleton<LotteryMgr>.Instance.divinationData.alreadyCrystalFree >= ref_obj.FreeTimes)
        {
            showRareFreeTime.text = showFreeTimes.text = ref_obj.FreeTimes != 0 ? "$freetimeout" : string.Empty;
        }
        else
        {
             int lavishChance = ref_obj.FreeTimes - Singleton<LotteryMgr>.Instance.divinationData.alreadyCrystalFree;
             string surplusTimes = lavishChance + "/" + ref_obj.FreeTimes;
            showRareFreeTime.text = showFreeTimes.text = GameMessage.GetLang("$surplusfree", surplusTimes);
        }

        // When paid, both the discounted and full price labels are filled and colored by the
        // player's crystal count. The free branch writes Free to all four labels and shows the
        // free tag.
        if (remainFreeSeconds > 0 //倒计时
            || Singleton<LotteryMgr>.Instance.divinationData.alreadyCrystalFree >= ref_obj.FreeTimes)//抽完了
        {
            oneTimePriceNow.text = showOneTimePriceNow.text = discounRate.ToString();
            showOneTimePriceNow.color = oneTimePriceNow.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= discounRate ? Color.yellow : Color.red;

            rareOneTimesPrice.text = showRarePrice.text = ref_obj.OneCost.ToString();
            rareOneTimesPrice.color = showRarePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= ref_obj.OneCost ? Color.yellow : Color.red;

            rareTag.SetActive(false);
        }
        else//免费
        {
            rareOneTimesPrice.text = showRarePrice.text = showOneTimePriceNow.text = oneTimePriceNow.text = GameMessage.GetLang("Free");
            rareOneTimesPrice.color = showRarePrice.color = showOneTimePriceNow.color = oneTimePriceNow.color = Color.yellow;

            rareTag.SetActive(true);
        }

        if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            // Null when elementType is not 1 to 4. The method then returns and the element labels
            // keep their last values. The call also reapplies the tip sprite every frame.
            var randomElement = GetRandomElementCard();
            if (randomElement == null)
                return;

            int remainFreeEleSeconds = (int)Singleton<LotteryMgr>.Instance.divinationData.elementCompleteTime.Subtract(DateTime.Now).TotalSeconds;

            if (remainFreeEleSeconds > 0)
            {
                string realRemainTime = TimeUtil.SecondsToTime_Twe(remainFreeEleSeconds);
                showElementFreeTime.text = GameMessage.GetLang("$freetimeCD", realRemainTime);
            }
            else if (Singleton<LotteryMgr>.Instance.divinationData.alreadyElementFree >= randomElement.FreeTimes)
            {
                showElementFreeTime.text = randomElement.FreeTimes != 0 ? "$freetimeout" : string.Empty;
            }
            else
            {
                int lavishChance = randomElement.FreeTimes - Singleton<LotteryMgr>.Instance.divinationData.alreadyElementFree;
                string surplusTimes = lavishChance + "/" + randomElement.FreeTimes;
                showElementFreeTime.text = GameMessage.GetLang("$surplusfree", surplusTimes);
            }

            if (remainFreeEleSeconds > 0 //倒计时
                || Singleton<LotteryMgr>.Instance.divinationData.alreadyElementFree >= randomElement.FreeTimes)//抽完了
            {
                elementPrice.text = randomElement.OneCost.ToString();
                elementPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= randomElement.OneCost ? Color.yellow : Color.red;

                elementTag.SetActive(false);
            }
            else//免费
            {
                elementPrice.text = GameMessage.GetLang("Free");
                elementPrice.color = Color.yellow;

                elementTag.SetActive(true);
            }
            // The free-time label is hidden entirely for element packs with no free draws
            // configured.
            showElementFreeTime.gameObject.SetActive(randomElement.FreeTimes != 0);
        }
    }

    /// <summary>
    /// Runs per frame only after RefreshRebateView registers it. With 0 to 6 hours left it shows a
    /// red countdown; for example, 5h 3m 10s passes 5, 3, 10. Because TotalHours is capped at 6
    /// here, ts.Hours carries no lost days. A negative span shows the ended text. More than 6 hours
    /// shows the yellow activity period.
    /// </summary>
    void RefreshRebateTime()
    {
        core.YYBDCActivityInfo.data rebateInfo = PluginSingleton<ActivityMgr>.Instance.divinationRebate;

        DateTime endTime = TimeUtil.FromUTC(rebateInfo.endTime * 1000L);
        TimeSpan ts = endTime - DateTime.Now;

        rebateTime.color = Color.yellow;

        if (ts.TotalHours <= 6 && ts.TotalHours >= 0)
        {
            rebateTime.color = Color.red;

            rebateTime.text = GameMessage.GetLang("WorldBossFightLeft", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else if (ts.TotalHours < 0)
        {
            rebateTime.text = GameMessage.GetLang("$Win_Act_End");
        }
        else
        {
            rebateTime.text = TimeUtil.GetActivityTime(rebateInfo.beginTime, rebateInfo.endTime, PluginSingleton<VersionMgr>.Instance.europeandateformat);
        }
    }

    /// <summary>
    /// Fires on the draw-info reply, including the one-shot requests queued when a free countdown
    /// ends. It only shows or hides the third card and lays out the grid; label contents come from
    /// OnUpdateItem and the per-frame refreshers.
    /// </summary>
    void OnGetDrawCardInfo(NetworkPacket _msg)
    {
        specialGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.specialOpen);
        if (PluginSingleton<VersionMgr>.Instance.jpElementDraw)
        {
            elementGo.SetActive(Singleton<LotteryMgr>.Instance.divinationData.elementOpen);
        }

        // Resets to the two-card layout first so a card that has just closed gives back its space.
        // RefreshSpecial or RefreshElement then shrinks it again if needed.
        drawCardGrid.transform.localScale = Vector3.one;
        drawCardGrid.cellWidth = 850f;

        if (Singleton<LotteryMgr>.Instance.divinationData.specialOpen)
        {
            RefreshSpecial();
        }
        else if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            RefreshElement();
        }
    }

    /// <summary>
    /// The activity window's tab is preset to the limit divination before the activities window
    /// opens, so it opens on that tab.
    /// </summary>
    void TurnToLimitDiv()
    {
        BaseWindowWrapper<ActivityWindow>.instance.SetCurrentTabAtLimitDiv();
        DefaultOpen.OnOpenActivities();
    }

    /// <summary>
    /// True once the player's team level reaches JpDivLevel. It is read at call time, so a level-up
    /// between open and close changes the result.
    /// </summary>
    public static bool IsEnableJpTurnToLimitDiv()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= PluginSingleton<GeneralDefine>.Instance.JpDivLevel)
            return true;
        return false;
    }

    /// <summary>
    /// Maps LotteryMgr.elementType 1 to 4 to the earth, water, fire or wind pack config and sets
    /// the matching tip sprite on elementTip. Any other value returns null and leaves the sprite as
    /// it was, and both callers treat null as "skip element labels".
    /// </summary>
    public RefRandomCard GetRandomElementCard()
    {
        RefRandomCard randomCard = null;
        switch (Singleton<LotteryMgr>.Instance.elementType)
        {
            case 1:
                RefIcon.SetSprite(elementTip, "ElementEarthTip");
                randomCard = Singleton<LotteryMgr>.Instance.earthRandom;
                break;
            case 2:
                RefIcon.SetSprite(elementTip, "ElementWaterTip");
                randomCard = Singleton<LotteryMgr>.Instance.waterRandom;
                break;
            case 3:
                RefIcon.SetSprite(elementTip, "ElementFireTip");
                randomCard = Singleton<LotteryMgr>.Instance.fireRandom;
                break;
            case 4:
                RefIcon.SetSprite(elementTip, "ElementWindTip");
                randomCard = Singleton<LotteryMgr>.Instance.windRandom;
                break;
            default:
                break;
        }
        return randomCard;
    }

    /// <summary>
    /// Only a SUCCEED result opens the result window; any other result code is ignored here. The
    /// effect is played after the window is opened and recorded, so it runs on an open instance.
    /// </summary>
    void OnGetDrawCardResult(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_DrawRandomCards.data>();
        var errcode = data.res;
        if (errcode != GeneralErrorResult.SUCCEED) return;

        //打开结果界面
        WindowManager.Instance.OpenAndRecordAllOpen<DivinationResultWindow>(
          BaseWindowWrapper<DivinationResultWindow>.instance );
        BaseWindowWrapper<DivinationResultWindow>.instance.PlayEffect();
    }

    /// <summary>
    /// Opens the special reward window on this message without reading the packet.
    /// </summary>
    void OnShowRewardInfo(NetworkPacket _msg)
    {
        BaseWindowWrapper<SpecialDivinationRewardWindow>.Open();
    }

    /// <summary>
    /// A discount is active when the divination rebate icon is not Closed. The two discount groups
    /// and the three plain price labels are then shown as opposites. With no discount it returns
    /// before touching prices or registering the countdown.
    /// </summary>
    void RefreshRebateView(NetworkPacket _msg)
    {
        bool hasRebate = PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.DivinationRebate) != IconShowType.Closed;

        showRebateGroup.SetActive(hasRebate);
        rebateGroup.SetActive(hasRebate);
        showRarePrice.SetActive(!hasRebate);
        rareOneTimesPrice.SetActive(!hasRebate);
        rareTenTimesPrice.SetActive(!hasRebate);

        if (!hasRebate)
            return;

        core.YYBDCActivityInfo.data rebateInfo = PluginSingleton<ActivityMgr>.Instance.divinationRebate;
        var ref_obj = Singleton<LotteryMgr>.Instance.rareRandom;

        showOneTimePriceBefore.text = oneTimePriceBefore.text = ref_obj.OneCost.ToString();
        tenTimePriceBefore.text = ref_obj.TenCost.ToString();
        // Discounted ten-draw price with integer division; for example, discount 80 and TenCost
        // 2500 gives 2000. The single discounted price is not set here; UpdateCrystalFree writes
        // it every frame.
        tenTimePriceNow.text = (rebateInfo.discount * ref_obj.TenCost / 100).ToString();
        // Sets the period text once; RefreshRebateTime then overwrites it every frame with a
        // countdown or ended text.
        rebateTime.text = TimeUtil.GetActivityTime(rebateInfo.beginTime, rebateInfo.endTime, PluginSingleton<VersionMgr>.Instance.europeandateformat);

        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshRebateTime);
    }

    /// <summary>
    /// Rebuilds counts, prices and decorative digits for every card. It runs on open and on each
    /// uniform item update, and the argument is unused. It also sets curCostNum, which the
    /// per-frame normal price coloring depends on.
    /// </summary>
    void OnUpdateItem(object[] _objs)
    {
        firstTip.SetActive(Singleton<LotteryMgr>.Instance.divinationData.hasFirstTenCrystalDraw == false);

        RefRandomCard ref_obj = Singleton<LotteryMgr>.Instance.normalRandom;
        RefUniformItem refitem = RefUniformItem.GetRef(ref_obj.CostItemID);
        // Looks up the normal draw's cost item through its uniform-item config and stores how many
        // the player holds.
        curCostNum = ItemMgr.GetItemCount(refitem.ItemType, refitem.ItemID);

        normalItemCount.text = ownNormalCount.text = curCostNum.ToString();
        // With Russian plurals, one of three message keys is picked by the count and then
        // formatted with it, replacing the plain number written just above.
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
        {
            normalItemCount.text = GameMessage.GetLang(GameMessage.GetRuLang(curCostNum, "$Win_Divination_NormalTime_1", "$Win_Divination_NormalTime_2", "$Win_Divination_NormalTime_3"), curCostNum);
            ownNormalCount.text = GameMessage.GetLang(GameMessage.GetRuLang(curCostNum, "$Win_Divination_NormalTime_1", "$Win_Divination_NormalTime_2", "$Win_Divination_NormalTime_3"), curCostNum);
        }
        showNormalPrice.text = "x" + ref_obj.OneCost.ToString();

        normalTenTimesPrice.text = ref_obj.TenCost.ToString();
        normalTenTimesPrice.color = curCostNum >= ref_obj.TenCost ? Color.yellow : Color.red;

        string expDust = ref_obj.ExtraExpDust.ToString();
        string spriteResultExpDust = string.Empty;
        // Turns each decimal digit of ExtraExpDust into a token. For example, 125 becomes
        // "Divine1Divine2Divine5". The same loop repeats for the rare, special and element cards.
        for (int i = 0; i < expDust.Length; i++)
        {
            spriteResultExpDust += "Divine" + expDust[i];
        }
        normalExpDust.text = spriteResultExpDust;

        ref_obj = Singleton<LotteryMgr>.Instance.rareRandom;

        rareTenTimesPrice.text = ref_obj.TenCost.ToString();
        rareTenTimesPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= ref_obj.TenCost ? Color.yellow : Color.red;
        surplusTimes1.text = Singleton<LotteryMgr>.Instance.divinationData.rareSurplusTime.ToString();
        surplusTimes2.text = Singleton<LotteryMgr>.Instance.divinationData.rareSurplusTime.ToString();

        // The multiplier shows only above 1. Its digits become tokens after a "LegendX" prefix, so
        // 3 gives "LegendXLegend3" and 12 gives "LegendXLegend1Legend2".
        legendTips.SetActive(Singleton<LotteryMgr>.Instance.divinationData.legendRate > 1);
        string scale = Singleton<LotteryMgr>.Instance.divinationData.legendRate.ToString();
        string legendScaleValue = "LegendX";
        for (int i = 0; i < scale.Length; i++)
        {
            legendScaleValue += "Legend" + scale[i];
        }
        legendRate.text = legendScaleValue;

        expDust = ref_obj.ExtraExpDust.ToString();
        spriteResultExpDust = string.Empty;
        for (int i = 0; i < expDust.Length; i++)
        {
            spriteResultExpDust += "Divine" + expDust[i];
        }
        rareExpDust.text = spriteResultExpDust;

        if (Singleton<LotteryMgr>.Instance.divinationData.specialOpen)
        {
            ref_obj = Singleton<LotteryMgr>.Instance.magicRandom;
            DateTime beginTm = Singleton<LotteryMgr>.Instance.divinationData.specialBeginDate;
            DateTime endTm = Singleton<LotteryMgr>.Instance.divinationData.specialEndDate;
            specialTime.text = TimeUtil.GetActivityTime(beginTm, endTm, PluginSingleton<VersionMgr>.Instance.europeandateformat);
            luckValue.text = Singleton<LotteryMgr>.Instance.divinationData.specialRate + "%";

            specialPrice.text = ref_obj.OneCost.ToString();
            specialPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= ref_obj.OneCost ? Color.yellow : Color.red;

            // Discounted special price with integer division; for example, magicRebate 80 and
            // OneCost 300 gives 240. Both labels are filled, and RefreshSpecial decides which
            // price block is visible.
            int rebateAfterCost = Singleton<LotteryMgr>.Instance.divinationData.magicRebate * ref_obj.OneCost / 100;
            magicPriceBefore.text = ref_obj.OneCost.ToString();
            magicPriceNow.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= rebateAfterCost ? Color.yellow : Color.red;
            magicPriceNow.text = rebateAfterCost.ToString();

            expDust = ref_obj.ExtraExpDust.ToString();
            spriteResultExpDust = string.Empty;
            for (int i = 0; i < expDust.Length; i++)
            {
                spriteResultExpDust += "Divine" + expDust[i];
            }
            specialExpDust.text = spriteResultExpDust;
        }

        if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            // The element card's price and free state come from UpdateCrystalFree; only its period
            // and digit tokens are set here. A null card ends the method, and since this is the
            // last block nothing else is skipped.
            ref_obj = GetRandomElementCard();
            if (ref_obj == null)
                return;

            DateTime beginTm = Singleton<LotteryMgr>.Instance.divinationData.elementBeginDate;
            DateTime endTm = Singleton<LotteryMgr>.Instance.divinationData.elementEndDate;
            elementTime.text = TimeUtil.GetActivityTime(beginTm, endTm, false);

            expDust = ref_obj.ExtraExpDust.ToString();
            spriteResultExpDust = string.Empty;
            for (int i = 0; i < expDust.Length; i++)
            {
                spriteResultExpDust += "Divine" + expDust[i];
            }
            elementExpDust.text = spriteResultExpDust;
        }
    }

    public void OpenDivinationWindow()
    {
        // The open tween is set forward and put back at its start, stopped, before opening. The
        // resource bar is opened and recorded together with this window.
        uiPrefab.BeginTween(true);
        uiPrefab.ResetTween();
        WindowManager.Instance.OpenAndRecordAllOpen<DivinationWindow>(
          BaseWindowWrapper<DivinationWindow>.instance,
          BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }
}
