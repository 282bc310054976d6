using System.Collections.Generic;

/// <summary>
/// A stronghold of the guild war (GuildWarMgr.strongHoldList): its table row and quality, the
/// guild that holds it, the guilds signed up for it, its garrison and the player fighting it.
/// </summary>
public class StrongHoldInfo
{
    public int id;
    public RefGuildStrongHold strongHold;
    public RefGuildStrongHoldQuality strongHoldQuality;
    public StrongHoldState state = StrongHoldState.Empty;
    /// <summary>The sid of the guild holding it; 0 when nobody does.</summary>
    public long guildID;
    public string ownerGuildName = string.Empty;
    public int serverId;
    /// <summary>The player's guild holds it.</summary>
    public bool selfPoint;
    public List<long> signGuildList = new List<long>();
    public int garrisonCount;
    /// <summary>The player raiding it now; null when nobody is.</summary>
    public ArenaInfo challenger;

    public void SetData(c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold _data)
    {
        id = _data.id;
        strongHold = RefGuildStrongHold.GetRef(_data.id);
        RefGuildStrongHoldQuality.strongHoldQuality.TryGetValue(_data.quality, out strongHoldQuality);
        state = (StrongHoldState)_data.state;
        guildID = _data.guildID;
        ownerGuildName = _data.ownerGuildName;
        serverId = _data.serverId;
        selfPoint = guildID != 0 && guildID == PluginSingleton<GuildMgr>.Instance.longGuildId;
        signGuildList = new List<long>(_data.signGuildList);
        garrisonCount = _data.garrisonCount;
        challenger = null;
        if (_data.challenger != null && _data.challenger.cid != 0)
        {
            challenger = new ArenaInfo();
            challenger.SetData(_data.challenger.cid, _data.challenger.name, _data.challenger.guildName, _data.challenger.teamLevel, _data.challenger.vipLevel, _data.challenger.icon);
            challenger.serverId = _data.challenger.serverId;
        }
    }
}
