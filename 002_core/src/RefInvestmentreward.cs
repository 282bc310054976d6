using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Investmentreward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefInvestmentreward : RefBase
{
    public int ID;
    public string day;
    public int rewardID;
    public string vipLv;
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
        day = GetString("day");
        rewardID = GetInt("rewardID");
        vipLv = GetString("vipLv");
        price = GetInt("price");
    }

    public static RefInvestmentreward GetDayReward(Investment_Type _arg0, int _arg1)
    {
        RefInvestmentreward _ref = null;
        investmentreward.TryGetValue((int)_arg0, out _ref);
        return _ref;
    }

    public static void GetDayRewardList(Investment_Type _arg0)
    {
    }
}
