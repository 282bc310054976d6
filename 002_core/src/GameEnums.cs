/// <summary>
/// Values are sent or stored as integers, so keep each existing number when adding kinds.
/// </summary>
public enum UniverseMessageType
{
    None = 0,
    webGmAnnouncement = 1,
    WorldBossBroadMsgForKillBOSS = 2,
    Get7StarCard = 3,
    GetFight1st = 4,
    GetItem = 5,
    Awaken7StarCard = 6
}

/// <summary>
/// Numbers identify unlock entries and may be matched against configuration data, so append new
/// kinds at the end instead of inserting or renumbering.
/// </summary>
public enum UnlockType
{
    None = 0,
    Level = 1,
    Friend = 2,
    Atlas = 3,
    Bag = 4,
    Upgrade = 5,
    Detail = 6,
    Task = 7,
    Divination = 8,
    BossLevel = 9,
    Mail = 10,
    Setting = 11,
    Activity = 12,
    Chat = 13,
    FriendLeader = 14,
    BuyGold = 15,
    Shop = 16,
    GoldShop = 17,
    MagicBoxShop = 18,
    SecretShop = 19,
    LimitedShop = 20,
    SecretEquipStore = 21,
    Challenge = 22,
    Equip = 23,
    OpenReserve = 24,
    Trial = 25,
    Endless = 26,
    WorldBoss = 27,
    Element = 28,
    TD = 29,
    RichRisk = 30,
    Maze = 31,
    OpenBattle1 = 32,
    OpenBattle2 = 33,
    OpenBattle3 = 34,
    OpenBattle4 = 35,
    OpenReserve1 = 36,
    OpenReserve2 = 37,
    OpenReserve3 = 38,
    Arena = 39,
    PVP = 40,
    SkyArena = 41,
    HonorArena = 42,
    LadderArena = 43,
    Cheer = 44,
    Guild = 45,
    GuildWar = 46,
    Recycle = 47,
    Sell = 48,
    Melt = 49,
    Rebirth = 50,
    Merge = 51,
    Break = 52,
    EquipWash = 53,
    TreasureKing = 54,
    HappySevenDay = 55,
    EquipChant = 56,
    ActivityFate = 57,
    SignetSet = 58,
    GemSet = 59,
    EquipRefine = 60,
    Guardian = 61,
    WeRec = 62,
    HonorRoom = 63,
    Inherit = 64,
    PuzzleLink = 65
}

public enum UpgradeType
{
    None = 0,
    Card = 1,
    Gem = 2,
    Guardian = 3,
    Inherit = 4
}

public enum UseItemRefType
{
    Specific = 0,
    PerN = 1,
    Any = 2,
    None = 3
}

public enum ViewMode
{
    ViewIndex = 0,
    ViewSorting = 1,
    ViewFire = 2
}

public enum VipExpChgType
{
    Unknown = 0,
    NormalCharge = 1,
    UseProps = 2,
    GMSet = 3,
    Cheat = 4
}

public enum WorldBossState
{
    None = 0,
    Close = 1,
    Open = 2,
    Over = 3
}

/// <summary>
/// eAT_Cnt follows the last real kind and equals the number of kinds, so it can size arrays indexed
/// by activity type; new kinds must go before it and it must be bumped.
/// </summary>
public enum eActivityType
{
    eAT_DailySign = 0,
    eAT_LevelReward = 1,
    eAT_SprintLevel = 2,
    eAT_Investment = 3,
    eAT_ConsumeReward = 4,
    eAT_CallFriend = 5,
    eAT_AccumRecharge = 6,
    eAT_OnceRecharge = 7,
    eAT_RebateStore = 8,
    eAT_TimeDivination = 9,
    eAT_VersionUpdate = 10,
    eAT_RechargeLottery = 11,
    eAT_ConsumeLottery = 12,
    eAT_AccumRechargeGetCard = 13,
    eAT_NewServerSevenDay = 14,
    eAT_LevelCompetition = 15,
    eAT_PowerCompetition = 16,
    eAT_PlayerReturn = 17,
    eAT_FestivalCollect = 18,
    eAT_FlameGoldRank = 19,
    eAT_SignPrize = 20,
    eAT_VipAward = 21,
    eAT_ExchangeGift = 22,
    eAT_CrystalDraw = 23,
    eAT_CollectReward = 24,
    eAT_TreasureHunt = 25,
    eAT_TreasureKing = 26,
    eAT_FateDraw = 27,
    eAT_GroupBuy = 28,
    eAT_HappySevenDay = 29,
    eAT_GuildAward = 30,
    eAT_WonderfulAct = 31,
    eAT_DailyRecharge = 32,
    eAT_GuardianThreeMatch = 33,
    eAT_DivinationChest = 34,
    eAT_AgateActivity = 35,
    eAT_SaltEquip = 36,
    eAT_ActivityTower = 37,
    eAT_SamTradeClub = 38,
    eAT_NewInvestmentPlan = 39,
    eAT_RuntableDrawTab = 40,
    eAT_Unfixed = 41,
    eAT_Cnt = 42
}

/// <summary>
/// eLBT_Cnt counts the button states above it; keep it last.
/// </summary>
public enum eLoginBtnType
{
    eLBT_GetRwd = 0,
    eLBT_TomorrowDay = 1,
    eLBT_ConniueRwd = 2,
    eLBT_HadGetRwd = 3,
    eLBT_NoGetRwd = 4,
    eLBT_Cnt = 5
}

public enum e_chat_msgtype
{
    chat_msgtype_image = 0,
    chat_msgtype_audio = 1,
    chat_msgtype_text = 2
}
