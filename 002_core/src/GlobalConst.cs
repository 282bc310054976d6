/// <summary>
/// Member order sets the numeric value of every enum in this file that has no explicit initializer.
/// Inserting or reordering a member shifts the values after it and breaks any stored or server-sent
/// number.
/// </summary>
public enum Rank_Type
{
	None,
	ArenaIntegral,//擂台积分
}

public enum StoreType
{
	None,
	SecretStore,
	ChallengeStore,
	MagicBox,
	ArenaStore,
	GoldStore,
	GuildStore,//公会商店
	LimitedStore,
	LimitedLevelStore,
	WorldStore,
	LimitedActivityStore,
	EquipStore,
	PetStore,
	Gold,
	HERO_STORE,
	HonorArena,
	HonorPoint,
	SHOP_TYPE_EVOLVE,
	SHOP_TYPE_PET,
	SHOP_TYPE_STATIC,
	SOTRE_LIMIT,
	STORE_CARD,
	STORE_EQUIP,
	STORE_LIMIT_TIME,
	STORE_PRIVILEGE,
	STORE_TYPE_PET,
	SUIT_STORE,
	Secret,
	SecretEquip,
	StoreArena,
	StoreType_FIFA,
	StoreType_GloryArena,
	StoreType_SecretTemple,
	StoreType_VIP,
	Treasure,
	SHOP_TYPE_ARENA = ArenaStore,
	StoreType_PVP = ArenaStore,
	// The guild shop as the guild hall, the help's link and the shop window's title name it.
	Guild = GuildStore,
	SHOP_TYPE_GUILD = GuildStore,
	StoreGuild = GuildStore,
	// The arena shop as the arena's prepare window names it.
	Arena = ArenaStore,
	// The arena shop as the sky arena's shop button (gotoArenaStoreButton) names it.
	store_tjarean = ArenaStore,
	// The challenge store, paid in dream coins: the climb tower's (its floors are dream levels) and the shop
	// window's tab that shows the challenge shop's title and the dream coins.
	EndlessTowerShop = ChallengeStore,
	SHOP_TYPE_SECRET = ChallengeStore,
	// The ladder's shop as the team arena window names it; the arena select window's ladder card opens it as StoreType_GloryArena.
	Team = StoreType_GloryArena,
}

public enum MarkType
{
	None,
	Injured,
	SunderArmor,
	Poisoning,
	Frost,
	Burn,
	Small,
	Blinding,
	Cc,
	Fettered,
	Imprisonment,
	Silence,
	Vertigo,
}

public enum BufferType
{
	None,
	Regular,
	Trigger,
    Immune,
    Continue,
    Listener,
}

public enum OwnCardType
{
	Self,
	AllMercenary,
	AllCards,
    IgnoreSameCard,
    LadderCards,
    EnClimbTowerActivity,
    CAMP_CARD_SELECT,
    HandbookCase,
    LeaderCardCase,
    MercenaryCardCase,
    OwnSelf,
    SelfCard,
    SelfCardCase,
    // The guild's mercenaries (the guild mercenary window's list of all, the guild level's and the mine raid's hire lists).
    Mercenary = MercenaryCardCase,
    OwnOther = MercenaryCardCase,
    OtherCard = MercenaryCardCase,
    // The activity climb tower's own cards (its prepare window's list).
    JuQingCard = EnClimbTowerActivity,
    // The activity tower's cards with their life there (read from its progress, 05/80; the revive and blood item lists).
    Self_Level_Artifice_Tower = EnClimbTowerActivity,
    TOWER = EnClimbTowerActivity,
    // The ladder arena's cards, the player's and the week's free cards (the ladder team window's list).
    AngelRefreshCards = LadderCards,
    Self_Mercenary = LadderCards,
}

public enum EntryType
{
	None,
	Immdeiate,
	ByOrder,
	Addition,
}

public enum TargetSelect
{
	/// <summary>
	/// Numbering starts at 1, so default(TargetSelect), which is 0, is not a named member and can
	/// flag an unset field.
	/// </summary>
	Before=1,
	Nearest,
	Leader,
	PrePosition,
	SkillSelect,
	AttackerLeader,
	CirculatingNearestEnemy,
	DirectorySelect,
	NearestEnemy,
	SkillTarget,
}

public enum ReqType
{
    /// <summary>
    /// Starts at 1, so 0 never names a request. The Req entries are requests and the Notify entries
    /// are notifications sharing one number range.
    /// </summary>
    ReqMove = 1,
    ReqDoubleClick,
    ReqMouseCastSkill,
    ReqButtonCastSkill,
    ReqGetBloodHeal,
    ReqGetEnergyRecovery,
    ReqGuideStop,
    ReqQuickWave,
    ReqFocusTower,
    ReqShowAll,
    ReqTowerTeamMove,
    ReqTowerCameraMove,
	ReqSwitchLeader,
    NotifyStop,
    NotifyCastSkillSuccess,
    NorifyMultiCast,
    NotifyCastSkillEnd,
    NotifyChangeFocus,
    FIGHT_FOCUS_PLAYER_END,
    // The views' names of the notices the logic listens for (one value each).
    MoveBackStartPos = NotifyStop,
    TEACH_COM_STOP = NotifyStop,
    SkillCast = NotifyCastSkillSuccess,
    NotifyMultiCast = NorifyMultiCast,
    MULTI_CAST = NorifyMultiCast,
    AnimEndEvent = NotifyCastSkillEnd,
    Skill = ButtonCastSkill,
    // The fight controls as the combat and TD windows, the touch listener and the drops send them and the
    // fight logic and TD dungeon listen for them.
    ButtonCastSkill = ReqButtonCastSkill,
    CAMERA_MOVE = ReqTowerCameraMove,
    ChangeLeader = ReqSwitchLeader,
    DoubleClick = ReqDoubleClick,
    FightReqPickUpDropEnergy = ReqGetEnergyRecovery,
    FightReqPickUpDropItem = ReqGetBloodHeal,
    GetBloodHeal = ReqGetBloodHeal,
    GetEnergyRecovery = ReqGetEnergyRecovery,
    GuideStop = ReqGuideStop,
    HERO_MOVE = ReqMove,
    HERO_RUN = ReqDoubleClick,
    HIT_GROUND = ReqTowerTeamMove,
    MouseCastSkill = ReqMouseCastSkill,
    Move = ReqMove,
    SELECT_OBJ = ReqMouseCastSkill,
    SkillSuccess = NotifyCastSkillSuccess,
    SwitchLeader = ReqSwitchLeader,
    TDCameraMove = ReqTowerCameraMove,
    TDFocusOnTower = ReqFocusTower,
    TDFocusTeam = ReqFocusTower,
    TDQuickWave = ReqQuickWave,
    TDQuickWaveMsg = ReqQuickWave,
    TDShowAll = ReqShowAll,
    TDTeamMove = ReqTowerTeamMove,
}


public enum SettlePos
{
	None,
	SelfPos,
	Self,
	TargetPos,
	Target,
	CastTarget,
	Fix,
	Ground,
	NearestTarget,
}

