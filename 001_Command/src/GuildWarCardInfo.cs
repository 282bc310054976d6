/// <summary>
/// A card of a stronghold defender as the raid prepare window shows it: the card plus the health
/// it has left (a negative curHp is full health).
/// </summary>
public class GuildWarCardInfo : CardInfo
{
    public int curHp = -1;
    public int maxHp;
}
