/*
 * Holds one achievement's server state (data) with its reference row (refData) and works out which
 * step to show, its claim state, progress text, description and title. Refresh is the entry point:
 * it resets index, prizeSid and indexState, picks the step from pending prizes in
 * AchivementMgr.achievePrizes or from data, then calls RefreshProcess, RefreshDescription and
 * RefreshTitle. The per-step lists in refData are all read at index, so Refresh has to run before
 * the other members read that state.
 */
using UnityEngine;
using System.Collections.Generic;
using core;
public class AchievementInfo
{
    public core.AchieveInfo.data data;
    public RefAchievement refData;
    //当前显示的序号
    public int index = 0;
    //成就领取序号
    public TaskStateType indexState = TaskStateType.未达成;
    /// <summary>
    /// Server sid of an unclaimed prize for this achievement found by Refresh; 0 means none, which
    /// makes RefreshProcess fall back to data and the refData lists.
    /// </summary>
    public long prizeSid = 0;
    public int prizeId = 0;
    public string processInfo = string.Empty;
    public string description = string.Empty;
    // 真正显示的title
    public string title = string.Empty;
    /// <summary>
    /// Only set by RefreshProcess for TODAY_ARENA_RATE achievements; Refresh does not reset it.
    /// </summary>
    public string challengeTimes;
    /// <summary>
    /// Formats refData.GetDescription() with up to three args taken from the step lists at index,
    /// in the order first, second, third, filling {0}, {1} and {2}. A list with no entry at index
    /// adds no arg, so the later args shift down a slot.
    /// </summary>
    void RefreshDescription()
    {
        description = string.Empty;
        List<string> args = new List<string>();
        int firstArg = 0;
        if (index < refData.FirstArgsList.Count)
        {
            firstArg = refData.FirstArgsList[index];
            string strFirstArg = firstArg.ToString();
            args.Add(strFirstArg);
        }
        if (index < refData.SecondArgsList.Count)
        {
            int arg = refData.SecondArgsList[index];
            string strArg = arg.ToString();
            if (refData.AchieveName == Achievement.HAVE_TITLE_TYPE)
            {
                strArg = GeneralDefine.GetQualityString(arg);
            }
            // For the four level-based achievement names the second arg is a level ID shown as
            // that level's name; an unknown ID is logged and stays numeric. The third arg below is
            // treated the same way as a scene ID.
            if (refData.AchieveName == Achievement.KILL_LEVEL || refData.AchieveName == Achievement.REACH_LEVEL_KEY || refData.AchieveName == Achievement.REACH_LEVEL || refData.AchieveName == Achievement.HUNT_KEY)
            {
                RefLevel levelData = RefLevel.GetRefLevel(arg);
                if (levelData == null)
                {
                    UnityEngine.Debug.LogError("RefreshDescription not exist level:" + arg);
                }
                else
                    strArg = levelData.GetName();
            }
            args.Add(strArg);
        }
        if (index < refData.ThreeArgsList.Count)
        {
            int arg3 = refData.ThreeArgsList[index];
            string strArg3 = arg3.ToString();
            if (refData.AchieveName == Achievement.KILL_LEVEL || refData.AchieveName == Achievement.REACH_LEVEL_KEY || refData.AchieveName == Achievement.REACH_LEVEL || refData.AchieveName == Achievement.HUNT_KEY)
            {
                RefScene sceneData = RefScene.GetScene(arg3);
                if (sceneData == null)
                {
                    UnityEngine.Debug.LogError("RefreshDescription not exist level:" + arg3);
                }
                else
                    strArg3 = sceneData.GetSection();
            }
            args.Add(strArg3);
        }
        // string.Format throws when the template uses more placeholders than args were collected,
        // e.g. {2} with only two args; the catch logs the template and leaves description empty,
        // or holding the plain result if only the second format failed.
        try
        {
            description = string.Format(refData.GetDescription(), args.ToArray());

            // firstArg is still 0 here when FirstArgsList had no entry at index.
            if (PluginSingleton<VersionMgr>.Instance.ruPlural)
            {
                description = string.Format(refData.GetRUDescription(firstArg), args.ToArray());
            }
        }
        catch
        {
            UnityEngine.Debug.LogError("description : " + refData.GetDescription());

            if(PluginSingleton<VersionMgr>.Instance.ruPlural)
                UnityEngine.Debug.LogError("description : " + refData.GetRUDescription(firstArg));
        }
    }

    void RefreshTitle()
    {
        title = refData.GetTitle();
    }