public enum SendType
{
	/// <summary>
	/// Values are pinned at 1, 34 and 47, and the implicit count already meets each pin:
	/// ReturnGuild is 33 and ShowSword is 46. A member added before a pin makes two names share a
	/// value, which C# allows without warning.
	/// </summary>
	CreatMob=1,
	CreatPlayer,
	CreatGate,
	CreatGuardian,
	PlayGuardianSkill,
	RefreshPlayerView,
	RefreshReserve,
	DestroyActor,
	CreatDungeon,
	CreatHardNormal,
	CreatArena,
	CreatFriendArena,
	CreatBoss,
	CreatWorldBoss,
	CreatTrail,
	CreatEndless,
	CreatElement,
	CreatManualArena,
	CreateGuildDungeon,
	CreatTDDefenseDungeon,
	CreatTDAttackDungeon,
	CreatTourment,
	CreatGuildBattlePve,
	CreatGuildBattlePvp,
	CreatGuildFinalPvp,
	CreatGuildFinalPveOne,
	CreatGuildFinalPveMore,
	CreatHonorDungeon,
	CreatLadderDungeon,
	CreatBarrierArena,
	CreatSearch,
	ReturnCity,
	ReturnGuild,
	/// <summary>
	/// Explicit value; CreatBullet is 34 either way, because ReturnGuild above is 33.
	/// </summary>
	CreatBullet=34,
	PlayEffect,
	PlayBuffEffect,
	PlayArriveEffect,
	StopEffect,
	ChangeColor,
	ReplaceMat,
	ShowGoldCoin,
	BattleGetGold,
	BattleScoreChange,
	ShowBlood,
	ShowEnergy,
	ShowSword,
	/// <summary>
	/// Explicit value 47 follows ShowSword at 46; a member added in the effect group above would
	/// collide here.
	/// </summary>
	CmdMoveTo=47,
	CmdStopMove,
	CmdInjury,
	CmdHeal,
	CmdShowEnergyEffect,
	CmdCastSkill,
	CmdCastPassiveSkill,
	CmdCastToIdle,
	CmdDie,
	CmdReBirth,
	CmdVictory,
	CmdKnockDown,
	CmdShowKillBoss,
	CmdShowActiveSkill,
	CmdCharge,
	CmdSetRotation,
	CmdPreSkill,
	CmdShowWinTeam,
	CmdBeControlled,
	CmdBeSilence,
	CmdAnimSpeedChange,
	CmdKillPlayer,
	SpeedChange,
	SpeedUp,
	SpeedAddUp,
	AtkSpeedChange,
	ScaleChange,
	EnergyChange,
	HpChange,
	MoveStateChange,
	AttackStateChange,
	BattleStateChange,
	ArenaClickBg,
	BossAppear,
	DrawSkillRange,
	EndFight,
	CancelCmd,
	BeginFight,
	BulletTimeStart,
	BulletTimeEnd,
	BossDungeonStart,
	ChangeToLeader,
	ChangeBattleTime,
	ChangeGuildWarTime,
	ChangeBattleWave,
	ChangeBattleCondition,
	ChangeWorldBossOverLimit,
	ChangeKillNum,
	ChangeDamage,
	ShowGuildBuff,
	ShowTeamSkillDesc,
	CancelLeader,
	ShowExtraSkillEffect,
	/// <summary>
	/// Entries after this point were added at the end, so a battle-creation command sits outside
	/// the Creat block near the top. Keep new members at the end to leave existing values
	/// unchanged.
	/// </summary>
	CreatTeachDungeon,
	CastStart,
	TeachClick,
	CameraMoveEnd,
	TeachCommandStart,
	TeachCommandEnd,
	CloseTeachWindow,
	NotifyDie,
	AutoBattle,
	ShowAutoBattle,
	CreatGuidePlayer,
	UpdateGateHp,
	TeamAllDead,
	AddAnimEventRec,
	EffectCtrlHandle,
	ParticleSystemListHandle,
	DelayParticleSystemHandle,
	ChangeAudioSource,
	ChangeActiveSkill,
	ChangeRemainHp,
	ANIM_START,
	BeginCastSkill,
	BossNextStep,
	CS_FIGHTSETENERGYSWITCH,
	CS_FIGHT_CONDITION,
	CancelSkillState,
	CastCharacterSkill,
	ChangeMove,
	CombatAutoBattle,
	CommandClear,
	DefenderDie,
	EnemyDeath,
	FightStateChange,
	FightUpdownEffect,
	FrameIndexChange,
	Logic_GuardianAwake,
	Logic_StartBattle,
	MOB_APPEAR,
	MONSTER_DIE_NOTITY,
	OBJ_UNUSUAL_STATE_CHANGE,
	OpenTowerDungeon,
	PVE_LIMIT_TIME,
	Projector,
	RECEIVE_TYPE,
	RecordEndlessBossFightInfo,
	RefreshEnergy,
	RoleGotoBattle,
	SCORE_GUILD_WAR,
	SELECT_MOB,
	SERVER_CREAT_BUFF,
	SERVER_KILL_MONSTER,
	SetActiveNextRefreshMob,
	SetSpeedBuffID,
	ShowClientTimer,
	ShowClientTimerSmall,
	SkillBoxStateChange,
	SkillInterrupt,
	TDTowerDie,
	TEACH_OPEN_START,
	TIME_COUNT_DREAM_WAR,
	TIME_COUNT_GUILD_WAR,
	TRIAL_EXP_NUM_CHANGE,
	TutorialStage_OnJump,
	UIFocusShow,
	UILOCKER_HIDE,
	VictoryPoint,
	// The boss dungeon's name of the start of its fight (one value).
	StartBossween = BossDungeonStart,
	SKY_ARENA = CreatManualArena,
	// The combat windows' names of the start of an arena fight (after the opening window closes).
	REQ_SHOW_MSG = BeginFight,
	ManualArenaStart = BeginFight,
	// The fighter made the leader or no longer the leader (PlayerFightObj's names).
	BattleAddAtkProgressBar = ChangeToLeader,
	BattleCancelAtkProgressBar = CancelLeader,
	// BuffObj's name of ActorMgr's stop of an effect (one value).
	RemoveEffect = StopEffect,
}

public enum SettleType
{
	None,
	/// <summary>
	/// 伤害
	/// </summary>
	Damage,
	/// <summary>
	/// 治疗
	/// </summary>
	Heal,
	/// <summary>
	/// 吸血
	/// </summary>
	Mix,
	/// <summary>
	/// 增减血
	/// </summary>
	HpChange,
	/// <summary>
	/// 召唤
	/// </summary>
	Summon,
	/// <summary>
	/// 镜像
	/// </summary>
	Mirror,
	/// <summary>
	/// 连击
	/// </summary>
	Mulit,
	/// <summary>
	/// 伤害并治疗
	/// </summary>
	DamageAndHeal,
	DamageAndEnergy,
	CallForAll,
	CallForSingle,
	Cure,
	DamageEnergy,
	DamageRage,
	Overlay,
	ReplaceHp,
	SameCamp,
	SelfAccumulation,
	SpecialSettle,
	SummonMonster,
}

public enum Recyle_ItemType
{
	Card,
    CardChip,
    Equip,
    EquipChip,
    Rune,
    Guardian,
    GuardianChip,
    CAR_CHIP,
    CONSOLE_SPACE_CHIP,
    Compensate,
    Item,
    MATERIAL,
    Recyle_Item_DragonSlave,
    Hero = Card,
}

public enum LightenType
{
	None,
	AddBuff,
	NewSkill,
	PassiveSkill,
	ConvergenceSkill,
}

public enum DevelopType
{
	Growth,
	Intensify,
}

public enum SourceType
{
	SelfAttack,
	SelfMaxHp,
	SelfCurHp,
	SelfDefense,
	TargetAttack,
	TargetDefense,
	TargetMaxHp,
	TargetCurHp,
	DamageValue,
	// The combat code's names of the sources above (one value each).
	CasterAttack = SelfAttack,
	CasterDefence = SelfDefense,
	CasterHp = SelfCurHp,
	CasterMaxHp = SelfMaxHp,
	SpecialValue = DamageValue,
	TargetDefence = TargetDefense,
	TargetHp = TargetCurHp,
}

public enum SignetSlotType
{
	None,
	Attack,
	Defend,
	Other,
}

