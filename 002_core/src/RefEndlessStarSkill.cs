/*
 * Holds one EndlessStarSkill row per instance. LoadByLine reads the named columns through the
 * RefBase getters, and GetRef looks a row up by key in the static endlessStarSkill dictionary. The
 * text getters pass the stored Name and Description keys to RefLanguage.GetLang, while the icon
 * getters return the raw strings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EndlessStarSkill table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEndlessStarSkill : RefBase
{
    public int SkillId;
    public int ID;
    public string Description;
    public string Name;
    public string Icon;
    public string BgIcon;

    public static Dictionary<int, RefEndlessStarSkill> endlessStarSkill = new Dictionary<int, RefEndlessStarSkill>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        Icon = GetString("Icon");
        BgIcon = GetString("BgIcon");
        Description = GetString("Description");
        SkillId = GetInt("SkillId");
        ID = GetInt("ID");
    }

    public static RefEndlessStarSkill GetRef(int _arg0)
    {
        RefEndlessStarSkill _ref = null;
        // TryGetValue leaves _ref null for an absent key, so callers get null rather than an
        // exception and must check it.
        endlessStarSkill.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetBgIconId()
    {
        return BgIcon;
    }

    public string GetIconId()
    {
        return Icon;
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
