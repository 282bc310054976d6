/*
 * Describes reward rows keyed by ID, each holding a list of reward type IDs plus a special third
 * reward and its tip. GetRewardIcon maps a reward ID to an icon name by its position in that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefSearchLevelReward : RefBase
{
    public int ID;
    /// <summary>
    /// 奖励类型
    /// </summary>
    public List<int> RewardType;
    /// <summary>
    /// 第三个奖励特殊类型
    /// </summary>
    public int RewardTypeSS;
    public string RewardTypeSSTip;

    public RefSearchLevelReward()
    {
    }

    public static Dictionary<int, RefSearchLevelReward> searchLevelReward = new Dictionary<int, RefSearchLevelReward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        ID = GetInt("ID");
        RewardType = GetList<int>("RewardType", typeof(int));
        RewardTypeSS = GetInt("RewardTypeSS");
        RewardTypeSSTip = GetString("RewardTypeSSTip");
    }

    public static RefSearchLevelReward GetSearchLevelReward(int _id)
    {
        RefSearchLevelReward _ref = null;
        if (!searchLevelReward.TryGetValue(_id, out _ref))
        {
            UnityEngine.Debug.LogError("SearchLevelReward表  地宫ID = " + _id + " 不存在");
        }
        return _ref;
    }

    /// <summary>
    /// 根据奖励id获取奖励图标
    /// </summary>
    /// <param name="_rewardId"></param>
    /// <returns></returns>
    public string GetRewardIcon(int _rewardId)
    {
        // Positions 0, 1 and 2 are checked in that order, so when an ID appears twice the earlier
        // position's icon wins. The later checks read positions 1 and 2, so RewardType needs three
        // entries unless an earlier position matches. An ID found in none of them gives an empty
        // string.
        if (_rewardId == this.RewardType[0])
        {
            return "SearchLevelReward1";//普攻奖励icon
        }
        else if (_rewardId == this.RewardType[1])
        {
            return "SearchLevelReward2";//技能奖励icon
        }
        else if (_rewardId == this.RewardType[2])
        {
            return "SearchLevelReward3";//通关奖励icon
        }
        return string.Empty;
    }
}
