using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the VersionFeatures table, keyed by ID: a feature switch (Key) with one column per
/// release language (STRING_LANGUAGE), "1" or "true" where the feature is on.
/// </summary>
public class RefVersionFeatures : RefBase
{
    public int ID;
    public string Key;

    public static Dictionary<int, RefVersionFeatures> versionFeatures = new Dictionary<int, RefVersionFeatures>();
    /// <summary>
    /// Column names of the languages, in ENUM_LANGUAGE order.
    /// </summary>
    public static readonly string[] STRING_LANGUAGE = { "zhCN", "enUS", "jaJP", "koKR", "ruRU" };

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Key = GetString("Key");
    }

    /// <summary>
    /// Sets _value from the cell of the row _key in the column of _language; with no such row or
    /// an empty cell, _value is left as it was.
    /// </summary>
    public static void GetValueByKey(string _key, ENUM_LANGUAGE _language, ref bool _value)
    {
        int index = (int)_language;
        if (index < 0 || index >= STRING_LANGUAGE.Length)
            return;
        foreach (RefVersionFeatures row in versionFeatures.Values)
        {
            if (row.Key != _key)
                continue;
            string cell = row.GetString(STRING_LANGUAGE[index]).Trim();
            if (cell.Length > 0)
                _value = row.GetBool(STRING_LANGUAGE[index]);
            return;
        }
    }
}
