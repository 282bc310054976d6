using System.Collections.Generic;

/// <summary>
/// One defending team signed up at a stronghold of the player's guild: its place in the defence
/// order, the member (cid 0 for a free place) and the team.
/// </summary>
public class PointTeamInfo
{
    /// <summary>The stronghold.</summary>
    public int id;
    public int position;
    public long cid;
    public int power;
    public CardTeamData teamData = new CardTeamData();

    public List<CardInfo> defenderBattle
    {
        get { return teamData.recordBattle; }
    }

    public List<CardInfo> defenderReserve
    {
        get { return teamData.recordReserve; }
    }

    public void SetData(int _id, c2g.S_GuildWar_QueryPointTeam.pointTeam _data)
    {
        id = _id;
        position = _data.position;
        power = _data.power;
        cid = _data.team != null && _data.team.playerInfo != null ? _data.team.playerInfo.cid : 0;
        teamData = GuildWarMgr.ToTeamData(_data.team, null);
        teamData.type = TeamType.GuildWar;
    }

    /// <summary>Cards the team may not take: cards defending another stronghold.</summary>
    public bool PredicateOther(CardInfo _card)
    {
        return !teamData.IsExistTeamBySid(_card.sId) && PluginSingleton<GuildWarMgr>.Instance.IsExistCardInGuildWar(_card.sId);
    }
}
