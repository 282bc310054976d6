/// <summary>
/// Attribute a skill target selection or a fight object query reads.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum AttributeType
{
    HP,
    Atk,
    Lv,
    Star,
    Speed,
    CURRENT_ATTACK_TYPE,
    CURRENT_DEFENITION_TYPE,
    CURRENT_ENERGY_TYPE,
    CURRENT_HP_PERCENT_TYPE,
    CURRENT_HP_TYPE,
    MAX_HP_TYPE,
}
