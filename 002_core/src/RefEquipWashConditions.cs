using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipWashConditions table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// A row says what a wash type (WashType) requires: VIP level, team level and the equipment qualities it may wash.
/// </summary>
public class RefEquipWashConditions : RefBase
{
    public int ID;
    public EquipWashType WashType;
    public int VipLevel;
    public int TeamLevel;
    public List<CardQuality_Type> Qualities;

    public static Dictionary<int, RefEquipWashConditions> equipWashConditions = new Dictionary<int, RefEquipWashConditions>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        WashType = (EquipWashType)(int)GetEnum("WashType", typeof(EquipWashType));
        VipLevel = GetInt("VipLevel");
        TeamLevel = GetInt("TeamLevel");
        Qualities = GetList<CardQuality_Type>("Qualities", typeof(CardQuality_Type));
    }

    /// <summary>
    /// The conditions row of the wash type, or null when the type has none.
    /// </summary>
    public static RefEquipWashConditions GetEquipWashConditions(EquipWashType _washType)
    {
        foreach (RefEquipWashConditions r in equipWashConditions.Values)
        {
            if (r.WashType == _washType)
                return r;
        }
        return null;
    }
}
