/// <summary>
/// Three schedule values: OnStart 0, OnAwake 1, Never 2.
/// </summary>
public enum AutoApplySchedule
{
    OnStart = 0,
    OnAwake = 1,
    Never = 2,
}
