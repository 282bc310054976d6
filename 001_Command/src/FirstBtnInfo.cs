/// <summary>
/// What the main window's first-purchase button opens: the first-purchase offer, or (once that
/// is taken) the recharge window.
/// </summary>
public enum FirstBtnInfo
{
    FB_FirstBuy,
    FB_Recharge,
}
