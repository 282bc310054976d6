/// <summary>
/// The statues of the ranking hall; the value is sent as the statue type of the statue requests.
/// DST_GUILD_FIRST is the guild war statue, which shows a guild instead of a player.
/// </summary>
public enum DTStatueType
{
    Arena = 1,
    GuildWar = 2,
    Honor = 3,
    Ladder = 4,
    Artifact = 5,
    Passive = 6,
    Mount = 7,
    Talent = 8,
    DST_GUILD_FIRST = GuildWar,
}
