using c2g;
using CrystalNetClient;
using System.Collections.Generic;

/// <summary>
/// The reply half of OtherPlayerMgr: fills the caches from the answer to Send_QueryOtherPlayerInfo.
/// </summary>
public partial class OtherPlayerMgr
{
    /// <summary>
    /// Caches the player and the team of the type asked for under the reply's server id and cid,
    /// then runs the callbacks waiting for it (GetPlayerInfoCall; one-shot ones leave the list).
    /// </summary>
    private void OnGetOtherPlayerInfo(NetworkPacket _msg)
    {
        S_QueryArenaTeamInfo.data data = _msg.GetPacketData<S_QueryArenaTeamInfo.data>();
        if (!data.success)
        {
            return;
        }

        OtherPlayerTeamData teamData = new OtherPlayerTeamData((TeamType)data.teamType);
        teamData.SetData(data);
        teamData.fightInfo.cid = data.cid;
        teamData.fightInfo.serverId = data.serverId;

        Dictionary<long, ArenaFightInfo> serverPlayerDic = null;
        if (!allServerPlayer.TryGetValue(data.serverId, out serverPlayerDic))
        {
            serverPlayerDic = new Dictionary<long, ArenaFightInfo>();
            allServerPlayer.Add(data.serverId, serverPlayerDic);
        }
        serverPlayerDic[data.cid] = teamData.fightInfo;

        Dictionary<long, Dictionary<TeamType, CardTeamData>> serverTeamDic = null;
        if (!allServerTeam.TryGetValue(data.serverId, out serverTeamDic))
        {
            serverTeamDic = new Dictionary<long, Dictionary<TeamType, CardTeamData>>();
            allServerTeam.Add(data.serverId, serverTeamDic);
        }
        Dictionary<TeamType, CardTeamData> teamDic = null;
        if (!serverTeamDic.TryGetValue(data.cid, out teamDic))
        {
            teamDic = new Dictionary<TeamType, CardTeamData>();
            serverTeamDic.Add(data.cid, teamDic);
        }
        teamDic[teamData.teamType] = teamData.teamData;

        EventDelegate.Execute(GetPlayerInfoCall);
    }
}
