using UnityEngine;

/// <summary>
/// Members take implicit numbers in declaration order, so inserting one shifts every later value;
/// append new messages at the end to keep existing senders and listeners agreed.
/// </summary>
public enum WinMsgType
{
	None,
	/// <summary>
	/// 选牌页面牌发生变化(参数为：Card)
	/// </summary>
	CardChanged,
	/// <summary>
	/// 更新小红点系统的邮箱数量
	/// </summary>
	UpdateMailCount,
	/// <summary>
	/// 更新小红点系统的任务可领奖数量
	/// </summary>
	UpdateTaskCount,
	/// <summary>
	/// 更新好友领取数量
	/// </summary>
	UpdateFriendGive,
	/// <summary>
	/// 更新可送好友
	/// </summary>
	UpdateSendToFriend,
	/// <summary>
	/// 更新好友页签数
	/// </summary>
	UpdateFriendReq,
	/// <summary>
	/// 选择关卡
	/// </summary>
	LevelSelect,
	/// <summary>
	/// 关闭窗口
	/// </summary>
	WindowClose,
	/// <summary>
	/// 重试逻辑
	/// </summary>
	RetrySession,
	/// <summary>
	/// 更新小红点的符石背包数量
	/// </summary>
	UpdateRuneCount,
	/// <summary>
	/// 更新通用红点接口
	/// </summary>
	UpdateUniformItem,
	/// <summary>
	/// 更新小红点的关卡数量
	/// </summary>
	UpdateLevelInfo,
	/// <summary>
	/// 更新小红点的卡片未收集奖励
	/// </summary>
	UpdateCardManual,
	/// <summary>
	/// 更新小红点的活动领取数量
	/// </summary>
	UpdateActivityCount,
	/// <summary>
	/// 更新众神小径领取数量
	/// </summary>
	UpdateChallengeCount,
	/// <summary>
	/// 更新Boss等级关卡
	/// </summary>
	UpdateBossLevel,
	/// <summary>
	/// 更新loading进度
	/// </summary>
	UpdateLoadingProgress,
	/// <summary>
	/// 更新卡组
	/// </summary>
	UpdateCardTeam,
	/// <summary>
	/// 世界boss增加了buff
	/// </summary>
	UpdateWorldBossBuff,
	/// <summary>
	/// 更新公会成员数目
	/// </summary>
	UpdateGuildMemberCount,
	/// <summary>
	/// 发生刷新验证，需要清除数据
	/// </summary>
	UpdateRefdataVersion,
	/// <summary>
	/// 更新好友名字
	/// </summary>
	UpdateFriendName,
	/// <summary>
	/// 更新好友动态红点
	/// </summary>
	UpdateFriendActionRemind,
	/// <summary>
	/// 应用程序暂停（如收到短信）
	/// </summary>
	ApplicationPauseFalse,
	/// <summary>
	/// 为了保持数据的正确性，我们统一刷新通知，不要取value
	/// </summary>
	DailyRefreshValueChanged,
	/// <summary>
	/// 选择芯片
	/// </summary>
	SelectChipToMelt,//用来制作假数据

    /// <summary>
    /// The preceding summary belongs to SelectChipToMelt alone; items from here on describe
    /// themselves with trailing comments or not at all.
    /// </summary>
    ShopMarketUpdate,//商店里的特价商品改变

	UpdateChampionshipEntry,

    OnCheckChampionExistReward, // 战力争霸 王者奖励不为0 红点显示

	/// <summary>
	/// 公会战比赛圈
	/// </summary>
	GuildWarScale,

	/// <summary>
	/// 清除玩家缓存
	/// </summary>
	ClearPlayerCache,//{0:玩家guid}

	UpdateHappySeven,
	
	UpdateFateHero,
    /// <summary>
    /// 统一显示tip
    /// </summary>
    ShowMessage,

    GetMutiReward,

    GetReward,
    
    GetCombineReward,

    OpenAndRecordAllOpen,

    PopupItemNotEnough,

    PopupItemOutLimit,

    PopupItemProduce,

    ForceOpenWindow,

    UpdateExchangeState,
	
	OpenNpcGuideWindow,

    EnUpdateExchangeRedTagState,
	
	CardListCountChanged,

	ArmoryEnRefreshReward,

	Server7DaysGetReward,

