using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Music table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefMusic : RefBase
{
    public string ID;
    public string FileName;
    public float Delay;

    public static Dictionary<string, RefMusic> music = new Dictionary<string, RefMusic>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetString("ID");
        FileName = GetString("FileName");
        Delay = GetFloat("Delay");
    }

    public static RefMusic GetRef(string _arg0)
    {
        RefMusic _ref = null;
        music.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
