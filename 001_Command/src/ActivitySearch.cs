/*
 * Runs the treasure-hunt activity panel. It offers single and ten-draw buttons, a progress bar
 * with stage reward markers, a scrolling library of possible rewards built from RefTreasureHunt
 * config, a countdown, and a separate rank window. OnInitUIControlLogic binds controls once.
 * OnPreOpen registers packet handlers, the item-update message and a per-update timer, and
 * OnPreClose removes each of them again. Server replies drive the redraws, reading shared state
 * from ActivityMgr.treasurePanelInfo: the panel reply calls Refresh, a successful draw starts a
 * chain of effects that ends by showing the stored rewards, and status updates redraw the stage
 * markers. TreasureStageGroup draws one stage marker and sends the fetch request when that stage
 * is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;
using core.ProtoEnum;

/// <summary>
/// Activity sub-window for the treasure hunt. It holds the controls found by path in the prefab and
/// the reward data kept between a draw reply and the end of its effects.
/// </summary>
public class ActivitySearch : ActivitySubWindow
{
    UIButton viewRank;
    GameObject effectPoint;
    UIGrid searchGrid;
    UIButton once;
    UIButton tenTimes;
    UILabelEx oncePrice;
    UILabelEx tenPrice;
    UILabelEx time;
    UIProgressBar progress;
    /// <summary>
    /// There are three marker slots, matching the prefab children Spt_Point1 to Spt_Point3.
    /// RefreshStageView fills only as many of them as the server sent stages, up to three.
    /// </summary>
    TreasureStageGroup[] stageRewardList = new TreasureStageGroup[3];
    UILabelEx drawTimes;
    /// <summary>
    /// One ItemGroup per RefTreasureHunt entry, built at init. Refresh scans it to put highlight
    /// effects on top-quality equipment.
    /// </summary>
    List<ItemGroup> libReward = new List<ItemGroup>();
    /// <summary>
    /// Set together with treasureType by a successful draw reply and read only by RewardResult
    /// after the effect chain ends, so they must survive until then.
    /// </summary>
    List<RewardStruct> rewards;
    int treasureType = 0;
    UIButton btnRule;
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        viewRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        EventDelegate.Add(viewRank.onClick, BaseWindowWrapper<ActivitySearchRankWindow>.Open);
        effectPoint = uiPrefab.GetChildControl<Transform>("Btn_Rank/Effect").gameObject;
        searchGrid = uiPrefab.GetChildControl<UIGrid>("Grid");
        once = uiPrefab.GetChildControl<UIButton>("Grid/Btn_DrawOnce");
        tenTimes = uiPrefab.GetChildControl<UIButton>("Grid/Btn_DrawTen");
        EventDelegate.Add(once.onClick, TreasureOnce);
        EventDelegate.Add(tenTimes.onClick, TreasureTenTimes);
        oncePrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Btn_DrawOnce/Lbl_Cost");
        tenPrice = uiPrefab.GetChildControl<UILabelEx>("Grid/Btn_DrawTen/Lbl_Cost");
        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        progress = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_RewardOther");
        drawTimes = uiPrefab.GetChildControl<UILabelEx>("UIPrg_RewardOther/Lbl_Content");
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        // Set replaces any handlers already on the button instead of appending, unlike the Add
        // calls above.
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
        for (int i = 0; i < stageRewardList.Length; ++i)
        {
            stageRewardList[i] = new TreasureStageGroup();
            // Child names are 1-based, so slot index 0 binds to Spt_Point1.
            stageRewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("UIPrg_RewardOther/Spt_Point" + (i + 1)).gameObject);
        }

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        GameObject rewardItemPrefab = uiPrefab.GetChildControl<Transform>("UISv_Reward/Prefab_Reward").gameObject;
        // The library is rebuilt from config on every init, so it is emptied first to avoid
        // keeping groups from an earlier pass.
        libReward.Clear();
        foreach (var unit in RefTreasureHunt.treasurehunt.Values)
        {
            RefTreasureHunt temp = unit;
            ItemGroup group = new ItemGroup();
            group.InitGroup(NGUITools.AddChild(rewardTable.gameObject, rewardItemPrefab));
            // Count is 0 and the number label is hidden below, because each entry shows only an
            // icon and a title.
            RewardStruct itemData = new RewardStruct(RefUniformItem.GetRef(temp.ShowItemID), 0);
            string title = GameMessage.GetLang(temp.Title);
            group.SetGroupValue(itemData, false);
            group.itemNumber.gameObject.SetActive(false);
            group.SetName(title);

            List<RewardStruct> rewardList = new List<RewardStruct>();
            // The preview list is capped at the shorter of the two config lists and at 20. For
            // example, 25 IDs and 22 counts give 20 entries, while 8 IDs and 6 counts give 6.
            for (int i = 0, count = Mathf.Min(temp.ItemIDList.Count, temp.ItemCountList.Count, 20); i < count; ++i)
            {
                rewardList.Add(new RewardStruct(RefUniformItem.GetRef(temp.ItemIDList[i]), temp.ItemCountList[i]));
            }
            // Only entries flagged UseClick open the preview. The closure captures this
            // iteration's own title and rewardList locals, so each entry shows its own contents.
            if (temp.UseClick)
            {
                group.SetOnClickCall(() =>
                {
                    BaseWindowWrapper<ViewItemWindow>.Open();
                    BaseWindowWrapper<ViewItemWindow>.instance.SetTitle(title);
                    BaseWindowWrapper<ViewItemWindow>.instance.SetData(rewardList);
                }, false);
            }
            libReward.Add(group);
        }
        // Asks the table to lay out the newly added children on its next update rather than
        // immediately.
        rewardTable.repositionNow = true;

        subUIPanels.Add(rewardPanel);
        subUIPanels.Add(rewardPanel);
    }
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // These handlers stay live only while the window is open and are paired one-for-one with
        // the unregister calls in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, (ushort)(S_TreasureHuntPanel.pt), S0c95_TreasureHuntPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, (ushort)(S_TreasureHuntSubmit.pt), S0c97_TreasureHuntSubmit, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, (ushort)(S_FetchHuntNumAward.pt), S0c98_FetchHuntNumAward, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, (ushort)(S_UpdateHuntNumAwardStatus.pt), S0c9a_UpdateHuntNumAwardStatus, false);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        // Drives the countdown label on every window-manager update while the window is open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);

        // Panel data is requested only when ActivityMgr reports pending work for this activity.
        // The reply comes back through S0c95_TreasureHuntPanel, which calls Refresh.
        if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.TreasureHunt))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(2001);
        }
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, (ushort)(S_TreasureHuntPanel.pt), S0c95_TreasureHuntPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, (ushort)(S_TreasureHuntSubmit.pt), S0c97_TreasureHuntSubmit);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, (ushort)(S_FetchHuntNumAward.pt), S0c98_FetchHuntNumAward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, (ushort)(S_UpdateHuntNumAwardStatus.pt), S0c9a_UpdateHuntNumAwardStatus);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }
    protected override void Refresh()
    {
        TreasureInfo info = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo;
        // The ten-draw button is shown only if the VIP consume check passes. The grid is
        // repositioned afterwards so the remaining buttons close up when it is hidden.
        tenTimes.gameObject.SetActive(PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(12, false));
        searchGrid.Reposition();
        drawTimes.text = GameMessage.GetLang("Activity_SearchCount", info.huntedNum);
        // The fill ratio is clamped to 1. For example, 30 hunts with maxStage 50 gives 0.6, and 70
        // hunts gives 1.0.
        float temp = Mathf.Min(1.0f, (float)info.huntedNum / (float)info.maxStage);
        progress.value = temp;
        RefreshStageView();
        // Reuses the item-update handler to redraw price labels and colours. Its argument is not
        // read.
        OnUpdateItem(null);
        for (int i = 0; i < libReward.Count; ++i)
        {
            RewardStruct info2 = libReward[i].itemData;
            // Equipment of quality 5 or higher gets a highlight, and items belonging to a suit
            // (SuitID > 0) get the _1 variant of the effect.
            if (info2.quality >= 5 && info2.ItemType == PrizeType.Equip)
            {
                RefEquipInfo temp2 = RefEquipInfo.GetRefEquip(info2.ItemID);
                if (temp2.SuitID > 0)
                {
                    UIWidgetEffect.BeginEffect(this, "UI_Card_TopArticle_1", libReward[i].parent);
                }
                else
                {
                    UIWidgetEffect.BeginEffect(this, "UI_Card_TopArticle", libReward[i].parent);
                }
            }
        }
        // Persistent effect on the rank button's Effect child.
        UIWidgetEffect.BeginEffect(this, "UI_LimitTuan_JT", effectPoint, true);
    }

    private void RefreshStageView()
    {
        TreasureInfo info = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo;
        for (int i = 0, count = Mathf.Min(stageRewardList.Length, info.numAwards.Count); i < count; ++i)
        {
            // A marker's position is its stage as a fraction of maxStage. For example, stage 20 of
            // 50 gives 0.4, so the marker's x is placed at 40% along the bar's foreground widget.
            float per = (float)info.numAwards[i].stage / (float)info.maxStage;
            Vector3 realPos = stageRewardList[i].parent.transform.CulculateWidgetPercentPosition(progress.foregroundWidget, per);
            stageRewardList[i].SetGroupValue(info.numAwards[i], realPos.x);
            // Only stages waiting to be claimed glow; the others have any running effect stopped,
            // so a status change clears an old glow.
            if (info.numAwards[i].status == FetchStatus.WaitAward)
            {
                UIWidgetEffect.BeginEffect(this, "UI_DragonPalace_3", stageRewardList[i].parent, true);
            }
            else
            {
                UIWidgetEffect.StopEffect(stageRewardList[i].parent);
            }
        }
    }
    private void RefreshTime()
    {
        TreasureInfo info = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo;
        // Called every update; the info is cast to ActivityInfo to read the activity end time for
        // the countdown.
        time.text = TimeUtil.GetActivityTime(((ActivityInfo)info).endTime);
    }

    void TreasureOnce()
    {
        // A single draw is allowed while free draws remain, even with no crystal. Otherwise it
        // needs TreasyreOnceCost crystal, and if that is short a prompt offers to open the
        // recharge window.
        if (PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum > 0 ||
            PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.TreasyreOnceCost)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c97_SubmitTreasureHunt(1);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Crystal"), GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
        }
    }

    void TreasureTenTimes()
    {
        // The ten-draw has no free-draw path; it checks only crystal against TreasyreTenCost.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.TreasyreTenCost)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c97_SubmitTreasureHunt(10);
        }
        else
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Crystal"), GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
        }
    }
    /// <summary>
    /// Second step of the single-draw chain: an effect flies from the button to the progress bar in
    /// 0.25s, then FlyEndEffect runs.
    /// </summary>
    void FlyOnceEffect()
    {
        Vector3[] flyPath = new Vector3[2];
        flyPath[0] = once.transform.position;
        flyPath[1] = progress.transform.position;
        UIPathEffect effect = UIPathEffect.BeginEffect(this, "UI_Treasure_4", once.gameObject, iTween.Hash("path", flyPath, "time", 0.25f), true);
        EventDelegate.Add(effect.OnFinished, FlyEndEffect);
    }
    void FlyTenTimesEffect()
    {
        Vector3[] flyPath = new Vector3[2];
        // The ten-draw flight starts from the ten-draw cost label instead of the button, and joins
        // the same FlyEndEffect step.
        flyPath[0] = tenPrice.transform.position;
        flyPath[1] = progress.transform.position;
        UIPathEffect effect = UIPathEffect.BeginEffect(this, "UI_Treasure_4", tenPrice.gameObject, iTween.Hash("path", flyPath, "time", 0.25f), true);
        EventDelegate.Add(effect.OnFinished, FlyEndEffect);
    }
    void FlyEndEffect()
    {
        // Burst on the progress bar; when it finishes, RewardResult shows the rewards.
        UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Kingtreasure_3", progress.gameObject, 0.0f, 0.25f, true);
        EventDelegate.Add(effect.OnFinished, RewardResult);
    }
    void RewardResult()
    {
        // Removes the screen shade turned on by the draw reply, then passes the stored rewards and
        // draw type to OpenChestsWindow.
        UIEffectControl.Instance.ShadeNGUI(false);
        BaseWindowWrapper<OpenChestsWindow>.instance.GetTreausreReward(rewards, null, treasureType);
    }

    void OnUpdateItem(object[] _objs)
    {
        // The currency icon is hidden while free draws remain, because the label then shows the
        // free count instead of a price.
        oncePrice.gameObject.GetChildControl<UISprite>("Spt_Icon").enabled = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum <= 0;
        if (PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum > 0)
        {
            oncePrice.text = GameMessage.GetLang("$Win_Divination_Free", PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.freeNum);
            oncePrice.color = Color.white;
        }
        else
        {
            oncePrice.text = PluginSingleton<GeneralDefine>.Instance.TreasyreOnceCost.ToString();
            // The price turns red when the player's crystal is below the cost; the ten-draw label
            // below follows the same rule.
            oncePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.TreasyreOnceCost ? Color.white : Color.red;
        }

        tenPrice.text = PluginSingleton<GeneralDefine>.Instance.TreasyreTenCost.ToString();
        tenPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= PluginSingleton<GeneralDefine>.Instance.TreasyreTenCost ? Color.white : Color.red;
    }
    void S0c95_TreasureHuntPanel(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }
    void S0c97_TreasureHuntSubmit(CrystalNetClient.NetworkPacket _msg)
    {
        // On success, the label and the tweened progress bar are updated from ActivityMgr's info
        // rather than from this packet. Any error code is shown as a message instead.
        S_TreasureHuntSubmit.data msg = _msg.GetPacketData<S_TreasureHuntSubmit.data>();
        if (msg.ret == GeneralErrorResult.GER_success)
        {
            TreasureInfo info = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo;
            drawTimes.text = GameMessage.GetLang("Activity_SearchCount", info.huntedNum);
            float temp = Mathf.Min(1.0f, (float)info.huntedNum / (float)info.maxStage);
            TweenProgress.Begin(progress.gameObject, 0.5f, temp);

            OnUpdateItem(null);
            // Stores the draw type and the rewards, as a non-stacked list, for RewardResult at the
            // end of the effect chain.
            treasureType = msg.opType;
            rewards = RefReward.GetNoStackRewardList(msg.itemList);
            if (msg.opType == 1)
            {
                // opType 1 is treated as a single draw and any other value as a ten-draw; the two
                // branches differ only in the button used and the flight step that follows.
                UIEffectControl.Instance.ShadeNGUI(true);
                UINormalEffect.BeginEffect(this, "UI_DragonPalace_2", once.gameObject, 0.0f, 0.5f, true);
                // Start of the chain: when this panel effect finishes, the flight runs, then
                // FlyEndEffect, then RewardResult, which also removes the shade.
                UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_DragonPalace_1", rewardPanel.gameObject, 0.0f, 0.5f, true);
                EventDelegate.Add(effect.OnFinished, FlyOnceEffect);
            }
            else
            {
                UIEffectControl.Instance.ShadeNGUI(true);
                UINormalEffect.BeginEffect(this, "UI_DragonPalace_2", tenTimes.gameObject, 0.0f, 0.5f, true);
                UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_DragonPalace_1", rewardPanel.gameObject, 0.0f, 0.5f, true);
                EventDelegate.Add(effect.OnFinished, FlyTenTimesEffect);
            }
        }
        else
        {
            GameMessage.ShowMessage(msg.ret.ToString());
        }
    }
    void S0c98_FetchHuntNumAward(CrystalNetClient.NetworkPacket _msg)
    {
        S_FetchHuntNumAward.data msg = _msg.GetPacketData<S_FetchHuntNumAward.data>();
        if (msg.ret == GeneralErrorResult.GER_success)
        {
            TreasureInfo info = PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo;
            // Opens the reward window for each stage whose number matches the one in the reply,
            // showing that stage's reward list.
            for (int i = 0; i < info.numAwards.Count; ++i)
            {
                if (msg.num == info.numAwards[i].stage)
                {
                    BaseWindowWrapper<GetRewardWindow>.Open();
                    BaseWindowWrapper<GetRewardWindow>.instance.SetData(info.numAwards[i].rwdItemList);
                }
            }
        }
        else
        {
            GameMessage.ShowMessage(msg.ret.ToString());
        }
    }
    void S0c9a_UpdateHuntNumAwardStatus(CrystalNetClient.NetworkPacket _msg)
    {
        // Redraws only the stage markers, which read their state from ActivityMgr.
        RefreshStageView();
    }

    void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.TreasureHunt);
    }
}
/// <summary>
/// One stage marker on the progress bar: stage number, first reward icon, and sprites for claimed,
/// not reached or ready to claim.
/// </summary>
public class TreasureStageGroup : UIGroup
{
    public UILabelEx stageNum;
    public ItemGroup rewardItem = new ItemGroup();
    public UISprite sptHasGet;
    public UISprite sptCannot;
    public UILabelEx lblCan;
    public UITweener tween;
    public StageRewardInfo stageInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        stageNum = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        rewardItem.InitGroup(_parent.GetChildControl<Transform>("Prefab_Reward").gameObject);
        sptHasGet = parent.GetChildControl<UISprite>("Spt_Sure");
        sptCannot = parent.GetChildControl<UISprite>("Spt_Cannot");
        lblCan = parent.GetChildControl<UILabelEx>("Lbl_Can");
        tween = parent.GetChildControl<UITweener>("Prefab_Reward");
    }
    public void SetGroupValue(StageRewardInfo _stageInfo, float _xPos)
    {
        // A null stage hides the marker, clears the group and returns early, with sid set to 0;
        // otherwise sid becomes the stage number.
        sid = (_stageInfo != null) ? _stageInfo.stage : 0;
        parent.SetActive(_stageInfo != null);
        this.stageInfo = _stageInfo;
        if (_stageInfo == null)
        {
            ClearGroup();
            return;
        }
        parent.transform.localPosition = parent.transform.localPosition.SetX(_xPos);
        // Each status shows its own indicator: HasAward shows the check sprite, WaitAward runs the
        // tween and shows the claim label, and Notarrive shows the locked sprite.
        sptHasGet.gameObject.SetActive(stageInfo.status == FetchStatus.HasAward);
        tween.enabled = stageInfo.status == FetchStatus.WaitAward;
        sptCannot.gameObject.SetActive(stageInfo.status == FetchStatus.Notarrive);
        lblCan.gameObject.SetActive(stageInfo.status == FetchStatus.WaitAward);
        stageNum.text = _stageInfo.stage.ToString();
        // Only the first entry of rwdItemList is shown, so this needs a non-empty list.
        rewardItem.SetGroupValue(_stageInfo.rwdItemList[0], false);
        rewardItem.itemNumber.gameObject.SetActive(false);
        rewardItem.UseItemTips(UIWidget.Pivot.Left);

        // Clicks on the reward icon go to ClickItem, which branches on the stageInfo stored above.
        EventDelegate.Add(this.rewardItem.groupButton.onClick, ClickItem);
    }
    void ClickItem()
    {
        // For a stage not yet reached, clicking opens the item's acquisition window by type; a
        // card chip is first resolved to its card. Other item types do nothing.
        if (stageInfo.status == FetchStatus.Notarrive)
        {
            if (rewardItem.itemData.ItemType == PrizeType.Equipchip)
            {
                RefEquipChip chipInfo = RefEquipChip.GetRef(rewardItem.itemData.ItemID);
                BaseWindowWrapper<EquipAccessWindow>.instance.OpenTheWindow(chipInfo);
            }
            else if (rewardItem.itemData.ItemType == PrizeType.Equip)
            {
                RefEquipInfo equipInfo = RefEquipInfo.GetRefEquip(rewardItem.itemData.ItemID);
                BaseWindowWrapper<EquipAccessWindow>.instance.OpenTheWindow(equipInfo);
            }
            else if (rewardItem.itemData.ItemType == PrizeType.Card)
            {
                RefCard card = RefCard.GetCardData(rewardItem.itemData.ItemID);
                BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(card);
            }
            else if (rewardItem.itemData.ItemType == PrizeType.Cardchip)
            {
                RefCardChip cardChipInfo = RefCardChip.GetRefCardChip(rewardItem.itemData.ItemID);
                RefCard card = RefCard.GetCardData(cardChipInfo.CardID);
                BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(card);
            }
        }
        else if (stageInfo.status == FetchStatus.WaitAward)
        {
            // A ready stage sends the fetch request; the reply is handled by
            // S0c98_FetchHuntNumAward in ActivitySearch, which opens the reward window.
            PluginSingleton<ActivityMgr>.Instance.Send_C0c98_FetchHuntNumAward(stageInfo.stage);
        }
        else
        {
            // Any other status, such as already claimed, shows a notice instead.
            GameMessage.ShowSystemNotice(GameMessage.GetLang("WaringExchangeAgain"));
        }
    }
}
/// <summary>
/// Rank window: on open it asks the server for the hunt ranking and lists each rank with its award.
/// </summary>
public class ActivitySearchRankWindow : BaseWindowWrapper<ActivitySearchRankWindow>
{
    UIButton btnClose;
    UILabelEx rankTip;
    WrapRankAndReward rankRewardView = new WrapRankAndReward();
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        rankTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_LimitTip");

        // The list view is bound to its scroll panel and given a score caption, and that panel is
        // registered as a sub-panel.
        rankRewardView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel"), GameMessage.GetLang("$LimitDivination_Score"));
        subUIPanels.Add(rankRewardView.listPanel);
    }
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The handler is registered before the query is sent so the reply is caught; it is
        // unregistered on close.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, (ushort)(S_QueryTreasureHuntRank.pt), S0c96_QueryTreasureHuntRank, false);
        PluginSingleton<ActivityMgr>.Instance.Send_C0c96_QueryTreasureHuntRank();

        // The rank-limit tip is shown only when limitNum is above 0.
        rankTip.gameObject.SetActive(PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.limitNum > 0);
        rankTip.text = GameMessage.GetLang("$Win_ActivitySearch_RankLimit", PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.limitNum);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, (ushort)(S_QueryTreasureHuntRank.pt), S0c96_QueryTreasureHuntRank);
    }
    void S0c96_QueryTreasureHuntRank(CrystalNetClient.NetworkPacket _msg)
    {
        // Fills the list from ActivityMgr's rank list and rank awards, not from the packet itself.
        rankRewardView.RefreshListView(PluginSingleton<ActivityMgr>.Instance.treasureRankList, PluginSingleton<ActivityMgr>.Instance.treasurePanelInfo.rankAwards);
    }
}
