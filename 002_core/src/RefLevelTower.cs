using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the LevelTower table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLevelTower : RefBase
{
    public int MonsterLevel;
    public int LevelID;
    public int Reward;
    public List<int> ConditionIDList;
    public int ID;
    public int Group;
    public bool IsBoss;
    public int ShowLevel;
    public int ActivityCount;

    public static Dictionary<int, RefLevelTower> towerLevels = new Dictionary<int, RefLevelTower>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        MonsterLevel = GetInt("MonsterLevel");
        LevelID = GetInt("LevelID");
        Reward = GetInt("Reward");
        ConditionIDList = GetList<int>("ConditionIDList", typeof(int));
        ID = GetInt("ID");
        Group = GetInt("Group");
        IsBoss = GetBool("IsBoss");
        ShowLevel = GetInt("ShowLevel");
        ActivityCount = GetInt("ActivityCount");
    }

    public static RefLevelTower GetRef(int _arg0)
    {
        RefLevelTower _ref = null;
        towerLevels.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static bool IsLastLayer(int _arg0)
    {
        return false;
    }

    public static RefLevelTower Get(int _arg0)
    {
        RefLevelTower _ref = null;
        towerLevels.TryGetValue(_arg0, out _ref);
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
