/*
 * Shows one adventure level's details (name, stars, element, energy cost, remaining attempts,
 * monsters, rewards and the player's battle team) and runs the fight, sweep and purchase actions
 * for it. Callers pass the level to OpenLevelInfoWindow, which stores currentLevel, currentItem
 * and adventureType before opening. OnPreOpen then registers server-packet and window-message
 * handlers and calls RefreshLevelInfoWindow, which picks the normal or Hell container and redraws
 * everything. The surplusFight field is set during RefreshInfo and read by the fight, sweep and
 * purchase handlers, so a refresh must run before those buttons act. OnPreClose removes every
 * handler that OnPreOpen adds, and reward rows are pooled, grown on demand and hidden rather than
 * destroyed.
 */
using System;
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;
using c2g;
using Object = UnityEngine.Object;

/// <summary>
/// Controls are bound once by hierarchy path in OnInitUIControlLogic; the level being shown lives
/// in the public fields of the Logic region.
/// </summary>
public class LevelInfoWindow : BaseWindowWrapper<LevelInfoWindow>
{
    #region UI

    /// <summary>
    /// Hidden prototype cloned for all three reward lists (normal, Hell per-run and Hell clear
    /// rewards), even though it sits under the normal container.
    /// </summary>
    GameObject REWARDUI_TEMPLATE;

    UIButton levelRule;//关卡规则
    UILabelEx levelName;//关卡名称
    UILabelEx levelIntroduce;//关卡介绍
    /// <summary>
    /// SetStar indexes this array directly, so a star rating must lie between 0 and 3.
    /// </summary>
    UISprite[] starList = new UISprite[3];//星星3个
    UISprite useElement;//使用的属性
    UILabelEx strengthSpend;//体力消耗
    UILabelEx surplusTimes;//剩余次数
    UIButton sweepOnce;//扫荡一次按钮
    UIButton sweepRepeat;//重复扫荡按钮
    UILabelEx surplusSweep;//剩余扫荡次数文字

    UIButton buyFightTimes;//购买次数按钮

    /// <summary>
    /// Remaining challenges, computed by RefreshInfo; EnterTheFight and SweepHellLevel treat 0 as
    /// "buy more attempts", and MultiSweeping uses it as the sweep count. For non-Hell levels with
    /// no daily limit it is set to 10.
    /// </summary>
    int surplusFight;//剩余挑战次数
    GameObject buySweep;//免费扫荡购买扫荡次数        
    UIButton buySweepTimes;//购买扫荡次数按钮
    UILabelEx surplusFreeSweep;//剩余免费扫荡次数
    /// <summary>
    /// -1 when LevelMgr reports unlimited sweeps, otherwise free sweeps left, clamped at 0;
    /// assigned only in RefreshLevelInfo when progress exists for the level. CheckSweepTimes skips
    /// the crystal prompt when it is -1.
    /// </summary>
    int freeSweep;//剩余免费扫荡次数计数器 
    GameObject normalParent;//普通关卡界面

    // 挑战界面
    GameObject hellParent;

    // 底部按钮
    UIButton changeTeam;
    UIPanel rolePanel;
    UIPanel rewardsPanel;
    UITable rewardsGrid;
    UIGrid btnGrid;
    UIScrollView rewardsScrollView;
    UIPanel hellRwdPanel;
    UITable hellRwdGrid;
    UIScrollView hellRwdScroll;
    UIPanel extraRwdPanel;
    UITable extraRwdGrid;
    UIScrollView extraScroll;
    UISprite sptGetDone;
    UILabelEx hellIntroduce;//关卡介绍
    UILabelEx hellStrengthSpend;//体力消耗
    UIButton btnHellSweep;
    UILabelEx hellSurplusTimes;//剩余次数
    UIButton beginFight;
    UIButton btnCallFriend;
    UIButton btnPreviewComment;


    /// <summary>
    /// These lists start with four null slots so code can assign by index; the count matches the
    /// fixed 4 used in OnClose and RefreshTeamInfo.
    /// </summary>
    List<Transform> battlePos = new List<Transform>(new Transform[4]);
    List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    List<UIMobGroup> mobList = new List<UIMobGroup>(new UIMobGroup[4]);

    /// <summary>
    /// Reward row pools only grow; rows beyond the current reward count are deactivated, not
    /// removed.
    /// </summary>
    List<BagItemGroup> rewardUIList = new List<BagItemGroup>();
    List<BagItemGroup> hellRewardUIList = new List<BagItemGroup>();
    List<BagItemGroup> extraRewardUIList = new List<BagItemGroup>();

    #endregion

    #region Logic

