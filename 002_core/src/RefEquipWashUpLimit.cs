using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipWashUpLimit table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipWashUpLimit : RefBase
{
    public int ID;
    public BuffType BuffType;
    public int Level;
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
        BuffType = (BuffType)(int)GetEnum("BuffType", typeof(BuffType));
        Level = GetInt("Level");
        Uplimit = GetInt("Uplimit");
    }

    /// <summary>
    /// The cap of a washed attribute for an equipment of enhance level _level: the row of that
    /// attribute with the highest Level not above _level (null when there is none).
    /// </summary>
    public static RefEquipWashUpLimit GetEquipWashUpLimit(BuffType _buffType, int _level)
    {
        RefEquipWashUpLimit best = null;
        foreach (RefEquipWashUpLimit r in equipWashUpLimit.Values)
        {
            if (r.BuffType != _buffType || r.Level > _level)
                continue;
            if (best == null || r.Level > best.Level)
                best = r;
        }
        return best;
    }
}
