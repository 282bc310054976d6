/// <summary>
/// Where the first-purchase window was opened from; it behaves differently when opened from the
/// recharge screen.
/// </summary>
public enum EnterPoint
{
    Default,
    MainWindow,
    ShopMarket,
    Recharge,
}
