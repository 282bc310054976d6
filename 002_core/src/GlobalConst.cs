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
	Mercenary,
	AllMercenary,
	AllCards,
    IgnoreSameCard,
    LadderCards,
    EnClimbTowerActivity,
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
}


public enum SettlePos
{
	None,
	SelfPos,
	Self,
	TargetPos,
	Target,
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
}

public enum LightenType
{
	None,
	AddBuff,
	NewSkill,
	PassiveSkill,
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
}

public enum TaskType
{
	MainTask,
	Achievement,
	ActivityTask,
	Competitive,
	TJCompetitive,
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
}

public enum GuildDungeonState
{
	NotOpen,
	Open,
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
}

public enum GuildLevelState
{
	Locked,
	Free,
	Prepare,
	Fighting,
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
}

public enum GuildWarState
{
	Close,
	Plunder,
	Garrison,
	Pause,
	NotOpen,
	GuildBattle,
}

public enum Investment_Type
{
	None,
	Primary,
	Intermediate,
	Advanced,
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
}

public enum MinePointStatus
{
	Empty,
	Stationed,
	Invite,
}

public enum MineType
{
	MineType_Gold,
	MineType_Dust,
	MineType_EvolveStone,
	MineType_Empty,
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
}

public enum MonthCardType
{
	NONE,
	GeneralCard,
	SuperCard,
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
}

public enum Recyle_ViewType
{
	None,
	Card,
	Equip,
	Rune,
	CardAndEqup,
	Guardian,
}

public enum RelationshipType
{
	None,
	Restriction_To,
	Be_Restriction,
}

public enum RichRiskBuffType
{
	MultiplePrize,
	MultipleScore,
}

public enum RoleType
{
	Normal,
	Other,
	Summon,
	Mirror,
}

public enum RuneEquipState
{
	NoSet,
	CanSet,
	CanMerge,
	NoRune,
	Equip,
}

public enum RuneMaterialType
{
	None,
	RuneChip,
	Rune,
}

public enum SearchLevelStatus
{
	None,
	Done,
	Current,
	Lock,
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
}

public enum ServerLoadState
{
	None,
	Green,
	Yellow,
	Red,
}

public enum ServerStatus
{
	None,
	ShutDown,
	Normal,
	New,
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
}

public enum StandType
{
	Before,
	BeforePlus,
	Middle,
	After,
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
}

public enum SuitPartState
{
	None,
	BagHas,
	Equiped,
}

public enum SysNoticeStyle
{
	None,
	Lable,
	Img,
	Title,
}

public enum SysNoticeType
{
	None,
	Before_Game,
	After_Game,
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
}

public enum TowerEntranceType
{
	None,
	Normal,
	Activity,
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
}

public enum TrialStatus
{
	After,
	Before,
}

public enum TriggerType
{
	Auto,
	IntoBattle,
	KillMonster,
	WaitTime,
}

public enum UIAnimType
{
	None,
	GradualChange,
	ScaleTransform,
	GradualCAndScaleT,
	MoveOffset,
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
}
