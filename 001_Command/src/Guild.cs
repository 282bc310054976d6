using System.Collections.Generic;

/// <summary>
/// A guild as a ranking list shows it (one entry of a guild rank list).
/// </summary>
public class Guild
{
    public long sid;
    public int rank;
    public string name = string.Empty;
    public string masterName = string.Empty;
    public int icon;
    public long score;
    /// <summary>The guild's level row; a guild of the power or donation ranking (RankSystemInfo) carries no level.</summary>
    public RefGuildLevel guildLevel = new RefGuildLevel();

    public void SetData(core.RankSystemInfo.data _data)
    {
        sid = _data.cid;
        rank = _data.rank;
        name = _data.name;
        icon = _data.icon;
        score = _data.hisDonate;
    }

    /// <summary>
    /// A guild of the guild rank list: the score is its member count, shown against the capacity
    /// of its level.
    /// </summary>
    public virtual void SetData(core.GuildInfo.data _data)
    {
        sid = _data.sid;
        rank = _data.rank;
        name = _data.name;
        masterName = _data.masterName;
        icon = _data.icon;
        score = _data.memberCnt;
        guildLevel = RefGuildLevel.GetGuildLevelInfo(_data.level);
    }

    /// <summary>
    /// Ranking order: rank 1 first.
    /// </summary>
    public static int Sort(Guild _a, Guild _b)
    {
        return _a.rank.CompareTo(_b.rank);
    }
}
