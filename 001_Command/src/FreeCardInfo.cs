/// <summary>
/// A weekly free card of the ladder arena: lent by the server for the ladder teams, not owned.
/// </summary>
public class FreeCardInfo : CardInfo
{
}
