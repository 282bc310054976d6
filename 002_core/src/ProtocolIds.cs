// Packet ids: the main and sub ids that packet handlers are registered under, by the names the
// callers use. Each value is the id the same handler, reply message or request builder carries
// elsewhere (a literal registration, the hex in a handler or builder name such as S0c95_ or
// make_C0c95_). Members marked "no other source" are not carried anywhere else; they take free
// ids (main ids from 0x40, sub ids after the highest one of their enum).

public enum AccountMessageType
{
    MSG_OUT = 0x52,
    MSG_ACCOUNTMOVEOUT = 0x53, // no other source
}
public enum ActivityCmd
{
    ActivityCmd_S2C_ChallengeRank = 0x73,
}
public enum ActivityProtocol
{
    RichRisk_PlayerInfo = 0x43,
    RichRisk_ReceiveReward_R = 0x48,
    RichRisk_RankList = 0x4a,
    RichRisk_NodeChanged = 0x46,
}
public enum AlienMessage
{
    AlienMessage_S_EquipBreak = 0x1f,
}
public enum ArenaCmd
{
    GetScoreRank = 0x05,
}
public enum ArenaSubProto
{
    SPTC_HERO_ARENA_TEAM_RET = 0x01, // no other source
}
public enum CB
{
    S_GetBossLevelList = 0x21,
    S_BossLevelInfo = 0x22,
    S_DelBossLevelInfo = 0x23,
    S_ReceiveBossLevelRewards = 0x26,
    S_GetBossPrizeList = 0x27,
    S_BossLevelInfoForPrize = 0x28,
    S_DelBossLevelInfoForPrize = 0x29,
    S_InviteFriendsFightBoss = 0x35,
}
public enum CGCardSid
{
    DEFID = 0x03,
    S0338_CardReBreak = 0x38,
    S0339_CardReBreakComplete = 0x39,
    S033a_CardReBreakEx = 0x3a,
}
public enum CGItemSId
{
    DEFID = 0x02,
    S020b_PlayerSoulStoneChange = 0x0b,
}
public enum CS_CMDID
{
    CMDID_BuyStoreGoods = 0x18,
}
public enum CaiyunCrystalCmd
{
    MSG_C2G_CRYSTAL_NOTIFY = 0x01, // no other source
    MSG_C2G_CRYSTAL_UPDATED = 0x02, // no other source
}
public enum CardModuleCommand
{
    S_CardInfo = 0x02,
    S_DelCard = 0x03,
    S2C_AddCard = 0x04,
}
public enum ClientSubType
{
    Update_Activity_Icon = 0x11,
}
public enum ClimbingTowerCmd
{
    PreRank = 0x75,
    Rank = 0x46,
}
public enum CommandID
{
    c2g_ConstellationAcitvity = 0x40, // no other source
    c2g_ItemExchange = 0x41, // no other source
    c2g_Level_Competition = 0x42, // no other source
    c2g_SanscrtiPrizeAci = 0x43, // no other source
}
public enum Common_CMDID
{
    CMDID_C2GCommonCurrencyAddRet = 0x03,
    CMDID_C2GCommonCurrencyCheckRet = 0x03,
    CMDID_C2GCommonCurrencySetRet = 0x03,
    CMDID_C2GCommonCurrencyUpdateRet = 0x03,
}
public enum ConstellationAcitvityCmd
{
    msg_S2C_UpdateInfo = 0x01, // no other source
    msg_S2C_UpdateTaskInfo = 0x02, // no other source
}
public enum CrystalGameMessage
{
    GS_TO_C_CSEE_TYPE = 0x17,
}
public enum CurrencySubCmd
{
    Update_3 = 0x03,
}
public enum EGuild
{
    _Guild = 0x10,
    DelMember = 0x17,
    DissoveGuild = 0x1a, // no other source (0x18 and 0x19 are the member and log lists)
    LeaveGuild = 0x1b, // no other source
}
public enum EventCompetitionCmd
{
    LevelCompeteOpen = 0x01, // no other source
}
public enum FightPowerCompeteCmd
{
    // The answer to C4202 (PowerCompetitionClose), apart from the level competition's 0x01.
    FightPowerCompeteOpen = 0x02, // no other source
}
public enum FunctionPacketOptCode
{
    S0540_QUERY_ENDLESS_INFO = 0x40,
    S0546_QUERY_ENDLESS_RANKINGLIST = 0x46,
    S0580_QUERY_TOWER_INFO = 0x80,
}
public enum G2CID
{
    S_RecycleItem = 0x1a,
}
public enum G2C_CARD_REBIRTH
{
    S2C_CARD_REBIRTH_SUCCESS = 0x19,
    S2C_EQUIP_REBIRTH_SUCCESS = 0x1e,
    S2C_GUARDIAN_REBIRTH_SUCCESS = 0xb3,
}
public enum G2C_CURRENCY
{
    CURRENCY_CHANGE_NOTIFY = 0x03,
}
public enum G2C_MODULE
{
    CURRENCY = 0x02,
    CARD_REBIRTH = 0x03,
}
public enum G2C_Protocol
{
    R_USE_ENTERTAIN_CODE = 0x01, // no other source
}
public enum GAMEPLAY_CMDID
{
    CMDID_NotifyTJArenaInfo = 0x70,
    CMDID_NotifyTJArenaGiftList = 0x75,
    CMDID_NotifyUpdateTJArena = 0x76,
    CMDID_RetFetchTJArenaGift = 0x77,
}
public enum GD2C_DailyRefreshValue
{
    C_REFRESH_VARIABLE = 0x01, // no other source
    C_RESIST_REFRESH_VALUE = 0x02, // no other source
    NTF_REFRESH_CHANGE_VALUE = 0x03, // no other source
}
public enum GUILD_CMDID
{
    CMDID_GetMyGuildInfo = 0x15,
}
public enum GameRoutedMessageType
{
    GRMT_S_GUILDWAR_RANKLIST_INFO = 0x41,
}
public enum GeneralEnum
{
    LogicSystemProtocol = 0x03,
}
public enum GeneralMsgType
{
}
public enum GmdHeader
{
    PROTO_PLAYER = 0x02,
    PROTO_REQ_CMD = 0x08,
}
public enum GuildActivityMsgID
{
    MSG_QUERY_GUILD_DUNGEON = 0xa0,
    MSG_UPDATE_GUILD_DUNGEON = 0xa1,
}
public enum GuildCmd
{
    GetPreRelationRank = 0x75,
    GetRelationRank = 0x3b,
}
public enum GuildLevelService_oc
{
    INIT_GUILD = 0x01, // no other source
}
public enum GuildMessageType
{
    GAME_GUILD_SALARY = 0x16,
    GAME_GUILD_WELFARE = 0x16,
}
public enum GuildMsgType
{
    S1015_REFRESH_MEMBER_INFOR = 0x15,
    S1018_MEMBER_LIST = 0x18,
}
public enum GuildTDSubCmd
{
    GuildTDInfo_16 = 0x10,
    GetRecordList_35 = 0x23, // the defence record list that TDRecordWindow takes as (18, 35)
    GuildTD_UpdateFightTimes_17 = 0x11,
    GuildTD_BuyFightTimes_18 = 0x12,
    GuildTD_MineGarrsion_21 = 0x15,
    GuildTD_SearchAtkMine_22 = 0x16,
    GuildTD_SearchOpenMine_23 = 0x17,
    GuildTD_AcceptMinePrize_24 = 0x18,
    GuildTD_AddOrUpdateMine_26 = 0x1a,
}
public enum GuildWar
{
    OwnStrongHoldInfoUpdate = 0x23,
    GuildWarUpdate = 0x11, // the war info update that the sign and plunder windows take as (10, 17)
    QueryAllStrongHoldList = 0x12, // no other source (0x24 and 0x25 are the point team lists)
    QueryGuildWarInfo = 0x10, // the war info reply that the sign and plunder windows take as (10, 16)
}
public enum Guild_FightTDCommand
{
    S_GuildTD_MineGarrsion = 0x15,
}
public enum IndividualityMessageType
{
    INDIVIDUALITY_CAPABILILTY_ADD_POINT = 0x16,
    INIDIVIDUALITY_ALLOC_POINT = 0x16,
}
public enum ItemExchangeCmd
{
    msg_S2C_UpdateInfo = 0x01, // no other source
}
public enum LadderCmd
{
    LadderCmd_Rank = 0xc0,
}
public enum LockSubType
{
    TrialInfo = 0x52,
    ElemLevelInfo = 0x60,
}
public enum MainProtocol
{
    Activity = 0x17,
}
public enum MessageType
{
    CHAT = 0x02,
    GAME = 0x03,
    CB_MSG = 0x05,
    CRYSTAL = 0x0b,
    DAILY_REFRESH_VALUE = 0x46, // no other source
}
public enum ModuleID
{
    ModuleID_Activity = 0x10,
    ModuleID_Arena = 0x06,
    ModuleID_ClimbingTower = 0x05,
    ModuleID_Guild = 0x10,
    ModuleID_LadderArena = 0x0b,
    ModuleID_Rank = 0x10,
}
public enum ModuleId
{
    PACKAGE = 0x02,
    SHOP = 0x09,
    GUILD = 0x10,
}
public enum ModuleNoType
{
    MODULE_NO_Puzzle = 0x17,
}
public enum ModuleType
{
    ACCOUNT = 0x01,
    PLAYER = 0x0b,
}
public enum MsgDefine
{
    C2G_Money = 0x02,
    C2G_Equip = 0x08,
    C2G_SystemCtrl = 0x0b,
    C2G_Wash = 0x11,
    C2G_Signet = 0x16,
}
public enum MsgModule
{
    MSG_MODULE_ACHIEVE = 0x02,
}
public enum NET_MSG
{
    MSG_POSTAL_C = 0x02,
    MSG_ITEM_OPT = 0x08,
    MSG_FESTIVAL_C = 0x10,
}
public enum NET_SC2_FESTIVAL
{
    SC2_FESTIVAL_COLLECTPANNEL = 0x40,
    SC2_FESTIVAL_EXCHANGE = 0x41,
    SC2_FESTIVAL_UPDATEPANNEL = 0x42,
}
public enum NET_SC2_ITEM_OPT
{
    S2210_ADD_ITEM = 0x02,
    S2212_DEL_ITEM = 0x03,
}
public enum NET_SC2_POSTAL
{
    SC2_POSTAL_LOGIN_PRIZE_INFO_CSS = 0x77,
    SC2_POSTAL_PICK_UP_LOGIN_PRIZE_CSS = 0x78,
}
public enum NetCmdType
{
    SC_SERVER = 0x0a,
}
public enum NetMessageType
{
    GameServer = 0x05,
    G_To_C = 0x47, // no other source
}
public enum NetMsg_Player
{
    S_0207_PlayerVipChange = 0x07,
}
public enum NetMsg_Store
{
    S_0910_StoreGoodsList = 0x10,
    S_0911_UpdateStoreGoodsInfo = 0x11,
    S_0912_QueryStoreRefreshInfo = 0x12,
    S_0913_RefreshStoreGoods = 0x13,
    S_0914_EnterStore = 0x14,
    S_0918_BuyStoreGoods = 0x18,
    S_0951_StoreRefreshTimeList = 0x51,
    S_0952_UpdateStoreRefreshTime = 0x52,
    S_0953_GetTimeLimitStore = 0x53,
    S_0955_NotifyTimeLimitGoods = 0x55,
}
public enum NetProtoKind
{
    eNetLogic_client = 0x01,
}
public enum NetProtoType
{
    Lock = 0x05,
    WorldBoss = 0x07,
    Client = 0x0c,
    Tutorial = 0x17,
}
public enum PROTOCAL
{
    PDEFINE_C2G_COMMONCURRENCY = 0x02,
    PDEFINE_G2C_GAMEPLAY = 0x06,
    PDEFINE_G_CSBaseProtocal = 0x09,
    PDEFINE_G2C_PlayerInfo = 0x10,
}
public enum PROTO_TYPES
{
    MSG_REWARD_CENTER = 0x0c,
    MSG_GUILD_ACTIVITY = 0x10,
}
public enum PTCG
{
    PT_WARRIS = 0x05,
    PT_PLAYERTEAM = 0x06,
    PT_ARENA = 0x48, // no other source
}
public enum PT_Major
{
    GUILD = 0x10,
    GUILD_MERCENARY = 0x11,
    GUILD_TD = 0x12, // the guild tower-defence (mine) messages, registered elsewhere as 18
}
public enum PackageMsgType
{
    S0203_PLAYER_GOLDEN_CHANGE = 0x03,
    S020A_PLAYER_BATTLEFORCE_CHANGE = 0x03,
    S020B_PLAYER_LEVEL_CHANGE = 0x03,
    S020C_PLAYER_REMAINEXP_CHANGE = 0x03,
    S020D_PLAYER_CRYSTAL_CHANGE = 0x03,
    S0212_PLAYER_RMB_CHANGE = 0x03,
    S0207_PLAYER_VIP_CHANGE = 0x07,
}
public enum PacketCode
{
    MSG_FriendList = 0x01, // no other source
    MSG_FriendRequestList = 0x02, // no other source
    MSG_ReceiveAllFriendGift = 0x03, // no other source
    MSG_ReceiveFriendGift = 0x04, // no other source
    MSG_RefreshRecommendedFriends = 0x05, // no other source
    MSG_RequestAddFriend = 0x06, // no other source
    MSG_S_AddBlackFriendInfo = 0x07, // no other source
    MSG_S_AddFriendInfo = 0x08, // no other source
    MSG_S_AddFriendRequstInfo = 0x09, // no other source
    MSG_S_DelBlackFriendInfo = 0x0a, // no other source
    MSG_S_DelFriendInfo = 0x0b, // no other source
    MSG_S_DelFriendRequestInfo = 0x0c, // no other source
    MSG_S_UpdateFriendInfo = 0x0d, // no other source
    MSG_S_UpdateFriendSendGiftInfo = 0x0e, // no other source
}
public enum PlatformMessageType
{
    PMT_S_GAME_CONTAINER = 0x0a,
    PMT_S_GAME_GUILD = 0x10,
    PMT_S_INDIVIDUALITY_INFO = 0x10,
    PMT_S_PLATFORM_GUILD = 0x4a, // no other source
}
public enum PlayerMessageType
{
    MSG_CHANGEPLAYERICONBORDER = 0x07,
}
public enum PlayerTeamSubProto
{
    SPTC_QUERY_PLAYER_TEAM_RET = 0x34,
}
public enum ProductType
{
    product_type_alien = 0x03,
}
public enum ProtoIndexs
{
    FIGHTREWARD_INFOS = 0x05,
    LEVELTOWERREWARD_INFOS = 0x05,
    OnWriteLevelNote = 0x17,
    Game2Client_S_WriteLevelNote = 0x22,
    S_SELECTFIGHTREWARD = 0x45,
    S_SELECTLEVELTOWERREWARD = 0x85,
}
public enum Protocal
{
    S_GetConsumeLotteryPanel = 0x01, // no other source
    S_NotifyComsumeValue = 0x02, // no other source
    S_QueryComsumeActivity = 0x03, // no other source
    S_RequestConsumeActivity = 0x04, // no other source
    S_SubmitConsumeLottery = 0x05, // no other source
    S_UpdateConsumeLottery = 0x06, // no other source
    S_UpdateConsumeLotteryList = 0x07, // no other source
}
public enum ProtoclType
{
    ChampionshipModule = 0x15,
}
public enum ProtocolBig
{
    CG_Puzzle_Link = 0x61,
    CG_Puzzle_CrystalLink = 0x62,
    CG_Puzzle_GetRankList = 0x64,
    CG_Puzzle_GetPrizeLogList = 0x65,
    CG_Puzzle_OpenTreasureBox = 0x66,
    CG_Puzzle_LinkTimesUpdate = 0x68,
    CG_Puzzle_ScoreUpdate = 0x69,
    CG_Puzzle_TreasureBoxUpdate = 0x6a,
}
public enum ProtocolMessageType
{
    S1506_JinBiaoSaiEnterRoom = 0x06,
    S1514_JinBiaoSaiFetchReward = 0x14,
    S1516_JinBiaoSaiQuitRoom = 0x16,
    S1524_JinBiaoSaiAutoFightDetail = 0x24,
}
public enum ProtolType
{
    Sc_Guild = 0x02,
    Sc_Private = 0x02,
}
public enum Pt
{
    S_BuyGridLimit = 0x06,
    S_LoadMailList = 0x30,
    S_AddMail = 0x31,
    S_PickUpMail = 0x32,
    S_UpdateMail = 0x33,
    S_PickUpAllMail = 0x34,
    S_AddCustomMail = 0x35,
}
public enum PzMsgCodeFromS
{
    S_Puzzle_ReqInfo = 0x60,
    S_Puzzle_Link = 0x61,
    S_Puzzle_CrystalLink = 0x62,
    S_Puzzle_GetRankList = 0x64,
    S_Puzzle_GetPrizeLogList = 0x65,
    S_Puzzle_ClearPuzzles = 0x67,
    S_Puzzle_LinkTimesUpdate = 0x68,
    S_Puzzle_ScoreUpdate = 0x69,
    S_Puzzle_TreasureBoxUpdate = 0x6a,
    S_Puzzle_LinkPrizeUpdate = 0x6b,
}
public enum RankCmd
{
    BountyQueryRankInfo_S = 0x75,
    BountySendUpInfoRank_S = 0x75,
    RankCmd_SendGuildWarInfo_S = 0x75,
    RankCmd_SendRankSystemInfo_S = 0x75,
}
public enum RewardCenterMsgID
{
    MSG_BUY_GUILD_REWARD = 0xe2,
}
public enum S2CMsg
{
    S2C_MSG_PLAYER = 0x02,
    S2C_MSG_STORE = 0x09,
}
public enum S2CPacketCategory
{
    FUNCTION = 0x05,
}
public enum SC2G
{
    S_DRAW_RANDOM_CARDS_INFO = 0x20,
    S_DRAW_RANDOM_CARDS_BY_MCID = 0x22,
}
public enum SMsgDefine
{
    S0203_PlayerDataMoney = 0x03,
    S1605_ActiveSignet = 0x05,
    S0b06_BuyGridLimit = 0x06,
    S1607_EquipSignet = 0x07,
    S1111_WashEquipAccept = 0x11,
    S1112_RefineEquip = 0x12,
    S1113_RedEquip = 0x13,
    S1114_ChantEquip = 0x14,
    S1115_AdvancedEnchant = 0x15,
    S0847_PutonEquip = 0x47,
    S0848_TakedownEquip = 0x48,
    S0849_EnhanceEquip = 0x49,
    S0850_PutonEquipSpecial = 0x50,
}
public enum STOC_Code
{
    SC_Cardteam = 0x03,
    SC_GloryArena = 0x17,
}
public enum SanscrtiPrizeAciCmd
{
    s2c_Notify = 0x01, // no other source
    s2c_Update = 0x02, // no other source
}
public enum Sc_Guild
{
    S2CChatNotifyId = 0x16,
}
public enum Sc_Private
{
    S2CPrivateNotifyId = 0x16,
}
public enum ServiceType
{
    GuildLevelService = 0x4b, // no other source
}
public enum ShopMsgType
{
    S0941_UPDATE_STORE_GOODS_INFO = 0x11,
    S0952_STORE_REFRESH_TIME = 0x52,
    S0940_STORE_GOODS_LIST = 0x10,
}
public enum TreasureKingActivityCmd
{
    MSG_S2C_UPDATE_INFO = 0x01, // no other source
    MSG_S2C_UPDATE_TASKINFO = 0x02, // no other source
}
public enum TutorialSubType
{
    RichRisk = 0x43,
}
public enum WarrisSubProto
{
    SPTC_FRIEND_FIGHT_NUM_RET = 0x36,
}
public enum WorldBossSubType
{
    AutoFight = 0x16,
}
public enum achieve_msgid
{
    MSG_LOAD_ACHIEVE_LIST_SC = 0x49,
    MSG_UPDATE_ACHIEVE_SC = 0x4a,
    MSG_LOAD_ACHIEVE_PRIZE_LIST_SC = 0x4b,
    MSG_PICK_UP_ACHIEVE_PRIZE_SC = 0x4c,
    MSG_PICK_UP_ALL_ACHIEVE_PRIZE_SC = 0x4d,
}
public enum c2gs
{
    s2c_guildwar = 0x0a,
}
public enum eLuaOperation
{
    OP_CloseAppStoreScoreWindow = 0x01, // no other source
    _LuaOperation = 0x4c, // no other source
}
public enum flameGoldAciCmd
{
    MSG_S2C_UPDATE_GETINFO = 0x01, // no other source
    msg_S2C_UpdateInfo = 0x02, // no other source
}
public enum level_msgid
{
    MSG_TEAM_LEVEL_CHANGE_SC = 0x25,
}
public enum msg_type
{
    msg_achieve = 0x02,
    msg_level = 0x02,
    msg_task = 0x02,
    msg_shop = 0x09,
    msg_social = 0x13,
}
public enum req_cmd
{
    PROTO_SYNTHESIS_RUNE = 0x62,
    PROTO_PUTON_RUNE = 0x63,
}
public enum shop_msgid
{
    MSG_UPDATE_SHOP_GOODS_INFO_SC = 0x71,
}
public enum social_msgid
{
    MSG_FACEBOOK_SHARE_DAILY_SC = 0x00,
    MSG_FACEBOOK_ACCOUNT_BIND_SC = 0x01,
    MSG_GTA_ACCOUNT_BIND_SC = 0x02,
    MSG_FACEBOOK_ON_LIKE_SC = 0x03,
}
public enum task_msgid
{
    MSG_LOAD_TASK_LIST_SC = 0x46,
    MSG_UPDATE_TASK_INFO_SC = 0x47,
    MSG_PICK_UP_TASK_PRIZE_SC = 0x48,
}
public static class CrystalNetDefine
{
    public enum ProtocolType
    {
        CARDS = 0x03,
        CARD_TEAM = 0x45, // no other source
    }
}
public static class PacketType
{
    public enum GameServerType
    {
        ST_G2C = 0x49, // no other source
    }
}
public static class ProtocolHandle
{
    public enum ACTIVITY_COMMAND
    {
        Activity_NewInvestment_I = 0xb5,
        // Apart from the new investment's 0xb6 (fetch) and 0xb8 (buy), which the first commit names.
        Flame_FlameGoldDpsRank = 0xbb, // no other source
        Flame_FlameGoldPanel = 0xbc, // no other source
        Flame_FlameGoldRank = 0xbd, // no other source
    }
    public enum BATTLE_COMMAND
    {
        SI_CompetitionInfo = 0x73,
    }
    public enum S_PROTOCOL_TYPE
    {
        SPT_ACTIVITY = 0x0c,
        SPT_BATTLE = 0x10,
    }
}

