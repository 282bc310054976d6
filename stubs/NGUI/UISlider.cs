// Stand-in for the NGUI toolkit: UISlider, a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