public enum TrainingType
{
	Normal,
	Special,
	TT_Cost,
	TT_Normal,
}

public enum TaskInfo
{
	None,
	CompleteNormalLevel,
	CompleteEliteLevel,
	TryArena,
	TryAugury,
	HelpToKillBoss,
	PickUpActivity,
	TryWorldBoss,
	CompleteEndlessLevel,
	CompleteTestLevel,
	ReinforceEquipment,
	MonthCardCrystal,
	TryGoldTree,
	BuyGold,
	GivePowerAt12,
	GivePowerAt18,
	PermanentCardCrystal,
	DustConsumption,
	TalentUpgrade,
	TjarenaWin,
	ElementWin,
	BuyingTime,
	FacebookShare,
	FacebookGift,
	GivePowerAt21,
	HelpFriendKillBoss ,
	BuyPower,
	MonthCardCrystal2,
	MonthCardCrystal3,
	CompleteHellLevel,
	DailyGeneralChallenge = CompleteNormalLevel,
	DailyHeroChallenge = CompleteEliteLevel,
	DailyCrossSpaceRace = TryArena,
	DailyOfferings = TryAugury,
	DailyBossChallenge = HelpToKillBoss,
	DailyRmbBet = PickUpActivity,
	WorldBossFighting = TryWorldBoss,
	TowerCount = CompleteEndlessLevel,
	StrengthenTreasure = CompleteTestLevel,
	Gear = ReinforceEquipment,
	MonthCard = MonthCardCrystal,
	FundTask = PermanentCardCrystal,
	GoldTree = TryGoldTree,
	BuyGoldCount = BuyGold,
	StrengthenSkill = TalentUpgrade,
	OpenChest = DustConsumption,
	SpectrumArena = TjarenaWin,
	SpectrumAltar = ElementWin,
	BlackMarket = BuyingTime,
	Share = FacebookShare,
	GiftCoin = FacebookGift,
	PopToBuyActivity = BuyPower,
}

public enum TaskType
{
	MainTask,
	Achievement,
	ActivityTask,
	Competitive,
	TJCompetitive,
	Arena,
	E_SKYARENA,
	MAIN,
	Normal,
	SevenDayActivity,
	TT_Arena,
	TYPE_AC_TASK,
	TYPE_BOX_TASK,
	ZhouChang,
	daily,
	// The achievements as their table and the mission window (ACHIEVE) and the city's task button (ch) name them.
	ACHIEVE = Achievement,
	ch = Achievement,
}


public enum TaskStateType
{
	Unknown = 0,
	UnReach,
	Reach,
	Recieved,
	/// <summary>
	/// Count is a sentinel equal to the number of real states, 4 counting Unknown. It suits array
	/// sizing or loop bounds but is not a state.
	/// </summary>
	Count,
	CanGet,
	Complete,
	Locked,
	未达成 = UnReach,
	已完成 = Reach,
	已领取 = Recieved,
	COMPLETE = Reach,
	FINISH = Recieved,
	GOT = Recieved,
	NOREACH = UnReach,
	ONGOING = UnReach,
	Received = Recieved,
	Reward = Reach,
	Success = UnReach,
}

public enum PickUpType
{
	None,
	ByDay,
	ByCount,
}

public enum NotificationType
{
	Shop_Refresh,
	Get_Activity,
	Activity_Reach_Max,
	Boss_Friend_Invitation,
	Whisper,
	Arena_Attacked,
	World_Boss
}

public enum RangeType
{
	None,
	Single,
	Circle,
	Sector,
	Line,
	Eject,
	DrectionHit,
	RandomNExtend,
	// Other names of the ranges above (one value each).
	ByTarget = Single,
	CircleRange = Circle,
	RangeType_Cir = Circle,
	SectorRange = Sector,
	RangeType_Sec = Sector,
	LineRange = Line,
	RangeType_Rec = Line,
}

public enum TeamType
{
	Normal,
	Arena,
	EndLess,
	Guild,
	TDTower_1,
	TDTower_2,
	TDTower_3,
	TDAttack,
	GuildWar,

	Ladder_1,
	Ladder_2,
	Ladder_3,

	GloryDefense,
	GloryAttack,
	/// <summary>
	/// 武道塔
	/// </summary>
	LevelTower,//武道塔

	BarrierArena, //封印擂台

	/// <summary>
	/// Max is a sentinel, one past BarrierArena. Add new team types before it so Max stays the
	/// count.
	/// </summary>
	Max,
	ArenaLadder1,
	ArenaLadder2,
	ArenaLadder3,
	ArenaTeam,
	Common,
	Defence,
	Garrison,
	GuildBattle_Attack,
	GuildBattle_Defense,
	GuildCombat,
	GuildTD1,
	GuildTD2,
	GuildTD3,
	MainTeam,
	MutiPlayer,
	NpcGuildTD,
	PlayerTeam,
	TD_Left,
	TD_Mid,
	TD_Right,
	TEAM_TYPE_ATTACK,
	Team_Arena = Arena,
	// The rich risk's bandit team (the barrier arena's, which its fight reads), as the rich risk window opens it and the
	// team window fights with it.
	Custom2 = BarrierArena,
	RichRisk = BarrierArena,
	// The team a level's hired friend leader fights in (CardTeamWindow.OpenHire), which the hire reads as the normal team.
	CrystalMain = Normal,
	// The honor arena's two teams under the names its windows, fights and the fight objects use: the attack team
	// (GloryAttack, CardTeamMgr.honorAttackTeam) and the defence team (GloryDefense, honorDefenseTeam), which the
	// defender fights with (HonorArena).
	HonorAttackTeam = GloryAttack,
	HonorAtkTeam = GloryAttack,
	HonorDiff = GloryAttack,
	HonorDefendTeam = GloryDefense,
	HonorDefTeam = GloryDefense,
	HonorDef = GloryDefense,
	HonorArena = GloryDefense,
	// The honor arena's ranked and voted players' team, as their windows ask for it.
	TEAM_TYPE_CHAMPIONSLEAGUE = GloryDefense,
	Glory_Team = GloryDefense,
}

public enum RuleType
{
	/// <summary>
	/// Values run in declaration order from 0; comments on later members are only labels.
	/// </summary>
	TD,//tower defense or defense tower 守护神殿
	HERO,
	CARDDETAIL,
	SKILL,
	GuildWar,
	Championship,

	CardRebreak,

	TreasureKing,//藏宝王抽奖

	SpecialDivination,

	SignetSet,//印章装备

	ActivityRechargeGift,//充值返利
	ActivityFlameGold,//火焰龙
	ActivityCollectGift,//收集有礼
	ActivityVipGift,//vip好礼
	ActivityRechargeDraw,//充值抽奖
	ActivityInvestment,//祈灵基金
	ActivityFate,//命运的摆布
	ActivitySevenLogin,//御剑江湖七日
	ActivityLevelReward,//关卡好礼
	ActivityCrystalDraw,//水晶好礼
	ActivityLimitTuan,//限时团购
	ActivityDivination,//1元寻宝
	ActivityConsumeGift,//消费好礼
	ActivitySearch,//御剑江湖

	HonorArena,	  //荣誉擂台
	HonorArenaInvest,//荣誉擂台
	LadderArena,  //天梯擂台

	Recyle_Melt,
	Recyle_Recast,
	Recyle_Sell,
	Recyle_Merge,
	Recyle_Break,

	Guardian,
	Inherit,

	GuildFinalOpponents,
	GuildFinalBattle,

	RichRisk,//富翁来啦
	PuzzleLink,//拼图活动
	SearchLevel,//探索远征
	ActivityTower,//爬塔豪礼
	ActivityTowerTab, //爬塔豪礼 页签2
	EnChanting, //群雄逐鹿
	EnInvestment,//投资基金

