/*
 * Drives the championship lobby window. OnInitUIControlLogic binds labels, buttons and three
 * reward groups once. OnPreOpen subscribes to server packets, window messages and label update
 * callbacks, and OnPreClose removes the same set, so the two lists must stay paired. Opening the
 * window and the activity, player and reward packet replies all lead into Refresh, which either
 * asks for a pending reward or redraws times, costs, rewards, buttons and the effect from
 * ChampionshipMgr state. Sign-up and auto-fight clicks check level and activity phase, then send a
 * request; the sign-up reply redraws on success and the enter-room reply hands off to another
 * window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChampionshipWindow : BaseWindowWrapper<ChampionshipWindow>
{
    private UIButtonEx btnSign;
    private UILabelEx lblTime;
    private UILabelEx lblSignCost;
    private UILabelEx lblCountTime;
    private UILabelEx lblSuccess;
    private UIButtonEx btnAutoFight;
    private UILabelEx lblAutoFightCost;
    private UILabelEx lblAutoFightTip;

    // 新UI控件
    private UILabelEx lblRestTimes;

    /// <summary>
    /// One entry per reward container, Container_Rank1 to Container_Rank3. RefreshRewards fills
    /// entry i with the rewards of round i+1, so this length sets how many rounds are shown.
    /// </summary>
    private RewardGroup[] rewardGroups = new RewardGroup[3];
    /// <summary>
    /// Anchor for the sign-up effect: Refresh starts the effect here once the player has applied
    /// and stops it otherwise.
    /// </summary>
    private GameObject effectPlace;

    #region system function

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        UIButtonEx btnClose = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, Close);
        UIButtonEx btnRule = uiPrefab.GetChildControl<UIButtonEx>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, () =>{
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Championship);
        });

        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        lblSignCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Signup/Lbl_Cost");
        lblCountTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_CountTime");
        // Forced visible at setup; RefreshTips later toggles it by apply status and activity
        // phase.
        lblCountTime.gameObject.SetActive(true);
        lblSuccess = uiPrefab.GetChildControl<UILabelEx>("Lbl_Successful");

        btnSign = uiPrefab.GetChildControl<UIButtonEx>("Btn_Signup");
        EventDelegate.Set(btnSign.onClick, OnSignup);

        btnAutoFight = uiPrefab.GetChildControl<UIButtonEx>("Btn_Pre");
        EventDelegate.Set(btnAutoFight.onClick, OnUseAutoFight);
        lblAutoFightCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Pre/Lbl_Cost");
        lblAutoFightTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Order");

        for (int i = 0; i < rewardGroups.Length; ++i)
        {
            RewardGroup group = new RewardGroup();
            // Child names are one-based, so index 0 binds Container_Rank1.
            group.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Rank" + (i + 1)).gameObject);
            rewardGroups[i] = group;
        }

        effectPlace = uiPrefab.GetChildControl<Transform>("Effect").gameObject;

        // lblRestTimes is bound only under this flag, and RefreshSignupCost writes it only under
        // the same flag, so both checks must change together or the label is used unbound.
        if (PluginSingleton<VersionMgr>.Instance.ruAllDayChampion)
        {
            lblRestTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_SignTime");
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each (21, n) key registered here has a matching UnregisterHandler in OnPreClose; keep
        // the two lists in step when adding or removing a packet.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 2,
            S1502_UpdateJinBiaoSaiActivity, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 3,
            S1503_UpdateJinBiaoSaiPlayer, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 5,
            S1505_JinBiaoSaiApplyJoin, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 6,
            S1506_JinBiaoSaiEnterRoom, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(21, 20,
            S1514_JinBiaoSaiFetchReward, false);

        // Resuming the app re-requests state, a level-up re-prices sign-up, and item updates
        // re-price it only for the stone type.
        WinMsg.RegisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
        WinMsg.RegisterMsg(WinMsgType.ReachLevel, OnReachLevel);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        // Ties RefreshTime and RefreshTips to the labels' UpdateCallBack so the countdown text is
        // recomputed without waiting for a packet.
        EventDelegate.Add(lblTime.UpdateCallBack, RefreshTime);
        EventDelegate.Add(lblCountTime.UpdateCallBack, RefreshTips);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // First full draw; later redraws come from the packet handlers and window messages.
        Refresh();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 2,
            S1502_UpdateJinBiaoSaiActivity);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 3,
            S1503_UpdateJinBiaoSaiPlayer);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 5,
            S1505_JinBiaoSaiApplyJoin);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 6,
            S1506_JinBiaoSaiEnterRoom);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(21, 20,
            S1514_JinBiaoSaiFetchReward);

        WinMsg.UnregisterMsg(WinMsgType.ApplicationPauseFalse, OnApplicationPauseFalse);
        WinMsg.UnregisterMsg(WinMsgType.ReachLevel, OnReachLevel);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        EventDelegate.Remove(lblTime.UpdateCallBack, RefreshTime);
        EventDelegate.Remove(lblCountTime.UpdateCallBack, RefreshTips);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    /// <summary>
    /// 刷新界面
    /// </summary>
    void Refresh()
    {
        // A pending reward takes priority: only the fetch request is sent and the redraw is
        // skipped, relying on the S1514 reply to call Refresh again.
        if (Singleton<ChampionshipMgr>.Instance.IsExistReward())
        {
            Singleton<ChampionshipMgr>.Instance.Send_C1514_JinBiaoSaiFetchReward();
        }
        else
        {
            RefreshTime();
            RefreshRewards();
            RefreshSignupCost();
            RefreshAutoFightCost();

            //刷新按钮显示情况
            bool autoFight = Singleton<ChampionshipMgr>.Instance.playerInfo.autoFight;
            bool isRunning = Singleton<ChampionshipMgr>.Instance.IsChampionshipRunning();
            bool isApply = Singleton<ChampionshipMgr>.Instance.playerInfo.applyStatus;
            // Sign-up shows only while the activity runs and the player has not applied;
            // auto-fight shows only while it is not running and auto-fight is off. Example:
            // running and not applied shows sign-up alone; not running, not applied and auto-fight
            // off shows auto-fight alone.
            btnSign.gameObject.SetActive(isRunning && !isApply);
            btnAutoFight.gameObject.SetActive(!isRunning && !autoFight);
            // isEnabled is recomputed from state here, which re-enables buttons that OnSignup or
            // the auto-fight confirm disabled after sending a request.
            btnSign.isEnabled = !isApply;
            btnAutoFight.isEnabled = !autoFight;
            // The order tip is shown exactly when auto-fight is on.
            lblAutoFightTip.gameObject.SetActive(autoFight);

            RefreshTips();
            // The effect follows apply status on every Refresh: it is started for an applied
            // player and stopped otherwise.
            if (isApply)
            {
                UIEffect effect = UIWidgetEffect.BeginEffect(this, "UI_Slime", effectPlace, true);
                effect.ScaleEffect(0.35f);
            }
            else
            {
                UIWidgetEffect.StopEffect(effectPlace);
            }

            // 奖励展示窗口
            if(Singleton<ChampionshipMgr>.Instance.rewardIds.Count > 0)
            {
                // Rewards gathered in the manager are shown once in the chest window and the list
                // is cleared right after, so a later Refresh does not show them again.
                BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(
                             RefReward.GetRewardList(Singleton<ChampionshipMgr>.Instance.rewardIds), null);
                Singleton<ChampionshipMgr>.Instance.rewardIds.Clear();
            }
        }
    }

    /// <summary>
    /// 刷新报名消耗
    /// </summary>
    void RefreshSignupCost()
    {
        // RefreshSignCostColor parses this text back into a number, so it must stay a plain
        // integer.
        lblSignCost.text = Singleton<ChampionshipMgr>.Instance.CalcSignupCost().ToString();
        RefreshSignCostColor();

        //繁体服活动报名刷新
        if (PluginSingleton<VersionMgr>.Instance.ruAllDayChampion)
        {
            // The remaining count is the configured total minus today's sign-ups; for example a
            // total of 8 with 3 used shows 5.
            int nowTimes = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.daily_refresh_type_jietobiaosai_signUp);
            int totalTimes = RefGeneral.GetIntValue("JinBiaoSaiApplyCount", 8);
            lblRestTimes.text = string.Format(GameMessage.GetDesc("RemainActivityTime", totalTimes - nowTimes));
        }
    }

    /// <summary>
    /// 刷新自动挑战消耗
    /// </summary>
    void RefreshAutoFightCost()
    {
        // OnUseAutoFight checks and quotes CalcAutoFightCost, not this config value.
        lblAutoFightCost.text = RefGeneral.GetIntValue("JinBiaoSaiAutoFight", 0).ToString();
        RefreshAutoFightCostColor();
    }

    /// <summary>
    /// 刷新报名消耗道具数量颜色
    /// </summary>
    void RefreshSignCostColor()
    {
        int cost = 0;
        // The cost comes from the label text; if parsing fails, cost stays 0.
        int.TryParse(lblSignCost.text, out cost);
        // White when CheckItemCount reports enough of the stone prize type for the cost, red when
        // it does not.
        bool enough = ItemMgr.CheckItemCount(PrizeType.PRIZE_STONE, cost, 0, false);
        lblSignCost.color = enough ? Color.white : Color.red;
    }

    /// <summary>
    /// 刷新自动挑战消耗道具数量颜色
    /// </summary>
    void RefreshAutoFightCostColor()
    {
        int cost = 0;
        int.TryParse(lblAutoFightCost.text, out cost);
        // Same rule as the sign-up cost, against Gold.
        bool enough = ItemMgr.CheckItemCount(PrizeType.Gold, cost, 0, false);
        lblAutoFightCost.color = enough ? Color.white : Color.red;
    }

    // 刷新奖励预览界面
    void RefreshRewards()
    {
        // Every group asks GetRoundRewards for its one-based round from the same reward list; each
        // group then shows at most three entries.
        List<Championship.RewardItem> items = Singleton<ChampionshipMgr>.Instance.activtyInfo.rewards;
        for(int i = 0; i < rewardGroups.Length; ++i)
        {
            List<RewardStruct> roundReward = Singleton<ChampionshipMgr>.Instance.GetRoundRewards(i + 1, items);
            rewardGroups[i].SetGroupValue(roundReward);
        }
    }

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    void RefreshTime()
    {
        Championship.ActivityInfo activeInfo = Singleton<ChampionshipMgr>.Instance.activtyInfo;
        DateTime time = activeInfo.refreshTime;
        // Seconds until the reward refresh, measured from the activity's ServerTime; for example a
        // refresh at 20:00 with server time 19:30 gives 1800 and a countdown, while zero or less
        // gives empty text.
        double stime = (double)(time.Subtract(activeInfo.ServerTime)).TotalSeconds;
        lblTime.text = stime > 0 ? GameMessage.GetLang("ChampionshipRewardRefrsh", TimeUtil.SecondsToTime_Twe(stime)) : string.Empty;

        //活动结束后，不显示发奖倒计时
        lblTime.gameObject.SetActive(activeInfo.IsRunning());
    }

    /// <summary>
    /// 刷新提示倒计时
    /// </summary>
    void RefreshTips()
    {
        Championship.ActivityInfo info = Singleton<ChampionshipMgr>.Instance.activtyInfo;
        bool isApply = Singleton<ChampionshipMgr>.Instance.playerInfo.applyStatus;

        //报名成功显示Lbl_Successful，未报名显示lblCountTime
        lblCountTime.gameObject.SetActive(!isApply);
        lblSuccess.gameObject.SetActive(isApply);

        // The phase checks below can override the apply-based visibility just set. While running,
        // or before the start, the countdown is shown even for an applied player; once begun, not
        // running and ended, it is hidden; otherwise the apply-based state stays.
        if (info.IsRunning())
        {
            lblCountTime.gameObject.SetActive(true);
            lblCountTime.text = GameMessage.GetLang("ChampionEndCountDown", TimeUtil.SecondsToTime_Twe(info.EndRemain));
        }
        else if (!info.IsBeginning())
        {
            int seconds = info.BeginRemain;
            string time = string.Empty;
            // Waits of 86400 seconds (one day) or more use SecondsToTime_One; for example 90000
            // goes there and 3600 goes to SecondsToTime_Twe.
            if (seconds >= 86400)
            {
                time = TimeUtil.SecondsToTime_One(seconds);
            }
            else
            {
                time = TimeUtil.SecondsToTime_Twe(seconds);
            }

            lblCountTime.gameObject.SetActive(true);
            lblCountTime.text = GameMessage.GetLang("ChampionOpenCountDown", time);
        }
        else if (info.IsEnd())
        {
            lblCountTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 报名请求
    /// </summary>
    void OnSignup()
    {

        // 检查活动等级
        PlayerInforMgr playerInfo = PluginSingleton<PlayerInforMgr>.Instance;
        // Checks run in order: level, ended, not begun, then cost. The two phase failures show a
        // message, send Reflesh and close this window.
        if (!playerInfo.ChcekConsumeLevel(Singleton<ChampionshipMgr>.Instance.openLevel, true))
        {
            return;
        }

        if (Singleton<ChampionshipMgr>.Instance.activtyInfo.IsEnd())
        {
            GameMessage.ShowMessage("ChampionshipIsEnd");
            WinMsg.SendMsg(WinMsgType.Reflesh);
            Close();
            return;
        }

        if (!Singleton<ChampionshipMgr>.Instance.activtyInfo.IsBeginning())
        {
            GameMessage.ShowMessage("ChampionshipUnStart");
            WinMsg.SendMsg(WinMsgType.Reflesh);
            Close();
            return;
        }

        int needCost = Singleton<ChampionshipMgr>.Instance.CalcSignupCost();
        // The request is sent only when the currency check passes; the button then stays disabled
        // until a Refresh re-enables it from applyStatus.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PRIZE_STONE, needCost, true))
        {
            Singleton<ChampionshipMgr>.Instance.Send_C1505_JinBiaoSaiApplyJoin();
            btnSign.isEnabled = false;
        }
    }

    /// <summary>
    /// 直接使用代打
    /// </summary>
    void OnUseAutoFight()
    {
        // 检查活动等级
        PlayerInforMgr playerInfo = PluginSingleton<PlayerInforMgr>.Instance;
        if (!playerInfo.ChcekConsumeLevel(Singleton<ChampionshipMgr>.Instance.openLevel, true))
        {
            return;
        }

        if (Singleton<ChampionshipMgr>.Instance.activtyInfo.IsEnd())
        {
            GameMessage.ShowMessage("ChampionshipIsEnd");
            WinMsg.SendMsg(WinMsgType.Reflesh);
            Close();
            return;
        }

        // Auto-fight has its own time check, IsAutoFightTime, separate from the sign-up start
        // check.
        if (!Singleton<ChampionshipMgr>.Instance.activtyInfo.IsAutoFightTime())
        {
            GameMessage.ShowMessage("ChampionshipUnStartAutoFight");
            WinMsg.SendMsg(WinMsgType.Reflesh);
            Close();
            return;
        }

        //代打需要消耗
        int needCost = Singleton<ChampionshipMgr>.Instance.CalcAutoFightCost();
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, needCost, true))
        {
            // Spending needs a confirm: the first callback, for Cancel, does nothing; the second,
            // for Accept, sends the request with the player's own id and disables the button.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ChampionshipAutoFightCheck", needCost),
                GameMessage.GetLang("Cancel"), GameMessage.GetLang("Accept"), () =>
                {
                }, () =>
                {
                    Singleton<ChampionshipMgr>.Instance.Send_C1521_JinBiaoSaiAutoFight(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id, true);
                    btnAutoFight.isEnabled = false;
                });
        }
    }

    /// <summary>
    /// 活动详细信息刷新
    /// </summary>
    private void S1502_UpdateJinBiaoSaiActivity(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    /// <summary>
    /// 玩家报名信息刷新
    /// </summary>
    private void S1503_UpdateJinBiaoSaiPlayer(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    /// <summary>
    /// 请求报名
    /// </summary>
    private void S1505_JinBiaoSaiApplyJoin(CrystalNetClient.NetworkPacket _msg)
    {
        // Only a success result redraws; any other result leaves the sign-up button disabled as
        // OnSignup left it.
        c2g.S_JinBiaoSaiApplyJoin.data data = _msg.GetPacketData<c2g.S_JinBiaoSaiApplyJoin.data>();
        switch (data.result)
        {
            case core.ProtoEnum.GeneralErrorResult.GeneralSuccess:
                Refresh();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 请求战斗（判断是否自动战斗）
    /// </summary>
    private void S1506_JinBiaoSaiEnterRoom(CrystalNetClient.NetworkPacket _msg)
    {
        // Entering a room leaves this window: auto-fight players go to the reward window, others
        // to the ready window, and this window closes in both cases.
        if (Singleton<ChampionshipMgr>.Instance.playerInfo.autoFight)
        {
            ChampionshipRewardWindow.Open();
        }
        else
        {
            BaseWindowWrapper<ChampionshipReadyWindow>.instance.OpenWindow();
        }
        ChampionshipWindow.Close();
    }

    /// <summary>
    /// 自动领奖回复，刷新界面状态
    /// </summary>
    private void S1514_JinBiaoSaiFetchReward(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    private void OnApplicationPauseFalse(object[] _objs)
    {
        // After the app resumes, both activity and player state are re-requested; their replies
        // call Refresh.
        Singleton<ChampionshipMgr>.Instance.Send_C1502_UpdateJinBiaoSaiActivity();
        Singleton<ChampionshipMgr>.Instance.Send_C1503_UpdateJinBiaoSaiPlayer();
    }

    private void OnReachLevel(object[] _objs)
    {
        RefreshSignupCost();
    }

    private void OnUpdateItem(object[] _objs)
    {
        // _objs[0] carries the item type as a boxed int; only stone changes re-price the sign-up
        // cost.
        PrizeType type = (PrizeType)(int)_objs[0];
        if (type == PrizeType.PRIZE_STONE)
            RefreshSignupCost();
    }

    /// <summary>
    /// 奖励组
    /// </summary>
    public class RewardGroup : UIGroup
    {
        /// <summary>
        /// Three item slots, bound to Reward/Prefab_Reward1 to Prefab_Reward3 under the group's
        /// parent.
        /// </summary>
        public ItemGroup[] itemGroups = new ItemGroup[3];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            for (int i = 0; i < itemGroups.Length; ++i)
            {
                itemGroups[i] = new ItemGroup();
                string path = string.Format("Reward/Prefab_Reward{0}", (i + 1));
                itemGroups[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
            }
        }

        public void SetGroupValue(List<RewardStruct> _itemList)
        {
            // Fills the first min(3, count) slots and hides the rest; for example 2 rewards show
            // slots 1 and 2 and hide slot 3, and 5 rewards show only the first 3.
            int count = Mathf.Min(itemGroups.Length, _itemList.Count);
            for (int i = 0; i < count; ++i)
            {
                itemGroups[i].parent.SetActive(true);
                itemGroups[i].SetGroupValue(_itemList[i], false);
                itemGroups[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = count; i < itemGroups.Length; ++i)
            {
                itemGroups[i].parent.SetActive(false);
            }
        }
    }
}
