/*
 * Hosts the achievement list window for one TaskType and keeps it in step with server messages.
 * The four achievement handlers are registered in OnPreOpen and removed in OnPreClose, so messages
 * reach the window only between those calls. Full list and prize list loads refresh everything of
 * the current type, and a single update refreshes one row. A successful prize pick-up opens the
 * reward window and reports to the proxy once that window closes.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;
using ProtoBuf;
using core;
using c2g;

public class AchieveWindow : BaseWindowWrapper<AchieveWindow>
{
    UIPanel achievePanel;

    AchieveWinProxy achieveWinProxy;
    /// <summary>
    /// Defaults to Achievement. OpenWindow overwrites it before DoOpen, so OnOpen and every handler
    /// filter by the type the window was opened for.
    /// </summary>
    TaskType taskType = TaskType.Achievement;
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        UIButtonEx closeBtn = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Add(closeBtn.onClick, new EventDelegate.Callback(DoClose));

        achieveWinProxy = new AchieveWinProxy(uiPrefab);
        achievePanel = uiPrefab.GetChildControl<UIPanel>("Container_Achieve/UISv_Achieve/Panel");
        // Added to subUIPanels so the base window manages the scroll panel along with its own.
        subUIPanels.Add(achievePanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // 刷新物品
        achieveWinProxy.ClearCache();
        // Runs after ClearCache, so rows are rebuilt from the manager's current data on every
        // open.
        achieveWinProxy.Refresh(taskType);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_LoadAchieveList.MsgID, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_UpdateAchieve.MsgID, OnS024a_UpdateAchieve);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_LoadAchievePrizeList.MsgID, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_PickUpAchievePrize.MsgID, OnS024c_PickUpAchievePrize);

    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_LoadAchieveList.MsgID, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_UpdateAchieve.MsgID, OnS024a_UpdateAchieve);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_LoadAchievePrizeList.MsgID, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MsgModule.MSG_MODULE_ACHIEVE, c2g.S_PickUpAchievePrize.MsgID, OnS024c_PickUpAchievePrize);
    }

    /// <summary>
    /// Sets the type before opening, because OnOpen reads taskType.
    /// </summary>
    public void OpenWindow(TaskType _taskType)
    {
        taskType = _taskType;
        DoOpen();
    }

    private void OnS0249_LoadAchieveList(NetworkPacket _msg)
    {
        achieveWinProxy.Refresh(taskType);
    }

    private void OnS024a_UpdateAchieve(NetworkPacket _msg)
    {
        c2g.S_UpdateAchieve.data pkg = _msg.GetPacketData<c2g.S_UpdateAchieve.data>();
        AchievementInfo cachePorp = null;
        // Updates for achievements not yet cached in AchivementMgr, or of another task type, are
        // ignored.
        if (Singleton<AchivementMgr>.Instance.achieves.TryGetValue(pkg.achieveInfo.achieveId, out cachePorp))
        {
            if (cachePorp.refData.TaskType != taskType)
            {
                return;
            }

            achieveWinProxy.Refresh(pkg.achieveInfo.achieveId);
        }
    }

    private void OnS024b_LoadAchievePrizeList(NetworkPacket _msg)
    {
        achieveWinProxy.Refresh(taskType);
    }

    private void OnS024c_PickUpAchievePrize(NetworkPacket _msg)
    {
        c2g.S_PickUpAchievePrize.data pkg = _msg.GetPacketData<c2g.S_PickUpAchievePrize.data>();
        // Failed pick-ups, unknown prize ids, missing reference rows and other task types all
        // return before the reward window opens.
        if (!pkg.success)
        {
            return;
        }

        AchievementPrize.data cachePorp = null;

        if (!Singleton<AchivementMgr>.Instance.achievePrizes.TryGetValue(pkg.prizeSId, out cachePorp))
        {
            return;
        }

        RefAchievement achieve = RefAchievement.GetRef(cachePorp.achieveId);

        if (achieve == null)
        {
            return;
        }

        if (achieve.TaskType != taskType)
        {
            return;
        }

        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(cachePorp.prizeID);
        // Set replaces any earlier close callback, so only the latest pick-up is reported to the
        // proxy when the reward window closes.
        EventDelegate.Set(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack, () =>
        {
            achieveWinProxy.OnGetRewardCallBack(achieve.TaskType, achieve.ID);
        });

        // Removes the prize record once shown. A repeated reply with the same prizeSId then stops
        // at the lookup above.
        Singleton<AchivementMgr>.Instance.achievePrizes.Remove(pkg.prizeSId);
    }

}
