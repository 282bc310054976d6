using System.Collections.Generic;

/// <summary>
/// A player as a ranking or an arena opponent list shows it.
/// </summary>
public class ArenaOpponentInfo : ArenaInfo
{
    public int ranking;
    public bool isFightToday;
    public int lastFightResult;
    public int winTime;
    public int drawTime;
    public int loseTime;
    public bool selfVote;

    /// <summary>
    /// A row of a ranking list; the value it ranks by is its score (hisDonate, as a guild row reads it).
    /// </summary>
    public void SetData(core.RankSystemInfo.data _data)
    {
        cid = _data.cid;
        ranking = _data.rank;
        icon = _data.icon;
        name = _data.name;
        fightPower = _data.fightPower;
        score = _data.hisDonate;
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    /// <summary>
    /// An arena opponent or a row of the arena ranking.
    /// </summary>
    public void SetData(core.ArenaPlayerInfo.data _data)
    {
        cid = _data.cid;
        serverId = _data.serverId;
        name = _data.name;
        guildName = _data.guildName;
        icon = _data.icon;
        teamLevel = _data.teamLevel;
        fightPower = _data.fightPower;
        ranking = _data.ranking;
        score = _data.score;
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    public void SetData(core.ArenaPlayerInfo.data _data, int _ranking)
    {
        SetData(_data);
        ranking = _ranking;
    }

    public void SetData(c2g.S_GloryArenaRankList.rankPlayer _data)
    {
        cid = _data.cid;
        serverId = _data.serverId;
        ranking = _data.rank;
        name = _data.name;
        icon = _data.icon;
        fightPower = _data.fightPower;
        teamLevel = _data.teamLevel;
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    /// <summary>
    /// Marks whether the player has put a vote (investment) on this player.
    /// </summary>
    public void SetSelfVote(bool _vote)
    {
        selfVote = _vote;
    }

    /// <summary>
    /// Ranking order: rank 1 first.
    /// </summary>
    public static int Sort(ArenaOpponentInfo _a, ArenaOpponentInfo _b)
    {
        return _a.ranking.CompareTo(_b.ranking);
    }
}
