/// <summary>
/// A card of a guild war defence team (the guild war card prefab).
/// </summary>
public class UIGuildWarCardGroup : UIBaseCardGroup
{
}
