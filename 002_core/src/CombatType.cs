/// <summary>
/// Combat role of a card (RefCard column CombatTypeID; its name is also the language key).
/// </summary>
public enum CombatType
{
    None = 0,
    attack = 1,
    def = 2,
    health = 3,
    focus = 4,
}
