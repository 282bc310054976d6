/*
 * Caches other players' card teams and arena fight info per server id and character id, for
 * lookups by other code. Both caches are emptied on the ReturnCity send message and whenever any
 * of nine listed server packets arrives, so the next lookup misses and the caller has to query
 * again through Send_QueryOtherPlayerInfo. Init and Clear register and unregister the same handler
 * set.
 */
using c2g;
using CrystalNetClient;
using System.Collections.Generic;

public partial class OtherPlayerMgr : Singleton<OtherPlayerMgr>
{
    /// <summary>
    /// Nested by server id, then character id, then team type.
    /// </summary>
    private Dictionary<int, Dictionary<long, Dictionary<TeamType, CardTeamData>>> allServerTeam = new Dictionary<int, Dictionary<long, Dictionary<TeamType, CardTeamData>>>();

    /// <summary>
    /// Nested by server id, then character id.
    /// </summary>
    private Dictionary<int, Dictionary<long, ArenaFightInfo>> allServerPlayer = new Dictionary<int, Dictionary<long, ArenaFightInfo>>();

    public List<EventDelegate> GetPlayerInfoCall = new List<EventDelegate>();

    public void Init()
    {
        Send.RegisterMsg(SendType.ReturnCity, OnReturnCity);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 52, OnGetOtherPlayerInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 5, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 17, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 33, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 113, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 2, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 6, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 8, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, NeedClearOtherPlayerList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 64, NeedClearOtherPlayerList, false);
    }

    public void Clear()
    {
        Send.UnregisterMsg(SendType.ReturnCity, OnReturnCity);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 52, OnGetOtherPlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 5, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 17, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 33, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 113, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 2, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 6, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 8, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, NeedClearOtherPlayerList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 64, NeedClearOtherPlayerList);
    }

    private void OnReturnCity(object[] _objs)
    {
        allServerTeam.Clear();
        allServerPlayer.Clear();
    }

    /// <summary>
    /// Returns the requested team when it is cached. If that team type is missing and _ignoreEmpty
    /// is false, it falls back to the first team the player's dictionary enumerates, and returns
    /// null only if that dictionary is empty; with _ignoreEmpty true, a missing type gives null. An
    /// unknown server or character also gives null.
    /// </summary>
    public CardTeamData GetCardTeamData(int _serverId, long _cid, TeamType _teamType, bool _ignoreEmpty = false)
    {
        Dictionary<long, Dictionary<TeamType, CardTeamData>> serverTeamDic = null;
        Dictionary<TeamType, CardTeamData> teamDic = null;
        if (allServerTeam.TryGetValue(_serverId, out serverTeamDic) && serverTeamDic.TryGetValue(_cid, out teamDic))
        {
            CardTeamData _data = null;
            teamDic.TryGetValue(_teamType, out _data);
            if (!_ignoreEmpty && _data == null)
            {
                foreach (CardTeamData teamData in teamDic.Values)
                {
                    return teamData;
                }
            }
            return _data;
        }
        return null;
    }

    /// <summary>
    /// Returns null when either the server or the character has no entry.
    /// </summary>
    public ArenaFightInfo GetArenaInfo(int serverId, long _cid)
    {
        Dictionary<long, ArenaFightInfo> serverPlayerDic = null;
        ArenaFightInfo _tmep = null;
        if (allServerPlayer.TryGetValue(serverId, out serverPlayerDic))
        {
            serverPlayerDic.TryGetValue(_cid, out _tmep);
        }
        return _tmep;
    }

    /// <summary>
    /// Packet content is ignored; the packet's arrival alone wipes both caches.
    /// </summary>
    private void NeedClearOtherPlayerList(NetworkPacket _msg)
    {
        allServerTeam.Clear();
        allServerPlayer.Clear();
    }

    public void Send_QueryOtherPlayerInfo(int _serverId, long _cid, TeamType _teamType)
    {
        // Arguments go to the packet builder in character, team, server order, with the team type
        // sent as its integer value; this goes through Launch.session, not the Session.session
        // that the mail and recycle managers use.
        Launch.session.Send(make_C0634_QueryArenaTeamInfo.Make(_cid, (int)_teamType, _serverId));
    }

    public void Send_FriendFightNum(bool _isFight)
    {
        Launch.session.Send(make_C0536_FriendFightNum.Make(_isFight));
    }
}
