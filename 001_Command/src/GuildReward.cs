using System.Collections.Generic;

/// <summary>
/// A gift of the guild reward activity: what the buyer gets, what the guild members share, its
/// price, VIP level and state.
/// </summary>
public class GuildReward
{
    public int id;
    public int stage;
    public string name = string.Empty;
    public int price;
    public int vip;
    public FetchStatus status;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();
    public List<RewardStruct> shareRewards = new List<RewardStruct>();

    public GuildReward()
    {
    }

    public GuildReward(core.GuildRewardGift.data _data)
    {
        id = _data.id;
        stage = _data.stage;
        name = _data.name;
        price = _data.price;
        vip = _data.vip;
        status = (FetchStatus)_data.status;
        rwdItemList = ActivityMgr.ToRewardList(_data.itemList);
        shareRewards = ActivityMgr.ToRewardList(_data.shareList);
    }
}
