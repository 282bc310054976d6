using System.Collections.Generic;

/// <summary>
/// A special reward tier shown in a reward list (flame gold, special divination): the lucky or
/// flame value that earns it, its title and items.
/// </summary>
public class SpecialRewardInfo
{
    public int id;
    public string title = string.Empty;
    public int luckyValue;
    public List<RewardStruct> reward = new List<RewardStruct>();

    public SpecialRewardInfo()
    {
    }

    public SpecialRewardInfo(core.SpecialReward.data _data)
    {
        id = _data.id;
        title = _data.title;
        luckyValue = _data.luckyValue;
        reward = ActivityMgr.ToRewardList(_data.itemList);
    }
}
