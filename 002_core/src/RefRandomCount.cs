using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomCount table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomCount : RefBase
{
    public int ID;

    public static Dictionary<int, RefRandomCount> randomCount = new Dictionary<int, RefRandomCount>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static RefRandomCount GetRef(int _arg0)
    {
        RefRandomCount _ref = null;
        randomCount.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public int GetDiscount(int _arg0)
    {
        return 0;
    }
}
