using System.Collections.Generic;

/// <summary>
/// A gift the server configures (PrizeType.ConfReward): it stands as a uniform item with the
/// name, icon and description the server gave, and holds the items it contains.
/// </summary>
public class ConfRewardInfo : RefUniformItem
{
    public string rewardName = string.Empty;
    public string iconId = string.Empty;
    public string rewardDesc = string.Empty;
    public List<RewardStruct> rewardList = new List<RewardStruct>();

    public ConfRewardInfo(core.ConfReward.data _data)
    {
        UniformID = _data.id;
        ItemType = PrizeType.ConfReward;
        ItemID = _data.id;
        IconID = _data.icon;
        rewardName = _data.name;
        iconId = _data.icon;
        rewardDesc = _data.desc;
        rewardList = ActivityMgr.ToRewardList(_data.itemList);
    }
}
