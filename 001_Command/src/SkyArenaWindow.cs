/*
 * Drives the honour-duel panel. It reads the shared SkyArenaMgr data and uses it to fill in the
 * remaining attempts, total wins, team power, reward items, win progress bar and three loss
 * toggles, and it shows the player's battle and reserve cards. OnInitUIControlLogic binds the
 * controls and click handlers. OnPreOpen registers packet handlers that lead back into RefreshUI
 * or its parts, and OnPreClose unregisters the same set. After the first display, a change in the
 * win count plays a coroutine chain that grows the bar and swaps the chest sprite.
 * PlayGetRewardEffect resets the board and calls SetWinNumber(0), which can start that chain
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

using core;
using core.ProtoEnum;
using c2g;
using ProtoBuf;
using System.Linq;
using System.Collections;
using NetworkPacket = CrystalNetClient.NetworkPacket;

/// <summary>
/// 荣誉对决窗口
/// </summary>
public class SkyArenaWindow : BaseWindowWrapper<SkyArenaWindow>
{
    #region Public Variables

    #endregion

    #region Private Variables
    /// <summary>
    /// 战力
    /// </summary>
    private UILabel fightPowerLabel;
    /// <summary>
    /// 编队
    /// </summary>
    private UIButton changeTeamButton;

    /// <summary>
    /// 剩余次数
    /// </summary>
    private UILabel todayLeftLabel;

    /// <summary>
    /// 战斗中
    /// </summary>
    private UILabel lblFighting;

    /// <summary>
    /// 商店
    /// </summary>
    private UIButton gotoArenaStoreButton;
    /// <summary>
    /// 规则
    /// </summary>
    private UIButton skyArenaRuleButton;
    /// <summary>
    /// 放弃
    /// </summary>
    private UIButton btnGiveUp;

    /// <summary>
    /// 挑战按钮组布局
    /// </summary>
    private UIGrid challengGrid;
    /// <summary>
    /// 挑战
    /// </summary>
    private UIButton challengeBtn;
    /// <summary>
    /// 扫荡
    /// </summary>
    private UIButton sweepBtn;
    /// <summary>
    /// 挑战按钮标签
    /// </summary>
    private UILabel challengeBtnLbl;

    /// <summary>
    /// Set to true only by a successful sweep response. PlayGetRewardEffect reads it to reset the
    /// board directly instead of opening the chest window.
    /// </summary>
    public bool isSweeped = false;
    /// <summary>
    /// 获得金币
    /// </summary>
    private UILabel addGold;
    /// <summary>
    /// 金币总额
    /// </summary>
    private int rewardGold = 0;
    /// <summary>
    /// 第一次刷新金币
    /// </summary>
    private bool firstRefeshGold = false;

    /// <summary>
    /// Shows data.winTotal, the running total, while winNumberLabel shows the current win count
    /// toward the chest.
    /// </summary>
    private UILabel allWinNumLabel;
    /// <summary>
    /// 胜利次数进度条
    /// </summary>
    private int progressBarWinNum = 0;
    /// <summary>
    /// 胜利次数
    /// </summary>
    private UILabel winNumberLabel;
    /// <summary>
    /// 成就进度条
    /// </summary>
    private UIProgressBar winProgressBar;

    /// <summary>
    /// 奖励物品列表
    /// </summary>
    private UITable giftTable;
    /// <summary>
    /// NGUI panel组件
    /// </summary>
    private UIPanel giftPanel;
    /// <summary>
    /// 胜利成就相关按钮
    /// </summary>
    private UIButton achivementBtn;
    /// <summary>
    /// 胜利成就红点状态
    /// </summary>
    private UISprite rwdTipSprite;
    /// <summary>
    /// 宝箱下层SPrite
    /// </summary>
    private UISprite boxDownSprite;
    /// <summary>
    /// 宝箱上层SPrite
    /// </summary>
    private UISprite boxStaticSprite;
    /// <summary>
    /// 宝箱 panel
    /// </summary>
    private UIPanel winPanel;

    /// <summary>
    /// 编队相关的信息
    /// </summary>    
    private List<Transform> battlePos = new List<Transform>(new Transform[4]);
    /// <summary>
    /// Has four slots that pair by index with battlePos. A slot is null until a card view is taken
    /// from CardPoolManager for it, and is set back to null when that view is recycled.
    /// </summary>
    private List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);

    /// <summary>
    /// Sized for four entries, but the init loop runs over reserveTeam.Count (3), so only indices 0
    /// to 2 are ever assigned.
    /// </summary>
    private List<Transform> reservePos = new List<Transform>(new Transform[4]);
    private List<UITeamCardGroup> reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

    /// <summary>
    /// 奖励Item列表
    /// </summary>
    private List<ItemGroup> giftList = new List<ItemGroup>();
    /// <summary>
    /// Stays false until the first SetFailNum call sets the toggles directly. After that, new
    /// losses are animated one toggle at a time.
    /// </summary>
    private bool initLoseNum = false;
    /// <summary>
    /// 3场失败三个toggle
    /// </summary>
    private UIToggle[] loseToggle = new UIToggle[3];
    /// <summary>
    /// 胜利数变化时换红宝箱的值
    /// </summary>
    private List<int> winNumChangeRedBoxList = new List<int>();
    #endregion

    #region Public Methods
    public SkyArenaWindow() { }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Binds child controls by path and hooks up button handlers. The loops below depend on the
    /// fixed sizes of battleTeam (4) and reserveTeam (3) to choose how many slots to bind.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        #region 编队相关的信息

        // Slot i binds the child numbered i+1. Its label shows the player level at which that
        // battle position opens, so it is only useful while the slot is locked.
        for (int i = 0; i != battleTeam.Count; ++i)
        {
            string path = string.Format("Container_Team/Spt_TeamMember{0}", i + 1);
            battlePos[i] = uiPrefab.GetChildControl<Transform>(path);
            path = string.Format("Container_Team/Spt_TeamMember{0}/Lbl_OpenLevel", i + 1);
            var lbl = uiPrefab.GetChildControl<UILabelEx>(path);
            lbl.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel(i + 1));
        }

        // Does the same for the reserve slots, using the open level for little friends.
        for (int i = 0; i != reserveTeam.Count; ++i)
        {
            string path = string.Format("Container_Friend/Spt_ReserveMember{0}", i + 1);
            reservePos[i] = uiPrefab.GetChildControl<Transform>(path);
            path = string.Format("Container_Friend/Spt_ReserveMember{0}/Lbl_OpenLevel", i + 1);
            var lbl = uiPrefab.GetChildControl<UILabelEx>(path);
            lbl.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel(i + 1));
        }

        fightPowerLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Power");
        changeTeamButton = uiPrefab.GetChildControl<UIButton>("Btn_Exange");
        EventDelegate.Set(changeTeamButton.onClick, DefaultOpen.OpenNormalTeamWindow);
        #endregion
        todayLeftLabel = uiPrefab.GetChildControl<UILabel>("Lbl_FightTime");
        lblFighting = uiPrefab.GetChildControl<UILabel>("Lbl_Fighting");
        gotoArenaStoreButton = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        EventDelegate.Set(gotoArenaStoreButton.onClick, delegate { BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.store_tjarean); });
        skyArenaRuleButton = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(skyArenaRuleButton.onClick, BaseWindowWrapper<SkyArenaRuleWindow>.Open);
        challengGrid = uiPrefab.GetChildControl<UIGrid>("Btn");
        challengeBtn = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Fight");
        // If status is 0 and no attempts remain, the click only shows a notice. Otherwise it opens
        // the opponent selection window and asks the server for defenders.
        EventDelegate.Set(challengeBtn.onClick, delegate
        {
            if (SkyArenaMgr.Instance.skyArenaData.status == 0 && SkyArenaMgr.Instance.skyArenaData.remain == 0)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("TodaySkyArenaFightNumUseOut"));
                return;
            }
            BaseWindowWrapper<SkyArenaSelectWindow>.Open();
            SkyArenaMgr.Instance.SendGetSkyArenaDefenders();
        });
        sweepBtn = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Sweep");
        EventDelegate.Set(sweepBtn.onClick, OnSweepClick);
        challengeBtnLbl = uiPrefab.GetChildControl<UILabel>("Btn/Btn_Fight/Lbl_Content");
        winProgressBar = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_WinTime");
        allWinNumLabel = uiPrefab.GetChildControl<UILabel>("Panel_Win/Lbl_AllWinNum");
        winNumberLabel = uiPrefab.GetChildControl<UILabel>("Panel_Win/Lbl_WinTime");
        rwdTipSprite = uiPrefab.GetChildControl<UISprite>("Panel_Win/Btn_Reward/Spt_Tip");
        boxDownSprite = uiPrefab.GetChildControl<UISprite>("Panel_Win/Spt_Win");
        boxStaticSprite = uiPrefab.GetChildControl<UISprite>("Panel_Win/Spt_WinGo");
        winPanel = uiPrefab.GetChildControl<UIPanel>("Panel_Win");
        addGold = uiPrefab.GetChildControl<UILabel>("Panel_Win/Lbl_Money");
        giftTable = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        giftPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        giftList.Clear();

        for (int i = 0; i < loseToggle.Length; ++i)
        {
            loseToggle[i] = uiPrefab.GetChildControl<UIToggle>("Container_Lose/Tge_Lose" + (i + 1));
        }
        achivementBtn = uiPrefab.GetChildControl<UIButton>("Panel_Win/Btn_Reward");
        EventDelegate.Set(achivementBtn.onClick, delegate { BaseWindowWrapper<AchieveWindow>.instance.OpenWindow(TaskType.E_SKYARENA); });
        btnGiveUp = uiPrefab.GetChildControl<UIButton>("Btn_GiveUp");
        EventDelegate.Set(btnGiveUp.onClick, OnGiveUpClick);

        // Win counts at which the chest sprite changes. SetWinNumber picks the highest listed
        // value not above the current wins. For 7 wins it checks 7, then 6, then stops at 5,
        // giving TreasureChests5. For 1 win the loop runs down to 0 and gives TreasureChests0.
        winNumChangeRedBoxList.Add(0);
        winNumChangeRedBoxList.Add(2);
        winNumChangeRedBoxList.Add(5);
        winNumChangeRedBoxList.Add(8);
        winNumChangeRedBoxList.Add(9);

        subUIPanels.Add(winPanel);
        subUIPanels.Add(giftPanel);
    }

    /// <summary>
    /// Handlers are registered on every open. OnPreClose must remove exactly the same set, or
    /// packets would keep reaching a closed window.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        #region 编队所需的协议
        //编队更新
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnUpdateTeamMemberInfo);
        #endregion

        // Four different messages all rebuild the whole panel through OnRefreshSkyArenaPanel.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 112, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 117, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 118, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 119, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 120, OnGiveUpTJArenaFight);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 121, OnTJArenaSweep);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        // Every achievement message handled here only updates the reward red dot.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 73, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 74, OnS024a_UpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 75, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 76, OnS024c_PickUpAchievePrize);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.SKY_ARENA);
        UINormalEffect.BeginEffect(this, "UI_ProgressBar", winProgressBar.gameObject, 0f, 0);
        // Fills the view from the data the manager already holds, so the panel is complete before
        // any packet arrives.
        RefreshUI();
    }

    /// <summary>
    /// Marks the arena unlock as finished and broadcasts the unlock type by its enum name.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Tianjiang);
		WinMsg.SendMsg(WinMsgType.OPENUNLOCKFUNCTION, UnlockType.Tianjiang.ToString ());
    }

    /// <summary>
    /// Mirrors OnPreOpen, removing each handler and the return listener it added.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();
        #region 编队所需的协议
        //编队更新
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnUpdateTeamMemberInfo);
        #endregion

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 112, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 117, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 118, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 119, OnRefreshSkyArenaPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 120, OnGiveUpTJArenaFight);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 121, OnTJArenaSweep);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 73, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 74, OnS024a_UpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 75, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 76, OnS024c_PickUpAchievePrize);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// 更新荣誉竞赛界面
    /// </summary>
    private void RefreshUI()
    {
        // Every value shown here comes from SkyArenaMgr's cached data. This method can run any
        // number of times and redraws the view each time.
        TJArenaInfo.data data = SkyArenaMgr.Instance.skyArenaData;
        allWinNumLabel.text = data.winTotal.ToString();
        // Team power comes from the normal team, the same team that RefreshTeamViewUI draws.
        fightPowerLabel.text = PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetTeamPower().ToString();
        //设置今日剩余挑战次数
        if (data.remain <= 0)
            todayLeftLabel.text = string.Format("[ff0000]{0}[-]", data.remain);
        else
        {
            // A positive count shows as plain text. When the ruPlural flag is set, the count and
            // three keys go to GetRuLang, and its result is used as the key for the final text.
            // Zero or negative counts are drawn in red instead.
            todayLeftLabel.text = data.remain.ToString();
            if (PluginSingleton<VersionMgr>.Instance.ruPlural)
            {
                todayLeftLabel.text = GameMessage.GetLang(GameMessage.GetRuLang(data.remain, "Win_TrailSelect_Time_1", "Win_TrailSelect_Time_2", "Win_TrailSelect_Time_3"), data.remain);
            }
        }

        // Status 0 shows the start-fight label and the attempt count. Any other status shows the
        // select-player label and the fighting label instead.
        if (data.status == 0)
        {
            challengeBtnLbl.text = GameMessage.GetLang("SkyArenaFight");
            todayLeftLabel.gameObject.SetActive(true);
            lblFighting.gameObject.SetActive(false);
        }
        else
        {
            challengeBtnLbl.text = GameMessage.GetLang("SkyArenaSelectPlayer");
            lblFighting.gameObject.SetActive(true);
            todayLeftLabel.gameObject.SetActive(false);
        }

        // Win state is applied before the reward list. On the first display SetWinNumber also
        // refreshes rewards itself.
        SetWinNumber(data.win);
        RefreshRewardView();
        // If the second loss toggle is already on and the last result was Fail, the new loss is
        // treated as the third. Example: two toggles are lit and a fight is lost, so SetFailNum(3)
        // animates the last toggle, and that toggle's finish triggers PlayGetRewardEffect.
        // Otherwise the server's loss count is used.
        if (loseToggle[loseToggle.Length - 2].value == true && SkyArenaMgr.Instance.result == TJArenaFightResult.Fail)
        {
            SetFailNum(3);
        }
        else
        {
            SetFailNum(data.lose);
        }
        // Puts the top chest sprite back at the start of its tween each refresh, so
        // PlayChangeRwdAnim always begins from the same pose.
        boxStaticSprite.gameObject.SetActive(true);
        boxStaticSprite.gameObject.ResetTween(true);
        RefreshTeamViewUI();
        RefreshRwdTip();

        // Hidden only when status is 0 and no attempts remain. OnGiveUpClick rejects the same
        // case.
        btnGiveUp.gameObject.SetActive(!(SkyArenaMgr.Instance.skyArenaData.status == 0 && !(SkyArenaMgr.Instance.skyArenaData.remain > 0)));
        // The sweep button depends on sweepStatus, but the version flag can force it off.
        sweepBtn.gameObject.SetActive(data.sweepStatus > 0);
        if (PluginSingleton<VersionMgr>.Instance.enCloseSkyArenaSweep)
        {
            sweepBtn.gameObject.SetActive(false);
        }
        // Button visibility may have changed, so the grid is laid out again.
        challengGrid.repositionNow = true;
    }

    //扫荡方法
    private void OnSweepClick()
    {
        SkyArenaMgr.Instance.SendTJArenaSweep();
    }

    //获得竞技场奖励
    private void RefreshRewardView()
    {
        // The reward list depends on the current grade. The grade's RewardID selects the base
        // rewards.
        TJArenaInfo.data data = SkyArenaMgr.Instance.skyArenaData;
        List<RewardStruct> defRewards = RefReward.GetRewardList(RefTJArenaGrade.GetRef(data.grade).RewardID);
        List<RewardStruct> list = new List<RewardStruct>();
        rewardGold = 0;
        foreach (var item in defRewards)
        {
            // The VIP rate is divided by 100 in integer arithmetic, so the multiplier is a whole
            // number. A rate of 200 gives 2, and while the double-drop flag is on it gives 3.
            int percentOfReward = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().TJArenaGoldRewardRate / 100;
            if (PluginSingleton<ActivityMgr>.Instance.doubleDropData.tjarenaOpen == 1)
            {
                item.count = item.count * (percentOfReward + 1);
            }
            else
            {
                item.count = item.count * percentOfReward;
            }
            // Gold is summed into one label. Every other reward type is shown as an item in the
            // table below.
            if (item.ItemType == PrizeType.Gold)
            {
                rewardGold += item.count;
            }
            else
            {
                list.Add(item);
            }
        }
        addGold.text = rewardGold.ToString();
        OnShowGold();

        // ItemGroup views are pooled in giftList. A new one is created only when the list is
        // longer than the pool, and an existing one is reused otherwise.
        for (int i = 0; i < list.Count; i++)
        {
            ItemGroup teamMemberItem = null;
            if (giftList.Count <= i)
            {
                teamMemberItem = new ItemGroup();
                teamMemberItem.InitGroup(NGUITools.AddChild(giftTable.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
                giftList.Add(teamMemberItem);
            }
            teamMemberItem = giftList[i];
            teamMemberItem.parent.SetActive(true);
            teamMemberItem.SetGroupValue(list[i]);
            teamMemberItem.UseItemTips(UIWidget.Pivot.Top);
        }
        // Pooled views past the current list length are hidden, not destroyed, so a later longer
        // list can reuse them.
        for (int i = list.Count; i < giftList.Count; i++)
        {
            giftList[i].parent.SetActive(false);
        }
        giftTable.Reposition();
    }

    /// <summary>
    /// Only unlocked positions are filled. A card view is taken from CardPoolManager the first time
    /// a slot has a card, and returned to the pool when the slot becomes empty. The unlocked counts
    /// must not exceed 4 and 3, the sizes of the slot lists.
    /// </summary>
    private void RefreshTeamViewUI()
    {
        int totalBattleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int i = 0; i != totalBattleNumber; ++i)
        {
            CardInfo card = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i];
            if (card != null)
            {
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UITeamCardGroup();
                    battleTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[i].gameObject, true));
                }
                battleTeam[i].SetCardGroupValue(card);
            }
            else
            {
                if (battleTeam[i] != null)
                {
                    battleTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(battleTeam[i].parent);
                    battleTeam[i] = null;
                }
            }

            // An unlocked slot never shows its open-level hint, whether or not it holds a card.
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        // Locked positions, from the unlocked count up to 4, show the level at which they open.
        for (int i = totalBattleNumber; i < 4; ++i)
        {
            battlePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }

        int totalLittleFriend = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int i = 0; i != totalLittleFriend; ++i)
        {
            CardInfo card = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordReserve[i];
            if (card != null)
            {
                if (reserveTeam[i] == null)
                {
                    reserveTeam[i] = new UITeamCardGroup();
                    reserveTeam[i].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePos[i].gameObject, true));
                }
                reserveTeam[i].SetCardGroupValue(card);
            }
            else
            {
                if (reserveTeam[i] != null)
                {
                    reserveTeam[i].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[i].parent);
                    reserveTeam[i] = null;
                }
            }

            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(false);
        }

        // Does the same for the three reserve positions.
        for (int i = totalLittleFriend; i < 3; ++i)
        {
            reservePos[i].Find("Lbl_OpenLevel").gameObject.SetActive(true);
        }
    }

    //刷新成就红点提示
    private void RefreshRwdTip()
    {
        // The red dot shows whenever at least one arena achievement is ready to claim.
        rwdTipSprite.gameObject.SetActive(AchivementMgr.Instance.GetReachCnt(TaskType.E_SKYARENA) > 0);
    }

    /// <summary>
    /// 胜利次数
    /// </summary>
    /// <param name="">当前胜利次数</param>
    private void SetWinNumber(int _num)
    {
        // A win count outside 0 to the configured maximum is logged, and nothing on the panel
        // changes.
        int maxOfWinNum = RefGeneral.GetIntValue("TJArenaMaxWin",0);
        if (_num < 0 || _num > maxOfWinNum)
        {
            Debug.LogError(string.Format("SkyArenaWindow -> SetWinNumber pass _num is error -> {0}", _num));
            return;
        }
        // The initWinNum flag is kept on SkyArenaMgr, not on this window. Only the first call
        // after it is cleared snaps the chest, label and bar straight to the value. Later calls
        // animate the change.
        if (!SkyArenaMgr.Instance.initWinNum)
        {
            int lastRed = _num;
            for (; lastRed > 0; lastRed--)
            {
                if (winNumChangeRedBoxList.Contains(lastRed))
                {
                    break;
                }
            }
			RefIcon.SetSprite(boxStaticSprite, string.Format("TreasureChests{0}", lastRed));
			RefIcon.SetSprite(boxDownSprite, string.Format("TreasureChests{0}", lastRed));
            RefreshRewardView();
            progressBarWinNum = _num;
            winNumberLabel.text = "Divine" + _num.ToString();
            // The bar shows wins as a fraction of the maximum. For example, 5 wins out of 10 gives
            // 0.5.
            winProgressBar.value = ((float)_num / (float)maxOfWinNum);
            SkyArenaMgr.Instance.initWinNum = true;
        }
        else
        {
            // An animation starts only when the count differs from the one last shown. The screen
            // is dimmed first, and later steps of the chain lift the dimming.
            if (progressBarWinNum != _num)
            {                
                UIEffectControl.Instance.ShadeNGUI(true);
                CoDelegator.Coroutine(ChangeWinLabelNum(_num));
            }
        }
    }

    /// <summary>
    /// 更改胜利次数lebel数值
    /// </summary>
    /// <param name="_num">传入的胜利数值</param>
    /// <returns></returns>
    private IEnumerator ChangeWinLabelNum(int _num)
    {
        // Waits 0.5 s, plays the label effect, then waits 1 s more before moving the bar, 1.5 s in
        // all.
        yield return new WaitForSeconds(0.5f);
        UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove1", winNumberLabel.gameObject, 0, 0);
        yield return new WaitForSeconds(1f);
        CoDelegator.Coroutine(ChangeProgressBar(_num));
    }

    /// <summary>
    /// 改变进度条
    /// </summary>
    /// <param name="_num">传入的胜利数值</param>
    /// <returns></returns>
    private IEnumerator ChangeProgressBar(int _num)
    {
        // A count of 0 means the run was reset. After a Success result the bar first fills to the
        // top, which treats the run as having reached the maximum. Any other result zeroes the bar
        // at once.
        int maxWinNum = RefGeneral.GetIntValue("TJArenaMaxWin",0);
        if (_num == 0)
        {
            if (SkyArenaMgr.Instance.result == TJArenaFightResult.Success)
            {                
                progressBarWinNum = maxWinNum;
                // The remaining distance is split into 45 per-frame steps. From 0.8, each step is
                // about 0.0044, so the bar takes about 45 frames to fill.
                float interval = (1f - winProgressBar.value) / 45f;
                if (interval > 0)
                {
                    while (winProgressBar.value < 1f)
                    {
                        winProgressBar.value += interval;
                        yield return null;
                    }

                    // In this branch progressBarWinNum holds the maximum, so the chest effect
                    // plays only if the maximum is a listed change point.
                    if (winNumChangeRedBoxList.Contains(progressBarWinNum))
                    {
                        Transform ts = uiPrefab.GetChildControl<Transform>("Panel_Win/Spt_" + progressBarWinNum);
                        if (null != ts)
                        {
                            UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", ts.gameObject, 0f, 0);
                            yield return new WaitForSeconds(1);
                            PlayChangeRwdAnim(progressBarWinNum);
                        }
                    }
                    else
                    {
                        UIEffectControl.Instance.ShadeNGUI(false);
                    }
                }
                else
                {
                    UIEffectControl.Instance.ShadeNGUI(false);
                }
                
            }
            else
            {                
                // Here the bar resets without animation, and the effect plays on the sprite for
                // count 0.
                progressBarWinNum = _num;
                winProgressBar.value = 0f;
                Transform ts = uiPrefab.GetChildControl<Transform>("Panel_Win/Spt_" + progressBarWinNum);
                if (null != ts)
                {
                    UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", ts.gameObject, 0f, 0);
                    yield return new WaitForSeconds(1);
                    PlayChangeRwdAnim(_num);
                }
                else
                {
                    UIEffectControl.Instance.ShadeNGUI(false);
                }
            }
        }
        else
        {
            progressBarWinNum = _num;
            // Example: moving from 0.3 to 5 of 10 wins gives steps of (0.5 - 0.3) / 45 per frame
            // until the target is reached.
            float interval = (((float)_num / (float)maxWinNum) - winProgressBar.value) / 45f;
            if (interval > 0)
            {
                while (winProgressBar.value < ((float)_num / (float)maxWinNum))
                {
                    winProgressBar.value += interval;
                    yield return null;
                }

                // Only listed counts play the sprite effect and swap the chest. Any other count
                // just lifts the dimming.
                if (winNumChangeRedBoxList.Contains(_num))
                {
                    Transform ts = uiPrefab.GetChildControl<Transform>("Panel_Win/Spt_" + progressBarWinNum);
                    if (null != ts)
                    {
                        UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", ts.gameObject, 0f, 0);
                        yield return new WaitForSeconds(1f);
                        PlayChangeRwdAnim(_num);
                    }
                }
                else
                {
                    UIEffectControl.Instance.ShadeNGUI(false);
                }
            }
            else
            {
                // If the bar would shrink or stay the same, it is set straight to the target
                // without animation.
                winProgressBar.value = ((float)_num / (float)maxWinNum);
                UIEffectControl.Instance.ShadeNGUI(false);
            }
        }
        // After a Success reset the label shows the maximum, not 0, because progressBarWinNum was
        // set to the maximum above.
        winNumberLabel.text = "Divine" + progressBarWinNum.ToString();
    }


    /// <summary>
    /// 失败次数
    /// </summary>
    /// <param name="">失败的次数</param>
    private void SetFailNum(int _num)
    {
        // A loss count outside 0 to the configured maximum is logged and ignored.
        int maxFailNum = RefGeneral.GetIntValue("TJArenaMaxLose",0);
        if (_num < 0 || _num > maxFailNum)
        {
            Debug.LogError(string.Format("SkyArenaWindow -> SetWinNumber pass _num is error -> {0}", _num));
            return;
        }
        // After the first call, only toggles that are still off, for losses up to _num, are
        // animated. Each toggle turns on when its own effect finishes.
        if (initLoseNum)
        {
            for (int i = 0; i < _num; ++i)
            {
                // The loop variable is copied so that each finish delegate uses its own slot and
                // not the final value of i.
                int index = i;
                if (loseToggle[index].value == false)
                {
                    UIEffectControl.Instance.ShadeNGUI(true);
                    UINormalEffect normalEffect = UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", loseToggle[index].gameObject, 0.5f, 1f);
                    EventDelegate.Add(normalEffect.OnFinished, delegate
                    {
                        loseToggle[index].value = true;
                        UIEffectControl.Instance.ShadeNGUI(false);
                    });
                    // Finishing the last toggle means the run has ended on losses, so the chest
                    // reward effect is chained to it.
                    if (index == (loseToggle.Length - 1))
                    {
                        EventDelegate.Add(normalEffect.OnFinished, PlayGetRewardEffect);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < loseToggle.Length; ++i)
            {
                // The first call sets the toggles directly. For example, _num 2 turns on toggles 0
                // and 1 and leaves toggle 2 off.
                loseToggle[i].value = _num > i ? true : false;
            }
            initLoseNum = true;
        }
        // The Fail result is cleared once used, so the next RefreshUI does not count the same loss
        // again.
        if (SkyArenaMgr.Instance.result == TJArenaFightResult.Fail)
        {
            SkyArenaMgr.Instance.result = TJArenaFightResult.None;
        }
    }

    /// <summary>
    /// 金币动画
    /// </summary>
    private void OnShowGold()
    {
        // The first positive gold value is shown without animation. Later refreshes count the
        // label up from 0 to the new total.
        if (rewardGold > 0)
        {
            if (firstRefeshGold)
            {
                UIGrowthValue.Begin(addGold, 0, rewardGold, 15f, LabelType.E_ADD_GOLD);
            }
            firstRefeshGold = true;
        }
    }

    private void OnUpdateTeamMemberInfo(NetworkPacket _msg)
    {
        RefreshTeamViewUI();
    }
    private void OnRefreshSkyArenaPanel(NetworkPacket _msg)
    {
        RefreshUI();
    }

    /// <summary>
    /// The give-up response fills all three loss toggles. When the last one finishes it leads into
    /// PlayGetRewardEffect, and the reward list is refreshed for the new state.
    /// </summary>
    private void OnGiveUpTJArenaFight(NetworkPacket _msg)
    {
        SetFailNum(3);
        RefreshRewardView();
    }

    #region 胜利成就界面响应

    private void OnS0249_LoadAchieveList(NetworkPacket _msg)
    {
        RefreshRwdTip();
    }
    private void OnS024a_UpdateAchieve(NetworkPacket _msg)
    {
        RefreshRwdTip();
    }
    private void OnS024b_LoadAchievePrizeList(NetworkPacket _msg)
    {
        RefreshRwdTip();
    }
    private void OnS024c_PickUpAchievePrize(NetworkPacket _msg)
    {
        RefreshRwdTip();
    }
    #endregion

    /// <summary>
    /// Only a successful sweep marks the window as swept and opens the sweep result window.
    /// </summary>
    private void OnTJArenaSweep(NetworkPacket _msg)
    {
        S_TJArenaSweep.data msg = _msg.GetPacketData<S_TJArenaSweep.data>();
        if (msg.ret == GeneralErrorResult.Success)
        {
            isSweeped = true;
            BaseWindowWrapper<SkyArenaSweepWindow>.Open();
        }
    }

    /// <summary>
    /// 放弃挑战的按钮响应
    /// </summary>
    private void OnGiveUpClick()
    {
        // Same condition that hides the give-up button. When it holds, a message is shown instead
        // of the confirmation prompt.
        if (SkyArenaMgr.Instance.skyArenaData.status == 0 && SkyArenaMgr.Instance.skyArenaData.remain <= 0)
        {
            GameMessage.ShowMessage("CanNotGiveUp");
            return;
        }
        string detail = GameMessage.GetLang("SkyArenaGiveUp_Tip");
        // The prompt is given Cancel and OK texts and two callbacks. The first callback does
        // nothing and the second sends the give-up request.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(detail, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK")
            , UnityEngineExtends.DoNothing, delegate
            {
                SkyArenaMgr.Instance.SendGiveUp();
            });
    }
    #endregion

    #region 动画部分
    /// <summary>
    /// 播放开始箱变化动画
    /// </summary>
    public void PlayGetRewardEffect()
    {
        // After a sweep, pending prizes are dropped and the board is reset straight away.
        // Otherwise the chest window shows the prizes, and the board is reset in its callback.
        if (isSweeped == true)
        {
            SkyArenaMgr.Instance.winCountPrize.Clear();
			RefIcon.SetSprite(boxStaticSprite, string.Format("TreasureChests{0}", 0));
			RefIcon.SetSprite(boxDownSprite, string.Format("TreasureChests{0}", 0));
            for (int i = 0; i < loseToggle.Length; ++i)
            {
                loseToggle[i].value = false;
            }
            winProgressBar.value = 0f;
        }
        else
        {
            BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(SkyArenaMgr.Instance.winCountPrize, delegate
            {
                SkyArenaMgr.Instance.winCountPrize.Clear();
				RefIcon.SetSprite(boxStaticSprite, string.Format("TreasureChests{0}", 0));
				RefIcon.SetSprite(boxDownSprite, string.Format("TreasureChests{0}", 0));
                for (int i = 0; i < loseToggle.Length; ++i)
                {
                    loseToggle[i].value = false;
                }
                winProgressBar.value = 0f;
            });

        }
        // This runs at once in both paths, so the win reset and its animation start without
        // waiting for the chest window to close. With result now None, ChangeProgressBar takes the
        // path that zeroes the bar.
        SkyArenaMgr.Instance.result = TJArenaFightResult.None;
        SetWinNumber(0);
    }

    /// <summary>
    /// 切换奖励宝箱资源
    /// </summary>
    /// <param name="_winNum"></param>
    public void PlayChangeRwdAnim(int _winNum)
    {
        // Only listed change points swap the chest. The top sprite's tween plays, and when it
        // finishes both sprites take the chest for this count, the lower sprite tweens, and the
        // dust effect is scheduled.
        if (winNumChangeRedBoxList.Contains(_winNum))
        {
            boxStaticSprite.gameObject.SetActive(true);
            boxStaticSprite.gameObject.ResetTween(true);
            boxStaticSprite.gameObject.BeginTween(true, true);
            boxStaticSprite.gameObject.TweenFinishAction(true, delegate
            {
				RefIcon.SetSprite(boxStaticSprite, string.Format("TreasureChests{0}", _winNum));
				RefIcon.SetSprite(boxDownSprite, string.Format("TreasureChests{0}", _winNum));
                boxDownSprite.gameObject.SetActive(true);
                boxDownSprite.gameObject.ResetTween(true);
                boxDownSprite.gameObject.BeginTween(true, true);

                CoDelegator.Coroutine(PlayerDustEffect());
            });
        }
    }

    /// <summary>
    /// 播放tween完成后的宝箱烟雾
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayerDustEffect()
    {
        // Timing follows the lower sprite's position tween. Dust appears at 80% of its duration,
        // and after the remaining 20% both sprites return to their start pose.
        TweenPosition tweenPos = boxDownSprite.GetComponent<TweenPosition>();
        yield return new WaitForSeconds(tweenPos.duration * 0.8f);
        UINormalEffect.BeginEffect(this, "UI_SkyArenaBoxDust", boxStaticSprite.gameObject, 0f, 0);
        yield return new WaitForSeconds(tweenPos.duration * 0.2f);
        boxStaticSprite.gameObject.ResetTween(true);
        boxDownSprite.gameObject.ResetTween(true);
        RefreshRewardView();
        List<FightPrize.data> giftData = SkyArenaMgr.Instance.winCountPrize;
        // If prizes are still pending after the chest swap, the reward effect runs, which resets
        // the board to zero wins.
        if (giftData != null && giftData.Count > 0)
        {
            PlayGetRewardEffect();
        }
        // Lifts the dimming started by the win animation chain.
        UIEffectControl.Instance.ShadeNGUI(false);
    }
    #endregion
}
