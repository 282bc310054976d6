/// <summary>
/// Camp (faction) of a card; tables name them (CampType, AtkCheckParam).
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum CampType
{
    None,
    Blizzard,
    East,
    Eastern,
    Fight,
    Flame,
    Forest,
    Ground,
    Kingdoms,
    Mystery,
    Sea,
    ThreeKingdoms,
    Wei,
    West,
    Western,
}
