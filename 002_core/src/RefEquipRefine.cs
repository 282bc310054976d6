using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipRefine table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipRefine : RefBase
{
    public int ID;
    public List<int> BaseValue;
    public List<int> UpValue;
    public int NextId;

    public static Dictionary<int, RefEquipRefine> equipRefine = new Dictionary<int, RefEquipRefine>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        BaseValue = GetList<int>("BaseValue", typeof(int));
        UpValue = GetList<int>("UpValue", typeof(int));
        NextId = GetInt("NextId");
    }

    public static RefEquipRefine GetRef(int _arg0)
    {
        RefEquipRefine _ref = null;
        equipRefine.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public List<RewardStruct> GetCostItems()
    {
        return new List<RewardStruct>();
    }

    public int GetCostCount(int _arg0)
    {
        return 0;
    }
}
