/// <summary>
/// Kind of health drop a monster leaves (RefDrop).
/// </summary>
public enum BloodType
{
    None,
    Single,
    Team,
}