	TurntableDraw,//转盘抽奖
	Activity_EnInvestment,
	CardInherit,
	ClimbTowerInfor,
	ConsumeGiftRule,
	CrystalDraw,
	DailyActivity_CganceDivination,
	GloryArena,
	Glory_Invest_Rule,
	GuildFinalBattlefield,
	Honour,
	Maze_Battle,
	RANK_DIVINATION_TITLE,
	RT_Chant,
	RT_Signet,
	RULE_ACTIVITY_RECHARGE_DRAW,
	RULE_ACTIVITY_SEVEN_LOGIN,
	RULE_REBIRTH,
	RUNTABLE_DRAW,
	R_Merge,
	Recharge,
	RuleCardBreak,
	RuleType_Investment,
	RuleType_LevelRwd,
	Rule_Break,
	Ruletype_CircusKings,
	Ruletype_endless,
	Sell,
	SoulButton,
	TdBattle,
	Team_Arena,
	TongDian,
	TreasureHunt,
	TuToRule,
	VipGift,
	YYYJRX,
	threeMatch,
}

public enum LabelType
{
	/// <summary>
	/// 掉血
	/// </summary>
	Type_DropBlood,
	/// <summary>
	/// 加血
	/// </summary>
	Type_AddBlood,
	/// <summary>
	/// 暴击
	/// </summary>
	Type_Crit,
	/// <summary>
	/// 技能文字
	/// </summary>
	Type_Skill,

	/// <summary>
	/// 掉血敌方
	/// </summary>
	Type_EnemyDropBlood,
	/// <summary>
	/// 闪避
	/// </summary>
	Type_Dodge,

	/// <summary>
	/// 格挡自己
	/// </summary>
	Type_ParrySelf,

	/// <summary>
	/// 格挡敌方
	/// </summary>
	Type_ParryEnemy,

	/// <summary>
	/// 免疫伤害
	/// </summary>
	Type_Immune,

	/// <summary>
	/// 免疫状态
	/// </summary>
	Type_ImmuneBuff,

    /// <summary>
    /// The Restraint and Refrained pairs are split into Self and Enemy variants, like the Parry
    /// entries above, so self and enemy numbers can be shown differently.
    /// </summary>
    Type_RestraintSelf,
    Type_RefrainedSelf,

    Type_RestraintEnemy,
    Type_RefrainedEnemy,

    /// <summary>
    /// 普通数字
    /// </summary>
    Type_NormalNumber,
    /// <summary>
    /// 神性数字
    /// </summary>
    Type_DivineNumber,

	/// <summary>
	/// 擂台排名
	/// </summary>
	Type_ArenaRank,
	ADD_BLOOD,
	BATTLE_SCORE,
	BEAR_DAMAGE,
	CRIT_DAMAGE,
	CriticalHit,
	DODGE,
	ENEMY_DAMAGE,
	E_ADD_GOLD,
	Gold,
	IMMUNE,
	IMMUNE_BUFF,
	Integer,
	LevelUpTouXian,
	NORMAL,
	NumAndPercentage,
	Number,
	PARRY_DAMAGE,
	REE_REFREAINED_DAMAGE,
	REE_RESTRAINT_DAMAGE,
	REFRAINED_DAMAGE,
	RESTRAINT_DAMAGE,
	SELF_DAMAGE,
	TEAM_DAMAGE,
}

public enum MailAction
{
	/// <summary>
	/// None is pinned to 0, so a zero-initialized field reads as no mail action.
	/// </summary>
	None=0,
	AddMail,
	DelMail,
	PickUpMail,
}

public enum PlayerPendingEventType
{
	None,
	Mail,
}

public enum VipActivityFunc
{
	None,
	RefreshCultivateCount,
}

public enum SoundFadeState
{
	NONE ,
	FADE_IN,
	FADE_OUT,
}

public enum ArenaScence
{
	/// <summary>
	/// The only member, with value 4. Any other scene number is valid to store but unnamed here.
	/// </summary>
	SkyArena=4,
}

public enum TDMineStatus
{
	None,
	Attackable,//已开启 可进攻
	Collectable,//已开启 可采集
	Collecting,//正在采集中
	Done,//采集完成
	Completed,
	Empty,
	Mining,
}

public enum ServerParamName
{
	None,
	MultiplyTeamExp,
	MultiplyCardExp,
	MultiplyPrize,
}
public enum StarLangDevelopType
{
	NONE ,
	Normal ,
	Advance,
}

public enum TDMapViewType
{
	None,
	Collect,
	Plunder,
	DT_ATTACK_WITH_OWNER,
	FindMine,
	SearchEnemy,
	Steal,
	TDMVT_CHALLENGE,
	TDMapViewTypeHelp,
	TD_PVP,
	TDMVT_BATTLED = Steal,
}

public enum ActivityDataType
{
	None,
	Resource,
	Page,
}

public enum ActivityFunctionType
{
	None,
	Shop,
}

public enum VitatityCheckType
{
    None,
    Normal,
    Flash,
}

public enum GuildBuildingType
{
	GBType_None,
	GBType_CopySchool,
	GBType_ArenaSchool,
	GBType_WelfareHouse,
	GBType_Shop,
	// The maze fight's team (SearchDungeon reads it as a TeamType): the normal team, whose cards its commit lists.
	COMBAT_TEAM = (int)TeamType.Normal,
	Normal = GBType_Shop + 2,
	Present,
	Pve,
	Pvp,
	WeakBoss,
	// The PVE school (BD_01), the gift house (BD_03) and the PVP school (BD_06) under the names
	// of their badges and of the donate window's views (team skill, reward list).
	GBT_Tower = Pve,
	GBT_Statue = Present,
	GBT_Sanctuary = Pvp,
	Pray = Pve,
	GemPool = Pvp,
	GuildReward = Present,
}

public enum GuildDungeonState
{
	NotOpen,
	Open,
	GDS_ACTIVE,
	GDS_CLOSED,
}

public enum GuildFinalState
{
	WaitSemifinals,
	Semifinals,
	WaitFinals,
	Finals,
	Close,
	NotEnough,
	WaitEighth,
	InEighth,
	WaitQuarter,
	InQuarter,
	EndEighth,
	EndQuarter,
	Unstart,
	// The stages above under the names the windows read them by: the time labels of the plan and
	// qualification windows, of the battlefield, and the war building's switch (the semifinal and
	// final stages open the plan, the eighth and quarter stages the qualification window).
	SEMIFINAL_PREPARE = WaitSemifinals,
	Semifinal_Ready = WaitSemifinals,
	Matching = WaitSemifinals,
	ON_SEMIFINAL = Semifinals,
	Semifinal_Battle = Semifinals,
	SelectTroop = Semifinals,
	FINALS_PREPARE = WaitFinals,
	Final_Ready = WaitFinals,
	MatchCompleted = WaitFinals,
	ON_FINALS = Finals,
	Final_Battle = Finals,
	TodayMatchCompleted = Finals,
	Stop = Close,
	WaitingFight = Close,
	NotEnoughGuild = NotEnough,
	EIGHT_FINAL_PREPARE = WaitEighth,
	Pre_Eighth_Ready = WaitEighth,
	Entering = WaitEighth,
	ON_EIGHT_FINAL = InEighth,
	Pre_Eighth_Battle = InEighth,
	Sign = InEighth,
	END_EIGHT_FINAL = EndEighth,
	Pre_Eighth_Close = EndEighth,
	Sporadic = EndEighth,
	QUARTER_FINAL_PREPARE = WaitQuarter,
	Top_Eighth_Ready = WaitQuarter,
	WaitingMatch = WaitQuarter,
	ON_QUARTER_FINAL = InQuarter,
	Top_Eighth_Battle = InQuarter,
	WaitingFine = InQuarter,
	END_QUARTER_FINAL = EndQuarter,
	Top_Eighth_Close = EndQuarter,
	WaitingSelectTroop = EndQuarter,
}

