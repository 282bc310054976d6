public class CardTeamData
{
}
