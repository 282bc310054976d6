using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TrialStarAddition table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTrialStarAddition : RefBase
{
    public int ID;

    public static Dictionary<int, RefTrialStarAddition> trialStarAddition = new Dictionary<int, RefTrialStarAddition>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static int GetHeroStarAddtion(int _arg0)
    {
        return 0;
    }
}
