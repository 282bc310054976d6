using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildDungeonLevel table, keyed by ID: a level of a guild dungeon, the Level row
/// it is fought on and the seconds a player may prepare in it; the static dictionary holds every
/// row.
/// </summary>
public class RefGuildDungeonLevel : RefBase
{
    public int ID;
    public int LevelID;
    public int PrepareTime;

    public static Dictionary<int, RefGuildDungeonLevel> guildDungeonLevel = new Dictionary<int, RefGuildDungeonLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        LevelID = GetInt("LevelID");
        PrepareTime = GetInt("PrepareTime");
    }

    public static RefGuildDungeonLevel GetRef(int _id)
    {
        RefGuildDungeonLevel _ref = null;
        guildDungeonLevel.TryGetValue(_id, out _ref);
        return _ref;
    }
}
