using System.Collections.Generic;

/// <summary>
/// One reward of the daily recharge activity: recharging recharge on day day earns it.
/// </summary>
public class DailyRechargeReward
{
    public int day;
    public int recharge;
    public FetchStatus status;
    public List<RewardStruct> itemList = new List<RewardStruct>();

    public DailyRechargeReward(core.DailyRechargeAward.data _data)
    {
        SetData(_data);
    }

    public void SetData(core.DailyRechargeAward.data _data)
    {
        day = _data.day;
        recharge = _data.recharge;
        status = (FetchStatus)_data.status;
        itemList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