public enum GuildJob
{
	President,
	Elder,
	Member,
	/// <summary>
	/// Count is a sentinel equal to 3, the number of real jobs, not a job.
	/// </summary>
	Count,
	GuildMaster = President,
	leader = President,
}

public enum GuildLevelState
{
	Locked,
	Free,
	Prepare,
	Fighting,
	GLS_ACTIVE,
	GLS_DEAD,
	GLS_FIGHTING,
	GLS_LOCKED,
}

public enum GuildMatchType
{
	/// <summary>
	/// The values do not follow bracket order: semifinal and final entries come first and the
	/// later-added eighth and quarter entries follow. Do not infer the round from the numeric
	/// value.
	/// </summary>
	Semifinals14,
	Semifinals23,
	FinalsMatch,
	ThirdMatch,
	EighthFinal1,
	EighthFinal2,
	EighthFinal3,
	EighthFinal4,
	EighthFinal5,
	EighthFinal6,
	EighthFinal7,
	EighthFinal8,
	QuarterFinal1,
	QuarterFinal2,
	QuarterFinal3,
	QuarterFinal4,
	TYPE_IN_EIGHTH,
	TYPE_IN_ELEVENTH,
	TYPE_IN_FIFTH,
	TYPE_IN_FIRST,
	TYPE_IN_FOURTEENTH,
	TYPE_IN_FOURTH,
	TYPE_IN_NINTH,
	TYPE_IN_SECOND,
	TYPE_IN_SEVENTH,
	TYPE_IN_SIXTH,
	TYPE_IN_TENTH,
	TYPE_IN_THIRD,
	TYPE_IN_THIRTEENTH,
	TYPE_IN_TWELFTH,
}

public enum GuildWarState
{
	Close,
	Plunder,
	Garrison,
	Pause,
	NotOpen,
	GuildBattle,
	Deploying_2,
	FINAL,
	Fight,
	GuildWarState_ComeToEnd,
	GuildWarState_End,
	Over,
	PrepareState,
	Preparing_1,
	StageStart,
	fight,
	signup,
}

public enum Investment_Type
{
	None,
	Primary,
	Intermediate,
	Advanced,
	// Other names the new investment window gives the plans above.
	low = Primary,
	secondary = Intermediate,
	high = Advanced,
}

public enum ItemUseType
{
	None,
	Normal,
	GoldCard,
	Chests,
	OpenDivination,
	SpecialChests,
	Box_Gold,
	Box_Silver,
	RefreshShop,
	Box_Crystal,
	Box_Crystal2,
	Box_Crystal3,
	FriendFight,
	Gem,
	SignetKey,
	CHEST,
	ITEMTYPE_USED_CARDTREASURE,
	ITEMTYPE_USED_PLAYERTREASURE,
	ITEMTYPE_USED_TOWERSCORE,
	ITEMTYPE_USED_TREASURE,
	ITEMTYPE_USED_VIP_BOX,
	ITEMTYPE_USED_VIP_GOTO_CHOICE_TREASURE,
	ITEM_ADD_ENERGY,
	ITEM_ADD_ENHANCE_LV,
	ITEM_ADD_ESPER,
	ITEM_ADD_GOLD,
	ITEM_ADD_INFO,
	ITEM_CHEST_OPEN_CUSTOM,
	ITEM_DIVIND,
	ITEM_OPEN_PAGE,
	ITEM_OPEN_VIPMAX,
	ITEM_RMB,
	ITEM_SIGNET_UNLOCK,
	ITEM_SKIN,
	ITEM_USE_CUSTOM,
	ItemUseType_GetGift,
	ItemUseType_OpenRandom,
	ItemUseType_ReBuildRandomProperty,
	ItemUseType_ReplaceRandomProperty,
	ItemUseType_TreasureBox,
	ItemUseType_WashRandomProperty,
	MULTI_REWARD,
}

public enum JBSGroupEvent
{
	None,
	JBSEvent_Join,
	JBSEvent_Advance,
}

public enum JBSGroupNo
{
	None,
	Group_8to4_A,
	Group_8to4_B,
	Group_8to4_C,
	Group_8to4_D,
	Group_4to2_E,
	Group_4to2_F,
	Group_Final_G,
}

public enum JBSGroupStatus
{
	None,
	Group_Ready,
	Group_Forestall,
	Group_Fighting,
	Group_End,
	JBSGroupStatus_FIGHTING = Group_Fighting,
}

public enum JBSRewardType
{
	None,
	RankReward_1,
	RankReward_2,
	RankReward_3_4,
	RankReward_5_8,
	JoinReward_1,
	JoinReward_2,
	JoinReward_3_4,
	JoinReward_5_8,
	JBSRewardType_MAIN1,
	JBSRewardType_MAIN2,
	JBSRewardType_MAIN3,
	JBSRewardType_MAIN4,
	JBSRewardType_SUB1,
	JBSRewardType_SUB2,
	JBSRewardType_SUB3,
	JBSRewardType_SUB4,
}

public enum JBSRoomRound
{
	None,
	Round_8to4,
	Round_4to2,
	Round_Final,
	Round_Over,
}

public enum LevelCondition
{
	Alive,
	Kill,
	KillAll,
	ProtectHpMore,
	LimitTime,
	TotalHpPerMore,
	EveryOneHpPerMore,
	LimitDead,
	Gender,
	DEAD_LESS,
	GenderReward,
	HP_MORE,
	KillAllEnemy,
	LegendCorpsDegree,
	LimitHP,
	RESERVE_NOT_DIE,
	RestHeroNum,
	RewardCountLimit,
	TIME_LESS,
	TOTAL_HP_MORE,
	TotalTime,
	Unknown,
	// The star bar's names of the tower's kill, time and protected-hero conditions.
	KillNum = KillAllEnemy,
	BattleTime = TotalTime,
	ProtectHp = LimitHP,
}

public enum LevelType
{
	None,
	NORMAL,
	BOSS,
}

public enum MailType
{
	None,
	Message,
	Prize,
	Custom,
	CustomReward,
	// The kinds as the mail windows and the mail info name them: a notice, a table prize, a custom mail and its reward.
	SERVER_INFO = Message,
	SYSTEM_MESSAGE = Prize,
	PrizeId = Prize,
	GIFT_CODE = Custom,
	ACTIVITY_REWARD = CustomReward,
	CopyReward = CustomReward,
}

public enum MarketTab
{
	None,
	Gold,
	MagicBox,
	Secret,
	Limited,
	SecretEquipment,
	Recyle,
	VIP,
	Item,
	eGem,
	GoldShop = Gold,
	// The market (商会) that DefaultOpen opens by default: the window's own default tab.
	HonorShop = Gold,
	Shop = Secret,
	Mysteryshop = Secret,
	Black = Secret,
	Equip = SecretEquipment,
	Vip = VIP,
}

