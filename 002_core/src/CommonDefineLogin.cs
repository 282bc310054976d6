/*
 * Declares the enums shared by the login, payment statistics and third-party SDK code. These cover
 * charge kinds, whether to call the SDK login again, platform channel IDs grouped into numeric
 * region ranges, the display language and custom platform config calls.
 */
using UnityEngine;

/// <summary>
/// 统计SDK充值枚举
/// </summary>
public enum ChargeType
{
    /// <summary>
    /// Members are numbered implicitly from 0, so the default value is eCT_Gold rather than
    /// eCT_None, which is 3.
    /// </summary>
    eCT_Gold,
    eCT_Crystal,
    eCT_FirstRecharge,
    eCT_None,
}

/// <summary>
/// 是否需成功则调用SDK重新登录的枚举
/// </summary>
public enum LoginStyle 
{
    /// <summary>
    /// 客户端默认标识，客户端不需要主动调起SDK 重新登录。
    /// </summary>
    NONE,
    /// <summary>
    /// 客户端服务端登录均成功（非客户端超时）最好调起SDK 重登。
    /// </summary>
    ReloginSDK,
    // The login after a logout: from the player window's logout a normal login; after the SDK's logout an SDK re-login.
    Logined = NONE,
    Normal = NONE,
    /// <summary>
    /// ReLogin and Fast share value 1 with ReloginSDK, as Logined and Normal share 0 with NONE. A
    /// switch cannot give the aliases separate cases, and ToString on a shared value can return any
    /// one of its names.
    /// </summary>
    ReLogin = ReloginSDK,
    Fast = ReloginSDK,
}

/// <summary>
/// Each region sits between its X_REGION marker (a multiple of 1000) and its X_END marker (that
/// value plus 999). A channel's region can therefore be found by a range check, for example
/// KRGoogleForAndroid = 2002 lies in ko_KR_REGION 2000..ko_KR_END 2999. REGION_DURATION equals that
/// 999 span.
/// </summary>
public enum ThirdPlatformAccessType
{
    /// <summary>
    /// None = 0 lies below every region range.
    /// </summary>
    None                    = 0,
    REGION_DURATION			= 999,
	zh_CN_REGION			= 1000,
	//zh_CN
	PPHelperForIOS			= 1001,
    ND91HelperForIOS		= 1002,
    KuaiYongForIOS			= 1003,
    TongBuTuiForIOS			= 1004,
    XYHelperForIOS			= 1005,
    XYHelperNewForIOS		= 1006,
    AiSiHelperForIOS		= 1007,
    IToolsForIOS			= 1008,
    HaiMaForIOS				= 1009,
    ChangXiangHelperForIOS	= 1010,
    DownJoyForIOS			= 1011,
    CXYueYuForIOS			= 1012,
    CXYueYuNBForIOS			= 1013,
    CXYueYuBDForIOS			= 1014,
    CXYueYuDDForIOS			= 1015,
    You49ForIOS				= 1016,
    IAppleForIOS			= 1017,

    UCForAndroid			= 1018,
    XiaoMiForAndroid		= 1019,
    SY360ZFForAndroid		= 1020,
    SY360HFForAndroid		= 1021,
    TencentForAndroid		= 1022,
    DownJoyForAndroid		= 1023,
    BaiDuForAndroid			= 1024,
    OPPOForAndroid			= 1025,
    WanDouJiaForAndroid		= 1026,
    AnZhiForAndroid			= 1027,
    YiWanForAndroid			= 1028,
    HuaWeiForAndroid		= 1029,
    VIVOForAndroid			= 1030,
    LenovoForAndroid		= 1031,
    CoolPadForAndroid		= 1032,
    JinLiForAndroid			= 1033,
    MeiZuSY37ForAndroid		= 1034,
    MeiZuNewForAndroid		= 1035,
    PPSForAndroid			= 1036,
    PPTVForAndroid			= 1037,
    You49ForAndroid			= 1038,
    MuZhiWanForAndroid		= 1039,
    M4399ForAndroid			= 1040,
    YouKuForAndroid			= 1041,
    SouGouForAndroid		= 1042,
    OuWanForAndroid			= 1043,
    GFanForAndroid			= 1044,
    LinYouForAndroid		= 1045,
    AiYouXiForAndroid		= 1046,
    BaoFengForAndroid		= 1047,
    HTCForAndroid           = 1048,
    MMYForAndroid           = 1049,
    CXForAndroid            = 1050,
    SanXingForAndroid       = 1051,

