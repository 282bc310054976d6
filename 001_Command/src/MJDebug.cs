/// <summary>
/// Layout of the debug overlays: where the first button of a column sits and the size of each
/// button; a column grows down by UI_HEIGHT per button.
/// </summary>
public class MJDebug
{
    public const int UI_POSX = 10;
    public const int UI_POSY = 10;
    public const int UI_WIDTH = 200;
    public const int UI_HEIGHT = 40;
}
