/*
 * Drives a crystal lottery wheel of eight reward grids. Controls are bound once, and server
 * packets and per-frame updates are subscribed only while the window is open. Pond size, last
 * winner, prices and free draws come from the shared ActivityMgr.crystalDrawInfo. A draw button
 * sends a request, and the reply handler CrystalDrawResult picks the stop grid and starts one of
 * three paths: a spinning highlight for a single draw, one panel effect for ten draws, or a
 * chained pond effect when the pond grid is won. Each path ends in DrawResult, which re-enables
 * the buttons that a successful reply disabled, shows drawReward and asks the server for fresh
 * info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CrystalNetClient;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

public class ActivityCrystalDraw : ActivitySubWindow
{
    UILabelEx time;
    GameObject pondGo;
    UILabelEx pondCount;
    /// <summary>
    /// Last pond value shown; RefreshCrystalDraw animates the label from this value to the new pond
    /// and stores the new one here.
    /// </summary>
    int pond;

    UILabelEx lastWinner;
    UIWrapContent broadcast;
    UIScrollView scorllNews;

    UIButton changeTen;
    UIToggle toggleTen;

    UIButton once;
    UIButton tenTimes;
    UILabelEx oncePrice;
    UILabelEx tenPrice;
    UILabelEx freeTimes;

    UIButton btnRule;

    /// <summary>
    /// One view per wheel slot, bound to the children Reward1 to Reward8; DrawRun walks them with
    /// drawStep % 8.
    /// </summary>
    DrawItemGroup[] drawItemView = new DrawItemGroup[8];
    /// <summary>
    /// Spin counter that is never reset to zero: TickAndCheck sets it to stopPosition when a spin
    /// ends, so the next spin starts from the last stop.
    /// </summary>
    int drawStep = 1;
    /// <summary>
    /// Grid number the current draw must land on, set from the server reply before any effect
    /// starts.
    /// </summary>
    int stopPosition = 1;
    /// <summary>
    /// Delay multiplier for each spin step (the wait is 0.05 * easeSpeed seconds), so a larger
    /// value means a slower wheel.
    /// </summary>
    float easeSpeed = 10.0f;
    /// <summary>
    /// Rewards of the last successful draw, stored by CrystalDrawResult and shown by DrawResult
    /// once the animation is done.
    /// </summary>
    List<RewardStruct> drawReward = new List<RewardStruct>();
    /// <summary>
    /// changeTen and toggleTen are both bound to Tge_High, so the click effect and the mode check
    /// fire from the same widget.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        this.time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        this.pondGo = uiPrefab.GetChildControl<Transform>("Spt_JCBG").gameObject;
        this.pondCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Crystal");
        this.pond = 0;
        this.pondCount.text = "0";

        this.lastWinner = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        this.broadcast = uiPrefab.GetChildControl<UIWrapContent>("UISv_Live/Panel/UIGrid");
        this.broadcast.updateItem = new UIWrapContent.UpdateItem(UpdateBillboard);
        this.scorllNews = uiPrefab.GetChildControl<UIScrollView>("UISv_Live/Panel");

        this.changeTen = uiPrefab.GetChildControl<UIButton>("Tge_High");
        EventDelegate.Add(changeTen.onClick, () =>
        {
            UINormalEffect.BeginEffect(this, "UI_Treasure_1", once.gameObject, 0f, 0f, true);
        });
        toggleTen = uiPrefab.GetChildControl<UIToggle>("Tge_High");
        // Switching between single and ten mode re-evaluates the glow on the single-draw button.
        EventDelegate.Add(toggleTen.onChange, CheckCrystalEnough);

        this.once = uiPrefab.GetChildControl<UIButton>("Btn_Go");
        this.tenTimes = uiPrefab.GetChildControl<UIButton>("Btn_GoTen");
        EventDelegate.Add(once.onClick, DrawOnce);
        EventDelegate.Add(tenTimes.onClick, DrawTenTimes);
        this.oncePrice = uiPrefab.GetChildControl<UILabelEx>("Btn_Go/Lbl_Cost");
        this.tenPrice = uiPrefab.GetChildControl<UILabelEx>("Btn_GoTen/Lbl_Cost");
        this.freeTimes = uiPrefab.GetChildControl<UILabelEx>("Btn_Go/Lbl_Free");

        for (int i = 0; i < drawItemView.Length; i++)
        {
            drawItemView[i] = new DrawItemGroup();
            string gridName = string.Format("Texture_Bg/Panel/Reward{0}", i + 1);
            drawItemView[i].InitGroup(uiPrefab.GetChildControl<Transform>(gridName).gameObject);
        }

        // rewardPanel and subUIPanels belong to the base window; both the news panel and the
        // reward panel are registered there.
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>("Texture_Bg/Panel");
        this.subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Live/Panel"));
        this.subUIPanels.Add(rewardPanel);

        this.btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, ()=>
            {
                BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.CrystalDraw);
            });
    }

    /// <summary>
    /// Each registration here has a matching removal in OnPreClose; packets 170 and 172 both lead
    /// to RefreshCrystalDraw, and 171 carries the draw result.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 170, RefreshCrystalDraw);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 171, CrystalDrawResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 172, RefreshCrystalDraw);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        EventDelegate.Add(WindowManager.Instance.onUpdate, MoveScrollNews);
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);

        // The open-panel notice is sent only while the activity has a pending item.
        if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.CrystalDraw))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(1031);
        }

        PluginSingleton<ActivityMgr>.Instance.Send_C0aac_CrystalDrawPartInfo();

        // Re-requests the draw info every 120 seconds while the window is open; OnPreClose stops
        // the timer by the same name.
        TimerCallBack.StartTimer("CrystalDrawPartInfo", 120f, true, true, new EventDelegate.Callback[]
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0aac_CrystalDrawPartInfo
        }
        );
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        TimerCallBack.StopTimer("CrystalDrawPartInfo");
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 170, RefreshCrystalDraw);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 171, CrystalDrawResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 172, RefreshCrystalDraw);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        EventDelegate.Remove(WindowManager.Instance.onUpdate, MoveScrollNews);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);

    }

    /// <summary>
    /// Rebuilds the whole view from the cached info and unlocks both buttons. The loop assumes
    /// drawItemList has at most eight entries, one per view.
    /// </summary>
    protected override void Refresh()
    {
        base.Refresh();

        once.isEnabled = true;
        tenTimes.isEnabled = true;

        CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;

        pondCount.text = info.pond.ToString();
        pondCount.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.crystalDrawPondOpen);
        lastWinner.text = info.lastWinner;
        // Free draws replace the price: with freeDrawNum 2 the free label shows and the cost label
        // hides, and at 0 it is the reverse.
        oncePrice.gameObject.SetActive(info.freeDrawNum <= 0);
        freeTimes.gameObject.SetActive(info.freeDrawNum > 0);
        freeTimes.text = info.freeDrawNum.ToString();
        // With ruPlural set, the count is followed by a word that GetRuLang picks for that count
        // from three localized forms.
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
        {
            freeTimes.text = info.freeDrawNum + " " + GameMessage.GetRuLang(info.freeDrawNum, GameMessage.GetLang("Times_Ru1"), GameMessage.GetLang("Times_Ru2"), GameMessage.GetLang("Times_Ru5"));
        }

        for (int i = 0, max = info.drawItemList.Count; i < max; i++)
        {
            DrawItemInfo di = info.drawItemList[i];
            drawItemView[i].SetGroupValue(di.reward, false);
            drawItemView[i].SetDrawGrid(di.grid);
            drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
            drawItemView[i].SetRareEffect(this);
        }

        // Refreshes the price labels and the button glow; OnUpdateItem does not use its argument.
        OnUpdateItem(null);
    }

    void RefreshTime()
    {
        time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.endTime);
    }

    /// <summary>
    /// Runs every frame while open and moves the news by 50 units per second on the y axis,
    /// whatever the frame rate.
    /// </summary>
    void MoveScrollNews()
    {
        scorllNews.MoveRelative(new Vector3(0, 50 * RealTime.deltaTime, 0));
    }

    /// <summary>
    /// Fill callback of the wrap content. Rows past awardedList.Count are blanked. Other rows show
    /// the winner in green and the item in its quality color, and the entry's gridNo is used
    /// directly as an index into drawItemList.
    /// </summary>
    void UpdateBillboard(GameObject go, int index)
    {
        CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;

        int count = info.awardedList.Count;
        if (count > index)
        {
            CrystalDrawAwarded.data aw = info.awardedList[index];
            DrawItemInfo item = info.drawItemList[aw.gridNo];
            go.GetComponent<UILabelEx>().text = GameMessage.GetLang("CrystalDrawAwarded", aw.name.FormatColorString("[00FF00]"), item.reward.itemName.FormatColorString(PluginSingleton<GeneralDefine>.Instance.GetQualityColorString(item.reward.quality)));
        }
        else
        {
            go.GetComponent<UILabelEx>().text = string.Empty;
        }
    }

    /// <summary>
    /// Free draws are spent before crystals; with none left the request goes out only if
    /// CheckCurrency passes, so an unaffordable click sends nothing.
    /// </summary>
    void DrawOnce()
    {
        if (PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.freeDrawNum > 0)
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0cab_CrystalDraw(false);
        }
        else if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.onceCrystalConsume))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0cab_CrystalDraw(false);
        }
    }

    /// <summary>
    /// Ten draws never use free draws.
    /// </summary>
    void DrawTenTimes()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo.tenCrystalConsume))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0cab_CrystalDraw(true);
        }
    }

    /// <summary>
    /// Starts the single-draw spin: resets the delay, locks both buttons and shades the UI until
    /// DrawResult undoes it.
    /// </summary>
    void BeginRotate()
    {
        easeSpeed = PluginSingleton<GeneralDefine>.Instance.BeginRotateSpeed;
        once.isEnabled = false;
        tenTimes.isEnabled = false;
        UIEffectControl.Instance.ShadeNGUI(true);
        uiWindow.StartCoroutine(DrawRun());
    }

    /// <summary>
    /// Each step waits 0.05 * easeSpeed seconds and then sets the toggle of slot drawStep % 8. The
    /// last slot set is (RotateCount*8 + stopPosition) % 8, which is stopPosition % 8: with
    /// RotateCount 4 and stopPosition 3 the spin ends at step 35, which is slot 3. One more wait
    /// keeps the final slot visible before the result.
    /// </summary>
    IEnumerator DrawRun()
    {
        do
        {
            yield return new WaitForSeconds(0.05f * easeSpeed);

            int index = drawStep % 8;
            drawItemView[index].toggleView.value = true;
        }
        while (!TickAndCheck());

        yield return new WaitForSeconds(0.05f * easeSpeed);
        DrawResult();
    }

    /// <summary>
    /// Speed profile measured from the stop grid. Until SlowCount laps past it, subtracting
    /// SlowDownSpeed shortens the delay (floored at FastestRotateSpeed). From there to RotateCount
    /// laps, adding SpeedUpSpeed lengthens it (capped at SlowestRotateSpeed). At RotateCount laps
    /// the spin ends. With SlowCount 2, RotateCount 4 and stopPosition 3, the wheel speeds up until
    /// step 19, slows until step 34 and stops at 35.
    /// </summary>
    bool TickAndCheck()
    {
        if (drawStep >= PluginSingleton<GeneralDefine>.Instance.RotateCount * 8 + stopPosition)
        {
            drawStep = stopPosition;
            return true;
        }
        else if (drawStep >= PluginSingleton<GeneralDefine>.Instance.SlowCount * 8 + stopPosition)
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
            if (easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
            {
                easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
            }
        }

        drawStep++;
        return false;
    }

    /// <summary>
    /// Common end of every draw path: it clears the shade, unlocks the buttons, opens the reward
    /// window, asks for fresh info and updates the glow.
    /// </summary>
    void DrawResult()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        once.isEnabled = true;
        tenTimes.isEnabled = true;
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(drawReward);
        PluginSingleton<ActivityMgr>.Instance.Send_C0aac_CrystalDrawPartInfo();
        CheckCrystalEnough();
    }

    #region FullPondEffect

    /// <summary>
    /// Pond-hit chain: a panel effect, then a path effect from the stop grid to the pond, then a
    /// pond effect, each started from the previous one's OnFinished and ending in DrawResult.
    /// </summary>
    void FullPondEffectFirst()
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect nr = UINormalEffect.BeginEffect(this, "UI_Treasure_3", rewardPanel.gameObject);
        EventDelegate.Add(nr.OnFinished, FullPondEffectMiddle);
    }
    
    void FullPondEffectMiddle()
    {
        // Here stopPosition is the pond grid's number, which GetDrawResultGrid maps to its view.
        GameObject resultGrid = GetDrawResultGrid(stopPosition).parent;

        Vector3[] arrow = { resultGrid.transform.position, pondGo.transform.position };
        UIPathEffect pe = UIPathEffect.BeginEffect(this, "UI_Treasure_4", resultGrid, iTween.Hash("path", arrow, "time", 0.25f));
        EventDelegate.Add(pe.OnFinished, FullPondEffectEnd);
    }
    
    void FullPondEffectEnd()
    {
        UINormalEffect nr = UINormalEffect.BeginEffect(this, "UI_Treasure_5", pondGo);
        EventDelegate.Add(nr.OnFinished, DrawResult);
    }

    /// <summary>
    /// Matches on each view's drawGrid number rather than on the array index, and returns null when
    /// no view has that number.
    /// </summary>
    DrawItemGroup GetDrawResultGrid(int _grid)
    {
        for (int i = 0; i < drawItemView.Length; i++)
        {
            if (drawItemView[i].drawGrid == _grid)
            {
                return drawItemView[i];
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// The glow on the single-draw button shows whether the mode selected by toggleTen is
    /// affordable; in single mode a remaining free draw counts as affordable.
    /// </summary>
    void CheckCrystalEnough()
    {
        CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;
        bool isEnough = false;
        if (toggleTen.value)
        {
            isEnough = PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(info.tenCrystalConsume);
        }
        else
        {
            isEnough = info.freeDrawNum > 0 || PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(info.onceCrystalConsume);
        }

        if (isEnough)
        {
            UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_3", once.gameObject).transform.eulerAngles = Vector3.zero;
        }
        else
        {
            UIWidgetEffect.StopEffect(once.gameObject);
        }
    }

    /// <summary>
    /// Prices turn red when the player's crystal is below the cost, for example 80 crystal against
    /// a cost of 100, and white otherwise.
    /// </summary>
    void OnUpdateItem(object[] _objs)
    {
        CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;
        oncePrice.text = info.onceCrystalConsume.ToString();
        oncePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= info.onceCrystalConsume ? Color.white : Color.red;
        tenPrice.text = info.tenCrystalConsume.ToString();
        tenPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= info.tenCrystalConsume ? Color.white : Color.red;

        CheckCrystalEnough();
    }

    void RefreshCrystalDraw(NetworkPacket _msg)
    {
        CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;
        // Arguments are evaluated left to right, so the old pond is read as the start value before
        // the assignment stores the new pond as the end value.
        UIGrowthValue.Begin(pondCount, (float)this.pond, (float)(this.pond = info.pond), 15f, LabelType.Number);
        lastWinner.text = info.lastWinner;
        oncePrice.gameObject.SetActive(info.freeDrawNum <= 0);
        freeTimes.gameObject.SetActive(info.freeDrawNum > 0);
        freeTimes.text = info.freeDrawNum.ToString();
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
        {
            freeTimes.text = info.freeDrawNum + " " + GameMessage.GetRuLang(info.freeDrawNum, GameMessage.GetLang("Times_Ru1"), GameMessage.GetLang("Times_Ru2"), GameMessage.GetLang("Times_Ru5"));
        }
    }

    /// <summary>
    /// On failure only the error code is shown and the buttons keep their state.
    /// </summary>
    void CrystalDrawResult(NetworkPacket _msg)
    {
        S_CrystalDraw.data recv = _msg.GetPacketData<S_CrystalDraw.data>();

        if (recv.ret == ProtoEnum.GeneralErrorResult.r_succ)
        {
            CrystalDrawInfo info = PluginSingleton<ActivityMgr>.Instance.crystalDrawInfo;
            once.isEnabled = false;
            tenTimes.isEnabled = false;

            // When the pond grid is among the won grids, the pond chain takes priority over both
            // other paths, even for ten draws.
            int fullGrid = info.GetFullPondGrid();
            bool isLock = recv.gridNos.Contains(fullGrid);

            if (isLock)
            {
                stopPosition = fullGrid;
                FullPondEffectFirst();
            }
            else
            {
                // Otherwise the first won grid becomes the stop; ten draws show a single panel
                // effect instead of a spin.
                stopPosition = recv.gridNos[0];
                if (recv.isTen)
                {
                    UIEffectControl.Instance.ShadeNGUI(true);
                    UINormalEffect nr = UINormalEffect.BeginEffect(this, "UI_Treasure_6", rewardPanel.gameObject);
                    EventDelegate.Add(nr.OnFinished, DrawResult);
                }
                else
                {
                    UINormalEffect nr = UINormalEffect.BeginEffect(this, "UI_Treasure_2", pondGo);
                    EventDelegate.Add(nr.OnFinished, BeginRotate);
                }
            }

            // The free count comes from the reply rather than from the cached info.
            freeTimes.text = recv.freeNum.ToString();
            if (PluginSingleton<VersionMgr>.Instance.ruPlural)
            {
                freeTimes.text = recv.freeNum + " " + GameMessage.GetRuLang(recv.freeNum, GameMessage.GetLang("Times_Ru1"), GameMessage.GetLang("Times_Ru2"), GameMessage.GetLang("Times_Ru5"));
            }
            oncePrice.gameObject.SetActive(recv.freeNum <= 0);
            freeTimes.gameObject.SetActive(recv.freeNum > 0);

            // Stored now and read later by DrawResult, once the effects have finished.
            drawReward = RefReward.GetRewardList(recv.awards);
            // The glow is removed during the draw, and the CheckCrystalEnough call in DrawResult
            // restores it.
            UIWidgetEffect.StopEffect(once.gameObject);
        }
        else
        {
            GameMessage.ShowMessage(recv.ret.ToString());
        }
    }
}
