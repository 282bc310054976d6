/// <summary>
/// The game's text field; the windows use it as NGUI's.
/// </summary>
public class UIInputEx : UIInput
{
}
