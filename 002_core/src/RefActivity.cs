using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Activity table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefActivity : RefBase
{
    public int ID;
    public ActivityType Type;

    public static Dictionary<int, RefActivity> activity = new Dictionary<int, RefActivity>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Type = (ActivityType)(int)GetEnum("Type", typeof(ActivityType));
    }

    public static RefActivity GetRef(int _arg0)
    {
        RefActivity _ref = null;
        activity.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
