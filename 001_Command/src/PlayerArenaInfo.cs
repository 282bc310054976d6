using System;

/// <summary>
/// The player's own state in the ranked arena: score and ranking, streaks, today's fight and reset
/// counts, and when the fight cooldown and the fight count recovery end.
/// </summary>
public class PlayerArenaInfo : ArenaInfo
{
    public int ranking;
    public int rowWin;
    public int totalWin;
    public int todayFightCount;
    public int todayResetCDCounts;
    public int todayResetFightCountTimes;
    /// <summary>End of the fight cooldown.</summary>
    public DateTime completeTime = DateTime.Now;
    /// <summary>When the next fight count is recovered.</summary>
    public DateTime completeRecoverTime = DateTime.Now;

    public void SetData(c2g.S_QueryPlayerArenaInfo.data _data, string _name, int _teamLevel, int _vipLevel, int _borderId)
    {
        cid = _data.cId;
        // The player's own server, as the honor arena's info names it (the war final's fight tells its winner by both).
        serverId = PluginSingleton<PlayerInforMgr>.Instance.selectServer;
        name = _name;
        teamLevel = _teamLevel;
        vipLevel = _vipLevel;
        borderId = _borderId;
        score = _data.score;
        ranking = _data.ranking;
        rowWin = _data.rowWin;
        totalWin = _data.totalWin;
        todayFightCount = _data.todayFightCount;
        todayResetCDCounts = _data.todayResetCDCounts;
        todayResetFightCountTimes = _data.todayResetFightCountTimes;
        completeTime = TimeUtil.FromUTC(_data.completeTime * 1000L);
        completeRecoverTime = TimeUtil.FromUTC(_data.completeRecoverTime * 1000L);
        isSelf = IsSelf();
    }
}
