using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Notification table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefNotification : RefBase
{
    public long ID;
    public bool State;
    public string Title;

    public static Dictionary<int, RefNotification> notification = new Dictionary<int, RefNotification>();

    public static int ComparerNotification(RefNotification a, RefNotification b)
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
        ID = (long)GetInt("ID");
        State = GetBool("State");
        Title = GetString("Title");
    }

    public string GetTitle()
    {
        return RefLanguage.GetLang(Title);
    }
}
