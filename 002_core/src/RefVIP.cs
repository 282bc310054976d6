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
    public int VIPLevel;
    public bool CanCleanSweep;
    public int DailyHellLevelResetRepeatLimit;
    public int DailyEliteLevelResetRepeatLimit;
    public bool IsMaxLv;
    public int SearchLevelFetchTreasureCount;
    public string DailyFrequencyBuyEnergy;
    public int TDActivityBuyTimes;
    public int SearchLevelFetchRewardCount;
    public int DailyRichRiskBuyDiceLimit;
    public string FateDrawCardNumAdd;
    public int OpenMine_LimitNum;
    public int Amount;
    public int DailyHellLevelRepeatLimit;
    public int PrivateGiftID;
    public string DailyFrequencyBuyMoney;
    public string DailyReceiveActivityLimit;
    public string EndlessRefreshCount;
    public bool ImmediateEndlessCleanSweep;
    public string DailyTrialLevelRepeatLimit;
    public string DailySecretStoreMaxRefresh;
    public string DailyGoldStoreMaxRefresh;
    public string PrivilegePhysicalDan;
    public string PrivilegeSliverChests;
    public string PrivilegeGoldChests;
    public int DailyFreeWorldChatCount;
    public bool WorldBossEnableAutoRevive;
    public bool WorldBossEnableAutoFight;
    public int DailyFreeLevelSweep;
    public string ElementLevelCount;
    public string DailyFrequencyBuySkillPoint;
    public string DailyTJArenaChallengeCount;
    public int TJArenaGoldRewardRate;
    public bool DailyTJArenaAddSweep;
    public bool ElementLevelSweep;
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
        DailyFrequencyBuyEnergy = GetString("DailyFrequencyBuyEnergy");
        TDActivityBuyTimes = GetInt("TDActivityBuyTimes");
        SearchLevelFetchRewardCount = GetInt("SearchLevelFetchRewardCount");
        DailyRichRiskBuyDiceLimit = GetInt("DailyRichRiskBuyDiceLimit");
        FateDrawCardNumAdd = GetString("FateDrawCardNumAdd");
        OpenMine_LimitNum = GetInt("OpenMine_LimitNum");
        Amount = GetInt("Amount");
        DailyHellLevelRepeatLimit = GetInt("DailyHellLevelRepeatLimit");
        PrivateGiftID = GetInt("PrivateGiftID");
        DailyFrequencyBuyMoney = GetString("DailyFrequencyBuyMoney");
        DailyReceiveActivityLimit = GetString("DailyReceiveActivityLimit");
        EndlessRefreshCount = GetString("EndlessRefreshCount");
        ImmediateEndlessCleanSweep = GetBool("ImmediateEndlessCleanSweep");
        DailyTrialLevelRepeatLimit = GetString("DailyTrialLevelRepeatLimit");
        DailySecretStoreMaxRefresh = GetString("DailySecretStoreMaxRefresh");
        DailyGoldStoreMaxRefresh = GetString("DailyGoldStoreMaxRefresh");
        PrivilegePhysicalDan = GetString("PrivilegePhysicalDan");
        PrivilegeSliverChests = GetString("PrivilegeSliverChests");
        PrivilegeGoldChests = GetString("PrivilegeGoldChests");
        DailyFreeWorldChatCount = GetInt("DailyFreeWorldChatCount");
        WorldBossEnableAutoRevive = GetBool("WorldBossEnableAutoRevive");
        WorldBossEnableAutoFight = GetBool("WorldBossEnableAutoFight");
        DailyFreeLevelSweep = GetInt("DailyFreeLevelSweep");
        ElementLevelCount = GetString("ElementLevelCount");
        DailyFrequencyBuySkillPoint = GetString("DailyFrequencyBuySkillPoint");
        DailyTJArenaChallengeCount = GetString("DailyTJArenaChallengeCount");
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

    public static RefVIP GetRefFromPrivilegeGiftGood(int _arg0)
    {
        RefVIP _ref = null;
        vip.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static RefVIP GetRefVIPInfo(int _arg0 = 0)
    {
        RefVIP _ref = null;
        vip.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public static void GetNextVipLevelBig(RefVIP _arg0)
    {
    }

    public static void GetNextVipLevelSmall(RefVIP _arg0)
    {
    }

    public static int GetEndlessSweepUnlockLevel()
    {
        return 0;
    }

    public static int GetImmediateCleanEndlessSweep()
    {
        return 0;
    }
}
