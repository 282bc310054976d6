using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;

/// <summary>
/// Client-side cache of the daily tasks keyed by task id; the task handlers rewrite it and the
/// mission window and main window read it (GetReachCnt drives their red dots).
/// </summary>
public class TaskMgr : Singleton<TaskMgr>
{
    public Dictionary<int, Task> tasks = new Dictionary<int, Task>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x46, OnLoadTaskList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x47, OnUpdateTaskInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x48, OnPickUpTaskPrize, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x46, OnLoadTaskList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x47, OnUpdateTaskInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x48, OnPickUpTaskPrize);
        tasks.Clear();
    }

    /// <summary>
    /// A full list replaces the cache.
    /// </summary>
    void OnLoadTaskList(NetworkPacket _msg)
    {
        S_LoadTaskList.data data = _msg.GetPacketData<S_LoadTaskList.data>();
        tasks.Clear();
        foreach (core.TaskInfo.data info in data.taskList)
        {
            tasks[info.taskId] = new Task(info);
        }
        WinMsg.SendMsg(WinMsgType.UpdateTaskCount);
    }

    void OnUpdateTaskInfo(NetworkPacket _msg)
    {
        S_UpdateTaskInfo.data data = _msg.GetPacketData<S_UpdateTaskInfo.data>();
        tasks[data.taskInfo.taskId] = new Task(data.taskInfo);
        WinMsg.SendMsg(WinMsgType.UpdateTaskCount);
    }

    void OnPickUpTaskPrize(NetworkPacket _msg)
    {
        WinMsg.SendMsg(WinMsgType.UpdateTaskCount);
    }

    public void Send_C0246_LoadTaskList()
    {
        Session.session.Send(make_C0246_LoadTaskList.Make());
    }

    public void Send_C0248_PickUpTaskPrize(int _taskId)
    {
        Session.session.Send(make_C0248_PickUpTaskPrize.Make(_taskId));
    }

    /// <summary>
    /// Number of shown tasks whose prize can be picked up now.
    /// </summary>
    public int GetReachCnt()
    {
        int count = 0;
        foreach (Task task in tasks.Values)
        {
            if (task.CheckShowCondition() && task.GetState() == TaskStateType.Reward)
                count++;
        }
        return count;
    }
}
