using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WorldChannel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWorldChannel : RefBase
{
    public int ID;
    public string Name;

    public static Dictionary<int, RefWorldChannel> refWorldChannel = new Dictionary<int, RefWorldChannel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
    }

    public static RefWorldChannel GetRefWorldChannel(int _arg0)
    {
        RefWorldChannel _ref = null;
        refWorldChannel.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
