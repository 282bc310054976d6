/// <summary>
/// State of one day's package in the happy-seven-days window, as the server sends it.
/// </summary>
public enum eSevenDayRewardStatus
{
    eSevenDayRewardStatus_NotReached = 0,
    eSevenDayRewardStatus_Rewarding = 1,
    eSevenDayRewardStatus_Rewarded = 2,
}
