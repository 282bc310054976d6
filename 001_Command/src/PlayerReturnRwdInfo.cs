using System.Collections.Generic;

/// <summary>
/// The reward of one login day of the player-return activity.
/// </summary>
public class PlayerReturnRwdInfo
{
    public int dayIdx;
    public FetchStatus status;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();

    public PlayerReturnRwdInfo(core.ReturnPlayerAward.data _data)
    {
        dayIdx = _data.dayIdx;
        status = (FetchStatus)_data.status;
        rwdItemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
