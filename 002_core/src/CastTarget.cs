/// <summary>
/// Whom a skill is cast at (RefSkillInfo column CastTarget, read by name).
/// </summary>
public enum CastTarget
{
    Enemy,
    Self,
    Friend,
    FriendNotSelf,
    All,
    ALL = All,
    CardSummon,
    SideDist,
    SideUnit,
}