	ForceCloseWindow,

    SignetActivationAttr,

    GemSetting,

	OpenGuide,

	/// <summary>
	/// Unlike ForceOpenWindow, this request carries a structure describing the window to open.
	/// </summary>
	OpenWindow,	//< 通用附带结构信息的打开窗口请求

	SingetChanged,//印记页面前往副本角标需要调这个取消的

	EnterGameQQWindow,//进入游戏前 QQ微信充值页面

	GetTencentPayBalance,//预留给前面那个界面查询余额使用的 

	GetSeverListFromThirdPlatForm,

	LogoutCallBack,	

	/// <summary>
	/// Quality is set on the login screen once the guide is enabled and restored after logout.
	/// </summary>
	SetQualityLevel,//开启引导后，需要在登录界面设置引导设定画质，注销后恢复

	LoadStage,//登录页面负载面板

	onTDMineInvite,	//< 收到邀请，刷新主界面角标

	TDMineGoDefend,	//< 改变本地配置，通知塔防挖矿改为直接前往防守，不显示弹窗

    GetFacebookIDCallBack,

    GetfacebookShareReward,

	USClearAccount,

	CardLightenSkill,

	ReachLevel,

    GuideGroupEnd, // 卡牌img引导前置小组引导已结束

    FirstIntoGame,//第一次进游戏
    //BOSS 关卡界面 是否死亡
    BossLevelFailed,
    //BOSS 关卡界面 是否死亡
    BossLevelWin,

    GetEvolveStone,

	OpenFriendsWindow,

	LevelFailed,

    UpgradeSkill,

	EnterBossAppear,
	GuideBossLevel,

	EnterNewSystem,

    OpenVipUpgrade,

	//cardschool guide
	GuideBegin,
	/// <summary>
	/// Names from GuideBegin through GuideMobDie drive the card school tutorial steps.
	/// </summary>
	GuideAutoBattle,
	GuideEnergyFull,
	GuideBloodBall,
	GuideEneryBall,
	GuideSelectMob,

	GuideMobDie,
	//skill
	BossSkill,
	MobSkill,
	
    /// <summary>
    /// The Focus messages point the guide at a given UI element.
    /// </summary>
    WindowOpen,
    FocusCard,
    FocusGroup,
    FocusButton,
    FocusTask,
    FocusAchieve,
    FocusDaily,
    SendProto,
    FocusSkill,
    BeginCombat,
    MeetBoss,
    EndCombat,
    SetStoryData,
        GuideEnd,
        ReceiveProto,
	UnlockEffectEnd,

