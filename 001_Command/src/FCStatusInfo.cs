using System.Collections.Generic;

/// <summary>
/// One exchange of the festival collect activity: the items to hand in, the items got, and how
/// often it was and may be done.
/// </summary>
public class FCStatusInfo
{
    public int collectId;
    public int status;
    public int times;
    public int maxTimes;
    public int remainTimes;
    public List<RewardStruct> condition = new List<RewardStruct>();
    public List<RewardStruct> itemList = new List<RewardStruct>();

    public FCStatusInfo(core.FCStatus.data _data)
    {
        collectId = _data.collectId;
        status = _data.status;
        times = _data.times;
        maxTimes = _data.maxTimes;
        remainTimes = _data.remainTimes;
        condition = ActivityMgr.ToRewardList(_data.needItems);
        itemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
