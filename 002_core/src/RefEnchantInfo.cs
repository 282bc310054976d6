using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EnchantInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEnchantInfo : RefBase
{
    public int ID;
    public int unlockLevel;

    public static Dictionary<int, RefEnchantInfo> enchantInfo = new Dictionary<int, RefEnchantInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        unlockLevel = GetInt("unlockLevel");
    }

    public static RefEnchantInfo EnchantInfo(int _arg0)
    {
        RefEnchantInfo _ref = null;
        enchantInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
