/// <summary>
/// The ways to worship a guild member; the value is the key of the WorshipCost table and is sent
/// with the worship request.
/// </summary>
public enum WORSHIP_TYPE
{
    WT_Normal = 1,
    WT_Gold = 2,
    WT_Crystal = 3,
}
