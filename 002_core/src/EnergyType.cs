/// <summary>
/// Kind of energy drop a monster leaves (RefDrop).
/// </summary>
public enum EnergyType
{
    None,
    Single,
    Team,
}
