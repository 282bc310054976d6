using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomCard table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomCard : RefBase
{
    public int ID;
    public RandomCard_Type Type;
    public int OneCost;
    public int TenCost;
    public int CostItemID;
    public int FreeTimes;
    public int ExtraExpDust;

    public static Dictionary<int, RefRandomCard> randomCard = new Dictionary<int, RefRandomCard>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Type = (RandomCard_Type)(int)GetEnum("Type", typeof(RandomCard_Type));
        OneCost = GetInt("OneCost");
        TenCost = GetInt("TenCost");
        CostItemID = GetInt("CostItemID");
        FreeTimes = GetInt("FreeTimes");
        ExtraExpDust = GetInt("ExtraExpDust");
    }

    /// <summary>
    /// The draw settings of a draw kind (column Type), or null.
    /// </summary>
    public static RefRandomCard GetRandomCardInfo(RandomCard_Type _type)
    {
        foreach (RefRandomCard r in randomCard.Values)
        {
            if (r.Type == _type)
                return r;
        }
        return null;
    }
}
