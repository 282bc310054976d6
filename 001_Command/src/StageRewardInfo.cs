using System.Collections.Generic;

/// <summary>
/// One stage of a staged activity reward (level, recharge, investment ...): the stage value to
/// reach, the reward id to fetch it by, its items and whether it can be or has been fetched.
/// </summary>
public class StageRewardInfo
{
    public int stage;
    public int lv;
    public int rewardID;
    public FetchStatus status;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();
}
