using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ElementDiff table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefElementDiff : RefBase
{
    public int ID;
    public string Color;
    public string Icon;
    public string Name;

    public static Dictionary<int, RefElementDiff> elementDiff = new Dictionary<int, RefElementDiff>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
        Color = GetString("Color");
        Icon = GetString("Icon");
    }

    public static RefElementDiff GetRef(int _arg0)
    {
        RefElementDiff _ref = null;
        elementDiff.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
