using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Task table (the daily tasks), keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTask : RefBase
{
    public int ID;
    public TaskInfo TaskName;
    public string Icon;
    public int SortID;
    public int PrizeID;
    public int Count;
    public int OpenLevel;
    public string Title;
    public string Description;

    public static Dictionary<int, RefTask> task = new Dictionary<int, RefTask>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        TaskName = (TaskInfo)(int)GetEnum("TaskName", typeof(TaskInfo));
        Icon = GetString("Icon");
        SortID = GetInt("SortID");
        PrizeID = GetInt("PrizeID");
        Count = GetInt("Count");
        OpenLevel = GetInt("OpenLevel");
        Title = GetString("Title");
        Description = GetString("Description");
    }

    public static RefTask GetRef(int _arg0)
    {
        RefTask _ref = null;
        task.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// The task's title in the current language.
    /// </summary>
    public string GetCompleteTitle()
    {
        return RefLanguage.GetLang(Title);
    }

    /// <summary>
    /// The task's description in the current language, with the target count filled in.
    /// </summary>
    public string GetDescription()
    {
        return RefLanguage.GetLang(Description, Count);
    }
}
