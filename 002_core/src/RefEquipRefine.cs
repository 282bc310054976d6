using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipRefine table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// CostItemList (RefUniformItem ids) and CostCountList are what refining to this row costs.
/// </summary>
public class RefEquipRefine : RefBase
{
    public int ID;
    public List<int> BaseValue;
    public List<int> UpValue;
    public int NextId;
    public List<int> CostItemList;
    public List<int> CostCountList;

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
        CostItemList = GetList<int>("CostItemList", typeof(int));
        CostCountList = GetList<int>("CostCountList", typeof(int));
    }

    public static RefEquipRefine GetRef(int _arg0)
    {
        RefEquipRefine _ref = null;
        equipRefine.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// The cost lines, a new list each call (callers remove from it).
    /// </summary>
    public List<RewardStruct> GetCostItems()
    {
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < CostItemList.Count; i++)
        {
            RefUniformItem item = RefUniformItem.GetRef(CostItemList[i]);
            if (item == null)
                continue;
            result.Add(new RewardStruct(item, i < CostCountList.Count ? CostCountList[i] : 0));
        }
        return result;
    }

    /// <summary>
    /// Total count of the cost lines left after removing those _remove matches.
    /// </summary>
    public int GetCostCount(System.Predicate<RewardStruct> _remove)
    {
        List<RewardStruct> list = GetCostItems();
        list.RemoveAll(_remove);
        int count = 0;
        foreach (RewardStruct r in list)
            count += r.count;
        return count;
    }
}
