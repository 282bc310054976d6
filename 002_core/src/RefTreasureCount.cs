using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TreasureCount table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTreasureCount : RefBase
{
    public int ID;
    public int AddNum;

    public static Dictionary<int, RefTreasureCount> treasureCount = new Dictionary<int, RefTreasureCount>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        AddNum = GetInt("AddNum");
    }

    /// <summary>
    /// How many treasure counts group _group adds (rows keyed by group).
    /// </summary>
    public static int GetCurAddNum(int _group)
    {
        RefTreasureCount r = null;
        return treasureCount.TryGetValue(_group, out r) ? r.AddNum : 0;
    }
}
