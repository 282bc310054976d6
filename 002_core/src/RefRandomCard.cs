using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomCard table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomCard : RefBase
{
    public int ID;
    public int OneCost;
    public int TenCost;
    public int CostItemID;
    public int FreeTimes;
    public int ExtraExpDust;

    public static Dictionary<int, RefRandomCard> randomCard = new Dictionary<int, RefRandomCard>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        OneCost = GetInt("OneCost");
        TenCost = GetInt("TenCost");
        CostItemID = GetInt("CostItemID");
        FreeTimes = GetInt("FreeTimes");
        ExtraExpDust = GetInt("ExtraExpDust");
    }

    public static RefRandomCard GetRandomCardInfo(int _arg0)
    {
        RefRandomCard _ref = null;
        randomCard.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
