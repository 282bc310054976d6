/*
 * Drives a recharge lottery wheel of eight reward cells. Refresh fills the labels and cells from
 * the activity manager's recharge-draw data when the window refreshes or one of the registered
 * packets arrives. Pressing the button checks the daily limit and the remaining draws, then sends
 * a draw request. A successful reply names a grid, which is matched to a cell and passed to
 * BeginRotate. The DrawRun coroutine steps a highlight around the cells, TickAndCheck changes the
 * delay each step, and DrawResult shows the landed cell's reward and re-enables the button;
 * drawStep, stopPosition and easeSpeed are the state these spin methods share.
 */
using System;
using c2g;
using core;
using CrystalNetClient;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 充值大转盘
/// </summary>
public class ActivityRechargeDraw : ActivitySubWindow
{
    private UILabelEx time;
    private GameObject maxTips;
    private UILabelEx remainCrystal;
    private UILabelEx ownDrawTimes;
    private UILabelEx drawExplain;
    private UILabelEx todaySurplus;
    private UIButton begin;

    /// <summary>
    /// One view per wheel cell. Cell i is bound to the prefab child Reward{i+1}, and eight is also
    /// the modulus used when stepping the highlight.
    /// </summary>
    private DrawItemGroup[] drawItemView = new DrawItemGroup[8];

    private UIButton btnRule;

    /// <summary>
    /// Step counter of the spin; drawStep % 8 is the highlighted cell. After each spin it is left
    /// at the landing cell, so the next spin starts from there.
    /// </summary>
    private int drawStep = 1;

    private int stopPosition = 1;

    /// <summary>
    /// Delay multiplier for one step: each step waits 0.05 * easeSpeed seconds, so 10 means half a
    /// second.
    /// </summary>
    private float easeSpeed = 10;

    private RLActivityInfo.data info;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        time = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");
        maxTips = uiPrefab.GetChildControl<Transform>("Information/Lbl_MaxTip").gameObject;
        remainCrystal = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_SpendMore");
        ownDrawTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        drawExplain = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Explain");
        todaySurplus = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_SurplusTime");

        begin = uiPrefab.GetChildControl<UIButton>("Btn_Go");
        EventDelegate.Add(begin.onClick, BeginDraw);

