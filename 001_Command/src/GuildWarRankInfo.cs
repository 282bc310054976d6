using System.Collections.Generic;

/// <summary>
/// A guild as the guild war lists show it (war rank, sign-ups of a stronghold, raiders of a
/// stronghold, the finals): a ranked guild plus its server and how many strongholds of each
/// quality it holds.
/// </summary>
public class GuildWarRankInfo : Guild
{
    public int serverId;
    public List<core.GWFinalMatchInfo.qualityCount> qualityCounts = new List<core.GWFinalMatchInfo.qualityCount>();

    public void SetData(core.GWFinalMatchInfo.guildInfo _data)
    {
        sid = _data.sid;
        serverId = _data.serverId;
        name = _data.name;
        masterName = _data.masterName;
        icon = _data.icon;
        rank = _data.rank;
        score = _data.score;
        guildLevel = RefGuildLevel.GetGuildLevelInfo(_data.level);
        qualityCounts = new List<core.GWFinalMatchInfo.qualityCount>(_data.qualityCounts);
    }
}
