/// <summary>
/// Gender of a card (RefCard column GenderType: 1 male, 2 female).
/// </summary>
public enum GenderType
{
    None = 0,
    Male = 1,
    Female = 2,
}
