using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WorldBoss table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWorldBoss : RefBase
{
    public int ID;
    public string StaticPos;
    public string BirthPos;
    public int BOSSID;
    public string SceneName;
    public List<int> KillRewards;
    public List<int> RankingRange;
    public List<int> RankingRewards;
    public List<int> BossBirthPos;

    public static Dictionary<int, RefWorldBoss> worldBoss = new Dictionary<int, RefWorldBoss>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        StaticPos = GetString("StaticPos");
        BirthPos = GetString("BirthPos");
        BOSSID = GetInt("BOSSID");
        SceneName = GetString("SceneName");
        KillRewards = GetList<int>("KillRewards", typeof(int));
        RankingRange = GetList<int>("RankingRange", typeof(int));
        RankingRewards = GetList<int>("RankingRewards", typeof(int));
        BossBirthPos = GetList<int>("BossBirthPos", typeof(int));
    }

    public static int GetWeeklySkillId(int _arg0)
    {
        return 0;
    }

    public static int GetDailySkillId(int _arg0)
    {
        return 0;
    }

    public static RefWorldBoss GetWorldBoss(int _arg0)
    {
        RefWorldBoss _ref = null;
        worldBoss.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
