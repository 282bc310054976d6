/*
 * One damage-threshold reward entry for the world boss: SetData copies the damage and fetch status
 * from a server record and loads the reward items when a reward row matches that damage.
 */
using System.Collections.Generic;

public class WBDamageRewardInfo
{
    public int damage;
    public FetchStatus status;
    public List<RewardStruct> itemList = new List<RewardStruct>();

    public WBDamageRewardInfo()
    {
    }

    public void SetData(core.WorldBossRewardStatus.data _data)
    {
        damage = _data.damage;
        status = (FetchStatus)_data.status;
        RefWorldBossDamageReward rewardRef = RefWorldBossDamageReward.GetRef(damage);
        if (rewardRef != null)
            itemList = RefReward.GetRewardList(rewardRef.RewardId);
    }
}
