using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ElementRestrain table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefElementRestrain : RefBase
{
    public int ID;

    public static Dictionary<int, RefElementRestrain> elementRestrain = new Dictionary<int, RefElementRestrain>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static float GetValue(int _arg0, int _arg1)
    {
        return 0;
    }
}
