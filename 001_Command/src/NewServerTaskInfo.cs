using System.Collections.Generic;

/// <summary>
/// One task of the new-server seven days: the day it opens, its achievement, and its reward.
/// </summary>
public class NewServerTaskInfo
{
    public int awardID;
    public int openDay;
    public int achieveId;
    public int progress;
    public RefAchievement achieve;
    public int achieveCount;
    public int curCount;
    public FetchStatus status;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();

    public NewServerTaskInfo(core.NSTask.data _data)
    {
        awardID = _data.awardID;
        openDay = _data.openDay;
        achieveId = _data.achieveId;
        progress = _data.progress;
        achieve = RefAchievement.GetRef(_data.achieveId);
        achieveCount = _data.achieveCount;
        curCount = _data.curCount;
        status = (FetchStatus)_data.status;
        rwdItemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
