using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the HonourArenaRankingPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefHonourArenaRankingPrize : RefBase
{
    public int ID;
    public int Ranking;
    public int MaxRanking;
    public int MailID;

    public static Dictionary<int, RefHonourArenaRankingPrize> honourArenaRankingPrize = new Dictionary<int, RefHonourArenaRankingPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Ranking = GetInt("Ranking");
        MaxRanking = GetInt("MaxRanking");
        MailID = GetInt("MailID");
    }
}
