using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RichRiskReward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRichRiskReward : RefBase
{
    public int ID;
    public int RewardId;
    public int MinLevel;
    public int MaxLevel;
    public List<int> PrizeList;
    public List<int> PrizeMaxList;
    public List<int> PrizeMinList;

    public static Dictionary<int, RefRichRiskReward> richRiskReward = new Dictionary<int, RefRichRiskReward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        RewardId = GetInt("RewardId");
        MinLevel = GetInt("MinLevel");
        MaxLevel = GetInt("MaxLevel");
        ID = GetInt("ID");
        PrizeList = GetList<int>("PrizeList", typeof(int));
        PrizeMaxList = GetList<int>("PrizeMaxList", typeof(int));
        PrizeMinList = GetList<int>("PrizeMinList", typeof(int));
    }

    /// <summary>
    /// The end reward of chapter reward group _rewardId for a team of level _teamLevel (the row
    /// whose MinLevel..MaxLevel holds it; MaxLevel 0 means no upper bound).
    /// </summary>
    public static RefRichRiskReward GetNodeReward(int _rewardId, int _teamLevel)
    {
        foreach (RefRichRiskReward r in richRiskReward.Values)
        {
            if (r.RewardId == _rewardId && _teamLevel >= r.MinLevel && (r.MaxLevel == 0 || _teamLevel <= r.MaxLevel))
                return r;
        }
        return null;
    }
}
