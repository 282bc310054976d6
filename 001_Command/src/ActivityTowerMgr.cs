using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Client-side state of the tower activity (climb tower): the activity's time and bonus card, the
/// player's progress, the event rewards of some floors, and the activity ranking with its rewards.
/// </summary>
public class ActivityTowerMgr : Singleton<ActivityTowerMgr>
{
    /// <summary>
    /// PlayerPrefs key of the last floor group whose completion effect was shown.
    /// </summary>
    public const string TOWERLEVEL_DONE_KEY = "TowerLevelDone";

    /// <summary>
    /// The event rewards of one floor, shown instead of the reward table's.
    /// </summary>
    public class LayerReward
    {
        public int layer;
        public List<RewardStruct> reward = new List<RewardStruct>();
    }

    public core.LevelTowerActivity.data towerInfo = new core.LevelTowerActivity.data();
    /// <summary>Null until the first tower info reply.</summary>
    public TowerLevelInfo progressInfo = null;
    public List<LayerReward> layerRewards = new List<LayerReward>();

    public int myRank = 0;
    public int myScore = 0;
    public List<ArenaOpponentInfo> towerRankList = new List<ArenaOpponentInfo>();
    public List<RankRewardInfo> towerRewards = new List<RankRewardInfo>();

    /// <summary>
    /// Called once when the next tower info reply has been applied.
    /// </summary>
    public Action towerInfoCallBack = null;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 128, OnQueryLevelTowerInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 134, OnQueryLevelTowerRankingList, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 128, OnQueryLevelTowerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 134, OnQueryLevelTowerRankingList);
        towerInfo = new core.LevelTowerActivity.data();
        progressInfo = null;
        layerRewards.Clear();
        myRank = 0;
        myScore = 0;
        towerRankList.Clear();
        towerRewards.Clear();
        towerInfoCallBack = null;
    }

    void OnQueryLevelTowerInfo(NetworkPacket _msg)
    {
        S_QueryLevelTowerInfo.data data = _msg.GetPacketData<S_QueryLevelTowerInfo.data>();
        if (data.towerInfo != null)
        {
            towerInfo = data.towerInfo;
        }
        if (data.progress != null)
        {
            progressInfo = new TowerLevelInfo(data.progress);
        }
        layerRewards.Clear();
        foreach (core.TowerLayerReward.data layerData in data.layerRewards)
        {
            LayerReward layer = new LayerReward();
            layer.layer = layerData.layer;
            layer.reward = ActivityMgr.ToRewardList(layerData.itemList);
            layerRewards.Add(layer);
        }

        if (towerInfoCallBack != null && progressInfo != null)
        {
            Action call = towerInfoCallBack;
            towerInfoCallBack = null;
            call();
        }
    }

    void OnQueryLevelTowerRankingList(NetworkPacket _msg)
    {
        S_QueryLevelTowerRankingList.data data = _msg.GetPacketData<S_QueryLevelTowerRankingList.data>();
        myRank = data.myRank;
        myScore = data.myScore;
        towerRankList.Clear();
        for (int i = 0; i < data.rankList.Count; i++)
        {
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.SetData(data.rankList[i], i + 1);
            towerRankList.Add(info);
        }
        towerRewards.Clear();
        foreach (core.RankAward.data awardData in data.rewards)
        {
            RankRewardInfo info = new RankRewardInfo();
            info.SetData(awardData);
            towerRewards.Add(info);
        }
    }

    public void Send_QueryTowerInfo()
    {
        Session.session.Send(make_C0580_QueryLevelTowerInfo.Make());
    }

    public void Send_QueryEndlessRankingList()
    {
        Session.session.Send(make_C0586_QueryLevelTowerRankingList.Make());
    }
}
