/// <summary>
/// The game's slider; the windows use it as NGUI's.
/// </summary>
public class UISliderEx : UISlider
{
}
