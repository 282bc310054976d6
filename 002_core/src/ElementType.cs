/// <summary>
/// Element of a card or skill; tables name them (ElementID, AtkCheckType).
/// Member order sets the values (0, 1, 2 ...); none is another name for None (no element, the
/// card list's "all elements" filter).
/// </summary>
public enum ElementType
{
    None,
    Fire,
    Water,
    Wind,
    Earth,
    Light,
    Air,
    EARTH,
    FIRE,
    Fire_active,
    GOLD,
    ICE,
    Non,
    STORM,
    SuperEarth,
    SuperFire,
    SuperWater,
    SuperWind,
    THUNDER,
    WATER,
    WOOD,
    Water_active,
    Wind_active,
    none = None,
}
