using System;
using System.Collections.Generic;

/// <summary>
/// The exclusive gift activity: its items and whether they can be or were fetched.
/// </summary>
public class LimitGetInfo : ActivityInfo
{
    // The hours in which the gift can be fetched.
    public DateTime rewardGetBegin;
    public DateTime rewardGetEnd;
    public FetchStatus status;
    public List<RewardStruct> itemList = new List<RewardStruct>();

    public void SetData(c2g.S_SignPrizePannel.data _data)
    {
        SetTime(_data.beginTime, _data.endTime);
        title = _data.title;
        rewardGetBegin = TimeUtil.FromUTC(_data.rewardGetBegin * 1000L);
        rewardGetEnd = TimeUtil.FromUTC(_data.rewardGetEnd * 1000L);
        status = (FetchStatus)_data.status;
        itemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
