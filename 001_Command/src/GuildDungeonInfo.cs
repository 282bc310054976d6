using System;

/// <summary>
/// One dungeon of the player's guild (GuildDungeonMgr.dungeonList): its state, its progress in
/// 1/10000 (10000 is cleared), the restarts used today, the times its boss was killed, its table
/// row and when an opened run expires.
/// </summary>
public class GuildDungeonInfo
{
    public int refId;
    public GuildDungeonState state;
    public int progress;
    public int todayRefreshTimes;
    public int killBossTimes;
    public RefGuildDungeon dungeonData;
    public DateTime expireTime = DateTime.Now;

    public void SetData(core.GuildDungeonInfo.data _data)
    {
        refId = _data.refId;
        state = (GuildDungeonState)_data.state;
        progress = _data.progress;
        todayRefreshTimes = _data.todayRefreshTimes;
        killBossTimes = _data.killBossTimes;
        dungeonData = RefGuildDungeon.GetRef(refId);
        expireTime = DateTime.Now.AddSeconds(_data.remainTime);
    }
}
