using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the WorldBoss table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefWorldBoss : RefBase
{
    public int ID;
    public int WeeklyHeroID;
    public int WeeklySkillID;
    public int DailyHeroID;
    public int DailySkillID;
    public string StaticPos;
    public string BirthPos;
    public int BOSSID;
    public string SceneName;
    public List<int> KillRewards;
    public List<int> RankingRange;
    public List<int> RankingRewards;
    public string BossBirthPos;

    public static Dictionary<int, RefWorldBoss> worldBoss = new Dictionary<int, RefWorldBoss>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        WeeklyHeroID = GetInt("WeeklyHeroID");
        WeeklySkillID = GetInt("WeeklySkillID");
        DailyHeroID = GetInt("DailyHeroID");
        DailySkillID = GetInt("DailySkillID");
        StaticPos = GetString("StaticPos");
        BirthPos = GetString("BirthPos");
        BOSSID = GetInt("BOSSID");
        SceneName = GetString("SceneName");
        KillRewards = GetList<int>("KillRewards", typeof(int));
        RankingRange = GetList<int>("RankingRange", typeof(int));
        RankingRewards = GetList<int>("RankingRewards", typeof(int));
        BossBirthPos = GetString("BossBirthPos");
    }

    /// <summary>
    /// The skill the weekly hero _heroId gives (0 when no row names it).
    /// </summary>
    public static int GetWeeklySkillId(int _heroId)
    {
        foreach (RefWorldBoss r in worldBoss.Values)
        {
            if (r.WeeklyHeroID == _heroId)
                return r.WeeklySkillID;
        }
        return 0;
    }

    /// <summary>
    /// The skill the daily hero _heroId gives (0 when no row names it).
    /// </summary>
    public static int GetDailySkillId(int _heroId)
    {
        foreach (RefWorldBoss r in worldBoss.Values)
        {
            if (r.DailyHeroID == _heroId)
                return r.DailySkillID;
        }
        return 0;
    }

    public static RefWorldBoss GetWorldBoss(int _arg0)
    {
        RefWorldBoss _ref = null;
        worldBoss.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
