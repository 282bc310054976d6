/// <summary>
/// State of one dungeon condition (EndlessDungeon), shown by CombatWindow.
/// </summary>
public enum DungeonConditionState
{
    Execution,
    InProgress,
    Success,
    Fail,
}
