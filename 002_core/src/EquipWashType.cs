/// <summary>
/// Kind of equipment wash (refining).
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum EquipWashType
{
    Normal,
    Advance,
    Extreme,
    Charge,
    Wash,
}
