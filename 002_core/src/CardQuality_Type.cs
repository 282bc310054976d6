/// <summary>
/// Quality of a card, rune or item; item quality numbers cast to it.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum CardQuality_Type
{
    Q_White,
    R,
    SR,
    SSR,
    UR,
    Q_Orange,
    Orange,
    Quality_Red,
    Red,
    Super,
    CQT_Legend,
    CardQuality_TianRare,
    CardQualityAll,
}
