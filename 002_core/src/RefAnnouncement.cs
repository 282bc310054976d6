using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Announcement table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAnnouncement : RefBase
{
    public string Title;
    public string Content;
    public int ID;

    public static Dictionary<int, RefAnnouncement> announcement = new Dictionary<int, RefAnnouncement>();

    public static int ComparerNotice(RefAnnouncement a, RefAnnouncement b)
    {
        return a.ID.CompareTo(b.ID);
    }

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Title = GetString("Title");
        Content = GetString("Content");
        ID = GetInt("ID");
    }
}
