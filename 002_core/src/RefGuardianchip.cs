using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardianchip table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardianchip : RefBase
{
    public int ID;
    public string Name;
    public int BeastSoul;
    public string Description;

    public static Dictionary<int, RefGuardianchip> guardianchip = new Dictionary<int, RefGuardianchip>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Name = GetString("Name");
        BeastSoul = GetInt("BeastSoul");
        Description = GetString("Description");
    }

    public static RefGuardianchip GetRefGuardianchip(int _arg0)
    {
        RefGuardianchip _ref = null;
        guardianchip.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// The chip's name: its Name text, else the name of its guardian (chip id is the guardian id).
    /// </summary>
    public string GetGuardianChipName()
    {
        if (!string.IsNullOrEmpty(Name))
            return RefLanguage.GetLang(Name);
        RefGuardian guardian = RefGuardian.GetGuardian(ID);
        return guardian != null ? guardian.GetName() : string.Empty;
    }
}
