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
    DRT_dungeonChallengeTimes,
    DRVT_GUILD_BATTLE_CHALLENGE_COUNT,
    DRVT_GUILD_DUNGEON_VALUE,
    DRVT_GUILD_SALARY_TIMES,
    DRVT_WORSHIP_TIMES,
    DRV_STATUE_VOTE_COUNT,
    DRValue_NormalTrainCount,
    DRValue_SpecialTrainCount,
    DailyRefresh_GuildWelfareRwd,
    DailyRefresh_VoteValue,
    ELEMENTLEVEL_FIRE,
    ELEMENTLEVEL_GOLD,
    ELEMENTLEVEL_WATER,
    ELEMENTLEVEL_WOOD,
    Gold,
    GuildWarFighting,
    Guild_Worship,
    ITEM_DONATE,
    RichRiskBuyDiceTime_128,
    TURNTABLE,
    TreasureKingSelectTimes,
    daily_refresh_type_jietobiaosai_signUp,
    eActivityItem,
}
