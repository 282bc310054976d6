/// <summary>
/// Kind of endless or tower level (RefEndlessLevel, RefLevelTower).
/// </summary>
public enum EndlessType
{
    EndlessType_Cruse = 1,
    EndlessType_Fierce = 2,
    EndlessType_Gender = 3,
    EndlessType_Protect = 4,
}
