/*
 * Shows a player status bar with activity, gold, crystal, experience, VIP level, portrait, mail
 * badge, chat marker and active buffs, and switches between a main layout and a back-button layout
 * used by other screens. OnPreOpen subscribes network handlers, window messages and PlayerInforMgr
 * events, and OnPreClose removes the same set. Most of those callbacks just call RefreshView,
 * which rereads PlayerInforMgr and rewrites both layouts. SwitchWindow sets the back button's
 * caption and target for the screen being entered, stores the screen in currentType, then lets
 * ShowCurrentGroup toggle containers. VIPGroup, ResourceUIButton and BuffGroup wrap small UI
 * pieces found by child name, and the buff handler reuses a growing pool of BuffGroup rows.
 */
using c2g;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PlayerResourceBarWindow : BaseWindowWrapper<PlayerResourceBarWindow>
{
    /// <summary>
    /// Screen the bar is currently set up for. SwitchWindow writes it and ShowCurrentGroup reads
    /// it: Boshi selects the main layout, and any other value selects the back-button layout.
    /// </summary>
    public ToggleWindow currentType;

    #region viewdefine
    /// <summary>
    /// The main* resource buttons sit in containerMain and the other* ones in containerBack.
    /// RefreshView writes the same values to both, so whichever container is active already shows
    /// current numbers.
    /// </summary>
    ResourceUIButton mainStrength;
    ResourceUIButton mainGold;
    ResourceUIButton mainCystal;
    UIProgressBarEx exp;
    UILabelEx percent;
    UILabelEx mailTag;
    UIButton mail;
    UIButton chat;
    UIEventTrigger portraitEvent;
    GameObject containerMain;
    UITable buffTable;
    GameObject buffPrefab;

    /// <summary>
    /// When the back layout is active, ShowCurrentGroup shows or hides these three together using
    /// its showCurrency flag.
    /// </summary>
    ResourceUIButton otherStrength;
    ResourceUIButton otherGold;
    ResourceUIButton otherCystal;
    GameObject containerBack;
    /// <summary>
    /// Back button in containerBack. SwitchWindow replaces its caption and click handler, and
    /// OnLevelName can overwrite the caption with a scene name.
    /// </summary>
    UIButtonEx levelBack;
    UILabelEx scenTitle;

    /// <summary>
    /// Chat alert marker, set by OnChatNotify and cleared by OnWindowOpen when the chat window
    /// opens.
    /// </summary>
    UILabel chatButtonRedLabel;
    #endregion

    #region Data
    /// <summary>
    /// Objects tied to one screen each. ShowCurrentGroup activates the list whose key equals
    /// currentType and deactivates every other list.
    /// </summary>
    Dictionary<ToggleWindow, List<GameObject>> viewGroupList = new Dictionary<ToggleWindow, List<GameObject>>();

    VIPGroup vipGroup = new VIPGroup();
    UIPlayerGroup playerGroup = new UIPlayerGroup();
    /// <summary>
    /// Pool of buff rows under buffTable. It grows to the largest buff count seen, and surplus rows
    /// are hidden rather than destroyed.
    /// </summary>
    List<BuffGroup> buffList = new List<BuffGroup>();
    #endregion

    #region Property
    /// <summary>
    /// Exposes the gold button of the main layout, not its back-layout copy.
    /// </summary>
    public ResourceUIButton MainGold { get { return mainGold; } }
    #endregion

    #region Override

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
    }

    /// <summary>
    /// Expects a RefScene as the first argument; the cast throws on any other type and the index
    /// throws on an empty array. The scene name goes on the back button and the section on the
    /// title, which is then made visible.
    /// </summary>
    void OnLevelName(params object[] _objs)
    {
        RefScene _ref = (RefScene)_objs[0];
        levelBack.content.text = _ref.GetName();
        scenTitle.text = _ref.GetSection();
        scenTitle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds every displayed value from PlayerInforMgr on each call, so callers never need to
    /// say what changed; most event handlers below rely on this and call it directly.
    /// </summary>
    protected void RefreshView()
    {
        // Activity is shown as value/max, with the value wrapped in an NGUI color tag that [-]
        // closes. One color is used when the value exceeds the maximum, a second when it is above
        // zero up to the maximum, and a third at zero or below. For example, 130 of 120 takes the
        // first branch, 60 of 120 the second and 0 of 120 the third.
        string _colorString = string.Empty;
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity > PluginSingleton<PlayerInforMgr>.Instance.GetMaxActivity())
        {
            _colorString = "[00FF00]";
        }
        else
        {
            _colorString = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity > 0 ? "[FFFFFF]" : "[FF0000]";
        }

        string valueStr = string.Format("{0}{1}[-]/{2}",
                                        _colorString,
                                        PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity,
                                        PluginSingleton<PlayerInforMgr>.Instance.GetMaxActivity());

        // Both copies get identical text so switching containers never shows a stale value.
        mainStrength.value.SetText(valueStr);
        otherStrength.value.SetText(valueStr);

        // gold
        mainGold.value.SetText(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money);
        otherGold.value.SetText(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money);

        // cystal
        mainCystal.value.SetText(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal);
        otherCystal.value.SetText(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal);

        // exp
        float _expValue = (float)PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp / (float)RefTeamexp.GetUpgradeExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);
        exp.value = _expValue;
        percent.text = string.Format("{0:P0}", _expValue);

        // vip
        vipGroup.SetVipGroup(PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel);

        // player group
        playerGroup.SetGroupValue(PluginSingleton<PlayerInforMgr>.Instance.playerInfo);
        playerGroup.SetOnClickCall(DefaultOpen.OpenPlayerWindow, false);

        // player icon
        SetPortrait();

        // The mail count comes from MailMgr; SetTag turns it into badge text and visibility.
        SetTag(TagType.Mail, MailMgr.Instance.GetRemainMail());
    }

    protected override void OnPreOpen()
    {
        // Every subscription below has a matching removal in OnPreClose with the same key pair or
        // event and the same method. Adding one without the other leaves a handler attached after
        // the bar closes.
        base.OnPreOpen();

        // update player level, exp
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, RefreshPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 4, RefreshPlayerLevelExpChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 6, RefreshPlayerActivityChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 7, OnPlayerVipChange);
        // Two different packet keys both route to OnChatNotify, which ignores the packet and only
        // rechecks the chat state.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 5, OnChatNotify);

        // Buff updates go to S01cc_GetAdditionBuffList, which reads the buff ids from
        // PlayerInforMgr rather than from the packet.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 204, S01cc_GetAdditionBuffList);

        WinMsg.RegisterMsg(WinMsgType.UpdateMailCount, OnUpdateMailCount);
        WinMsg.RegisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 7, ChangePlayerIconBorder);
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerNameEvent += OnPlayerChangeNameEvent;
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerIconEvent += OnChangePlayerIconEvent;
    }

    protected override void OnOpen()
    {
        // OnChatNotify is passed null because it never reads its packet. Running it and
        // RefreshView here fills the bar immediately instead of waiting for the first server
        // message.
        base.OnOpen();
        OnChatNotify(null);
        RefreshView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, RefreshPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 4, RefreshPlayerLevelExpChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 6, RefreshPlayerActivityChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 5, OnChatNotify);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 204, S01cc_GetAdditionBuffList);

        WinMsg.UnregisterMsg(WinMsgType.UpdateMailCount, OnUpdateMailCount);
        WinMsg.UnregisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerNameEvent -= OnPlayerChangeNameEvent;
        PluginSingleton<PlayerInforMgr>.Instance.changePlayerIconEvent -= OnChangePlayerIconEvent;
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 7, ChangePlayerIconBorder);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    #region Toggle Event
    void OpenStrengthTips()
    {
        // The tooltip text comes from UpdateStrengthTips through the label's UpdateCallBack rather
        // than being set once, so the recovery tips can change while shown. CloseStrengthTips must
        // remove this same delegate, or it stays attached to the shared tooltip label.
        Singleton<FontToolTips>.Instance.ShowTips(mainGold.bg.gameObject, UIWidget.Pivot.Bottom);
        EventDelegate.Add(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateStrengthTips);
    }

    void UpdateStrengthTips()
    {
        Singleton<FontToolTips>.Instance.tipsLabel.text = PluginSingleton<DailyRefreshValueMgr>.Instance.powerRecoverRefreshInfo.GetRecoverTips();
    }

    void CloseStrengthTips()
    {
        Singleton<FontToolTips>.Instance.ShowTips(null);
        EventDelegate.Remove(Singleton<FontToolTips>.Instance.tipsLabel.UpdateCallBack, UpdateStrengthTips);
    }

    void OnAddStrengthEvent()
    {
        // Routes through ProcessAddEvent so activity and gold purchases share one dispatch point.
        ProcessAddEvent(DailyRefresh_ValueType.Activity);
    }

    public void OpenGoldTreeWindow()
    {
        DefaultOpen.OpenBuyGoldWindow();
    }

    void OnAddCystalEvent()
    {
        DefaultOpen.OpenRechargeWindow();
    }

    void ProcessAddEvent(DailyRefresh_ValueType _type)
    {
        // Only Activity and Gold are handled; any other DailyRefresh_ValueType falls through and
        // nothing opens.
        switch (_type)
        {
            case DailyRefresh_ValueType.Activity: DefaultOpen.PopToBuyActivity(); break;
            case DailyRefresh_ValueType.Gold: DefaultOpen.PopToBuyGold(); break;
        }
    }
    #endregion

    #region ViewGroup
    /// <summary>
    /// Relies on currentType already being set; SwitchWindow assigns it before calling here.
    /// </summary>
    void ShowCurrentGroup(bool showCurrency = true)
    {
        // main or not
        containerBack.SetActive(currentType != ToggleWindow.Boshi);
        containerMain.SetActive(currentType == ToggleWindow.Boshi);
        if (currentType != ToggleWindow.Boshi)
        {
            otherStrength.SetActive(showCurrency);
            otherGold.SetActive(showCurrency);
            otherCystal.SetActive(showCurrency);
        }

        // Each list is shown for its own screen and hidden otherwise, so after any switch only the
        // current screen's objects remain active.
        foreach (ToggleWindow winType in viewGroupList.Keys)
        {
            List<GameObject> list = viewGroupList[winType];
            bool _show = winType == currentType;

            for (int i = 0; i < list.Count; ++i)
                list[i].SetActive(_show);
        }
    }
    #endregion

    #region Proccess Callback

    /// <summary>
    /// The level, money, activity and VIP handlers all trigger a full RefreshView; none of them
    /// reads the packet contents.
    /// </summary>
    protected void RefreshPlayerLevelExpChange(NetworkPacket _msg)
    {
        RefreshView();
    }

    protected void RefreshPlayerMoneyChange(NetworkPacket _msg)
    {
        RefreshView();
    }

    protected void RefreshPlayerActivityChange(NetworkPacket _msg)
    {
        RefreshView();
    }

    void OnPlayerVipChange(NetworkPacket _msg)
    {
        RefreshView();
    }

    void OnUpdateMailCount(params object[] _objs)
    {
        RefreshView();
    }

    /// <summary>
    /// 设置玩家头像
    /// </summary>
    public void SetPortrait()
    {
        // An iconId of 0 leaves the portrait sprite as it was instead of loading an icon.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.iconId == 0)
        {
            return;
        }

        RefIcon.SetSprite(playerGroup.icon, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.iconId);
    }

    /// <summary>
    /// 设置标记
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_cnt"></param>
    public void SetTag(TagType _type, int _cnt)
    {
        // Counts above 9 show N so the badge stays one character, and a count of zero or less
        // hides it. For 12 the badge shows N, for 5 it shows 5, and for 0 it is hidden with text
        // 0. Only TagType.Mail is handled; other types change nothing.
        string _tagString = _cnt > 9 ? "N" : _cnt.ToString();
        bool _tagShow = _cnt > 0;

        switch (_type)
        {
            case TagType.Mail:
                {
                    mailTag.SetActive(_tagShow);
                    mailTag.text = _tagString;
                }
                break;
        }
    }

    /// <summary>
    /// 显示切换
    /// </summary>
    /// <param name="_type"></param>
    public void SwitchWindow(ToggleWindow _type)
    {
        // Each case sets the back caption from a language key and replaces the click handler with
        // EventDelegate.Set, so the previous screen's handler is dropped rather than added to.
        // showCurrency stays true unless the case clears it.
        bool showCurrency = true;
        switch (_type)
        {
            // Boshi and Adventure leave the back button untouched, and Boshi then shows the main
            // layout. A type with no case also keeps the previous caption and handler.
            case ToggleWindow.Boshi:
                break;
            case ToggleWindow.Adventure:
                break;
            case ToggleWindow.RisksLevel:

                // Cases that set showCurrency to false keep the back button but hide the three
                // back-layout resource buttons.
                levelBack.content.text = GameMessage.GetLang("BackButton_LevelSelect");

                EventDelegate.Set(levelBack.onClick, RiskLevelsWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.RisksLevelInfo:

                levelBack.content.text = GameMessage.GetLang("BackButton_LevelInfo");

                EventDelegate.Set(levelBack.onClick, LevelInfoWindow.instance.OnReturn);
                break;
            case ToggleWindow.Arena:

                levelBack.content.text = GameMessage.GetLang("BackButton_Arena");
                EventDelegate.Set(levelBack.onClick, ArenaPrepareWindow.instance.OnReturn);
                break;
            case ToggleWindow.Divition:
                levelBack.content.text = GameMessage.GetLang("BackButton_Divition");
                EventDelegate.Set(levelBack.onClick, DivinationWindow.instance.OnReturn);
                break;
            case ToggleWindow.Equip:
                levelBack.content.text = GameMessage.GetLang("BackButton_Equip");
                EventDelegate.Set(levelBack.onClick, EquipWindow.instance.OnReturn);
                break;
            case ToggleWindow.EquipDeatils:
                levelBack.content.text = GameMessage.GetLang("BackButton_EquipDetiles");
                EventDelegate.Set(levelBack.onClick, EquipDetailWindow.instance.OnReturn);
                break;
            case ToggleWindow.Upgrade:

                levelBack.content.text = GameMessage.GetLang("BackButton_Upgrade");
                EventDelegate.Set(levelBack.onClick, UpgradeWindow.instance.OnReturn);
                break;
            case ToggleWindow.Shop:

                levelBack.content.text = GameMessage.GetLang("BackButton_Shop");
                EventDelegate.Set(levelBack.onClick, ShopMarketWindow.instance.OnReturn);
                break;
            case ToggleWindow.BossLevel:

                levelBack.content.text = GameMessage.GetLang("BackButton_Boss");
                EventDelegate.Set(levelBack.onClick, BossLevelWindow.instance.OnReturn);
                break;
            case ToggleWindow.BossReady:

                levelBack.content.text = GameMessage.GetLang("BackButton_BossReady");
                EventDelegate.Set(levelBack.onClick, BossLevelInfoWindow.instance.OnReturn);
                break;
            case ToggleWindow.Activity:
                levelBack.content.text = GameMessage.GetLang("BackButton_Activity");
                EventDelegate.Set(levelBack.onClick, ActivityWindow.instance.OnReturn);
                break;
            case ToggleWindow.Bag:
                levelBack.content.text = GameMessage.GetLang("BackButton_Bag");
                EventDelegate.Set(levelBack.onClick, BagWindow.instance.OnReturn);
                break;
            case ToggleWindow.Friend:
                levelBack.content.text = GameMessage.GetLang("BackButton_Friend");
                EventDelegate.Set(levelBack.onClick, FriendsWindow.instance.OnReturn);
                break;
            case ToggleWindow.ClimbingTower:

                levelBack.content.text = GameMessage.GetLang("BackButton_ClimbTower");
                EventDelegate.Set(levelBack.onClick, ClimbTowerInforWindow.instance.OnReturn);
                break;
            case ToggleWindow.Task:

                levelBack.content.text = GameMessage.GetLang("BackButton_Tesk");
                EventDelegate.Set(levelBack.onClick, MissionAndAchieveWindow.instance.OnReturn);
                break;
            case ToggleWindow.Challenge:

                levelBack.content.text = GameMessage.GetLang("BackButton_Challenge");
                EventDelegate.Set(levelBack.onClick, ChallengeWindow.instance.OnReturn);
                break;
            case ToggleWindow.Trail:

                levelBack.content.text = GameMessage.GetLang("BackButton_Trail");
                EventDelegate.Set(levelBack.onClick, TrialSelectWindow.instance.OnReturn);
                break;
            case ToggleWindow.TrailReady:
                levelBack.content.text = GameMessage.GetLang("BackButton_TrailReady");

                EventDelegate.Set(levelBack.onClick, TrialReadyWindow.instance.OnReturn);
                break;
            case ToggleWindow.WorldBoss:

                levelBack.content.text = GameMessage.GetLang("BackButton_WorldBoss");
                EventDelegate.Set(levelBack.onClick, WorldBossWindow.instance.OnReturn);
                break;
            case ToggleWindow.Sign:
                levelBack.content.text = GameMessage.GetLang("BackButton_Sign");
                // Sign returns through DefaultOpen.OpenMainWindow instead of a window's OnReturn.
                EventDelegate.Set(levelBack.onClick, DefaultOpen.OpenMainWindow);
                break;
            case ToggleWindow.Chat:
                levelBack.content.text = GameMessage.GetLang("BackButton_Chat");
                EventDelegate.Set(levelBack.onClick, ChatWindow.instance.OnReturn);
                break;
            case ToggleWindow.CardManual:
                levelBack.content.text = GameMessage.GetLang("BackButton_CardManual");
                EventDelegate.Set(levelBack.onClick, CardManualWindow.instance.OnReturn);
                break;
            case ToggleWindow.Recyle:
                levelBack.content.text = GameMessage.GetLang("BackButton_Recyle");
                EventDelegate.Set(levelBack.onClick, RecyleWindow.instance.OnReturn);
                break;
            case ToggleWindow.ElementSelect:
                levelBack.content.text = GameMessage.GetLang("BackButton_Element");
                EventDelegate.Set(levelBack.onClick, ElementSelectWindow.instance.OnReturn);
                break;
            case ToggleWindow.ElementReady:
                levelBack.content.text = GameMessage.GetLang("BackButton_ElementReady");
                EventDelegate.Set(levelBack.onClick, ElementWindow.instance.OnReturn);
                break;
            case ToggleWindow.SkyArena:
                levelBack.content.text = GameMessage.GetLang("BackButton_SkyArena");
                EventDelegate.Set(levelBack.onClick, SkyArenaWindow.instance.OnReturn);
                break;
            case ToggleWindow.Guild:
                levelBack.content.text = GameMessage.GetLang("BackButton_Guild");
                EventDelegate.Set(levelBack.onClick, GuildQueryWindow.instance.OnReturn);
                break;
            case ToggleWindow.GuildInfo:

                // GuildInfo reuses the Guild caption key but has its own return handler.
                levelBack.content.text = GameMessage.GetLang("BackButton_Guild");
                EventDelegate.Set(levelBack.onClick, GuildInfoWindow.instance.OnReturn);
                break;
            case ToggleWindow.SpecialDivination:
                levelBack.content.text = GameMessage.GetLang("BackButton_MosterChou");
                EventDelegate.Set(levelBack.onClick, SpecialDivinationWindow.instance.OnReturn);
                break;
            case ToggleWindow.RechargeMall:
                // This caption is given as its `$` id, whose text the label shows.
                levelBack.content.text = "$Win_Vip_Recharge";
                EventDelegate.Set(levelBack.onClick, ShopBuyCrystalWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.CheckOtherTeam:
                levelBack.content.text = GameMessage.GetLang("BackButton_CheckOtherTeam");
                EventDelegate.Set(levelBack.onClick, CheckOtherTeamWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.GuildLevelBack:
                levelBack.content.text = GameMessage.GetLang("BackButton_GuildLevel");
                EventDelegate.Set(levelBack.onClick, GuildLevelWindow.instance.OnReturn);
                break;
            case ToggleWindow.GuildStageBack:
                levelBack.content.text = GameMessage.GetLang("BackButton_GuildStage");
                EventDelegate.Set(levelBack.onClick, GuildStageWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.TDInfo:
                levelBack.content.text = GameMessage.GetLang("BackButton_TDInfoWindow");
                EventDelegate.Set(levelBack.onClick, TDInfoWindow.instance.OnReturn);
                break;
            case ToggleWindow.TDMapView:

                levelBack.content.text = GameMessage.GetLang("BackButton_TDMapView");
                EventDelegate.Set(levelBack.onClick, TDMapViewWindow.instance.OnReturn);
                break;
            case ToggleWindow.GuildWar:
                levelBack.content.text = GameMessage.GetLang("BackButton_GuildWar");
                EventDelegate.Set(levelBack.onClick, GuildWarWindow.instance.OnReturn);
                showCurrency = false;
                break;

            case ToggleWindow.RichRisk:
                levelBack.content.text = GameMessage.GetLang("BackButton_RickRisk");
                EventDelegate.Set(levelBack.onClick, RichRiskWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.Guardian:
                // Guardian reuses the RichRisk caption key with its own return handler.
                levelBack.content.text = GameMessage.GetLang("BackButton_RickRisk");
                EventDelegate.Set(levelBack.onClick, GuardianWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.SearchLevel:
                // SearchLevel reuses the Arena caption key but returns through ArenaSelectWindow.
                levelBack.content.text = GameMessage.GetLang("BackButton_Arena");
                EventDelegate.Set(levelBack.onClick, ArenaSelectWindow.instance.OnReturn);
                break;
            case ToggleWindow.ClimbingTowerJP:

                levelBack.content.text = GameMessage.GetLang("BackButton_ThousandTowers");
                EventDelegate.Set(levelBack.onClick, ClimbTowerInforJpWindow.instance.OnReturn);
                break;
            case ToggleWindow.TeamArena:
                levelBack.content.text = GameMessage.GetLang("BackButton_LadderArena");
                EventDelegate.Set(levelBack.onClick, TeamArenaWindow.instance.OnReturn);
                break;
            case ToggleWindow.SpecialDivinationElementSelect:
                levelBack.content.text = GameMessage.GetLang("BackButton_ElementDivination");
                EventDelegate.Set(levelBack.onClick, SpecialDivinationElementWindow.instance.OnReturn);
                break;
            case ToggleWindow.HonorArenaRankView:
                levelBack.content.text = GameMessage.GetLang("BackButton_HonorView");
                EventDelegate.Set(levelBack.onClick, HonorArenaWindow.instance.OnReturn);
                break;

            case ToggleWindow.HonorArenaFinalRankView:
                levelBack.content.text = GameMessage.GetLang("BackButton_HonorFinalView");
                EventDelegate.Set(levelBack.onClick, HonorArenaFinalWindow.instance.OnReturn);
                break;

            case ToggleWindow.GuildWarFinalSelect:
                levelBack.content.text = GameMessage.GetLang("BackButton_GuildWarFinal");
                EventDelegate.Set(levelBack.onClick, GuildWarFinalWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.SearchLevelReward:
                levelBack.content.text = GameMessage.GetLang("BackButton_Maze");
                EventDelegate.Set(levelBack.onClick, SearchLevelWindow.instance.OnReturn);
                showCurrency = false;
                break;
            case ToggleWindow.SearchLevelRewardSelect:
                levelBack.content.text = GameMessage.GetLang("BackButton_UndergroundPalace");
                EventDelegate.Set(levelBack.onClick, SearchLevelRewardWindow.instance.OnReturn);
                showCurrency = false;
                break;
        }

        // currentType must be assigned before ShowCurrentGroup runs, because that method reads it
        // to choose containers and view lists.
        currentType = _type;
        ShowCurrentGroup(showCurrency);
    }

    public void SetSceneTitle(string _txt)
    {
        scenTitle.text = _txt;
        scenTitle.SetActive(true);
    }

    void OnPlayerChangeNameEvent(string _strName)
    {
        RefreshView();
    }

    void OnChangePlayerIconEvent(int _cardId)
    {
        RefreshView();
    }

    void ChangePlayerIconBorder(NetworkPacket _msg)
    {
        // The bar refreshes only when the packet reports SettingResult.Succeed; any other result
        // leaves it unchanged.
        S_ChangePlayerIconBorder.data _data = _msg.GetPacketData<S_ChangePlayerIconBorder.data>();
        if (_data.ret == core.ProtoEnum.SettingResult.Succeed)
        {
            RefreshView();
        }
    }

    void OnChatNotify(NetworkPacket _msg)
    {
        // If chat is locked, the marker is always hidden. While delayed downloads are pending, or
        // while the chat window is open, the marker is left as it is. Otherwise it shows when
        // ChatMgr reports at least one new message.
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.Chat, false))
        {
            chatButtonRedLabel.gameObject.SetActive(false);
            return;
        }

        if (PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count > 0)
            return;

        if (ChatWindow.instance.hasOpen)
        {
            return;
        }
        chatButtonRedLabel.gameObject.SetActive(ChatMgr.Instance.GetNewChatCount() > 0);
    }

    void S01cc_GetAdditionBuffList(NetworkPacket _msg)
    {
        // Walks the player's current buff ids and creates a row from buffPrefab under buffTable
        // only when the pool is shorter than the list. For example, with 3 ids and 5 pooled rows,
        // rows 0 to 2 are filled and the next loop hides rows 3 and 4. With 6 ids, one new row is
        // added.
        for (int i = 0; i < PluginSingleton<PlayerInforMgr>.Instance.buffList.Count; ++i)
        {
            if (i >= buffList.Count)
            {
                BuffGroup group = new BuffGroup();
                group.InitGroup(NGUITools.AddChild(buffTable.gameObject, buffPrefab));
                buffList.Add(group);
            }

            // SetGroupValue hides the row itself when the id has no RefPlayerAdditionBuff entry,
            // so fewer rows may be visible than there are ids.
            buffList[i].SetGroupValue(PluginSingleton<PlayerInforMgr>.Instance.buffList[i]);
        }
        for (int i = PluginSingleton<PlayerInforMgr>.Instance.buffList.Count; i < buffList.Count; ++i)
            buffList[i].parent.SetActive(false);

        // Repositioning runs after rows are added, filled or hidden, so the table layout matches
        // the rows now active.
        buffTable.Reposition();
    }

    void OnWindowOpen(params object[] _objs)
    {
        // The first argument must be the BaseWindow that opened. The marker is cleared when that
        // window is the chat window, except while delayed downloads are pending.
        BaseWindow _window = (BaseWindow)_objs[0];
        if (PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count > 0)
        {
            return;
        }

        if (_window == ChatWindow.instance)
        {
            chatButtonRedLabel.gameObject.SetActive(false);
        }
    }
    #endregion

}

/// <summary>
/// VIP badge. The label is a component on the parent object itself, and the background is a child
/// named Spt_Bg.
/// </summary>
public class VIPGroup : UIGroup
{
    public UILabelEx lblVipLvl;
    public UISprite sptVipBg;
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        lblVipLvl = _parent.GetComponent<UILabelEx>();
        sptVipBg = _parent.GetChildControl<UISprite>("Spt_Bg");
    }

    public void SetVipGroup(int _vipLevel)
    {
        // When VersionMgr.openVipView is false, the label text is empty and the background sprite
        // is set with an empty name instead of the level's icons.
        lblVipLvl.text = PluginSingleton<VersionMgr>.Instance.openVipView ? PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(_vipLevel) : string.Empty;
        RefIcon.SetSprite(sptVipBg, PluginSingleton<VersionMgr>.Instance.openVipView ? PluginSingleton<GeneralDefine>.Instance.GetVIPBgIcon(_vipLevel) : string.Empty);
    }

    public void Show(bool _show)
    {
        parent.SetActive(_show);
    }
}

/// <summary>
/// One currency slot: value label, add button and background found by child name, plus a
/// UIEventTrigger on the parent stored as groupButton.
/// </summary>
public class ResourceUIButton : UIGroup
{
    public UILabelEx value;
    public UIButton add;
    public UISprite bg;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        value = _parent.GetChildControl<UILabelEx>("Lbl_Value");
        // AddMissingComponent reuses an existing UIEventTrigger on the parent and adds one only if
        // none exists, so initializing twice doesn't stack triggers.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        add = _parent.GetChildControl<UIButton>("Btn_Add");
        bg = _parent.GetChildControl<UISprite>("Spt_Bg");
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
    }

    public void SetActive(bool active)
    {
        parent.SetActive(active);
    }
}

/// <summary>
/// One buff icon row. SetGroupValue fills it from RefPlayerAdditionBuff and wires press and release
/// to show and hide a tooltip.
/// </summary>
public class BuffGroup : UIGroup
{
    public UISprite buffIcon;
    public RefPlayerAdditionBuff additionBuff;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(this.parent);
        buffIcon = parent.GetChildControl<UISprite>("Spt_Item");
    }

    public void SetGroupValue(int _buffId)
    {
        // sid is stored before the lookup, so it holds the last id even when that id is unknown
        // and the row is hidden.
        sid = _buffId;
        additionBuff = RefPlayerAdditionBuff.GetAdditionBuff(_buffId);
        parent.SetActive(additionBuff != null);
        if (additionBuff == null)
            return;

        RefIcon.SetSprite(buffIcon, additionBuff.IconId);

        // EventDelegate.Set replaces earlier handlers, so reusing a pooled row for a new buff
        // doesn't pile up press or release calls.
        EventDelegate.Set(groupButton.onPress, PressSkill);
        EventDelegate.Set(groupButton.onRelease, ReleaseSkill);
    }

    void PressSkill()
    {
        // The tooltip is anchored to the row's right side, and its name, introduction and
        // description come from language keys on the buff record. It reads additionBuff, which
        // SetGroupValue assigns before wiring this handler.
        Singleton<ItemToolTips>.Instance.ShowItemTips(parent, UIWidget.Pivot.Right, additionBuff.IconId, GameMessage.GetLang(additionBuff.Name), GameMessage.GetLang(additionBuff.Introduce), GameMessage.GetLang(additionBuff.Describe));
    }

    void ReleaseSkill()
    {
        Singleton<ItemToolTips>.Instance.HideToolTips();
    }
}
