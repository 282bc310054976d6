/// <summary>
/// The player's own guild (GuildMgr.guildInfo) or a guild another window shows.
/// </summary>
public class GuildInfo : Guild
{
    public int serverId;
    public string desc = string.Empty;
    /// <summary>The guild's donation points to spend (the guild windows pass it as an int count).</summary>
    public int donate;
    public long historyDonate;
    public int memberCnt;

    public override void SetData(core.GuildInfo.data _data)
    {
        base.SetData(_data);
        serverId = _data.serverId;
        desc = _data.desc;
        donate = (int)_data.donate;
        historyDonate = _data.historyDonate;
        memberCnt = _data.memberCnt;
    }
}
