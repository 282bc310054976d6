/// <summary>
/// Gold earned while a friend hired one of the player's cards as team leader.
/// </summary>
public class HireRewardInfo
{
    public int id;
    public string friendName = string.Empty;
    public int rewardNum;

    public void SetData(core.HireReward.data _data)
    {
        id = _data.id;
        friendName = _data.friendName;
        rewardNum = _data.rewardNum;
    }
}
