using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Produce table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefProduce : RefBase
{
    public DungeonType DungeonType;
    public string BgIcon;
    public int ID;
    public string Description;

    public static Dictionary<int, RefProduce> produce = new Dictionary<int, RefProduce>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        DungeonType = (DungeonType)GetEnum("DungeonType", typeof(DungeonType));
        BgIcon = GetString("BgIcon");
        ID = GetInt("ID");
    }

    public static RefProduce GetRef(int _arg0)
    {
        RefProduce _ref = null;
        produce.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetDesc()
    {
        return RefLanguage.GetLang(Description);
    }
}
