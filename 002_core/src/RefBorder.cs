/*
 * Holds one border row with its icon, mark and lock-display flag, found by ID through GetBorder.
 * Its name and description are resolved as language keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Border table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBorder : RefBase
{
    public string IconID;
    public int MarkID;
    public bool ShowInLock;
    public int ID;
    public string BorderName;
    public string Name;
    public string Description;

    public static Dictionary<int, RefBorder> borderMap = new Dictionary<int, RefBorder>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Name = GetString("Name");
        IconID = GetString("IconID");
        MarkID = GetInt("MarkID");
        // This is true only for "1" or "true" in any letter case, so an empty or other cell reads
        // as false.
        ShowInLock = GetBool("ShowInLock");
        ID = GetInt("ID");
        BorderName = GetString("BorderName");
    }

    public static RefBorder GetBorder(int _arg0)
    {
        RefBorder _ref = null;
        // An unknown ID leaves _ref null, so the caller gets null.
        borderMap.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDesc()
    {
        return RefLanguage.GetLang(Description);
    }
}
