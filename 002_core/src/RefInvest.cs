using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Invest table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefInvest : RefBase
{
    public int ID;
    public int Level;
    public int Earnings;

    public static Dictionary<int, RefInvest> invest = new Dictionary<int, RefInvest>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Level = GetInt("Level");
        Earnings = GetInt("Earnings");
    }

    /// <summary>
    /// Team level at which step _id of the plan pays out (0 when there is no such step).
    /// </summary>
    public static int GetLevel(int _id)
    {
        RefInvest r = null;
        return invest.TryGetValue(_id, out r) ? r.Level : 0;
    }

    /// <summary>
    /// What step _id of the plan pays out.
    /// </summary>
    public static int GetEarnings(int _id)
    {
        RefInvest r = null;
        return invest.TryGetValue(_id, out r) ? r.Earnings : 0;
    }
}
