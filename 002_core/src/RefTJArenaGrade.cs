using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TJArenaGrade table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTJArenaGrade : RefBase
{
    public int ID;
    public int RewardID;

    public static Dictionary<int, RefTJArenaGrade> tJArenaGrade = new Dictionary<int, RefTJArenaGrade>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        RewardID = GetInt("RewardID");
    }

    public static RefTJArenaGrade GetRef(int _arg0)
    {
        RefTJArenaGrade _ref = null;
        tJArenaGrade.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
