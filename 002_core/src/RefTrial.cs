using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Trial table, keyed by ID (the trial type, a TrialLevelType value): the levels of
/// its difficulties in order and the reward shown for it.
/// </summary>
public class RefTrial : RefBase
{
    public int ID;
    public List<int> LevelIDList = new List<int>();
    public int RewardID;

    public static Dictionary<int, RefTrial> trial = new Dictionary<int, RefTrial>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        LevelIDList = GetList<int>("LevelIDList", typeof(int));
        RewardID = GetInt("RewardID");
    }

    public static RefTrial GetRef(int _id)
    {
        RefTrial result;
        trial.TryGetValue(_id, out result);
        return result;
    }
}
