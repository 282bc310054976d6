/// <summary>
/// Stand slots of a team's formation: the four fighters of a team stand in slots 0 to
/// SMALL_FORM_BASIC; higher slots hold extra units such as an escorted NPC.
/// </summary>
public static class FormationModel
{
    public const int SMALL_FORM_BASIC = 3;
}
