using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardiangrowup table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardiangrowup : RefBase
{
    public int ID;
    public int Rating;
    public int GrowLevel;
    public int NeedLevel;
    public List<int> costItemList;
    public List<int> costItemCount;
    public int cardChipCount;
    public int GrowthRate;

    public static Dictionary<int, RefGuardiangrowup> guardiangrowup = new Dictionary<int, RefGuardiangrowup>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Rating = GetInt("Rating");
        GrowLevel = GetInt("GrowLevel");
        NeedLevel = GetInt("NeedLevel");
        costItemList = GetList<int>("costItemList", typeof(int));
        costItemCount = GetList<int>("costItemCount", typeof(int));
        cardChipCount = GetInt("cardChipCount");
        GrowthRate = GetInt("GrowthRate");
    }

    /// <summary>
    /// The growth row of grow level _growLevel for guardians of rating _rating (null past the top).
    /// </summary>
    public static RefGuardiangrowup getGuardiangrowupBylevel(int _growLevel, int _rating)
    {
        foreach (RefGuardiangrowup r in guardiangrowup.Values)
        {
            if (r.GrowLevel == _growLevel && r.Rating == _rating)
                return r;
        }
        return null;
    }
}
