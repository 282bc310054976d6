using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the LevelCondition table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLevelCondition : RefBase
{
    public int ID;
    public string Comment;
    public LevelCondition Condition;
    public List<string> ArgumentList;
    public bool GiveStar;
    public bool FailCondition;

    public static Dictionary<int, RefLevelCondition> levelCondition = new Dictionary<int, RefLevelCondition>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Comment = GetString("Comment");
        Condition = (LevelCondition)(int)GetEnum("Condition", typeof(LevelCondition));
        ArgumentList = GetList<string>("ArgumentList", typeof(string));
        GiveStar = GetBool("GiveStar");
        FailCondition = GetBool("FailCondition");
    }

    public static RefLevelCondition GetRef(int _arg0)
    {
        RefLevelCondition _ref = null;
        levelCondition.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Text of the condition: the language id Comment formatted with ArgumentList.
    /// </summary>
    public string GetComment()
    {
        return RefLanguage.GetLang(Comment, ArgumentList.ToArray());
    }
}
