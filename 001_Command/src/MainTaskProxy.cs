/*
 * Keeps one MainTaskUIGroup row per Normal-type achievement in a table under Container_Mission,
 * cached by achievement id. Refresh() walks every Normal achievement from AchivementMgr and
 * refreshes each row, creating missing rows from the shared TaskGroup template. Both refresh paths
 * do nothing while the reward window is open. Each row update, and each table relayout for every
 * cached row, sends a MAIN_TASK_RENEW message carrying that row's claim button.
 */
using UnityEngine;
using System.Collections.Generic;
using core;


public class MainTaskProxy
{
    /// <summary>
    /// 任务列表
    /// </summary>
    UITable taskTable;
    

    UIScrollViewEx sv;
    
    public Dictionary<int, MainTaskUIGroup> cacheTaskList = new Dictionary<int, MainTaskUIGroup>();

    public MainTaskProxy(GameObject _go)
    {
        taskTable = _go.GetChildControl<UITable>("Container_Mission/UISv_Mission/Panel/UIGrid");
        sv = _go.GetChildControl<UIScrollViewEx>("Container_Mission/UISv_Mission/Panel");
        //设置排序方式为按名称从小到大排布
        taskTable.sorting = UITable.Sorting.Alphabetic;
        // After every relayout, listeners receive each row's claim button again.
        taskTable.onReposition = RefreshCallBack;
       
    }

    public void Refresh(int achieveID)
    {
        // Refreshes that arrive while the reward window is open are dropped, not queued.
        if (BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
        {
            return;
        }

        // 更新的任务在客户端可能还没有请求到，忽略这些更新
        AchievementInfo cachePorp = null;
        if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(achieveID, out cachePorp))
        {
            Debug.LogError("AchieveWinProxy Refresh achieveID not exist: " + achieveID);
            return;
        }

        // 任务列表
        MainTaskUIGroup mtug = null;
        if (!cacheTaskList.TryGetValue(achieveID, out mtug))
        {
            GameObject go = NGUITools.AddChild(taskTable.gameObject, (Singleton<CommonControlMgr>.Instance.TaskGroup));
            mtug = new MainTaskUIGroup();
            mtug.InitGroup(go);
            // Cached rows are reused by later refreshes, so each achievement gets a single row.
            cacheTaskList.Add(cachePorp.refData.ID, mtug);
        }
        mtug.SetData(cachePorp);
        WinMsg.SendMsg(WinMsgType.MAIN_TASK_RENEW, cachePorp.refData.ID, mtug.btn_Get.gameObject);
        taskTable.repositionNow = true;

    }
    void RefreshCallBack()
    {
        foreach (KeyValuePair<int, MainTaskUIGroup> node in cacheTaskList)
        {
            WinMsg.SendMsg(WinMsgType.MAIN_TASK_RENEW, node.Key, node.Value.btn_Get.gameObject);
        }


    }
    public void Refresh()
    {
        if (BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
        {
            return;
        }
        List<AchievementInfo> achieveMents = Singleton<AchivementMgr>.Instance.GetAchievements(TaskType.Normal);
        foreach (AchievementInfo info in achieveMents)
        {            
            Refresh(info.refData.ID);
        }
        // The scroll view resets once, after all rows are refreshed.
        sv.ResetPosition();
    }


}
