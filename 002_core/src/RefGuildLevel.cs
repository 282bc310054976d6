using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// A row is one guild level: the member capacity and the lifetime donation needed to upgrade.
/// </summary>
public class RefGuildLevel : RefBase
{
    public int ID;
    public int Level;
    public int MaxMemberAmount;
    public int UpgradeValue;

    public static Dictionary<int, RefGuildLevel> guildLevel = new Dictionary<int, RefGuildLevel>();
    /// <summary>The highest level of the table, raised as rows load.</summary>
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
        MaxMemberAmount = GetInt("MaxMemberAmount");
        UpgradeValue = GetInt("UpgradeValue");
        if (Level > MaxLevel)
        {
            MaxLevel = Level;
        }
    }

    /// <summary>
    /// The row of that guild level; null when the table has no such level.
    /// </summary>
    public static RefGuildLevel GetGuildLevelInfo(int _level)
    {
        foreach (RefGuildLevel row in guildLevel.Values)
        {
            if (row.Level == _level)
            {
                return row;
            }
        }
        return null;
    }
}
