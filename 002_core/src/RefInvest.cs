using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Invest table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefInvest : RefBase
{
    public int ID;

    public static Dictionary<int, RefInvest> invest = new Dictionary<int, RefInvest>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static RefInvest GetLevel(int _arg0)
    {
        RefInvest _ref = null;
        invest.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static int GetEarnings(int _arg0)
    {
        return 0;
    }
}
