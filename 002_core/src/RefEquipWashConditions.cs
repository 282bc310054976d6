using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipWashConditions table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipWashConditions : RefBase
{
    public int ID;
    public int VipLevel;
    public int TeamLevel;
    public List<int> Qualities;

    public static Dictionary<int, RefEquipWashConditions> equipWashConditions = new Dictionary<int, RefEquipWashConditions>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        VipLevel = GetInt("VipLevel");
        TeamLevel = GetInt("TeamLevel");
        Qualities = GetList<int>("Qualities", typeof(int));
    }

    public static RefEquipWashConditions GetEquipWashConditions(int _arg0)
    {
        RefEquipWashConditions _ref = null;
        equipWashConditions.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