	/// <summary>
	/// The Process messages report loading stages to the loading screen.
	/// </summary>
	ProcessLoad_AB,
	ProcessLoad_Local,
	ProcessDownLoad,
	ProcessLoad_Refdata,
	UpdateLoadingTip,
    UpdateRecordState,
    UpdataGuardianInfo,
    UnLockPuzzleLint,
    //KaKao
    UpdateKaKaoFriendInfo,
    UpdataKaKaoOneKeySendButton,
    UpdataKakaoOnReceiveAllFriendGift,
    UpdataKakaoOnReceiveFriendGift,
    UpdataKakaoOnRefreshGivePhysicalNum,
    UpdataKakaoOnFriendListRefresh,
    UpdataKakaoOnRefreshReward,
    OnGetPlayerInfo,
    Achieve_Reward,
    ActiveShow,
    AlignWindow,
    BOSSAPPEAR_MAINWINDOWEND,
    BattleCanMove,
    Boss,
    CARDTEAM_CHANGE_VIEW,
    CLAME_REWARD,
    CLAMJINJI_REWARD,
    CLIENT_PLAY_ANIMATE,
    CLOSE_WINDOW,
    CallBossSkillBoard,
    CardNotEnough,
    Card_Enter,
    CasualUnlockFunction,
    ChangeUIState,
    CheckUnlockValue,
    CloseAward,
    CombatWindow_AutoBattle_GuideOpen,
    CombatWindow_ShowBossComeBulletEffect,
    CombatWindow_ShowPresenter,
    Combat_Skill_Max_Energy,
    CutDownTimeOver,
    DailyRefresh,
    DailyRefreshValueUpdate,
    EXPLORE_HEROLEVELUP,
    EXPLORE_RANDOMTASK,
    EquipRedDotWindow,
    FUNCTION_UNLOCK,
    FinishUiUnlock,
    FinishUnlockFunction,
    FocusOther,
    Function_Unlcok_Check_Icon,
    GEM_UPGRADE_EFFECT_END,
    GUIDESCENARIO,
    GUIDE_BEGINPROTOCOL,
    GUIDE_FINISH,
    GUIDE_FOCUS_WINDOW,
    GUIDE_FORCE,
    GUIDE_SKILL,
    GUIDE_STEP_FINISH,
    Guide,
    GuideSkillTarget,
    GuideTrigger,
    Guide_SetCutDownTime,
    GuildPlayerInfo,
    HERO_COPYFINISH,
    HIDE_RED_NORMAL_TEAM_WINDOW_SHOW_RESOURCE_BAR,
    HandleMaskInfo,
    LEVEL_TIP,
    LogAdventureGetCard,
    MAIN_TASK_RENEW,
    M_WC1319_KAKAO_INVITE_REWARD_LIST,
    M_WS1315_KAKAO_INVITE_INFO,
    OBTAIN_GOODS,
    OPENUNLOCKFUNCTION,
    OPEN_WINDOW,
    OnNewFunctionUnlock,
    OnNextGuideEvent,
    OpenFunctionWindow,
    PLAYER_ATTRIBUTE_CHANGE,
    PLOT_OVER,
    RECEIVE_FIRSTGUIDE,
    REDPOINT_UPDATE,
    RICKSHAW_PICTURE_EVENT,
    RISK_LEVEL_CHANGE_SCENE,
    ReceiveLvReward,
    Reflesh,
    RefrashFuncAnim,
    RefreshFuncBtnList,
    RefreshPlayerInfo,
    RemoveCache,
    SATLEQUIPMENTREWARDGET,
    SELECT_ABILITY,
    SETUNLOCKSTATE,
    SHOW_NPC,
    START_GUIDE_REWARD,
    SelectUnlockFunction,
    ShowFloat,
    ShowRewardItems,
    TaskGoBtnClicked,
    TextRiseUp,
    TopEquip,
    TopSceneWindow,
    Tutorial_Listen_Trigger,
    UNLOCK_FUNCTION_OPEN,
    UnlockFunction,
    UnlockStateUpdate,
    UpdateFriendList,
    UpdateLabelRedPoint,
    UpdatePackageGoods,
    UpdateRedPoint,
    UpdateTips,
    VIP_LEV_UP_DIALOG_CLOSED,
    W2W_ChangeGuildTDInviteUIState,
    W2W_ShowTeamCardDetailInfo,
    WINDOW_CREATE,
    WINDOW_DESTORY,
    WIN_GPE_VIP_INFO_CHANGE,
    WMT_Tutorial_Open,
    WM_Achivement,
    WM_ChampionshipReward,
    WM_Friend,
    WM_Guide,
    WM_UnlockFunction,
    WORLDBOSS_INSPIRING,
    Wait,
    WinMsgType_RefreshActiveSkill,
    WinMsg_UpdateTip,
    cardLevelUp,
    eMsgType_EquipShare,
    eMsgType_ItemNoEnough,
    eMsgType_PrizeTypeNoEnough,
    guideInitCardSlot,
    // The reward window's message (a list of rewards shown in GetRewardWindow) as the guild welfare
    // box and the ranking prizes send it.
    ShowRewards = GetReward,
    // The honor arena's like and rank prize.
    ShowReceivedReward = GetReward,
    // The daily counters' change as DailyRefreshValueMgr sends it; the element window listens under the first name.
    DailyChalengeCountUpdate = DailyRefreshValueChanged,
    // The window-open request as the refining window sends it for the red equipment window.
    MiniBagShow = OpenWindow,
    // The championship's changes as ChampionshipMgr sends them; the city's button, its reward tag and the handed-over
    // fights' log listen under the first names.
    UpdateChampionshipMainLine = UpdateChampionshipEntry,
    UpdateChampionshipReward = WM_ChampionshipReward,
    // The mails' rewards taken together, as the mail manager sends them.
    MailPickAll = GetCombineReward,
    // The chip count picked in the count picker, as it sends it; the melt tab listens under the first name.
    SELECT_NUM = SelectChipToMelt,
}
