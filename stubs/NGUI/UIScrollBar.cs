// Stand-in for the NGUI toolkit: UIScrollBar, the slider that shows and sets a scroll view's position.
public class UIScrollBar : UISlider
{
}
