/// <summary>
/// The boss level of the guild finals a PVE fight is on, as the PVE window sends it: 1 the
/// multi-player level, 2 the single-player level.
/// </summary>
public enum GuildFinalLevelType
{
    Multi = 1,
    Single = 2,
}