namespace Crystal
{
    public enum GC
    {
        SC_CARD_LIST = 0x01,
        SC_CARD_INFO = 0x02,
        SC_CARD_DEL = 0x03,
        SC_CARD_ADD = 0x04,
        S_STAR_LENG_LIGHTEN = 0x0a,
        S_STAR_LENG_UPGRADE = 0x0b,
        S_CARD_LEVEL_CHANGE = 0x0c,
        S_CARD_UPGRADE_ACTIVE_SKILL = 0x10,
        S_CARD_UPGRADE_LEADER_SKILL = 0x13,
        S_CARD_UPGRADE_PASSIVE_SKILL = 0x14,
        S_CARD_INHERIT_FREE_TIMES = 0x25,
        S_CARD_BREAK = 0x37,
        S_CARD_REBREAK = 0x38,
        S_CARD_REBREAK_COMPLETE = 0x39,
        S_CARD_REBREAK_EX = 0x3a,
        S_CARD_EXP_CHANGE = 0x3b, // no other source
    }
    public enum GE
    {
        SC_CARD_LIST = 0x03,
        SC_CARD_DESTINY = 0x18,
    }
}

namespace CrystalNetClient
{
    public enum NetType
    {
        GSClient = 0x44, // no other source
    }
}

namespace c2g
{
    public enum CardTeamCmd
    {
        S_GetCardTeam = 0x08,
    }
    public enum GloryArenaCmd
    {
        S_GetGloryArenaPlayerInfo = 0x06,
        S_GetGloryArenaRankRewards = 0x07,
        S_QueryGloryArenaFightReviewList = 0x08,
        S_BuyGloryArenaFightTimes = 0x0a,
        S_ResetGloryArenaFightCD = 0x0e,
    }
    public enum MessageId
    {
        S_QueryEndlessInfo = 0x40,
        S_SweepEndless = 0x47,
        S_QueryLevelTowerInfo = 0x80,
    }
    public enum Protocal
    {
        MC_ONLINE_AWARD = 0x0c,
    }
    public enum ProtocalMC
    {
        FetchOnlineAwardResult = 0x01,
        FetchDailyOnlineAwardResult = 0x03,
    }
    public enum STOC_Code
    {
        SC_GloryArena = 0x17,
    }
    public enum Treasure_HuntCmd
    {
        MSG_S2C_UPDATE_INFO = 0x01, // no other source
        MSG_S2C_UPDATE_TASKINFO = 0x02, // no other source
    }
    public static class CoreDefine
    {
        public enum EVENT_ID_GLOBAL
        {
            SC_FETCHVIPWELAWARD_PANEL = 0x70,
            SC_FETCHVIPHORAWARD = 0x71, // no other source
            SC_FETCHVIPWELAWARD = 0x72, // no other source
        }
        public enum EVENT_ID_TREASURE
        {
            SC_TREASUREKING_ACTIVITY_PANEL = 0x85,
        }
    }
}

namespace core
{
    public enum ProtoGuildErrorCode
    {
        GUILD_REFRESH_MEMBER = 0x15,
        GUILD_DEL_MEMBER = 0x17,
    }
    public enum ProtoGuildMercenaryErrorCode
    {
        GML_GET = 0x30,
        GML_GARRISON = 0x31,
        GML_GARRISON_RETURN = 0x32,
        GML_CARD_ADD_OR_UPDATE = 0x33,
        GML_CARD_REMOVE = 0x34,
    }
    public enum player_cmd
    {
        PROTO_RESOURCE = 0x03,
    }
    public static class CoreDefine
    {
        public enum SS12_SUBSYSTEM
        {
            SSGLOBAL = 0x0c,
        }
    }
}

namespace core.ProtoEnum
{
    public enum GuildMessageType
    {
        PLATFORM_GUILD_RECEIVE_WORSHIP_REWARD = 0x01, // no other source
        PLATFORM_GUILD_UPGRADE = 0x02, // no other source
        PLATFORM_GUILD_WORSHIP_PLEYAER = 0x03, // no other source
        PLATFORM_GUILD_WORSHIP_REWARD_INFO = 0x04, // no other source
    }
}