    /// <summary>
    /// When prizeSid names a pending prize, progress and prizeId come from that prize record and
    /// the method returns early; otherwise they come from data and the step lists at index.
    /// </summary>
    void RefreshProcess()
    {
        prizeId = 0;
        processInfo = string.Empty;

        int completeCount = 0;
        if (prizeSid != 0)
        {
            core.AchievementPrize.data achievementPrize = null;
            if (Singleton<AchivementMgr>.Instance.achievePrizes.TryGetValue(prizeSid, out achievementPrize))
            {
                if (index < refData.Process.Count)
                {
                    // Progress is capped at the step's target: with Process[index] = 10 and
                    // completeCount 13 the text becomes "10/10".
                    completeCount = Mathf.Min(refData.Process[index], achievementPrize.completeCount);
                }
                else
                {
                    completeCount = achievementPrize.completeCount;
                    UnityEngine.Debug.LogError("RefreshProcess process.count < index, achieveid:" + refData.ID);
                }
                prizeId = achievementPrize.prizeID;
                processInfo = string.Format("{0}/{1}", completeCount, refData.Process[index]);
                return;
            }
        }

        if (index < refData.PrizeIDList.Count)
        {
            prizeId = refData.PrizeIDList[index];
        }
        else
        {
            prizeId = 0;
            UnityEngine.Debug.LogError(string.Format("achieveID [{0}] RefreshProcess not find Prize , index:{1}", refData.ID, index));
        }


        // The target defaults to 1 when Process has no entry at index, so a completed count of 3
        // then shows "1/1".
        int maxCount = 1;
        if (index < refData.Process.Count)
        {
            maxCount = refData.Process[index];
        }
        completeCount = Mathf.Min(maxCount, data.completeCount);


        // TODAY_ARENA_RATE shows a localized line from the raw completeCount instead of a capped
        // ratio.
        if (refData != null && refData.AchieveName == Achievement.TODAY_ARENA_RATE)
        {
            processInfo = GameMessage.GetLang("TodayArenaRate", data.completeCount);

            if (refData.FirstArgsList.Count >= 2)
            {
                //今日已挑战x次
                challengeTimes = GameMessage.GetLang("ChallengeTimes", data.extendArgument3, refData.SecondArgsList[index]);
            }
        }
        else
        {
            processInfo = string.Format("{0}/{1}", completeCount, maxCount);
        }
    }
    /// <summary>
    /// For types other than ONCE and CYC, index stays 0 and the state stays 未达成.
    /// </summary>
    public void Refresh()
    {
        index = 0;
        prizeSid = 0;
        indexState = TaskStateType.未达成;

        // ONCE: a pending prize whose achieveId matches marks the step 已完成, and if several match,
        // the last one iterated supplies prizeSid. With no pending prize, isCompleted == 1 means
        // 已领取.
        if (refData.AchieveType == AchieveType.ONCE)
        {
            foreach (core.AchievementPrize.data achievementPrize in Singleton<AchivementMgr>.Instance.achievePrizes.Values)
            {
                if (achievementPrize.achieveId != data.achieveId)
                {
                    continue;
                }
                prizeSid = achievementPrize.sId;
            }
            if (prizeSid != 0)
            {
                indexState = TaskStateType.已完成;
            }
            else if (data.isCompleted == 1)
            {
                indexState = TaskStateType.已领取;
            }
        }
        else if (refData.AchieveType == AchieveType.CYC)
        {
            // CYC: among matching pending prizes the lowest achieveCount wins and index becomes
            // that count minus 1. Example: pending counts 3 and 2 pick the count-2 prize and index
            // 1. -1 marks "none seen yet".
            int maxAchieveCount = -1;
            foreach (core.AchievementPrize.data achievementPrize in Singleton<AchivementMgr>.Instance.achievePrizes.Values)
            {
                if (achievementPrize.achieveId != data.achieveId)
                {
                    continue;
                }

                if (maxAchieveCount == -1 || achievementPrize.achieveCount < maxAchieveCount)
                {
                    prizeSid = achievementPrize.sId;
                    maxAchieveCount = achievementPrize.achieveCount;
                    index = maxAchieveCount - 1;
                    indexState = TaskStateType.已完成;
                }
            }

            // With no pending prize, an unfinished cycle shows the next step at data.achieveCount,
            // and a finished one shows the last step reached at achieveCount - 1.
            if (prizeSid == 0)
            {
                if(data.isCompleted == 0)
                {
                    indexState = TaskStateType.未达成;
                    index = data.achieveCount;
                }
                else
                {
                    indexState = TaskStateType.已领取;
                    index = data.achieveCount - 1;
                }
            }
        }
        RefreshProcess();
        RefreshDescription();
        RefreshTitle();
    }

   
    /// <summary>
    /// Requires both that the step's prerequisite level, if one is configured at index, has
    /// progress in LevelMgr, and that the team level meets the required level. With two or more
    /// ConditionList entries the required level is read at index; with fewer, entry 0 applies to
    /// every step.
    /// </summary>
    public bool CheckShowCondition()
    {
        bool bCond1 = true;
        int conditionNum = refData.ConditionPreLevelId.Count;

        if (conditionNum > 0 && index < conditionNum)
        {
            int conditionLevelId = refData.ConditionPreLevelId[index];
            bCond1 = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(conditionLevelId) != null;
        }

        bool bCond2 = false;
        if (refData.ConditionList.Count >= 2)
        {
            bCond2 = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= refData.ConditionList[index];
        }
        else
        {
            bCond2 = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= refData.ConditionList[0];
        }
        

        return bCond1 && bCond2;
    }

    //查询是否有没领取的奖励
    public bool CheckHasPrize()
    {
        bool isHasPrize = false;

        // Outside ZhouChang the answer comes from the state Refresh computed. ZhouChang tasks
        // instead scan the pending prizes for any with this achieveId.
        if (refData.TaskType != TaskType.ZhouChang)
        {
            isHasPrize = indexState == TaskStateType.已完成;
        } 
        else
        {
            foreach (core.AchievementPrize.data achievementPrize in Singleton<AchivementMgr>.Instance.achievePrizes.Values)
            {
                if (achievementPrize.achieveId != data.achieveId)
                {
                    continue;
                }

                isHasPrize = true;
                break;
            }
        }

        return isHasPrize;
    }
}
