/// <summary>
/// One step of a boss's script (RefBossAI column commandType, read by name).
/// </summary>
public enum CommmandType
{
    Wait,
    Cast,
    PreWarning,
    NextStep,
}
