using System.Collections.Generic;

/// <summary>
/// The defence of a stronghold of the player's guild (GuildWarMgr.GetGuildPointInfo): the teams
/// signed up in defence order and the revives used.
/// </summary>
public class GuildPointInfo
{
    public int id;
    public RefGuildStrongHoldQuality strongHoldQuality;
    public List<PointTeamInfo> defenderList = new List<PointTeamInfo>();
    public int reviveAmount;

    /// <summary>The player has a team signed up here.</summary>
    public bool selfSignup
    {
        get
        {
            long self = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
            for (int i = 0; i < defenderList.Count; i++)
            {
                if (defenderList[i].cid == self)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void SetData(c2g.S_GuildWar_QueryPointTeam.data _data)
    {
        id = _data.id;
        reviveAmount = _data.reviveAmount;
        StrongHoldInfo hold = PluginSingleton<GuildWarMgr>.Instance.GetStrongHoldInfo(id);
        strongHoldQuality = hold != null ? hold.strongHoldQuality : null;
        defenderList.Clear();
        for (int i = 0; i < _data.teamList.Count; i++)
        {
            PointTeamInfo team = new PointTeamInfo();
            team.SetData(id, _data.teamList[i]);
            defenderList.Add(team);
        }
        defenderList.Sort((a, b) => a.position.CompareTo(b.position));
    }

    /// <summary>The positions of the teams, in defence order.</summary>
    public List<int> GetPosList()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < defenderList.Count; i++)
        {
            list.Add(defenderList[i].position);
        }
        return list;
    }

    /// <summary>The members of the teams, in defence order (0 for a free place).</summary>
    public List<long> GetCidList()
    {
        List<long> list = new List<long>();
        for (int i = 0; i < defenderList.Count; i++)
        {
            list.Add(defenderList[i].cid);
        }
        return list;
    }
}
