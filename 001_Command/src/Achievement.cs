/// <summary>
/// Names of the achievement kinds (the AchieveName column of the Achievement table), which the
/// task, achievement and seven-day windows compare against to format and to route their rows.
/// </summary>
public static class Achievement
{
    /// <summary>
    /// Each value spells its constant's own name exactly. Matching a table's AchieveName against
    /// these strings is exact, so case and underscores both count: a row spelled differently in
    /// either way matches none of them.
    /// </summary>
    public const string AllHeroOneStar = "AllHeroOneStar";
    public const string Arena_Evolution = "Arena_Evolution";
    public const string Arena_WinCount = "Arena_WinCount";
    /// <summary>
    /// BIND_FB_EN, INVIAT_FRIEND_EN and LIKE_FB_PAGE_EN are used exactly as spelled. A table row
    /// must carry the same spelling, including the suffix, to be routed by them.
    /// </summary>
    public const string BIND_FB_EN = "BIND_FB_EN";
    public const string Buy_Shop_Buy = "Buy_Shop_Buy";
    public const string ChampionshipWarWin = "ChampionshipWarWin";
    public const string ChordMaster = "ChordMaster";
    /// <summary>
    /// ClimbLevel and Climb_Level are two separate kinds that differ only by the underscore. A row
    /// carrying one never matches the other.
    /// </summary>
    public const string ClimbLevel = "ClimbLevel";
    public const string Climb_Level = "Climb_Level";
    public const string Copy_ExpCall = "Copy_ExpCall";
    public const string Copy_NormalCall = "Copy_NormalCall";
    public const string DayFate = "DayFate";
    public const string DayReward = "DayReward";
    public const string EliteElementLevel = "EliteElementLevel";
    public const string EnhanceTimes = "EnhanceTimes";
    public const string EquipOne = "EquipOne";
    public const string EquipStar = "EquipStar";
    public const string Equip_Refine = "Equip_Refine";
    public const string Equip_Strengthen = "Equip_Strengthen";
    public const string Evolution_Active = "Evolution_Active";
    public const string Evolution_Level = "Evolution_Level";
    public const string FormTeamLvl = "FormTeamLvl";
    public const string Friend_Add = "Friend_Add";
    public const string GradeHeroOne = "GradeHeroOne";
    public const string GradeOneHeroNum = "GradeOneHeroNum";
    public const string GuildWarWin = "GuildWarWin";
    public const string Guild_Create = "Guild_Create";
    public const string Guild_Donate = "Guild_Donate";
    public const string Guild_Dungeon = "Guild_Dungeon";
    /// <summary>
    /// The upper-case values here and below keep their case, so a table row written in another case
    /// falls through every comparison with these constants.
    /// </summary>
    public const string HAVE_TITLE_TYPE = "HAVE_TITLE_TYPE";
    public const string HUNT_KEY = "HUNT_KEY";
    public const string INVIAT_FRIEND_EN = "INVIAT_FRIEND_EN";
    public const string KILL_LEVEL = "KILL_LEVEL";
    public const string LIKE_FB_PAGE_EN = "LIKE_FB_PAGE_EN";
    public const string NormalGroupLevel = "NormalGroupLevel";
    public const string NormalLevel = "NormalLevel";
    public const string NormalLevelStar = "NormalLevelStar";
    public const string NormalMapLevel = "NormalMapLevel";
    public const string PvP = "PvP";
    public const string PvpNum = "PvpNum";
    /// <summary>
    /// REACH_LEVEL and REACH_LEVEL_KEY are distinct values. Under exact comparison one is not taken
    /// as a prefix of the other.
    /// </summary>
    public const string REACH_LEVEL = "REACH_LEVEL";
    public const string REACH_LEVEL_KEY = "REACH_LEVEL_KEY";
    public const string RiskLevel = "RiskLevel";
    public const string ShareDaily = "ShareDaily";
    public const string Shop_Act_Buy = "Shop_Act_Buy";
    public const string Skill_Upgrade = "Skill_Upgrade";
    public const string SkyArenaGradeBreak = "SkyArenaGradeBreak";
    public const string SummonBoss_Attack = "SummonBoss_Attack";
    public const string TODAY_ARENA_RATE = "TODAY_ARENA_RATE";
    public const string TOTAL_WINNING_RATE = "TOTAL_WINNING_RATE";
    public const string TrialLevel = "TrialLevel";
    public const string Trial_Pass = "Trial_Pass";
    public const string VIP_ExtractSilver = "VIP_ExtractSilver";
    public const string WorldBoss_Attack = "WorldBoss_Attack";
    public const string World_Send = "World_Send";
    /// <summary>
    /// The achGoto values start with a lower-case letter, unlike most kinds above, and are matched
    /// exactly like any other kind.
    /// </summary>
    public const string achGotoBossLevel = "achGotoBossLevel";
    public const string achGotoClimbTower = "achGotoClimbTower";
    public const string achGotoElectrify = "achGotoElectrify";
    public const string achGotoElement = "achGotoElement";
    public const string achGotoRiskLevel = "achGotoRiskLevel";
    public const string achGotoStore = "achGotoStore";
    public const string achGotoTeamPk = "achGotoTeamPk";
    public const string achGotoWorldBoss = "achGotoWorldBoss";
}
