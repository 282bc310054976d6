/// <summary>
/// A player's request to join the player's guild (GuildMgr.requestList, keyed by cid).
/// </summary>
public class GuildRequestInfo
{
    public long cid;
    public string name = string.Empty;
    public int icon;
    public int lv;
    public int vipLevel;
    public int fightPower;

    public void SetData(core.GuildRequestInfo.data _data)
    {
        cid = _data.cid;
        name = _data.name;
        icon = _data.icon;
        lv = _data.lv;
        vipLevel = _data.vipLevel;
        fightPower = _data.fightPower;
    }
}