        for (int i = 0; i < drawItemView.Length; ++i)
        {
            drawItemView[i] = new DrawItemGroup();
            var temp = string.Format("Texture_Bg/Panel/Reward{0}", i + 1);
            drawItemView[i].InitGroup(uiPrefab.GetChildControl<Transform>(temp).gameObject);
        }

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("Texture_Bg/Panel");
        subUIPanels.Add(rewardPanel);
        subUIPanels.Add(rewardPanel);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RULE_ACTIVITY_RECHARGE_DRAW);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // These handlers exist only while the window is open; OnPreClose removes each one with the
        // same ids.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 51, OnGetRechargeLotteryPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 52, OnSubmitRechargeDraw, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 53, OnUpdateRechargeLottery, false);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 54, OnUpdateRechargeLotteryList, false);

        // With this flag the time label shows a live countdown, updated every frame by
        // RefreshTime; without it, Refresh writes a fixed start-to-end range. The same flag guards
        // the removal in OnPreClose.
        if (PluginSingleton<VersionMgr>.Instance.europeandateformat)
            EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 51, OnGetRechargeLotteryPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 52, OnSubmitRechargeDraw);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 53, OnUpdateRechargeLottery);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 54, OnUpdateRechargeLotteryList);
        if (PluginSingleton<VersionMgr>.Instance.europeandateformat)
            EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);

        // Stops the rare-item effects that SetRareEffect started in Refresh.
        foreach (DrawItemGroup item in drawItemView)
        {
            item.StopEffect();
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        info = PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo;

        // Activity times arrive in seconds and are scaled to milliseconds before conversion.
        var begin = TimeUtil.FromUTC(info.beginTime * 1000L);
        var end = TimeUtil.FromUTC(info.endTime * 1000L);

        if (!PluginSingleton<VersionMgr>.Instance.europeandateformat)
            time.text = GameMessage.GetLang("$Win_Act_Time", begin.Month, begin.Day, begin.Hour, end.Month, end.Day, end.Hour);
        remainCrystal.text = GameMessage.GetLang("$Win_Act_BuyCrystalGetTime_BuyMore", info.needRecharge);
        ownDrawTimes.text = info.lotteryRemain.ToString();
        drawExplain.text = GameMessage.GetLang("$Win_Act_BuyCrystalGetTime_Explain", info.lotteryMax);
        // In this mode the state text from the server replaces the localized explanation.
        if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw)
            drawExplain.text = info.state;

        // The used count turns red once the daily maximum is reached and is yellow otherwise; [-]
        // closes that colour. For 3 of 3 the label reads [FF0000]3[-][FEEA00]/3.
        string temp = info.lotteryUsed == info.lotteryMax ? "[FF0000]" : "[FEEA00]";

        todaySurplus.text = temp + string.Format("{0}[-][FEEA00]/{1}", info.lotteryUsed, info.lotteryMax);

        // The tip appears once used plus remaining draws reach the maximum, for example 2 used
        // plus 1 remaining with a maximum of 3.
        maxTips.SetActive(info.lotteryUsed + info.lotteryRemain >= info.lotteryMax);

        List<DrawItemInfo> itemList = new List<DrawItemInfo>();
        for (int i = 0, imax = PluginSingleton<ActivityMgr>.Instance.rechargeDrawList.Count; i < imax; ++i)
        {
            var item = PluginSingleton<ActivityMgr>.Instance.rechargeDrawList[i];
            // In this mode only entries of the current pond are kept, and they fill the cells in
            // list order; otherwise entry i goes straight to cell i.
            if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw)
            {
                if (item.pondNum == PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo.pondNum)
                {
                    itemList.Add(item);
                }
            }
            else
            {
                drawItemView[i].SetGroupValue(item.reward, false);
                drawItemView[i].SetDrawGrid(item.grid);
                drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
                drawItemView[i].SetRareEffect(this);
            }
        }

        if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                drawItemView[i].SetGroupValue(itemList[i].reward, false);
                drawItemView[i].SetDrawGrid(itemList[i].grid);
                drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
                drawItemView[i].SetRareEffect(this);
            }
        }
    }

    void RefreshTime()
    {
        if (info == null)
            return;
        var endTime = TimeUtil.FromUTC(info.endTime * 1000L);
        // Counts down against local time to the end moment converted above.
        var timeSpan = endTime - DateTime.Now;
        time.text = GameMessage.GetLang("ActivityRemainingTime", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    private void BeginDraw()
    {
        var tips = PluginSingleton<ActivityMgr>.Instance.rechargeDrawInfo;
        // The daily limit is checked before the remaining count, so a player at the limit gets the
        // limit message rather than the recharge prompt.
        if (tips.lotteryUsed >= tips.lotteryMax)
        {
            GameMessage.ShowMessage("RechargeDrawLimit");
            return;
        }

        if (tips.lotteryRemain <= 0)
        {
            // With no draws left, the prompt shows the recharge amount still needed and offers to
            // open the recharge window.
            string tip = string.Format(GameMessage.GetLang("LowRechargeDraw"), tips.needRecharge);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(tip, GameMessage.GetLang("Cancel"),
                GameMessage.GetLang("GotoNow"), UnityEngineExtends.DoNothing, DefaultOpen.OpenRechargeWindow, false);
            return;
        }
        PluginSingleton<ActivityMgr>.Instance.Send_SubmitRechargeLottery();
    }

    private void BeginRotate(int _stopPos)
    {
        stopPosition = _stopPos;
        easeSpeed = PluginSingleton<GeneralDefine>.Instance.BeginRotateSpeed;
        // The button stays disabled until DrawResult, so no second request can be sent during the
        // spin.
        begin.isEnabled = false;
        uiWindow.StartCoroutine(DrawRun());
    }

    private IEnumerator DrawRun()
    {
        // Shading stays on for the whole spin and is switched off only after the result window is
        // opened.
        UIEffectControl.Instance.ShadeNGUI(true);
        do
        {
            // The wait comes before lighting the next cell, so the delay set by the previous
            // TickAndCheck applies to this step.
            yield return new WaitForSeconds(0.05f * easeSpeed);
            int index = drawStep % 8;
            drawItemView[index].toggleView.value = true;
        }
        while (!TickAndCheck());

        // One more pause on the landed cell before the reward appears; drawStep has already been
        // reset to the stop index.
        yield return new WaitForSeconds(0.05f * easeSpeed);
        DrawResult(drawStep);
        UIEffectControl.Instance.ShadeNGUI(false);
    }

    /// <summary>
    /// 减速轮盘
    /// </summary>
    private bool TickAndCheck()
    {
        // The spin ends after RotateCount full rounds plus the stop offset. With RotateCount 3 and
        // stopPosition 5 it ends at step 29, and 29 % 8 = 5, so the last lit cell is the target;
        // drawStep then becomes 5 for DrawResult.
        if (drawStep >= PluginSingleton<GeneralDefine>.Instance.RotateCount * 8 + stopPosition)
        {
            drawStep = stopPosition;
            return true;
        }

        // From SlowCount rounds onward, easeSpeed grows each step and lengthens the delay up to
        // SlowestRotateSpeed. Before that, it shrinks each step down to FastestRotateSpeed.
        if (drawStep >= PluginSingleton<GeneralDefine>.Instance.SlowCount * 8 + stopPosition)
        {
            easeSpeed += PluginSingleton<GeneralDefine>.Instance.SpeedUpSpeed;
            if (easeSpeed >= PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed)
                easeSpeed = PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed;
        }
        else
        {
            easeSpeed -= PluginSingleton<GeneralDefine>.Instance.SlowDownSpeed;
            if (easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
                easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
        }

        drawStep++;
        return false;
    }

    private void DrawResult(int num)
    {
        begin.isEnabled = true;

        RewardStruct[] rewards = new RewardStruct[1];
        // num is a cell index from 0 to 7, the value drawStep was reset to.
        rewards[0] = drawItemView[num].itemData;
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewards);
    }

    private void OnGetRechargeLotteryPanel(NetworkPacket _msg)
    {
        Refresh();
    }

    /// <summary>
    /// 提交抽奖结果<para/>
    /// 抽奖成功<para/>
    /// </summary>
    private void OnSubmitRechargeDraw(NetworkPacket _msg)
    {
        S_SubmitRechargeLottery.data packet = _msg.GetPacketData<S_SubmitRechargeLottery.data>();

        if (packet.ret == core.ProtoEnum.GeneralErrorResult.SUC)
        {
            // The server names a grid, not a cell; the cell whose stored drawGrid matches becomes
            // the stop position. If no cell matches, no spin starts and the button stays enabled.
            int index = 0;
            for (; index < drawItemView.Length; index++)
            {
                if (drawItemView[index].drawGrid == packet.grid)
                {
                    BeginRotate(index);
                    break;
                }
            }
        }
        else
            GameMessage.ShowMessage(packet.ret.ToString());
    }

    private void OnUpdateRechargeLottery(NetworkPacket _msg)
    {
        Refresh();
    }

    private void OnUpdateRechargeLotteryList(NetworkPacket _msg)
    {
        Refresh();
    }
}

/// <summary>
/// A wheel cell: an item view plus a highlight toggle, the server grid id the cell stands for, and
/// a quality ring coloured by the reward's quality.
/// </summary>
public class DrawItemGroup : ItemGroup
{
    public UIToggle toggleView;

    public int drawGrid;

    public UISprite qualityFlag;

    private Color origC;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        toggleView = parent.GetChildControl<UIToggle>("Spt_Light");
        toggleView.instantTween = true;
        qualityFlag = parent.GetChildControl<UISprite>("Spt_Circle");
        // The prefab's own ring colour is kept so quality 1 can restore it.
        origC = qualityFlag.color;
    }

    public override void SetGroupValue(RewardStruct _struct, bool isShowX)
    {
        base.SetGroupValue(_struct, isShowX);
        // Quality 0 hides the ring, quality 1 restores the prefab colour, and any other value
        // takes its colour from GeneralDefine.
        qualityFlag.gameObject.SetActive(_struct.quality != 0);
        if (_struct.quality == 1)
            qualityFlag.color = origC;
        else
            qualityFlag.color = PluginSingleton<GeneralDefine>.Instance.GetQualityColor(_struct.quality);
    }

    public void SetDrawGrid(int _grid)
    {
        drawGrid = _grid;
    }

    protected override void SetIcon(PrizeType _type, int _id)
    {
        base.SetIcon(_type, _id);
        // Chip rewards use the Advanced sprite type and 0.75 scale for both icon and quality
        // frame. Other rewards are Sliced at full scale with the quality frame hidden.
        itemSprite.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        if (itemBg != null)
            itemBg.type = isChip ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        itemQuality.gameObject.SetActive(isChip);
        itemQuality.gameObject.transform.localScale = isChip ? new Vector3(0.75f, 0.75f, 0.75f) : new Vector3(1, 1, 1);
        itemSprite.gameObject.transform.localScale = isChip ? new Vector3(0.75f, 0.75f, 0.75f) : new Vector3(1, 1, 1);
    }
}
