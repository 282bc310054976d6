using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EntertainCodeURL table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEntertainCodeURL : RefBase
{
    public int ID;
    public string URL;

    public static Dictionary<int, RefEntertainCodeURL> entertainCodeURL = new Dictionary<int, RefEntertainCodeURL>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        URL = GetString("URL");
    }

    /// <summary>
    /// The address of row _id (1 iPhone, 2 Android); empty when there is none.
    /// </summary>
    public static string GetURL(int _id)
    {
        RefEntertainCodeURL r = null;
        return entertainCodeURL.TryGetValue(_id, out r) ? r.URL : string.Empty;
    }
}
