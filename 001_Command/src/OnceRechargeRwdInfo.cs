using System.Collections.Generic;

/// <summary>
/// One reward of the once-recharge activity: recharging stage at once earns it.
/// </summary>
public class OnceRechargeRwdInfo
{
    public int rewardID;
    public int stage;
    public FetchStatus status;
    // The uniform id of the item the player chose when fetching.
    public int selectedItem;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();

    public OnceRechargeRwdInfo(core.ORActivityAward.data _data)
    {
        SetData(_data);
    }

    public void SetData(core.ORActivityAward.data _data)
    {
        rewardID = _data.rewardID;
        stage = _data.stage;
        status = (FetchStatus)_data.status;
        selectedItem = _data.selectedItem;
        rwdItemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
