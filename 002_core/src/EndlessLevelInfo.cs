/*
 * Wraps the server's endless-level progress record and copies its death flag, stars and buff ids
 * into client fields. The constructor also checks whether a config entry exists for the level
 * after the current one, which tells it if the last level has been reached. GetPrintStr builds one
 * localized, tab-separated text of the progress and sweep fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessLevelInfo
{
    public core.EndlessLevelInfo.data data;
    public bool isDead;
    public bool IsReachLastLevel;
    public List<int> stars = new List<int>();
    public List<int> buffIds = new List<int>();

    public EndlessLevelInfo(core.EndlessLevelInfo.data _data)
    {
        data = _data;
        // The server sends the flag as an int, and only the value 1 counts as dead.
        isDead = _data.isDead == 1;

        stars.Clear();
        // The elements are copied into this object's own lists, so later changes to stars or
        // buffIds do not touch the packet's lists.
        stars.AddRange(_data.stars);

        buffIds.Clear();
        buffIds.AddRange(_data.buffIds);
        int nextLv = data.currentLevel + 1;
        RefEndlessLevel next = RefEndlessLevel.GetRef(nextLv);
        // A missing config entry for currentLevel + 1 marks the last level: if entries stop at 100
        // and currentLevel is 100, GetRef(101) returns null.
        IsReachLastLevel = next == null;
    }

    /// <summary>
    /// 扫荡的最大层数。
    /// 获得当前最大层数（五的倍数）
    /// </summary>
    public int SweapMaxLevel
    {
        get
        {
            // Integer division rounds down to a multiple of Level_Count_Per_Dream (5): level 23
            // gives 23/5=4 and 4*5=20, and any level below 5 gives 0.
            int temp = data.level / EndlessLevelMgr.Level_Count_Per_Dream;
            return temp * EndlessLevelMgr.Level_Count_Per_Dream;
        }
    }
    
    public string GetPrintStr()
    {
        // Each field is appended after its localized label and followed by three tabs; the section
        // headings get no separator.
        string result = GameMessage.GetLang("EndlessLevelProgressInfo");
        result += GameMessage.GetLang("CurLevel") + data.currentLevel + "\t\t\t";
        result += GameMessage.GetLang("TodayResetNum") + data.resetCount + "\t\t\t";
        result += GameMessage.GetLang("MaxClearLevel") + data.level + "\t\t\t";
        result += GameMessage.GetLang("Rank") + data.rank + "\t\t\t";
        result += GameMessage.GetLang("ClearAllLevelTime") + data.useTime + "\t\t\t";

        result += GameMessage.GetLang("AboutReap");
        
        result += GameMessage.GetLang("ReapStateAndItReaping") + data.sweepStatus + "\t\t\t";
        result += GameMessage.GetLang("HaveNoGetRwd") + data.waitSweepReward + "\t\t\t";
        result += GameMessage.GetLang("RwdLeftTime") + data.sweepRemainTime + "\t\t\t";
        result += GameMessage.GetLang("CurChallengeLevel") + data.currentSweepLevel + "\t\t\t";
        result += GameMessage.GetLang("StartChallengeLevel") + data.beginSweepLevel + "\t\t\t";
        result += GameMessage.GetLang("MaxChallengeLevel") + data.endSweepLevel + "\t\t\t";

        return result;
    }
}
