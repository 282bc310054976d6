/// <summary>
/// One daily task as the client knows it: the server's progress record and its Task table row.
/// TaskMgr keeps one per task id; the task rows of the mission window read them.
/// </summary>
public class Task
{
    public core.TaskInfo.data data;
    public RefTask refData;

    public Task(core.TaskInfo.data _data)
    {
        data = _data;
        refData = RefTask.GetRef(_data.taskId);
        if (refData == null)
        {
            UnityEngine.Debug.LogError("Task not exist in RefTask, taskId:" + _data.taskId);
            refData = new RefTask();
            refData.ID = _data.taskId;
        }
    }

    /// <summary>
    /// Received once the prize was picked up, Reward when the target is reached and the prize
    /// waits, Success while the task is still under way.
    /// </summary>
    public TaskStateType GetState()
    {
        if (data.isPickUp)
            return TaskStateType.Received;
        if (data.completeCount >= refData.Count)
            return TaskStateType.Reward;
        return TaskStateType.Success;
    }

    public string GetDescription()
    {
        return refData.GetDescription();
    }

    /// <summary>
    /// Progress text, e.g. "2/5"; the count shown never passes the target.
    /// </summary>
    public string GetProcess()
    {
        int count = data.completeCount < refData.Count ? data.completeCount : refData.Count;
        return string.Format("{0}/{1}", count, refData.Count);
    }

    /// <summary>
    /// A task is listed once the team has reached its opening level.
    /// </summary>
    public bool CheckShowCondition()
    {
        return PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= refData.OpenLevel;
    }

    /// <summary>
    /// The power gifts handed out at fixed hours (12, 18 and 21 o'clock).
    /// </summary>
    public bool IsGiverPowerTask()
    {
        return refData.TaskName == TaskInfo.GivePowerAt12
            || refData.TaskName == TaskInfo.GivePowerAt18
            || refData.TaskName == TaskInfo.GivePowerAt21;
    }
}
