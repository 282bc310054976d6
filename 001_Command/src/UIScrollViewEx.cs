/// <summary>
/// The game's scroll view; the windows use it as NGUI's.
/// </summary>
public class UIScrollViewEx : UIScrollView
{
}
