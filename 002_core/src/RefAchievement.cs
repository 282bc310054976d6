/*
 * Holds one achievement row read through the RefBase column helpers. LoadByLine fills the fields
 * from one row map, and GetRef finds a row in the static map by ID. The text methods resolve
 * Description and Title as language keys through RefLanguage, and GetRUDescription first picks a
 * Russian plural variant of the description key.
 */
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
    /// <summary>
    /// These lists are parsed from ','-separated cells, and an empty cell gives an empty list
    /// rather than null.
    /// </summary>
    public List<int> FirstArgsList;
    public List<int> SecondArgsList;
    public List<int> ThreeArgsList;
    public List<int> Process;
    public List<int> PrizeIDList;
    /// <summary>
    /// The cell is read by name or by number, and an empty cell gives the enum's member 0.
    /// </summary>
    public AchieveType AchieveType;
    public List<int> ConditionPreLevelId;
    public List<int> ConditionList;
    public TaskType TaskType;
    public int Days;
    public string Description;
    public string Title;

    public static Dictionary<int, RefAchievement> achievement = new Dictionary<int, RefAchievement>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        // This must run first, because it stores the row map that every Get* call below reads.
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Title = GetString("Title");
        ID = GetInt("ID");
        Icon = GetString("Icon");
        AchieveName = GetString("AchieveName");
        SortID = GetInt("SortID");
        FirstArgsList = GetList<int>("FirstArgsList", typeof(int));
        SecondArgsList = GetList<int>("SecondArgsList", typeof(int));
        ThreeArgsList = GetList<int>("ThreeArgsList", typeof(int));
        Process = GetList<int>("Process", typeof(int));
        PrizeIDList = GetList<int>("PrizeIDList", typeof(int));
        AchieveType = (AchieveType)(int)GetEnum("AchieveType", typeof(AchieveType));
        ConditionPreLevelId = GetList<int>("ConditionPreLevelId", typeof(int));
        ConditionList = GetList<int>("ConditionList", typeof(int));
        TaskType = (TaskType)(int)GetEnum("TaskType", typeof(TaskType));
        Days = GetInt("Days");
    }

    public static RefAchievement GetRef(int _arg0)
    {
        RefAchievement _ref = null;
        // On a miss TryGetValue leaves _ref null, so an unknown ID returns null.
        achievement.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }

    /// <summary>
    /// The description in the Russian plural form for _count: language ids Description_1 (one),
    /// Description_2 (few) and Description_5 (many); the plain description when the form has no text.
    /// </summary>
    public string GetRUDescription(int _count)
    {
        int n = System.Math.Abs(_count);
        string suffix;
        // For example, 1, 21 and 101 take _1, and 2, 4, 22 and 104 take _2. 0, 5 to 20, 25 and 111
        // take _5, because the % 100 checks keep 11 to 14 out of the first two forms.
        if (n % 10 == 1 && n % 100 != 11)
            suffix = "_1";
        else if (n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 12 || n % 100 > 14))
            suffix = "_2";
        else
            suffix = "_5";
        string key = Description + suffix;
        if (RefLanguage.language.ContainsKey(key))
            return RefLanguage.GetLang(key);
        return GetDescription();
    }

    public string GetTitle()
    {
        return RefLanguage.GetLang(Title);
    }
}
