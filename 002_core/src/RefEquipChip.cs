using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipChip table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipChip : RefBase
{
    public int EquipID;
    public int ChipCount;
    public int ID;
    public int SoulStone;
    public int CostGold;
    public int Quality;
    public string Icon;
    public string Name;
    public string Description;

    public static Dictionary<int, RefEquipChip> equipChip = new Dictionary<int, RefEquipChip>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Name = GetString("Name");
        EquipID = GetInt("EquipID");
        ChipCount = GetInt("ChipCount");
        ID = GetInt("ID");
        SoulStone = GetInt("SoulStone");
        CostGold = GetInt("CostGold");
        Quality = GetInt("Quality");
        Icon = GetString("Icon");
    }

    public static RefEquipChip GetRef(int _arg0)
    {
        RefEquipChip _ref = null;
        equipChip.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// The chip row that merges into equipment _equipId, or null.
    /// </summary>
    public static RefEquipChip GetEquipChipByEquipId(int _equipId)
    {
        foreach (RefEquipChip r in equipChip.Values)
        {
            if (r.EquipID == _equipId)
                return r;
        }
        return null;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }
}