public enum MessageWindowType
{
	/// <summary>
	/// Starts at 1, so 0 is not a window type.
	/// </summary>
	Log = 1,
	Warning,
	SystemPrompt,
	FlyUp,
	Wallpaper,
	NpcPrompt,
	Achievement,
	Plugin = Log,
	Console = Warning,
	MsgBox = SystemPrompt,
	PopupNotice = FlyUp,
	UniverseMessage = Wallpaper,
	NPCGuide = NpcPrompt,
	// The NPC guide's hint (RefNpcGuide) shows as the NPC prompt.
	DESCRIPTION = NpcPrompt,
	ReachTip = Achievement,
	OneBtn = SystemPrompt,
	// The notices the windows name by their look: the fly-up tips and the prompt boxes.
	ARENA = FlyUp,
	BattleResultTips = FlyUp,
	ChatDetailMessage = FlyUp,
	ChatMessage = FlyUp,
	ErrorTip = FlyUp,
	FLOAT_TEXT = FlyUp,
	IconTips = FlyUp,
	MWT_YELLOW = FlyUp,
	MessageWindowType_ERR = FlyUp,
	NORMAL_MSG = FlyUp,
	NormalTop = FlyUp,
	Notice = FlyUp,
	PopMessage = FlyUp,
	Red = FlyUp,
	RedSmallTipsDisplayForTenSecond = FlyUp,
	RedSmallTipsDisplayForThreeSecond = FlyUp,
	SystemNotice = FlyUp,
	Tips = FlyUp,
	StaticUI = FlyUp,
	System = FlyUp,
	ALERT = SystemPrompt,
	Dialog = SystemPrompt,
	Modal = SystemPrompt,
	MWT_ConfirmChoice = SystemPrompt,
	OK = SystemPrompt,
}

public enum MinePointStatus
{
	Empty,
	Stationed,
	Invite,
	InvitePlayer,
	Wait,
}

public enum MineType
{
	MineType_Gold,
	MineType_Dust,
	MineType_EvolveStone,
	MineType_Empty,
	All,
	Coal,
	Crystal,
}

public enum MonsterAIType
{
	None,
	Patrol,
	Argo,
}

public enum MonsterType
{
	None,
	Hard,
	Boss,
	Elite,
	NORMAL,
}

public enum MonthCardType
{
	NONE,
	GeneralCard,
	SuperCard,
	MonthAndWeekCard,
	MonthCard,
	REC_TYPE_BUY = NONE,
}

public enum MonthType
{
	/// <summary>
	/// Names read like text keys; the value of each month is its position from 0, January being 0.
	/// </summary>
	actions_month_jan,
	actions_month_feb,
	actions_month_mar,
	actions_month_apr,
	actions_month_may,
	actions_month_jun,
	actions_month_jul,
	actions_month_aug,
	actions_month_sep,
	actions_month_oct,
	actions_month_nov,
	actions_month_dec,
}

public enum MsgFromTo
{
	NONE,
	SystemAnounce,
	CommonAnounce,
	WorldTalk,
	FromChatInfoMsg,
	FromMainWndMsg,
	FromWorldMsg,
}

public enum MutilLanZone
{
	None,
	CN,
	KR,
	JP,
	US,
}

public enum ObjectType
{
	Unknown,
	Mob,
	Player,
	Boss,
	Partner,
}

public enum OnTimeMsgType
{
	/// <summary>
	/// Starts at 1 and runs up by unit size: Second 1, Minute 2, Hour 3, Day 4.
	/// </summary>
	Second = 1,
	Minute,
	Hour,
	Day,
	FIVE_SECOND,
	UPDATE_LOADING_TIP,
	// The arena select window's clock tick (its honor arena card's time).
	OneHundredMS = Second,
}

public enum PageVisitType
{
	LevelCompetePage,
	PowerCompetePage,
}

public enum PlayerIconType
{
	None,
	Default,
	Hero,
	Awaken,
}

public enum PlayerVariableType
{
	NONE,
	TD_Attack_Times,
}

public enum PluralUnit
{
	None,
	Times,
	Diamonds,
	TalentPoints,
	Challenges,
	EliteLevels,
	Seconds,
	Minutes,
	Hours,
	Days,
	Weeks,
	Purchase,
	Race,
	Day,
	LEVEL_TIMES,
	Time,
}

public enum PrizeType
{
	None,
	Dollar,
	Gold,
	Friendship,
	Crystal,
	Activity,
	TeamExp,
	Item,
	Card,
	Equip,
	Equipchip,
	Spar,
	Sparchip,
	Cardchip,
	DreamCoin,
	SkillPoint,
	SoulStone,
	EvolveStone,
	Fame,
	CardTeamExp,
	SoulCrystal,
	Rune,
	ExpDust,
	GuildDonate,
	FlameGold,
	VipExp,
	Other,
	Gem,
	IconBorder,
	ConfReward,
	GuardianMat,
	Guardian,
	GuardianChip,
	PetSoul,
	ARItem,
	ARProp,
	Activity_Endless,
	ArtifactScroll,
	ArtifactStuff,
	Book,
	// The crystal as the TD mines' search, the chests' draw again, the enchant and the fund check it (here and below); the
	// member after each keeps its number.
	Diamond = Crystal,
	Diploma = 41,
	DrawCert,
	EPrizeType_Money,
	EnhancingItem,
	EquipmentStrength,
	EquipmentStuff,
	FUELNUM,
	GemCertificate,
	ITEM_TYPE_ACCESSORY_CHIP,
	ITEM_TYPE_DIAMOND,
	ItemReward,
	Jewel,
	MedicalPoint,
	MedicineBox,
	Money,
	Null,
	NumericalValue,
	PRIZETYPE_GEM_FORGE_SUCCESS,
	PRIZETYPE_PACKAGE,
	PRIZETYPE_SKIN,
	PRIZE_ACTIVITYITEM,
	PRIZE_ACTIVITYMONEY,
	PRIZE_ARENA_HONOR,
	PRIZE_COIN_PETSOUL,
	PRIZE_COIN_SOULSTONE,
	PRIZE_COLOSSEUMMONEY,
	PRIZE_DIAMOND = Crystal,
	PRIZE_EQUIPFRAGMENT = 68,
	PRIZE_FIRE_COIN,
	PRIZE_FRAGMENT,
	PRIZE_FRIENDPOINT,
	PRIZE_GAMEMONEY,
	PRIZE_GODSERPENTCOIN,
	PRIZE_GUILD_ACTIVE,
	PRIZE_INGOT,
	PRIZE_RAIDSTAMINA,
	PRIZE_REPUTATION,
	PRIZE_SELFSELECTONLY,
	PRIZE_SILVER,
	PRIZE_STONE,
	PRIZE_TITLE,
	PRIZE_USER,
	PRIZE_VIP_FUND,
	PT_Diamond = Crystal,
	PT_HuYuan = 85,
	PT_LiLiang,
	PT_PLAYER_ICON_BORDER,
	P_Equipment1,
	P_Material,
	PrizeItem,
	PrizeTypePoint,
	PrizeType_Diamond = Crystal,
	PrizeType_RuneMess = 93,
	RandomItem5,
	T_Yuanbao,
	TreasureCertificate,
	TypeCrystal,
	arenaMedal,
	ePrizeType_RuneChip,
	prizeIsExpDust,
	prizeIsMoney,
	PRIZE_EQUIPMENT = Equip,
	PRIZE_EQUIPMENT_FRAGMENT = Equipchip,
	PRIZE_CARD_FRAGMENT = Cardchip,
	PRIZE_MARK_CHIP = IconBorder,
	PRIZE_CORP_SKILL = TeamExp,
	PRIZE_VIP_EXP = VipExp,
	PRIZE_YUNYING_DRAW_ITEM = Guardian,
	PRIZE_YUNYING_DRAW_CHIP = GuardianChip,
	// The result window's names of the prizes a fight gives (one value each).
	PrizeMoney = Gold,
	PrizeExp = TeamExp,
	PRIZE_TOKEN = Crystal,
	// Gold as the guild's create and worship checks name it; the guild donation points a donation
	// gives, as its reward popup names them.
	PRIZE_COIN = Gold,
	PRIZE_MONEY = Gold,
	KEY_GUILD_EXP = GuildDonate,
	TYPE_EQUIPMENT_SHIT = Equipchip,
	TYPE_MATERIAL = Cardchip,
	TYPE_EQUIPMENT_GEM = Gem,
	PRIZE_RUNE_CHIP = Rune,
	ChallengeMoney = Gold,
	BindYuanBao = Crystal,
	Silver = Gold,
	// Gold as the tower's floor prizes name it.
	PT_MONEY = Gold,
	// Gold as the turntable's draws price it.
	PRIZE_UNBIND_GOLD = Gold,
	Honor = Fame,
	// The energy (stamina) under the names the level, trial, team and reward windows give it.
	APoint = Activity,
	ENERGY = Activity,
	Energy = Activity,
	PT_ENERGY = Activity,
	// The crystal as the level window's buys of tries and sweeps name it; the experience dust a crystal mine yields.
	Ruby = Crystal,
	PRIZE_DUST = ExpDust,
	// The card chips as the melt tab names them; the equipment the recycle result window lists.
	PRIZE_TYPE_CHIP = Cardchip,
	EquipItem = Equip,
	// Gold as the rune craft and the guardian training price it; the skill points a skill upgrade costs.
	ePrize_Money = Gold,
	PT_Money = Gold,
	// Gold as the recycle window's merge prices it; the guardian chips as its melt tab sends them.
	P_Money = Gold,
	PRIZE_TYPE_EQUIPMENT_CHIP = GuardianChip,
	// The soul stone and pet soul a melt gives, as its reward popup lists them.
	PRIZE_SOUL_CRYSTAL = SoulStone,
	PRIZE_WAKE_STONE = PetSoul,
	// The gold, experience dust and card a sell, break or rebirth gives, as its reward popup lists them; the guardian
	// material a guardian's rebirth gives back.
	PRIZE_GOD = Gold,
	PRIZE_CHIP = ExpDust,
	PRIZE_CLIENT_CARD = Card,
	GuardianRope = GuardianMat,
	PRIZE_GUARDIANROPE = GuardianMat,
	PrizeType_SP = SkillPoint,
	// The crystal as the challenge window's booked world boss auto-fight prices it.
	PRIZE_civilization = Crystal,
}

