/*
 * Keeps the player's achievement progress, unclaimed prizes and claimed-prize log in step with
 * server replies. Init registers one handler per reply, and Clear removes them with the same
 * delegates before emptying all three caches. List replies rebuild a cache from scratch, single
 * updates patch one entry, and any change to the prize set is followed by a refresh of every
 * AchievementInfo. Queries by task type filter the achievement cache through the RefAchievement
 * row stored on each entry.
 */
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Achievements and their unclaimed prizes. achieves is keyed by achievement id, achievePrizes
/// by prize sId; every list or update reply refreshes the affected AchievementInfo entries. The
/// prize log lists the prizes already claimed (for the seven-day window).
/// </summary>
public class AchivementMgr : Singleton<AchivementMgr>
{
    public Dictionary<int, AchievementInfo> achieves = new Dictionary<int, AchievementInfo>();
    public Dictionary<long, core.AchievementPrize.data> achievePrizes = new Dictionary<long, core.AchievementPrize.data>();
    List<core.AchievementPrize.data> prizeLogs = new List<core.AchievementPrize.data>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, S_LoadAchieveList.MsgID, OnLoadAchieveList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, S_UpdateAchieve.MsgID, OnUpdateAchieve, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, S_LoadAchievePrizeList.MsgID, OnLoadAchievePrizeList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, S_PickUpAchievePrize.MsgID, OnPickUpAchievePrize, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 0x4d, OnPickUpAllAchievePrize, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, S_LoadAchievePrizeLogList.MsgID, OnLoadAchievePrizeLogList, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, S_LoadAchieveList.MsgID, OnLoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, S_UpdateAchieve.MsgID, OnUpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, S_LoadAchievePrizeList.MsgID, OnLoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, S_PickUpAchievePrize.MsgID, OnPickUpAchievePrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 0x4d, OnPickUpAllAchievePrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, S_LoadAchievePrizeLogList.MsgID, OnLoadAchievePrizeLogList);
        achieves.Clear();
        achievePrizes.Clear();
        prizeLogs.Clear();
    }

    /// <summary>
    /// An entry whose id has no RefAchievement row is skipped. Because of this, every stored info
    /// has a non-null refData, which GetAchievements and GetReachCnt read without checking. An
    /// existing info object is reused and updated instead of replaced, so references others already
    /// hold to it stay current.
    /// </summary>
    void SetAchieve(core.AchieveInfo.data _data)
    {
        RefAchievement refData = RefAchievement.GetRef(_data.achieveId);
        if (refData == null)
            return;
        AchievementInfo info;
        if (!achieves.TryGetValue(_data.achieveId, out info))
        {
            info = new AchievementInfo();
            achieves.Add(_data.achieveId, info);
        }
        info.data = _data;
        info.refData = refData;
        info.Refresh();
    }

    void RefreshAll()
    {
        foreach (AchievementInfo info in achieves.Values)
            info.Refresh();
    }

    void OnLoadAchieveList(NetworkPacket _msg)
    {
        S_LoadAchieveList.data data = _msg.GetPacketData<S_LoadAchieveList.data>();
        // Cleared first, so achievements missing from the new list disappear instead of lingering
        // from an earlier reply.
        achieves.Clear();
        foreach (core.AchieveInfo.data achieve in data.achieveList)
            SetAchieve(achieve);
    }

    void OnUpdateAchieve(NetworkPacket _msg)
    {
        S_UpdateAchieve.data data = _msg.GetPacketData<S_UpdateAchieve.data>();
        if (data.achieveInfo != null)
            SetAchieve(data.achieveInfo);
    }

    void OnLoadAchievePrizeList(NetworkPacket _msg)
    {
        S_LoadAchievePrizeList.data data = _msg.GetPacketData<S_LoadAchievePrizeList.data>();
        achievePrizes.Clear();
        // Keyed by sId. If a list repeats an sId, the later prize overwrites the earlier one.
        foreach (core.AchievementPrize.data prize in data.prizeList)
            achievePrizes[prize.sId] = prize;
        // Every achievement is refreshed, not only those whose prizes changed, because the whole
        // prize set was replaced.
        RefreshAll();
    }

    /// <summary>
    /// The claimed prize stays in achievePrizes for the windows' handlers, which read and then
    /// remove it; it is logged as received here.
    /// </summary>
    void OnPickUpAchievePrize(NetworkPacket _msg)
    {
        S_PickUpAchievePrize.data data = _msg.GetPacketData<S_PickUpAchievePrize.data>();
        // A failed claim leaves both the prize map and the log untouched.
        if (!data.success)
            return;
        core.AchievementPrize.data prize;
        if (achievePrizes.TryGetValue(data.prizeSId, out prize))
            prizeLogs.Add(prize);
    }

    void OnPickUpAllAchievePrize(NetworkPacket _msg)
    {
        S_PickUpAllAchievePrize.data data = _msg.GetPacketData<S_PickUpAllAchievePrize.data>();
        if (!data.success)
            return;
        // Unlike the single claim, the batch reply removes each claimed prize here. An sId not in
        // the map is skipped without being logged.
        foreach (long sid in data.prizeSIds)
        {
            core.AchievementPrize.data prize;
            if (achievePrizes.TryGetValue(sid, out prize))
            {
                prizeLogs.Add(prize);
                achievePrizes.Remove(sid);
            }
        }
        RefreshAll();
    }

    void OnLoadAchievePrizeLogList(NetworkPacket _msg)
    {
        S_LoadAchievePrizeLogList.data data = _msg.GetPacketData<S_LoadAchievePrizeLogList.data>();
        // Replaces the whole log with the server's list, which also drops any entries the pick-up
        // handlers appended locally.
        prizeLogs.Clear();
        prizeLogs.AddRange(data.prizeLogList);
    }

    /// <summary>
    /// Returns null when the id is unknown, including ids skipped for lacking a table row.
    /// </summary>
    public AchievementInfo GetAchievementInfo(int _achieveId)
    {
        AchievementInfo info;
        achieves.TryGetValue(_achieveId, out info);
        return info;
    }

    /// <summary>
    /// The achievements of the task type, in table sort order.
    /// </summary>
    public List<AchievementInfo> GetAchievements(TaskType _taskType)
    {
        List<AchievementInfo> list = new List<AchievementInfo>();
        foreach (AchievementInfo info in achieves.Values)
        {
            if (info.refData.TaskType == _taskType)
                list.Add(info);
        }
        // Sorted by ascending SortID. List.Sort is not stable, so entries with equal SortID can
        // come out in any order.
        list.Sort((a, b) => a.refData.SortID.CompareTo(b.refData.SortID));
        return list;
    }

    /// <summary>
    /// Number of achievements of the task type with a prize waiting to be claimed.
    /// </summary>
    public int GetReachCnt(TaskType _taskType)
    {
        int count = 0;
        foreach (AchievementInfo info in achieves.Values)
        {
            // An empty cache, or a type with no entries, gives 0.
            if (info.refData.TaskType == _taskType && info.CheckHasPrize())
                count++;
        }
        return count;
    }

    /// <summary>
    /// Whether the prize of the achievement's stage (0-based) was already claimed.
    /// </summary>
    public bool CheckPrizeReceived(int _achieveId, int _progressIdx)
    {
        foreach (core.AchievementPrize.data prize in prizeLogs)
        {
            // achieveCount counts stages from 1 while _progressIdx counts from 0. A logged prize
            // with achieveCount 3 therefore matches _progressIdx 2.
            if (prize.achieveId == _achieveId && prize.achieveCount - 1 == _progressIdx)
                return true;
        }
        return false;
    }

    public void Send_C0249_LoadAchieveList()
    {
        Session.session.Send(make_C0249_LoadAchieveList.Make());
    }

    public void Send_C024b_LoadAchievePrizeList()
    {
        Session.session.Send(make_C024b_LoadAchievePrizeList.Make());
    }

    public void Send_C024e_LoadAchievePrizeLogList()
    {
        Session.session.Send(make_C024e_LoadAchievePrizeLogList.Make());
    }

    public void C024c_PickUpAchievePrize(long _prizeSid)
    {
        Session.session.Send(make_C024c_PickUpAchievePrize.Make(_prizeSid));
    }
}
