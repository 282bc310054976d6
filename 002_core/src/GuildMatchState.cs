/// <summary>
/// Where one match of the guild finals stands (GuildFinalMgr.GetMatchState): 0 not begun,
/// 1 being fought, 2 played.
/// </summary>
public enum GuildMatchState
{
    NoBegin = 0,
    Underway = 1,
    Advanced = 2,
}
