/// <summary>
/// LoginPrizeInfo.isPickedUp: EGPS_BEEN_GOT (0) means today's prize is there to be got, and
/// EGPS_PICKED (1) that it was picked up.
/// </summary>
public enum EGotPrizeState
{
    EGPS_BEEN_GOT = 0,
    EGPS_PICKED = 1,
}