public enum RandomCard_Type
{
	None,
	Normal,
	Rare,
	Special,
	Magic,
	Activity,
	Earth,
	Water,
	Fire,
	Wind,
	KrActivity,
	RCT_Activity = Activity,
	RCT_Normal = Normal,
	RCT_Rare = Rare,
	// The magic draw's row (draw type 3, as the server counts the types).
	RCT_Special = Magic,
}

public enum RandomChestType
{
	GuessChest,
}

public enum ReBirth_Type
{
	None,
	Card,
	Equip,
}

public enum Recyle_Type
{
	None,
	Melt,
	Recast,
	Sell,
	Merge,
	Break,
	Break_Card = Break,
	Gem = Sell,
	R_Merge = Merge,
	Recyle_Equips = Break,
	SoulStone = Melt,
	Undefined = None,
}

public enum Recyle_ViewType
{
	None,
	Card,
	Equip,
	Rune,
	CardAndEqup,
	Guardian,
	SELL_SUCCESS,
	CardView = Card,
	EquipChip = Guardian,
	EquipView = Equip,
	Item = Equip,
	V_Equip = Equip,
	V_Rune = Rune,
	CardRecyle = Card,
	EquipRecyle = Equip,
	GuardianRecyle = Guardian,
}

public enum RelationshipType
{
	None,
	Restriction_To,
	Be_Restriction,
	BeOvercomed,
	Others,
	Overcome,
}

public enum RichRiskBuffType
{
	MultiplePrize,
	MultipleScore,
	Coin,
	Dice,
}

public enum RoleType
{
	Normal,
	Other,
	Summon,
	Mirror,
	Drone,
	PartyCard,
	RoleType_Leader,
	// Other names of the fighter a card or a monster makes (Normal: every fighter but a summon).
	GENERAL = Normal,
	Boss = Normal,
	PLAYER = Normal,
	Person = Normal,
	Player = Normal,
	ROLE_NPC = Normal,
	Role = Normal,
	RoleType_Player = Normal,
	Self = Normal,
}

public enum RuneEquipState
{
	NoSet,
	CanSet,
	CanMerge,
	NoRune,
	Equip,
	Equip_Intensify,
	RUNE_STATE_MULTI,
	// The rune slot's and the rune window's names of the states above.
	ALREADY_EQUIP = Equip,
	CAN_EQUIP = CanSet,
	NOLEVEL = NoSet,
	RUNE_STATE_CAN_MERGE = CanMerge,
	RUNE_STATE_EMPTY = NoRune,
	RUNE_STATE_LOWLV = NoSet,
	RUNE_STATE_OWN = CanSet,
}

public enum RuneMaterialType
{
	None,
	RuneChip,
	Rune,
	Material,
}

public enum SearchLevelStatus
{
	None,
	Done,
	Current,
	Lock,
	CANOPEN,
	NOTLOCK,
	OPENED,
	Pass,
	Unknow,
}

public enum SelectConditions
{
	None,
	Attacker,
	MaxHpMin,
	MaxHpMax,
	HpMin,
	HpMax,
	HpPerMin,
	HpPerMax,
	EnergyMin,
	EnergyMax,
	AttackMin,
	AttackMax,
	DefendMin,
	DefendMax,
	DistanceMin,
	DistanceMax,
	HatredMax,
	Random,
	DamageMax,
	DamageMin,
	AtkBig,
	AtkBigger,
	AtkLess,
	AtkLesser,
	AttackerPrioritySelection,
	CurrentHpBig,
	CurrentHpLess,
	DefBig,
	DefLess,
	Distance,
	EnergyBig,
	EnergyLess,
	Far,
	Furthest,
	MaxAth,
	MaxDamege,
	MaxHp,
	MaxHpBig,
	MaxHpLess,
	MaxLevel,
	MaxSpeed,
	MaxStar,
	MinAth,
	MinDamage,
	MinHp,
	MinLevel,
	MinSpeed,
	MinStar,
	Near,
	Nearest,
	Null,
	PerHpBig,
	PerHpLess,
	RondomTaunt,
}

public enum ServerLoadState
{
	None,
	Green,
	Yellow,
	Red,
	Busy,
	Fire,
	Smooth,
}

public enum ServerStatus
{
	None,
	ShutDown,
	Normal,
	New,
	Maintain,
	Opened,
	Repair,
	ServerStatusLoadNew,
	ServerStatusLoadNormal,
	ServerStatus_Close,
	ServerStatus_Maintaining,
}

public enum SeventDay
{
	None,
	First_Day,
	Senond_Day,
	Third_Day,
	Fourth_Day,
	Fifth_Day,
	Sixth_Day,
	Seventh_Day,
	// The day buttons' names for the same days: HappySevenWindow casts the day number (1..7) to it.
	SEVEN_DAY_ONE = First_Day,
	SEVEN_DAY_TWO = Senond_Day,
	SEVEN_DAY_THREE = Third_Day,
	SEVEN_DAY_FOUR = Fourth_Day,
	SEVEN_DAY_FIVE = Fifth_Day,
	SEVEN_DAY_SIX = Sixth_Day,
	SEVEN_DAY_SEVEN = Seventh_Day,
}

public enum StandType
{
	Before,
	BeforePlus,
	Middle,
	After,
	// The arena's names of the same rows, front to back (BaseArenaDungeon's stand positions 1-4, 5-8, 9-12, 13-16).
	Stand_Attack = Before,
	Stand_HugeAttack = BeforePlus,
	Stand_Burst = Middle,
	Stand_WholeBody = After,
}

public enum StateChangeHandle
{
	none,
	immdediate,
	wait,
}

