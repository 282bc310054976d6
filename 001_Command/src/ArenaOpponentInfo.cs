using System.Collections.Generic;

/// <summary>
/// A player as a ranking or an arena opponent list shows it.
/// </summary>
public class ArenaOpponentInfo
{
    public long cid;
    public int serverId;
    public string name = string.Empty;
    public string guildName = string.Empty;
    public int icon;
    public int teamLevel;
    public int fightPower;
    public int ranking;
    public long score;
    public bool isSelf;
    public bool isFightToday;
    public int lastFightResult;
    public int winTime;
    public int drawTime;
    public int loseTime;
    public bool selfVote;

    public void SetData(core.RankSystemInfo.data _data)
    {
        cid = _data.cid;
        ranking = _data.rank;
        icon = _data.icon;
        name = _data.name;
        fightPower = _data.fightPower;
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.cid;
    }

    /// <summary>
    /// An arena opponent; the record carries no more than the player id yet.
    /// </summary>
    public void SetData(core.ArenaPlayerInfo.data _data)
    {
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.cid;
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
        isSelf = cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.cid;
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
