using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipWashUpLimit table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipWashUpLimit : RefBase
{
    public int ID;
    public int Uplimit;

    public static Dictionary<int, RefEquipWashUpLimit> equipWashUpLimit = new Dictionary<int, RefEquipWashUpLimit>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Uplimit = GetInt("Uplimit");
    }

    public static RefEquipWashUpLimit GetEquipWashUpLimit(int _arg0, int _arg1)
    {
        RefEquipWashUpLimit _ref = null;
        equipWashUpLimit.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
