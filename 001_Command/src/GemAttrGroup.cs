/// <summary>
/// An attribute row of the gem tips and of the signet effect list.
/// </summary>
public class GemAttrGroup : GemAttrBase
{
}
