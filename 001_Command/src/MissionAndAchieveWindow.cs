/*
 * Runs a window with three tabs, daily tasks, main tasks and achievements, each backed by a proxy
 * that rebuilds its list. On pre-open it registers server-message handlers and asks the task and
 * achievement managers for their lists; closing unregisters them. Each server reply refreshes the
 * proxy it concerns and the count badges on the tabs. Pickup replies first show a reward popup and
 * refresh the list when that popup closes. curTg remembers the active tab between openings, and
 * DefaultOpen chooses it by which tab has claimable entries. The C1301, C1302 and C1303 methods
 * send the account-bind and like requests whose replies are handled here.
 */
using System.Collections.Generic;
using core;
using core.ProtoEnum;
using UnityEngine;
using c2g;

/// <summary>
/// 任务，成就，日常窗体
/// </summary>
public class MissionAndAchieveWindow : BaseWindowWrapper<MissionAndAchieveWindow>
{
    /// <summary>
    /// Each panel is added to subUIPanels during control setup.
    /// </summary>
    UIPanel dailyTaskPanel = null;
    UIPanel achievePanel = null;
    UIPanel mainTaskPanel = null;

    /// <summary>
    /// 当日常任务达成数量大于0时，显示提示
    /// </summary>
    UIToggle tgeDailyTask = null;
    /// <summary>
    /// Toggles and badges are matched by index: 0 daily, 1 main, 2 achievement, the same values
    /// that curTg holds.
    /// </summary>
    UIToggle tgeAchieve = null;
    UIToggle tgeMainTask = null;

    //ReachCnt <=9 显示数字 >9显示N

    UILabelEx lbl_daily_reachCnt = null;
    UILabelEx lbl_achieve_reachCnt = null;
    UILabelEx lbl_main_reachCnt = null;

    /// <summary>
    /// Created in OnInitUIControlLogic from the window prefab. Every message handler below calls
    /// into them without a null check.
    /// </summary>
    MainTaskProxy mainTaskWinProxy = null;
    TaskWinProxy dailyTaskWinProxy = null;
    AchieveWinProxy achieveWinProxy = null;

