/*
 * Runs a 16-slot prize wheel inside an activity window. The draw buttons send one-draw or ten-draw
 * requests. Each successful reply starts a coroutine that moves a highlight around the slots and
 * stops on the 1-based slot number in the reply, so slot n is drawItemView[n - 1]. Two toggles
 * choose the direction: moving right counts drawStep up past 16 and wraps it with a modulo, while
 * moving left counts down through 16..1 and tracks laps in LeftRount. Reply handlers and per-frame
 * callbacks are added in OnPreOpen and removed in OnPreClose, and Refresh re-reads the shared
 * turntable data and redraws the labels and slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using UnityEngine;
using Object = UnityEngine.Object;
using packet = c2g.S_TurnDraw_OneDraw;
using buymoneypacket = c2g.S_TurnDraw_TenDraw;
using ProtoEnum = core.ProtoEnum;

public class ActivityRuntableDraw : ActivitySubWindow
{
    /// <summary>
    /// Direction of the highlight: RIGHT moves to higher slot numbers and LEFT to lower ones.
    /// </summary>
    private enum RunType
    {
        LEFT = 0,
        RIGHT = 1,
    }
    private UILabel lblTime;
    private UILabel lblName;
    private UIWrapContent broadcast;
    private UIScrollView scorllNews;
    private UILabel lblFreeTimes;
    private UILabel lblDrawOne;
    private UILabel lblDrawTen;
    private UILabel lblDrawOneDes;
    private UILabel lblLastRewardDes;
    private UIButton btnDrawOne;
    private UIButton btnDrawTen;
    private UIToggle togRunLeft;
    private UIToggle togRunRight;
    private UIButton btnRule;
    private UISprite sptOneDrawCostIcon;
    private UISprite sptCurReward;

    private TurnDrowInfo trunDrowInfo;
    /// <summary>
    /// One view per wheel slot, filled in order from Reward1 to Reward16.
    /// </summary>
    private DrawItemGroup[] drawItemView = new DrawItemGroup[16];

    /// <summary>
    /// Current 1-based slot. During a right spin it climbs past 16 and is mapped with (drawStep -
    /// 1) % 16. At the end of every spin it is reset to stopPosition, so the next spin starts from
    /// the slot where this one stopped.
    /// </summary>
    private int drawStep = 1;
    private int freeTimes;
    /// <summary>
    /// Winning slot from the reply, 1-based, so it must be in 1..16.
    /// </summary>
    private int stopPosition = 1;
    private RunType runType = RunType.RIGHT;
    /// <summary>
    /// Multiplier on the 0.05 s wait between highlight steps: a larger value gives slower steps.
    /// </summary>
    private float easeSpeed = 10f;
    /// <summary>
    /// Number of leftward laps completed, rounded to one decimal place from leftStep / 16.
    /// </summary>
    private double LeftRount = 0;
    private int leftStep;

    /// <summary>
    /// 1-based slot numbers from a ten-draw reply. An empty list means DrawResult shows a single
    /// reward.
    /// </summary>
    private List<int> drawTenRewardIndexList = new List<int>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblTime         = uiPrefab.GetChildControl<UILabel>("Lbl_Time");
        lblName         = uiPrefab.GetChildControl<UILabel>("Lbl_Name");
        lblFreeTimes    = uiPrefab.GetChildControl<UILabel>("Lbl_TimeFree");
        lblDrawOne      = uiPrefab.GetChildControl<UILabel>("Btn_DrawOnce/Lbl_Cost");
        lblDrawTen      = uiPrefab.GetChildControl<UILabel>("Btn_DrawTen/Lbl_Cost");
        lblDrawOneDes   = uiPrefab.GetChildControl<UILabel>("Btn_DrawOnce/Lbl_one");
        lblLastRewardDes= uiPrefab.GetChildControl<UILabel>("Lbl_Tip");

        btnDrawOne      = uiPrefab.GetChildControl<UIButton>("Btn_DrawOnce");
        btnDrawTen      = uiPrefab.GetChildControl<UIButton>("Btn_DrawTen");
        togRunLeft      = uiPrefab.GetChildControl<UIToggle>("Tge_LEFT");
        togRunRight     = uiPrefab.GetChildControl<UIToggle>("Tge_Right");
        btnRule         = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        sptOneDrawCostIcon = uiPrefab.GetChildControl<UISprite>("Btn_DrawOnce/Spt_Icon");

        sptCurReward= uiPrefab.GetChildControl<UISprite>("Spt_NewName");

        
        EventDelegate.Set(btnRule.onClick, () => {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RUNTABLE_DRAW);
        });

        EventDelegate.Set(btnDrawOne.onClick, DrawOnce);
        EventDelegate.Set(btnDrawTen.onClick, DrawTenTimes);
        EventDelegate.Set(togRunLeft.onChange, () =>
        {
            if (togRunLeft.value)
            {
                runType = RunType.LEFT;
            }
        });
        EventDelegate.Set(togRunRight.onChange, () =>
        {
            if (togRunRight.value)
            {
                runType = RunType.RIGHT;
            }
        });

        broadcast = uiPrefab.GetChildControl<UIWrapContent>("UISv_Live/Panel/UIGrid");
        broadcast.updateItem = new UIWrapContent.UpdateItem(UpdateBillboard);
        scorllNews = uiPrefab.GetChildControl<UIScrollView>("UISv_Live/Panel");

        // Child panels Reward1..Reward16 are bound in order, which is what makes slot n map to
        // index n - 1.
        for (int i = 0; i < drawItemView.Length; i++)
        {
            drawItemView[i] = new DrawItemGroup();
            var path = string.Format("Texture_Bg/Panel/Reward{0}", i + 1);
            drawItemView[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Texture_Bg/Panel"));
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Live/Panel"));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            23, 114,
            S1772_TurnDraw_OneDraw
        );
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            23, 115,
            S1773_TurnDraw_TenDraw
        );
        
        EventDelegate.Add(WindowManager.Instance.onUpdate, MoveScrollNews);
        // RefreshTime is added only when this flag is set; OnPreClose checks the same flag so the
        // remove matches the add.
        if(PluginSingleton<VersionMgr>.Instance.europeandateformat)
            EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            23, 114, S1772_TurnDraw_OneDraw
        );
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
          23, 115, S1773_TurnDraw_TenDraw
        );
        EventDelegate.Remove(WindowManager.Instance.onUpdate, MoveScrollNews);
        if (PluginSingleton<VersionMgr>.Instance.europeandateformat)
            EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        togRunLeft.value = true;
        // A spin cut short by a close never reaches DrawResult, so the draw buttons are unlocked here.
        btnDrawOne.isEnabled = true;
        btnDrawTen.isEnabled = true;

        // lastAid is a 1-based slot number, and 0 means there is no previous reward, so the index
        // is read only after that check.
        int lastReward = trunDrowInfo.lastAid  - 1;
        if (trunDrowInfo.lastAid != 0 && trunDrowInfo.turnDrawList[lastReward] != null)
        {
            var rs = trunDrowInfo.turnDrawList[lastReward].reward;
            sptCurReward.SetSprite(RefUniformItem.GetItemIconID(rs.ItemType,rs.ItemID));
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        trunDrowInfo = PluginSingleton<ActivityMgr>.Instance.trunDrowInfo;
        SetPanelInfo();
        SetRewardInfo();
    }

    private void SetPanelInfo()
    {
        lblName.text = trunDrowInfo.turnDrawLuckName;
        // Free draws left today are the configured free count minus the number already used today.
        freeTimes = RefFactor.GetRefFactor("TurntableDrawFreeCount").Value -
                    PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.TURNTABLE);

        lblFreeTimes.text = GameMessage.GetLang("$RunTable_FreeDraw", freeTimes);

        // When free draws remain, the free-count label replaces the cost label, cost icon and
        // description of the one-draw button.
        lblFreeTimes.gameObject.SetActive(freeTimes != 0);
        lblDrawOne.gameObject.SetActive(freeTimes == 0);
        sptOneDrawCostIcon.gameObject.SetActive(freeTimes == 0);
        lblDrawOneDes.gameObject.SetActive(freeTimes == 0);

        var oneCostNum = trunDrowInfo.turnDrawPanelInfo.oneDrawPrice;
        var tenCostNum = trunDrowInfo.turnDrawPanelInfo.tenDrawPrice;
        lblDrawOne.text = oneCostNum.ToString();
        lblDrawTen.text = tenCostNum.ToString();

        // Costs are shown in white when the player can afford them and in red otherwise.
        lblDrawOne.color = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_UNBIND_GOLD, oneCostNum, false) ?
                    Color.white : Color.red;
        lblDrawTen.color = PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_UNBIND_GOLD, tenCostNum, false) ?
                    Color.white : Color.red;
    }

    private void DrawOnce()
    {
        // A free draw is sent without a currency check; a paid one is sent only if CheckCurrency
        // passes.
        if (freeTimes > 0)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C1772_TurnDraw_OneDraw();
        }
        else 
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_UNBIND_GOLD, trunDrowInfo.turnDrawPanelInfo.oneDrawPrice, true))
            {
                PluginSingleton<ActivityMgr>.Instance.Send_C1772_TurnDraw_OneDraw();
            }
        }
    }

    private void DrawTenTimes()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_UNBIND_GOLD, trunDrowInfo.turnDrawPanelInfo.tenDrawPrice, true))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C1773_TurnDraw_TenDraw();
        }
    }

    private void SetRewardInfo()
    {
        // Binds entries in list order to slots. A list longer than the 16 views would run past
        // drawItemView.
        for (int i = 0, max = trunDrowInfo.turnDrawList.Count; i < max; i++)
        {
            DrawItemInfo item = trunDrowInfo.turnDrawList[i];
            drawItemView[i].SetGroupValue(item.reward, false);
            drawItemView[i].SetDrawGrid(item.grid);
            drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
            drawItemView[i].SetRareEffect(this);
        }

        lblLastRewardDes.text = (trunDrowInfo.lastAid != 0 ? GameMessage.GetLang("ActivityRuntableDrawHadReward") : 
                                                            GameMessage.GetLang("ActivityRuntableDrawNoReward"));
    }

    private void MoveScrollNews()
    {
        // Scrolls the news list upward at 50 units per second, using the frame's delta time.
        scorllNews.MoveRelative(new Vector3(0, 50 * RealTime.deltaTime, 0));
    }

    private void RefreshTime()
    {
        if (trunDrowInfo == null)
            return;

        lblTime.text = TimeUtil.GetActivityTime(trunDrowInfo.turnDrawPanelInfo.endTime);
    }

    private void S1772_TurnDraw_OneDraw(NetworkPacket _msg)
    {
        var tmpPacket = _msg.GetPacketData<packet.data>();
        // On a non-OK result nothing changes: no spin starts and the buttons stay enabled.
        if (tmpPacket.result != ProtoEnum.GeneralErrorResult.OK)
            return;

        // StartCoroutine runs DrawRun up to its first wait before returning, so Refresh redraws
        // the panel while the wheel is still spinning.
        BeginRotate(tmpPacket.aid);
        Refresh();
    }

    private void S1773_TurnDraw_TenDraw(NetworkPacket _msg)
    {
        var tmpPacket = _msg.GetPacketData<buymoneypacket.data>();
        if (tmpPacket.result != ProtoEnum.GeneralErrorResult.OK)
            return;

        BeginRotate(tmpPacket.lastAid);
        // The spin stops on lastAid, and these ids are only read later in DrawResult to build the
        // reward list.
        drawTenRewardIndexList = tmpPacket.ids;
        Refresh();
    }
    
    private void UpdateBillboard(GameObject go, int index)
    {
        int max = PluginSingleton<ActivityMgr>.Instance.trunDrowInfo.turnDrawNameList.Count;

        // Wrap-content rows beyond the number of news entries are cleared rather than left showing
        // old text.
        if (max > index)
        {
            var drawEvent = PluginSingleton<ActivityMgr>.Instance.trunDrowInfo.turnDrawNameList[index];
            go.GetComponent<UILabelEx>().text = GameMessage.GetLang("CrystalDrawAwarded",
                drawEvent.playerName.FormatColorString("[00FF00]"), drawEvent.rewardName);
        }
        else
        {
            go.GetComponent<UILabelEx>().text = string.Empty;
        }
    }

    private void BeginRotate(int _stopPos)
    {
        stopPosition = _stopPos;
        // Each spin starts at the configured initial speed, whatever speed the previous spin ended
        // at.
        easeSpeed = PluginSingleton<GeneralDefine>.Instance.BeginRotateSpeed;
        // Both draw buttons are locked during the spin; DrawResult re-enables them.
        btnDrawOne.isEnabled = false;
        btnDrawTen.isEnabled = false;
        uiWindow.StartCoroutine(DrawRun());
    }

    private IEnumerator DrawRun()
    {
        // Lap counters are reset for each spin, but drawStep is kept so the highlight continues
        // from where it last stopped.
        leftStep = 1;
        LeftRount = 0;

        UIEffectControl.Instance.ShadeNGUI(true);
        do
        {
            yield return new WaitForSeconds(0.05f * easeSpeed);
            // The slot is highlighted before TickAndCheck runs, so when the check returns true the
            // lit slot is already the stop slot.
            int index = (drawStep - 1) % 16;
            drawItemView[index].toggleView.value = true;
        }
        while (!TickAndCheck());
        // One more wait at the final slot before the reward window opens and the screen shade is
        // lifted.
        yield return new WaitForSeconds(0.05f * easeSpeed);
        DrawResult(this.drawStep);
        UIEffectControl.Instance.ShadeNGUI(false);

        // Reads trunDrowInfo as it was set by the Refresh call made when the spin began.
        int lastReward = trunDrowInfo.lastAid - 1;
        if (trunDrowInfo.lastAid != 0 && trunDrowInfo.turnDrawList[lastReward] != null)
        {
            var lastRs = trunDrowInfo.turnDrawList[lastReward].reward;
            sptCurReward.SetSprite(RefUniformItem.GetItemIconID(lastRs.ItemType, lastRs.ItemID));
        }
    }

    bool TickAndCheck()
    {
        // Right spin: it stops once drawStep reaches RotateCount * 16 + stopPosition. With a
        // rotate count of 3 and stopPosition 5 that is step 53, which lights index (53 - 1) % 16 =
        // 4 (Reward5). drawStep is then set back to 5.
        if ( this.runType == RunType.RIGHT)
        {
            //已经到达指定位置
            if (drawStep >= PluginSingleton<GeneralDefine>.Instance.EnRuntableDrawRotateCount * 16 + stopPosition)
            {
                drawStep = stopPosition;
                return true;
            }
            // Past the slow threshold, each step adds SpeedUpSpeed to the delay, capped at
            // SlowestRotateSpeed, so the wheel slows down. Before it, each step subtracts
            // SlowDownSpeed, floored at FastestRotateSpeed, so the wheel speeds up.
            if (drawStep >= PluginSingleton<GeneralDefine>.Instance.EnRuntableDrawSlowCount * 16f + stopPosition)
            {
                easeSpeed += PluginSingleton<GeneralDefine>.Instance.SpeedUpSpeed;
                if (easeSpeed >= PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed)
                {
                    easeSpeed = PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed;
                }
            }
            else
            {
                easeSpeed -= PluginSingleton<GeneralDefine>.Instance.SlowDownSpeed;
                //最大速度
                if (easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
                {
                    easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
                }
            }
            drawStep++;
            return false;
        }
        return TickLeftAndCheck();
    }

    /// <summary>
    /// Left spin: it stops only when the lit slot equals stopPosition and LeftRount has reached
    /// RotateCount - 0.5. With a rotate count of 3 the threshold is 2.5, which is reached at
    /// leftStep 40 (40 / 16 = 2.5). The wheel then stops the next time it lands on stopPosition.
    /// </summary>
    bool TickLeftAndCheck()
    {
        //反转判断
        if (drawStep == stopPosition && LeftRount >= (PluginSingleton<GeneralDefine>.Instance.EnRuntableDrawRotateCount - 0.5f))
        {
            drawStep = stopPosition;
            return true;
        }
        // The slow-down decision uses laps completed rather than a step count, because drawStep
        // stays within 1..16 while moving left.
        if (LeftRount >= PluginSingleton<GeneralDefine>.Instance.EnRuntableDrawSlowCount)
        {
            easeSpeed += PluginSingleton<GeneralDefine>.Instance.SpeedUpSpeed;
            if (easeSpeed >= PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed)
            {
                easeSpeed = PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed;
            }
        }
        else
        {
            easeSpeed -= PluginSingleton<GeneralDefine>.Instance.SlowDownSpeed;
            //最大速度
            if (easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
            {
                easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
            }
        }
        drawStep--;
        leftStep++;
        // Rounded to one decimal place, for example leftStep 39 gives 2.4375, which rounds to 2.4
        // and is still below a 2.5 threshold.
        LeftRount = Math.Round(1.0 * leftStep / 16, 1);
        // Wraps the step below slot 1 (drawStep 0) back to slot 16, which keeps the left spin
        // within 1..16.
        if (drawStep % 16 == 0)
        {
            drawStep = 16;
        }

        return false;
    }

    private void DrawResult(int num)
    {
        btnDrawOne.isEnabled = true;
        btnDrawTen.isEnabled = true;
        BaseWindowWrapper<GetRewardWindow>.Open();
        // Ten-draw slot numbers are 1-based like the stop slot. The list is cleared after use so a
        // later single draw shows only its own reward.
        if (drawTenRewardIndexList.Count != 0)
        {
            List<RewardStruct> itemList = new List<RewardStruct>();
            for (int i = 0; i < drawTenRewardIndexList.Count; i++)
            {
                int index = drawTenRewardIndexList[i];
                itemList.Add(drawItemView[index - 1].itemData);
            }
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(itemList);
            drawTenRewardIndexList.Clear();
            return;
        }
        // num is the final drawStep, which both tick methods set to stopPosition, so it is a valid
        // 1-based slot.
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(drawItemView[num - 1].itemData);
    }
}
