/*
 * Shows the player's boss fights and the pending prizes in one scrolling table, keeps both in step
 * with server messages, and lets the player select a boss, start the fight, invite friends or
 * claim a prize. OnPreOpen registers the packet handlers and then asks BossLevelMgr for the boss
 * list, the prize list and the evolve-stone count, and OnPreClose unregisters the same handlers.
 * Replies rebuild or patch the two row dictionaries, bossViewList and prizeViewList, from the
 * manager's data, keyed by each entry's sId. The selected boss (currentSelect) drives the header,
 * the 3D model preview and the fight and invite buttons. Starting a fight can first show a
 * prize-overflow warning, which the player can mute until the next daily reset hour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using c2g;

public class BossLevelWindow : BaseWindowWrapper<BossLevelWindow>
{
    /// <summary>
    /// LocalSave key holding DateTime.Now.ToString() from the moment the player chose to mute the
    /// overflow warning; PrepareFightBoss parses it back.
    /// </summary>
    private const string HINT_PREF_KEY = "BossLevel_LastTimeIgnorePrizeOverflow";
    /// <summary>
    /// Hour of the day at which a muted overflow warning comes back; PrepareFightBoss also compares
    /// it with DateTime.Now.Hour.
    /// </summary>
    private const int IGNORE_OVER_AFTER = 3;

    UIButton buttonFight;
    UIButton buttonInvite;
    UISprite inviteDone;

    UITexture avatar;
    GameObject avatarControl;
    ModelPreview modelPreview;

    UISprite bossElement;
    UILabelEx bossLevel;
    UILabelEx bossName;

    UILabel recommendFightPowerLabel;
    UILabel stoneLabel;
    UILabel lblChipLimit;
    UILabel lblPrizeCacheLimit;

    UIPanel uiPanel_MySelf;
    UITable uiGrid_MySelfBoss;
    GameObject tempBoss;
    GameObject tempPrize;

    UILabelEx Lbl_AwakenLimit;

    /// <summary>
    /// One row per boss, keyed by sId, cloned from tempBoss under uiGrid_MySelfBoss;
    /// RefreshBossViewList reconciles it against BossLevelMgr.bossInfoList.
    /// </summary>
    Dictionary<long, BossViewGroup> bossViewList = new Dictionary<long, BossViewGroup>();

    /// <summary>
    /// One row per prize, keyed by sId, cloned from tempPrize into the same table as the boss rows.
    /// </summary>
    Dictionary<long, PrizeViewGroup> prizeViewList = new Dictionary<long, PrizeViewGroup>();

    /// <summary>
    /// Null means nothing is selected and the fight button is disabled; SelectBoss compares it by
    /// reference to skip rebuilding the model preview.
    /// </summary>
    BossLevelInfo currentSelect = null;

    /// <summary>
    /// Read once at init; it is both the fight-warning threshold and the denominator of the prize
    /// limit label.
    /// </summary>
    int maxPrizeCache;

    /// <summary>
    /// Runs once to look up controls and bind buttons; the chip limit label is filled here and
    /// filled again only after a prize is received.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        buttonInvite = uiPrefab.GetChildControl<UIButton>("Btn_InviteFriends");

        inviteDone = uiPrefab.GetChildControl<UISprite>("Spt_InviteFriendDone");

        tempBoss = uiPrefab.GetChildControl<Transform>("Template/BossView").gameObject;
        tempPrize = uiPrefab.GetChildControl<Transform>("Template/PrizeView").gameObject;

        avatar = uiPrefab.GetChildControl<UITexture>("Texture_Boss");
        avatarControl = uiPrefab.GetChildControl<Transform>("Texture_BossControl").gameObject;
        bossElement = uiPrefab.GetChildControl<UISprite>("Spt_Element");
        bossLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossLevel");
        bossName = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossName");

        stoneLabel = uiPrefab.GetChildControl<UILabel>("Group_EvolveStone/Lbl_Value");

        uiPanel_MySelf = uiPrefab.GetChildControl<UIPanel>("UISv_MySelf/Panel");
        uiGrid_MySelfBoss = uiPrefab.GetChildControl<UITable>("UISv_MySelf/Panel/UIGrid");
        // With alphabetic sorting the row names decide the order, so prize rows named "a…" sort
        // ahead of boss rows named "b…".
        uiGrid_MySelfBoss.sorting = UITable.Sorting.Alphabetic;

        recommendFightPowerLabel = uiPrefab.GetChildControl<UILabel>("Lbl_FightForce");
        lblChipLimit = uiPrefab.GetChildControl<UILabel>("Lbl_ChipLimit");
        lblChipLimit.text = string.Format(
            GameMessage.GetLang("$BossLevel_ChipLimit")
            , PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.BossKillChip)
            , PluginSingleton<GeneralDefine>.Instance.BossChipLimit);
        lblPrizeCacheLimit = uiPrefab.GetChildControl<UILabel>("Lbl_RewardLimit");
        maxPrizeCache = RefFactor.GetRefFactor("BossRewardKeepingLimit").Value;

        EventDelegate.Set(buttonFight.onClick, PrepareFightBoss);
        EventDelegate.Set(buttonInvite.onClick, InviteFriend);

        Lbl_AwakenLimit = uiPrefab.GetChildControl<UILabelEx>("Lbl_AwakenLimit");
        RefreshAwakenLimit();

        subUIPanels.Add(uiPanel_MySelf);
        // Starts with empty header labels and a disabled fight button until boss data arrives.
        UnSelectBoss();
    }

    /// <summary>
    /// Handlers are registered before the requests go out so that the replies are caught; the three
    /// daily-refresh message kinds all lead to OnUpdateDailyEvolStone.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Drops any selection left from the previous opening; AddBossView will auto-select the
        // first boss that arrives.
        UnSelectBoss();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_GetBossLevelList, OnGetBossLevelListMsg);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_BossLevelInfo, OnGetBossLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_DelBossLevelInfo, OnDelBossLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_ReceiveBossLevelRewards, OnGetBossPrizeResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_GetBossPrizeList, OnGetBossPrizeList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_BossLevelInfoForPrize, OnGetBossPrizeInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_DelBossLevelInfoForPrize, OnDelBossPrize);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.CB_MSG, (int)CB.S_InviteFriendsFightBoss, OnInviteFriend);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.C_REFRESH_VARIABLE, OnUpdateDailyEvolStone);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.C_RESIST_REFRESH_VALUE, OnUpdateDailyEvolStone);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.NTF_REFRESH_CHANGE_VALUE, OnUpdateDailyEvolStone);

        WinMsg.RegisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);
        WinMsg.RegisterMsg(WinMsgType.CutDownTimeOver, OnGuideFight);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Equip_Boss);
        //请求boss列表
        Singleton<BossLevelMgr>.Instance.Send_RequireBossLevelList();
        //请求奖励列表
        Singleton<BossLevelMgr>.Instance.Send_RequireBossPrizeList();
        // The answer comes back through the DAILY_REFRESH_VALUE handlers registered above and
        // updates stoneLabel.
        PluginSingleton<DailyRefreshValueMgr>.Instance.SendQueryEvoleStone();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The awaken count may have changed while the window was closed, so the label is rebuilt
        // on every open.
        RefreshAwakenLimit();
    }

    /// <summary>
    /// Must unregister exactly the set registered in OnPreOpen, or the left-over handlers keep
    /// running against this closed window. The row dictionaries are not cleared, so the rows remain
    /// and are reconciled on the next open.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_GetBossLevelList, OnGetBossLevelListMsg);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_BossLevelInfo, OnGetBossLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_DelBossLevelInfo, OnDelBossLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_ReceiveBossLevelRewards, OnGetBossPrizeResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_GetBossPrizeList, OnGetBossPrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_BossLevelInfoForPrize, OnGetBossPrizeInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_DelBossLevelInfoForPrize, OnDelBossPrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.CB_MSG, (int)CB.S_InviteFriendsFightBoss, OnInviteFriend);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.C_REFRESH_VARIABLE, OnUpdateDailyEvolStone);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.C_RESIST_REFRESH_VALUE, OnUpdateDailyEvolStone);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)MessageType.DAILY_REFRESH_VALUE, (int)GD2C_DailyRefreshValue.NTF_REFRESH_CHANGE_VALUE, OnUpdateDailyEvolStone);

        WinMsg.UnregisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);
        WinMsg.UnregisterMsg(WinMsgType.CutDownTimeOver, OnGuideFight);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Clears the selection and destroys the model preview.
        UnSelectBoss();
    }

    void RefreshBossViewList()
    {
        // The keys are copied first because RemoveBossView removes entries from bossViewList, and
        // changing a Dictionary while enumerating it throws.
        List<long> ids = new List<long>(bossViewList.Keys);
        for (int i = 0, imax = ids.Count; i != imax; i++)
        {
            if (Singleton<BossLevelMgr>.Instance.GetBossInfo(ids[i]) == null)
                RemoveBossView(ids[i]);
        }

        // AddBossView both creates missing rows and refreshes existing ones, so every boss in the
        // manager ends up with an up-to-date row.
        foreach (var item in Singleton<BossLevelMgr>.Instance.bossInfoList)
        {
            AddBossView(item.Value);
        }

        uiGrid_MySelfBoss.Reposition();

        // Guide_SetCutDownTime receives only the first row's GameObject in dictionary order; the
        // break stops after one.
        if (bossViewList.Count > 0)
        {
            WinMsg.SendMsg(WinMsgType.Guide, 0);
            foreach (var item in bossViewList.Values)
            {
                WinMsg.SendMsg(WinMsgType.Guide_SetCutDownTime, item.parent);
                break;
            }
        }
    }

    /// <summary>
    /// 刷新奖励列表
    /// </summary>
    void RefreshPrizeViewList()
    {
        // Copied for the same reason as in RefreshBossViewList, because RemovePrizeView edits
        // prizeViewList.
        List<long> ids = new List<long>(prizeViewList.Keys);
        for (int i = 0, imax = ids.Count; i != imax; i++)
        {
            if (Singleton<BossLevelMgr>.Instance.GetPrizeInfo(ids[i]) == null)
                RemovePrizeView(ids[i]);
        }

        foreach (KeyValuePair<long, BossPrizeInfo> piece in Singleton<BossLevelMgr>.Instance.prizeInfoList)
        {
            AddPrizeView(piece.Value);
        }

        RefreshPrizeCacheLimit();

        uiGrid_MySelfBoss.Reposition();

        // Puts a guide circle on the first prize's receive button only while guide group 52 is
        // unfinished; OnGetBossPrizeResult finishes that group.
        if (prizeViewList.Count > 0 && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(52))
        {
            foreach (var item in prizeViewList.Values)
            {
                UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", item.groupButton.gameObject, true);
                break;
            }
        }

        // Same "current/limit" text that OnUpdateDailyEvolStone writes, e.g. "3/10".
        stoneLabel.text = string.Format("{0}/{1}",
            PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.BossEvolveStone),
            PluginSingleton<GeneralDefine>.Instance.LimitBossEvolveStone);
    }

    /// <summary>
    /// 创建一个boss
    /// </summary>
    void AddBossView(BossLevelInfo _info)
    {
        if (_info == null || _info.refData == null)
            return;
        BossViewGroup groupView = null;
        if (!bossViewList.TryGetValue(_info.sId, out groupView))
        {
            groupView = new BossViewGroup();
            GameObject go = NGUITools.AddChild(uiGrid_MySelfBoss.gameObject, tempBoss);
            groupView.InitGroup(go);
            groupView.parent.SetActive(true);
            bossViewList.Add(_info.sId, groupView);
        }

        // An sId of 0 counts as no selection, the same value SetGroupValue stores for a null info.
        if (currentSelect == null || currentSelect.sId == 0)
            SelectBoss(_info);

        groupView.SetGroupValue(_info);
        // Rebinding on every call replaces the previous handler, so a click selects the latest
        // info object for this sId.
        groupView.SetOnClickCall(() => { SelectBoss(_info); }, false);

        // Sort key for the alphabetically sorted table; the view is named "b" plus this number,
        // zero-padded to 16 digits so names compare in number order.
        // Grade dominates, then own bosses (100000000000) come before friends' (200000000000), then hp.
        // Example: grade 3, own boss, hp 290 gives 3000000000000 + 100000000000 + 290, named
        // "b0003100000000290".
        long order = (_info.bossGrade * 1000000000000L) +
                                (_info.ownerId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id ? 100000000000L : 200000000000L) +
                                _info.hp;
        groupView.parent.name = ("b" + order.ToString("D16")).ToString();

        // Asks the table to lay itself out again instead of repositioning immediately.
        uiGrid_MySelfBoss.repositionNow = true;
    }

    /// <summary>
    /// 删除一个boss
    /// </summary>
    void RemoveBossView(long _sid)
    {
        if (currentSelect != null && currentSelect.sId == _sid)
            UnSelectBoss();

        if (bossViewList.ContainsKey(_sid))
        {
            bossViewList[_sid].parent.Destroy();
            bossViewList.Remove(_sid);
            uiGrid_MySelfBoss.repositionNow = true;
        }

        foreach (var item in bossViewList.Keys)
        {
            SelectBoss(Singleton<BossLevelMgr>.Instance.GetBossInfo(item));
            break;
        }
    }

    /// <summary>
    /// Shows the used awaken count against the "BossLevelJX_Times" ref factor and resets the label
    /// colour to white.
    /// </summary>
    void RefreshAwakenLimit()
    {
        int awakenCount = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.AwakenCount);
        Lbl_AwakenLimit.text = GameMessage.GetLang("$BossLevel_AwakenLimit", awakenCount, RefFactor.GetRefFactor("BossLevelJX_Times").Value);
        Lbl_AwakenLimit.color = Color.white;
    }

    void RefreshPrizeCacheLimit()
    {
        // PrizeCount over maxPrizeCache; the same comparison as PrepareFightBoss, which warns once
        // the count reaches the limit.
        lblPrizeCacheLimit.text = GameMessage.GetLang("$BossLevel_RewardLimit", Singleton<BossLevelMgr>.Instance.PrizeCount, maxPrizeCache);
    }

    /// <summary>
    /// 创建一个奖励
    /// </summary>
    void AddPrizeView(BossPrizeInfo _info)
    {
        if (_info == null || _info.refData == null)
            return;

        PrizeViewGroup groupView = null;
        if (!prizeViewList.TryGetValue(_info.sId, out groupView))
        {
            groupView = new PrizeViewGroup();
            GameObject go = NGUITools.AddChild(uiGrid_MySelfBoss.gameObject, tempPrize);
            groupView.InitGroup(go);
            groupView.parent.SetActive(true);
            // "a" plus the expiry as yyyyMMddHHmmss; the fields run from year down to second, so
            // the alphabetic order puts earlier expiries first. The name is set only when the row
            // is created.
            groupView.parent.name = ("a" + _info.expiredTime.ToString("yyyyMMddHHmmss")).ToString();

            uiGrid_MySelfBoss.repositionNow = true;

            prizeViewList.Add(_info.sId, groupView);
        }

        groupView.SetGroupValue(_info);
        groupView.SetOnClickCall(() => { ReceiveReward(_info); }, false);
    }

    /// <summary>
    /// Besides destroying the row, it stops any guide effect on the row's receive button.
    /// </summary>
    void RemovePrizeView(long _sid)
    {
        if (prizeViewList.ContainsKey(_sid))
        {
            prizeViewList[_sid].parent.Destroy();
            prizeViewList[_sid].groupButton.gameObject.StopEffect();
            prizeViewList.Remove(_sid);
            uiGrid_MySelfBoss.repositionNow = true;
        }
    }

    /// <summary>
    /// 选中一个boss
    /// </summary>
    void SelectBoss(BossLevelInfo _info)
    {
        if (_info == null)
            return;
        //选中
        buttonFight.isEnabled = true;

        RefCard RefCard = RefCard.GetCardData(_info.refData.BOSSID);

        bossLevel.text = "Lv." + _info.bossGrade;
        bossName.text = _info.refData.BossLevelName();
        RefIcon.SetSprite(bossElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(RefCard.ElementID));
        bossViewList[_info.sId].selectToggle.value = true;

        // Inviting is offered only for a boss not yet shared that has at least one attempt; the
        // guide circle appears only while guide group 53 is unfinished.
        bool canBeFriendshared = (_info.isShared == false) && (_info.attempts >= 1);
        buttonInvite.gameObject.SetActive(canBeFriendshared);
        if (canBeFriendshared && !Singleton<GameGuideMgr>.Instance.AlreadyGuide(53))
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonInvite.gameObject, true);
        else
            buttonInvite.gameObject.StopEffect();

        // The "invited" mark shows only for the player's own boss that has already been shared.
        inviteDone.gameObject.SetActive(_info.isShared && _info.ownerId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);

        if (currentSelect == _info)
            return;
        currentSelect = _info;

        // The old preview is destroyed before the new one is created; click and drag on
        // avatarControl are rewired only when creation succeeds.
        ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
        modelPreview = null;
        modelPreview = ModelPreviewManager.Instance.CreateModelPreview(RefCard, avatar, null);
        if (modelPreview != null)
        {
            UIEventListener.Get(avatarControl).onClick = modelPreview.ClickAvatar;
            UIEventListener.Get(avatarControl).onDrag = modelPreview.DragAvatar;
        }

        recommendFightPowerLabel.text = string.Format("{0}", _info.refData.RecommendFightPower);
    }

    /// <summary>
    /// Returns the header to its empty state; it can be called repeatedly, since it only clears
    /// fields and stops effects.
    /// </summary>
    void UnSelectBoss()
    {
        currentSelect = null;

        buttonFight.gameObject.StopEffect();
        ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
        modelPreview = null;
        buttonFight.isEnabled = false;

        buttonInvite.gameObject.SetActive(false);
        buttonInvite.gameObject.StopEffect();
        inviteDone.gameObject.SetActive(false);

        bossLevel.text = string.Empty;
        bossName.text = string.Empty;
        RefIcon.SetSprite(bossElement, string.Empty);
        recommendFightPowerLabel.text = string.Empty;
    }

    /// <summary>
    /// Needs a selected boss. When the prize count is at or above maxPrizeCache, it shows the
    /// overflow warning unless the player muted it after the most recent reset hour; otherwise it
    /// opens the fight window directly.
    /// </summary>
    void PrepareFightBoss()
    {

        if (this.currentSelect == null)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip("boss 不存在");
            return;
        }
        if (Singleton<BossLevelMgr>.Instance.PrizeCount >= maxPrizeCache)
        {
            bool ignore = false;
            string value = LocalSave.GetString(HINT_PREF_KEY);
            if (LocalSave.HasKey(HINT_PREF_KEY))
            {
                // The stored text is the DateTime.Now.ToString() written by the warning callback
                // below.
                DateTime lastHint = DateTime.Parse(value);
                //今天早上 3 点
                DateTime today = DateTime.Today + TimeSpan.FromHours(IGNORE_OVER_AFTER);
                //如果现在是凌晨 3 点之前，仍然是昨天
                if (DateTime.Now.Hour < IGNORE_OVER_AFTER)
                    today -= TimeSpan.FromDays(1);
                // Example: at 01:30 the hour is below 3, so the cutoff is yesterday 03:00, and a
                // mute saved yesterday at 22:00 still holds; at 04:00 the cutoff becomes today
                // 03:00 and the warning returns.
                ignore = lastHint > today;
            }
            if (ignore)
            {
                StartBossLevel();
            }
            else
            {
                // When the callback's flag is true, the current time is stored to mute later
                // warnings; the fight starts in both cases.
                BaseWindowWrapper<SystemTipWindow>.instance.OpenWindow(
                    GameMessage.GetLang("$BossLevel_RewardOverflow"),
                    (ign) =>
                    {
                        if (ign)
                            LocalSave.SetString(HINT_PREF_KEY, DateTime.Now.ToString());
                        StartBossLevel();
                    },
                    GameMessage.GetLang("$BossLevel_OverflowHint")
                );
            }
        }
        else
        {
            StartBossLevel();
        }
    }

    /// <summary>
    /// Hands the current selection to BossLevelInfoWindow, which takes over from here.
    /// </summary>
    void StartBossLevel()
    {
        BaseWindowWrapper<BossLevelInfoWindow>.instance.OpenBossLevelInfoWindow(currentSelect);
    }

    /// <summary>
    /// 领取一个奖励
    /// </summary>
    protected void ReceiveReward(BossPrizeInfo _info)
    {
        Singleton<BossLevelMgr>.Instance.Send_ReceiveBossPrize(_info.sId);
    }

    /// <summary>
    /// With no friends it opens the friend window instead. The invite is refused when the team
    /// level is below "BossLevelInviteFriendLimit", the flame gold activity has not yet ended by
    /// server time, and guide group 53 is finished, all three together. Otherwise it sends the
    /// invite for the selected boss; the reply is handled in OnInviteFriend.
    /// </summary>
    void InviteFriend()
    {
        if (PluginSingleton<FriendMgr>.Instance.friendList.Count == 0)
        {
            DefaultOpen.OnGameFriendWindow();
            return;
        }

        var flameInfo = PluginSingleton<ActivityMgr>.Instance.flameGoldInfo;
        // endTime is multiplied by 1000L to give milliseconds to TimeUtil.FromUTC, using long
        // arithmetic.
        DateTime endTime = TimeUtil.FromUTC(flameInfo.endTime * 1000L);

        TimeSpan timeSpan = endTime - PluginSingleton<VersionMgr>.Instance.ServerTime;

        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel < RefGeneral.GetIntValue("BossLevelInviteFriendLimit", 0)
            && timeSpan.TotalHours > 0 && Singleton<GameGuideMgr>.Instance.AlreadyGuide(53))
        {
            GameMessage.ShowMessage("BossLevelTeamLevelLimit");
            return;
        }

        Singleton<BossLevelMgr>.Instance.Send_InviteFriend(currentSelect.sId);
    }

    /// <summary>
    /// Reacts to CutDownTimeOver only when the argument is 1401 and a boss is selected, by circling
    /// the fight button.
    /// </summary>
    private void OnGuideFight(object[] _objs)
    {
        int arg = (int)_objs[0];
        if (arg == 1401 && currentSelect != null)
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", buttonFight.gameObject, true);
        }
    }

    private void OnGetBossLevelListMsg(CrystalNetClient.NetworkPacket _msg)
    {
        // The packet is not read; the reconcile works from BossLevelMgr's current list.
        RefreshBossViewList();
    }

    private void OnGetBossLevelInfo(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_BossLevelInfo.data>();
        // The boss is fetched from BossLevelMgr by the packet's sId; if the manager has no such
        // entry, AddBossView ignores the null.
        AddBossView(Singleton<BossLevelMgr>.Instance.GetBossInfo(data.info.sId));
    }

    private void OnDelBossLevelInfo(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_DelBossLevelInfo.data>();
        RemoveBossView(data.sId);
    }

    /// <summary>
    /// On success it combines the rewards, finishes guide group 52 and shows the reward window,
    /// adding a tip when the evolve-stone count is at its limit. OnReturn is removed before it is
    /// conditionally added, so repeated rewards never stack it; it is attached only when no prize
    /// or boss rows remain, which makes closing the reward window run OnReturn.
    /// </summary>
    private void OnGetBossPrizeResult(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_ReceiveBossLevelRewards.data>();
        if (data.success)
        {
            List<RewardStruct> rewards = RefReward.GetCombineRewardList(data.prizeList);

            Singleton<GameGuideMgr>.Instance.FinishGuideGroup(52);

            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(rewards);

            if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.BossEvolveStone) >= PluginSingleton<GeneralDefine>.Instance.LimitBossEvolveStone)
                BaseWindowWrapper<GetRewardWindow>.instance.SetTips(GameMessage.GetLang("LimitEvolveStone"));

            EventDelegate.Remove(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack, OnReturn);
            if (prizeViewList.Count <= 0 && bossViewList.Count <= 0)
            {
                EventDelegate.Add(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack, OnReturn, true);
            }

            lblChipLimit.text = string.Format(
                GameMessage.GetLang("$BossLevel_ChipLimit")
                , PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.BossKillChip)
                , PluginSingleton<GeneralDefine>.Instance.BossChipLimit);
        }
    }

    /// <summary>
    /// Full prize reconcile from BossLevelMgr; the packet itself is not read.
    /// </summary>
    private void OnGetBossPrizeList(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshPrizeViewList();
    }

    /// <summary>
    /// Adds or refreshes one prize row looked up by the packet's sId, then updates the count label.
    /// </summary>
    private void OnGetBossPrizeInfo(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_BossLevelInfoForPrize.data>();
        AddPrizeView(Singleton<BossLevelMgr>.Instance.GetPrizeInfo(data.info.sId));
        RefreshPrizeCacheLimit();
    }

    /// <summary>
    /// Removes one prize row and updates the count label so it matches BossLevelMgr.PrizeCount.
    /// </summary>
    private void OnDelBossPrize(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_DelBossLevelInfoForPrize.data>();
        RemovePrizeView(data.sId);
        RefreshPrizeCacheLimit();
    }

    /// <summary>
    /// On success the invite button and its guide circle go away, guide group 53 is finished, and
    /// the "invited" mark is shown.
    /// </summary>
    void OnInviteFriend(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_InviteFriendsFightBoss.data>();
        if (data.success)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("InviteSucceedAndShardBossInfo"));

            buttonInvite.gameObject.SetActive(false);
            Singleton<GameGuideMgr>.Instance.FinishGuideGroup(53);
            buttonInvite.gameObject.StopEffect();
            inviteDone.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Any of the three daily-refresh messages rewrites the stone label as "current/limit".
    /// </summary>
    void OnUpdateDailyEvolStone(CrystalNetClient.NetworkPacket _msg)
    {
        stoneLabel.text = string.Format("{0}/{1}",
            PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.BossEvolveStone),
            PluginSingleton<GeneralDefine>.Instance.LimitBossEvolveStone);
    }

    /// <summary>
    /// Runs on the daily refresh window message, since the awaken count resets with the other daily
    /// values.
    /// </summary>
    void OnDailyRefreshEvent(object[] _objs)
    {
        RefreshAwakenLimit();
    }

    /// <summary>
    /// One boss row: owner mark, level, name, remaining-time countdown and HP bar. It reads live
    /// data from BossLevelMgr through the stored sid.
    /// </summary>
    public class BossViewGroup : UIGroup
    {
        public UIToggle selectToggle;
        public UISprite friendSign;
        public UILabelEx bossLevel;
        public UILabelEx bossName;
        public UILabelEx surplusTime;
        public UILabelEx hpValue;
        public UIProgressBarEx bossHp;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            // groupButton and selectToggle sit on the same "Tge_Select" object, so the row's click
            // and its toggle come from one control.
            this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetChildControl<Transform>("Tge_Select"));
            friendSign = _parent.GetChildControl<UISprite>("Spt_Friend");
            selectToggle = _parent.GetChildControl<UIToggle>("Tge_Select");
            bossLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
            bossName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            surplusTime = _parent.GetChildControl<UILabelEx>("Lbl_Time");
            hpValue = _parent.GetChildControl<UILabelEx>("UIPrg_Hp/Lbl_Content");
            bossHp = _parent.GetChildControl<UIProgressBarEx>("UIPrg_Hp");
        }

        public void SetGroupValue(BossLevelInfo _bossInfo)
        {
            // The stored sid is what CutDownTime uses later to look the boss up again; a null info
            // stores 0 and clears the group.
            this.sid = _bossInfo != null ? _bossInfo.sId : 0;
            if (_bossInfo == null)
            {
                this.ClearGroup();
            }
            else
            {
                // The friend sign shows when the boss belongs to someone other than the player.
                friendSign.gameObject.SetActive(!(_bossInfo.ownerId == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id));
                bossLevel.text = "Lv." + _bossInfo.bossGrade;
                bossName.text = _bossInfo.refData.BossLevelName();

                // Fills the countdown now and then on every update callback of the time label.
                CutDownTime();
                EventDelegate.Add(surplusTime.UpdateCallBack, CutDownTime);

                RefCard RefCard = RefCard.GetCardData(_bossInfo.refData.BOSSID);
                if (RefCard != null)
                {
                    // The fill is the current hp over the grown hp for this grade, e.g. 290 / 1000
                    // gives 0.29, and the label shows it as a percentage with two decimals.
                    bossHp.value = ((float)_bossInfo.hp / (float)RefCard.GetGrowHp(_bossInfo.bossGrade));
                    hpValue.text = string.Format("{0:P2}", ((float)_bossInfo.hp / (float)RefCard.GetGrowHp(_bossInfo.bossGrade)));
                }
            }
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
        }

        /// <summary>
        /// Remaining time is the seconds from now to expiredTime, formatted by
        /// TimeUtil.SecondsToTime_Twe; if the boss has left BossLevelMgr, the label keeps its last
        /// text.
        /// </summary>
        void CutDownTime()
        {
            var bossInfo = Singleton<BossLevelMgr>.Instance.GetBossInfo(this.sid);
            if (bossInfo == null)
            {
                return;
            }
            surplusTime.text = TimeUtil.SecondsToTime_Twe(bossInfo.expiredTime.Subtract(System.DateTime.Now).TotalSeconds);
        }
    }

    /// <summary>
    /// One prize row showing the boss level and name; its groupButton is the "Btn_Receive" button
    /// that AddPrizeView binds to ReceiveReward.
    /// </summary>
    public class PrizeViewGroup : UIGroup
    {
        public UILabelEx bossLevel;
        public UILabelEx bossName;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetChildControl<Transform>("Btn_Receive"));
            bossLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
            bossName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        }

        public void SetGroupValue(BossPrizeInfo _prizeInfo)
        {
            // A null prize stores sid 0 and empties both labels through ClearGroup.
            sid = _prizeInfo != null ? _prizeInfo.sId : 0;
            if (_prizeInfo == null)
            {
                ClearGroup();
            }
            else
            {
                bossLevel.text = "Lv." + _prizeInfo.bossGrade;
                bossName.text = _prizeInfo.refData.BossLevelName();
            }
        }

        /// <summary>
        /// Besides the base clearing, it blanks the level and name labels.
        /// </summary>
        protected override void ClearGroup()
        {
            base.ClearGroup();
            bossLevel.text = string.Empty;
            bossName.text = string.Empty;
        }
    }
}
