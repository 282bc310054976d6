using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Factor table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefFactor : RefBase
{
    public string ID;
    public int Value;

    public static Dictionary<string, RefFactor> factor = new Dictionary<string, RefFactor>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetString("ID");
        Value = GetInt("Value");
    }

    public static RefFactor GetRefFactor(string _arg0)
    {
        RefFactor _ref = null;
        factor.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
