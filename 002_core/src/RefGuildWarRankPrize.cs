using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildWarRankPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildWarRankPrize : RefBase
{
    public int ID;
    public int MailID;
    public int RankLowerLimit;
    public int RankUpperLimit;

    public static Dictionary<int, RefGuildWarRankPrize> guildWarRankPrize = new Dictionary<int, RefGuildWarRankPrize>();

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
