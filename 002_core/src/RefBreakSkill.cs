using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BreakSkill table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBreakSkill : RefBase
{
    public int ID;
    public int ExtraSkill;
    public List<int> CostItemList;
    public List<int> CostCountList;

    public static Dictionary<int, RefBreakSkill> breakSkill = new Dictionary<int, RefBreakSkill>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        ExtraSkill = GetInt("ExtraSkill");
        CostItemList = GetList<int>("CostItemList", typeof(int));
        CostCountList = GetList<int>("CostCountList", typeof(int));
    }

    public static RefBreakSkill GetBreakSkill(int _arg0, int _arg1)
    {
        RefBreakSkill _ref = null;
        breakSkill.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
