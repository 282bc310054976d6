using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Achievement table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAchievement : RefBase
{
    public int ID;
    public string Icon;
    public string AchieveName;
    public int SortID;
    public List<int> FirstArgsList;
    public List<int> SecondArgsList;
    public List<int> ThreeArgsList;
    public List<int> Process;
    public List<int> PrizeIDList;
    public int AchieveType;
    public List<int> ConditionPreLevelId;
    public List<int> ConditionList;
    public TaskType TaskType;
    public int Days;
    public string Description;

    public static Dictionary<int, RefAchievement> achievement = new Dictionary<int, RefAchievement>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        ID = GetInt("ID");
        Icon = GetString("Icon");
        AchieveName = GetString("AchieveName");
        SortID = GetInt("SortID");
        FirstArgsList = GetList<int>("FirstArgsList", typeof(int));
        SecondArgsList = GetList<int>("SecondArgsList", typeof(int));
        ThreeArgsList = GetList<int>("ThreeArgsList", typeof(int));
        Process = GetList<int>("Process", typeof(int));
        PrizeIDList = GetList<int>("PrizeIDList", typeof(int));
        AchieveType = GetInt("AchieveType");
        ConditionPreLevelId = GetList<int>("ConditionPreLevelId", typeof(int));
        ConditionList = GetList<int>("ConditionList", typeof(int));
        TaskType = (TaskType)(int)GetEnum("TaskType", typeof(TaskType));
        Days = GetInt("Days");
    }

    public static RefAchievement GetRef(int _arg0)
    {
        RefAchievement _ref = null;
        achievement.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }

    public string GetRUDescription(int _arg0)
    {
        return string.Empty;
    }

    public string GetTitle()
    {
        return string.Empty;
    }
}
