using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildSingleRankPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildSingleRankPrize : RefBase
{
    public int ID;
    public int MailID;
    public int RankLowerLimit;
    public int RankUpperLimit;

    public static Dictionary<int, RefGuildSingleRankPrize> guildSingleRankPrize = new Dictionary<int, RefGuildSingleRankPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        MailID = GetInt("MailID");
        RankLowerLimit = GetInt("RankLowerLimit");
        RankUpperLimit = GetInt("RankUpperLimit");
    }
}
