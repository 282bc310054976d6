using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EnchantValue table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEnchantValue : RefBase
{
    public int ID;
    public int unlockLevel;
    public CardQuality_Type cardQuality_Type;
    public BuffType enchantBufferType;
    public List<int> valueList;

    public static Dictionary<int, RefEnchantValue> enchantValue = new Dictionary<int, RefEnchantValue>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        unlockLevel = GetInt("unlockLevel");
        cardQuality_Type = (CardQuality_Type)(int)GetEnum("cardQuality_Type", typeof(CardQuality_Type));
        enchantBufferType = (BuffType)(int)GetEnum("enchantBufferType", typeof(BuffType));
        valueList = GetList<int>("valueList", typeof(int));
    }

    /// <summary>
    /// The colour limits of the enchant slot unlocked at _unlockLevel for equipment of quality
    /// _quality, one row per attribute.
    /// </summary>
    public static List<RefEnchantValue> GetEnchantValue(int _unlockLevel, CardQuality_Type _quality)
    {
        List<RefEnchantValue> result = new List<RefEnchantValue>();
        foreach (RefEnchantValue r in enchantValue.Values)
        {
            if (r.unlockLevel == _unlockLevel && r.cardQuality_Type == _quality)
                result.Add(r);
        }
        return result;
    }
}
