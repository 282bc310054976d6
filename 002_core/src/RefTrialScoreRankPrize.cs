using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TrialScoreRankPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTrialScoreRankPrize : RefBase
{
    public int Gold;
    public int Exp;
    public int ID;
    public int GoldScore;
    public int ExpScore;

    public static Dictionary<int, RefTrialScoreRankPrize> trialScoreRankPrize = new Dictionary<int, RefTrialScoreRankPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Gold = GetInt("Gold");
        Exp = GetInt("Exp");
        ID = GetInt("ID");
        GoldScore = GetInt("GoldScore");
        ExpScore = GetInt("ExpScore");
    }

    public static RefTrialScoreRankPrize GetScoreRewardId(int _arg0)
    {
        RefTrialScoreRankPrize _ref = null;
        trialScoreRankPrize.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
