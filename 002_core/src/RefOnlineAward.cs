using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the OnlineAward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefOnlineAward : RefBase
{
    public int ID;
    public bool IsCycle;
    public int RewardID;

    public static Dictionary<int, RefOnlineAward> onlineAward = new Dictionary<int, RefOnlineAward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        IsCycle = GetBool("IsCycle");
        RewardID = GetInt("RewardID");
    }

    public static RefOnlineAward GetRef(int _arg0)
    {
        RefOnlineAward _ref = null;
        onlineAward.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
