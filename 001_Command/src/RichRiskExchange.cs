/// <summary>
/// One trade of a board shop: what it costs (condition), the item and the score it gives, and how
/// many more times it can be made (surplus).
/// </summary>
public class RichRiskExchange
{
    public int exchangeID;
    public RewardStruct condition;
    public RewardStruct rewardItem;
    public RewardStruct rewardScore;
    public int surplus;

    public void SetData(core.RichRisk.Exchange _data)
    {
        exchangeID = _data.exchangeID;
        condition = ToReward(_data.condition);
        rewardItem = ToReward(_data.rewardItem);
        rewardScore = ToReward(_data.rewardScore);
        surplus = _data.surplus;
    }

    static RewardStruct ToReward(core.UniformItem.data _item)
    {
        return _item != null ? ActivityMgr.ToReward(_item) : null;
    }
}
