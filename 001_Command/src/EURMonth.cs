/// <summary>
/// Month names for the European date format (the language keys of the months), 1 to 12.
/// </summary>
public enum EURMonth
{
    Jan = 1,
    Feb,
    Mar,
    Apr,
    May,
    Jun,
    Jul,
    Aug,
    Sep,
    Oct,
    Nov,
    Dec,
}
