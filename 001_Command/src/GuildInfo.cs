/// <summary>
/// The player's own guild (GuildMgr.guildInfo) or a guild another window shows.
/// </summary>
public class GuildInfo
{
    public long sid;
    public int serverId;
    public string name = string.Empty;
    public string masterName = string.Empty;
    public string desc = string.Empty;
    public int icon;
    public int rank;
    public long score;
    public long donate;
    public long historyDonate;
    public RefGuildLevel guildLevel;
}
