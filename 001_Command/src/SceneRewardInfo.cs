using System.Collections.Generic;

/// <summary>
/// The star rewards of one adventure scene: the stars earned on the scene's normal and elite levels
/// (starAmount) and one entry per star threshold of the scene's table row (LevelPrizeStar with the
/// reward ids of LevelPrize at the same index), each with its claim state. LevelMgr builds it from
/// the level progress and the claimed rewards the server reports.
/// </summary>
public class SceneRewardInfo
{
    /// <summary>Claim state of one star reward; the values are the states StarRewardViewWindow takes.</summary>
    public enum RewardState
    {
        NOT_REACH = 0,  // not enough stars yet
        NOT_OPEN = 1,   // reached, not claimed
        NOT_EXIST = 2,  // claimed
    }

    public class RewardInfo
    {
        public int sceneID;
        public int star;
        public int rewardID;
        public int rewardIndex;
        public RewardState rewardState;
    }

    public int sceneID;
    public int starAmount;
    public List<RewardInfo> starReward = new List<RewardInfo>();

    /// <summary>True when a reward is reached but not yet claimed.</summary>
    public bool IsExistNotOpenBox()
    {
        for (int i = 0; i < starReward.Count; ++i)
        {
            if (starReward[i].rewardState == RewardState.NOT_OPEN)
                return true;
        }
        return false;
    }
}