public enum StateName
{
	idle,
	rest,
	run,
	attack,
	critical,
	injury,
	castSkill,
	death,
	victory,
	knockBack,
	knockDown,
	skillOnePre,
	skillTwoPre,
	castSkillOne,
	castSkillTwo,
	none,
	Skill,
	Skill2,
	SkillOne,
	SkillTwo,
	StateName_Skill_Three,
	StateName_Skill_Two,
	Walk,
	// The fight's animations as the actors play them and their views handle them.
	Crit = critical,
	StateName_Skill = castSkill,
	StateName_BeHit = injury,
	StateName_Die = death,
}

public enum StrongHoldQuality
{
	Quality_Green,
	Quality_Blue,
	Quality_Purple,
	Quality_Orange,
}

public enum StrongHoldState
{
	Empty,
	Taken,
	Taken2,
	FightReady,
	Fighting,
	State_Null,
	StrongHoldState_Broken,
	StrongHoldState_Full,
	StrongHoldState_Garrison,
	StrongHoldState_Occupied,
}

public enum SuitPartState
{
	None,
	BagHas,
	Equiped,
	Empty,
	UnEquiped,
}

public enum SysNoticeStyle
{
	None,
	Lable,
	Img,
	Title,
	Plain_Text,
}

public enum SysNoticeType
{
	None,
	Before_Game,
	After_Game,
	After_Version_Login = After_Game,
	NoticeOfBeforGame = Before_Game,
}

public enum TagType
{
	Chat,
	Task,
	Friend,
	Cultivate,
	Mail,
	Bag,
	Equip,
	Hero,
	Toggle,
	Divination,
	Activity,
	Challenge,
	Arena,
	Guild,
	Boss,
	ShopMarket,
	Championship,
	HappySeven,
	Guardian,
	EQUIPMENT,
	MAINTASK,
	tag_activity,
	tag_arena,
	tag_bag,
	tag_boss,
	tag_challenge,
	tag_championshipReward,
	tag_cultivate,
	tag_divination,
	tag_equip,
	tag_friend,
	tag_guardian,
	tag_guild,
	tag_happySeven,
	tag_hero,
	tag_shopMarket,
	tag_task,
	tag_toggle,
}

public enum TeachCommand
{
	Talk,
	PointToClick,
	MoveToLeader,
	CameraMove,
	BossSkill,
	KillPlayer,
	EndTeach,
	ReturnMain,
	StopAttack,
	StartAttack,
	CAMERA_TO,
	CLEAR_CD,
	DIALOG,
	DialogueMsg,
	EXE_SKILL,
	LOGOUT,
	OnTeachFinish,
	OnWindowOpen,
	PAUSE_AUTOATTACK,
	RESUME_AUTOATTACK,
	SELECT_TARGET,
	SPWAN_PLAYER,
}

public enum TestEnum
{
	None,
	One,
	Two,
}

public enum ToggleWindow
{
	None,
	Home,
	Level,
	LevelPrepare,
	ArenaPrepare,
	Divination,
	EquipBag,
	UpgradeCard,
	Shop,
	BossLevel,
	BossPrepare,
	Activity,
	Bag,
	Friend,
	ClimbTowerInforWindow,
	Mission,
	Challenge,
	TrialSelect,
	TrialPrepare,
	WorldBoss,
	SignIn,
	ChatWin,
	CardManual,
	Recyle,
	ElementSelect,
	ElementPrepare,
	SkyArenaMain,
	GuildQuery,
	MyGuild,
	SpecialDivination,
	Recharge,
	CheckOtherTeam,
	GuildLevel,
	GuildStage,
	TDInfo,
	TDMapView,
	EquipDetail,
	GuildWar,
	ArenaSelect,
	ActivityTower,
	LadderArena,
	ElementDivination,
	HonorArena,
	HonorFinalArena,
	GuildWarFinal,
	RickRisk,
	Guardian,
	Maze,
	UndergroundPalace,
	Adventure,
	Arena,
	BAR_NORMAL,
	BossReady,
	Chat,
	ClimbTower,
	ClimbTowerInfor,
	ClimbingTower,
	ClimbingTowerJP,
	ElementReady,
	ExitButton,
	GuildInfo,
	GuildLevelBack,
	Hero,
	HonorArenaFinalRankView,
	HonorArenaRankView,
	HonorPurity,
	MAIN_UI,
	MagicLottery,
	Mask_TD,
	NoBar,
	OtherWindow,
	RebornCurrency,
	ResourceCommon,
	ResourceReturn,
	RichRisk,
	RichRiskBar,
	RisksLevel,
	RisksLevelInfo,
	SKY_ARENA,
	SearchLevelReward,
	SearchLevelRewardSelect,
	SkyArena,
	SpecialDivinationElementSelect,
	SpecialLottery,
	TeamArena,
	ToggleWindowType_SearchLevel,
	TongDianWindow,
	Trail,
	TrailReady,
	WINDOW_SEARCH_LEVEL_REWARD,
	arena_team,
	DailySign = SignIn,
	Sign = SignIn,
	Boshi = Home,
	TW_Main = Home,
	OPEN_BAG = Bag,
	Task = Mission,
	MallMain = Friend,
	GuildQueryWindow = GuildQuery,
	Guild = GuildQuery,
	GuildStageBack = GuildStage,
	GuildWarFinalSelect = GuildWarFinal,
	OpenGuildWarWindow = GuildWar,
	Money_Silver = ArenaSelect,
	SearchLevel = ArenaSelect,
	BUY_CRYSTAL = Recharge,
	RechargeMall = Recharge,
	Market = Shop,
	Divition = Divination,
	DivinationWindowBar = Divination,
	RecyleWindow = Recyle,
	Upgrade = UpgradeCard,
	ECoin = UpgradeCard,
	Equip = EquipBag,
	EquipDeatils = EquipDetail,
	ToggleEquip = EquipDetail,
	Equip_Boss = BossLevel,
}

public enum TowerEntranceType
{
	None,
	Activity,
	BlackMarket,
	Boss,
	Endless,
	Jump,
	TowerEntranceType_SEVEN,
	// The endless tower's other names (the level group's entrance, the dungeon's, the win window's).
	Normal = Endless,
	ET_Endless = Endless,
	AllHero = Endless,
	CHECK_POINT = Endless,
	// The activity tower's other names (its prepare window's, its fight's, its dungeon's).
	ET_EndlessActivity = Activity,
	LevelTower = Activity,
	Tower = Activity,
	TowerEntranceType_ActivityTower = Activity,
}

public enum TrialLevelType
{
	None,
	HideAndSeek,
	Nightmare,
	/// <summary>
	/// Max is a sentinel one past the last real trial type.
	/// </summary>
	Max,
	ExpTrialLevel,
	GoldTrialLevel,
	one,
	two,
	Hard = ExpTrialLevel,
	TrialExp_1 = ExpTrialLevel,
	hefei_level_exp = ExpTrialLevel,
	Difficult = GoldTrialLevel,
	TrialIdol_3 = GoldTrialLevel,
}

public enum TrialStatus
{
	After,
	Before,
	Fighting,
	Normal,
}

public enum TriggerType
{
	Auto,
	IntoBattle,
	KillMonster,
	WaitTime,
	DEAD,
	IMMEDIATE,
	IN_BATTLE,
	TIME,
}

public enum UIAnimType
{
	None,
	GradualChange,
	ScaleTransform,
	GradualCAndScaleT,
	MoveOffset,
	ScaleUp,
	Shrink,
	WARMDARK2L,
}

public enum UniverseMessageClientType
{
	None,
	ChatWin,
	WallPaper,
}

public enum UniverseMessageFormat
{
	None,
	CommonAnounce,
	SystemAnounce,
	Announcement,
	CommonSystemMessage,
}
