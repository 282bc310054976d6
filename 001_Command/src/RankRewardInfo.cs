using System.Collections.Generic;

/// <summary>
/// The reward of one rank range of a ranking (rank to rankOver, both included).
/// </summary>
public class RankRewardInfo
{
    public int rank;
    public int rankOver;
    public List<RewardStruct> rewardList = new List<RewardStruct>();

    /// <summary>
    /// The range's items come from the reward table row _rewardId.
    /// </summary>
    public void SetData(int _rewardId, int _rank, int _rankOver)
    {
        rank = _rank;
        rankOver = _rankOver;
        rewardList = RefReward.GetRewardList(_rewardId);
    }

    public void SetData(core.RankAward.data _data)
    {
        rank = _data.minRank;
        rankOver = _data.maxRank;
        rewardList = ActivityMgr.ToRewardList(_data.itemList);
    }

    public bool Contains(int _rank)
    {
        return _rank >= rank && _rank <= rankOver;
    }
}
