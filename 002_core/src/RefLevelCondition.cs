using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the LevelCondition table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLevelCondition : RefBase
{
    public int ID;
    public string Condition;
    public List<int> ArgumentList;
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
        Condition = GetString("Condition");
        ArgumentList = GetList<int>("ArgumentList", typeof(int));
        GiveStar = GetBool("GiveStar");
        FailCondition = GetBool("FailCondition");
    }

    public static RefLevelCondition GetRef(int _arg0)
    {
        RefLevelCondition _ref = null;
        levelCondition.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetComment()
    {
        return string.Empty;
    }
}
