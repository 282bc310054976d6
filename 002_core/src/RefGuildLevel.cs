using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildLevel : RefBase
{
    public int ID;
    public int Level;

    public static Dictionary<int, RefGuildLevel> guildLevel = new Dictionary<int, RefGuildLevel>();
    public static int MaxLevel;

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Level = GetInt("Level");
    }

    public static void GetGuildLevelInfo(int _arg0)
    {
    }
}
