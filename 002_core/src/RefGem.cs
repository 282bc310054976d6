using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Gem table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGem : RefBase
{
    public int ID;
    public int Level;
    public string Icon;
    public string Name;
    public string Description;

    public static Dictionary<int, RefGem> gem = new Dictionary<int, RefGem>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        Name = GetString("Name");
        ID = GetInt("ID");
        Level = GetInt("Level");
        Icon = GetString("Icon");
    }

    public static int SlotIndexArena(int _arg0)
    {
        return 0;
    }

    public static RefGem GetRef(int _arg0, bool _arg1)
    {
        RefGem _ref = null;
        gem.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public void QualityLevelIconString()
    {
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