    /// <summary>
    /// Must be set, normally through OpenLevelInfoWindow, before the window opens, since every
    /// refresh dereferences it.
    /// </summary>
    public RefLevel currentLevel;
    public RefUniformItem currentItem;
    public AdventureType adventureType;

    /// <summary>
    /// Every path below must match the prefab hierarchy.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rewardUIList.Clear();
        levelRule = uiPrefab.GetChildControl<UIButton>("Comtainer_Normal/Btn_Rule");
        // Add appends a listener, while the EventDelegate.Set calls further down replace any
        // listeners already on those buttons.
        EventDelegate.Add(levelRule.onClick, BaseWindowWrapper<LevelRuleWindow>.Open);
        levelName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        levelIntroduce = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Normal/Lbl_Explain");

        for (int i = 0; i < starList.Length; i++)
        {
            string path = string.Format("StarList/Grid/Spt_Star{0}", i + 1);
            starList[i] = uiPrefab.GetChildControl<UISprite>(path);
        }
        strengthSpend = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Normal/Lbl_PowerNum");
        useElement = uiPrefab.GetChildControl<UISprite>("Monster/Spt_Element");
        UIEventTrigger eventTrigger = NGUITools.AddMissingComponent<UIEventTrigger>(useElement.gameObject);
        EventDelegate.Add(eventTrigger.onClick, BaseWindowWrapper<ElementExplainWindow>.Open);

        normalParent = uiPrefab.GetChildControl<Transform>("Comtainer_Normal").gameObject;
        surplusTimes = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Normal/Lbl_HowMany");
        sweepOnce = uiPrefab.GetChildControl<UIButton>("Comtainer_Normal/Btn_Sweeping");
        buySweep = uiPrefab.GetChildControl<Transform>("Comtainer_Normal/Container_SweepTime").gameObject;
        buySweepTimes = uiPrefab.GetChildControl<UIButton>("Comtainer_Normal/Container_SweepTime/Btn_BuySweepTimes");
        EventDelegate.Add(buySweepTimes.onClick, BuySweepTimes);
        surplusFreeSweep = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Normal/Container_SweepTime/Lbl_SweepFreeTime");
        sweepRepeat = uiPrefab.GetChildControl<UIButton>("Comtainer_Normal/Btn_ManySweeping");
        surplusSweep = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Normal/Btn_ManySweeping/Lbl_Num");
        buyFightTimes = uiPrefab.GetChildControl<UIButton>("Comtainer_Normal/Btn_BuyTimes");

        // 挑战界面
        hellParent = uiPrefab.GetChildControl<Transform>("Comtainer_Goust").gameObject;

        // 上层通关奖励
        hellRwdPanel = uiPrefab.GetChildControl<UIPanel>("Comtainer_Goust/Reward/UISv_RewardList/Panel");
        // The Hell table and scroll view are found by component search under the panel;
        // onReposition resets the scroll so a rebuilt list starts at its first row.
        hellRwdGrid = hellRwdPanel.gameObject.GetComponentInChildrenFast <UITable>();
        hellRwdScroll = hellRwdPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();

        if (hellRwdGrid != null)
        {
            hellRwdGrid.sorting = UITable.Sorting.Custom;
            hellRwdGrid.onReposition = hellRwdScroll.ResetPosition;
        }

        btnPreviewComment = uiPrefab.GetChildControl<UIButton>("Comtainer_Goust/Btn_Comment");

        // 全程加成奖励
        extraRwdPanel = uiPrefab.GetChildControl<UIPanel>("Comtainer_Goust/Reward/UISv_RewardList2/Panel");
        // Unlike the other lists, this table is found by explicit path and its scroll view sits on
        // the panel object itself.
        extraRwdGrid = uiPrefab.GetChildControl<UITable>("Comtainer_Goust/Reward/UISv_RewardList2/Panel/UIGrid");
        extraScroll = uiPrefab.GetChildControl<UIScrollView>("Comtainer_Goust/Reward/UISv_RewardList2/Panel");

        if (extraRwdGrid != null)
        {
            extraRwdGrid.sorting = UITable.Sorting.Custom;
            extraRwdGrid.onReposition = extraScroll.ResetPosition;
        }

        sptGetDone = uiPrefab.GetChildControl<UISprite>("Comtainer_Goust/Spt_GetDone");

        hellIntroduce = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Goust/Lbl_Explain");
        hellStrengthSpend = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Goust/Lbl_PowerNum");
        hellSurplusTimes = uiPrefab.GetChildControl<UILabelEx>("Comtainer_Goust/Lbl_HowMany");
        btnHellSweep = uiPrefab.GetChildControl<UIButton>("Btn/Btn_HellSweeping");

        changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Replace");

        // Four monster slots, named UISpr_Mob_0 to UISpr_Mob_3, each wrapped in a group that
        // RefreshReward fills.
        for (int i = 0; i < mobList.Count; i++)
        {
            mobList[i] = new UIMobGroup();
            string path = string.Format("Monster/MobList/UISpr_Mob_{0}", i);
            mobList[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }

        REWARDUI_TEMPLATE = uiPrefab.GetChildControl<Transform>("Comtainer_Normal/Reward/UISpr_Reward_Template").gameObject;
        // The template stays inactive; each clone is activated in RefreshReward when it receives
        // data.
        REWARDUI_TEMPLATE.SetActive(false);
        btnGrid = uiPrefab.GetChildControl<UIGrid>("Btn");
        if (btnGrid != null)
        {
            btnGrid.sorting = UIGrid.Sorting.Custom;
        }

        rewardsPanel = uiPrefab.GetChildControl<UIPanel>("Comtainer_Normal/Reward/UISv_RewardList/Panel");
        rewardsGrid = rewardsPanel.gameObject.GetComponentInChildrenFast<UITable>();
        rewardsScrollView = rewardsPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();

        if (rewardsGrid != null)
        {
            rewardsGrid.sorting = UITable.Sorting.Custom;
            rewardsGrid.onReposition = rewardsScrollView.ResetPosition;
        }

        rolePanel = uiPrefab.GetChildControl<UIPanel>("RoleList");
        // Each role slot label shows the level at which that slot opens, passing i + 1 as the slot
        // number; RefreshTeamInfo later decides which labels are visible.
        for (int i = 0; i < battleTeam.Count; i++)
        {
            string path = string.Format("RoleList/UISpr_Role_{0}/", i);
            battlePos[i] = uiPrefab.GetChildControl<Transform>(path);
            path = string.Format("RoleList/UISpr_Role_{0}/Lbl_OpenLevel", i);
            UILabelEx levelLabel = uiPrefab.GetChildControl<UILabelEx>(path);
            levelLabel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        beginFight = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Fight");

        btnCallFriend = uiPrefab.GetChildControl<UIButton>("Btn/Btn_CallFriend");

        subUIPanels.Add(rewardsPanel);
        subUIPanels.Add(rolePanel);

        subUIPanels.Add(hellRwdPanel);
        subUIPanels.Add(extraRwdPanel);

        EventDelegate.Set(beginFight.onClick, EnterTheFight);
        EventDelegate.Set(sweepOnce.onClick, OnceSweeping);
        EventDelegate.Set(sweepRepeat.onClick, MultiSweeping);
        EventDelegate.Set(changeTeam.onClick, DefaultOpen.OpenNormalTeamWindow);
        EventDelegate.Set(buyFightTimes.onClick, BuyFightTimes);
        EventDelegate.Set(btnCallFriend.onClick, OnCallFriendClick);
        EventDelegate.Set(btnPreviewComment.onClick, OnPreviewComment);
        EventDelegate.Set(btnHellSweep.onClick, SweepHellLevel);

        // Starts hidden; RefreshFriendLeaderButton decides its visibility on each open.
        btnCallFriend.gameObject.SetActive(false);

        // Buttons in this grid are shown and hidden often, so the grid is re-laid out after each
        // change.
        btnGrid.repositionNow = true;
    }

    protected override void OnPreOpen()
    {
        // Registered on every open and removed in OnPreClose; most replies only redraw the level
        // info, while the sweep reply goes to OnCleanSweeping.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 6, OnRefreshLevelInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnRefreshLevelInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 2, OnRefreshLevelInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 18, OnCleanSweeping, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 22, OnRefreshLevelInfo, false);
        WinMsg.RegisterMsg(WinMsgType.UpdateCardTeam, OnUpdateCardTeam);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        base.OnPreOpen();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ExitButton);
        // Relies on currentLevel and adventureType having been set before the window opened.
        RefreshLevelInfoWindow();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 6, OnRefreshLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnRefreshLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 2, OnRefreshLevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 18, OnCleanSweeping);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 22, OnRefreshLevelInfo);
        WinMsg.UnregisterMsg(WinMsgType.UpdateCardTeam, OnUpdateCardTeam);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Clears each card view, returns it to the card pool and nulls the slot, so
        // RefreshTeamInfo requests fresh views on the next open.
        for (int i = 0; i < 4; i++)
        {
            if (battleTeam[i] != null)
            {
                battleTeam[i].SetCardGroupValue(null);
                Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                battleTeam[i] = null;
            }
        }
    }

    /// <summary>
    /// Container visibility is switched first so the refresh methods fill whichever container is
    /// showing.
    /// </summary>
    protected void RefreshLevelInfoWindow()
    {
        normalParent.gameObject.SetActive(adventureType != AdventureType.Hell);
        hellParent.gameObject.SetActive(adventureType == AdventureType.Hell);
        RefreshInfo();
        RefreshReward();
        RefreshTeamInfo();
        RefreshFriendLeaderButton();

    }

    void RefreshFriendLeaderButton()
    {
        // Shown only when the friend leader feature is available and also enabled for the main
        // window.
        btnCallFriend.gameObject.SetActive(PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader && PluginSingleton<VersionMgr>.Instance.openMainFriendLeader);
        btnGrid.repositionNow = true;
    }

    /// <summary>
    /// Hell levels are handled inline; all other types go to RefreshLevelInfo. The packet handlers
    /// call this too, so it redraws info but not rewards or team.
    /// </summary>
    public void RefreshInfo()
    {
        if (adventureType == AdventureType.Hell)
        {
            levelName.text = currentLevel.GetName();
            if (levelName != null)
            {
                levelName.MakePixelPerfect();
            }

            // Hell attempts are capped by the VIP daily Hell limit rather than by the level's own
            // repeat count.
            int DailyHellLevelRepeatLimit = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyHellLevelRepeatLimit;

            // 地狱关卡属性
            RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(currentLevel.ElementType));

            LevelProgressInfo levelPgs = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(currentLevel.LevelID);

            // A rating of 3 means full stars; only then are the cleared marker and the Hell sweep
            // button shown.
            sptGetDone.gameObject.SetActive(levelPgs != null && levelPgs.evaluate == 3);
            btnHellSweep.gameObject.SetActive(levelPgs != null && levelPgs.evaluate == 3);
            btnGrid.repositionNow = true;

            // 地狱关卡星级，次数
            int attempts = 0;

            if (levelPgs != null)
            {
                SetStar(levelPgs.evaluate);

                attempts = levelPgs.attempts;
            }
            else
            {
                SetStar(0);
            }

            // Example: limit 5 with 2 attempts gives 3, shown as "[FFFFFF]3[-]/5"; at 0 the number
            // turns red. "[-]" closes the color tag.
            surplusFight = DailyHellLevelRepeatLimit - attempts;
            string surplusColor = surplusFight == 0 ? "[FF0000]" : "[FFFFFF]";
            hellSurplusTimes.text = string.Format("{0}{1}[-]/{2}", surplusColor, surplusFight, DailyHellLevelRepeatLimit);

            // 地狱关卡介绍
            hellIntroduce.text = currentLevel.GetHellConditionIntro();
            // Energy cost turns red when the player's activity is below the level's Energy.
            hellStrengthSpend.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity < currentLevel.Energy ? Color.red : Color.white;
            hellStrengthSpend.text = currentLevel.Energy.ToString();
        }
        else
        {
            RefreshLevelInfo();
        }

    }

    /// <summary>
    /// Fills the normal container for non-Hell levels: energy, remaining attempts, stars and which
    /// sweep and buy buttons appear.
    /// </summary>
    void RefreshLevelInfo()
    {
        btnHellSweep.gameObject.SetActive(false);
        beginFight.gameObject.SetActive(true);

        levelName.text = currentLevel.GetName();
        if (levelName != null)
        {
            levelName.MakePixelPerfect();
        }

        strengthSpend.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity < currentLevel.Energy ? Color.red : Color.white;
        strengthSpend.text = currentLevel.Energy.ToString();
        AdventureType type = PluginSingleton<LevelMgr>.Instance.GetLevelType(currentLevel);
        RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        int vipTimes;

        // Elite levels take their daily limit from VIP info, other types from the level's
        // DayRepeat; a limit of 0 means no limit and hides the counter.
        if (type == AdventureType.Elite)
        {
            vipTimes = vipInfo.DailyEliteLevelRepeatLimit;
        }
        else
        {
            vipTimes = currentLevel.DayRepeat;
        }

        RefIcon.SetSprite(useElement, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(currentLevel.ElementType));

        LevelProgressInfo levelPgs = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(currentLevel.LevelID);

        int attempts = 0;

        if (levelPgs != null)
        {
            SetStar(levelPgs.evaluate);

            // The buy-attempts button appears only when a limit exists and attempts have exactly
            // reached it.
            buyFightTimes.gameObject.SetActive(vipTimes != 0 && vipTimes == levelPgs.attempts);
            attempts = levelPgs.attempts;

            // Example: 3 free sweeps with 5 used gives max(0, -2) = 0; with 1 used it gives 2.
            freeSweep = PluginSingleton<LevelMgr>.Instance.UnlimitedSweep ? -1 : Mathf.Max(0, PluginSingleton<LevelMgr>.Instance.FreeSweepAmount - PluginSingleton<LevelMgr>.Instance.SweepAmount);

            // While buying attempts is offered, all sweep controls are hidden; otherwise sweeping
            // needs three stars, and the buy-sweep box also needs limited sweeps.
            if (buyFightTimes.gameObject.activeSelf)
            {
                sweepOnce.gameObject.SetActive(false);
                sweepRepeat.gameObject.SetActive(false);
                buySweep.SetActive(false);
            }
            else
            {
                sweepOnce.gameObject.SetActive(levelPgs.evaluate == 3);
                sweepRepeat.gameObject.SetActive(levelPgs.evaluate == 3);
                buySweep.SetActive(freeSweep != -1 && levelPgs.evaluate == 3);
            }


        }
        else
        {
            sweepOnce.gameObject.SetActive(false);
            sweepRepeat.gameObject.SetActive(false);
            buyFightTimes.gameObject.SetActive(false);
            buySweep.SetActive(false);
            SetStar(0);
        }

        // Example: vipTimes 0 gives 10 with the counter hidden; vipTimes 3 with 1 attempt gives 2,
        // shown as 2/3.
        surplusFight = vipTimes == 0 ? 10 : vipTimes - attempts;
        string surplusColor = surplusFight == 0 ? "[FF0000]" : "[FFFFFF]";
        surplusTimes.gameObject.SetActive(!(vipTimes == 0));
        surplusTimes.text = string.Format("{0}{1}[-]/{2}", surplusColor, surplusFight, vipTimes);

        // Both sweep buttons are disabled once no attempts remain; the multi-sweep label shows how
        // many sweeps it would run.
        sweepRepeat.isEnabled = surplusFight > 0;
        sweepOnce.isEnabled = surplusFight > 0;
        surplusSweep.text = string.Format(GameMessage.GetLang("$sweepsurplus"), surplusFight);

        // Free sweeps show red at 0 and white above it; with unlimited sweeps (-1) the label is
        // left empty.
        surplusColor = freeSweep > 0 ? "[FFFFFF]" : "[FF0000]";
        surplusFreeSweep.text = freeSweep == -1 ? string.Empty : (string.Format(": {0}", freeSweep)).FormatColorString(surplusColor);
        levelIntroduce.text = currentLevel.GetIntro();

        // The global sweep switch overrides every visibility choice above, so this block must stay
        // last.
        if (!PluginSingleton<VersionMgr>.Instance.openSweep)
        {
            sweepOnce.gameObject.SetActive(false);
            sweepRepeat.gameObject.SetActive(false);
            buySweep.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the monster slots first, flagging the slot whose code equals BossID, then the reward
    /// lists for the current mode.
    /// </summary>
    void RefreshReward()
    {
        for (int i = 0; i < currentLevel.Monsters.Count && i < mobList.Count; i++)
        {
            int mobCode = currentLevel.Monsters[i];
            mobList[i].SetGroupValue(RefCard.GetCardData(mobCode), currentLevel.BossID == mobCode);
        }

        // Clears monster slots past the level's monster count; when a level has four or more
        // monsters this loop does nothing.
        for (int i = currentLevel.Monsters.Count; i < mobList.Count; i++)
        {
            mobList[i].SetGroupValue(null, false);
        }

        List<RewardStruct> rewards = new List<RewardStruct>();
        // Normal levels list every item reward; Hell levels filter two lists through Predicate.
        if (adventureType != AdventureType.Hell)
        {
            rewards = RefReward.GetItemRewardList(currentLevel.Reward);
            for (int i = 0; i < rewards.Count; i++)
            {
                BagItemGroup group = null;
                // Grows the pool lazily: if the index is past the pool, a clone of the template is
                // added before being picked. Example: 5 rewards and a pool of 3 adds two clones.
                if (i >= rewardUIList.Count)
                {
                    group = new BagItemGroup();
                    group.InitGroup(NGUITools.AddChild(rewardsGrid.gameObject, REWARDUI_TEMPLATE));
                    rewardUIList.Add(group);
                }

                group = rewardUIList[i];
                group.parent.SetActive(true);
                group.SetData(rewards[i], false);
                group.UseItemTips(UIWidget.Pivot.Right);
            }

            // Pooled rows beyond the current reward count are hidden so stale rewards from a
            // previous level do not show.
            for (int i = rewards.Count; i < rewardUIList.Count; i++)
            {
                rewardUIList[i].parent.SetActive(false);
            }

            rewardsGrid.repositionNow = true;
        }
        else
        {
            // Per-run Hell rewards go to the upper list, clear rewards to the extra list below.
            rewards = RefReward.GetRewardList(currentLevel.Reward, Predicate);

            for (int i = 0; i < rewards.Count; i++)
            {
                BagItemGroup group = null;
                if (i >= hellRewardUIList.Count)
                {
                    group = new BagItemGroup();
                    group.InitGroup(NGUITools.AddChild(hellRwdGrid.gameObject, REWARDUI_TEMPLATE));
                    hellRewardUIList.Add(group);
                }

                group = hellRewardUIList[i];
                group.parent.SetActive(true);
                group.SetData(rewards[i], false);
                group.UseItemTips(UIWidget.Pivot.Right);
            }

            for (int i = rewards.Count; i < hellRewardUIList.Count; i++)
            {
                hellRewardUIList[i].parent.SetActive(false);
            }

            hellRwdGrid.repositionNow = true;

            // 通关奖励
            rewards = RefReward.GetRewardList(currentLevel.ClearLevelReward, Predicate);

            for (int i = 0; i < rewards.Count; i++)
            {
                BagItemGroup group = null;
                if (i >= extraRewardUIList.Count)
                {
                    group = new BagItemGroup();
                    group.InitGroup(NGUITools.AddChild(extraRwdGrid.gameObject, REWARDUI_TEMPLATE));
                    extraRewardUIList.Add(group);
                }

                group = extraRewardUIList[i];
                group.parent.SetActive(true);
                group.SetData(rewards[i], false);
                group.UseItemTips(UIWidget.Pivot.Right);
            }

            for (int i = rewards.Count; i < extraRewardUIList.Count; i++)
            {
                extraRewardUIList[i].parent.SetActive(false);
            }

            extraRwdGrid.repositionNow = true;
        }


    }

    /// <summary>
    /// Returns true only for the listed prize types, so any other type is left out of both Hell
    /// reward lists.
    /// </summary>
    public static bool Predicate(RewardStruct item)
    {
        switch (item.ItemType)
        {
            // 金病房
            case PrizeType.Gold: //金錢
            case PrizeType.Ruby: //病房
            case PrizeType.MedicalPoint: //医术点
            case PrizeType.MedicineBox: //病历
            case PrizeType.Diploma: //经验
            case PrizeType.APoint: //活力
            // 物品
            case PrizeType.ARItem: //实物
            case PrizeType.Book: //技能书
            case PrizeType.ArtifactScroll: //神器卷轴
            // 道具
            case PrizeType.ARProp: //道具
            case PrizeType.EquipmentStuff: //装备材料
            case PrizeType.EquipmentStrength: //装备升级品
            // 其他
            case PrizeType.TreasureCertificate: //技能书碎片
            case PrizeType.GemCertificate: //神器碎片
            case PrizeType.DrawCert: //抽抽乐券
            case PrizeType.ArtifactStuff: //神器材料
                return true;
        }

        return false;
    }

    /// <summary>
    /// Walks the unlocked battle slots; the total from PlayerInforMgr must be at most 4, the number
    /// of slot transforms.
    /// </summary>
    void RefreshTeamInfo()
    {
        int number = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int i = 0; i != number; i++)
        {

            CardInfo card = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i];
            if (card != null)
            {
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    // Card views come from the shared CardPoolManager and are parented under the
                    // slot; OnClose and the empty-slot branch return them.
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                }
                battleTeam[i].SetCardGroupValue(card);
                // The effect is keyed to the boss card's element, so BossID must resolve to card
                // data.
                battleTeam[i].PlayAllelopathyEffect(RefCard.GetCardData(currentLevel.BossID).ElementID, this);
            }
            else
            {
                if (battleTeam[i] != null)
                {
                    battleTeam[i].StopEffect();
                    battleTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                    battleTeam[i] = null;
                }
            }
            // Unlocked slots hide their open-level label; the loop below shows it for every locked
            // slot up to the fourth.
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }
        for (int i = number; i < 4; i++)
        {
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the first _evaluate stars and hides the rest; the != loops need 0 ≤ _evaluate ≤ 3.
    /// </summary>
    protected void SetStar(int _evaluate)
    {
        for (int i = 0; i != _evaluate; i++)
        {
            starList[i].gameObject.SetActive(true);
        }
        for (int i = _evaluate; i != starList.Length; i++)
        {
            starList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checks run in order: energy, remaining attempts (0 redirects to buying), the friend leader
    /// hire route, equipment limit, then the fight request.
    /// </summary>
    protected void EnterTheFight()
    {
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.APoint, currentLevel.Energy, true))
        {
            return;
        }
        if (surplusFight == 0)
        {
            BuyFightTimes();
            return;
        }

        // When friend leader is available but not enabled on the main window, fighting goes
        // through the hire screen instead of sending the fight directly.
        if (PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader && !PluginSingleton<VersionMgr>.Instance.openMainFriendLeader)
        {
            if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
            {
                return;
            }
            BaseWindowWrapper<CardTeamWindow>.instance.OpenHire(currentLevel.LevelID);
            return;
        }

        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }

        CombatMgr.Instance.Send_Fight(currentLevel.LevelID, false);
    }

    protected void OnCallFriendClick()
    {
        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }
        BaseWindowWrapper<CardTeamWindow>.instance.OpenHire(currentLevel.LevelID);
    }

    protected void OnPreviewComment()
    {
        BaseWindowWrapper<CommentLevelWindow>.instance.OpenWindow(currentLevel);
    }

    /// <summary>
    /// Same checks as entering a fight plus the card limit, then requests a single sweep.
    /// </summary>
    protected void SweepHellLevel()
    {
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.APoint, currentLevel.Energy, true))
        {
            return;
        }

        if (surplusFight == 0)
        {
            BuyFightTimes();
            return;
        }

        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }

        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }

        PluginSingleton<LevelMgr>.Instance.Send_CleanSweeping(currentLevel.LevelID, 1);
    }

    /// <summary>
    /// CheckSweepTimes returns false after opening its crystal prompt; in that case the request is
    /// sent later by ConfirmUseCrystal.
    /// </summary>
    protected void OnceSweeping()
    {
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.APoint, currentLevel.Energy, true))
        {
            return;
        }

        if (!CheckSweepTimes(1))
        {
            return;
        }

        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }

        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }

        PluginSingleton<LevelMgr>.Instance.Send_CleanSweeping(currentLevel.LevelID, 1);
    }

    /// <summary>
    /// Uses every remaining attempt as the sweep count. Example: 4 attempts left at 6 energy needs
    /// 24 energy.
    /// </summary>
    protected void MultiSweeping()
    {
        int requiredVipLv = 0;

        // Takes the first VIP level, in enumeration order, that allows multi-sweep; if none does,
        // the last one enumerated is used.
        foreach (RefVIP vip in RefVIP.vip.Values)
        {
            requiredVipLv = vip.VIPLevel;
            if (vip.CanCleanSweep)
            {
                break;
            }
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLevel(requiredVipLv))
        {
            return;
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.APoint, surplusFight * currentLevel.Energy, true))
        {
            return;
        }

        if (!CheckSweepTimes(surplusFight))
        {
            return;
        }

        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }

        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }

        PluginSingleton<LevelMgr>.Instance.Send_CleanSweeping(currentLevel.LevelID, surplusFight);
    }

    /// <summary>
    /// Prices the next OnceBuySweep paid sweeps by summing per-index crystal prices. Example: 3
    /// free, 5 used, buying 5 sums indices 2 to 6. The request is sent only after confirmation.
    /// </summary>
    void BuySweepTimes()
    {
        int SweepAmount = PluginSingleton<LevelMgr>.Instance.SweepAmount;
        int FreeSweepAmount = PluginSingleton<LevelMgr>.Instance.FreeSweepAmount;
        int buyTimes = PluginSingleton<GeneralDefine>.Instance.OnceBuySweep;
        int startIndex = Mathf.Max(0, SweepAmount - FreeSweepAmount);
        int endIndex = startIndex + buyTimes;
        int price = 0;
        for (int i = startIndex; i < endIndex; i++)
        {
            price += RefCrystalPrice.GetRefCrystalPrice(i).BuyLevelSweep;
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Ruby, price, true))
        {
            return;
        }

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuySweepTimeTip", price, buyTimes), () =>
        {
            PluginSingleton<LevelMgr>.Instance.Send_BuySweepTimes(buyTimes);
        }, UnityEngineExtends.DoNothing, false);
    }

    /// <summary>
    /// Example: 2 used, 3 free, _count 4 gives 6 &gt; 3, so indices 0 to 2 are priced and a prompt
    /// opens. Returns false whenever it prompts, so the caller stops; with unlimited sweeps (-1) it
    /// always passes.
    /// </summary>
    bool CheckSweepTimes(int _count)
    {
        int SweepAmount = PluginSingleton<LevelMgr>.Instance.SweepAmount;
        int FreeSweepAmount = PluginSingleton<LevelMgr>.Instance.FreeSweepAmount;
        if (SweepAmount + _count > FreeSweepAmount && freeSweep >= 0)
        {
            int startIndex = Mathf.Max(0, SweepAmount - FreeSweepAmount);
            int endIndex = SweepAmount + _count - FreeSweepAmount;
            int price = 0;
            for (int i = startIndex; i < endIndex; i++)
            {
                price += RefCrystalPrice.GetRefCrystalPrice(i).BuyLevelSweep;
            }
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("UseCrystalToSweep", price), () =>
            {
                ConfirmUseCrystal(price, _count);
            }, UnityEngineExtends.DoNothing, false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs from the prompt's confirm callback, checking crystals and card limit again at that
    /// moment before sending the original count.
    /// </summary>
    void ConfirmUseCrystal(int _price, int _count)
    {
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Ruby, _price, true))
        {
            return;
        }

        if (PluginSingleton<CardListMgr>.Instance.CheckLimitCard(true))
        {
            return;
        }

        PluginSingleton<LevelMgr>.Instance.Send_CleanSweeping(currentLevel.LevelID, _count);
    }

    /// <summary>
    /// Needs progress for the current level, since levelProgress is dereferenced without a check;
    /// the price index is the number of resets already bought.
    /// </summary>
    protected void BuyFightTimes()
    {
        RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        LevelProgressInfo levelProgress = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(currentLevel.LevelID);

        int maxTime = 0;
        int price = 0;
        if (adventureType == AdventureType.Hell)
        {
            maxTime = vipInfo.DailyHellLevelResetRepeatLimit;
            price = RefCrystalPrice.GetRefCrystalPrice(levelProgress.resetCount).BuyHellLevelChallengeCost;
        }
        else
        {
            maxTime = vipInfo.DailyEliteLevelResetRepeatLimit;
            price = RefCrystalPrice.GetRefCrystalPrice(levelProgress.resetCount).BuyEliteLevelChallengeCost;
        }

        // At the reset cap, the player sees either a cannot-buy message or a hint to raise VIP
        // level, depending on VIP max level and whether the VIP view is enabled.
        if (levelProgress.resetCount >= maxTime)
        {
            if (vipInfo.IsMaxLv || !PluginSingleton<VersionMgr>.Instance.openVipView)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuySweepTimes_CanntBuy"));
            }
            else
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuySweepTimes_ToUpgradeVipLv"));
            }
            return;
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Ruby, price, true))
        {
            return;
        }

        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("BuySweepTimes_CanBuy", price, levelProgress.resetCount), () =>
        {
            PluginSingleton<LevelMgr>.Instance.ResetLevelChallengeCount(currentLevel.LevelID);
        }, UnityEngineExtends.DoNothing, false);
    }

    /// <summary>
    /// Ignores the packet contents and redraws the level info from the managers' current state.
    /// </summary>
    private void OnRefreshLevelInfo(NetworkPacket _msg)
    {
        RefreshInfo();
    }

    /// <summary>
    /// Only a successful sweep shows the success tip and the result window.
    /// </summary>
    private void OnCleanSweeping(NetworkPacket _msg)
    {
        S_CleanSweeping.data protoData = _msg.GetPacketData<S_CleanSweeping.data>();
        if (protoData.sucess)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, new string[] { GameMessage.GetLang("ReapSuccess") });
            BaseWindowWrapper<SweepResultWindow>.instance.ViewSweepResult(protoData);
        }
    }

    /// <summary>
    /// The level state is stored before opening so the refresh in OnPreOpen sees it; the resource
    /// bar is opened together with this window.
    /// </summary>
    public void OpenLevelInfoWindow(RefLevel _level, RefUniformItem _uniformItem)
    {
        currentLevel = _level;
        currentItem = _uniformItem;
        adventureType = PluginSingleton<LevelMgr>.Instance.GetLevelType(_level);
        WindowManager.Instance.OpenAndRecordAllOpen<LevelInfoWindow>(this, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
    }

    /// <summary>
    /// Only moves currentLevel; it does not redraw or recompute adventureType, and a next ID of 0
    /// or one with no level data leaves it unchanged.
    /// </summary>
    public void SetToNextLevel()
    {
        int nextID = PluginSingleton<LevelMgr>.Instance.GetNextLevelId(currentLevel.LevelID, currentLevel.LevelType);
        if (nextID != 0)
        {
            RefLevel nextLevel = RefLevel.GetRefLevel(nextID);
            if (nextLevel != null)
            {
                currentLevel = nextLevel;
            }
        }

    
    }

    /// <summary>
    /// A team change only redraws the battle slots.
    /// </summary>
    private void OnUpdateCardTeam(object[] _objs)
    {
        RefreshTeamInfo();
    }

    #endregion

}
