using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One row of the general settings table, keyed by Key: a named constant of the game rules. The
/// Get*Value helpers read a constant by name and give the default when there is no such row.
/// </summary>
public class RefGeneral : RefBase
{
    public string Key;
    public string Value;

    public static Dictionary<string, RefGeneral> general = new Dictionary<string, RefGeneral>();

    public override string GetFirstKeyName()
    {
        return "Key";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Key = GetString("Key");
        Value = GetString("Value");
    }

    public static int GetIntValue(string _key, int _default = 0)
    {
        RefGeneral r = null;
        int result;
        if (general.TryGetValue(_key, out r) && int.TryParse(r.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            return result;
        return _default;
    }

    public static float GetFloatValue(string _key, float _default = 0f)
    {
        RefGeneral r = null;
        float result;
        if (general.TryGetValue(_key, out r) && float.TryParse(r.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return result;
        return _default;
    }

    public static string GetStringValue(string _key, string _default)
    {
        RefGeneral r = null;
        if (general.TryGetValue(_key, out r))
            return r.Value;
        return _default;
    }
}
