using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the LadderSeasonPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLadderSeasonPrize : RefBase
{
    public string RewardName;
    public int MailID;
    public int ID;
    public int Season;

    public static Dictionary<int, RefLadderSeasonPrize> seasonPrizeMap = new Dictionary<int, RefLadderSeasonPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        RewardName = GetString("RewardName");
        MailID = GetInt("MailID");
        ID = GetInt("ID");
        Season = GetInt("Season");
    }
}
