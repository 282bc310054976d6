using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EntertainCodePrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEntertainCodePrize : RefBase
{
    public int ID;
    public int IconId;
    public int PrizeId;
    public string Description;
    public string Name;

    public static Dictionary<int, RefEntertainCodePrize> entertainCodePrize = new Dictionary<int, RefEntertainCodePrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        Description = GetString("Description");
        ID = GetInt("ID");
        IconId = GetInt("IconId");
        PrizeId = GetInt("PrizeId");
    }

    /// <summary>
    /// How many players may use the code (setting EntertainCodeNormalLimit of the General table).
    /// </summary>
    public static int GetNormalLimit()
    {
        return RefGeneral.GetIntValue("EntertainCodeNormalLimit");
    }

    /// <summary>
    /// How many users of the code past level ten count (setting EntertainCodeLevelTenLimit).
    /// </summary>
    public static int GetLevelTenLimit()
    {
        return RefGeneral.GetIntValue("EntertainCodeLevelTenLimit");
    }

    public static RefEntertainCodePrize GetRef(int _arg0)
    {
        RefEntertainCodePrize _ref = null;
        entertainCodePrize.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetDesc()
    {
        return RefLanguage.GetLang(Description);
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
