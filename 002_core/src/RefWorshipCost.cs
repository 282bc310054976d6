using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WorshipCost table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWorshipCost : RefBase
{
    public int ID;
    public int MinVipLevel;
    public int Money;
    public int Crystal;
    public int RewardActivity;
    public string RewardList;

    public static Dictionary<int, RefWorshipCost> worshipCost = new Dictionary<int, RefWorshipCost>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        MinVipLevel = GetInt("MinVipLevel");
        Money = GetInt("Money");
        Crystal = GetInt("Crystal");
        RewardActivity = GetInt("RewardActivity");
        RewardList = GetString("RewardList");
    }
}
