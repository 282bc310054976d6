using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Investmentreward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefInvestmentreward : RefBase
{
    public int ID;
    public Investment_Type type;
    public int day;
    public int rewardID;
    public int vipLv;
    public int price;

    public static Dictionary<int, RefInvestmentreward> investmentreward = new Dictionary<int, RefInvestmentreward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        type = (Investment_Type)(int)GetEnum("type", typeof(Investment_Type));
        day = GetInt("day");
        rewardID = GetInt("rewardID");
        vipLv = GetInt("vipLv");
        price = GetInt("price");
    }

    /// <summary>
    /// The reward of day _day of an investment of kind _type, or null.
    /// </summary>
    public static RefInvestmentreward GetDayReward(Investment_Type _type, int _day)
    {
        foreach (RefInvestmentreward r in investmentreward.Values)
        {
            if (r.type == _type && r.day == _day)
                return r;
        }
        return null;
    }

    /// <summary>
    /// Every day's reward of an investment of kind _type, by day.
    /// </summary>
    public static List<RefInvestmentreward> GetDayRewardList(Investment_Type _type)
    {
        List<RefInvestmentreward> result = new List<RefInvestmentreward>();
        foreach (RefInvestmentreward r in investmentreward.Values)
        {
            if (r.type == _type)
                result.Add(r);
        }
        result.Sort((a, b) => a.day.CompareTo(b.day));
        return result;
    }
}
