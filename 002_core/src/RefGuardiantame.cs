using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardiantame table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardiantame : RefBase
{
    public int ID;
    public int Rating;
    public int TameLevel;
    public int NeedGrowLevel;
    public List<int> costItemList;
    public List<int> costItemCount;
    public int ShieldAddition;

    public static Dictionary<int, RefGuardiantame> guardiantame = new Dictionary<int, RefGuardiantame>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Rating = GetInt("Rating");
        TameLevel = GetInt("TameLevel");
        NeedGrowLevel = GetInt("NeedGrowLevel");
        costItemList = GetList<int>("costItemList", typeof(int));
        costItemCount = GetList<int>("costItemCount", typeof(int));
        ShieldAddition = GetInt("ShieldAddition");
    }

    /// <summary>
    /// The taming row of tame level _tameLevel for guardians of rating _rating (null past the top).
    /// </summary>
    public static RefGuardiantame OnGetGuardiantameByLv(int _rating, int _tameLevel)
    {
        foreach (RefGuardiantame r in guardiantame.Values)
        {
            if (r.TameLevel == _tameLevel && r.Rating == _rating)
                return r;
        }
        return null;
    }
}
