using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the VersionConstant table, keyed by ID (the switch's name); the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefVersionConstant : RefBase
{
    public string ID;
    public int Value;

    public static Dictionary<int, RefVersionConstant> versionConstant = new Dictionary<int, RefVersionConstant>();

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
}
