using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the VersionFeatures table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefVersionFeatures : RefBase
{
    public int ID;

    public static Dictionary<int, RefVersionFeatures> versionFeatures = new Dictionary<int, RefVersionFeatures>();
    public static string STRING_LANGUAGE;

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static void GetValueByKey(string _arg0, int _arg1, ref bool _arg2)
    {
    }
}
