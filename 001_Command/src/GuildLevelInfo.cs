using System;
using System.Collections.Generic;

/// <summary>
/// A level of a guild dungeon (GuildDungeonMgr.GetDungeonLevelInfo): its table rows, its state and
/// progress (1/10000, 10000 cleared), the player fighting it and until when, and its monsters by
/// refresh group (the waves), with the health they have left.
/// </summary>
public class GuildLevelInfo
{
    public RefGuildDungeonLevel dungeonLevelData;
    public RefLevel levelData;
    public GuildLevelState state = GuildLevelState.GLS_LOCKED;
    public int progress;
    public DateTime dueTime = DateTime.Now;
    public ArenaInfo challenger = new ArenaInfo();
    public Dictionary<int, List<GuildLevelMobInfo>> mobList = new Dictionary<int, List<GuildLevelMobInfo>>();
    /// <summary>The boss level of its dungeon (set by the dungeon window).</summary>
    public bool isBossLevel;

    /// <summary>The health of all its monsters together.</summary>
    public int totalHp
    {
        get
        {
            int total = 0;
            foreach (List<GuildLevelMobInfo> wave in mobList.Values)
            {
                for (int i = 0; i < wave.Count; i++)
                {
                    total += wave[i].maxHp;
                }
            }
            return total;
        }
    }

    public void SetData(core.GuildLevelInfo.data _data)
    {
        dungeonLevelData = RefGuildDungeonLevel.GetRef(_data.levelId);
        levelData = dungeonLevelData != null ? RefLevel.GetRefLevel(dungeonLevelData.LevelID) : null;
        state = (GuildLevelState)_data.state;
        progress = _data.progress;
        dueTime = DateTime.Now.AddSeconds(_data.remainTime);
        challenger = new ArenaInfo();
        if (_data.challenger != null)
        {
            challenger.SetData(_data.challenger.cid, _data.challenger.name, _data.challenger.guildName, _data.challenger.teamLevel, _data.challenger.vipLevel, _data.challenger.icon);
        }
        mobList.Clear();
        for (int i = 0; i < _data.mobList.Count; i++)
        {
            GuildLevelMobInfo mob = new GuildLevelMobInfo();
            mob.SetData(_data.mobList[i]);
            int group = mob.refreshData != null ? mob.refreshData.Group : 0;
            List<GuildLevelMobInfo> wave;
            if (!mobList.TryGetValue(group, out wave))
            {
                wave = new List<GuildLevelMobInfo>();
                mobList.Add(group, wave);
            }
            wave.Add(mob);
        }
    }
}
