using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RefreshMob table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRefreshMob : RefBase
{
    public int ID;
    public List<int> MobID;
    public int CreatWave;
    public int CreatDelay;
    public List<string> Pos;
    public int Group;
    public int DungeonID;

    public static Dictionary<int, RefRefreshMob> refreshMob = new Dictionary<int, RefRefreshMob>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        MobID = GetList<int>("MobID", typeof(int));
        CreatWave = GetInt("CreatWave");
        CreatDelay = GetInt("CreatDelay");
        Pos = GetList<string>("Pos", typeof(string));
        Group = GetInt("Group");
        DungeonID = GetInt("DungeonID");
    }
}
