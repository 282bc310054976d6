using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ArenaRankingPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefArenaRankingPrize : RefBase
{
    public int ID;
    public int MailID;
    public int Ranking;
    public int MaxRanking;

    public static Dictionary<int, RefArenaRankingPrize> arenaRankingPrize = new Dictionary<int, RefArenaRankingPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        MailID = GetInt("MailID");
        Ranking = GetInt("Ranking");
        MaxRanking = GetInt("MaxRanking");
    }
}
