/*
 * Caches, per activity, the latest panel state the server sent, and tracks which activity icons
 * and red tags to show. Init registers one handler per reply id, and each handler parses its
 * packet into the fields below. Panel replies mostly replace info only when it is non-null and
 * rebuild the matching list; update replies patch one entry found by its id or stage. Red-tag
 * state lives in two dictionaries and is announced through static events. Clear unregisters every
 * handler but resets only part of the state, so the other caches keep their values until the next
 * reply.
 */
using System;
using System.Collections.Generic;
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;

/// <summary>
/// The activities and the recharge rewards: which activity icons show, which activities have
/// something to do (red tags), and for each activity the panel the server last sent, kept here
/// for the activity windows. The windows register their own handlers for the same replies after
/// these (the handlers here run first), and then refresh from the caches below. Requests to the
/// activities are sent through the Send_ methods.
/// </summary>
public class ActivityMgr : PluginSingleton<ActivityMgr>
{
    /// <summary>
    /// Receives the activity type and whether its tag should be shown.
    /// </summary>
    public delegate void ActivityRedTagEvent(ActivityType _type, bool _show);
    /// <summary>
    /// Receives true while the version-update reward has not been fetched.
    /// </summary>
    public delegate void VUActivityIconEvent(bool _show);

    /// <summary>
    /// An activity's red tag changed (ActivityWindow marks its tab).
    /// </summary>
    public static event ActivityRedTagEvent onActivityRedTagEvent;
    /// <summary>
    /// The version-update reward became available or was fetched (MainWindow shows its button).
    /// </summary>
    public static event VUActivityIconEvent onVUActivityIconEvent;

    /// <summary>
    /// Keyed by the ActivityType taken from the RefActivity row, not by the id in the icon reply.
    /// </summary>
    Dictionary<ActivityType, IconShowType> iconShowTypes = new Dictionary<ActivityType, IconShowType>();
    Dictionary<eActivityType, bool> activityTodo = new Dictionary<eActivityType, bool>();

    // ---- buy gold (sacrifice) ----
    public int BuyGoldTimes;
    /// <summary>
    /// Never driven below 0 locally; the next list reply overwrites it with the server's count.
    /// </summary>
    public int SurplusBuyGoldTimes;

    // ---- daily sign-in ----
    public int signInCount;
    public bool signedToday;
    public bool isVipRewardPickedUp;
    public bool hasGetSignInCard;
    /// <summary>
    /// Filled lazily by GetSignRwdInfo, one entry per month that has a table row.
    /// </summary>
    Dictionary<int, SignRwdInfo> signRwdInfos = new Dictionary<int, SignRwdInfo>();

    // ---- login prizes: the seven-day login (id 1) and the festival login ----
    public LoginPrizeInfo.data sevenLoginData = new LoginPrizeInfo.data();
    /// <summary>
    /// Null until a login-prize reply carries an entry with an id other than 1, and reset to null
    /// by each reply and by Clear.
    /// </summary>
    public LoginPrizeInfo.data loginPrizes;

    // ---- level reward ----
    public Dictionary<int, StageRewardInfo> levelRewardList = new Dictionary<int, StageRewardInfo>();

    // ---- sprint level (quick level) ----
    public QLActivityInfo.data sprintLvInfo = new QLActivityInfo.data();
    public QLActivityAward.data sprintLvReward = new QLActivityAward.data();
    public List<ActivityRankPlayer.data> sprintLvRankList = new List<ActivityRankPlayer.data>();
    public int playerSprintLvCurRank;

    // ---- investment plan ----
    public IPActivityInfo.data investmentInfo = new IPActivityInfo.data();
    public List<StageRewardInfo> investmentRwdList = new List<StageRewardInfo>();
    public NIActivityInfo.data inverstmentEnInfo = new NIActivityInfo.data();
    public List<StageRewardInfo> investmentEnRwdList = new List<StageRewardInfo>();

    // ---- time-limited divination ----
    public TDCActivityInfo.data timeDivineInfo = new TDCActivityInfo.data();
    public YYBDCActivityInfo.data divinationRebate = new YYBDCActivityInfo.data();
    public int divineScore;
    public int divineRank;
    /// <summary>
    /// Starts at the current time and is replaced by the divination reply's free-try time.
    /// </summary>
    public DateTime nextFreeTryTime = DateTime.Now;
    public int HasFreeTry;
    public List<ArenaOpponentInfo> divineRankList = new List<ArenaOpponentInfo>();
    public List<RankRewardInfo> divineRewards = new List<RankRewardInfo>();

    // ---- recharge rewards ----
    public ARActivityInfo.data accumRechargeInfo = new ARActivityInfo.data();
    public List<StageRewardInfo> accumRechargeRwdList = new List<StageRewardInfo>();
    public ARActivityInfo.data arGetCardInfo = new ARActivityInfo.data();
    public StageRewardInfo arGetCardRwdInfo = new StageRewardInfo();
    public ORActivityInfo.data onceRechargeInfo = new ORActivityInfo.data();
    public List<OnceRechargeRwdInfo> onceRechargeRwdList = new List<OnceRechargeRwdInfo>();
    public DailyRechargeInfo drInfo = new DailyRechargeInfo();
    /// <summary>
    /// Keyed by day; within a day, entries are told apart by their recharge amount.
    /// </summary>
    public Dictionary<int, List<DailyRechargeReward>> dailyRechargeRwdsList = new Dictionary<int, List<DailyRechargeReward>>();
    public RLActivityInfo.data rechargeDrawInfo = new RLActivityInfo.data();
    public List<DrawItemInfo> rechargeDrawList = new List<DrawItemInfo>();

    // ---- consume rewards ----
    public ConsumeRewardInfo consumeRwdInfo = new ConsumeRewardInfo();
    public List<ConsumeActivityInfo.data> consumeActivityList = new List<ConsumeActivityInfo.data>();
    public CLActivityInfo.data consumeDrawInfo = new CLActivityInfo.data();
    public List<DrawItemInfo> consumeDrawList = new List<DrawItemInfo>();

    // ---- rebate store ----
    public RebateStoreInfo rebateStoreInfo = new RebateStoreInfo();

    // ---- version update reward ----
    public VUActivityInfo.data versionUpdateActInfo = new VUActivityInfo.data();
    public StageRewardInfo versionUpdateRwdInfo = new StageRewardInfo();

    // ---- exclusive (limit get) gift ----
    public LimitGetInfo limitGetInfo = new LimitGetInfo();

    // ---- vip gifts ----
    public VipActivityInfo.data vaInfo = new VipActivityInfo.data();
    /// <summary>
    /// Keyed by VIP level; a level repeated in a reply keeps the last gift.
    /// </summary>
    public Dictionary<int, VipGiftInfo> welfareAwards = new Dictionary<int, VipGiftInfo>();
    public Dictionary<int, VipGiftInfo> honorAwards = new Dictionary<int, VipGiftInfo>();

    // ---- level and power competitions ----
    public RankActivityInfo levelRankInfo = new RankActivityInfo();
    public RankActivityInfo powerRankInfo = new RankActivityInfo();

    // ---- new server seven days and happy seven days ----
    public NSActivityInfo.data serverSevenDayInfo = new NSActivityInfo.data();
    public List<NewServerTaskInfo> serverSevenDayTask = new List<NewServerTaskInfo>();
    public SevenDayInfo.data sevenDayInfo = new SevenDayInfo.data();
    public List<SevenDayReward.data> sevenDayRewards = new List<SevenDayReward.data>();

    // ---- player return ----
    public string playerReturnName = string.Empty;
    public Dictionary<int, PlayerReturnRwdInfo> playerReturnRwdInfoList = new Dictionary<int, PlayerReturnRwdInfo>();

    // ---- festival collect, collect and exchange gifts ----
    public FCActivityInfo.data fcPannelInfo = new FCActivityInfo.data();
    public List<FCStatusInfo> fcStatusInfoList = new List<FCStatusInfo>();
    public FCActivityInfo.data collectPanelInfo = new FCActivityInfo.data();
    public string exchangeActName = string.Empty;

    // ---- flame gold ----
    public FGActivityInfo.data flameGoldInfo = new FGActivityInfo.data();
    public int flameGoldRank;
    public int flameGoldScore;
    public List<ArenaOpponentInfo> flameGoldRankList = new List<ArenaOpponentInfo>();
    public List<RankRewardInfo> flameGoldRewards = new List<RankRewardInfo>();
    public List<ActivityRankInfo> flameGoldDpsRankList = new List<ActivityRankInfo>();
    public List<RankRewardInfo> FlameGoldDpsRewards = new List<RankRewardInfo>();
    public List<SpecialRewardInfo> flameRewardList = new List<SpecialRewardInfo>();

    // ---- rich risk ranking ----
    public RichRisk.ActivityInfo richriskActInfo = new RichRisk.ActivityInfo();
    public int richriskRank;
    public int richriskScore;
    public List<ArenaOpponentInfo> richriskRankList = new List<ArenaOpponentInfo>();
    public List<RankRewardInfo> richriskRewards = new List<RankRewardInfo>();

    // ---- treasure hunt ----
    public TreasureInfo treasurePanelInfo = new TreasureInfo();
    public List<ArenaOpponentInfo> treasureRankList = new List<ArenaOpponentInfo>();

    // ---- crystal draw ----
    public CrystalDrawInfo crystalDrawInfo = new CrystalDrawInfo();

    // ---- fate draw ----
    public long currDrawCardSid;
    public int drawNum;
    public int remainDrawNum;
    public int currentRefreshNum;
    public List<RewardStruct> fateAwards = new List<RewardStruct>();
    public List<UniformItem.data> fateUniformItems = new List<UniformItem.data>();
    public List<int> fateAwardStatus = new List<int>();
    public RewardStruct luckAward = new RewardStruct();
    public UniformItem.data luckAwardUnit = new UniformItem.data();
    public int luckCardId;
    public int mutiPos;

    // ---- group buying ----
    public LimitGroupBuyInfo limitGroupBuyInfo = new LimitGroupBuyInfo();
    public List<RewardStruct> limitGroupBuyRewardList = new List<RewardStruct>();

