using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipUp table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipUp : RefBase
{
    public int ID;
    public int CostGold;

    public static Dictionary<int, RefEquipUp> equipUp = new Dictionary<int, RefEquipUp>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        CostGold = GetInt("CostGold");
    }

    public static RefEquipUp GetRefEquipUp(int _arg0)
    {
        RefEquipUp _ref = null;
        equipUp.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
