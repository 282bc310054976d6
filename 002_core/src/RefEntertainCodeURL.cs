using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EntertainCodeURL table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEntertainCodeURL : RefBase
{
    public int ID;

    public static Dictionary<int, RefEntertainCodeURL> entertainCodeURL = new Dictionary<int, RefEntertainCodeURL>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static string GetURL(int _arg0)
    {
        return string.Empty;
    }
}
