/*
 * Hunt dungeon on the endless base with one monster at a time. It grades the run by seconds
 * remaining against the current dungeon's TIME_LESS thresholds. Zero stars means failure, and any
 * star means victory.
 */
using UnityEngine;
using System.Collections.Generic;

public class HuntDungeon : EndlessDungeon
{
    public HuntDungeon()
        : base()
    {
        battleType = BattleType.SCENE_HUNT;
        limitMobNum = 1;
    }

    protected override void CheckCondition()
    {
        // Seconds left before the time limit.
        int cost = limitTime - (int)battleTime;
        totalStar = 0;
        int targetTime1 = 0, targetTime2 = 0;
        List<int> targetTimes = new List<int>();
        foreach (DungeonCondition con in ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).conditionList)
        {
            if (con.refCondition.Condition == LevelCondition.TIME_LESS)
            {
                targetTimes.Add(int.Parse(con.refCondition.ArgumentList[0]));
            }
        }
        // Ascending order. Thresholds 60 and 30 sort to 30, 60; with 45 seconds left, the stars
        // are 45>0 and 45>30, giving 2.
        targetTimes.Sort(Compare);
        // Defaults of 1 and 2 apply when fewer than two thresholds are configured.
        targetTime1 = targetTimes.Count > 0 ? targetTimes[0] : 1;
        targetTime2 = targetTimes.Count > 1 ? targetTimes[1] : 2;
        if (cost > 0) totalStar++;
        if (cost > targetTime1) totalStar++;
        if (cost > targetTime2) totalStar++;
        if (totalStar == 0)
        {
            FailHandle();
        }
        else
        {
            VictoryHandle();
        }
    }

    /// <summary>
    /// Orders thresholds ascending; it never returns 0.
    /// </summary>
    int Compare(int value1,int value2)
    {
        if (value1 > value2)
            return 1;
        else
            return -1;
    }
}
