/*
 * Turns rows of the general settings table into typed values. The scalar properties each pass
 * their own name as a literal key to RefGeneral's typed getters. List, flag, long, double and
 * colour values go through the private static helpers at the end, which split the text on ';',
 * pick an item by index and parse it with the invariant culture. Every public lookup by quality,
 * element, camp, type or level goes through GetListItem, so the enum value or number is a
 * zero-based position in one list row. Nothing is cached: each read goes back to RefGeneral.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's general constants. Each property reads the row of the general settings table
/// (RefGeneral) whose Key is the property's name, so a value is current as soon as RefDataMgr has
/// loaded the table; a key with no row gives 0, an empty text or an empty list. Lists are written
/// in the table separated by ';', colours as RRGGBB hex.
/// </summary>
public class GeneralDefine : PluginSingleton<GeneralDefine>
{
    /// <summary>
    /// Static alias for the Instance inherited from PluginSingleton&lt;GeneralDefine&gt;. The
    /// properties and lookups such as IsCurrency, GetCampIcon and GetQualityIcon are instance
    /// members, so callers write GeneralDefine.inst.Name. GetPropName, GetQualityString,
    /// IsPercentBuff and the private helpers are static and are called on the class itself.
    /// </summary>
    public static GeneralDefine inst
    {
        get { return Instance; }
    }

    /// <summary>
    /// Each getter calls RefGeneral on every read and stores nothing here, so reading one in a loop
    /// repeats the lookup. The string literal, not the property name, is the key that is looked up.
    /// Renaming a property alone leaves its row unchanged, while editing the literal points it at a
    /// different row. Names such as AcitiveSkillBreakEnergy are therefore kept exactly as written.
    /// </summary>
    public float AcitiveSkillBreakEnergy { get { return RefGeneral.GetFloatValue("AcitiveSkillBreakEnergy"); } }
    public float ActiveSkillDefPerFactor { get { return RefGeneral.GetFloatValue("ActiveSkillDefPerFactor"); } }
    public float ActiveSkillDmgPerFactor { get { return RefGeneral.GetFloatValue("ActiveSkillDmgPerFactor"); } }
    /// <summary>
    /// Text properties pass string.Empty as the default to GetStringValue. That default is what
    /// they hand back for a key with no row, so callers can use the result directly or test it with
    /// string.IsNullOrEmpty.
    /// </summary>
    public string ActivityIcon { get { return RefGeneral.GetStringValue("ActivityIcon", string.Empty); } }
    public string ActivityItemID { get { return RefGeneral.GetStringValue("ActivityItemID", string.Empty); } }
    public int ActivityMaxReward { get { return RefGeneral.GetIntValue("ActivityMaxReward"); } }
    public int AddBloodSize { get { return RefGeneral.GetIntValue("AddBloodSize"); } }
    /// <summary>
    /// Flags are stored as integers and read through GetBool, where any non-zero value is true. So
    /// 1 and 2 both turn the flag on, and 0 or a missing key turns it off.
    /// </summary>
    public bool AdjustNavmeshBaseOffset { get { return GetBool("AdjustNavmeshBaseOffset"); } }
    public float AdjustNavmeshInterval { get { return RefGeneral.GetFloatValue("AdjustNavmeshInterval"); } }
    public float AdjustTeamMaxSpeedUp { get { return RefGeneral.GetFloatValue("AdjustTeamMaxSpeedUp"); } }
    public float ArcherMinDis { get { return RefGeneral.GetFloatValue("ArcherMinDis"); } }
    public float ArcherMoveChange { get { return RefGeneral.GetFloatValue("ArcherMoveChange"); } }
    public float ArcherMoveMaxDis { get { return RefGeneral.GetFloatValue("ArcherMoveMaxDis"); } }
    public int ArcherMoveNeedNum { get { return RefGeneral.GetIntValue("ArcherMoveNeedNum"); } }
    public float ArcherNeedDis { get { return RefGeneral.GetFloatValue("ArcherNeedDis"); } }
    public float ArenaBattleCameraDistance { get { return RefGeneral.GetFloatValue("ArenaBattleCameraDistance"); } }
    public float ArenaBattleCameraUp { get { return RefGeneral.GetFloatValue("ArenaBattleCameraUp"); } }
    public int ArenaExtraSkillId { get { return RefGeneral.GetIntValue("ArenaExtraSkillId"); } }
    public int ArenaLimitTime { get { return RefGeneral.GetIntValue("ArenaLimitTime"); } }
    public string ArenaShopTitleIcon { get { return RefGeneral.GetStringValue("ArenaShopTitleIcon", string.Empty); } }
    public bool ArenaSkillCameraChange { get { return GetBool("ArenaSkillCameraChange"); } }
    public float ArenaStartCameraDistance { get { return RefGeneral.GetFloatValue("ArenaStartCameraDistance"); } }
    public float ArenaStartCameraSide { get { return RefGeneral.GetFloatValue("ArenaStartCameraSide"); } }
    public float ArenaStartCameraUp { get { return RefGeneral.GetFloatValue("ArenaStartCameraUp"); } }
    public float AtkDefPerFactor { get { return RefGeneral.GetFloatValue("AtkDefPerFactor"); } }
    public float AtkDmgPerFactor { get { return RefGeneral.GetFloatValue("AtkDmgPerFactor"); } }
    public float AtkPowerFactor { get { return RefGeneral.GetFloatValue("AtkPowerFactor"); } }
    public float AttackSpeedFactor { get { return RefGeneral.GetFloatValue("AttackSpeedFactor"); } }
    public string AutoBattleCloseIcon { get { return RefGeneral.GetStringValue("AutoBattleCloseIcon", string.Empty); } }
    public string AutoBattleOpenIcon { get { return RefGeneral.GetStringValue("AutoBattleOpenIcon", string.Empty); } }
    public float AutoBattleSpeedUp { get { return RefGeneral.GetFloatValue("AutoBattleSpeedUp"); } }
    public int AutoFightWorldBossCost { get { return RefGeneral.GetIntValue("AutoFightWorldBossCost"); } }
    public int AutoFightWorldBossVipLimit { get { return RefGeneral.GetIntValue("AutoFightWorldBossVipLimit"); } }
    public float BeginRotateSpeed { get { return RefGeneral.GetFloatValue("BeginRotateSpeed"); } }
    public float BlizzardDefPerFactor { get { return RefGeneral.GetFloatValue("BlizzardDefPerFactor"); } }
    public float BlizzardDmgPerFactor { get { return RefGeneral.GetFloatValue("BlizzardDmgPerFactor"); } }
    public int BloodSize { get { return RefGeneral.GetIntValue("BloodSize"); } }
    public float BossCameraDistance { get { return RefGeneral.GetFloatValue("BossCameraDistance"); } }
    public float BossCameraSide { get { return RefGeneral.GetFloatValue("BossCameraSide"); } }
    public float BossCameraUp { get { return RefGeneral.GetFloatValue("BossCameraUp"); } }
    public int BossChipLimit { get { return RefGeneral.GetIntValue("BossChipLimit"); } }
    public string BossLevelNotOpenIcon { get { return RefGeneral.GetStringValue("BossLevelNotOpenIcon", string.Empty); } }
    public string BossLevelOpenIcon { get { return RefGeneral.GetStringValue("BossLevelOpenIcon", string.Empty); } }
    public string BossLevelPassIcon { get { return RefGeneral.GetStringValue("BossLevelPassIcon", string.Empty); } }
    public int BossMonsterFactor { get { return RefGeneral.GetIntValue("BossMonsterFactor"); } }
    public float BossShowTime { get { return RefGeneral.GetFloatValue("BossShowTime"); } }
    public string BoxNotOpen { get { return RefGeneral.GetStringValue("BoxNotOpen", string.Empty); } }
    public string BoxOpen { get { return RefGeneral.GetStringValue("BoxOpen", string.Empty); } }
    public string BoxReach { get { return RefGeneral.GetStringValue("BoxReach", string.Empty); } }
    public float BreakParryPowerFactor { get { return RefGeneral.GetFloatValue("BreakParryPowerFactor"); } }
    public float CameraOffsetRate { get { return RefGeneral.GetFloatValue("CameraOffsetRate"); } }
    public float CameraRotUp { get { return RefGeneral.GetFloatValue("CameraRotUp"); } }
    public float CardAtkBase { get { return RefGeneral.GetFloatValue("CardAtkBase"); } }
    public float CardDefBase { get { return RefGeneral.GetFloatValue("CardDefBase"); } }
    public int CardEquipLvLimit { get { return RefGeneral.GetIntValue("CardEquipLvLimit"); } }
    public float CardHpBase { get { return RefGeneral.GetFloatValue("CardHpBase"); } }
    public string ChallengeShopTitleIcon { get { return RefGeneral.GetStringValue("ChallengeShopTitleIcon", string.Empty); } }
    public int ChangeGuildNameCost { get { return RefGeneral.GetIntValue("ChangeGuildNameCost"); } }
    public float CheckAssetTime { get { return RefGeneral.GetFloatValue("CheckAssetTime"); } }
    public float ClickAddFix { get { return RefGeneral.GetFloatValue("ClickAddFix"); } }
    public float ClickAddPer { get { return RefGeneral.GetFloatValue("ClickAddPer"); } }
    public int CreateGuildCost { get { return RefGeneral.GetIntValue("CreateGuildCost"); } }
    public float CritDamageDefenseFactor { get { return RefGeneral.GetFloatValue("CritDamageDefenseFactor"); } }
    public float CritDamageFactor { get { return RefGeneral.GetFloatValue("CritDamageFactor"); } }
    public float CritPowerFactor { get { return RefGeneral.GetFloatValue("CritPowerFactor"); } }
    public int CritSize { get { return RefGeneral.GetIntValue("CritSize"); } }
    public float Crystal2DonateRate { get { return RefGeneral.GetFloatValue("Crystal2DonateRate"); } }
    public string CrystalIcon { get { return RefGeneral.GetStringValue("CrystalIcon", string.Empty); } }
    public float CurrentHealthDamageFactor { get { return RefGeneral.GetFloatValue("CurrentHealthDamageFactor"); } }
    public float CurrentHealthHealFactor { get { return RefGeneral.GetFloatValue("CurrentHealthHealFactor"); } }
    public int CurseMobLimitNum { get { return RefGeneral.GetIntValue("CurseMobLimitNum"); } }
    public int DailyCrystalDonateTimes { get { return RefGeneral.GetIntValue("DailyCrystalDonateTimes"); } }
    public int DailyGoldDonateTimes { get { return RefGeneral.GetIntValue("DailyGoldDonateTimes"); } }
    public int DailyTDActivity { get { return RefGeneral.GetIntValue("DailyTDActivity"); } }
    public float DamageRangeFactor { get { return RefGeneral.GetFloatValue("DamageRangeFactor"); } }
    public float DefDefPerFactor { get { return RefGeneral.GetFloatValue("DefDefPerFactor"); } }
    public float DefDmgPerFactor { get { return RefGeneral.GetFloatValue("DefDmgPerFactor"); } }
    public float DefendNoticeTime { get { return RefGeneral.GetFloatValue("DefendNoticeTime"); } }
    public float DefPowerFactor { get { return RefGeneral.GetFloatValue("DefPowerFactor"); } }
    public float DodgePowerFactor { get { return RefGeneral.GetFloatValue("DodgePowerFactor"); } }
    public string DollarIcon { get { return RefGeneral.GetStringValue("DollarIcon", string.Empty); } }
    public int DonateCrystalNum { get { return RefGeneral.GetIntValue("DonateCrystalNum"); } }
    public int DonateGoldNum { get { return RefGeneral.GetIntValue("DonateGoldNum"); } }
    public float DoubleClickMoveDistance { get { return RefGeneral.GetFloatValue("DoubleClickMoveDistance"); } }
    public float DoubleClickSpeedRate { get { return RefGeneral.GetFloatValue("DoubleClickSpeedRate"); } }
    public string DreamCoin { get { return RefGeneral.GetStringValue("DreamCoin", string.Empty); } }
    public int DropGoldRandomMax { get { return RefGeneral.GetIntValue("DropGoldRandomMax"); } }
    public int DropGoldRandomMin { get { return RefGeneral.GetIntValue("DropGoldRandomMin"); } }
    public float DungeonProtectTime { get { return RefGeneral.GetFloatValue("DungeonProtectTime"); } }
    public float EasternDefPerFactor { get { return RefGeneral.GetFloatValue("EasternDefPerFactor"); } }
    public float EasternDmgPerFactor { get { return RefGeneral.GetFloatValue("EasternDmgPerFactor"); } }
    public float EatCardExpFactor { get { return RefGeneral.GetFloatValue("EatCardExpFactor"); } }
    public float ElementExtraPer { get { return RefGeneral.GetFloatValue("ElementExtraPer"); } }
    public int ElementLimitMob { get { return RefGeneral.GetIntValue("ElementLimitMob"); } }
    public int ElementLimitTime { get { return RefGeneral.GetIntValue("ElementLimitTime"); } }
    public int EliteMonsterFactor { get { return RefGeneral.GetIntValue("EliteMonsterFactor"); } }
    public float EndlessSecondCameraSide { get { return RefGeneral.GetFloatValue("EndlessSecondCameraSide"); } }
    /// <summary>
    /// The key is passed exactly as written, lowercase first letter included. The same holds for
    /// the other enElementBoss factors and for loadingPicNum.
    /// </summary>
    public float enElementBossEasyFactor { get { return RefGeneral.GetFloatValue("enElementBossEasyFactor"); } }
    public float enElementBossExpertFactor { get { return RefGeneral.GetFloatValue("enElementBossExpertFactor"); } }
    public float enElementBossHardFactor { get { return RefGeneral.GetFloatValue("enElementBossHardFactor"); } }
    public float enElementBossNomalFactor { get { return RefGeneral.GetFloatValue("enElementBossNomalFactor"); } }
    public int EnemyBloodSize { get { return RefGeneral.GetIntValue("EnemyBloodSize"); } }
    public float EnergyArenaExtra { get { return RefGeneral.GetFloatValue("EnergyArenaExtra"); } }
    public float EnergyRecoveryAttack { get { return RefGeneral.GetFloatValue("EnergyRecoveryAttack"); } }
    public float EnergyRecoveryBeAttack { get { return RefGeneral.GetFloatValue("EnergyRecoveryBeAttack"); } }
    public float EnergyRecoveryCrit { get { return RefGeneral.GetFloatValue("EnergyRecoveryCrit"); } }
    public float EnergyRecoveryDodge { get { return RefGeneral.GetFloatValue("EnergyRecoveryDodge"); } }
    public float EnergyRecoveryHpProportion { get { return RefGeneral.GetFloatValue("EnergyRecoveryHpProportion"); } }
    public float EnergyRecoveryInjury { get { return RefGeneral.GetFloatValue("EnergyRecoveryInjury"); } }
    public float EnergyRecoveryParry { get { return RefGeneral.GetFloatValue("EnergyRecoveryParry"); } }
    public float EnergyRecoverySecond { get { return RefGeneral.GetFloatValue("EnergyRecoverySecond"); } }
    public float EnRuntableDrawRotateCount { get { return RefGeneral.GetFloatValue("EnRuntableDrawRotateCount"); } }
    public float EnRuntableDrawSlowCount { get { return RefGeneral.GetFloatValue("EnRuntableDrawSlowCount"); } }
    /// <summary>
    /// These attribute colours come back as raw table text and are not turned into a Color. Only
    /// GreenArrow, RedArrow and GetQualityColor go through ParseColor.
    /// </summary>
    public string EquipAttrColor_Add { get { return RefGeneral.GetStringValue("EquipAttrColor_Add", string.Empty); } }
    public string EquipAttrColor_Cut { get { return RefGeneral.GetStringValue("EquipAttrColor_Cut", string.Empty); } }
    public string EquipAttrColor_None { get { return RefGeneral.GetStringValue("EquipAttrColor_None", string.Empty); } }
    public string EquipAttrColor_Wash { get { return RefGeneral.GetStringValue("EquipAttrColor_Wash", string.Empty); } }
    public float EquipRecycleGoldFactor { get { return RefGeneral.GetFloatValue("EquipRecycleGoldFactor"); } }
    public int EquipWashRefrenceLevel { get { return RefGeneral.GetIntValue("EquipWashRefrenceLevel"); } }
    public string EvolveStone { get { return RefGeneral.GetStringValue("EvolveStone", string.Empty); } }
    public string ExpDustIcon { get { return RefGeneral.GetStringValue("ExpDustIcon", string.Empty); } }
    public float ExtraHartedAddValue { get { return RefGeneral.GetFloatValue("ExtraHartedAddValue"); } }
    public float ExtraHartedStartPer { get { return RefGeneral.GetFloatValue("ExtraHartedStartPer"); } }
    public string FameIcon { get { return RefGeneral.GetStringValue("FameIcon", string.Empty); } }
    public float FastestRotateSpeed { get { return RefGeneral.GetFloatValue("FastestRotateSpeed"); } }
    public float FemaleDefPerFactor { get { return RefGeneral.GetFloatValue("FemaleDefPerFactor"); } }
    public float FemaleDmgPerFactor { get { return RefGeneral.GetFloatValue("FemaleDmgPerFactor"); } }
    public float FieldOfView { get { return RefGeneral.GetFloatValue("FieldOfView"); } }
    public float FinalDamageFactor { get { return RefGeneral.GetFloatValue("FinalDamageFactor"); } }
    public float FinalDefenseFactor { get { return RefGeneral.GetFloatValue("FinalDefenseFactor"); } }
    public float FixCastDisFactor { get { return RefGeneral.GetFloatValue("FixCastDisFactor"); } }
    public float FixWarningFactor { get { return RefGeneral.GetFloatValue("FixWarningFactor"); } }
    public string FlameGold { get { return RefGeneral.GetStringValue("FlameGold", string.Empty); } }
    public string Friendshipcon { get { return RefGeneral.GetStringValue("Friendshipcon", string.Empty); } }
    public float GemExpGoldFactor { get { return RefGeneral.GetFloatValue("GemExpGoldFactor"); } }
    public int GloryArena_ArenaRankLimit { get { return RefGeneral.GetIntValue("GloryArena_ArenaRankLimit"); } }
    public int GloryArena_BuyFightTimes { get { return RefGeneral.GetIntValue("GloryArena_BuyFightTimes"); } }
    public int GloryArena_FightLimitStart { get { return RefGeneral.GetIntValue("GloryArena_FightLimitStart"); } }
    public int GloryArena_FightRankLimit { get { return RefGeneral.GetIntValue("GloryArena_FightRankLimit"); } }
    public int GloryArena_FinalDrawScore { get { return RefGeneral.GetIntValue("GloryArena_FinalDrawScore"); } }
    public int GloryArena_FinalLoseScore { get { return RefGeneral.GetIntValue("GloryArena_FinalLoseScore"); } }
    public int GloryArena_FinalWinScore { get { return RefGeneral.GetIntValue("GloryArena_FinalWinScore"); } }
    public int GloryArena_InvestMaxCrystal { get { return RefGeneral.GetIntValue("GloryArena_InvestMaxCrystal"); } }
    public int GloryArena_InvestMaxGold { get { return RefGeneral.GetIntValue("GloryArena_InvestMaxGold"); } }
    public float GloryArena_InvestRatioCrystal { get { return RefGeneral.GetFloatValue("GloryArena_InvestRatioCrystal"); } }
    public float GloryArena_InvestRatioGold { get { return RefGeneral.GetFloatValue("GloryArena_InvestRatioGold"); } }
    public int GloryArena_MaxFightTime { get { return RefGeneral.GetIntValue("GloryArena_MaxFightTime"); } }
    public int GloryArena_MaxFightTimes { get { return RefGeneral.GetIntValue("GloryArena_MaxFightTimes"); } }
    public int GloryArenaIntenseTime { get { return RefGeneral.GetIntValue("GloryArenaIntenseTime"); } }
    public float Gold2DonateRate { get { return RefGeneral.GetFloatValue("Gold2DonateRate"); } }
    public float GoldExpendFactor { get { return RefGeneral.GetFloatValue("GoldExpendFactor"); } }
    public string GoldIcon { get { return RefGeneral.GetStringValue("GoldIcon", string.Empty); } }
    /// <summary>
    /// Read through GetColorValue and ParseColor. A missing key or text that is not six hex digits
    /// gives white, never black or transparent. For example, "00FF00" gives (0, 1, 0) with alpha 1.
    /// </summary>
    public Color GreenArrow { get { return GetColorValue("GreenArrow"); } }
    public string GreenColor { get { return RefGeneral.GetStringValue("GreenColor", string.Empty); } }
    public string GuardianMat { get { return RefGeneral.GetStringValue("GuardianMat", string.Empty); } }
    public float GuardianScale { get { return RefGeneral.GetFloatValue("GuardianScale"); } }
    public int GuessChestLoseScore { get { return RefGeneral.GetIntValue("GuessChestLoseScore"); } }
    public int GuessChestReqScore { get { return RefGeneral.GetIntValue("GuessChestReqScore"); } }
    public int GuessChestWinScore { get { return RefGeneral.GetIntValue("GuessChestWinScore"); } }
    public float GuideArrowDistance { get { return RefGeneral.GetFloatValue("GuideArrowDistance"); } }
    public float GuideHeight { get { return RefGeneral.GetFloatValue("GuideHeight"); } }
    public string GuildDonate { get { return RefGeneral.GetStringValue("GuildDonate", string.Empty); } }
    /// <summary>
    /// Read through GetDouble, which parses with the invariant culture whatever the device culture
    /// is. So "20.5" gives 20.5 everywhere, while "20,5" fails to parse and gives 0.
    /// </summary>
    public double GuildDungeonCloseTime { get { return GetDouble("GuildDungeonCloseTime"); } }
    public int GuildDungeonFightTimes { get { return RefGeneral.GetIntValue("GuildDungeonFightTimes"); } }
    public int GuildDungeonLimitTime { get { return RefGeneral.GetIntValue("GuildDungeonLimitTime"); } }
    public double GuildDungeonOpenTime { get { return GetDouble("GuildDungeonOpenTime"); } }
    /// <summary>
    /// Built by GetStringArray, so each read returns a new array of untrimmed text items that the
    /// caller must parse itself. Changing the array does not touch the table, and an empty or
    /// missing value gives a zero-length array, never null.
    /// </summary>
    public string[] GuildFinalMultiCount { get { return GetStringArray("GuildFinalMultiCount"); } }
    public int GuildFinalMultiLevelID { get { return RefGeneral.GetIntValue("GuildFinalMultiLevelID"); } }
    public int GuildFinalMultiSkillID { get { return RefGeneral.GetIntValue("GuildFinalMultiSkillID"); } }
    public int GuildFinalPveMoreLimitTime { get { return RefGeneral.GetIntValue("GuildFinalPveMoreLimitTime"); } }
    public int GuildFinalPveMoreMaxMonsterNum { get { return RefGeneral.GetIntValue("GuildFinalPveMoreMaxMonsterNum"); } }
    public float GuildFinalPveMoreRefreshTime { get { return RefGeneral.GetFloatValue("GuildFinalPveMoreRefreshTime"); } }
    public int GuildFinalPveOneLimitTime { get { return RefGeneral.GetIntValue("GuildFinalPveOneLimitTime"); } }
    public int GuildFinalPveOneMaxMonsterNum { get { return RefGeneral.GetIntValue("GuildFinalPveOneMaxMonsterNum"); } }
    public float GuildFinalPveOneRefreshTime { get { return RefGeneral.GetFloatValue("GuildFinalPveOneRefreshTime"); } }
    public int GuildFinalPVPChallengeTime { get { return RefGeneral.GetIntValue("GuildFinalPVPChallengeTime"); } }
    public string[] GuildFinalPVPCount { get { return GetStringArray("GuildFinalPVPCount"); } }
    public int GuildFinalPVPSkillID { get { return RefGeneral.GetIntValue("GuildFinalPVPSkillID"); } }
    public string[] GuildFinalSingleCount { get { return GetStringArray("GuildFinalSingleCount"); } }
    public int GuildFinalSingleLevelID { get { return RefGeneral.GetIntValue("GuildFinalSingleLevelID"); } }
    public int GuildFinalSingleSkillID { get { return RefGeneral.GetIntValue("GuildFinalSingleSkillID"); } }
    /// <summary>
    /// Same split as the other string lists. For example, "a;b;c" gives three items, and a trailing
    /// ';' adds an empty last item.
    /// </summary>
    public string[] GuildIconList { get { return GetStringArray("GuildIconList"); } }
    public int GuildSignupLimitCount { get { return RefGeneral.GetIntValue("GuildSignupLimitCount"); } }
    public float GuildVoiceInterval { get { return RefGeneral.GetFloatValue("GuildVoiceInterval"); } }
    public int GuildWarDailyChallengeCount { get { return RefGeneral.GetIntValue("GuildWarDailyChallengeCount"); } }
    public float GuildWarMaxFightRound { get { return RefGeneral.GetFloatValue("GuildWarMaxFightRound"); } }
    public float GuildWarPrepareTime { get { return RefGeneral.GetFloatValue("GuildWarPrepareTime"); } }
    public int GuildWarPVEFightTime { get { return RefGeneral.GetIntValue("GuildWarPVEFightTime"); } }
    public int GuildWarPVPFightTime { get { return RefGeneral.GetIntValue("GuildWarPVPFightTime"); } }
    public float GuildWarReviveRate { get { return RefGeneral.GetFloatValue("GuildWarReviveRate"); } }
    public float GuildWarScaleSpeed { get { return RefGeneral.GetFloatValue("GuildWarScaleSpeed"); } }
    public int HardMonsterFactor { get { return RefGeneral.GetIntValue("HardMonsterFactor"); } }
    public int HardNormalLimitTime { get { return RefGeneral.GetIntValue("HardNormalLimitTime"); } }
    public float HatredKeepTime { get { return RefGeneral.GetFloatValue("HatredKeepTime"); } }
    public float HatredReduceFix { get { return RefGeneral.GetFloatValue("HatredReduceFix"); } }
    public float HatredReduceInterval { get { return RefGeneral.GetFloatValue("HatredReduceInterval"); } }
    public float HatredReducePer { get { return RefGeneral.GetFloatValue("HatredReducePer"); } }
    public float HealAdditionFactor { get { return RefGeneral.GetFloatValue("HealAdditionFactor"); } }
    public float HealedAdditionFactor { get { return RefGeneral.GetFloatValue("HealedAdditionFactor"); } }
    public float HealRangeFactor { get { return RefGeneral.GetFloatValue("HealRangeFactor"); } }
    public float HealthLeechPercentFactor { get { return RefGeneral.GetFloatValue("HealthLeechPercentFactor"); } }
    public int HeroMaxLevel { get { return RefGeneral.GetIntValue("HeroMaxLevel"); } }
    public float HitPowerFactor { get { return RefGeneral.GetFloatValue("HitPowerFactor"); } }
    public int HonorRoomDefaultCardId { get { return RefGeneral.GetIntValue("HonorRoomDefaultCardId"); } }
    public float HpDangerShowPer { get { return RefGeneral.GetFloatValue("HpDangerShowPer"); } }
    public int HpLeechLimit { get { return RefGeneral.GetIntValue("HpLeechLimit"); } }
    public float HpPowerFactor { get { return RefGeneral.GetFloatValue("HpPowerFactor"); } }
    public float ImprisonmentReduceDodge { get { return RefGeneral.GetFloatValue("ImprisonmentReduceDodge"); } }
    public int InheritCostCrystal { get { return RefGeneral.GetIntValue("InheritCostCrystal"); } }
    public float InitWeRecTime { get { return RefGeneral.GetFloatValue("InitWeRecTime"); } }
    /// <summary>
    /// Read as a double through GetDouble, like the guild dungeon open and close times. Text such
    /// as "1e3" is accepted and gives 1000, and unparseable text gives 0.
    /// </summary>
    public double JoinTimeForGuildWar { get { return GetDouble("JoinTimeForGuildWar"); } }
    public int JpDivLevel { get { return RefGeneral.GetIntValue("JpDivLevel"); } }
    public float KillBossBackTime { get { return RefGeneral.GetFloatValue("KillBossBackTime"); } }
    public float KillBossDistance { get { return RefGeneral.GetFloatValue("KillBossDistance"); } }
    public float KillBossTimeScale { get { return RefGeneral.GetFloatValue("KillBossTimeScale"); } }
    public float KingdomsDefPerFactor { get { return RefGeneral.GetFloatValue("KingdomsDefPerFactor"); } }
    public float KingdomsDmgPerFactor { get { return RefGeneral.GetFloatValue("KingdomsDmgPerFactor"); } }
    public int LadderArenaFreeCount { get { return RefGeneral.GetIntValue("LadderArenaFreeCount"); } }
    public int LadderArenaLimitLevel { get { return RefGeneral.GetIntValue("LadderArenaLimitLevel"); } }
    public int LimitBossEvolveStone { get { return RefGeneral.GetIntValue("LimitBossEvolveStone"); } }
    public int LimitGainDonate { get { return RefGeneral.GetIntValue("LimitGainDonate"); } }
    public float LineUpInitialEnergy { get { return RefGeneral.GetFloatValue("LineUpInitialEnergy"); } }
    public int loadingPicNum { get { return RefGeneral.GetIntValue("loadingPicNum"); } }
    public float LongDefPerFactor { get { return RefGeneral.GetFloatValue("LongDefPerFactor"); } }
    public float LongDmgPerFactor { get { return RefGeneral.GetFloatValue("LongDmgPerFactor"); } }
    public float MaleDefPerFactor { get { return RefGeneral.GetFloatValue("MaleDefPerFactor"); } }
    public float MaleDmgPerFactor { get { return RefGeneral.GetFloatValue("MaleDmgPerFactor"); } }
    public float MaxAtkSpeedFactor { get { return RefGeneral.GetFloatValue("MaxAtkSpeedFactor"); } }
    public float MaxCameraDistance { get { return RefGeneral.GetFloatValue("MaxCameraDistance"); } }
    public int MaxCardStarLevel { get { return RefGeneral.GetIntValue("MaxCardStarLevel"); } }
    public int MaxCheerCount { get { return RefGeneral.GetIntValue("MaxCheerCount"); } }
    public float MaxFingerCameraDest { get { return RefGeneral.GetFloatValue("MaxFingerCameraDest"); } }
    public float MaxHealthDamageFactor { get { return RefGeneral.GetFloatValue("MaxHealthDamageFactor"); } }
    public float MaxHealthHealFactor { get { return RefGeneral.GetFloatValue("MaxHealthHealFactor"); } }
    public int MaxQuality { get { return RefGeneral.GetIntValue("MaxQuality"); } }
    public float MaxRange { get { return RefGeneral.GetFloatValue("MaxRange"); } }
    public int MaxStrongholdAmount { get { return RefGeneral.GetIntValue("MaxStrongholdAmount"); } }
    public float MediumCameraDistance { get { return RefGeneral.GetFloatValue("MediumCameraDistance"); } }
    public float MinAtkSpeedFactor { get { return RefGeneral.GetFloatValue("MinAtkSpeedFactor"); } }
    public float MinAttackDamageFactor { get { return RefGeneral.GetFloatValue("MinAttackDamageFactor"); } }
    public float MinCriticalDamageFactor { get { return RefGeneral.GetFloatValue("MinCriticalDamageFactor"); } }
    public float MinDefensePer { get { return RefGeneral.GetFloatValue("MinDefensePer"); } }
    public float MinFingerCameraDest { get { return RefGeneral.GetFloatValue("MinFingerCameraDest"); } }
    public float MinMoveStopDistance { get { return RefGeneral.GetFloatValue("MinMoveStopDistance"); } }
    public int MinReturnTime { get { return RefGeneral.GetIntValue("MinReturnTime"); } }
    public float ModelScale { get { return RefGeneral.GetFloatValue("ModelScale"); } }
    public float MoveDampingDuration { get { return RefGeneral.GetFloatValue("MoveDampingDuration"); } }
    public string NormalLevelNotOpenIcon { get { return RefGeneral.GetStringValue("NormalLevelNotOpenIcon", string.Empty); } }
    public string NormalLevelOpenIcon { get { return RefGeneral.GetStringValue("NormalLevelOpenIcon", string.Empty); } }
    public string NormalLevelPassIcon { get { return RefGeneral.GetStringValue("NormalLevelPassIcon", string.Empty); } }
    public int NormalMonsterFactor { get { return RefGeneral.GetIntValue("NormalMonsterFactor"); } }
    public float NormalNoticeTime { get { return RefGeneral.GetFloatValue("NormalNoticeTime"); } }
    public bool NormalSkillCameraChange { get { return GetBool("NormalSkillCameraChange"); } }
    public float NormalSkillDefPerFactor { get { return RefGeneral.GetFloatValue("NormalSkillDefPerFactor"); } }
    public float NormalSkillDmgPerFactor { get { return RefGeneral.GetFloatValue("NormalSkillDmgPerFactor"); } }
    public float NoticeSpeedUp { get { return RefGeneral.GetFloatValue("NoticeSpeedUp"); } }
    public float NoticeTime { get { return RefGeneral.GetFloatValue("NoticeTime"); } }
    public int OnceBuySweep { get { return RefGeneral.GetIntValue("OnceBuySweep"); } }
    public float ParryFactor { get { return RefGeneral.GetFloatValue("ParryFactor"); } }
    public float ParryPowerFactor { get { return RefGeneral.GetFloatValue("ParryPowerFactor"); } }
    /// <summary>
    /// Read through GetIntArray, so positions follow the ';' list. For example, "1;2;x" gives {1,
    /// 2, 0}, because an item that does not parse leaves its slot at 0.
    /// </summary>
    public int[] PassiveSkillNum { get { return GetIntArray("PassiveSkillNum"); } }
    public string PetSoul { get { return RefGeneral.GetStringValue("PetSoul", string.Empty); } }
    public float PrivateVoiceInterval { get { return RefGeneral.GetFloatValue("PrivateVoiceInterval"); } }
    public float ProbabilitySumFactor { get { return RefGeneral.GetFloatValue("ProbabilitySumFactor"); } }
    public float ProtectHatred { get { return RefGeneral.GetFloatValue("ProtectHatred"); } }
    public string QualityNormalBg { get { return RefGeneral.GetStringValue("QualityNormalBg", string.Empty); } }
    public Color RedArrow { get { return GetColorValue("RedArrow"); } }
    public string RedColor { get { return RefGeneral.GetStringValue("RedColor", string.Empty); } }
    public int RichRiskMaxHeight { get { return RefGeneral.GetIntValue("RichRiskMaxHeight"); } }
    public int RichRiskMaxWidth { get { return RefGeneral.GetIntValue("RichRiskMaxWidth"); } }
    public float RingDefaultRadius { get { return RefGeneral.GetFloatValue("RingDefaultRadius"); } }
    public int RotateCount { get { return RefGeneral.GetIntValue("RotateCount"); } }
    public float RotDampingDuration { get { return RefGeneral.GetFloatValue("RotDampingDuration"); } }
    public float RunAdjustRate { get { return RefGeneral.GetFloatValue("RunAdjustRate"); } }
    public float RunAdjustTime { get { return RefGeneral.GetFloatValue("RunAdjustTime"); } }
    public float ScaleDownReduceDamage { get { return RefGeneral.GetFloatValue("ScaleDownReduceDamage"); } }
    public float ScaleDownReduceParry { get { return RefGeneral.GetFloatValue("ScaleDownReduceParry"); } }
    /// <summary>
    /// Read through GetLong, which parses the text with long.TryParse. A value above int.MaxValue,
    /// such as 5000000000, keeps its full value, and unparseable text gives 0.
    /// </summary>
    public long SendChatInterval { get { return GetLong("SendChatInterval"); } }
    public float ShareHartedPer { get { return RefGeneral.GetFloatValue("ShareHartedPer"); } }
    public float ShortDefPerFactor { get { return RefGeneral.GetFloatValue("ShortDefPerFactor"); } }
    public float ShortDmgPerFactor { get { return RefGeneral.GetFloatValue("ShortDmgPerFactor"); } }
    public float ShowKillBossTime { get { return RefGeneral.GetFloatValue("ShowKillBossTime"); } }
    public float ShowResultWindowTime { get { return RefGeneral.GetFloatValue("ShowResultWindowTime"); } }
    /// <summary>
    /// Returned as raw text. In NGUI markup, a "[RRGGBB]" prefix closed by "[-]" colours the text
    /// between them, which is the form GemTitleGroup.SetGroup builds from its colour argument.
    /// </summary>
    public string SignetTooltipTitleColor { get { return RefGeneral.GetStringValue("SignetTooltipTitleColor", string.Empty); } }
    public bool SkillCameraToCast { get { return GetBool("SkillCameraToCast"); } }
    public float SkillDistance { get { return RefGeneral.GetFloatValue("SkillDistance"); } }
    public string SkillLocked { get { return RefGeneral.GetStringValue("SkillLocked", string.Empty); } }
    public float SkillMoveDampingDuration { get { return RefGeneral.GetFloatValue("SkillMoveDampingDuration"); } }
    public float SkillOffsetY { get { return RefGeneral.GetFloatValue("SkillOffsetY"); } }
    public int SkillPublicCD { get { return RefGeneral.GetIntValue("SkillPublicCD"); } }
    public float SkillRotUp { get { return RefGeneral.GetFloatValue("SkillRotUp"); } }
    public float SlowCount { get { return RefGeneral.GetFloatValue("SlowCount"); } }
    public float SlowDownSpeed { get { return RefGeneral.GetFloatValue("SlowDownSpeed"); } }
    public float SlowestRotateSpeed { get { return RefGeneral.GetFloatValue("SlowestRotateSpeed"); } }
    public string SoulStoneIcon { get { return RefGeneral.GetStringValue("SoulStoneIcon", string.Empty); } }
    public int SpecialGuardianCostMat { get { return RefGeneral.GetIntValue("SpecialGuardianCostMat"); } }
    public float SpeedUpSpeed { get { return RefGeneral.GetFloatValue("SpeedUpSpeed"); } }
    public float StandRadius { get { return RefGeneral.GetFloatValue("StandRadius"); } }
    public int StartDownLoadGuildId { get { return RefGeneral.GetIntValue("StartDownLoadGuildId"); } }
    public float SupportDefPerFactor { get { return RefGeneral.GetFloatValue("SupportDefPerFactor"); } }
    public float SupportDmgPerFactor { get { return RefGeneral.GetFloatValue("SupportDmgPerFactor"); } }
    public string symbolX { get { return RefGeneral.GetStringValue("symbolX", string.Empty); } }
    public int TD_MineGarrison_CardLv { get { return RefGeneral.GetIntValue("TD_MineGarrison_CardLv"); } }
    public int TD_MineGarrison_CardMaxNum { get { return RefGeneral.GetIntValue("TD_MineGarrison_CardMaxNum"); } }
    public int TD_MineGarrison_CardMinNum { get { return RefGeneral.GetIntValue("TD_MineGarrison_CardMinNum"); } }
    public float TD_RobGetRate { get { return RefGeneral.GetFloatValue("TD_RobGetRate"); } }
    public float TDAllCameraDistance { get { return RefGeneral.GetFloatValue("TDAllCameraDistance"); } }
    public float TDCameraLimitRange { get { return RefGeneral.GetFloatValue("TDCameraLimitRange"); } }
    public float TDDefenseSpeed { get { return RefGeneral.GetFloatValue("TDDefenseSpeed"); } }
    public float TDFocusCameraDistance { get { return RefGeneral.GetFloatValue("TDFocusCameraDistance"); } }
    public float TDFocusCameraSideOne { get { return RefGeneral.GetFloatValue("TDFocusCameraSideOne"); } }
    public float TDFocusCameraSideThree { get { return RefGeneral.GetFloatValue("TDFocusCameraSideThree"); } }
    public float TDFocusCameraSideTwo { get { return RefGeneral.GetFloatValue("TDFocusCameraSideTwo"); } }
    public float TDFocusCameraUp { get { return RefGeneral.GetFloatValue("TDFocusCameraUp"); } }
    public float TDHeroRange { get { return RefGeneral.GetFloatValue("TDHeroRange"); } }
    public float TDMouseMoveDis { get { return RefGeneral.GetFloatValue("TDMouseMoveDis"); } }
    public float TDTowerRange { get { return RefGeneral.GetFloatValue("TDTowerRange"); } }
    public float TDUIChangeRate { get { return RefGeneral.GetFloatValue("TDUIChangeRate"); } }
    public float TDUIStandardDis { get { return RefGeneral.GetFloatValue("TDUIStandardDis"); } }
    public float TDWaveTime { get { return RefGeneral.GetFloatValue("TDWaveTime"); } }
    public float TeachCameraSide { get { return RefGeneral.GetFloatValue("TeachCameraSide"); } }
    public string TeamExpIcon { get { return RefGeneral.GetStringValue("TeamExpIcon", string.Empty); } }
    public float TeamExpSpriteHeight { get { return RefGeneral.GetFloatValue("TeamExpSpriteHeight"); } }
    public float TeamExpSpriteWidth { get { return RefGeneral.GetFloatValue("TeamExpSpriteWidth"); } }
    public float TenacityPowerFactor { get { return RefGeneral.GetFloatValue("TenacityPowerFactor"); } }
    public int TrailDropGoldFactor { get { return RefGeneral.GetIntValue("TrailDropGoldFactor"); } }
    public int TrailExpLimitTime { get { return RefGeneral.GetIntValue("TrailExpLimitTime"); } }
    public float TrailGoldFactor { get { return RefGeneral.GetFloatValue("TrailGoldFactor"); } }
    public int TrailGoldLimitTime { get { return RefGeneral.GetIntValue("TrailGoldLimitTime"); } }
    public int TrailMaxMonsterNum { get { return RefGeneral.GetIntValue("TrailMaxMonsterNum"); } }
    public float TrailRefreshTime { get { return RefGeneral.GetFloatValue("TrailRefreshTime"); } }
    public float TrailWaitTime { get { return RefGeneral.GetFloatValue("TrailWaitTime"); } }
    /// <summary>
    /// A ';' list kept as text. An empty row gives zero waves, not one empty wave.
    /// </summary>
    public string[] TrailWaveNum { get { return GetStringArray("TrailWaveNum"); } }
    public int TreasureRefreshCost { get { return RefGeneral.GetIntValue("TreasureRefreshCost"); } }
    public int TreasureRefreshItem { get { return RefGeneral.GetIntValue("TreasureRefreshItem"); } }
    public int TreasureSelectTimes { get { return RefGeneral.GetIntValue("TreasureSelectTimes"); } }
    public int TreasyreOnceCost { get { return RefGeneral.GetIntValue("TreasyreOnceCost"); } }
    public int TreasyreTenCost { get { return RefGeneral.GetIntValue("TreasyreTenCost"); } }
    public float TrialScoreDamageFactor { get { return RefGeneral.GetFloatValue("TrialScoreDamageFactor"); } }
    public int UpgradeSkillSPCost { get { return RefGeneral.GetIntValue("UpgradeSkillSPCost"); } }
    public int UseIgnoreSummon { get { return RefGeneral.GetIntValue("UseIgnoreSummon"); } }
    public string VipExp { get { return RefGeneral.GetStringValue("VipExp", string.Empty); } }
    public float VipExpSpriteHeight { get { return RefGeneral.GetFloatValue("VipExpSpriteHeight"); } }
    public float VipExpSpriteWidth { get { return RefGeneral.GetFloatValue("VipExpSpriteWidth"); } }
    public int VipOpenAutoBattleLevel { get { return RefGeneral.GetIntValue("VipOpenAutoBattleLevel"); } }
    public float WaitWeRecTime { get { return RefGeneral.GetFloatValue("WaitWeRecTime"); } }
    public float WelfarePrizeRecieveTimes { get { return RefGeneral.GetFloatValue("WelfarePrizeRecieveTimes"); } }
    public float WesternDefPerFactor { get { return RefGeneral.GetFloatValue("WesternDefPerFactor"); } }
    public float WesternDmgPerFactor { get { return RefGeneral.GetFloatValue("WesternDmgPerFactor"); } }
    public string WhiteColor { get { return RefGeneral.GetStringValue("WhiteColor", string.Empty); } }
    public float WorldBossDistance { get { return RefGeneral.GetFloatValue("WorldBossDistance"); } }
    public int WorldBossOverLimit { get { return RefGeneral.GetIntValue("WorldBossOverLimit"); } }
    public float WorldBossRotSide { get { return RefGeneral.GetFloatValue("WorldBossRotSide"); } }
    public float WorldBossRotUp { get { return RefGeneral.GetFloatValue("WorldBossRotUp"); } }
    public float WorldBossTotalTime { get { return RefGeneral.GetFloatValue("WorldBossTotalTime"); } }
    public int WorldBossUpdateTime { get { return RefGeneral.GetIntValue("WorldBossUpdateTime"); } }
    public float WorldVoiceInterval { get { return RefGeneral.GetFloatValue("WorldVoiceInterval"); } }
    public string X { get { return RefGeneral.GetStringValue("X", string.Empty); } }
    public string YellowColor { get { return RefGeneral.GetStringValue("YellowColor", string.Empty); } }
    public float ZoomDampingDuration { get { return RefGeneral.GetFloatValue("ZoomDampingDuration"); } }

    /// <summary>
    /// Damage text of a head-up label: the number as it is shown.
    /// </summary>
    public static string Damage2String(string _damage, LabelType _type)
    {
        return _damage;
    }

    public static string GetRankString(int _rank)
    {
        return _rank.ToString();
    }

    public static string GetPropName(BuffType _type)
    {
        // The language key is "Prop_" followed by the BuffType member's name. Renaming an enum
        // member changes the key that GameMessage is asked for.
        return GameMessage.GetLang("Prop_" + _type.ToString());
    }

    public static string GetPropName(int _type)
    {
        // The int is cast to BuffType. A number with no named member turns into its digits in
        // ToString, so 999 looks up "Prop_999".
        return GetPropName((BuffType)_type);
    }

    public static string GetQualityString(int _quality)
    {
        // Two steps: the QualityString item at this quality's position is itself a language key,
        // which GetLang then translates. An out-of-range quality gives an empty key.
        return GameMessage.GetLang(GetListItem("QualityString", _quality));
    }

    public static string GetRefineLevelIcon(int _refineLevel)
    {
        // The refine level is the zero-based position, so level 0 takes the first item and level 3
        // the fourth. A level past the end gives an empty icon name.
        return GetListItem("RefineLevelIcon", _refineLevel);
    }

    public static string GetEqTypeIconName(EquipType _index)
    {
        // The EquipType's numeric value picks the item. The EqTypeIconName row must list icons in
        // the order of the enum's values, so value 2 takes the third item.
        return GetListItem("EqTypeIconName", (int)_index);
    }

    public static string GetTDRewardIcon(MineType _type)
    {
        // As with the other enum lookups, the MineType's numeric value is the position in the
        // TDRewardIcon row.
        return GetListItem("TDRewardIcon", (int)_type);
    }

    /// <summary>
    /// Percentage attributes (damage/defence percents, ratios and rates) are shown with a '%'.
    /// </summary>
    public static bool IsPercentBuff(BuffType _type)
    {
        // The test runs on the enum member's name as text, so adding or renaming a BuffType member
        // changes whether it counts as a percentage.
        string name = _type.ToString();
        // The checks are case-sensitive. "PerFix" is tested on its own because a name ending in it
        // does not end in "Per". "Percent" may appear anywhere in the name, while "Ratio" and
        // "Rate" must be suffixes, so a lowercase "rate" does not match.
        return name.EndsWith("Per") || name.EndsWith("PerFix") || name.Contains("Percent")
            || name.EndsWith("Ratio") || name.EndsWith("Rate");
    }

    /// <summary>
    /// True for the prize types kept as a counter of the player (money, points, materials),
    /// false for things kept as objects in the bag (items, cards, equipment, chips, runes, gems).
    /// </summary>
    public bool IsCurrency(PrizeType _type)
    {
        // Only the types listed give false. The default branch returns true for every other value,
        // including a number with no named PrizeType member.
        switch (_type)
        {
            case PrizeType.None:
            case PrizeType.Item:
            case PrizeType.Card:
            case PrizeType.Equip:
            case PrizeType.Equipchip:
            case PrizeType.Spar:
            case PrizeType.Sparchip:
            case PrizeType.Cardchip:
            case PrizeType.Rune:
            case PrizeType.Gem:
            case PrizeType.IconBorder:
            case PrizeType.ConfReward:
            case PrizeType.Guardian:
            case PrizeType.GuardianChip:
            case PrizeType.Other:
                return false;
            default:
                return true;
        }
    }

    public string GetCurrencyIcon(PrizeType _type)
    {
        // This does not consult IsCurrency. The icon name comes from RefUniformItem for whatever
        // prize type is passed, with 0 as the second argument.
        return RefUniformItem.GetItemIconID(_type, 0);
    }

    public string GetCampIcon(CampType _type)
    {
        // The CampType's numeric value is the position in the CampIcon row, and an out-of-range
        // value gives an empty name.
        return GetListItem("CampIcon", (int)_type);
    }

    public string GetElementIcon(ElementType _type)
    {
        // Casts the enum and reuses the int overload, so both overloads read the same ElementIcon
        // row.
        return GetElementIcon((int)_type);
    }

    public string GetElementIcon(int _type)
    {
        // Takes raw numbers as well. A negative number or one past the end of the row gives an
        // empty icon name instead of throwing.
        return GetListItem("ElementIcon", _type);
    }

    public string GetElementDesc(ElementType _type)
    {
        // The key is "ElementDesc_" followed by the ElementType member's name, translated through
        // GameMessage.
        return GameMessage.GetLang("ElementDesc_" + _type.ToString());
    }

    public string GetQualityIcon(int _quality)
    {
        // The quality icon rows below are separate keys, but the same quality number picks the
        // same position in each. For example, quality 2 takes the third item of QualityIcon,
        // QualityBgIcon and the others.
        return GetListItem("QualityIcon", _quality);
    }

    public string GetQualityBgIcon(int _quality)
    {
        // Background icon for the quality, from its own QualityBgIcon row. Out of range gives an
        // empty name.
        return GetListItem("QualityBgIcon", _quality);
    }

    public string GetDetailQualityIcon(int _quality)
    {
        // The detail-view icon, read from the DetailQualityIcon row at the same position.
        return GetListItem("DetailQualityIcon", _quality);
    }

    /// <summary>
    /// The card frame icon, read from the CardQualityIcon row. Card quality numbers index it
    /// directly.
    /// </summary>
    public string GetCardQualityIcon(int _quality)
    {
        return GetListItem("CardQualityIcon", _quality);
    }

    /// <summary>
    /// The chip icon, read from ChipQualityIcon with the same zero-based rule.
    /// </summary>
    public string GetChipQualityIcon(int _quality)
    {
        return GetListItem("ChipQualityIcon", _quality);
    }

    /// <summary>
    /// The signet icon, read from SignetQualityIcon with the same zero-based rule.
    /// </summary>
    public string GetSignetQualityIcon(int _quality)
    {
        return GetListItem("SignetQualityIcon", _quality);
    }

    public string GetGemQualityIcon_Square(int _level)
    {
        // Despite taking a level, this works like the quality lookups: level 0 is the first item
        // of the GemQualityIcon_Square row.
        return GetListItem("GemQualityIcon_Square", _level);
    }

    /// <summary>
    /// The quality a card quality is shown as (the suffix of its frame effect).
    /// </summary>
    public string GetCardQualityToQuality(int _quality)
    {
        // Returns the table text as it stands. Callers get "" when the card quality has no entry.
        return GetListItem("CardQualityToQuality", _quality);
    }

    /// <summary>
    /// The colour tag ("[RRGGBB]") a card name of this quality is written in.
    /// </summary>
    public string GetCardQualityColor(int _quality)
    {
        // Returns the tag text unparsed, ready to be placed before a name in label markup.
        return GetListItem("CardQualityColor", _quality);
    }

    public string GetQualityColorString(int _quality)
    {
        // The text form of a quality colour, from the QualityColorString row. GetQualityColor
        // reads a separate row, QualityColor, and parses it.
        return GetListItem("QualityColorString", _quality);
    }

    public string GetRuneQualityColor(int _quality)
    {
        return GetListItem("RuneQualityColor", _quality);
    }

    public Color GetQualityColor(int _quality)
    {
        // The QualityColor item goes through ParseColor. For example, "[FF8000]" gives (1, 0.502,
        // 0), and a missing item gives white.
        return ParseColor(GetListItem("QualityColor", _quality));
    }

    public string GetVIPIcon(int _vipLevel)
    {
        // The VIP level is the position, so VIP 0 takes the first VIPIcon item.
        return GetListItem("VIPIcon", _vipLevel);
    }

    public string GetVIPBgIcon(int _vipLevel)
    {
        // Same indexing as GetVIPIcon, but read from the VIPBgIcon row.
        return GetListItem("VIPBgIcon", _vipLevel);
    }

    public float GetEquipUpgradeFactor(CardQuality_Type _quality)
    {
        // The CardQuality_Type value picks the item, which ParseFloat reads with the invariant
        // culture. "1.2" gives 1.2, and a quality past the end gives "" and so 0.
        return ParseFloat(GetListItem("EquipUpgradeFactor", (int)_quality));
    }

    /// <summary>
    /// Hatred a unit adds when it notices a target of this combat type.
    /// </summary>
    public float GetNoticeHarted(CombatType _type)
    {
        // The CombatType value picks the item. A type with no entry gives 0 hatred, not an error.
        return ParseFloat(GetListItem("NoticeHarted", (int)_type));
    }

    /// <summary>
    /// Growth factor of a card at a star level (RefStarLvlUpInfo, in ten-thousandths); a level
    /// with no row (such as star 0) counts as 1.
    /// </summary>
    public float GetStarAddition(int _initStarLevel, int _starLevel)
    {
        // The row is found by both the initial and the current star level, so the same current
        // level can give different factors for cards that started at different stars.
        RefStarLvlUpInfo info = RefStarLvlUpInfo.GetUpgradeInfo(_initStarLevel, _starLevel);
        // With no row the factor is 1, which leaves a value it multiplies unchanged.
        if (info == null)
            return 1f;
        // The stored factor is in ten-thousandths, and dividing by the float literal gives a
        // fractional result. For example, 12500 gives 1.25 and 9000 gives 0.9.
        return info.StarAdditionFactor / 10000f;
    }

    static string[] GetStringArray(string _key)
    {
        // An empty default, so a missing key and an empty value are handled alike by the next
        // check.
        string value = RefGeneral.GetStringValue(_key, string.Empty);
        // Returns a fresh zero-length array here because "".Split(';') would give one empty item.
        // With this check, a missing list has no items at all.
        if (string.IsNullOrEmpty(value))
            return new string[0];
        // Items are not trimmed. "a; b" gives "a" and " b", "a;;b" gives an empty middle item, and
        // each call returns a new array.
        return value.Split(';');
    }

    static int[] GetIntArray(string _key)
    {
        string[] items = GetStringArray(_key);
        // The result has one slot per text item, so positions in the int array match positions in
        // the table text.
        int[] result = new int[items.Length];
        for (int i = 0; i < items.Length; i++)
            int.TryParse(items[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out result[i]);
        return result;
    }

    static string GetListItem(string _key, int _index)
    {
        string[] items = GetStringArray(_key);
        // An index below zero or at or past the item count gives an empty string, so every list
        // lookup tolerates out-of-range enums and levels.
        if (_index < 0 || _index >= items.Length)
            return string.Empty;
        return items[_index];
    }

    static bool GetBool(string _key)
    {
        // Any non-zero integer counts as true, so a row value of 5 enables the flag just as 1
        // does.
        return RefGeneral.GetIntValue(_key) != 0;
    }

    static long GetLong(string _key)
    {
        long result;
        // The default is "0", and a value that long.TryParse rejects also leaves result at 0. So
        // both a missing key and bad text give 0.
        long.TryParse(RefGeneral.GetStringValue(_key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        return result;
    }

    static double GetDouble(string _key)
    {
        double result;
        // NumberStyles.Float with the invariant culture accepts a sign, a '.' decimal point, an
        // exponent and surrounding spaces, but no thousands separator. "1e3" gives 1000, while
        // "1,000" fails and gives 0.
        double.TryParse(RefGeneral.GetStringValue(_key, "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    static float ParseFloat(string _value)
    {
        float result;
        // Used on list items. An empty item from an out-of-range index, or any unparseable text,
        // gives 0.
        float.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    static Color GetColorValue(string _key)
    {
        // The empty default makes a missing key reach ParseColor as "", which gives white.
        return ParseColor(RefGeneral.GetStringValue(_key, string.Empty));
    }

    /// <summary>
    /// "RRGGBB" (optionally in "[...]") to a colour; anything else is white.
    /// </summary>
    static Color ParseColor(string _hex)
    {
        // Trim strips brackets and '#' only from the two ends. "[#FF8000]" becomes "FF8000", while
        // characters inside the text are kept and then fail the checks below.
        string hex = _hex.Trim('[', ']', '#');
        int rgb;
        // Exactly six hex digits are accepted. "FFF", "GG0000" or an eight-digit value with alpha
        // all give white, and HexNumber takes neither a "0x" prefix nor a sign.
        if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
            return Color.white;
        // Each channel is shifted out and scaled to 0–1. For 0xFF8000, red is 255/255 = 1, green
        // is 128/255 ≈ 0.502 and blue is 0, and the three-argument Color constructor sets alpha to
        // 1.
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f);
    }
}
