using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Decomposition table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefDecomposition : RefBase
{
    public int ID;
    public int DcCost;

    public static Dictionary<int, RefDecomposition> decomposition = new Dictionary<int, RefDecomposition>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        DcCost = GetInt("DcCost");
    }

    public static RefDecomposition GetRef(int _arg0)
    {
        RefDecomposition _ref = null;
        decomposition.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Gold that decomposing costs.
    /// </summary>
    public int GetDcCost()
    {
        return DcCost;
    }
}
