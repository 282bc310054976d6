/// <summary>
/// How an achievement repeats (column AchieveType of the Achievement table): once, or in stages.
/// </summary>
public enum AchieveType
{
    ONCE,
    CYC,
    Free,
    Repeat,
}
