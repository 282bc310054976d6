using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildBuildingLevel table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildBuildingLevel : RefBase
{
    public int ID;
    public GuildBuildingType Type;
    public int Level;
    public int UpgradeDonate;
    public int SkillID;
    public int BuffLevel;
    public int RewardID;

    public static Dictionary<int, RefGuildBuildingLevel> guildBuildingLevel = new Dictionary<int, RefGuildBuildingLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Type = (GuildBuildingType)(int)GetEnum("Type", typeof(GuildBuildingType));
        Level = GetInt("Level");
        UpgradeDonate = GetInt("UpgradeDonate");
        SkillID = GetInt("SkillID");
        BuffLevel = GetInt("BuffLevel");
        RewardID = GetInt("RewardID");
    }
}
