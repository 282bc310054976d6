/// <summary>
/// An equipment part by the cell (cellIndex) it is worn in on the equipment screen: Glove is the
/// arm cell (1), Up the cloth cell (2), Face the head cell (3), Down the leg cell (4), Foot and
/// Back the two special cells (5, 6).
/// </summary>
public enum EquipPart_Type
{
    E_EquipPartNone = 0,
    E_EquipPartGlove = 1,
    E_EquipPartUp = 2,
    E_EquipPartFace = 3,
    E_EquipPartDown = 4,
    E_EquipPartFoot = 5,
    E_EquipPartBack = 6,
}
