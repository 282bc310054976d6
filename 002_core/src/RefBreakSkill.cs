using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BreakSkill table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBreakSkill : RefBase
{
    public int ID;
    public int SkillID;
    public int BreakLevel;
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
        SkillID = GetInt("SkillID");
        BreakLevel = GetInt("BreakLevel");
        ExtraSkill = GetInt("ExtraSkill");
        CostItemList = GetList<int>("CostItemList", typeof(int));
        CostCountList = GetList<int>("CostCountList", typeof(int));
    }

    /// <summary>
    /// Break level _breakLevel of skill _skillId, or null.
    /// </summary>
    public static RefBreakSkill GetBreakSkill(int _skillId, int _breakLevel)
    {
        foreach (RefBreakSkill r in breakSkill.Values)
        {
            if (r.SkillID == _skillId && r.BreakLevel == _breakLevel)
                return r;
        }
        return null;
    }
}
