/// <summary>
/// A card in the list of the team arena's team screen.
/// </summary>
public class UILadderCardGroup : UIChangeTeamGroup
{
}
