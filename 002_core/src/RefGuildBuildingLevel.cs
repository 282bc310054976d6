using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildBuildingLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildBuildingLevel : RefBase
{
    public int ID;
    public int SkillID;
    public int BuffLevel;

    public static Dictionary<int, RefGuildBuildingLevel> guildBuildingLevel = new Dictionary<int, RefGuildBuildingLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        SkillID = GetInt("SkillID");
        BuffLevel = GetInt("BuffLevel");
    }
}
