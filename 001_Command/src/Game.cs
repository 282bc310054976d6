/*
 * Sets up the client's game-wide managers and drives the sequence from login into the main city.
 * Init starts each manager singleton and registers the role-list handler, plus two KaKao logout
 * handlers when the krKaKao flag is set. Clear undoes that work and unregisters the same handlers,
 * so the two methods are kept as a matched pair. When the role list arrives, OnGetRoleList loads
 * the player, sends a batch of data requests, and then either asks the server for a KaKao logout
 * check or starts CheckEnterCity directly. CheckEnterCity waits for guide data, may route through
 * the download window, and sends ReturnCity with EnterCityEquireSend as the action that opens the
 * first window and requests the rest of the city data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using core;
using c2g;

/// <summary>
/// Reached through its Singleton base, so the handler delegates registered in Init and removed in
/// Clear belong to the one shared instance.
/// </summary>
public class Game : Singleton<Game>
{
    static EventDelegate.Callback infoWindowCallback = null;

    static EventDelegate.Callback delClientDataCallback = null;

    /// <summary>
    /// Starts the managers one after another in a fixed order; CrystalNotify is the only one here
    /// whose BeginNotification is called instead of Init.
    /// </summary>
    public void Init()
    {
        Singleton<LocalAssetHandleMgr>.Instance.Init();
        PluginSingleton<GameSettingMgr>.Instance.Init();

        //数据初始化
        PluginSingleton<QualitySetting>.Instance.Init();
        Singleton<LoginMgr>.Instance.Init();
        Singleton<DungeonCreatMgr>.Instance.Init();

        PluginSingleton<LevelMgr>.Instance.Init();
        Singleton<BossLevelMgr>.Instance.Init();

        PluginSingleton<CardTeamMgr>.Instance.Init();
        PluginSingleton<CardListMgr>.Instance.Init();
        PluginSingleton<PlayerInforMgr>.Instance.Init();

        Singleton<AccountMgr>.Instance.Init();
        Singleton<ArenaMgr>.Instance.Init();
        Singleton<LotteryMgr>.Instance.Init();
        Singleton<CombatMgr>.Instance.Init();
        Singleton<MailMgr>.Instance.Init();

        PluginSingleton<DailyRefreshValueMgr>.Instance.Init();

        PluginSingleton<FriendMgr>.Instance.Init();

        PluginSingleton<ItemMgr>.Instance.Init();
        PluginSingleton<CardManualMgr>.Instance.Init();

        PluginSingleton<ShopMarketMgr>.Instance.Init();
            
        PluginSingleton<ActivityMgr>.Instance.Init();
        PluginSingleton<ChallengeMgr>.Instance.Init();
        PluginSingleton<GameMessage>.Instance.Init();
        PluginSingleton<EndlessLevelMgr>.Instance.Init();
        Singleton<ElementLevelMgr>.Instance.Init();

        Singleton<TaskMgr>.Instance.Init();
        Singleton<AchivementMgr>.Instance.Init();

        Singleton<WorldBossMgr>.Instance.Init();
        Singleton<ChatMgr>.Instance.Init();
        Singleton<GameGuideMgr>.Instance.Init();
        Singleton<RecyleMgr>.Instance.Init();
        PluginSingleton<FilterWord>.Instance.Init();
        Singleton<StorylineMgr>.Instance.Init();

        Singleton<SkyArenaMgr>.Instance.Init();
        Singleton<ArenaCombatMgr>.Instance.Init();
        Singleton<ShopBuyCrystalMgr>.Instance.Init();
        Singleton<OtherPlayerMgr>.Instance.Init();
        Singleton<OnlineRewardMgr>.Instance.Init();
        PluginSingleton<GuildMgr>.Instance.Init();
        PluginSingleton<FriendMercenaryMgr>.Instance.Init();
        PluginSingleton<CallFriendMgr>.Instance.Init();
        Singleton<ArenaChestsMgr>.Instance.Init();

        Singleton<KrLimitBagMgr>.Instance.Init();
        Singleton<ServerConstMgr>.Instance.Init();
        PluginSingleton<GuildDungeonMgr>.Instance.Init();
        PluginSingleton<GuildMercenaryMgr>.Instance.Init();
        PluginSingleton<GuildDonateMgr>.Instance.Init();
        PluginSingleton<GuildTDMgr>.Instance.Init();

        PluginSingleton<GuildWarMgr>.Instance.Init();
        Singleton<ChampionshipMgr>.Instance.Init();
        PluginSingleton<TreasureKingMgr>.Instance.Init();
        PluginSingleton<CrystalNotify>.Instance.BeginNotification();
        Singleton<ActivityTowerMgr>.Instance.Init();
        PluginSingleton<LadderArenaMgr>.Instance.Init();

        // The role-list reply (2, 1) is what starts the post-login flow in OnGetRoleList; Clear
        // unregisters the same pair, so both numbers must be changed together.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 1, OnGetRoleList, true);

        // Clear checks the same krKaKao flag before unregistering these two handlers, so the flag
        // has to stay the same between Init and Clear for the registrations to match.
        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 145, OnKaKaoCheckLogout, false);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 144, OnKaKaoLogout, false);
        }

        Singleton<HonorArenaMgr>.Instance.Init();
        Singleton<RankDataMgr>.Instance.Init();
        PluginSingleton<GuardianMgr>.Instance.Init();
        PluginSingleton<GuildFinalMgr>.Instance.Init();
        PluginSingleton<RichRiskMgr>.Instance.Init();
        PluginSingleton<ThreeMatchGemMgr>.Instance.Init();
        PluginSingleton<MazeMgr>.Instance.Init();
    }

    /// <summary>
    /// Mirrors Init, but GameSettingMgr is released rather than cleared, and YunVaLogicMgr is
    /// cleared here although Init does not start it.
    /// </summary>
    public void Clear()
    {
        Singleton<LocalAssetHandleMgr>.Instance.Clear();
        PluginSingleton<GameSettingMgr>.Instance.Release();
        PluginSingleton<QualitySetting>.Instance.Clear();
        Singleton<LoginMgr>.Instance.Clear();
        Singleton<DungeonCreatMgr>.Instance.Clear();

        PluginSingleton<LevelMgr>.Instance.Clear();
        Singleton<BossLevelMgr>.Instance.Clear();

        PluginSingleton<CardTeamMgr>.Instance.Clear();
        PluginSingleton<CardListMgr>.Instance.Clear();
        PluginSingleton<PlayerInforMgr>.Instance.Clear();

        Singleton<AccountMgr>.Instance.Clear();
        Singleton<ArenaMgr>.Instance.Clear();
        Singleton<LotteryMgr>.Instance.Clear();
        Singleton<CombatMgr>.Instance.Clear();
        Singleton<MailMgr>.Instance.Clear();

        PluginSingleton<DailyRefreshValueMgr>.Instance.Clear();

        PluginSingleton<FriendMgr>.Instance.Clear();

        PluginSingleton<ItemMgr>.Instance.Clear();
        PluginSingleton<CardManualMgr>.Instance.Clear();

        PluginSingleton<ShopMarketMgr>.Instance.Clear();

        PluginSingleton<ActivityMgr>.Instance.Clear();
        PluginSingleton<ChallengeMgr>.Instance.Clear();
        PluginSingleton<GameMessage>.Instance.Clear();
        PluginSingleton<EndlessLevelMgr>.Instance.Clear();
        Singleton<ElementLevelMgr>.Instance.Clear();

        Singleton<TaskMgr>.Instance.Clear();
        Singleton<AchivementMgr>.Instance.Clear();

        Singleton<WorldBossMgr>.Instance.Clear();
        Singleton<ChatMgr>.Instance.Clear();
        Singleton<GameGuideMgr>.Instance.Clear();
        Singleton<RecyleMgr>.Instance.Clear();
        PluginSingleton<FilterWord>.Instance.Clear();
        Singleton<StorylineMgr>.Instance.Clear();

        Singleton<ArenaCombatMgr>.Instance.Clear();
        Singleton<SkyArenaMgr>.Instance.Clear();
        Singleton<ShopBuyCrystalMgr>.Instance.Clear();
        Singleton<OtherPlayerMgr>.Instance.Clear();
        Singleton<OnlineRewardMgr>.Instance.Clear();
        PluginSingleton<GuildMgr>.Instance.Clear();
        PluginSingleton<FriendMercenaryMgr>.Instance.Clear();
        PluginSingleton<CallFriendMgr>.Instance.Clear();
        Singleton<ArenaChestsMgr>.Instance.Clear();
        Singleton<KrLimitBagMgr>.Instance.Clear();
        Singleton<ServerConstMgr>.Instance.Clear();
        PluginSingleton<GuildDungeonMgr>.Instance.Clear();
        PluginSingleton<GuildMercenaryMgr>.Instance.Clear();
        PluginSingleton<GuildDonateMgr>.Instance.Clear();
        PluginSingleton<GuildTDMgr>.Instance.Clear();
        PluginSingleton<GuildWarMgr>.Instance.Clear();
        Singleton<ChampionshipMgr>.Instance.Clear();
        PluginSingleton<TreasureKingMgr>.Instance.Clear();
        PluginSingleton<LadderArenaMgr>.Instance.Clear();
        Singleton<ActivityTowerMgr>.Instance.Clear();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 1, OnGetRoleList);

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 145, OnKaKaoCheckLogout);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 144, OnKaKaoLogout);
        }
        Singleton<HonorArenaMgr>.Instance.Clear();
        PluginSingleton<YunVaLogicMgr>.Instance.Clear();
        Singleton<RankDataMgr>.Instance.Clear();
        PluginSingleton<GuardianMgr>.Instance.Clear();
        PluginSingleton<GuildFinalMgr>.Instance.Clear();
        PluginSingleton<RichRiskMgr>.Instance.Clear();
        PluginSingleton<ThreeMatchGemMgr>.Instance.Clear();
        PluginSingleton<MazeMgr>.Instance.Clear();
    }

    /// <summary>
    /// Three outcomes: success with at least one role loads the player and sends the startup
    /// requests; success with zero roles opens character creation; a failed reply falls through
    /// both branches and nothing happens.
    /// </summary>
    void OnGetRoleList(CrystalNetClient.NetworkPacket _packet)
    {
        S_RoleList.data packet = _packet.GetPacketData<S_RoleList.data>();
        if (packet.success && packet.roles.Count > 0)
        {
            // Push and advertising id registration are gated by version flags and sent before any
            // role data has been copied in, so they cannot depend on playerInfo.
            if (PluginSingleton<VersionMgr>.Instance.opengcm)
            {
                Send_C0c7f_RegGCMID();
            }

            if(PluginSingleton<VersionMgr>.Instance.biAndroidAdId)
            {
                Send_C0c7e_RegAdId();
            }

            // Every role is passed to SetData on the single shared playerInfo object, so when the
            // list holds several roles the last one is applied last.
            foreach (RoleInfo.data roleInfo in packet.roles)
            {
                var _roleInfo = PluginSingleton<PlayerInforMgr>.Instance.playerInfo;
                _roleInfo.SetData(roleInfo);
            }
            // Keeps the low nine decimal digits of the player id, which for a non-negative id
            // always fits an int because 999,999,999 is below 2,147,483,647; for example, id
            // 12345678901 gives 345678901.
            Session.encryptCopde = (int)(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id % 1000000000);

            //解锁等级检测
            PluginSingleton<UnlockFunctionMgr>.Instance.Init(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);

            //引导请求
            Singleton<GameGuideMgr>.Instance.isRevGuideData = false;
            Singleton<GameGuideMgr>.Instance.Send_RequireGuideData();
            Singleton<ShopBuyCrystalMgr>.Instance.Send_RequireStoreGoodsList();
            // ToFileTime turns the local clock into Windows file time, a count of 100-nanosecond
            // ticks since 1601 UTC, sent as a decimal string.
            PluginSingleton<GameSettingMgr>.Instance.SendUpdateClientData(GameSettingMgr.eGameSetting.BI_LOGIN_TIME, System.DateTime.Now.ToFileTime().ToString());
            PluginSingleton<GameSettingMgr>.Instance.SendRequestClientData(GameSettingMgr.eGameSetting.MARQUEE_COUNT); // 请求跑马灯信息
            PluginSingleton<GameSettingMgr>.Instance.SendRequestClientData(GameSettingMgr.eGameSetting.NEW_FUNCTION_TIP); // 请求新功能提示信息
            PluginSingleton<GameSettingMgr>.Instance.SendRequestClientData(GameSettingMgr.eGameSetting.SG_STORY_DATA);
            PluginSingleton<CardListMgr>.Instance.Send_RequireCardList();
            Singleton<MailMgr>.Instance.Send_LoadMailList();
            PluginSingleton<DailyRefreshValueMgr>.Instance.Send_QuerySpecialMoneyRefreshInfo(core.ProtoEnum.MoneyRefreshType.VIP_GIFTBAG);
            PluginSingleton<ActivityMgr>.Instance.Send_LoadSacrificeList();
            PluginSingleton<ActivityMgr>.Instance.Send_LoadSignInInfo();
            PluginSingleton<ActivityMgr>.Instance.RequestLoginPrizeInfo();
            Singleton<LotteryMgr>.Instance.Send_RequireDrawCardInfo();

            PluginSingleton<ChallengeMgr>.Instance.Query_TrialInfo();
            PluginSingleton<EndlessLevelMgr>.Instance.Send_QueryEndlessInfo();
            Singleton<TaskMgr>.Instance.Send_C0246_LoadTaskList();
            Singleton<AchivementMgr>.Instance.Send_C0249_LoadAchieveList();
            Singleton<AchivementMgr>.Instance.Send_C024b_LoadAchievePrizeList();
            Singleton<AchivementMgr>.Instance.Send_C024e_LoadAchievePrizeLogList();
            PluginSingleton<ActivityMgr>.Instance.Send_RequireLevelReward();

            if (PluginSingleton<VersionMgr>.Instance.openGuild)
            {
                PluginSingleton<GuildMgr>.Instance.Send_RequireGuildInfo();
            }

            // Tower data is requested only when the TowerReborn icon is not NEVER_SHOW, judged
            // from the ActivityMgr state at the moment the role list arrives.
            if (PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.TowerReborn) != core.ProtoEnum.IconShowType.NEVER_SHOW)
            {
                Singleton<ActivityTowerMgr>.Instance.Send_QueryTowerInfo();
            }
			PluginSingleton<DailyRefreshValueMgr>.Instance.Send_C0401_AllRefreshDailyValue();
			Singleton<BossLevelMgr>.Instance.Send_RequireBossLevelList();
			Singleton<BossLevelMgr>.Instance.Send_RequireBossPrizeList();
            Singleton<WorldBossMgr>.Instance.Send_C1621_WorldBossDamageRewardPanel();
			PluginSingleton<LevelMgr>.Instance.Send_LevelProgressList();
            PluginSingleton<GameSettingMgr>.Instance.Send_GetPlayerBorderList();
            PluginSingleton<LadderArenaMgr>.Instance.Send_QueryLadderArenaInfo();
            PluginSingleton<GuardianMgr>.Instance.Send_QueryGuardianInfo();
			Singleton<ChatMgr>.Instance.Send_RequirePrivateHistory();
            Singleton<ChatMgr>.Instance.Send_GetLatestChatMsg();
            Singleton<ChampionshipMgr>.Instance.Send_C1524_JinBiaoSaiAutoFightDetail();
            PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1760_Puzzle_ReqInfo();
            // In krKaKao builds, entering the city waits for the KaKao logout-check reply handled
            // by OnKaKaoCheckLogout; in other builds CheckEnterCity starts at once.
            if (PluginSingleton<VersionMgr>.Instance.krKaKao)
            {
                Launch.session.Send(make_C0191_KaKaoCheckLogout.Make());
            }
            else
            {
                CoDelegator.Coroutine(CheckEnterCity());
            }
        }
        else if (packet.success && packet.roles.Count == 0)
        {
            // No role exists yet, so none of the startup requests above are sent and the character
            // creation scene is loaded instead.
            Singleton<StageMgr>.Instance.LoadStage(GameStage.Create, "CharacterCreationScene", false);
        }

    }

    /// <summary>
    /// Polls once per frame until the guide data flag is set; there is no timeout, so if guide data
    /// never arrives the coroutine keeps waiting and the city is never entered.
    /// </summary>
    IEnumerator CheckEnterCity()
    {
        while (!Singleton<GameGuideMgr>.Instance.isRevGuideData)
        {
            yield return null;
        }

        // The download window is shown first only when delayed downloads remain and the
        // StartDownLoadGuildId guide step is either already done or the current guide; otherwise
        // ReturnCity is sent straight away.
        if ((PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count > 0) 
            && ((Singleton<GameGuideMgr>.Instance.AlreadyGuide(GeneralDefine.Instance.StartDownLoadGuildId)) 
            || (Singleton<GameGuideMgr>.Instance.CurGuide != null && Singleton<GameGuideMgr>.Instance.CurGuide.ID == GeneralDefine.Instance.StartDownLoadGuildId)))
        {
            // Here ReturnCity is sent only once the download window invokes this callback, so the
            // city entry waits on that window.
            DownLoadWindow.instance.ContinueOpen(() =>
                                                {
                Send.SendMsg(SendType.ReturnCity, new System.Action(EnterCityEquireSend));
                    }
            );
        }
        else
        {
            Send.SendMsg(SendType.ReturnCity, new System.Action(EnterCityEquireSend));
        }

    }

    /// <summary>
    /// 进城发送请求
    /// </summary>
    void EnterCityEquireSend()
    {
        // 第一次进游戏，提示玩家签到
        if (!Singleton<GameGuideMgr>.Instance.inGuideGroup
            && !PluginSingleton<ActivityMgr>.Instance.signedToday
            && PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Sign, false))
        {
            // The sign-in window opens instead of the main window only when no guide group is
            // running, today's sign-in has not been done and the Sign function is ready or
            // unlocked.
            DefaultOpen.OpenSigninWindow();
        }
        else
        {
            DefaultOpen.OpenMainWindow();
        }

        // The requests that follow are sent whichever window was opened, so any panel that needs
        // this data has to cope with it arriving later.
        PluginSingleton<ShopMarketMgr>.Instance.QueryShopMarket();
        Singleton<ArenaMgr>.Instance.Send_RequirePlayerArenaInfo();
        PluginSingleton<LevelMgr>.Instance.Send_ReceiveStarRewardList();
        PluginSingleton<ItemMgr>.Instance.Send_RequireItemList();
        PluginSingleton<ItemMgr>.Instance.Send_RequireEquipchipList();
        PluginSingleton<ItemMgr>.Instance.Send_RuneList();
        PluginSingleton<ItemMgr>.Instance.Send_RequireEquipList();
        PluginSingleton<ItemMgr>.Instance.Send_C1601_GetSignetInfo();
        PluginSingleton<ItemMgr>.Instance.Send_C1602_GetGemInfo();
        PluginSingleton<ItemMgr>.Instance.Send_RequireCardchipList();
        PluginSingleton<ItemMgr>.Instance.Send_C11b0_PetChipList();
        PluginSingleton<FriendMgr>.Instance.Send_FriendList();

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            // A fresh KaKaoInviteInfo replaces whatever the friend manager held from an earlier
            // session before the SDK configs are requested.
            PluginSingleton<FriendMgr>.Instance.kakaoInviteInfo = new KaKaoInviteInfo();
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_7");
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_6");
        }

        PluginSingleton<FriendMgr>.Instance.Send_FriendRequestList();
        Singleton<ClientVersionMgr>.Instance.Send_C0106_SendLoginMessage();

        PluginSingleton<FriendMercenaryMgr>.Instance.SendQueryCommissionInfo();
        PluginSingleton<CardManualMgr>.Instance.Send_LoadManualData();
        Singleton<ServerConstMgr>.Instance.Send_QueryDBConst();

        PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.Garrison);
        Singleton<WorldBossMgr>.Instance.Send_QueryWorldBossInfo();
        Singleton<ElementLevelMgr>.Instance.Send_C0560_QueryElemLevelInfo();

        PluginSingleton<GuildTDMgr>.Instance.Send_C1210_GuildTDInfo();
        PluginSingleton<GuildTDMgr>.Instance.Send_C121d_GuildTD_GarrisonCards();
        PluginSingleton<ActivityMgr>.Instance.Send_C0cb0_FateDrawInfo();
        // These team requests depend on unlock checks, which use the teamLevel that OnGetRoleList
        // passed to UnlockFunctionMgr.Init, so that step must already have run.
        if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Beat, false))
        {
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.MutiPlayer);
        }

        if (PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.GuildBattle, false))
        {
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.GuildBattle_Attack);
            PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.GuildBattle_Defense);
        }

        PluginSingleton<RichRiskMgr>.Instance.Send_GetMoveInfo();

		PluginSingleton<MazeMgr>.Instance.Send_C1905_SearchLevel_PlayerInfo();

        //平台统计消息
        string platformStr = string.Format("8;{0};{1};{2};{3};{4};{5};{6};{7};{8}", 
                                           Singleton<Account_ThirdPlatform>.Instance.UserID, Singleton<LoginMgr>.Instance.selectServer, Singleton<LoginMgr>.Instance.serverName,
                                           PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel, PluginSingleton<GuildMgr>.Instance.guildInfo.name,
                                           PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.VIPLevel);
        // The report string starts with 8, followed by user id, selected server, server name,
        // player id, name, team level, guild name, crystal and VIP level, all joined by
        // semicolons.
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(platformStr);
    }

    void OnKaKaoCheckLogout(CrystalNetClient.NetworkPacket _msg)
    {
        S_KaKaoCheckLogout.data packet = _msg.GetPacketData<S_KaKaoCheckLogout.data>();
        if (packet.success)
        {
            if (packet.isLogout)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("kakaoAccountResume"),
                                                                                    () => { Launch.session.Send(make_C0190_KaKaoLogout.Make(2)); },
                                                                                    () =>
                    { LocalSave.SetBool("KOKR_COPYRIGHT_SHOWED", false); Singleton<LoginMgr>.Instance.StartLogin(); PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_2");  },
                                                                                    false);
            }
            else
            {
                CoDelegator.Coroutine(CheckEnterCity());
            }
        }
    }

    /// <summary>
    /// Only a successful type-2 reply, the type sent from the logout-check prompt, continues into
    /// CheckEnterCity; any other type is left alone here.
    /// </summary>
    void OnKaKaoLogout(CrystalNetClient.NetworkPacket _msg)
    {
        S_KaKaoLogout.data packet = _msg.GetPacketData<S_KaKaoLogout.data>();
        if(packet.success && packet.type == 2)
        {
            CoDelegator.Coroutine(CheckEnterCity());
        }
    }

    /// <summary>
    /// 发送设备号
    /// </summary>
    public void Send_C0c7f_RegGCMID()
    {
        // The device token comes from SDK config key "5"; a null token skips the send, while an
        // empty string would still be sent.
        string _deviceToken = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("5");
        if (_deviceToken != null) Session.session.Send(make_C0c7f_regPlayerPushInfo.Make(null, _deviceToken, string.Empty));

    }

    /// <summary>
    /// 发送AdId
    /// </summary>
    public void Send_C0c7e_RegAdId()
    {
        // Called from OnGetRoleList only when the biAndroidAdId flag is set; the id is logged and
        // then sent as returned by the SDK.
        string adId = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("39");
        Debug.Log("Send_C0c7e_RegAdId" + adId);
        Launch.session.Send(make_C0c7e_regAndroidAdId.Make(adId));
    }
}
