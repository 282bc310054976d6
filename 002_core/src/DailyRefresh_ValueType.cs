/// <summary>
/// Kinds of the counters the server resets each day (DailyRefreshValueMgr; core.DailyRefreshValue.type
/// holds the number).
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum DailyRefresh_ValueType
{
    Activity,
    AwakenCount,
    BossEvolveStone,
    BossKillChip,
    Crossed,
    DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_REWARD_TREASURE_COUNT,
    DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_TREASURE_COUNT,
    DRVT_GUILD_BATTLE_CHALLENGE_COUNT,
    DRVT_GUILD_DUNGEON_VALUE,
    DRVT_GUILD_SALARY_TIMES,
    DRVT_WORSHIP_TIMES,
    DRV_STATUE_VOTE_COUNT,
    DRValue_NormalTrainCount,
    DRValue_SpecialTrainCount,
    DailyRefresh_VoteValue,
    ELEMENTLEVEL_FIRE,
    ELEMENTLEVEL_GOLD,
    ELEMENTLEVEL_WATER,
    ELEMENTLEVEL_WOOD,
    Gold,
    GuildWarFighting,
    ITEM_DONATE,
    RichRiskBuyDiceTime_128,
    TURNTABLE,
    TreasureKingSelectTimes,
    daily_refresh_type_jietobiaosai_signUp,
    eActivityItem,
    // The welfare box's claims, the worships and the guild dungeon fights of the day under the names
    // the main window, the member window and the guild level window read them by.
    DailyRefresh_GuildWelfareRwd = DRVT_GUILD_SALARY_TIMES,
    Guild_Worship = DRVT_WORSHIP_TIMES,
    DRT_dungeonChallengeTimes = DRVT_GUILD_DUNGEON_VALUE,
}
