using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomLoadingTips table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomLoadingTips : RefBase
{
    public int ID;

    public static Dictionary<int, RefRandomLoadingTips> randomLoadingTips = new Dictionary<int, RefRandomLoadingTips>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static RefRandomLoadingTips RandomTips()
    {
        RefRandomLoadingTips _ref = null;
        return _ref;
    }

    public string GetTips()
    {
        return string.Empty;
    }
}
