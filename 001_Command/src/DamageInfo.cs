/// <summary>
/// Damage dealt by one card in a fight, as the damage statistics show it.
/// </summary>
public class DamageInfo
{
    public int attackerSid;
    public int cardId;
    public CardInfo cardInfo;
    /// <summary>Total damage dealt.</summary>
    public int resultValue;

    /// <summary>Adds one hit to the total.</summary>
    public void AddValue(int _value)
    {
        resultValue += _value;
    }
}