    // ---- agate, salt equip and sam trade ----
    public AgateActivityInfo.data agatePanel = new AgateActivityInfo.data();
    public List<AgateActivityAward.data> agateAwardList = new List<AgateActivityAward.data>();
    public SEActivityInfo.data saltEquipInfo = new SEActivityInfo.data();
    public List<SEActivityAward.data> saltEquipReward = new List<SEActivityAward.data>();
    public SamTradeInfo.data samTradeInfo = new SamTradeInfo.data();
    public List<SamTradeReward.data> samTradeRewardList = new List<SamTradeReward.data>();

    // ---- turntable draw ----
    public TurnDrowInfo trunDrowInfo = new TurnDrowInfo();

    // ---- guild reward ----
    public GuildRewardActivityInfo.data guildRewardInfo = new GuildRewardActivityInfo.data();
    public List<GuildReward> guildRewards = new List<GuildReward>();

    // ---- double drop / double challenge ----
    public DoubleActivityInfo.data doubleDropData = new DoubleActivityInfo.data();
    public DoubleActivityInfo.data doubleChallengeData = new DoubleActivityInfo.data();
    /// <summary>
    /// Both flags are overwritten by every double-activity reply, even when the data objects in it
    /// are null.
    /// </summary>
    public bool DoubleDropOpen;
    public bool isDoubleChallenge;

    // ---- wonderful activity notice ----
    public string wonderfulContent = string.Empty;

    // ---- gifts configured on the server (PrizeType.ConfReward) ----
    Dictionary<int, ConfRewardInfo> confRewards = new Dictionary<int, ConfRewardInfo>();

    /// <summary>
    /// Looked up on every use rather than stored, so the singleton's current handler instance is
    /// always used.
    /// </summary>
    ProtolHandler Handler
    {
        get { return PluginSingleton<ProtolHandler>.Instance; }
    }