    /// <summary>
    /// 保存
    /// </summary>
    int curTg = 0;

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Handlers are registered before the list requests go out, so the replies to those
        // requests are caught.
        InitMsg();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Mission);
        Singleton<TaskMgr>.Instance.Send_C0246_LoadTaskList();
        Singleton<AchivementMgr>.Instance.Send_C0249_LoadAchieveList();
        
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Badges come from the managers' current counts and update again when the list replies
        // arrive.
        RefreshReachCnt();

        // curTg 0 selects daily and 1 selects main; any other value selects achievements. Turning
        // a toggle on fires OnTgeChange through its onChange event.
        if (curTg == 0)
        {
            if (tgeDailyTask.value)
            {
                // 值相同时，事件不执行
                OnTgeChange(curTg);
            }
            else
            {
               tgeDailyTask.value = true;
            }
        }
        else if (curTg == 1)
        {
            if (tgeMainTask.value)
            {
                // 值相同时，事件不执行
                OnTgeChange(curTg);
            }
            else
            {
                tgeMainTask.value = true;
            }
        }
        else
        {
            if (tgeAchieve.value)
            {
                // 值相同时，事件不执行
                OnTgeChange(curTg);
            }
            else
            {
                tgeAchieve.value = true;
            }
        }

        // 解锁系统
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Mission);
        // Marks the mission unlock as done and then tells other windows to update that label's red
        // point.
        WinMsg.SendMsg(WinMsgType.UpdateLabelRedPoint, UnlockType.Mission.ToString());
    }

    /// <summary>
    /// 主窗体调用
    /// </summary>
    public void DefaultOpen()
    {
        // Resets the tab before opening. After the open, the counts choose the tab in the order
        // daily, main, achievement. Example: daily 0, main 2, achievement 5 gives curTg = 1. If
        // all counts are 0, it stays 0.
        curTg = 0;
        WindowManager.Instance.OpenAndRecordAllOpen<MissionAndAchieveWindow>(
                BaseWindowWrapper<MissionAndAchieveWindow>.instance, 
                BaseWindowWrapper<PlayerResourceBarWindow>.instance);

        int dailyCnt = Singleton<TaskMgr>.Instance.GetReachCnt();
        int achieveCnt = Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.ACHIEVE);
        int mainCnt = Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.MAIN);

        if (dailyCnt > 0)
        {
            curTg = 0;
            return;
        }

        if (mainCnt > 0)
        {
            curTg = 1;
            return;
        }

        if (achieveCnt > 0)
        {
            curTg = 2;
            return;
        }
    }

    protected override void OnClose()
    {
        base.OnClose();

        ClearMsg();
    }

    public void InitMsg()
    {
        // The five achievement replies: list load, single update, prize-list load, single pickup
        // and pickup of all.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_LOAD_ACHIEVE_LIST_SC, new ProtolHandler.NetMessageHandler(OnS0249_LoadAchieveList));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_UPDATE_ACHIEVE_SC, new ProtolHandler.NetMessageHandler(OnS024a_UpdateAchieve));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_LOAD_ACHIEVE_PRIZE_LIST_SC, new ProtolHandler.NetMessageHandler(OnS024b_LoadAchievePrizeList));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_PICK_UP_ACHIEVE_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS024c_PickUpAchievePrize));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_PICK_UP_ALL_ACHIEVE_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS024d_PickUpAllAchievePrize));

        // 历史原因，FB版本使用旧日常界面（老框架）
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            // The social-account handlers are registered, with an extra true argument, only when
            // enFaceBook is set. ClearMsg removes them under the same check.
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_ACCOUNT_BIND_SC, new ProtolHandler.NetMessageHandler(OnS1301_FacebookAccountBind), true);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_GTA_ACCOUNT_BIND_SC, new ProtolHandler.NetMessageHandler(OnS1302_GTAAccountBind), true);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_ON_LIKE_SC, new ProtolHandler.NetMessageHandler(OnS1303_FacebookOnLike), true);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_SHARE_DAILY_SC, new ProtolHandler.NetMessageHandler(OnS1300_FacebookShareDaily), true);
        }

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_LOAD_TASK_LIST_SC, new ProtolHandler.NetMessageHandler(OnS0246_LoadTaskList));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_UPDATE_TASK_INFO_SC, new ProtolHandler.NetMessageHandler(OnS0247_UpdateTaskInfo));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_PICK_UP_TASK_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS0248_PickUpTaskPrize));

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_level, (ushort)level_msgid.MSG_TEAM_LEVEL_CHANGE_SC, new ProtolHandler.NetMessageHandler(OnTeamLevelChange));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((GeneralMsgType)msg_type.msg_shop, (ushort)shop_msgid.MSG_UPDATE_SHOP_GOODS_INFO_SC, new ProtolHandler.NetMessageHandler(this.UpdateCrystalGoodsInfo));
        // Also hooks the shared return click. OnReturn is removed again in ClearMsg.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    public void ClearMsg()
    {
        // Each unregister mirrors one register in InitMsg, including the enFaceBook branch, so the
        // two lists must change together.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_LOAD_ACHIEVE_LIST_SC, new ProtolHandler.NetMessageHandler(OnS0249_LoadAchieveList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_UPDATE_ACHIEVE_SC, new ProtolHandler.NetMessageHandler(OnS024a_UpdateAchieve));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_LOAD_ACHIEVE_PRIZE_LIST_SC, new ProtolHandler.NetMessageHandler(OnS024b_LoadAchievePrizeList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_PICK_UP_ACHIEVE_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS024c_PickUpAchievePrize));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_achieve, (ushort)achieve_msgid.MSG_PICK_UP_ALL_ACHIEVE_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS024d_PickUpAllAchievePrize));
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_ACCOUNT_BIND_SC, new ProtolHandler.NetMessageHandler(OnS1301_FacebookAccountBind));
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_GTA_ACCOUNT_BIND_SC, new ProtolHandler.NetMessageHandler(OnS1302_GTAAccountBind));
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_ON_LIKE_SC, new ProtolHandler.NetMessageHandler(OnS1303_FacebookOnLike));
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_social, (ushort)social_msgid.MSG_FACEBOOK_SHARE_DAILY_SC, new ProtolHandler.NetMessageHandler(OnS1300_FacebookShareDaily));
        }

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_LOAD_TASK_LIST_SC, new ProtolHandler.NetMessageHandler(OnS0246_LoadTaskList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_UPDATE_TASK_INFO_SC, new ProtolHandler.NetMessageHandler(OnS0247_UpdateTaskInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_task, (ushort)task_msgid.MSG_PICK_UP_TASK_PRIZE_SC, new ProtolHandler.NetMessageHandler(OnS0248_PickUpTaskPrize));

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_level, (ushort)level_msgid.MSG_TEAM_LEVEL_CHANGE_SC, new ProtolHandler.NetMessageHandler(OnTeamLevelChange));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((GeneralMsgType)msg_type.msg_shop, (ushort)shop_msgid.MSG_UPDATE_SHOP_GOODS_INFO_SC, new ProtolHandler.NetMessageHandler(UpdateCrystalGoodsInfo));
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        // The three proxies receive the same prefab root and look up their own parts under it.
        dailyTaskWinProxy = new TaskWinProxy(this.uiPrefab);
        mainTaskWinProxy = new MainTaskProxy(this.uiPrefab);
        achieveWinProxy = new AchieveWinProxy(this.uiPrefab);

        dailyTaskPanel = this.uiPrefab.GetChildControl<UIPanel>("Container_Daily/UISv_DailyTask/Panel");
        subUIPanels.Add(dailyTaskPanel);
        mainTaskPanel = this.uiPrefab.GetChildControl<UIPanel>("Container_Mission/UISv_Mission/Panel");
        subUIPanels.Add(mainTaskPanel);
        achievePanel = this.uiPrefab.GetChildControl<UIPanel>("Container_Achieve/UISv_Achieve/Panel");
        subUIPanels.Add(achievePanel);

        tgeDailyTask = this.uiPrefab.GetChildControl<UIToggle>("Tge_Daily");
        tgeMainTask = this.uiPrefab.GetChildControl<UIToggle>("Tge_Mission");
        tgeAchieve = this.uiPrefab.GetChildControl<UIToggle>("Tge_Achieve");

        lbl_daily_reachCnt = this.uiPrefab.GetChildControl<UILabelEx>("Tge_Daily/Lbl_TimeTip");
        lbl_main_reachCnt = this.uiPrefab.GetChildControl<UILabelEx>("Tge_Mission/Lbl_TimeTip");
        lbl_achieve_reachCnt = this.uiPrefab.GetChildControl<UILabelEx>("Tge_Achieve/Lbl_TimeTip");

        // Badges start hidden, and RefreshReachCnt shows only those with a positive count.
        lbl_daily_reachCnt.SetActive(false);
        lbl_main_reachCnt.SetActive(false);
        lbl_achieve_reachCnt.SetActive(false);

        // Each toggle passes its fixed tab index, which OnTgeChange turns into curTg.
        EventDelegate.Add(tgeDailyTask.onChange, delegate () { OnTgeChange(0); });
        EventDelegate.Add(tgeMainTask.onChange, delegate () { OnTgeChange(1); });
        EventDelegate.Add(tgeAchieve.onChange, delegate () { OnTgeChange(2); });
    }



    #region Click

    /// <summary>
    /// 切换toggle
    /// </summary>
    void OnTgeChange(int index)
    {
        // Changes before the window has opened are ignored. The value checks make sure only the
        // toggle that just turned on refreshes, since turning one off also fires onChange.
        if (!hasOpen)
            return;

        if (index == 0 && tgeDailyTask.value)
        {
            curTg = 0;
            dailyTaskWinProxy.Refresh();
        }
        else if (index == 1 && tgeMainTask.value)
        {
            curTg = 1;
            mainTaskWinProxy.Refresh();
        }
        else if (index == 2 && tgeAchieve.value)
        {
            curTg = 2;
            achieveWinProxy.Refresh(TaskType.ACHIEVE);
        }
    }


    #endregion


    #region UI-State Method      

    /// <summary>
    /// 格式化
    /// </summary>
    /// <param name="cnt"></param>
    /// <returns></returns>
    string FormatReachCnt(int cnt)
    {
        // 0 gives an empty string, 1 to 9 give the digit, and 10 or more give "N". Example: 12
        // becomes "N".
        if (cnt == 0)
        {
            return string.Empty;
        }

        if (cnt <= 9)
        {
            return cnt.ToString();
        }
        else
        {
            return "N";
        }
    }
    #endregion

    /// <summary>
    /// 刷新达成数量
    /// </summary>
    void RefreshReachCnt()
    {
        // All three are hidden first so a count that fell to 0 does not leave an old badge
        // showing.
        lbl_daily_reachCnt.SetActive(false);
        lbl_achieve_reachCnt.SetActive(false);
        lbl_main_reachCnt.SetActive(false);

        int dailyCnt = Singleton<TaskMgr>.Instance.GetReachCnt();
        if (dailyCnt > 0)
        {
            lbl_daily_reachCnt.text = FormatReachCnt(dailyCnt);
            lbl_daily_reachCnt.SetActive(true);
        }

        int achieveCnt = Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.ACHIEVE);
        if (achieveCnt > 0)
        {
            lbl_achieve_reachCnt.text = FormatReachCnt(achieveCnt);
            lbl_achieve_reachCnt.SetActive(true);
        }

        int mainCnt = Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.MAIN);
        if (mainCnt > 0)
        {
            lbl_main_reachCnt.text = FormatReachCnt(mainCnt);
            lbl_main_reachCnt.SetActive(true);
        }
    }

    #region 消息响应

    /// <summary>
    /// 成就列表
    /// </summary>
    void OnS0249_LoadAchieveList(CrystalNetClient.NetworkPacket _msg)
    {
        // A full achievement-list load can change both achievement and main-task rows, so both
        // proxies rebuild, then the badges.
        achieveWinProxy.Refresh(TaskType.ACHIEVE);
        mainTaskWinProxy.Refresh();

        RefreshReachCnt();
    }

    /// <summary>
    /// 成就状态修改
    /// </summary>
    void OnS024a_UpdateAchieve(CrystalNetClient.NetworkPacket _msg)
    {
        // The changed achievement is looked up locally. An unknown id is dropped, and only MAIN or
        // ACHIEVE types refresh a single row, so no badge refresh happens here.
        var data = _msg.GetPacketData<c2g.S_UpdateAchieve.data>();

        AchievementInfo achieveInfo = null;
        Singleton<AchivementMgr>.Instance.achieves.TryGetValue(data.achieveInfo.achieveId, out achieveInfo);

        if(achieveInfo == null)
        {
            return;
        }

        if (achieveInfo.refData.TaskType == TaskType.MAIN)
        {
            mainTaskWinProxy.Refresh(data.achieveInfo.achieveId);
        }
        else if (achieveInfo.refData.TaskType == TaskType.ACHIEVE)
        {
            achieveWinProxy.Refresh(data.achieveInfo.achieveId);
        }
    }

    /// <summary>
    /// 已领取物品列表
    /// </summary>
    void OnS024b_LoadAchievePrizeList(CrystalNetClient.NetworkPacket _msg)
    {
        // The claimed-prize list affects both the achievement and main-task views, so both
        // rebuild.
        achieveWinProxy.Refresh(TaskType.ACHIEVE);
        mainTaskWinProxy.Refresh();

        RefreshReachCnt();
    }

    /// <summary>
    /// 领取成就标题
    /// </summary>
    void OnS024c_PickUpAchievePrize(CrystalNetClient.NetworkPacket _msg)
    {
        // A failed pickup, an unknown prize sid, or a missing reference record returns before the
        // popup and before the badge refresh.
        var data = _msg.GetPacketData<c2g.S_PickUpAchievePrize.data>();

        if (!data.success)
        {
            return;
        }

        AchievementPrize.data achieveData = null;
        if (!Singleton<AchivementMgr>.Instance.achievePrizes.TryGetValue(data.prizeSId, out achieveData))
        {
            return;
        }

        RefAchievement achieve = RefAchievement.GetRef(achieveData.achieveId);
        if (achieve == null)
        {
            return;
        }


        // 弹出奖励窗口
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(achieveData.prizeID);
        // The list is refreshed only after the popup closes. Main tasks refresh that achievement's
        // row, and achievements go through the proxy's reward callback.
        EventDelegate.Set(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack,
        delegate()
        {
            if (achieve.TaskType == TaskType.MAIN)
            {
                mainTaskWinProxy.Refresh(achieveData.achieveId);
            }
            else if (achieve.TaskType == TaskType.ACHIEVE)
            {
                achieveWinProxy.OnGetRewardCallBack(achieve.TaskType, achieve.ID);
            }
        });

        // The claimed prize is removed from the table after its data has been read. The close
        // callback uses the captured achieveData, so the removal does not affect it.
        RefreshReachCnt();
        Singleton<AchivementMgr>.Instance.achievePrizes.Remove(data.prizeSId);
    }

    // 分享FB
    void OnS1300_FacebookShareDaily(CrystalNetClient.NetworkPacket _msg)
    {
        // On success the badges and the daily list refresh, then a red-point update goes to other
        // windows.
        var data = _msg.GetPacketData<c2g.S_FacebookShareDaily.data>();
        if (data.result != GeneralErrorResult.GENERAL_SUCCESS)
        {
            return;
        }
        RefreshReachCnt();
        dailyTaskWinProxy.Refresh();
        WinMsg.SendMsg(WinMsgType.UpdateRedPoint); //更新UI的小红点
    }

    /// <summary>
    /// 绑定facebook账号
    /// </summary>
    /// <param name="_msg"></param>
    void OnS1301_FacebookAccountBind(CrystalNetClient.NetworkPacket _msg)
    {
        // On success, only the badges and the red points are updated.
        var data = _msg.GetPacketData<c2g.S_FacebookAccountBind.data>();
        if (data.result != GeneralErrorResult.GENERAL_SUCCESS)
        {
            return;
        }
        RefreshReachCnt();
        WinMsg.SendMsg(WinMsgType.UpdateRedPoint);
    }

    /// <summary>
    /// 绑定gta账号
    /// </summary>
    /// <param name="_msg"></param>
    void OnS1302_GTAAccountBind(CrystalNetClient.NetworkPacket _msg)
    {
        // Handled the same way as the Facebook bind reply.
        var data = _msg.GetPacketData<c2g.S_GTAAccountBind.data>();

        if (data.result != GeneralErrorResult.GENERAL_SUCCESS)
        {
            return;
        }

        RefreshReachCnt();
        WinMsg.SendMsg(WinMsgType.UpdateRedPoint);
    }

    /// <summary>
    /// 对Facebook点赞
    /// </summary>
    /// <param name="_msg"></param>
    void OnS1303_FacebookOnLike(CrystalNetClient.NetworkPacket _msg)
    {
        // Handled the same way as the bind replies.
        var data = _msg.GetPacketData<c2g.S_FacebookOnLike.data>();
        if (data.result != GeneralErrorResult.GENERAL_SUCCESS)
        {
            return;
        }
        RefreshReachCnt();
        WinMsg.SendMsg(WinMsgType.UpdateRedPoint);
    }

    /// <summary>
    /// 一件领取成就标题
    /// </summary>
    void OnS024d_PickUpAllAchievePrize(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_PickUpAllAchievePrize.data>();

        if (!data.success)
        {
            return;
        }

        // Collects the prize IDs of the sids known locally and removes every listed sid from the
        // table, including unknown ones. The popup therefore shows only the known prizes, which
        // may be none.
        List<long> prizeSids = data.prizeSIds;
        List<int> achievePrizeIds = new List<int>();
        foreach (var sid in prizeSids)
        {
            AchievementPrize.data achieveData = null;
            if (Singleton<AchivementMgr>.Instance.achievePrizes.TryGetValue(sid, out achieveData))
            {
                achievePrizeIds.Add(achieveData.prizeID);
            }
            Singleton<AchivementMgr>.Instance.achievePrizes.Remove(sid);
        }

        //显示 
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(achievePrizeIds);

        EventDelegate.Set(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack,
        delegate()
        {
            // Both lists rebuild after the popup closes, since a claim-all can touch either type.
            mainTaskWinProxy.Refresh();
            achieveWinProxy.Refresh(TaskType.ACHIEVE);
        });


        RefreshReachCnt();
    }

    /// <summary>
    /// 任务列列表
    /// </summary>
    /// <param name="_msg"></param>
    void OnS0246_LoadTaskList(CrystalNetClient.NetworkPacket _msg)
    {
        // The daily list rebuilds only while its tab is on. The badges update in every case.
        if (tgeDailyTask.value == true)
        {
            dailyTaskWinProxy.Refresh();
        }

        RefreshReachCnt();
    }

    /// <summary>
    /// 任务更新
    /// </summary>
    /// <param name="_msg"></param>
    void OnS0247_UpdateTaskInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // Refreshes only the one updated task, and only while the daily tab is on.
        var data = _msg.GetPacketData<c2g.S_UpdateTaskInfo.data>();

        if (tgeDailyTask.value == true)
        {
            dailyTaskWinProxy.Refresh(data.taskInfo.taskId);
        }

        RefreshReachCnt();
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="_msg"></param>
    void OnS0248_PickUpTaskPrize(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_PickUpTaskPrize.data>();

        // The popup appears only for a successful pickup of a task known locally. The badges
        // refresh whatever the result.
        if (data.success == true)
        {
            Task taskInfo = null;
            if(Singleton<TaskMgr>.Instance.tasks.TryGetValue(data.taskId, out taskInfo))
            {
                // 弹出奖励窗口
                BaseWindowWrapper<GetRewardWindow>.Open();
                BaseWindowWrapper<GetRewardWindow>.instance.SetData(taskInfo.refData.PrizeID);
                EventDelegate.Set(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack,
                delegate()
                {
                    dailyTaskWinProxy.Refresh(data.taskId);
                });
            }
        }

        RefreshReachCnt();
    }


    #region 等级变化
    void OnTeamLevelChange(CrystalNetClient.NetworkPacket _msg)
    {
        // Any team level change while this window listens opens the level window with a null
        // argument.
        BaseWindowWrapper<LevelUpWindow>.instance.OpenLevelChangeWindow(null);
    }
    #endregion


    // 用水晶买送体力成功
    void UpdateCrystalGoodsInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // Refreshes the whole daily list after a shop goods update.
        dailyTaskWinProxy.Refresh();
    }
    #endregion


    #region C2G

    /// <summary>
    /// 绑定FB账号
    /// </summary>
    public void C1301_FacebookAccountBind()
    {
        // Sends the stored Facebook ID when bind info exists, otherwise the fixed value "1".
        if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo == null)
        {
            Launch.session.Send(c2g.make_C1301_FacebookAccountBind.Make("1"));
        }
        else
        {
            Launch.session.Send(c2g.make_C1301_FacebookAccountBind.Make(PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.facebookID));
        }

        if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo != null)
        {
            Debug.Log("1301 id:" + PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.facebookID);
        }
    }

    /// <summary>
    /// 绑定GTA账号
    /// </summary>
    public void C1302_GTAAccountBind()
    {
        // Takes no arguments; the reply goes to OnS1302_GTAAccountBind.
        Launch.session.Send(make_C1302_GTAAccountBind.Make());
    }

    /// <summary>
    /// 给FB点赞
    /// </summary>
    public void C1303_FacebookOnLike ()
    {
        // The reply goes to OnS1303_FacebookOnLike, which refreshes the badges on success.
        Launch.session.Send(c2g.make_C1303_FacebookOnLike.Make());
    }
    #endregion

}
