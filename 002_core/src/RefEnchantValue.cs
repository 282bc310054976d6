using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EnchantValue table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEnchantValue : RefBase
{
    public int ID;
    public int cardQuality_Type;
    public int enchantBufferType;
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
        cardQuality_Type = GetInt("cardQuality_Type");
        enchantBufferType = GetInt("enchantBufferType");
        valueList = GetList<int>("valueList", typeof(int));
    }

    public static List<RefEnchantValue> GetEnchantValue(int _arg0, int _arg1)
    {
        return new List<RefEnchantValue>(enchantValue.Values);
    }
}
