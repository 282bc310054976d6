/// <summary>
/// Equipment slot.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum EquipType
{
    None,
    Weapon,
    Helmet,
    Armor,
    Trousers,
    Special,
    Equip_Armor,
    Equip_Artifact,
    Equip_Helmet,
    Equip_Ornaments,
    Equip_Weapon,
}
