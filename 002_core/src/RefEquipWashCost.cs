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
    public EquipWashType WashType;
    public int CostItemNum;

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
        WashType = (EquipWashType)(int)GetEnum("WashType", typeof(EquipWashType));
        CostItemNum = GetInt("CostItemNum");
    }

    /// <summary>
    /// The cost row of the wash type, or null.
    /// </summary>
    public static RefEquipWashCost GetEquipWashCost(EquipWashType _washType)
    {
        foreach (RefEquipWashCost r in eqwashcost.Values)
        {
            if (r.WashType == _washType)
                return r;
        }
        return null;
    }

    /// <summary>
    /// Wash items one roll of this type uses (column CostItemNum).
    /// </summary>
    public int GetCostItemNum()
    {
        return CostItemNum;
    }
}
