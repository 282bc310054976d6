/// <summary>
/// Outcome of one hit. Files name the same outcome in several spellings; each spelling is an
/// alias of one value, so a result set in one file is recognised in the others.
/// </summary>
public enum AttackResult
{
    /// <summary> Plain damage. </summary>
    Normal = 0,
    NORMAL_ATTACK = Normal,
    AttackResult_Normal = Normal,
    eAR_CommonAttack = Normal,
    Attack = Normal,
    /// <summary> Damage from a buff over time, shown as plain damage. </summary>
    SKILL_DAMAGE = Normal,

    /// <summary> Critical hit. </summary>
    Crit = 1,
    CRITICAL_ATTACK = Crit,
    AttackResult_Critical = Crit,

    /// <summary> No hit at all: no target, or the target is already dead. </summary>
    Missed = 2,

    /// <summary> Dodged (or the attacker is blinded): shown as a dodge. </summary>
    Resistance = 3,
    DODGE = Resistance,
    AttackResult_Miss = Resistance,

    /// <summary> Parried: reduced damage, and the target may strike back. </summary>
    Parry = 4,
    PARRY = Parry,
    AttackResult_Parry = Parry,

    /// <summary> The strike back after a parry. </summary>
    ParryBack = 5,

    /// <summary> A skill that only carries buffs: no damage. </summary>
    Buff = 6,

    /// <summary> Healing. </summary>
    Recover = 7,

    /// <summary> Damage taken away whole (element immunity, damage immunity, holy shield). </summary>
    RESISTANCE_DAMAGE = 8,
    AttackResult_Immune = RESISTANCE_DAMAGE,

    /// <summary> A control buff resisted by immunity. </summary>
    Immue_Control = 9,
    AttackResult_Immune_Control = Immue_Control,

    /// <summary> Blocked: shown as plain damage. </summary>
    AttackResult_Block = 10,

    /// <summary> Killed outright: no number is shown. </summary>
    AttackResult_Sec = 11,

    /// <summary> Removes the fighter's HP without counting as a hit (world boss time-out). </summary>
    AttackInvalid = 12,
}
