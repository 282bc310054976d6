using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildDungeon table, keyed by ID: a guild dungeon, its levels (the normal ones
/// and the boss level), the progress (in 1/10000) at which the boss opens, what opening it costs
/// the guild, its daily restarts and what unlocks it; the static dictionary holds every row.
/// </summary>
public class RefGuildDungeon : RefBase
{
    public int ID;
    public string Name;
    public List<int> NormalLevelIDList;
    public int BossLevelID;
    public int BossProgress;
    public int CostDonate;
    public int DayRefreshTimes;
    public int NeedLevel;
    public int PreDungeonID;

    public static Dictionary<int, RefGuildDungeon> guildDungeon = new Dictionary<int, RefGuildDungeon>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Name = GetString("Name");
        NormalLevelIDList = GetList<int>("NormalLevelIDList", typeof(int));
        BossLevelID = GetInt("BossLevelID");
        BossProgress = GetInt("BossProgress");
        CostDonate = GetInt("CostDonate");
        DayRefreshTimes = GetInt("DayRefreshTimes");
        NeedLevel = GetInt("NeedLevel");
        PreDungeonID = GetInt("PreDungeonID");
    }

    public static RefGuildDungeon GetRef(int _id)
    {
        RefGuildDungeon _ref = null;
        guildDungeon.TryGetValue(_id, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
