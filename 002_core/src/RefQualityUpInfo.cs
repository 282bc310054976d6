using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the QualityUpInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefQualityUpInfo : RefBase
{
    public int ID;
    public int StarLevel;
    public int QualityLevel;
    public int EvolutionStoneCount;
    public int GoldCount;

    public static Dictionary<int, RefQualityUpInfo> qualityUpInfo = new Dictionary<int, RefQualityUpInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        StarLevel = GetInt("StarLevel");
        QualityLevel = GetInt("QualityLevel");
        EvolutionStoneCount = GetInt("EvolutionStoneCount");
        GoldCount = GetInt("GoldCount");
    }

    public static RefQualityUpInfo GetQualityUpInfo(int _arg0)
    {
        RefQualityUpInfo _ref = null;
        qualityUpInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
