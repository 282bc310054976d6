using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EnchantCost table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEnchantCost : RefBase
{
    public int ID;
    public CardQuality_Type Quality;
    public int HighCostItem;
    public int SuperCostItem;
    public int HighCostCount;
    public int SuperCostCount;
    public int CostItem;
    public int CostCount;
    public int Crystal;

    public static Dictionary<int, RefEnchantCost> enchantCost = new Dictionary<int, RefEnchantCost>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Quality = (CardQuality_Type)(int)GetEnum("Quality", typeof(CardQuality_Type));
        HighCostItem = GetInt("HighCostItem");
        SuperCostItem = GetInt("SuperCostItem");
        HighCostCount = GetInt("HighCostCount");
        SuperCostCount = GetInt("SuperCostCount");
        CostItem = GetInt("CostItem");
        CostCount = GetInt("CostCount");
        Crystal = GetInt("Crystal");
    }

    /// <summary>
    /// The enchanting cost of equipment of quality _quality, or null.
    /// </summary>
    public static RefEnchantCost EnchantCost(CardQuality_Type _quality)
    {
        foreach (RefEnchantCost r in enchantCost.Values)
        {
            if (r.Quality == _quality)
                return r;
        }
        return null;
    }
}
