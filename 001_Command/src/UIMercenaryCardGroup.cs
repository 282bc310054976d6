/// <summary>
/// A card in the list of guild mercenaries.
/// </summary>
public class UIMercenaryCardGroup : UITeamCardGroup
{
}
