/*
 * Fills the treasure hunt activity from one panel reply. SetData copies the time, title, counts
 * and costs, then rebuilds both reward lists; SetNumAwards rebuilds only the stage rewards and can
 * also be called on its own.
 */
using System.Collections.Generic;

/// <summary>
/// The treasure hunt activity: its time, free hunts left, hunts done and their stage rewards,
/// the rank limit and the rank rewards.
/// </summary>
public class TreasureInfo : ActivityInfo
{
    public int freeNum;
    public int limitNum;
    public int huntedNum;
    public int maxStage;
    public int onceCost;
    public int tenCost;
    public List<StageRewardInfo> numAwards = new List<StageRewardInfo>();
    public List<RankRewardInfo> rankAwards = new List<RankRewardInfo>();

    public void SetData(c2g.S_TreasureHuntPanel.data _data)
    {
        SetTime(_data.beginTime, _data.endTime);
        title = _data.title;
        freeNum = _data.freeNum;
        limitNum = _data.limitNum;
        huntedNum = _data.huntNum;
        maxStage = _data.maxStage;
        onceCost = _data.onceCost;
        tenCost = _data.tenCost;
        SetNumAwards(_data.numAwards);
        // Cleared first so that a repeated panel reply replaces the rank rewards instead of adding
        // to them.
        rankAwards.Clear();
        for (int i = 0; i < _data.rankAwards.Count; i++)
        {
            RankRewardInfo reward = new RankRewardInfo();
            reward.SetData(_data.rankAwards[i]);
            rankAwards.Add(reward);
        }
    }

    public void SetNumAwards(List<core.HuntNumAward.data> _awards)
    {
        // Cleared for the same reason; an empty _awards leaves no stage rewards.
        numAwards.Clear();
        for (int i = 0; i < _awards.Count; i++)
        {
            StageRewardInfo info = new StageRewardInfo();
            info.stage = _awards[i].stage;
            // The server's number is cast straight to FetchStatus, so the two must use the same
            // values.
            info.status = (FetchStatus)_awards[i].status;
            info.rwdItemList = ActivityMgr.ToRewardList(_awards[i].itemList);
            numAwards.Add(info);
        }
    }
}
