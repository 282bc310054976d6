using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EndlessLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEndlessLevel : RefBase
{
    public int LevelID;
    public int ID;
    public int Group;
    public List<int> ConditionIDList;
    public bool IsBoss;
    public string GroupName;

    public static Dictionary<int, RefEndlessLevel> endlessLevels = new Dictionary<int, RefEndlessLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        LevelID = GetInt("LevelID");
        ID = GetInt("ID");
        Group = GetInt("Group");
        ConditionIDList = GetList<int>("ConditionIDList", typeof(int));
        IsBoss = GetBool("IsBoss");
        GroupName = GetString("GroupName");
    }

    public static RefEndlessLevel GetRef(int _arg0)
    {
        RefEndlessLevel _ref = null;
        endlessLevels.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static bool IsLastLayer(int _arg0)
    {
        return false;
    }

    public static RefEndlessLevel Get(int _arg0)
    {
        RefEndlessLevel _ref = null;
        endlessLevels.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static void GetEndlessType(int _arg0, int _arg1)
    {
    }

    public static bool GetIsSingular(int _arg0, int _arg1)
    {
        return false;
    }

    public List<RefEndlessStarSkill> GetBuffList(int _arg0)
    {
        return new List<RefEndlessStarSkill>();
    }
}
