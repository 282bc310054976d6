using System.Collections.Generic;

/// <summary>
/// The welfare or honor gift of one VIP level.
/// </summary>
public class VipGiftInfo
{
    public int vipLevel;
    public FetchStatus status;
    public int price;
    public int rebatePrice;
    // The gift's award id; its low three digits are the VIP level (2005 is level 5).
    public int rewardID;
    public List<RewardStruct> rwdItemList = new List<RewardStruct>();

    public VipGiftInfo(core.VipGiftAward.data _data)
    {
        vipLevel = _data.vipLevel;
        status = (FetchStatus)_data.status;
        price = _data.price;
        rebatePrice = _data.rebatePrice;
        rewardID = _data.rewardID;
        rwdItemList = ActivityMgr.ToRewardList(_data.itemList);
    }

    public static int SortByLevel(VipGiftInfo _a, VipGiftInfo _b)
    {
        return _a.vipLevel.CompareTo(_b.vipLevel);
    }
}