    public void Init()
    {
        // Each reply id maps to one handler here. Clear must unregister the same id with the same
        // delegate, or the handler stays attached after logout.
        Handler.RegisterHandler(0x0c, 0x11, S0c11_UpdateActivityIcon, true);
        Handler.RegisterHandler(0x02, 0x72, S0272_Sacrifice, true);
        Handler.RegisterHandler(0x02, 0x74, S0274_LoadSacrificeList, true);
        Handler.RegisterHandler(0x02, 0x70, S0270_LoadSignInList, true);
        Handler.RegisterHandler(0x02, 0x71, S0271_SignIn, true);
        Handler.RegisterHandler(0x02, 0x77, S0277_LoginPrizeInfo, true);
        Handler.RegisterHandler(0x02, 0x78, S0278_PickUpLoginPrize, true);
        Handler.RegisterHandler(0x0a, 0x01, S0a01_RequireLevelReward, true);
        Handler.RegisterHandler(0x0a, 0x04, S0a04_UpdateLevelReward, true);
        Handler.RegisterHandler(0x0c, 0x12, S0c12_QuickenLevelUpGiftPanel, true);
        Handler.RegisterHandler(0x0c, 0x14, S0c14_UpdateQuickenLevelUpGift, true);
        Handler.RegisterHandler(0x0c, 0x15, S0c15_QuickenLevelUpRankList, true);
        Handler.RegisterHandler(0x0c, 0x16, S0c16_InvestmentPlanPanel, true);
        Handler.RegisterHandler(0x0c, 0x18, S0c18_UpdateInvestmentAward, true);
        Handler.RegisterHandler(0x0c, 0x19, S0c19_BuyInvestmentFund, true);
        Handler.RegisterHandler(0x0c, 0x1a, S0c1a_TimeDivinationInfo, true);
        Handler.RegisterHandler(0x0c, 0x1b, S0c1b_QueryTimeDivinationRank, true);
        Handler.RegisterHandler(0x0c, 0x90, S0c90_DivinationRebate, true);
        Handler.RegisterHandler(0x0c, 0x24, S0c24_AccumRechargePanel, true);
        Handler.RegisterHandler(0x0c, 0x26, S0c26_UpdateAccumRechargeAward, true);
        Handler.RegisterHandler(0x0c, 0x27, S0c27_UpdateAccumRechargeNum, true);
        Handler.RegisterHandler(0x0c, 0x28, S0c28_OnceRechargePanel, true);
        Handler.RegisterHandler(0x0c, 0x2a, S0c2a_UpdateOnceRechargeAward, true);
        Handler.RegisterHandler(0x0c, 0x2b, S0c2b_UpdateOnceRechargeNum, true);
        Handler.RegisterHandler(0x0c, 0x2c, S0c2c_RebateStorePanel, true);
        Handler.RegisterHandler(0x0c, 0x30, S0c30_ClientUpdatePanel, true);
        Handler.RegisterHandler(0x0c, 0x32, S0c32_UpdateClientUpdateAward, true);
        Handler.RegisterHandler(0x0c, 0x33, S0c33_RechargeLotteryPanel, true);
        Handler.RegisterHandler(0x0c, 0x35, S0c35_UpdateRechargeLottery, true);
        Handler.RegisterHandler(0x0c, 0x36, S0c36_UpdateRechargeLotteryList, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_GetConsumeLotteryPanel, S_GetConsumeLotteryPanelHandler, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_UpdateConsumeLottery, S_UpdateConsumeLotteryHandler, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_UpdateConsumeLotteryList, S_UpdateConsumeLotteryListHandler, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_QueryComsumeActivity, S_QueryComsumeActivityHandler, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_NotifyComsumeValue, S_NotifyComsumeValueHandler, true);
        Handler.RegisterHandler(NetMessageType.G_To_C, (int)Protocal.S_RequestConsumeActivity, S_RequestConsumeActivityHandler, true);
        Handler.RegisterHandler(0x0c, 0x40, S0c40_AccumRechargeCardPanel, true);
        Handler.RegisterHandler(0x0c, 0x42, S0c42_UpdateAccumRechargeCardAward, true);
        Handler.RegisterHandler(0x0c, 0x43, S0c43_UpdateAccumRechargeCardNum, true);
        Handler.RegisterHandler(0x0c, 0x53, S0c53_AcceptSignPrize, true);
        Handler.RegisterHandler(0x0c, 0x54, S0c54_SignPrizePannel, true);
        Handler.RegisterHandler(0x0c, 0x5a, S0c5a_NewServerPanel, true);
        Handler.RegisterHandler(0x0c, 0x60, S0c60_DoubleActivityInfo, true);
        Handler.RegisterHandler(0x0c, 0x61, S0c61_ConfRewardList, true);
        Handler.RegisterHandler(0x0c, 0x62, S0c62_WonderfulActivity, true);
        Handler.RegisterHandler(0x0c, 0x64, S0c64_CollectExchangePanel, true);
        Handler.RegisterHandler(0x0c, 0x70, S0c70_FetchVipAwardPanel, true);
        Handler.RegisterHandler(0x0c, 0x80, S0c80_Server7DaysInfo, true);
        Handler.RegisterHandler(0x0c, 0x95, S0c95_TreasureHuntPanel, true);
        Handler.RegisterHandler(0x0c, 0x96, S0c96_QueryTreasureHuntRank, true);
        Handler.RegisterHandler(0x0c, 0x97, S0c97_TreasureHuntSubmit, true);
        Handler.RegisterHandler(0x0c, 0x9a, S0c9a_UpdateHuntNumAwardStatus, true);
        Handler.RegisterHandler(0x0c, 0xa0, S0ca0_GroupBuyingPanel, true);
        Handler.RegisterHandler(0x0c, 0xaa, S0caa_CrystalDrawPanel, true);
        Handler.RegisterHandler(0x0c, 0xab, S0cab_CrystalDraw, true);
        // 0xaa and 0xac both go to the crystal-draw panel handler, so either reply replaces the
        // whole crystal draw state.
        Handler.RegisterHandler(0x0c, 0xac, S0caa_CrystalDrawPanel, true);
        Handler.RegisterHandler(0x0c, 0xb0, S0cb0_FateDrawInfo, true);
        Handler.RegisterHandler(0x0c, 0xad, S0cad_RequestFateAwardList, true);
        Handler.RegisterHandler(0x0c, 0xae, S0cae_FateDrawCard, true);
        Handler.RegisterHandler(0x0c, 0xaf, S0caf_EndFateDrawCard, true);
        Handler.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Activity_NewInvestment_I, S0cb5_NewInvestmentPanel, true);
        Handler.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldPanel, OnFlameGoldPanel, true);
        Handler.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldRank, OnFlameGoldRank, true);
        Handler.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldDpsRank, OnFlameGoldDpsRank, true);
        Handler.RegisterHandler(0x0c, 0xe1, S0ce1_GuildRewardPanel, true);
        Handler.RegisterHandler(0x0c, 0xf5, S0cf5_SaltEquipPanel, true);
        Handler.RegisterHandler(0x0c, 0xf7, S0cf7_AgateActivityPanel, true);
        Handler.RegisterHandler(0x0c, 0xf9, S0cf9_SamTradePanel, true);
        // 0x40 and 0x42 both go to the festival-collect handler, which rebuilds the panel and
        // status list from either reply.
        Handler.RegisterHandler(0x10, 0x40, S1040_FestivalCollect, true);
        Handler.RegisterHandler(0x10, 0x42, S1040_FestivalCollect, true);
        Handler.RegisterHandler(0x10, 0x73, S1073_CompetitionInfo, true);
        Handler.RegisterHandler(0x10, 0x81, S1081_ReturnPlayerActivityInfo, true);
        Handler.RegisterHandler(0x10, 0x82, S1082_ReturnPlayerActivityAcceptPrize, true);
        Handler.RegisterHandler(0x16, 0x30, S1630_DailyRechargeAwardPanel, true);
        Handler.RegisterHandler(0x16, 0x31, S1631_FetchDRAward, true);
        Handler.RegisterHandler(0x17, 0x4a, S174a_RichRiskRankList, true);
        Handler.RegisterHandler(0x17, 0x71, S1771_TurnDrawPanel, true);
        Handler.RegisterHandler(0x17, 0x72, S1772_TurnDraw_OneDraw, true);
        Handler.RegisterHandler(0x17, 0x73, S1773_TurnDraw_TenDraw, true);
    }

    public void Clear()
    {
        Handler.UnregisterHandler(0x0c, 0x11, S0c11_UpdateActivityIcon);
        Handler.UnregisterHandler(0x02, 0x72, S0272_Sacrifice);
        Handler.UnregisterHandler(0x02, 0x74, S0274_LoadSacrificeList);
        Handler.UnregisterHandler(0x02, 0x70, S0270_LoadSignInList);
        Handler.UnregisterHandler(0x02, 0x71, S0271_SignIn);
        Handler.UnregisterHandler(0x02, 0x77, S0277_LoginPrizeInfo);
        Handler.UnregisterHandler(0x02, 0x78, S0278_PickUpLoginPrize);
        Handler.UnregisterHandler(0x0a, 0x01, S0a01_RequireLevelReward);
        Handler.UnregisterHandler(0x0a, 0x04, S0a04_UpdateLevelReward);
        Handler.UnregisterHandler(0x0c, 0x12, S0c12_QuickenLevelUpGiftPanel);
        Handler.UnregisterHandler(0x0c, 0x14, S0c14_UpdateQuickenLevelUpGift);
        Handler.UnregisterHandler(0x0c, 0x15, S0c15_QuickenLevelUpRankList);
        Handler.UnregisterHandler(0x0c, 0x16, S0c16_InvestmentPlanPanel);
        Handler.UnregisterHandler(0x0c, 0x18, S0c18_UpdateInvestmentAward);
        Handler.UnregisterHandler(0x0c, 0x19, S0c19_BuyInvestmentFund);
        Handler.UnregisterHandler(0x0c, 0x1a, S0c1a_TimeDivinationInfo);
        Handler.UnregisterHandler(0x0c, 0x1b, S0c1b_QueryTimeDivinationRank);
        Handler.UnregisterHandler(0x0c, 0x90, S0c90_DivinationRebate);
        Handler.UnregisterHandler(0x0c, 0x24, S0c24_AccumRechargePanel);
        Handler.UnregisterHandler(0x0c, 0x26, S0c26_UpdateAccumRechargeAward);
        Handler.UnregisterHandler(0x0c, 0x27, S0c27_UpdateAccumRechargeNum);
        Handler.UnregisterHandler(0x0c, 0x28, S0c28_OnceRechargePanel);
        Handler.UnregisterHandler(0x0c, 0x2a, S0c2a_UpdateOnceRechargeAward);
        Handler.UnregisterHandler(0x0c, 0x2b, S0c2b_UpdateOnceRechargeNum);
        Handler.UnregisterHandler(0x0c, 0x2c, S0c2c_RebateStorePanel);
        Handler.UnregisterHandler(0x0c, 0x30, S0c30_ClientUpdatePanel);
        Handler.UnregisterHandler(0x0c, 0x32, S0c32_UpdateClientUpdateAward);
        Handler.UnregisterHandler(0x0c, 0x33, S0c33_RechargeLotteryPanel);
        Handler.UnregisterHandler(0x0c, 0x35, S0c35_UpdateRechargeLottery);
        Handler.UnregisterHandler(0x0c, 0x36, S0c36_UpdateRechargeLotteryList);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_GetConsumeLotteryPanel, S_GetConsumeLotteryPanelHandler);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_UpdateConsumeLottery, S_UpdateConsumeLotteryHandler);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_UpdateConsumeLotteryList, S_UpdateConsumeLotteryListHandler);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_QueryComsumeActivity, S_QueryComsumeActivityHandler);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_NotifyComsumeValue, S_NotifyComsumeValueHandler);
        Handler.UnregisterHandler(NetMessageType.G_To_C, (int)Protocal.S_RequestConsumeActivity, S_RequestConsumeActivityHandler);
        Handler.UnregisterHandler(0x0c, 0x40, S0c40_AccumRechargeCardPanel);
        Handler.UnregisterHandler(0x0c, 0x42, S0c42_UpdateAccumRechargeCardAward);
        Handler.UnregisterHandler(0x0c, 0x43, S0c43_UpdateAccumRechargeCardNum);
        Handler.UnregisterHandler(0x0c, 0x53, S0c53_AcceptSignPrize);
        Handler.UnregisterHandler(0x0c, 0x54, S0c54_SignPrizePannel);
        Handler.UnregisterHandler(0x0c, 0x5a, S0c5a_NewServerPanel);
        Handler.UnregisterHandler(0x0c, 0x60, S0c60_DoubleActivityInfo);
        Handler.UnregisterHandler(0x0c, 0x61, S0c61_ConfRewardList);
        Handler.UnregisterHandler(0x0c, 0x62, S0c62_WonderfulActivity);
        Handler.UnregisterHandler(0x0c, 0x64, S0c64_CollectExchangePanel);
        Handler.UnregisterHandler(0x0c, 0x70, S0c70_FetchVipAwardPanel);
        Handler.UnregisterHandler(0x0c, 0x80, S0c80_Server7DaysInfo);
        Handler.UnregisterHandler(0x0c, 0x95, S0c95_TreasureHuntPanel);
        Handler.UnregisterHandler(0x0c, 0x96, S0c96_QueryTreasureHuntRank);
        Handler.UnregisterHandler(0x0c, 0x97, S0c97_TreasureHuntSubmit);
        Handler.UnregisterHandler(0x0c, 0x9a, S0c9a_UpdateHuntNumAwardStatus);
        Handler.UnregisterHandler(0x0c, 0xa0, S0ca0_GroupBuyingPanel);
        Handler.UnregisterHandler(0x0c, 0xaa, S0caa_CrystalDrawPanel);
        Handler.UnregisterHandler(0x0c, 0xab, S0cab_CrystalDraw);
        Handler.UnregisterHandler(0x0c, 0xac, S0caa_CrystalDrawPanel);
        Handler.UnregisterHandler(0x0c, 0xb0, S0cb0_FateDrawInfo);
        Handler.UnregisterHandler(0x0c, 0xad, S0cad_RequestFateAwardList);
        Handler.UnregisterHandler(0x0c, 0xae, S0cae_FateDrawCard);
        Handler.UnregisterHandler(0x0c, 0xaf, S0caf_EndFateDrawCard);
        Handler.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Activity_NewInvestment_I, S0cb5_NewInvestmentPanel);
        Handler.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldPanel, OnFlameGoldPanel);
        Handler.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldRank, OnFlameGoldRank);
        Handler.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldDpsRank, OnFlameGoldDpsRank);
        Handler.UnregisterHandler(0x0c, 0xe1, S0ce1_GuildRewardPanel);
        Handler.UnregisterHandler(0x0c, 0xf5, S0cf5_SaltEquipPanel);
        Handler.UnregisterHandler(0x0c, 0xf7, S0cf7_AgateActivityPanel);
        Handler.UnregisterHandler(0x0c, 0xf9, S0cf9_SamTradePanel);
        Handler.UnregisterHandler(0x10, 0x40, S1040_FestivalCollect);
        Handler.UnregisterHandler(0x10, 0x42, S1040_FestivalCollect);
        Handler.UnregisterHandler(0x10, 0x73, S1073_CompetitionInfo);
        Handler.UnregisterHandler(0x10, 0x81, S1081_ReturnPlayerActivityInfo);
        Handler.UnregisterHandler(0x10, 0x82, S1082_ReturnPlayerActivityAcceptPrize);
        Handler.UnregisterHandler(0x16, 0x30, S1630_DailyRechargeAwardPanel);
        Handler.UnregisterHandler(0x16, 0x31, S1631_FetchDRAward);
        Handler.UnregisterHandler(0x17, 0x4a, S174a_RichRiskRankList);
        Handler.UnregisterHandler(0x17, 0x71, S1771_TurnDrawPanel);
        Handler.UnregisterHandler(0x17, 0x72, S1772_TurnDraw_OneDraw);
        Handler.UnregisterHandler(0x17, 0x73, S1773_TurnDraw_TenDraw);

        iconShowTypes.Clear();
        activityTodo.Clear();
        signRwdInfos.Clear();
        levelRewardList.Clear();
        confRewards.Clear();
        BuyGoldTimes = 0;
        SurplusBuyGoldTimes = 0;
        signInCount = 0;
        signedToday = false;
        // Unlike sevenLoginData, which gets a fresh object, the festival login prize is nulled, so
        // readers must check it for null.
        loginPrizes = null;
        sevenLoginData = new LoginPrizeInfo.data();
    }

    // ================= helpers =================

    public static List<RewardStruct> ToRewardList(List<UniformItem.data> _items)
    {
        // A null input gives an empty list rather than null, so callers can loop over the result
        // without a check.
        List<RewardStruct> list = new List<RewardStruct>();
        if (_items == null)
            return list;
        for (int i = 0; i < _items.Count; i++)
        {
            list.Add(ToReward(_items[i]));
        }
        return list;
    }

    public static RewardStruct ToReward(UniformItem.data _item)
    {
        // Resolves the item's table row through RefUniformItem by itemID and pairs it with the
        // count.
        return new RewardStruct(RefUniformItem.GetRef(_item.itemID), _item.count);
    }

    static StageRewardInfo ToStageReward(StageAwardInfo.data _data)
    {
        StageRewardInfo info = new StageRewardInfo();
        SetStageReward(info, _data);
        return info;
    }

    static void SetStageReward(StageRewardInfo _info, StageAwardInfo.data _data)
    {
        // Copies every field onto the given object, so it can refresh an entry that other code
        // already holds.
        _info.stage = _data.stage;
        _info.lv = _data.lv;
        _info.rewardID = _data.rewardID;
        // The raw status number is cast straight to FetchStatus.
        _info.status = (FetchStatus)_data.status;
        _info.rwdItemList = ToRewardList(_data.itemList);
    }

    static void SetStageRewards(List<StageRewardInfo> _list, List<StageAwardInfo.data> _data)
    {
        // The list is cleared and refilled rather than replaced, so anything holding the list
        // object sees the new stages.
        _list.Clear();
        for (int i = 0; i < _data.Count; i++)
            _list.Add(ToStageReward(_data[i]));
    }

    /// <summary>
    /// Puts an updated stage into the list in place of the one with the same reward id.
    /// </summary>
    static void UpdateStageReward(List<StageRewardInfo> _list, StageAwardInfo.data _data)
    {
        // A null update is ignored.
        if (_data == null)
            return;
        for (int i = 0; i < _list.Count; i++)
        {
            // Entries are matched by rewardID: an update with rewardID 5 overwrites the first
            // entry with rewardID 5 in place. When no entry matches, it is appended at the end.
            if (_list[i].rewardID == _data.rewardID)
            {
                SetStageReward(_list[i], _data);
                return;
            }
        }
        _list.Add(ToStageReward(_data));
    }

    static List<ArenaOpponentInfo> ToRankPlayers(List<ActivityRankPlayer.data> _data)
    {
        List<ArenaOpponentInfo> list = new List<ArenaOpponentInfo>();
        for (int i = 0; i < _data.Count; i++)
        {
            ActivityRankPlayer.data d = _data[i];
            ArenaOpponentInfo info = new ArenaOpponentInfo();
            info.cid = d.cid;
            info.name = d.name;
            info.icon = d.icon;
            info.ranking = d.rank;
            info.score = d.score;
            info.teamLevel = d.teamLv;
            info.fightPower = d.fightPower;
            info.guildName = d.guildName;
            // Marks the local player's own row by comparing the ranking cid with the player's id.
            info.isSelf = d.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
            list.Add(info);
        }
        return list;
    }

    static List<RankRewardInfo> ToRankRewards(List<RankAward.data> _data)
    {
        List<RankRewardInfo> list = new List<RankRewardInfo>();
        for (int i = 0; i < _data.Count; i++)
        {
            RankRewardInfo info = new RankRewardInfo();
            // Each RankRewardInfo fills itself from its packet entry; the ranges it covers come
            // from that data.
            info.SetData(_data[i]);
            list.Add(info);
        }
        return list;
    }

    static List<DrawItemInfo> ToDrawItems(List<DrawItem.data> _data)
    {
        List<DrawItemInfo> list = new List<DrawItemInfo>();
        for (int i = 0; i < _data.Count; i++)
        {
            list.Add(new DrawItemInfo(_data[i]));
        }
        return list;
    }

    /// <summary>
    /// Only GeneralErrorResult.OK counts as success; any other result leaves the cached state
    /// untouched in the handlers that check it.
    /// </summary>
    static bool IsOk(GeneralErrorResult _ret)
    {
        return _ret == GeneralErrorResult.OK;
    }

    static void Send(NetworkPacket _packet)
    {
        Session.session.Send(_packet);
    }

    /// <summary>
    /// The reward of the range that holds _rank, or null when none does.
    /// </summary>
    public static RankRewardInfo GetRankReward(int _rank, List<RankRewardInfo> _rewards)
    {
        // A null list, or a rank of 0 or less, gives null without searching.
        if (_rewards == null || _rank <= 0)
            return null;
        for (int i = 0; i < _rewards.Count; i++)
        {
            // The first reward whose range contains the rank wins. For example, with ranges 1-3
            // then 1-10, rank 2 returns the first range.
            if (_rewards[i].Contains(_rank))
                return _rewards[i];
        }
        return null;
    }

    /// <summary>
    /// The player at _rank in the ranking, or null when nobody holds it.
    /// </summary>
    public static ArenaOpponentInfo GetRankPlayer(int _rank, List<ArenaOpponentInfo> _players)
    {
        if (_players == null)
            return null;
        for (int i = 0; i < _players.Count; i++)
        {
            // Returns the first player with that ranking, so a duplicate rank resolves to the
            // earlier entry.
            if (_players[i].ranking == _rank)
                return _players[i];
        }
        return null;
    }

    // ================= icons and red tags =================

    public IconShowType GetIconShowType(ActivityType _type)
    {
        IconShowType show;
        if (iconShowTypes.TryGetValue(_type, out show))
            return show;
        // Activities never reported by an icon reply count as hidden.
        return IconShowType.Hide;
    }

    public bool CheckHasActivityTODO(eActivityType _type)
    {
        bool todo;
        // Missing activities count as having nothing to do.
        return activityTodo.TryGetValue(_type, out todo) && todo;
    }

    /// <summary>
    /// Whether any activity has something to do (the main window's activity button tag).
    /// </summary>
    public bool CheckActivityRedTagShow()
    {
        foreach (bool todo in activityTodo.Values)
        {
            if (todo)
                return true;
        }
        foreach (IconShowType show in iconShowTypes.Values)
        {
            if (show == IconShowType.IST_RedPoint)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tells the listeners again the red tag of every known activity (after the cards or items the
    /// red tags depend on changed).
    /// </summary>
    public void RefreshRedFlag()
    {
        // Nothing to do without listeners.
        if (onActivityRedTagEvent == null)
            return;
        // Iterates over a snapshot of the keys, so the dictionary itself is not being enumerated
        // while listeners run.
        List<ActivityType> types = new List<ActivityType>(iconShowTypes.Keys);
        for (int i = 0; i < types.Count; i++)
        {
            onActivityRedTagEvent(types[i], iconShowTypes[types[i]] == IconShowType.IST_RedPoint);
        }
    }

    void S0c11_UpdateActivityIcon(NetworkPacket _msg)
    {
        S_UpdateActivityIcon.data data = _msg.GetPacketData<S_UpdateActivityIcon.data>();
        activityTodo[(eActivityType)data.todoType] = data.hasTodo;
        RefActivity refActivity = RefActivity.GetRef(data.activity);
        if (refActivity == null)
            return;
        ActivityType type = (ActivityType)refActivity.Type;
        // Replies carrying the same ActivityType overwrite each other's show state.
        iconShowTypes[type] = data.showType;
        if (onActivityRedTagEvent != null)
            onActivityRedTagEvent(type, data.showType == IconShowType.IST_RedPoint || data.hasTodo);
    }

    /// <summary>
    /// Asks the server for the panel of activity _activityId; it answers with that activity's
    /// panel reply.
    /// </summary>
    public void Send_OpenActivityPanel(int _activityId)
    {
        Send(make_C0c10_OpenActivityPanel.Make(_activityId));
    }

    // ================= buy gold =================

    public void Send_LoadSacrificeList()
    {
        Send(make_C0274_LoadSacrificeList.Make());
    }

    void S0274_LoadSacrificeList(NetworkPacket _msg)
    {
        S_LoadSacrificeList.data data = _msg.GetPacketData<S_LoadSacrificeList.data>();
        // The server's counts overwrite the local ones in full.
        BuyGoldTimes = data.buyTimes;
        SurplusBuyGoldTimes = data.surplusTimes;
    }

    void S0272_Sacrifice(NetworkPacket _msg)
    {
        S_Sacrifice.data data = _msg.GetPacketData<S_Sacrifice.data>();
        // Only a successful sacrifice changes the counts.
        if (!IsOk(data.res))
            return;
        BuyGoldTimes++;
        // The remaining count is floored at 0: with 0 left it stays 0 while the bought count still
        // rises.
        if (SurplusBuyGoldTimes > 0)
            SurplusBuyGoldTimes--;
    }

    // ================= sign-in =================

    public void Send_LoadSignInInfo()
    {
        Send(make_C0270_LoadSignInList.Make());
    }

    public void Send_SignIn()
    {
        Send(make_C0271_SignIn.Make());
    }

    void S0270_LoadSignInList(NetworkPacket _msg)
    {
        S_LoadSignInList.data data = _msg.GetPacketData<S_LoadSignInList.data>();
        signInCount = data.signInCount;
        signedToday = data.signedToday;
        isVipRewardPickedUp = data.isVipRewardPickedUp;
        hasGetSignInCard = data.hasGetSignInCard;
    }

    void S0271_SignIn(NetworkPacket _msg)
    {
        S_SignIn.data data = _msg.GetPacketData<S_SignIn.data>();
        if (!IsOk(data.ret))
            return;
        // On success the count comes from the reply, and today is marked signed without waiting
        // for a list reply.
        signInCount = data.signInCount;
        signedToday = true;
        isVipRewardPickedUp = data.isVipRewardPickedUp;
        hasGetSignInCard = data.hasGetSignInCard;
    }

    /// <summary>
    /// The sign-in rewards of month _month, from the SignInInfo table: one reward a day and the
    /// card given for signing in often enough.
    /// </summary>
    public SignRwdInfo GetSignRwdInfo(int _month)
    {
        SignRwdInfo info;
        // Only months with a table row are cached. An unknown month returns a new empty info each
        // call, and the table is looked up again next time.
        if (signRwdInfos.TryGetValue(_month, out info))
            return info;
        info = new SignRwdInfo();
        RefSignInInfo refInfo = RefSignInInfo.GetRef(_month);
        if (refInfo != null)
        {
            info.month = _month;
            info.cardId = refInfo.CardId;
            info.cardSignInDays = refInfo.CardSignInDays;
            if (refInfo.RewardList != null)
            {
                for (int i = 0; i < refInfo.RewardList.Count; i++)
                {
                    List<RewardStruct> rewards = RefReward.GetRewardList(refInfo.RewardList[i]);
                    // Only the first reward of each day's reward list is kept. A day whose list is
                    // empty gets an empty RewardStruct, so itemList index i still means day i+1.
                    info.itemList.Add(rewards.Count > 0 ? rewards[0] : new RewardStruct());
                }
            }
            signRwdInfos[_month] = info;
        }
        return info;
    }

    // ================= login prizes =================

    public void RequestLoginPrizeInfo()
    {
        Send(make_C0277_LoginPrizeInfo.Make());
    }

    public void PickUpLoginPrize(int _prizeId, int _day)
    {
        Send(make_C0278_PickUpLoginPrize.Make(_prizeId, _day));
    }

    void S0277_LoginPrizeInfo(NetworkPacket _msg)
    {
        S_LoginPrizeInfo.data data = _msg.GetPacketData<S_LoginPrizeInfo.data>();
        // Reset first, so a reply with no entry other than id 1 leaves no festival prize behind.
        loginPrizes = null;
        for (int i = 0; i < data.prizeInfoList.Count; i++)
        {
            LoginPrizeInfo.data info = data.prizeInfoList[i];
            // Id 1 is the seven-day login; any other id becomes the festival prize, and when
            // several appear the last one wins.
            if (info.id == 1)
                sevenLoginData = info;
            else
                loginPrizes = info;
        }
    }

    void S0278_PickUpLoginPrize(NetworkPacket _msg)
    {
        S_PickUpLoginPrize.data data = _msg.GetPacketData<S_PickUpLoginPrize.data>();
        // Chooses the cached prize by id. If neither cache holds that id, or the festival prize is
        // null, the reply is ignored.
        LoginPrizeInfo.data info = data.prizeId == sevenLoginData.id ? sevenLoginData : loginPrizes;
        if (info == null || info.id != data.prizeId)
            return;
        // pickedUp holds a state a day (1 picked up); canPickUp starting with 0 tells today's
        // prize is taken.
        if (data.day <= 0)
            return;
        // day is 1-based. The state list is padded with zeros up to that day: day 3 against a list
        // of length 1 adds two zeros, then sets index 2.
        while (info.pickedUp.Count < data.day)
            info.pickedUp.Add(0);
        info.pickedUp[data.day - 1] = (int)EPostalPrizeState.EPS_HAD_BEEN_PICKEDUP;
        info.isPickedUp = (int)EGotPrizeState.EGPS_PICKED;
        // canPickUp is replaced by a single entry, whichever states it held before.
        info.canPickUp.Clear();
        info.canPickUp.Add((int)EPostalPrizeState.EPS_MAKEUP);
    }

    // ================= level reward =================

    public void Send_RequireLevelReward()
    {
        Send(make_C0a01_RequireLevelReward.Make());
    }

    public void Send_ReceiveLevelReward(int _level)
    {
        Send(make_C0a02_ReceiveLevelReward.Make(_level));
    }

    void S0a01_RequireLevelReward(NetworkPacket _msg)
    {
        S_RequireLevelReward.data data = _msg.GetPacketData<S_RequireLevelReward.data>();
        levelRewardList.Clear();
        for (int i = 0; i < data.rewardList.Count; i++)
            levelRewardList[data.rewardList[i].stage] = ToStageReward(data.rewardList[i]);
    }

    void S0a04_UpdateLevelReward(NetworkPacket _msg)
    {
        S_UpdateLevelReward.data data = _msg.GetPacketData<S_UpdateLevelReward.data>();
        if (data.reward == null)
            return;
        // Updated in place: the level reward window's rows hold these objects.
        StageRewardInfo info;
        if (levelRewardList.TryGetValue(data.reward.stage, out info))
            SetStageReward(info, data.reward);
        else
            levelRewardList[data.reward.stage] = ToStageReward(data.reward);
    }

    // ================= sprint level =================

    public void Send_QuickenLevelUpRankList()
    {
        Send(make_C0c15_QuickenLevelUpRankList.Make());
    }

    public void Send_FetchQuickenLevelUpGift(int _awardID)
    {
        Send(make_C0c13_FetchQuickenLevelUpGift.Make(_awardID));
    }

    void S0c12_QuickenLevelUpGiftPanel(NetworkPacket _msg)
    {
        S_QuickenLevelUpGiftPanel.data data = _msg.GetPacketData<S_QuickenLevelUpGiftPanel.data>();
        // A null info or reward in the reply keeps the cached one.
        if (data.info != null)
            sprintLvInfo = data.info;
        if (data.reward != null)
            sprintLvReward = data.reward;
    }

    void S0c14_UpdateQuickenLevelUpGift(NetworkPacket _msg)
    {
        S_UpdateQuickenLevelUpGift.data data = _msg.GetPacketData<S_UpdateQuickenLevelUpGift.data>();
        if (data.reward != null)
            sprintLvReward = data.reward;
    }

    void S0c15_QuickenLevelUpRankList(NetworkPacket _msg)
    {
        S_QuickenLevelUpRankList.data data = _msg.GetPacketData<S_QuickenLevelUpRankList.data>();
        sprintLvRankList.Clear();
        // Stored as raw rank entries, not converted with ToRankPlayers, so isSelf is not set for
        // these.
        sprintLvRankList.AddRange(data.rankList);
        playerSprintLvCurRank = data.curRank;
    }

    // ================= investment =================

    public void Send_FetchInvestmentIncome(int _rewardID)
    {
        Send(make_C0c17_FetchInvestmentIncome.Make(_rewardID));
    }

    public void Send_C0c19_BuyInvestmentFund()
    {
        Send(make_C0c19_BuyInvestmentFund.Make());
    }

    public void Send_C0cb6_FetchIncome(int _rewardID)
    {
        Send(make_C0cb6_FetchIncome.Make(_rewardID));
    }

    public void Send_C0cb8_BuyNewInvestmentFund(Investment_Type _type)
    {
        Send(make_C0cb8_BuyNewInvestmentFund.Make(_type));
    }

    void S0c16_InvestmentPlanPanel(NetworkPacket _msg)
    {
        S_InvestmentPlanPanel.data data = _msg.GetPacketData<S_InvestmentPlanPanel.data>();
        if (data.info != null)
            investmentInfo = data.info;
        // Rebuilds the stage list in place, even when the info in the reply was null.
        SetStageRewards(investmentRwdList, data.awardList);
    }

    void S0c18_UpdateInvestmentAward(NetworkPacket _msg)
    {
        S_UpdateInvestmentAward.data data = _msg.GetPacketData<S_UpdateInvestmentAward.data>();
        // Patches one stage by rewardID, or appends it when it is new.
        UpdateStageReward(investmentRwdList, data.award);
    }

    void S0c19_BuyInvestmentFund(NetworkPacket _msg)
    {
        S_BuyInvestmentFund.data data = _msg.GetPacketData<S_BuyInvestmentFund.data>();
        if (IsOk(data.ret))
            investmentInfo.isBuyFund = 1;
    }

    void S0cb5_NewInvestmentPanel(NetworkPacket _msg)
    {
        S_NewInvestmentPanel.data data = _msg.GetPacketData<S_NewInvestmentPanel.data>();
        if (data.info != null)
            inverstmentEnInfo = data.info;
        // The new investment keeps its own info and stage list, separate from the older plan's.
        SetStageRewards(investmentEnRwdList, data.awardList);
    }

    // ================= time-limited divination =================

    public void Send_QueryTimeDivinationRank()
    {
        Send(make_C0c1b_QueryTimeDivinationRank.Make());
    }

    void S0c1a_TimeDivinationInfo(NetworkPacket _msg)
    {
        S_TimeDivinationInfo.data data = _msg.GetPacketData<S_TimeDivinationInfo.data>();
        if (data.info != null)
            timeDivineInfo = data.info;
        divineScore = data.score;
        HasFreeTry = data.hasFreeTry;
        // The reply's time is in seconds and is scaled by 1000 before conversion: 1,700 seconds
        // becomes 1,700,000 milliseconds.
        nextFreeTryTime = TimeUtil.FromUTC(data.nextFreeTime * 1000L);
    }

    void S0c1b_QueryTimeDivinationRank(NetworkPacket _msg)
    {
        S_QueryTimeDivinationRank.data data = _msg.GetPacketData<S_QueryTimeDivinationRank.data>();
        divineRank = data.rank;
        divineScore = data.score;
        // Both lists are replaced by new objects rather than refilled, so a reference taken before
        // this reply keeps the old ranking.
        divineRankList = ToRankPlayers(data.rankList);
        divineRewards = ToRankRewards(data.rewards);
    }

    void S0c90_DivinationRebate(NetworkPacket _msg)
    {
        S_DivinationRebate.data data = _msg.GetPacketData<S_DivinationRebate.data>();
        if (data.info != null)
            divinationRebate = data.info;
    }

    // ================= accumulated recharge =================

    public void Send_C0c25_FetchAccumRechargeAward(int _rewardID)
    {
        Send(make_C0c25_FetchAccumRechargeAward.Make(_rewardID));
    }

    public StageRewardInfo GetArRwdInfo(int _rewardID)
    {
        // Returns the first stage with that reward id, or null when none has it.
        for (int i = 0; i < accumRechargeRwdList.Count; i++)
        {
            if (accumRechargeRwdList[i].rewardID == _rewardID)
                return accumRechargeRwdList[i];
        }
        return null;
    }

    void S0c24_AccumRechargePanel(NetworkPacket _msg)
    {
        S_AccumRechargePanel.data data = _msg.GetPacketData<S_AccumRechargePanel.data>();
        if (data.info != null)
            accumRechargeInfo = data.info;
        // The stage list is rebuilt even when the reply's info is null.
        SetStageRewards(accumRechargeRwdList, data.awardList);
    }

    void S0c26_UpdateAccumRechargeAward(NetworkPacket _msg)
    {
        S_UpdateAccumRechargeAward.data data = _msg.GetPacketData<S_UpdateAccumRechargeAward.data>();
        UpdateStageReward(accumRechargeRwdList, data.award);
    }

    void S0c27_UpdateAccumRechargeNum(NetworkPacket _msg)
    {
        S_UpdateAccumRechargeNum.data data = _msg.GetPacketData<S_UpdateAccumRechargeNum.data>();
        // Only the recharged total changes; the rest of the panel info is kept.
        accumRechargeInfo.recharge = data.recharge;
    }

    // ---- accumulated recharge: pick a card ----

    public void Send_C0c41_FetchAccumRechargeCardAward(int _rewardID, int _uniformID)
    {
        Send(make_C0c41_FetchAccumRechargeCardAward.Make(_rewardID, _uniformID));
    }

    void S0c40_AccumRechargeCardPanel(NetworkPacket _msg)
    {
        S_AccumRechargeCardPanel.data data = _msg.GetPacketData<S_AccumRechargeCardPanel.data>();
        if (data.info != null)
            arGetCardInfo = data.info;
        if (data.award != null)
            arGetCardRwdInfo = ToStageReward(data.award);
    }

    void S0c42_UpdateAccumRechargeCardAward(NetworkPacket _msg)
    {
        S_UpdateAccumRechargeCardAward.data data = _msg.GetPacketData<S_UpdateAccumRechargeCardAward.data>();
        if (data.award != null)
            arGetCardRwdInfo = ToStageReward(data.award);
    }

    void S0c43_UpdateAccumRechargeCardNum(NetworkPacket _msg)
    {
        S_UpdateAccumRechargeCardNum.data data = _msg.GetPacketData<S_UpdateAccumRechargeCardNum.data>();
        // Only the recharge total is patched; the cached card stage is not touched.
        arGetCardInfo.recharge = data.recharge;
    }

    // ---- once recharge ----

    public void Send_C0c29_FetchOnceRechargeAward(int _rewardID, int _uniformID)
    {
        Send(make_C0c29_FetchOnceRechargeAward.Make(_rewardID, _uniformID));
    }

    void S0c28_OnceRechargePanel(NetworkPacket _msg)
    {
        S_OnceRechargePanel.data data = _msg.GetPacketData<S_OnceRechargePanel.data>();
        if (data.info != null)
            onceRechargeInfo = data.info;
        // Rebuilt in the server's order, one entry per award.
        onceRechargeRwdList.Clear();
        for (int i = 0; i < data.awardList.Count; i++)
            onceRechargeRwdList.Add(new OnceRechargeRwdInfo(data.awardList[i]));
    }

    void S0c2a_UpdateOnceRechargeAward(NetworkPacket _msg)
    {
        S_UpdateOnceRechargeAward.data data = _msg.GetPacketData<S_UpdateOnceRechargeAward.data>();
        if (data.award == null)
            return;
        // Matched by rewardID and updated in place; an unmatched award is appended.
        for (int i = 0; i < onceRechargeRwdList.Count; i++)
        {
            if (onceRechargeRwdList[i].rewardID == data.award.rewardID)
            {
                onceRechargeRwdList[i].SetData(data.award);
                return;
            }
        }
        onceRechargeRwdList.Add(new OnceRechargeRwdInfo(data.award));
    }

    void S0c2b_UpdateOnceRechargeNum(NetworkPacket _msg)
    {
        S_UpdateOnceRechargeNum.data data = _msg.GetPacketData<S_UpdateOnceRechargeNum.data>();
        onceRechargeInfo.recharge = data.recharge;
    }

    // ---- daily recharge ----

    public void Send_C1630_DailyRechargeAwardPanel()
    {
        Send(make_C1630_DailyRechargeAwardPanel.Make());
    }

    public void Send_C1631_FetchDRAward(int _day, int _recharge)
    {
        Send(make_C1631_FetchDRAward.Make(_day, _recharge));
    }

    /// <summary>
    /// The rewards of day _day of the daily recharge activity (one a recharge amount).
    /// </summary>
    public List<DailyRechargeReward> GetDailyRechargeRewards(int _day)
    {
        List<DailyRechargeReward> list;
        // An unknown day gets a new empty list that is not stored, so adding to it does not change
        // the cache.
        if (dailyRechargeRwdsList.TryGetValue(_day, out list))
            return list;
        return new List<DailyRechargeReward>();
    }

    void S1630_DailyRechargeAwardPanel(NetworkPacket _msg)
    {
        S_DailyRechargeAwardPanel.data data = _msg.GetPacketData<S_DailyRechargeAwardPanel.data>();
        // A null info keeps the previous daily-recharge info; the rewards are rebuilt either way.
        if (data.info != null)
            drInfo.SetData(data.info);
        dailyRechargeRwdsList.Clear();
        for (int i = 0; i < data.awardList.Count; i++)
            SetDailyRechargeReward(data.awardList[i]);
    }

    void S1631_FetchDRAward(NetworkPacket _msg)
    {
        S_FetchDRAward.data data = _msg.GetPacketData<S_FetchDRAward.data>();
        // A successful fetch patches the single reward the reply carries.
        if (IsOk(data.ret) && data.award != null)
            SetDailyRechargeReward(data.award);
    }

    void SetDailyRechargeReward(DailyRechargeAward.data _data)
    {
        List<DailyRechargeReward> list;
        // The day's list is created on first use.
        if (!dailyRechargeRwdsList.TryGetValue(_data.day, out list))
        {
            list = new List<DailyRechargeReward>();
            dailyRechargeRwdsList.Add(_data.day, list);
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Within a day, rewards are matched by recharge amount. An existing one is updated in
            // place; a new amount is appended.
            if (list[i].recharge == _data.recharge)
            {
                list[i].SetData(_data);
                return;
            }
        }
        list.Add(new DailyRechargeReward(_data));
    }

    // ---- recharge lottery ----

    public void Send_SubmitRechargeLottery()
    {
        Send(make_C0c34_SubmitRechargeLottery.Make());
    }

    void S0c33_RechargeLotteryPanel(NetworkPacket _msg)
    {
        S_RechargeLotteryPanel.data data = _msg.GetPacketData<S_RechargeLotteryPanel.data>();
        if (data.info != null)
            rechargeDrawInfo = data.info;
        // Replaced with a new list even when info was null.
        rechargeDrawList = ToDrawItems(data.itemList);
    }

    void S0c35_UpdateRechargeLottery(NetworkPacket _msg)
    {
        S_UpdateRechargeLottery.data data = _msg.GetPacketData<S_UpdateRechargeLottery.data>();
        // Updates only the lottery info; the draw list is kept.
        if (data.info != null)
            rechargeDrawInfo = data.info;
    }

    void S0c36_UpdateRechargeLotteryList(NetworkPacket _msg)
    {
        S_UpdateRechargeLotteryList.data data = _msg.GetPacketData<S_UpdateRechargeLotteryList.data>();
        // A list update replaces the draw list without touching the info.
        rechargeDrawList = ToDrawItems(data.itemList);
    }

    // ================= consume rewards =================

    public void Send_QueryConsumeActivity()
    {
        Send(make_C4703_QueryConsumeActivity.Make());
    }

    public void Send_RequestConsumeActivity(int _id)
    {
        Send(make_C4704_RequestConsumeActivity.Make(_id));
    }

    public void Send_SubmitConsumeLottery()
    {
        Send(make_C4705_SubmitConsumeLottery.Make());
    }

    /// <summary>
    /// How many consume rewards are reached and not yet fetched.
    /// </summary>
    public int GetConsuemeCanGetRwdNum()
    {
        int num = 0;
        for (int i = 0; i < consumeActivityList.Count; i++)
        {
            ConsumeActivityInfo.data info = consumeActivityList[i];
            // Counts entries not yet achieved whose limit the current consumption has reached.
            // With 500 consumed and unachieved limits of 300, 500 and 800, the count is 2.
            if (info.achieved == 0 && consumeRwdInfo.consumeValues >= info.consumeLimit)
                num++;
        }
        return num;
    }

    void S_QueryComsumeActivityHandler(NetworkPacket _msg)
    {
        S_QueryComsumeActivity.data data = _msg.GetPacketData<S_QueryComsumeActivity.data>();
        // The summary fills the consume info object, and the activity list is replaced with the
        // reply's raw entries.
        consumeRwdInfo.SetData(data);
        consumeActivityList.Clear();
        consumeActivityList.AddRange(data.activityList);
    }

    void S_NotifyComsumeValueHandler(NetworkPacket _msg)
    {
        S_NotifyComsumeValue.data data = _msg.GetPacketData<S_NotifyComsumeValue.data>();
        // Only the consumed value changes; entries are counted against it again on the next call
        // to GetConsuemeCanGetRwdNum.
        consumeRwdInfo.consumeValues = data.consumeValues;
    }

    void S_RequestConsumeActivityHandler(NetworkPacket _msg)
    {
        S_RequestConsumeActivity.data data = _msg.GetPacketData<S_RequestConsumeActivity.data>();
        // A failed request, or one without info, changes nothing.
        if (!data.success || data.info == null)
            return;
        for (int i = 0; i < consumeActivityList.Count; i++)
        {
            // The entry with the same id is replaced. An id not already in the list is ignored,
            // not appended.
            if (consumeActivityList[i].id == data.info.id)
            {
                consumeActivityList[i] = data.info;
                return;
            }
        }
    }

    void S_GetConsumeLotteryPanelHandler(NetworkPacket _msg)
    {
        S_GetConsumeLotteryPanel.data data = _msg.GetPacketData<S_GetConsumeLotteryPanel.data>();
        if (data.info != null)
            consumeDrawInfo = data.info;
        // The draw list is rebuilt from every panel reply.
        consumeDrawList = ToDrawItems(data.itemList);
    }

    void S_UpdateConsumeLotteryHandler(NetworkPacket _msg)
    {
        S_UpdateConsumeLottery.data data = _msg.GetPacketData<S_UpdateConsumeLottery.data>();
        if (data.info != null)
            consumeDrawInfo = data.info;
    }

    void S_UpdateConsumeLotteryListHandler(NetworkPacket _msg)
    {
        S_UpdateConsumeLotteryList.data data = _msg.GetPacketData<S_UpdateConsumeLotteryList.data>();
        consumeDrawList = ToDrawItems(data.itemList);
    }

    // ================= rebate store =================

    void S0c2c_RebateStorePanel(NetworkPacket _msg)
    {
        S_RebateStorePanel.data data = _msg.GetPacketData<S_RebateStorePanel.data>();
        // The store info parses the whole reply itself.
        rebateStoreInfo.SetData(data.info);
    }

    // ================= version update reward =================

    public void Send_C0c31_FetchClientUpdateAward(int _rewardID)
    {
        Send(make_C0c31_FetchClientUpdateAward.Make(_rewardID));
    }

    void S0c30_ClientUpdatePanel(NetworkPacket _msg)
    {
        S_ClientUpdatePanel.data data = _msg.GetPacketData<S_ClientUpdatePanel.data>();
        if (data.info != null)
            versionUpdateActInfo = data.info;
        if (data.award != null)
            versionUpdateRwdInfo = ToStageReward(data.award);
        // Listeners hear about the reward state after each panel reply, not only when it changes.
        NotifyVUActivityIcon();
    }

    void S0c32_UpdateClientUpdateAward(NetworkPacket _msg)
    {
        S_UpdateClientUpdateAward.data data = _msg.GetPacketData<S_UpdateClientUpdateAward.data>();
        if (data.award != null)
            versionUpdateRwdInfo = ToStageReward(data.award);
        // An update without an award still notifies, using the last cached status.
        NotifyVUActivityIcon();
    }

    void NotifyVUActivityIcon()
    {
        if (onVUActivityIconEvent != null)
            onVUActivityIconEvent(versionUpdateRwdInfo.status != FetchStatus.AlreadyFetch);
    }

    // ================= exclusive gift (sign prize) =================

    public void Send_C0c53_AcceptSignPrize()
    {
        Send(make_C0c53_AcceptSignPrize.Make());
    }

    void S0c54_SignPrizePannel(NetworkPacket _msg)
    {
        S_SignPrizePannel.data data = _msg.GetPacketData<S_SignPrizePannel.data>();
        // The exclusive gift info fills itself from the whole reply.
        limitGetInfo.SetData(data);
    }

    void S0c53_AcceptSignPrize(NetworkPacket _msg)
    {
        S_AcceptSignPrize.data data = _msg.GetPacketData<S_AcceptSignPrize.data>();
        if (IsOk(data.ret))
            limitGetInfo.status = FetchStatus.FetchStatus_Complete;
    }

    // ================= vip gifts =================

    public void Send_C0c72_FetchVipWelAward()
    {
        Send(make_C0c72_FetchVipWelAward.Make());
    }

    public void Sned_C0c73_FetchVipHorAward()
    {
        Send(make_C0c73_FetchVipHorAward.Make());
    }

    public VipGiftInfo GetWelfareGift(int _vipLevel)
    {
        VipGiftInfo gift;
        welfareAwards.TryGetValue(_vipLevel, out gift);
        return gift;
    }

    public VipGiftInfo GetHonorGift(int _vipLevel)
    {
        VipGiftInfo gift;
        honorAwards.TryGetValue(_vipLevel, out gift);
        return gift;
    }

    void S0c70_FetchVipAwardPanel(NetworkPacket _msg)
    {
        S_FetchVipAwardPanel.data data = _msg.GetPacketData<S_FetchVipAwardPanel.data>();
        // Both gift maps are rebuilt on every panel reply; the info is kept when the reply's is
        // null.
        if (data.info != null)
            vaInfo = data.info;
        welfareAwards.Clear();
        for (int i = 0; i < data.welfareList.Count; i++)
            welfareAwards[data.welfareList[i].vipLevel] = new VipGiftInfo(data.welfareList[i]);
        honorAwards.Clear();
        for (int i = 0; i < data.honorList.Count; i++)
            honorAwards[data.honorList[i].vipLevel] = new VipGiftInfo(data.honorList[i]);
    }

    // ================= level and power competitions =================

    public void Send_OpenLvCompetitionUI()
    {
        Send(make_C1071_OpenLvCompetitionUI.Make());
    }

    public void Send_OpenPowerCompetitionUI()
    {
        Send(make_C1072_OpenPowerCompetitionUI.Make());
    }

    public void Send_LvCompetitionClose()
    {
        Send(make_C4201_LvCompetitionClose.Make());
    }

    public void Send_PowerCompetitionClose()
    {
        Send(make_C4202_PowerCompetitionClose.Make());
    }

    void S1073_CompetitionInfo(NetworkPacket _msg)
    {
        S_CompetitionInfo.data data = _msg.GetPacketData<S_CompetitionInfo.data>();
        // Type 2 fills the power competition; any other type fills the level competition.
        RankActivityInfo info = data.type == 2 ? powerRankInfo : levelRankInfo;
        info.SetData(data);
    }

    // ================= new server seven days, happy seven days =================

    public void Send_ReceiveNewServerRewar(int _awardID)
    {
        Send(make_C0c5b_ReceiveNewServerReward.Make(_awardID));
    }

    public void Send_Server7DaysReward(int _day)
    {
        Send(make_C0c81_Server7DaysReward.Make(_day));
    }

    void S0c5a_NewServerPanel(NetworkPacket _msg)
    {
        S_NewServerPanel.data data = _msg.GetPacketData<S_NewServerPanel.data>();
        if (data.info != null)
            serverSevenDayInfo = data.info;
        // The task list is rebuilt even when the reply's info is null.
        serverSevenDayTask.Clear();
        for (int i = 0; i < data.taskList.Count; i++)
            serverSevenDayTask.Add(new NewServerTaskInfo(data.taskList[i]));
    }

    void S0c80_Server7DaysInfo(NetworkPacket _msg)
    {
        S_Server7DaysInfo.data data = _msg.GetPacketData<S_Server7DaysInfo.data>();
        if (data.info != null)
            sevenDayInfo = data.info;
        sevenDayRewards.Clear();
        // Reward entries are kept as the raw reply data.
        sevenDayRewards.AddRange(data.rewardList);
    }

    // ================= player return =================

    public void Send_C1081_ReturnPlayerActivityInfo()
    {
        Send(make_C1081_ReturnPlayerActivityInfo.Make());
    }

    public void Send_C1082_ReturnPlayerActivityAcceptPrize(int _dayIdx)
    {
        Send(make_C1082_ReturnPlayerActivityAcceptPrize.Make(_dayIdx));
    }

    void S1081_ReturnPlayerActivityInfo(NetworkPacket _msg)
    {
        S_ReturnPlayerActivityInfo.data data = _msg.GetPacketData<S_ReturnPlayerActivityInfo.data>();
        playerReturnName = data.name;
        playerReturnRwdInfoList.Clear();
        for (int i = 0; i < data.awardList.Count; i++)
            playerReturnRwdInfoList[data.awardList[i].dayIdx] = new PlayerReturnRwdInfo(data.awardList[i]);
    }

    void S1082_ReturnPlayerActivityAcceptPrize(NetworkPacket _msg)
    {
        S_ReturnPlayerActivityAcceptPrize.data data = _msg.GetPacketData<S_ReturnPlayerActivityAcceptPrize.data>();
        PlayerReturnRwdInfo info;
        // The day is marked received only on success and only when it is already in the map.
        if (IsOk(data.ret) && playerReturnRwdInfoList.TryGetValue(data.dayIdx, out info))
            info.status = FetchStatus.RECEIVED;
    }

    // ================= festival collect, collect and exchange gifts =================

    public void Send_C1040_FestivalCollect()
    {
        Send(make_C1040_FestivalCollect.Make());
    }

    public void Send_C1041_FestivalCollectRequest(int _collectId)
    {
        Send(make_C1041_FestivalCollectRequest.Make(_collectId));
    }

    void S1040_FestivalCollect(NetworkPacket _msg)
    {
        S_FestivalCollect.data data = _msg.GetPacketData<S_FestivalCollect.data>();
        if (data.info != null)
            fcPannelInfo = data.info;
        // The status list is rebuilt from each of the two replies this handler serves.
        fcStatusInfoList.Clear();
        for (int i = 0; i < data.statusList.Count; i++)
            fcStatusInfoList.Add(new FCStatusInfo(data.statusList[i]));
    }

    void S0c64_CollectExchangePanel(NetworkPacket _msg)
    {
        S_CollectExchangePanel.data data = _msg.GetPacketData<S_CollectExchangePanel.data>();
        if (data.collectInfo != null)
            collectPanelInfo = data.collectInfo;
        // The exchange activity name is overwritten even when the collect info is null.
        exchangeActName = data.exchangeActName;
    }

    // ================= flame gold =================

    public void Send_QueryFlameGoldRank()
    {
        Send(make_C0cbd_QueryFlameGoldRank.Make());
    }

    public void Send_QueryFlameGoldDamageRank()
    {
        Send(make_C0cbb_QueryFlameGoldDamageRank.Make());
    }

    void OnFlameGoldPanel(NetworkPacket _msg)
    {
        S_FlameGoldPanel.data data = _msg.GetPacketData<S_FlameGoldPanel.data>();
        if (data.info != null)
            flameGoldInfo = data.info;
        // Both reward lists are replaced by new objects, and the special reward list is refilled.
        flameGoldRewards = ToRankRewards(data.rankRewards);
        FlameGoldDpsRewards = ToRankRewards(data.dpsRewards);
        flameRewardList.Clear();
        for (int i = 0; i < data.specialRewards.Count; i++)
            flameRewardList.Add(new SpecialRewardInfo(data.specialRewards[i]));
    }

    void OnFlameGoldRank(NetworkPacket _msg)
    {
        S_QueryFlameGoldRank.data data = _msg.GetPacketData<S_QueryFlameGoldRank.data>();
        flameGoldRank = data.rank;
        flameGoldScore = data.score;
        // The player's own rank and score come from the reply, separately from the list.
        flameGoldRankList = ToRankPlayers(data.rankList);
    }

    void OnFlameGoldDpsRank(NetworkPacket _msg)
    {
        S_QueryFlameGoldDamageRank.data data = _msg.GetPacketData<S_QueryFlameGoldDamageRank.data>();
        // Refilled in place, one entry per ranked player.
        flameGoldDpsRankList.Clear();
        for (int i = 0; i < data.rankList.Count; i++)
            flameGoldDpsRankList.Add(new ActivityRankInfo(data.rankList[i]));
    }

    // ================= rich risk ranking =================

    public void Send_C174a_RichRiskRankList()
    {
        Send(make_C174a_RichRiskRankList.Make());
    }

    void S174a_RichRiskRankList(NetworkPacket _msg)
    {
        S_RichRiskRankList.data data = _msg.GetPacketData<S_RichRiskRankList.data>();
        if (data.info != null)
            richriskActInfo = data.info;
        richriskRank = data.rank;
        richriskScore = data.score;
        // Rank list and rewards are new objects on each reply.
        richriskRankList = ToRankPlayers(data.rankList);
        richriskRewards = ToRankRewards(data.rewards);
    }

    // ================= treasure hunt =================

    public void Send_C0c96_QueryTreasureHuntRank()
    {
        Send(make_C0c96_QueryTreasureHuntRank.Make());
    }

    public void Send_C0c97_SubmitTreasureHunt(int _type)
    {
        Send(make_C0c97_SubmitTreasureHunt.Make(_type));
    }

    public void Send_C0c98_FetchHuntNumAward(int _stage)
    {
        Send(make_C0c98_FetchHuntNumAward.Make(_stage));
    }

    void S0c95_TreasureHuntPanel(NetworkPacket _msg)
    {
        S_TreasureHuntPanel.data data = _msg.GetPacketData<S_TreasureHuntPanel.data>();
        // The whole treasure panel parses its reply itself.
        treasurePanelInfo.SetData(data);
    }

    void S0c96_QueryTreasureHuntRank(NetworkPacket _msg)
    {
        S_QueryTreasureHuntRank.data data = _msg.GetPacketData<S_QueryTreasureHuntRank.data>();
        // Only the ranking changes here; the panel info is untouched.
        treasureRankList = ToRankPlayers(data.rankList);
    }

    void S0c97_TreasureHuntSubmit(NetworkPacket _msg)
    {
        S_TreasureHuntSubmit.data data = _msg.GetPacketData<S_TreasureHuntSubmit.data>();
        if (!IsOk(data.ret))
            return;
        // Only a successful hunt updates the free and hunted counts.
        treasurePanelInfo.freeNum = data.freeNum;
        treasurePanelInfo.huntedNum = data.huntNum;
    }

    void S0c9a_UpdateHuntNumAwardStatus(NetworkPacket _msg)
    {
        S_UpdateHuntNumAwardStatus.data data = _msg.GetPacketData<S_UpdateHuntNumAwardStatus.data>();
        // Replaces the hunt-count award states from the reply.
        treasurePanelInfo.SetNumAwards(data.numAwards);
    }

    // ================= group buying =================

    public void Send_C0ca1_GroupBuyingPurchase(int _goodsId, int _num)
    {
        Send(make_C0ca1_GroupBuyingPurchase.Make(_goodsId, _num));
    }

    void S0ca0_GroupBuyingPanel(NetworkPacket _msg)
    {
        S_GroupBuyingPanel.data data = _msg.GetPacketData<S_GroupBuyingPanel.data>();
        // Group-buying info parses the whole reply itself.
        limitGroupBuyInfo.SetData(data);
    }

    // ================= crystal draw =================

    public void Send_C0aac_CrystalDrawPartInfo()
    {
        Send(make_C0cac_CrystalDrawPartInfo.Make());
    }

    public void Send_C0cab_CrystalDraw(bool _isTen)
    {
        Send(make_C0cab_CrystalDraw.Make(_isTen));
    }

    void S0caa_CrystalDrawPanel(NetworkPacket _msg)
    {
        S_CrystalDrawPanel.data data = _msg.GetPacketData<S_CrystalDrawPanel.data>();
        // Serves both reply ids registered for the crystal panel.
        crystalDrawInfo.SetData(data);
    }

    void S0cab_CrystalDraw(NetworkPacket _msg)
    {
        S_CrystalDraw.data data = _msg.GetPacketData<S_CrystalDraw.data>();
        // A successful draw updates only the free draw count.
        if (IsOk(data.ret))
            crystalDrawInfo.freeDrawNum = data.freeNum;
    }

    // ================= fate draw =================

    public void Send_C0cb0_FateDrawInfo()
    {
        Send(make_C0cb0_FateDrawInfo.Make());
    }

    public void Send_C0cad_RequestFateAwardList(long _cardSid, bool _refresh, bool _first)
    {
        Send(make_C0cad_RequestFateAwardList.Make(_cardSid, _refresh, _first));
    }

    public void Send_C0cae_FateDrawCard(int _pos)
    {
        Send(make_C0cae_FateDrawCard.Make(_pos));
    }

    public void Send_C0caf_EndFateDrawCard()
    {
        Send(make_C0caf_EndFateDrawCard.Make());
    }

    void SetFateInfo(FateDrawInfo.data _info)
    {
        // A null info leaves every fate field as it was.
        if (_info == null)
            return;
        currDrawCardSid = _info.cardSid;
        drawNum = _info.drawNum;
        remainDrawNum = _info.remainDrawNum;
        currentRefreshNum = _info.refreshNum;
        luckCardId = _info.luckCardId;
        // New lists are built from the reply, so later reads do not share the packet's lists.
        // fateUniformItems and fateAwards come from the same awardList, so index i names the same
        // award in both.
        fateUniformItems = new List<UniformItem.data>(_info.awardList);
        fateAwards = ToRewardList(_info.awardList);
        fateAwardStatus = new List<int>(_info.awardStatus);
    }

    void S0cb0_FateDrawInfo(NetworkPacket _msg)
    {
        S_FateDrawInfo.data data = _msg.GetPacketData<S_FateDrawInfo.data>();
        // The info reply is applied without a result check, unlike the other fate replies.
        SetFateInfo(data.info);
    }

    void S0cad_RequestFateAwardList(NetworkPacket _msg)
    {
        S_RequestFateAwardList.data data = _msg.GetPacketData<S_RequestFateAwardList.data>();
        // A failed request keeps the previous awards and counts.
        if (IsOk(data.ret))
            SetFateInfo(data.info);
    }

    void S0cae_FateDrawCard(NetworkPacket _msg)
    {
        S_FateDrawCard.data data = _msg.GetPacketData<S_FateDrawCard.data>();
        if (!IsOk(data.ret))
            return;
        SetFateInfo(data.info);
        if (data.award != null)
        {
            // When the reply has no award, the previous luck award stays cached.
            luckAwardUnit = data.award;
            luckAward = ToReward(data.award);
        }
        // Set on every successful draw, even when no award was sent.
        mutiPos = data.mutiPos;
    }

    void S0caf_EndFateDrawCard(NetworkPacket _msg)
    {
        S_EndFateDrawCard.data data = _msg.GetPacketData<S_EndFateDrawCard.data>();
        // Only a successful end applies the final state.
        if (IsOk(data.ret))
            SetFateInfo(data.info);
    }

    // ================= agate, salt equip, sam trade =================

    public void Send_C0cf8_AgateActivityBuy(int _aid)
    {
        Send(make_C0cf8_AgateActivityBuy.Make(_aid));
    }

    public void Send_EN_SaltEquipBuy(int _awardID)
    {
        Send(make_C0cf6_SaltEquipBuy.Make(_awardID));
    }

    void S0cf7_AgateActivityPanel(NetworkPacket _msg)
    {
        S_AgateActivityPanel.data data = _msg.GetPacketData<S_AgateActivityPanel.data>();
        if (data.info != null)
            agatePanel = data.info;
        agateAwardList.Clear();
        // The award list is rebuilt from the reply even when info was null.
        agateAwardList.AddRange(data.awardList);
    }

    void S0cf5_SaltEquipPanel(NetworkPacket _msg)
    {
        S_SaltEquipPanel.data data = _msg.GetPacketData<S_SaltEquipPanel.data>();
        if (data.info != null)
            saltEquipInfo = data.info;
        saltEquipReward.Clear();
        // Filled before the window message is sent, so the window reads the new rewards.
        saltEquipReward.AddRange(data.awardList);
        // The salt equip window refreshes on this message.
        WinMsg.SendMsg(WinMsgType.SATLEQUIPMENTREWARDGET);
    }

    void S0cf9_SamTradePanel(NetworkPacket _msg)
    {
        S_SamTradePanel.data data = _msg.GetPacketData<S_SamTradePanel.data>();
        if (data.info != null)
            samTradeInfo = data.info;
        samTradeRewardList.Clear();
        // The reward list is rebuilt from each panel reply.
        samTradeRewardList.AddRange(data.rewardList);
    }

    // ================= turntable draw =================

    public void Send_C1772_TurnDraw_OneDraw()
    {
        Send(make_C1772_TurnDraw_OneDraw.Make());
    }

    public void Send_C1773_TurnDraw_TenDraw()
    {
        Send(make_C1773_TurnDraw_TenDraw.Make());
    }

    void S1771_TurnDrawPanel(NetworkPacket _msg)
    {
        S_TurnDrawPanel.data data = _msg.GetPacketData<S_TurnDrawPanel.data>();
        // The turntable info parses the whole panel reply itself.
        trunDrowInfo.SetData(data);
    }

    void S1772_TurnDraw_OneDraw(NetworkPacket _msg)
    {
        S_TurnDraw_OneDraw.data data = _msg.GetPacketData<S_TurnDraw_OneDraw.data>();
        if (data.result == GeneralErrorResult.OK)
            trunDrowInfo.lastAid = data.aid;
    }

    void S1773_TurnDraw_TenDraw(NetworkPacket _msg)
    {
        S_TurnDraw_TenDraw.data data = _msg.GetPacketData<S_TurnDraw_TenDraw.data>();
        if (data.result == GeneralErrorResult.OK)
            trunDrowInfo.lastAid = data.lastAid;
    }

    // ================= guild reward =================

    public void Send_C0ee2_BuyGuildReward()
    {
        Send(make_C0ce2_BuyGuildReward.Make());
    }

    void S0ce1_GuildRewardPanel(NetworkPacket _msg)
    {
        S_GuildRewardPanel.data data = _msg.GetPacketData<S_GuildRewardPanel.data>();
        if (data.info != null)
            guildRewardInfo = data.info;
        guildRewards.Clear();
        // Gifts are rebuilt from each panel reply.
        for (int i = 0; i < data.giftList.Count; i++)
            guildRewards.Add(new GuildReward(data.giftList[i]));
    }

    // ================= double drop / challenge, notices, configured gifts =================

    void S0c60_DoubleActivityInfo(NetworkPacket _msg)
    {
        S_DoubleActivityInfo.data data = _msg.GetPacketData<S_DoubleActivityInfo.data>();
        // A null part keeps the cached data, while both open flags always take the reply's values.
        if (data.dropData != null)
            doubleDropData = data.dropData;
        if (data.challengeData != null)
            doubleChallengeData = data.challengeData;
        DoubleDropOpen = data.dropOpen;
        isDoubleChallenge = data.challengeOpen;
    }

    void S0c62_WonderfulActivity(NetworkPacket _msg)
    {
        S_WonderfulActivity.data data = _msg.GetPacketData<S_WonderfulActivity.data>();
        // The notice text is replaced as sent, which may be empty.
        wonderfulContent = data.content;
    }

    public ConfRewardInfo GetConfRewardInfo(int _id)
    {
        ConfRewardInfo info;
        // Returns null for an id no reply has carried since the last Clear.
        confRewards.TryGetValue(_id, out info);
        return info;
    }

    void S0c61_ConfRewardList(NetworkPacket _msg)
    {
        S_ConfRewardList.data data = _msg.GetPacketData<S_ConfRewardList.data>();
        // New entries are added and existing ids overwritten; ids absent from this reply stay
        // cached.
        for (int i = 0; i < data.rewardList.Count; i++)
            confRewards[data.rewardList[i].id] = new ConfRewardInfo(data.rewardList[i]);
    }
}
