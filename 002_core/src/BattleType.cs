/// <summary>
/// Kind of battle a dungeon runs; the combat window and the result windows key on it.
/// </summary>
public enum BattleType
{
    SCENE_NORMAL,
    BattleType_NormalDungeon,
    BattleType_GuildFarewellDungeon,
    SCENE_HUNT,
    Protect,
    PROTECT = Protect,
    TimeLimit,
    Survival,
    Boss,
    Curse,
    EXP,
    GOLD,
    GenderDungeon,
    GuildBattle,
    BeastGodIslandTeam,
    RiskLevel,
    ManualArena,
    TrailDamage,
    Endless1,
    ActivityEndless,
    ActivityBoss,
    ActivityTower,
    TreasureMap,
    BlackMarket,
    // The star bar's name of the cursed floor's kill count.
    KillCount = Curse,
}
