using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EndlessPrize table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEndlessPrize : RefBase
{
    public int ID;
    public int RankLowerLimit;
    public int RankUpperLimit;
    public int MailID;

    public static Dictionary<int, RefEndlessPrize> endlessPrizes = new Dictionary<int, RefEndlessPrize>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        RankLowerLimit = GetInt("RankLowerLimit");
        RankUpperLimit = GetInt("RankUpperLimit");
        MailID = GetInt("MailID");
    }
}
