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
    // The tower window's names of the floor to fight and of the floor lost on.
    CanFight = Unlock,
    NotOver = Faild,
}
