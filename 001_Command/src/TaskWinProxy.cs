/*
 * Keeps one TaskUIGroup row per task ID inside an alphabetically sorted table and refreshes rows
 * from the task manager. Nothing is refreshed while the reward window is open. Each table
 * reposition triggers RefreshCallBack, which broadcasts every cached task ID together with its
 * claim button object.
 */
using System.Collections.Generic;
using UnityEngine;


public class TaskWinProxy
{
	UITable taskTable = null;
	public Dictionary<int, TaskUIGroup> cacheTaskList = new Dictionary<int, TaskUIGroup>();

	public bool isFaceBookShare = false;

	UIScrollViewEx sv;

	
	public TaskWinProxy(GameObject _go)
	{
		taskTable = _go.GetChildControl<UITable>("Container_Daily/UISv_DailyTask/Panel/UIGrid");
		sv = _go.GetChildControl<UIScrollViewEx>("Container_Daily/UISv_DailyTask/Panel");
		taskTable.sorting = UITable.Sorting.Alphabetic;
		taskTable.onReposition = RefreshCallBack;
	}

	public void Refresh(int taskID)
	{
		if(BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
		{
			return;
		}

		Task curTask = null;
		if (!Singleton<TaskMgr>.Instance.tasks.TryGetValue(taskID, out curTask))
		{
            Debug.LogError("TaskWinProxy Refresh taskId not exist: " + taskID);
			return;
		}

		TaskUIGroup taskGo = null;
		// A row is built from the prefab the first time a task is seen and reused afterwards.
		if (!cacheTaskList.TryGetValue(taskID, out taskGo))
		{
			GameObject goElement = NGUITools.AddChild(taskTable.gameObject, Singleton<CommonControlMgr>.Instance.TaskGroup);
			taskGo = new TaskUIGroup();
			taskGo.InitGroup(goElement);
			cacheTaskList.Add(curTask.refData.ID, taskGo);
		}

		// The row is activated before SetData, so SetData can still hide it.
		taskGo.SetActive(true);
		taskGo.SetData(curTask);

		taskTable.repositionNow = true;
	}

	void RefreshCallBack()
	{
		foreach (KeyValuePair<int, TaskUIGroup> kvp in cacheTaskList)
		{
			WinMsg.SendMsg(WinMsgType.TaskGoBtnClicked, new object[] { kvp.Key, kvp.Value.btn_Get.gameObject });
		}
	}


	#region For Anyone

	public void Refresh()
	{
		if(BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
		{
			return;
		}

		foreach(Task curTask in Singleton<TaskMgr>.Instance.tasks.Values)
		{
			Refresh(curTask.refData.ID);
		}

		// Returns the scroll view to its start after all rows are updated.
		sv.ResetPosition();
	}

	#endregion
};
