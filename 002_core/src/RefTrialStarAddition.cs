using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TrialStarAddition table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTrialStarAddition : RefBase
{
    public int ID;
    public int StarCount;
    public int Addition;

    public static Dictionary<int, RefTrialStarAddition> trialStarAddition = new Dictionary<int, RefTrialStarAddition>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        StarCount = GetInt("StarCount");
        Addition = GetInt("Addition");
    }

    /// <summary>
    /// Bonus (1/100 percent) a team with _totalStar stars gets: the row with the highest
    /// StarCount not above it (0 below the first row).
    /// </summary>
    public static int GetHeroStarAddtion(int _totalStar)
    {
        int best = int.MinValue;
        int addition = 0;
        foreach (RefTrialStarAddition r in trialStarAddition.Values)
        {
            if (r.StarCount <= _totalStar && r.StarCount > best)
            {
                best = r.StarCount;
                addition = r.Addition;
            }
        }
        return addition;
    }
}
