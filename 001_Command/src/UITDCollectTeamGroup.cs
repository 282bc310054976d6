/// <summary>
/// A card in the list of the tower defence collecting team.
/// </summary>
public class UITDCollectTeamGroup : UITeamCardGroup
{
}
