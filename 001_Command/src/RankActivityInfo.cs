/*
 * Holds one ranking competition as the server sent it. SetData copies the times, the title and the
 * player's own rank and score, then rebuilds the ranking rows and the rank-range rewards from
 * scratch.
 */
using System.Collections.Generic;

/// <summary>
/// A ranking competition (level or fight power): its time, the ranking, the player's rank and
/// the rewards of each rank range.
/// </summary>
public class RankActivityInfo
{
    public int beginTime;
    public int endTime;
    public string title = string.Empty;
    public int myRank;
    public long myScore;
    public List<ArenaOpponentInfo> rankList = new List<ArenaOpponentInfo>();
    public List<RankRewardInfo> rewardList = new List<RankRewardInfo>();

    public void SetData(c2g.S_CompetitionInfo.data _data)
    {
        beginTime = _data.beginTime;
        endTime = _data.endTime;
        title = _data.title;
        myRank = _data.myRank;
        myScore = _data.myScore;
        // Both lists are cleared before refilling, so calling SetData again replaces the previous
        // ranking instead of appending to it.
        rankList.Clear();
        for (int i = 0; i < _data.rankList.Count; i++)
        {
            core.ActivityRankPlayer.data d = _data.rankList[i];
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.cid = d.cid;
            info.name = d.name;
            info.icon = d.icon;
            info.ranking = d.rank;
            info.score = d.score;
            info.teamLevel = d.teamLv;
            info.fightPower = d.fightPower;
            info.guildName = d.guildName;
            // A row is marked as the player's own when its cid equals the id of the local player's
            // info.
            info.isSelf = d.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
            rankList.Add(info);
        }
        rewardList.Clear();
        for (int i = 0; i < _data.rewardList.Count; i++)
        {
            RankRewardInfo reward = new RankRewardInfo();
            reward.SetData(_data.rewardList[i]);
            rewardList.Add(reward);
        }
    }
}
