/// <summary>
/// Extra check of a skill before it fires (RefSkillInfo column AtkCheckType, read by name).
/// </summary>
public enum AtkCheckType
{
    CheckBuff,
    CheckSelfCurHp,
    CheckTargetCurHp,
    CheckSelfTargetCurHp,
}
