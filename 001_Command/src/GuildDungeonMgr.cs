using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The guild dungeons, filled by the dungeon list reply and its updates (main id 16, subs 160 and
/// 161), their levels (subs 165 and 166) and the damage rank of a boss level (sub 170); the dungeon
/// windows register the same ids and read the caches after these handlers.
/// </summary>
public class GuildDungeonMgr : PluginSingleton<GuildDungeonMgr>
{
    public List<GuildDungeonInfo> dungeonList = new List<GuildDungeonInfo>();
    /// <summary>Runs (one-shot delegates once) each time the dungeon list arrives.</summary>
    public List<EventDelegate> DungeonListCall = new List<EventDelegate>();
    /// <summary>Runs (one-shot delegates once) each time the levels of a dungeon arrive.</summary>
    public List<EventDelegate> DungeonLevelCall = new List<EventDelegate>();
    /// <summary>The players by damage done to the boss level last asked about.</summary>
    public List<ArenaOpponentInfo> damageRank = new List<ArenaOpponentInfo>();

    /// <summary>The levels known so far, by GuildDungeonLevel id.</summary>
    Dictionary<int, GuildLevelInfo> levelList = new Dictionary<int, GuildLevelInfo>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 160, S10a0_QueryGuildDungeonList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 161, S10a1_UpdateGuildDungeon, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 165, S10a5_QueryGuildLevelList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 166, S10a6_UpdateGuildLevel, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 170, S10aa_QueryDungeonLevelRank, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 160, S10a0_QueryGuildDungeonList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 161, S10a1_UpdateGuildDungeon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 165, S10a5_QueryGuildLevelList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 166, S10a6_UpdateGuildLevel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 170, S10aa_QueryDungeonLevelRank);
        dungeonList.Clear();
        DungeonListCall.Clear();
        DungeonLevelCall.Clear();
        damageRank.Clear();
        levelList.Clear();
    }

    public GuildDungeonInfo GetDungeonInfo(int _refId)
    {
        for (int i = 0; i < dungeonList.Count; i++)
        {
            if (dungeonList[i].refId == _refId)
            {
                return dungeonList[i];
            }
        }
        return null;
    }

    /// <summary>An opened dungeon is not cleared yet.</summary>
    public bool HasDungeonToFight()
    {
        for (int i = 0; i < dungeonList.Count; i++)
        {
            if (dungeonList[i].state == GuildDungeonState.GDS_ACTIVE && dungeonList[i].progress < 10000)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The level (null until the levels of its dungeon came).</summary>
    public GuildLevelInfo GetDungeonLevelInfo(int _levelId)
    {
        GuildLevelInfo info;
        levelList.TryGetValue(_levelId, out info);
        return info;
    }

    /// <summary>
    /// The dungeon is unlocked: the player's team level reaches its need and the dungeon before it
    /// has had its boss killed. With _showTip the reason it is locked is shown.
    /// </summary>
    public bool CheckDungeonUnlock(GuildDungeonInfo _info, bool _showTip)
    {
        if (_info == null || _info.dungeonData == null)
        {
            return false;
        }
        GuildDungeonInfo preDungeon = GetDungeonInfo(_info.dungeonData.PreDungeonID);
        if (preDungeon != null && preDungeon.killBossTimes <= 0)
        {
            if (_showTip)
            {
                GameMessage.ShowMessage("LockedGuildDungeon", preDungeon.dungeonData != null ? preDungeon.dungeonData.GetName() : string.Empty);
            }
            return false;
        }
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel < _info.dungeonData.NeedLevel)
        {
            if (_showTip)
            {
                GameMessage.ShowMessage("LowPlayerLevel", _info.dungeonData.NeedLevel);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// A player is fighting in one of the dungeon's levels. With _showTip that is shown.
    /// </summary>
    public bool CheckDungeonFighting(GuildDungeonInfo _info, bool _showTip)
    {
        if (_info == null || _info.dungeonData == null)
        {
            return false;
        }
        List<int> levelIds = new List<int>(_info.dungeonData.NormalLevelIDList);
        levelIds.Add(_info.dungeonData.BossLevelID);
        for (int i = 0; i < levelIds.Count; i++)
        {
            GuildLevelInfo level = GetDungeonLevelInfo(levelIds[i]);
            if (level != null && level.state == GuildLevelState.GLS_FIGHTING)
            {
                if (_showTip)
                {
                    GameMessage.ShowMessage("GuildDungeonFighting");
                }
                return true;
            }
        }
        return false;
    }

    public void Send_QueryGuildDungeonList()
    {
        Session.session.Send(make_C10a0_QueryGuildDungeonList.Make());
    }

    /// <summary>Asks for the levels of the dungeon (its GuildDungeon id).</summary>
    public void Send_QueryGuildLevelList(int _dungeonId)
    {
        Session.session.Send(make_C10a5_QueryGuildLevelList.Make(_dungeonId));
    }

    public void Send_QueryGuildLevelInfo(int _levelId)
    {
        Session.session.Send(make_C10a6_QueryGuildLevelInfo.Make(_levelId));
    }

    public void Send_QueryDungeonLevelRank(int _levelId)
    {
        Session.session.Send(make_C10aa_QueryDungeonLevelRank.Make(_levelId));
    }

    /// <summary>Opens the closed dungeon, or restarts the open one, for the guild's donation.</summary>
    public void Send_RestartGuildDungeo(int _dungeonId)
    {
        Session.session.Send(make_C10b0_RestartGuildDungeon.Make(_dungeonId));
    }

    public void Send_EnterGuildLevel(int _levelId)
    {
        Session.session.Send(make_C10b1_EnterGuildLevel.Make(_levelId));
    }

    /// <summary>Gives the level up without fighting (the prepare time is over or the player left).</summary>
    public void Send_ExitGuildLevel(int _levelId)
    {
        Session.session.Send(make_C10b2_ExitGuildLevel.Make(_levelId));
    }

    void S10a0_QueryGuildDungeonList(NetworkPacket _msg)
    {
        S_QueryGuildDungeonList.data data = _msg.GetPacketData<S_QueryGuildDungeonList.data>();
        dungeonList.Clear();
        for (int i = 0; i < data.dungeonList.Count; i++)
        {
            GuildDungeonInfo info = new GuildDungeonInfo();
            info.SetData(data.dungeonList[i]);
            dungeonList.Add(info);
        }
        EventDelegate.Execute(DungeonListCall);
    }

    /// <summary>An update changes the dungeon in place (or adds it), so windows holding it see the new values.</summary>
    void S10a1_UpdateGuildDungeon(NetworkPacket _msg)
    {
        S_UpdateGuildDungeon.data data = _msg.GetPacketData<S_UpdateGuildDungeon.data>();
        if (data.guildDungeon == null)
        {
            return;
        }
        GuildDungeonInfo info = GetDungeonInfo(data.guildDungeon.refId);
        if (info == null)
        {
            info = new GuildDungeonInfo();
            dungeonList.Add(info);
        }
        info.SetData(data.guildDungeon);
    }

    void S10a5_QueryGuildLevelList(NetworkPacket _msg)
    {
        S_QueryGuildLevelList.data data = _msg.GetPacketData<S_QueryGuildLevelList.data>();
        for (int i = 0; i < data.levelList.Count; i++)
        {
            UpdateLevel(data.levelList[i]);
        }
        EventDelegate.Execute(DungeonLevelCall);
    }

    /// <summary>A level changes in place (or is added), so windows holding it see the new values.</summary>
    void S10a6_UpdateGuildLevel(NetworkPacket _msg)
    {
        S_UpdateGuildLevel.data data = _msg.GetPacketData<S_UpdateGuildLevel.data>();
        if (data.level != null)
        {
            UpdateLevel(data.level);
        }
    }

    void UpdateLevel(core.GuildLevelInfo.data _data)
    {
        GuildLevelInfo level;
        if (!levelList.TryGetValue(_data.levelId, out level))
        {
            level = new GuildLevelInfo();
            levelList.Add(_data.levelId, level);
        }
        level.SetData(_data);
    }

    void S10aa_QueryDungeonLevelRank(NetworkPacket _msg)
    {
        S_QueryDungeonLevelRank.data data = _msg.GetPacketData<S_QueryDungeonLevelRank.data>();
        damageRank.Clear();
        for (int i = 0; i < data.rankList.Count; i++)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.rankList[i]);
            damageRank.Add(info);
        }
        damageRank.Sort(ArenaOpponentInfo.Sort);
    }
}
