/// <summary>
/// A guild the player may apply to (the guild list and the search result of GuildQueryWindow).
/// </summary>
public class GuildJoinInfo
{
    public long sid;
    public string name = string.Empty;
    public int icon;
    public string desc = string.Empty;
    public int memberCnt;
    public string masterName = string.Empty;
    public bool hasRequest;
    public RefGuildLevel guildLevel;

    public void SetData(core.GuildJoinInfo.data _data)
    {
        sid = _data.sid;
        name = _data.name;
        icon = _data.icon;
        desc = _data.desc;
        memberCnt = _data.memberCnt;
        masterName = _data.masterName;
        hasRequest = _data.hasRequest;
        guildLevel = RefGuildLevel.GetGuildLevelInfo(_data.level);
    }
}
