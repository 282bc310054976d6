using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The treasure search (maze): the player's search state (mazeInfo: current level, energy, chest
/// state; null until the server has sent it), the levels of the current maze in order, and the
/// prizes of the last chest opened. The handlers are registered first, so the windows' handlers of
/// the same replies read the new state.
/// </summary>
public class MazeMgr : PluginSingleton<MazeMgr>
{
    public core.SearchLevelInfo.info mazeInfo;
    public List<MazeLevelInfo> levelInfos = new List<MazeLevelInfo>();
    public List<RewardStruct> bigRewardList = new List<RewardStruct>();
    public List<RewardStruct> smallRewardList = new List<RewardStruct>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 3, S1903_SearchLevel_FetchBigTreasure, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 4, S1904_SearchLevel_FetchSmallTreasure, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 5, S1905_SearchLevel_PlayerInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 6, S1906_SearchLevel_LevelInfo, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 3, S1903_SearchLevel_FetchBigTreasure);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 4, S1904_SearchLevel_FetchSmallTreasure);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 5, S1905_SearchLevel_PlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 6, S1906_SearchLevel_LevelInfo);
        ClearCached();
    }

    /// <summary>
    /// Forgets the cached search state (another account or server); the handlers stay.
    /// </summary>
    public void ClearCached()
    {
        mazeInfo = null;
        levelInfos.Clear();
        bigRewardList.Clear();
        smallRewardList.Clear();
    }

    /// <summary>
    /// The level at place _pos of the maze (its order); null when there is none.
    /// </summary>
    public MazeLevelInfo GetMonsterInfo(int _pos)
    {
        for (int i = 0; i < levelInfos.Count; i++)
        {
            if (levelInfos[i].order == _pos)
            {
                return levelInfos[i];
            }
        }
        return null;
    }

    #region 接收消息

    void S1903_SearchLevel_FetchBigTreasure(NetworkPacket _msg)
    {
        S_SearchLevel_FetchBigTreasure.data data = _msg.GetPacketData<S_SearchLevel_FetchBigTreasure.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.GENERIC_SUCCESS)
        {
            bigRewardList = RefReward.GetRewardList(data.prizeList);
        }
    }

    void S1904_SearchLevel_FetchSmallTreasure(NetworkPacket _msg)
    {
        S_SearchLevel_FetchSmallTreasure.data data = _msg.GetPacketData<S_SearchLevel_FetchSmallTreasure.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.GENERIC_SUCCESS)
        {
            smallRewardList = RefReward.GetRewardList(data.prizeList);
        }
    }

    void S1905_SearchLevel_PlayerInfo(NetworkPacket _msg)
    {
        S_SearchLevel_PlayerInfo.data data = _msg.GetPacketData<S_SearchLevel_PlayerInfo.data>();
        if (data.info != null)
        {
            mazeInfo = data.info;
        }
    }

    /// <summary>
    /// The levels of the maze, kept in their order (levelInfos[pos] is the level at place pos);
    /// each level's monsters by wave and all together.
    /// </summary>
    void S1906_SearchLevel_LevelInfo(NetworkPacket _msg)
    {
        S_SearchLevel_LevelInfo.data data = _msg.GetPacketData<S_SearchLevel_LevelInfo.data>();
        levelInfos.Clear();
        for (int i = 0; i < data.levels.Count; i++)
        {
            core.SearchLevelInfo.levelInfo level = data.levels[i];
            MazeLevelInfo info = new MazeLevelInfo();
            info.refId = level.refId;
            info.order = level.order;
            info.isSearched = level.isSearched;
            info.isCleared = level.isCleared;
            info.curHp = level.curHp;
            info.totalHp = level.totalHp;
            for (int j = 0; j < level.mobs.Count; j++)
            {
                GuildLevelMobInfo mob = new GuildLevelMobInfo();
                RefRefreshMob.refreshMob.TryGetValue(level.mobs[j].refreshId, out mob.refreshData);
                mob.mobData = mob.refreshData != null && mob.refreshData.MobID != null && mob.refreshData.MobID.Count > 0 ? RefCard.GetCardData(mob.refreshData.MobID[0]) : null;
                mob.curHp = level.mobs[j].curHp;
                mob.maxHp = level.mobs[j].maxHp;
                int wave = mob.refreshData != null ? mob.refreshData.CreatWave : 0;
                if (!info.mobList.ContainsKey(wave))
                {
                    info.mobList[wave] = new List<GuildLevelMobInfo>();
                }
                info.mobList[wave].Add(mob);
                info.allMoblist.Add(mob);
            }
            levelInfos.Add(info);
        }
        levelInfos.Sort((a, b) => a.order.CompareTo(b.order));
    }

    #endregion

    #region 发送消息

    public void Send_C1901_SearchLevel_OpenNewLevel()
    {
        Launch.session.Send(make_C1901_SearchLevel_OpenNewLevel.Make());
    }

    public void Send_C1902_SearchLevel_OpenSmallLevel(int _levelId)
    {
        Launch.session.Send(make_C1902_SearchLevel_OpenSmallLevel.Make(_levelId));
    }

    public void Send_C1903_SearchLevel_FetchBigTreasure(int _palaceId)
    {
        Launch.session.Send(make_C1903_SearchLevel_FetchBigTreasure.Make(_palaceId));
    }

    public void Send_C1904_SearchLevel_FetchSmallTreasure(int _palaceId, int _pos)
    {
        Launch.session.Send(make_C1904_SearchLevel_FetchSmallTreasure.Make(_palaceId, _pos));
    }

    public void Send_C1905_SearchLevel_PlayerInfo()
    {
        Launch.session.Send(make_C1905_SearchLevel_PlayerInfo.Make());
    }

    public void Send_C1906_SearchLevel_LevelInfo()
    {
        Launch.session.Send(make_C1906_SearchLevel_LevelInfo.Make());
    }

    /// <summary>
    /// Tells the server the search screen was shown (clears the after-fight flag isFlash).
    /// </summary>
    public void Send_C1909_SearchLevel_OpenPanel()
    {
        Launch.session.Send(make_C1909_SearchLevel_OpenPanel.Make());
    }

    #endregion
}
