/*
 * Reads VIP rows, one set of privilege limits and flags per VIP level, into the static vip
 * dictionary by ID. Lookups either scan the table for a field value or go through FindNext, which
 * picks the lowest VIPLevel above a starting row that passes a test. FindNext compares VIPLevel
 * values, so its result does not depend on dictionary order. The current player's row comes from
 * PlayerInforMgr rather than from this table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the VIP table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefVIP : RefBase
{
    public int ID;
    public int GarrisonCardNum;
    public int DailyEliteLevelRepeatLimit;
    /// <summary>
    /// Kept apart from ID. GetRefVIPInfo(int) and FindNext match and order rows by this value, not
    /// by the dictionary key.
    /// </summary>
    public int VIPLevel;
    public bool CanCleanSweep;
    public int DailyHellLevelResetRepeatLimit;
    public int DailyEliteLevelResetRepeatLimit;
    public bool IsMaxLv;
    /// <summary>
    /// GetNextVipLevelBig looks for the first higher level where this count grows.
    /// </summary>
    public int SearchLevelFetchTreasureCount;
    public int DailyFrequencyBuyEnergy;
    public int TDActivityBuyTimes;
    /// <summary>
    /// GetNextVipLevelSmall looks for the first higher level where this count grows.
    /// </summary>
    public int SearchLevelFetchRewardCount;
    public int DailyRichRiskBuyDiceLimit;
    public int FateDrawCardNumAdd;
    public int OpenMine_LimitNum;
    public int Amount;
    public int DailyHellLevelRepeatLimit;
    /// <summary>
    /// GetRefFromPrivilegeGiftGood matches goods ids against this field.
    /// </summary>
    public int PrivateGiftID;
    public int DailyFrequencyBuyMoney;
    public int DailyReceiveActivityLimit;
    public int EndlessRefreshCount;
    /// <summary>
    /// GetImmediateCleanEndlessSweep finds the lowest level with this flag set.
    /// </summary>
    public bool ImmediateEndlessCleanSweep;
    public int DailyTrialLevelRepeatLimit;
    public int DailySecretStoreMaxRefresh;
    public int DailyGoldStoreMaxRefresh;
    public int PrivilegePhysicalDan;
    public int PrivilegeSliverChests;
    public int PrivilegeGoldChests;
    public int DailyFreeWorldChatCount;
    public bool WorldBossEnableAutoRevive;
    public bool WorldBossEnableAutoFight;
    public int DailyFreeLevelSweep;
    public int ElementLevelCount;
    public int DailyFrequencyBuySkillPoint;
    public int DailyTJArenaChallengeCount;
    public int TJArenaGoldRewardRate;
    public bool DailyTJArenaAddSweep;
    public bool ElementLevelSweep;
    /// <summary>
    /// The only list column in the row, read through GetList&lt;int&gt;.
    /// </summary>
    public List<int> CritUpLevelList;
    public int DailyActivityItemMaxCount;
    public int StatueVoteMaxCount;
    public int PrivateGiftPrice;
    public int BuyPuzzleLinkTimes;
    public int DailyNormalTrainCount;
    public int DailySpecialTrainCount;
    public int WorshipTimes;
    public int MaxSacrificeCount;
    public int DailyGiveGiftTimesLimit;
    public int DailyArenaFightCanBuy;
    public int DailyArenaFightCount;
    /// <summary>
    /// GetEndlessSweepUnlockLevel finds the lowest level with this flag set.
    /// </summary>
    public bool CanEndlessCleanSweep;

    public static Dictionary<int, RefVIP> vip = new Dictionary<int, RefVIP>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        GarrisonCardNum = GetInt("GarrisonCardNum");
        DailyEliteLevelRepeatLimit = GetInt("DailyEliteLevelRepeatLimit");
        VIPLevel = GetInt("VIPLevel");
        CanCleanSweep = GetBool("CanCleanSweep");
        DailyHellLevelResetRepeatLimit = GetInt("DailyHellLevelResetRepeatLimit");
        DailyEliteLevelResetRepeatLimit = GetInt("DailyEliteLevelResetRepeatLimit");
        IsMaxLv = GetBool("IsMaxLv");
        SearchLevelFetchTreasureCount = GetInt("SearchLevelFetchTreasureCount");
        DailyFrequencyBuyEnergy = GetInt("DailyFrequencyBuyEnergy");
        TDActivityBuyTimes = GetInt("TDActivityBuyTimes");
        SearchLevelFetchRewardCount = GetInt("SearchLevelFetchRewardCount");
        DailyRichRiskBuyDiceLimit = GetInt("DailyRichRiskBuyDiceLimit");
        FateDrawCardNumAdd = GetInt("FateDrawCardNumAdd");
        OpenMine_LimitNum = GetInt("OpenMine_LimitNum");
        Amount = GetInt("Amount");
        DailyHellLevelRepeatLimit = GetInt("DailyHellLevelRepeatLimit");
        PrivateGiftID = GetInt("PrivateGiftID");
        DailyFrequencyBuyMoney = GetInt("DailyFrequencyBuyMoney");
        DailyReceiveActivityLimit = GetInt("DailyReceiveActivityLimit");
        EndlessRefreshCount = GetInt("EndlessRefreshCount");
        ImmediateEndlessCleanSweep = GetBool("ImmediateEndlessCleanSweep");
        DailyTrialLevelRepeatLimit = GetInt("DailyTrialLevelRepeatLimit");
        DailySecretStoreMaxRefresh = GetInt("DailySecretStoreMaxRefresh");
        DailyGoldStoreMaxRefresh = GetInt("DailyGoldStoreMaxRefresh");
        PrivilegePhysicalDan = GetInt("PrivilegePhysicalDan");
        PrivilegeSliverChests = GetInt("PrivilegeSliverChests");
        PrivilegeGoldChests = GetInt("PrivilegeGoldChests");
        DailyFreeWorldChatCount = GetInt("DailyFreeWorldChatCount");
        WorldBossEnableAutoRevive = GetBool("WorldBossEnableAutoRevive");
        WorldBossEnableAutoFight = GetBool("WorldBossEnableAutoFight");
        DailyFreeLevelSweep = GetInt("DailyFreeLevelSweep");
        ElementLevelCount = GetInt("ElementLevelCount");
        DailyFrequencyBuySkillPoint = GetInt("DailyFrequencyBuySkillPoint");
        DailyTJArenaChallengeCount = GetInt("DailyTJArenaChallengeCount");
        TJArenaGoldRewardRate = GetInt("TJArenaGoldRewardRate");
        DailyTJArenaAddSweep = GetBool("DailyTJArenaAddSweep");
        ElementLevelSweep = GetBool("ElementLevelSweep");
        CritUpLevelList = GetList<int>("CritUpLevelList", typeof(int));
        DailyActivityItemMaxCount = GetInt("DailyActivityItemMaxCount");
        StatueVoteMaxCount = GetInt("StatueVoteMaxCount");
        PrivateGiftPrice = GetInt("PrivateGiftPrice");
        BuyPuzzleLinkTimes = GetInt("BuyPuzzleLinkTimes");
        DailyNormalTrainCount = GetInt("DailyNormalTrainCount");
        DailySpecialTrainCount = GetInt("DailySpecialTrainCount");
        WorshipTimes = GetInt("WorshipTimes");
        MaxSacrificeCount = GetInt("MaxSacrificeCount");
        DailyGiveGiftTimesLimit = GetInt("DailyGiveGiftTimesLimit");
        DailyArenaFightCanBuy = GetInt("DailyArenaFightCanBuy");
        DailyArenaFightCount = GetInt("DailyArenaFightCount");
        CanEndlessCleanSweep = GetBool("CanEndlessCleanSweep");
    }

    /// <summary>
    /// The VIP level whose private gift is the goods _giftId.
    /// </summary>
    public static RefVIP GetRefFromPrivilegeGiftGood(int _giftId)
    {
        // Returns the first match in enumeration order. If several rows share a gift id, which one
        // is returned follows the dictionary's order.
        foreach (RefVIP r in vip.Values)
        {
            if (r.PrivateGiftID == _giftId)
                return r;
        }
        return null;
    }

    /// <summary>
    /// The row of the player's current VIP level.
    /// </summary>
    public static RefVIP GetRefVIPInfo()
    {
        // Delegates to PlayerInforMgr, which supplies the row.
        return PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
    }

    /// <summary>
    /// The row of VIP level _vipLevel (null past the top level).
    /// </summary>
    public static RefVIP GetRefVIPInfo(int _vipLevel)
    {
        RefVIP _ref = null;
        // Tries the fast path first, using the level as the key and accepting it only when that
        // row's VIPLevel agrees. Otherwise it scans all rows for a matching VIPLevel.
        if (vip.TryGetValue(_vipLevel, out _ref) && _ref.VIPLevel == _vipLevel)
            return _ref;
        foreach (RefVIP r in vip.Values)
        {
            if (r.VIPLevel == _vipLevel)
                return r;
        }
        return null;
    }

    /// <summary>
    /// The lowest VIP level above _vip that fetches more big treasures a day.
    /// </summary>
    public static RefVIP GetNextVipLevelBig(RefVIP _vip)
    {
        // Returns null when no higher level raises the count.
        return FindNext(_vip, r => r.SearchLevelFetchTreasureCount > _vip.SearchLevelFetchTreasureCount);
    }

    /// <summary>
    /// The lowest VIP level above _vip that fetches more small rewards a day.
    /// </summary>
    public static RefVIP GetNextVipLevelSmall(RefVIP _vip)
    {
        return FindNext(_vip, r => r.SearchLevelFetchRewardCount > _vip.SearchLevelFetchRewardCount);
    }

    /// <summary>
    /// The lowest VIP level that may sweep the endless tower.
    /// </summary>
    public static int GetEndlessSweepUnlockLevel()
    {
        RefVIP r = FindNext(null, v => v.CanEndlessCleanSweep);
        // Returns 0 when no level allows the sweep.
        return r != null ? r.VIPLevel : 0;
    }

    /// <summary>
    /// The lowest VIP level that may finish an endless sweep at once.
    /// </summary>
    public static int GetImmediateCleanEndlessSweep()
    {
        RefVIP r = FindNext(null, v => v.ImmediateEndlessCleanSweep);
        // Returns 0 when no level has the flag.
        return r != null ? r.VIPLevel : 0;
    }

    // The lowest level above _from (any level when _from is null) that _match accepts.
    static RefVIP FindNext(RefVIP _from, System.Predicate<RefVIP> _match)
    {
        RefVIP best = null;
        foreach (RefVIP r in vip.Values)
        {
            // A null _from skips this filter, so every level is considered.
            if (_from != null && r.VIPLevel <= _from.VIPLevel)
                continue;
            if (!_match(r))
                continue;
            // Keeps the lowest matching level. For example, with _from at level 3 and matches at
            // levels 7 and 5, it returns 5 whichever is met first.
            if (best == null || r.VIPLevel < best.VIPLevel)
                best = r;
        }
        return best;
    }
}