    /// <summary>
    /// KugoForAndroid = 1052 is still inside the zh_CN range, which closes at 1999.
    /// </summary>
    KugoForAndroid			= 1052,

	zh_CN_END				= 1999,

	// ko_KR
	ko_KR_REGION			= 2000,
	KRTStoreForAndroid		= 2001,
	KRGoogleForAndroid		= 2002,
    KRNaverForAndroid		= 2003,
    KRKaKaoGPForAndroid		= 2004,
    KRKaKaoNVForAndroid		= 2005,
    KRKaKaoTSForAndroid		= 2006,
	ko_KR_END				= 2999,

    // jp_JP
    jp_JP_REGION			= 3000,
    JPAppStoreForIOS		= 3001,
    JPForAndroid			= 3002,
    jp_JP_END				= 3999,
	
	// zh_TW
	zh_TW_REGION			= 4000,
	TWlemonForIOS			= 4001,
	TWLemonAPKForAndroid	= 4002,
	TWGoogleForAndroid		= 4003,
	TWGoogleOBForAndroid	= 4004,
	zh_TW_END				= 4999,
	
	// en_US
	en_EN_REGION			= 5000,
	WesternForIOS			= 5001,
	SuperSDKForAndroid		= 5002,
	en_EN_END				= 5999,
	
	// vn_VI
	vn_VI_REGION			= 6000,
	VNGoogleForAndroid		= 6001,
	VNAppStoreForIOS		= 6002,
	vn_VI_END				= 6999,
	
	// ru_RU
    ru_RU_REGION			= 7000,
    RUMJForAndroid			= 7001,
    RUGoogleForAndroid		= 7002,
    RUGoogleBBSForAndroid   = 7003,
    RUYanDexForAndroid		= 7004,
    RUAppStoreForIOS		= 7005,
    ru_RU_END				= 7999,
	
	//th_TH
    th_TH_REGION			= 8000,
    THLemonForIOS			= 8001,
    THGoogleForAndroid		= 8002,
	th_TH_END				= 8999,

    //chinese Android
    xmt_CN_REGION           = 9000,
    THJTForAndroid          = 9001,
    XMAppStoreForIOS        = 9002,
    /// <summary>
    /// Members after this marker are numbered implicitly from 10000, DeMo through YunVa as
    /// 10000..10008, so they fall outside every region range. Inserting a member here shifts the
    /// values of those after it.
    /// </summary>
    xmt_CN__END             = 9999,
    DeMo,
    Jp,
    RU,
    THIRDPLATFORM_ACCESS_GLOBAL_FULI,
    THIRDPLATFORM_ACCESS_VALNONEX_KOREA,
    THIRDPLATFORM_ACCESS_YUNVA,
    TPAT_FACEBOOK,
    TPAT_RENMERIA_JAPAN,
    /// <summary>
    /// YunVa (10008) and THIRDPLATFORM_ACCESS_YUNVA (10005) are distinct values.
    /// </summary>
    YunVa,
}

/// <summary>
/// 显示语言
/// </summary>
public enum Language
{
    /// <summary>
    /// Numbering starts at 1, so default(Language), which is 0, matches no named member.
    /// </summary>
    enUS = 1,			// 英语
	zhCN = 2,			// 中文
	jaJP = 3,			// 日语
}

/// <summary>
/// 自定义的第三方平台接口类型
/// </summary>
public enum ThirdPlatformConfigType
{
	/// <summary>
	/// Values follow declaration order from 0, so inserting a member renumbers every later one.
	/// </summary>
	GetGoogleOBBPath,
	GetDownloaderOBBProgressInfo,
	onGooglePayCallBack,
	on360LoginCallBack,
}
