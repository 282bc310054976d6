using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipWashCost table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipWashCost : RefBase
{
    public int ID;
    public int Gold;
    public int Crystal;
    public int WashType;

    public static Dictionary<int, RefEquipWashCost> eqwashcost = new Dictionary<int, RefEquipWashCost>();

    public static int Sort(RefEquipWashCost a, RefEquipWashCost b)
    {
        return a.ID.CompareTo(b.ID);
    }

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Gold = GetInt("Gold");
        Crystal = GetInt("Crystal");
        WashType = GetInt("WashType");
    }

    public static RefEquipWashCost GetEquipWashCost(int _arg0)
    {
        RefEquipWashCost _ref = null;
        eqwashcost.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public int GetCostItemNum()
    {
        return 0;
    }
}
