/*
 * Holds one camp-skill row whose Name and Description are language keys. GetName and GetDesc
 * resolve those keys through RefLanguage at call time. GetIconId hands back the Icon column
 * without any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the CampSkill table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefCampSkill : RefBase
{
    public int ID;
    public int BuffLevel;
    public int Camp;
    public int ObtainedCount;
    public string Description;
    public string Name;
    public string Icon;

    public static Dictionary<int, RefCampSkill> campSkill = new Dictionary<int, RefCampSkill>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        Icon = GetString("Icon");
        Description = GetString("Description");
        ID = GetInt("ID");
        BuffLevel = GetInt("BuffLevel");
        Camp = GetInt("Camp");
        ObtainedCount = GetInt("ObtainedCount");
    }

    public string GetDesc()
    {
        // Resolved on each call, so the text follows whatever RefLanguage holds at that moment.
        return RefLanguage.GetLang(Description);
    }

    public string GetIconId()
    {
        // No lookup: the raw column text.
        return Icon;
    }

    public string GetName()
    {
        // Same per-call resolution as GetDesc, applied to the Name key.
        return RefLanguage.GetLang(Name);
    }
}
