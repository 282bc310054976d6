/// <summary>
/// Explicit values; 0 means no state.
/// </summary>
public enum EndlessLevelState
{
    None = 0,
    Done = 1,
    Unlock = 2,
    Lock = 3,
    Faild = 4,
    CanFight,
    NotOver,
}
