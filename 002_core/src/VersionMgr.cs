/*
 * Holds the client's release-specific switches and its server time sync. SetValue fills dozens of
 * public bool flags by mapping lowercase keys either to RefVersionFeatures entries for the
 * detected language or to the versionconstant table parsed from supplied text. In that table,
 * version-prefixed and platform-prefixed keys override the plain key. SetAllValue applies the
 * language table and then whatever remote table is loaded, and InitVersionConstant loads a remote
 * table and reapplies it. InitServerTime stores the server clock and the client tick count at
 * sync, and Now and serverNow extrapolate from these.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 版本功能功能 用于管理对应需求增加增加的功能控制
/// </summary>
public class VersionMgr : PluginSingleton<VersionMgr>
{
    public bool isNewVersionFirstTime; // 是否第一次安装
    public bool versionSuccess; //语言表和要求是否相符
    public bool assetVersionSuccess = true; //资源版本是否相符
    public string serverAssetVersion = string.Empty;
    /// <summary>
    /// Lowercased and wrapped in brackets to form platform override keys in SetOneValue. With the
    /// default value, the lookup is "[none]" followed by the key.
    /// </summary>
    public string nameThirdPlatformAccessType = "None";
    public List<RefAssetVersion> needUpdateList = new List<RefAssetVersion>();
    public int assetBundleTxtVersion;
    /// <summary>
    /// Fixed at the value received in InitServerTime and never advanced here; the present time
    /// comes from Now or serverNow.
    /// </summary>
    public long serverTime; //当前发包服务器时间 1970毫秒
    public DateTime openServer; // 开服时间
    /// <summary>
    /// Used by SetOneValue to build "[localVersion]key" override lookups. While it is still null,
    /// string.Format turns the prefix into an empty pair of brackets.
    /// </summary>
    public string localVersion; //本地版本号
    /// <summary>
    /// Measured in 100 ns file-time ticks from ToFileTimeUtc, not in milliseconds, so Now and
    /// serverNow multiply tick differences by 0.0001 before adding them.
    /// </summary>
    private long syncServerTime; //强制与服务器同步时的时间
	public bool supportShare;
    public bool supportWeRec;
    public bool suppportVoice = true;

    //特效效果
    public string closeEffectKey = "LocalCloseEffectKey";
    /// <summary>
    /// Reloaded from LocalSave under closeEffectKey each time InitVersionConstant runs.
    /// </summary>
    public bool localCloseEffect;

    //录音录屏
    public string closeWeRecKey = "LocalCloseWeRecKey";
    /// <summary>
    /// Also loaded in InitVersionConstant. A device with no saved value is first seeded with the
    /// opposite of QualitySetting's IsHighHardware, so hardware that is not high starts with this
    /// flag set.
    /// </summary>
    public bool localCloseWeRec;

    /// <summary>
    /// 是否正在录制中
    /// </summary>
    bool _isRecording = false;

    /// <summary>
    /// The setter sends UpdateRecordState on every assignment, even one that leaves the value
    /// unchanged.
    /// </summary>
    public bool isRecording
    {
        get
        {
            return _isRecording;
        }
        set
        {
            _isRecording = value;
            WinMsg.SendMsg(WinMsgType.UpdateRecordState);
        }
    }


    public DateTime ServerTime
    {
        get
        {
            // Converts the stored server timestamp, so the result stays at the moment of the last
            // sync.
            return TimeUtil.FromUTC(serverTime);
        }
    }

    /// <summary>
    /// 当前时间（与服务器同步后的当前时间）
    /// </summary>
    public DateTime Now
    {
        get
        {
            // Adds the client time elapsed since sync to the server timestamp. File-time ticks are
            // 100 ns, so multiplying by 0.0001 yields milliseconds: 50,000,000 ticks (5 s) become
            // 5,000 ms. Before InitServerTime runs, syncServerTime is 0 and the sum has no
            // meaning.
            return TimeUtil.FromUTC(serverTime + (long)((DateTime.Now.ToFileTimeUtc() - syncServerTime) * 0.0001f));
        }
    }

    public DateTime serverNow
    {
        get
        {
            // Uses the same extrapolated millisecond value as Now but converts it with
            // FromUTCByTimeZone instead of FromUTC.
            return TimeUtil.FromUTCByTimeZone(serverTime + (long)((DateTime.Now.ToFileTimeUtc() - syncServerTime) * 0.0001f));
        }
    }

    /// <summary>
    /// Set by InitServerTime from TimeUtil.timeZoneOffset divided by 1000 and then by 3600, which
    /// treats the offset as milliseconds and yields hours; for example, 28,800,000 becomes 8.
    /// </summary>
    public double timeZone;
    /// <summary>
    /// 初始化客户端与服务器之间时间差
    /// </summary>
    /// <param name="data"></param>
    public void InitServerTime(c2g.S_ServerVersion.data data)
    {
        serverTime = data.time;
        TimeUtil.dstOffset = data.dstOffset;
        TimeUtil.timeZoneOffset = data.timezoneRawOffset;
        // Client milliseconds since the Unix epoch, computed as local now minus the epoch
        // converted to local time.
        var nowOffset = (long)DateTime.Now.Subtract(TimeZone.CurrentTimeZone.ToLocalTime(TimeUtil.dt_1970)).TotalMilliseconds;
        // Positive when the client clock is ahead: a client at 1,000,500 ms against a server at
        // 1,000,000 ms gives 500.
        var utcOffset = nowOffset - data.time;
        TimeUtil.timeOffset = utcOffset;
        // openServer arrives in seconds and is multiplied by 1000 to match the millisecond
        // timestamps that serverTime passes to FromUTC.
        openServer = TimeUtil.FromUTC(data.openServer * 1000L);
        // Paired with serverTime above; Now and serverNow measure elapsed client time from this
        // tick count.
        syncServerTime = DateTime.Now.ToFileTimeUtc();
        timeZone = TimeUtil.timeZoneOffset / 1000L / 3600L;
    }

    public ENUM_LANGUAGE GetLanguage()
    {
        // Returns the enum's default value until SetLanguageByLocalValue finds a language whose
        // nation flag is set.
        return language;
    }

    public bool CanOpenFriendLeader
    {
        get
        {
            // True only when the openfriendleader switch from SetValue is on and the level check
            // in UnlockFunctionMgr.IsReadyOrUnlock passes. That check itself answers true when
            // FriendLeader has no unlock data.
            return PluginSingleton<VersionMgr>.Instance.openFriendLeader && PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.FriendLeader, false);
        }
    }

    //是否开启免费世界聊天
    public bool openFreeWorldChat;

    //是否开启VIP个性化界面
    public bool openVipView;

    //是否开启扫荡
    public bool openSweep;

    //是否开启好友队长
    public bool openFriendLeader;

    //是否开启召唤好友
    public bool openCallFriend;

    //是否开启工会
    public bool openGuild;

    //是否开启首冲活动
    public bool oenFirstBuy;

    //是否开启礼包
    public bool openExchangeCode;

    //是否开启随机名
    public bool openRandomName;

    //是否开启聊天
    public bool openPrivateChatFlag;

    public bool openGuildChatFlag;

    public bool openWorldChatFlag;

    /// <summary>
    /// Written only by SetLanguageByLocalValue. SetOneValue's local path reads features for this
    /// language.
    /// </summary>
    private ENUM_LANGUAGE language;
    /// <summary>
    /// Raw text last passed to InitVersionConstant, kept exactly as received.
    /// </summary>
    public string strVersionconstant;

    //是否额外显示符魂名称
    public bool cardQualityName;

    //是否符合特殊词处理
    public bool dealSpecialWord;

    //是否显示成长界面
    public bool viewGrowthValue;

    //稀有传说卡 觉醒2个上限，觉醒2后要加1级传说卡上限
	public bool cardrarelegendadd1level;

    //快速登录
    public bool fastLogin;

    //月卡领取按钮状态特效提示
    public bool divRedPointEffect;

    //购买第二档月卡提示
    public bool firstBuyTips;

    //启用应用商店评分功能
    public bool openAppstoreScore;

    //提示玩家前往AppStore留下评论
    public bool tipsWriteComment;

    //是否是英文空间
    public bool enSpace;

    //战斗胜利后 显示再来一次按钮
    public bool battleWinAddButton;

    public bool openAutoBattle;     
    //安卓本地推送
    public bool androidLocalPush;

	public bool krPopupGift;   

    //使用最大档的突破节点
    public bool openMaxStarAight;
	//vip解锁自动战斗
	public bool vipopenautobattle;
    //是否日期格式要根据本地语言的国家语言，如类似de的欧洲国家是2009.11.11格式要中间加点
    public bool europeandateformat;

	public bool showkokrrightprotect;

    public bool enSandBox;

    public bool krCsWindows;

	public bool enCardSkillPoint;

    public bool opengcm;

    public bool thirdplatformserverlist;
    public bool thirdplatformserverlisttest;

    public bool accuratecontrastversion;
    public bool onlybigversion;

    public bool morethantworeward;

    public bool enRoleName15Char;

    public bool jpMailHelp;

    public bool openhelp;

    public bool jpBuyHelp;

    public bool jpRemainTimeAddString;

    public bool jpFriendActionRemind;

    public bool jpElement;
    
    public bool jpHelpSys;

    public bool openChangeLeader;

    public bool jpTurnToLimitDiv;

    /// <summary>
    /// Starts true. A remote lookup that misses the usetimestampcheck key leaves it untouched, so
    /// it stays true unless a table entry says otherwise.
    /// </summary>
    public bool useTimestampCheck = true;

    public bool severNumberShowInShortType;

    public bool openbattlechat;

    public bool krRebateShowType;

    public bool jpCloseWallPaperInfo;

    public bool jpArenaRank;

    public bool jpElementDraw;

    public bool jpWorldChannel;

    public bool jpMagicDrawRewardBtn;

    public bool cancelVersionCheck;

    public bool jpShowFlameGoldDpsRank;

    public bool enUseSeverTime;

    public bool addDateSpace;
    //jp版本天魔渡来清除活动开服时间前的记录
    public bool jpElementRank;

    public bool krShowOneKeySendAndRecv;

    public bool krNofriendTip;

    public bool openMainFriendLeader;

    public bool jpMagicDraw;

    //水晶抽卡池是否开放，不开放则不显示已开放及限定抽卡池，以及不显示水晶抽卡池已开放任务
    public bool crystalDrawPondOpen=true;

    public bool doNotCleanCache;

    public bool jpVipViewClose;

    //编辑器中使用 nd 版本的资源
    public bool useNDResource;

    //关闭云娃语音
    public bool closeYunvaVoice;

    //关闭录屏接口
    public bool closeWeRec;

    //低配机录屏配置关闭
    public bool closeLowWeRec;

    //关闭分享
    public bool closeShareWX;

	//属性计算系数调整
	public bool amountAdjustment;

    //俄语快速登陆名字显示
    public bool ruFastLoginPlatformName;

    //日语快速登陆名字显示
    public bool jpFastLoginPlatformName;

    public bool twActivityCheck;

	public bool globalTimeFormat;

    public bool openAutoCloseEffect;

    public bool enFaceBook;

    /// <summary>
    /// Whether the cheat check uses the Facebook release's settings (CheckCheatMgr): true in a
    /// release with Facebook.
    /// </summary>
    public static bool hasFBCheckCheat
    {
        // Reads the instance field that SetValue fills from the enfacebook key, so it reflects the
        // last table applied.
        get { return PluginSingleton<VersionMgr>.Instance.enFaceBook; }
    }

    public bool enFacebookFriend;

    public bool useServerTimeOffset;

    public bool enSpecialDivLegendCardShowOne;

	public bool assetversionMultiPackage;

	public bool enUiPriceShowByRefdata;

    public bool enRechargeEffect;

    public bool enCardManualShowWestern;

    public bool enUrlDownLoadIpAndCountry;
    
    public bool faceBookAnalysisAtFour;

    public bool closeHttpDownLoad;

    public bool krKaKao;

    public bool ruCancellationAccount;

    public bool krServerIDShowType;

    public bool enActNotice;

    public bool jpRandomShowCommendServer;

    public bool biAndroidAdId;
    
    public bool openContentTooLong;

    public bool notificationSetting;

    public bool ruSpaceReplace;

    public bool ruForceCloseBeforeGameNotice;

    public bool ruLocalTimeShow;

    public bool fateDescriptionSymbol;

    /// <summary>
    /// 欧美版 档位提示 因妖力减半 造成不同的文字
    /// </summary>
    public bool enElementBossDamageFactor;

    public bool enRchargerAndConsumeDraw;


    public bool enSecretShopType;

    public bool enHappySevenDayShop;

    public bool addUISpace;

    public bool enCloseSkyArenaSweep;

    public bool enOpenChanting;

    public bool enActivityTowerBossImmunity;

    public bool enCardTeamCheckError;

    public bool enSuperRebreak;

    public bool arabicCloseGuardian;

    public bool ruChatIgnoreKeyWord;

    public bool ruUIChange;

    public bool ruPlural;

    public bool dateMonthChange;

    public bool ruClosePushBtn;

    public bool ruAllDayChampion;

    public bool closeErrorLogSend;


    /// <summary>
    /// 为true 的时候 检查远程配置 为false 的时候 检查本地语言包配置
    /// </summary>
    /// <param name="isRemoteValue"></param>
    private void SetValue(bool isRemoteValue)
    {
        // Each line pairs a table key with a field. On the remote path a field changes only when
        // its key is found, so otherwise its earlier value stands, whether from a field
        // initializer or the preceding local pass. The remote lookup uses the dictionary's default
        // ordinal comparer, so table keys must match these spellings exactly, case included.
        SetOneValue(isRemoteValue, "worldchannelisfree", ref openFreeWorldChat);
        SetOneValue(isRemoteValue, "openvipview", ref openVipView);
        SetOneValue(isRemoteValue, "opensweep", ref openSweep);
        SetOneValue(isRemoteValue, "openfriendleader", ref openFriendLeader);
        SetOneValue(isRemoteValue, "opencallfriend", ref openCallFriend);
        SetOneValue(isRemoteValue, "openguild", ref openGuild);
        SetOneValue(isRemoteValue, "showfirstbuybtn", ref oenFirstBuy);
        SetOneValue(isRemoteValue, "showexchangecodebtn", ref openExchangeCode);
        SetOneValue(isRemoteValue, "randomrolename", ref openRandomName);
        SetOneValue(isRemoteValue, "privatechatflag", ref openPrivateChatFlag);
        SetOneValue(isRemoteValue, "worldchatflag", ref openWorldChatFlag);
        SetOneValue(isRemoteValue, "guildchatflag", ref openGuildChatFlag);
        SetOneValue(isRemoteValue, "cardqualityname", ref cardQualityName);
        SetOneValue(isRemoteValue, "dealspecialword", ref dealSpecialWord);
        SetOneValue(isRemoteValue, "viewgrowthvalue", ref viewGrowthValue);
		SetOneValue(isRemoteValue, "cardrarelegendadd1level", ref cardrarelegendadd1level);
        SetOneValue(isRemoteValue, "fastlogin", ref fastLogin);
        SetOneValue(isRemoteValue, "divredpointeffect", ref divRedPointEffect);
        SetOneValue(isRemoteValue, "firstbuytips", ref firstBuyTips);
        SetOneValue(isRemoteValue, "openappstorescore", ref openAppstoreScore);
        SetOneValue(isRemoteValue, "tipswritecomment", ref tipsWriteComment);
        SetOneValue(isRemoteValue, "enspace", ref enSpace);
        SetOneValue(isRemoteValue, "battlewinaddbutton", ref battleWinAddButton);
        SetOneValue(isRemoteValue, "openautobattle", ref openAutoBattle);
        SetOneValue(isRemoteValue, "androidlocalpush", ref androidLocalPush);
        SetOneValue(isRemoteValue, "kr_popup_gift", ref krPopupGift);
        SetOneValue(isRemoteValue, "openmaxstaraight", ref openMaxStarAight);
        SetOneValue(isRemoteValue, "vipopenautobattle", ref vipopenautobattle);
        SetOneValue(isRemoteValue, "europeandateformat", ref europeandateformat);
        SetOneValue(isRemoteValue, "krcswindows", ref krCsWindows);
        SetOneValue(isRemoteValue, "opengcm", ref opengcm);
        SetOneValue(isRemoteValue, "ensandbox", ref enSandBox);
        SetOneValue(isRemoteValue, "showkokrrightprotect", ref showkokrrightprotect);
        SetOneValue(isRemoteValue, "encardskillpoint", ref enCardSkillPoint);
        SetOneValue(isRemoteValue, "accuratecontrastversion", ref accuratecontrastversion);
        SetOneValue(isRemoteValue, "onlybigversion", ref onlybigversion);
        SetOneValue(isRemoteValue, "thirdplatformserverlist", ref thirdplatformserverlist);
        SetOneValue(isRemoteValue, "thirdplatformserverlisttest", ref thirdplatformserverlisttest);
        SetOneValue(isRemoteValue, "morethantworeward", ref morethantworeward);
        SetOneValue(isRemoteValue, "enrolename15char", ref enRoleName15Char);

        SetOneValue(isRemoteValue, "jpmailhelp", ref jpMailHelp);
        SetOneValue(isRemoteValue, "openhelp", ref openhelp);
        SetOneValue(isRemoteValue, "jpbuyhelp", ref jpBuyHelp);
        SetOneValue(isRemoteValue, "jpremaintimeaddstring", ref jpRemainTimeAddString);
        SetOneValue(isRemoteValue, "jpfriendactionremind", ref jpFriendActionRemind);
        SetOneValue(isRemoteValue, "jpelement", ref jpElement);
        SetOneValue(isRemoteValue, "jpturntolimitdiv", ref jpTurnToLimitDiv);
        SetOneValue(isRemoteValue, "jphelpsys", ref jpHelpSys);
        SetOneValue(isRemoteValue, "openchangeleader", ref openChangeLeader);
        SetOneValue(isRemoteValue, "usetimestampcheck", ref useTimestampCheck);
        SetOneValue(isRemoteValue, "severnumbershowinshorttype", ref severNumberShowInShortType);
        SetOneValue(isRemoteValue, "openbattlechat", ref openbattlechat);
        // This key writes a static field of Session rather than a member of this class, so the
        // same tables also switch Session.openencrypt.
        SetOneValue(isRemoteValue, "openencrypt", ref Session.openencrypt);
        SetOneValue(isRemoteValue, "openmainfriendleader", ref openMainFriendLeader);
        SetOneValue(isRemoteValue, "jpmagicdraw", ref jpMagicDraw);
        SetOneValue(isRemoteValue, "crystaldrawpondopen", ref crystalDrawPondOpen);
        SetOneValue(isRemoteValue, "donotcleancache", ref doNotCleanCache);
        SetOneValue(isRemoteValue, "jpvipviewclose", ref jpVipViewClose);
        SetOneValue(isRemoteValue, "usendresource", ref useNDResource);
        SetOneValue(isRemoteValue, "cancelversioncheck", ref cancelVersionCheck);
        SetOneValue(isRemoteValue, "krrebateshowtype", ref krRebateShowType);
        SetOneValue(isRemoteValue, "jpclosewallpaperinfo", ref jpCloseWallPaperInfo);
        SetOneValue(isRemoteValue, "jparenarank", ref jpArenaRank);
        SetOneValue(isRemoteValue, "jpelementdraw", ref jpElementDraw);
        SetOneValue(isRemoteValue, "jpworldchannel", ref jpWorldChannel);
        SetOneValue(isRemoteValue, "jpmagicdrawrewardbtn", ref jpMagicDrawRewardBtn);
        SetOneValue(isRemoteValue, "jpshowflamegolddpsrank", ref jpShowFlameGoldDpsRank);
        SetOneValue(isRemoteValue, "closeyunvavoice", ref closeYunvaVoice);
        SetOneValue(isRemoteValue, "closewerec", ref closeWeRec);
        SetOneValue(isRemoteValue, "closelowwerec", ref closeLowWeRec);
        SetOneValue(isRemoteValue, "closesharewx", ref closeShareWX);
        SetOneValue(isRemoteValue, "jpelementrank", ref jpElementRank);
		SetOneValue(isRemoteValue, "amountadjustment", ref amountAdjustment);
        SetOneValue(isRemoteValue, "twactivitycheck", ref twActivityCheck);
        SetOneValue(isRemoteValue, "rufastloginplatformname", ref ruFastLoginPlatformName);
        SetOneValue(isRemoteValue, "jpfastloginplatformname", ref jpFastLoginPlatformName);
		SetOneValue(isRemoteValue, "globaltimeformat", ref globalTimeFormat);
        SetOneValue(isRemoteValue, "openautocloseeffect", ref openAutoCloseEffect);
        SetOneValue(isRemoteValue, "adddatespace", ref addDateSpace);
        SetOneValue(isRemoteValue, "enrechargeeffect", ref enRechargeEffect);
        SetOneValue(isRemoteValue, "enfacebook", ref enFaceBook);
        SetOneValue(isRemoteValue, "enurldownloadipandcountry", ref enUrlDownLoadIpAndCountry);
        SetOneValue(isRemoteValue, "enfacebookfriend", ref enFacebookFriend);
        SetOneValue(isRemoteValue, "useservertimeoffset", ref useServerTimeOffset);
        SetOneValue(isRemoteValue, "enspecialdivlegendcardshowone", ref enSpecialDivLegendCardShowOne);
        SetOneValue(isRemoteValue, "amountAdjustment", ref jpElementRank);
        SetOneValue(isRemoteValue, "enrechargeeffect", ref enRechargeEffect);
        SetOneValue(isRemoteValue, "useservertimeoffset", ref useServerTimeOffset);
        SetOneValue(isRemoteValue, "enfacebook", ref enFaceBook);
        SetOneValue(isRemoteValue, "enfacebookfriend", ref enFacebookFriend);
        SetOneValue(isRemoteValue, "facebookanalysisatfour", ref faceBookAnalysisAtFour);
        SetOneValue(isRemoteValue, "closehttpdownload", ref closeHttpDownLoad);
        SetOneValue(isRemoteValue, "krkakao", ref krKaKao);
        SetOneValue(isRemoteValue, "rucancellationaccount", ref ruCancellationAccount);
        SetOneValue(isRemoteValue, "krshowonekeysendandrecv", ref krShowOneKeySendAndRecv);
        SetOneValue(isRemoteValue, "krnofriendtip", ref krNofriendTip);
        SetOneValue(isRemoteValue, "krserveridshowtype", ref krServerIDShowType);
        SetOneValue(isRemoteValue, "enactnotice", ref enActNotice);
        SetOneValue(isRemoteValue, "jprandomshowcommendserver", ref jpRandomShowCommendServer);
        SetOneValue(isRemoteValue, "biandroidadid", ref biAndroidAdId);
        SetOneValue(isRemoteValue, "enspecialdivlegendcardshowone", ref enSpecialDivLegendCardShowOne);
        SetOneValue(isRemoteValue, "opencontenttoolong", ref openContentTooLong);  
	    SetOneValue(isRemoteValue, "assetversionmultipackage", ref assetversionMultiPackage);
		SetOneValue(isRemoteValue, "enuipriceshowbyrefdata", ref enUiPriceShowByRefdata);
        SetOneValue(isRemoteValue, "opencontenttoolong", ref openContentTooLong);
        SetOneValue(isRemoteValue, "notificationsetting", ref notificationSetting);
        SetOneValue(isRemoteValue,"ruspacereplace",ref ruSpaceReplace);
        SetOneValue(isRemoteValue, "ruforceclosebeforegamenotice", ref ruForceCloseBeforeGameNotice);
        SetOneValue(isRemoteValue,"rulocaltimeshow",ref ruLocalTimeShow);
        SetOneValue(isRemoteValue, "fatedescriptionsymbol", ref fateDescriptionSymbol);
        SetOneValue(isRemoteValue, "globaltimeformat", ref globalTimeFormat);
        SetOneValue(isRemoteValue, "openautocloseeffect", ref openAutoCloseEffect);
        SetOneValue(isRemoteValue, "closehttpdownload", ref closeHttpDownLoad);
        SetOneValue(isRemoteValue, "enusesevertime", ref enUseSeverTime);
        SetOneValue(isRemoteValue, "ruchatignorekeyword", ref ruChatIgnoreKeyWord);
        SetOneValue(isRemoteValue, "ruuichange", ref ruUIChange);
        SetOneValue(isRemoteValue, "ruplural", ref ruPlural);
        SetOneValue(isRemoteValue, "datemonthchange", ref dateMonthChange);
        SetOneValue(isRemoteValue, "ruclosepushbtn", ref ruClosePushBtn);
        SetOneValue(isRemoteValue, "enusesevertime", ref enUseSeverTime);

        SetOneValue(isRemoteValue, "enelementbossdamagefactor", ref enElementBossDamageFactor);
        SetOneValue(isRemoteValue, "enrchargerandconsumedraw", ref enRchargerAndConsumeDraw);
        SetOneValue(isRemoteValue, "ensecretshoptype", ref enSecretShopType);
        SetOneValue(isRemoteValue, "adduispace", ref addUISpace);
        SetOneValue(isRemoteValue, "enhappysevendayshop", ref enHappySevenDayShop);
        SetOneValue(isRemoteValue, "encloseskyarenasweep",ref enCloseSkyArenaSweep);
        SetOneValue(isRemoteValue, "enopenchanting", ref enOpenChanting);
        SetOneValue(isRemoteValue, "enactivitytowerbossimmunity", ref enActivityTowerBossImmunity);
        SetOneValue(isRemoteValue, "encardteamcheckerror", ref enCardTeamCheckError);
        SetOneValue(isRemoteValue, "encardmanualshowwestern", ref enCardManualShowWestern);
        SetOneValue(isRemoteValue, "ensuperrebreak", ref enSuperRebreak);
        SetOneValue(isRemoteValue, "arabiccloseguardian", ref arabicCloseGuardian);
        SetOneValue(isRemoteValue, "rualldaychampion", ref ruAllDayChampion);
        // Unlike its neighbours this key is mixed case, so the remote table must use exactly the
        // same casing for it to hit.
        SetOneValue(isRemoteValue, "closeErrorLogSend", ref closeErrorLogSend);
        SetOneValue(isRemoteValue, "rucancellationaccount", ref ruCancellationAccount);
    }

    /// <summary>
    /// 如果remotevalue = false 则只读配置表 
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private bool SetOneValue(bool isRemoteValue,string key, ref bool value)
    {
        bool result = false;
        if (isRemoteValue)
        {
            // The plain key is read first, then "[localVersion]key", then "[platform]key". Each
            // hit overwrites value, so a platform entry beats a version entry, which beats the
            // plain one. Example: with platform "None", key opensweep, and a table holding
            // opensweep=1 and [none]opensweep=0, the field ends up false.
            result = VersionConstantValue(key, ref value);
            string keyVersion = string.Format("[{0}]{1}", localVersion, key);
            // Shared scratch value for both override lookups. A miss leaves it as it was, but
            // value is written only on a hit.
            bool localKeyVersion = false;
            if (VersionConstantValue(keyVersion, ref localKeyVersion))
            {
                Debug.Log("------------------------keyVersion:" + keyVersion + "=" + localKeyVersion.ToString());
                result = true;
                value = localKeyVersion;
            }

            string keyPlatform = string.Format("[{0}]{1}", nameThirdPlatformAccessType.ToLower(), key);
            if (VersionConstantValue(keyPlatform, ref localKeyVersion))
            {
                Debug.Log("------------------------keyPlatform:" + keyPlatform + "=" + localKeyVersion.ToString());
                result = true;
                value = localKeyVersion;
            }


        }
        else
        {
            // Reads the per-language feature table for the current language. This path reports
            // true without checking whether the key existed.
            RefVersionFeatures.GetValueByKey(key, language, ref value);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// RefVersionConstant versionconstant
    /// </summary>
    private Dictionary<string, RefVersionConstant> versionconstant =  new Dictionary<string, RefVersionConstant>();

    private bool VersionConstantValue(string key, ref bool value)
    {
        RefVersionConstant line = null;
        if (!versionconstant.TryGetValue(key, out line))
        {
            line = new RefVersionConstant();
            return false;
        }
        else
        {
            // Any non-zero Value counts as true. On a miss the method returns false and value is
            // left as it was.
            value = line.Value != 0;
            return true;
        }
    }

    public static int GetRareLegendCardViewLevel()
    {
        // Returns 6 normally and 7 when the cardrarelegendadd1level switch is on.
        int result = 6;
		if (PluginSingleton<VersionMgr>.Instance.cardrarelegendadd1level)
        {
            result = 7;
        }

        return result;
    }

    public void InitVersionConstant(string _content)
    {
        strVersionconstant = _content;

        // Parses _content into rows, which LoadByTable then stores into versionconstant keyed by
        // string.
        var lineList =  D2TableMgr.LoadTableByText("versionconstant", _content, 2, 3);

        D2TableMgr.LoadByTable<string, RefVersionConstant>(versionconstant, lineList);

        // Must run after the dictionary is filled, because SetValue(true) only sees keys already
        // present in versionconstant.
        SetValue(true);

        localCloseEffect = LocalSave.GetBool(closeEffectKey);

	    if (!LocalSave.HasKey(closeWeRecKey))
	    {
			// Seeded only when no value is saved yet, so a choice stored later under closeWeRecKey
			// is kept across runs.
			LocalSave.SetBool(closeWeRecKey,!PluginSingleton<QualitySetting>.Instance.IsHighHardware());
	    }

		localCloseWeRec = LocalSave.GetBool(closeWeRecKey);
    }


    /// <summary>
    /// 设置所有的值 使用前要先调用
    /// </summary>
    public void SetAllValue()
    {
        //这是语言
        SetLanguageByLocalValue();
        //这也是语言
        SetValue(false);

        //这是_发版_语言
        RefVersionFeatures.versionFeatures.Clear();

        //这里也是_发版_语言..
        SetValue(true);

        //这是_发版_常量
        versionconstant.Clear();

    }


    private void SetLanguageByLocalValue()
    {
        // Declared outside the loop so its final value shows the outcome: it equals
        // STRING_LANGUAGE.Length only if no index had the nation flag.
        int i = 0;
        for (; i < RefVersionFeatures.STRING_LANGUAGE.Length; i++)
        {
            bool languageFlag = false;
            // Casts the array index to ENUM_LANGUAGE, which relies on enum values matching
            // positions in STRING_LANGUAGE. The first index whose nation flag is true wins; for
            // example, if only index 2 is set, the result is (ENUM_LANGUAGE)2.
            RefVersionFeatures.GetValueByKey("nation", (ENUM_LANGUAGE)i, ref languageFlag);

            if (languageFlag)
            {
                break;
            }
        }
        if (i == RefVersionFeatures.STRING_LANGUAGE.Length)
        {
            // When no language has the flag, this error is logged and language keeps its previous
            // value.
            Debug.LogError("no language setting in versionFeatures");
        }
        else
        {
            language = (ENUM_LANGUAGE)i;

        }
    }

    /// <summary>
    /// 初始化公告内容
    /// </summary>
    /// <param name="_announcements"></param>
    public void InitAnnouncements(string _announcements)
    {
        notice_BeforeGame.Init(_announcements);
    }

    /// <summary>
    /// 玩家登录后的 无文本 系统公告
    /// </summary>
    /// <param name="data"></param>
    public void LoginMessage(c2g.S_SendLoginMessage.data data)
    {
        // An empty message list clears the after-login notice. Otherwise only the first message is
        // used and any others are ignored.
        if (data.messages.Count == 0)
        {
            notice_AfterGame.Clear();
            return;
        }
        notice_AfterGame.Init(data.messages[0]);
        notice_AfterGame.useGoTo = true;

    }


    /// <summary>
    /// Both instances are created once and refilled in place by InitAnnouncements and LoginMessage,
    /// and GetSysNoticeStyle reads their current style.
    /// </summary>
    public Announcement notice_BeforeGame = new Announcement();
    public Announcement notice_AfterGame = new Announcement();

    public SysNoticeStyle GetSysNoticeStyle(SysNoticeType _type)
    {
        switch (_type)
        {
            case SysNoticeType.Before_Game:
                return notice_BeforeGame.style;
            case SysNoticeType.After_Game:
                return notice_AfterGame.style;
            default:
                // Any other notice type falls back to the Lable style.
                return SysNoticeStyle.Lable;
        }
    }

    /// <summary>
    /// 发送客户端版本
    /// </summary>
    public void Send_CheckClientVersion()
    {
        // The version string sent to the server comes from the "Config" entry of Config, not from
        // localVersion.
        string result = Config.GetConfig("Config").version;
        Session.MJSession.Send(c2a.make_Af103_ClientVersion.Make(result));
    }
    public bool GetCloseWeRec()
    {
        return true;
    }

    public bool GetServerCloseWeRec()
    {
        return true;
    }
	
}
