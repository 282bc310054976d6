using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RichRiskReward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRichRiskReward : RefBase
{
    public int ID;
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
        ID = GetInt("ID");
        PrizeList = GetList<int>("PrizeList", typeof(int));
        PrizeMaxList = GetList<int>("PrizeMaxList", typeof(int));
        PrizeMinList = GetList<int>("PrizeMinList", typeof(int));
    }

    public static RefRichRiskReward GetNodeReward(int _arg0, int _arg1)
    {
        RefRichRiskReward _ref = null;
        richRiskReward.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
