/*
 * Runs the arena preparation screen: the player's grade, score and ranking, the arena lineup of up
 * to four battle and three reserve slots, and up to three opponents to challenge.
 * OnInitUIControlLogic binds controls and button handlers once. OnPreOpen registers network
 * handlers and sends requests for the team, arena info, opponents and records. OnOpen draws
 * whatever ArenaMgr and CardTeamMgr already hold, and each response handler redraws its own
 * section when its reply arrives. RefreshArenaInfoView hooks CutDownTime onto WindowManager's
 * onUpdate to switch buttons by cooldown and remaining fights; OnPreClose unhooks it and the
 * handlers, and OnClose returns pooled card objects. The nested ArenaOpponentGroup fills one
 * opponent slot and sends challenge clicks back to the window instance.
 */
using System;
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

/// <summary>
/// Discription: 竞技场备战界面
/// </summary>
public class ArenaPrepareWindow : BaseWindowWrapper<ArenaPrepareWindow>
{
    // -------------------------------------------------------------------
    #region UI 
    // 成就
    private UIButton buttonAchievement;
    // 排行
    private UIButton buttonRank;
    // 战报
    private UIButton buttonRecord;
    /// <summary>
    /// Flag on the record button. It is hidden at init and when the records window is opened, and
    /// shown by OnGetRecordList when ArenaMgr.needShowRecordFlag is set.
    /// </summary>
    private UISprite sptRecordFlag;
    // 商店
    private UIButton buttonShop;
    // 规则
    private UIButton arenaRule;
    // 奖励
    private UIButton buttonReward;

    // 更换布阵
    private UIButton buttonReplace;
    // 刷新对手
    private UIButton buttonRefresh;
    // 重置挑战CD
    private UIButton buttonResetCD;
    // 重置挑战数
    private UIButton buttonResetCount;

    /// <summary>
    /// Tip sprite on the achievement button, shown by RefreshRwdTip while at least one arena
    /// achievement counts as reached.
    /// </summary>
    private UISprite rwdTipSprite;


    // 玩家信息
    private UILabelEx rankGrade;
    private UISprite sptRankGrade;
    private UIProgressBar scoreProgress;
    private UILabelEx rankScore;
    private UILabelEx rankVule;
    private UILabelEx teamPower;
    private UILabelEx rowWind;
    private UILabelEx totalWin;
    private UILabelEx surplusRefresh;
    private UILabelEx fightCDTime;
    private UILabelEx recoverTime;
    private UILabelEx resetCDCost;
    private UILabelEx surplusFight;

    // 布阵信息
    private List<Transform> battlePos = new List<Transform>(new Transform[4]);
    /// <summary>
    /// A null entry means the slot holds no pooled card object; RefreshTeamView creates entries
    /// lazily and recycles them when the slot is emptied.
    /// </summary>
    private List<UITeamCardGroup> battleTeam = new List<UITeamCardGroup>(new UITeamCardGroup[4]);
    /// <summary>
    /// Has four entries, but only indices 0 to 2 are filled, because the init loop runs to
    /// reserveTeam.Count (3).
    /// </summary>
    private List<Transform> reservePos = new List<Transform>(new Transform[4]);
    private List<UITeamCardGroup> reserveTeam = new List<UITeamCardGroup>(new UITeamCardGroup[3]);

    // 对手信息
    private List<ArenaOpponentGroup> opponentList = new List<ArenaOpponentGroup>(new ArenaOpponentGroup[3]);
    #endregion

    // -------------------------------------------------------------------
    #region 初始化
    /// <summary>
    /// 初始化窗口上的一些控件引用和窗口常规事件
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonAchievement = uiPrefab.GetChildControl<UIButton>("Btn_Achievement");
        buttonRank = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        buttonRecord = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        sptRecordFlag = uiPrefab.GetChildControl<UISprite>("Btn_Record/Spt_Flag");
        buttonShop = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        arenaRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        buttonReward = uiPrefab.GetChildControl<UIButton>("Btn_Viewreward");

        buttonReplace = uiPrefab.GetChildControl<UIButton>("Btn_Exange");
        buttonRefresh = uiPrefab.GetChildControl<UIButton>("Btn_Refresh");
        buttonResetCD = uiPrefab.GetChildControl<UIButton>("Btn_Reset");
        buttonResetCount = uiPrefab.GetChildControl<UIButton>("Btn_ResetCount");
        rwdTipSprite = uiPrefab.GetChildControl<UISprite>("Btn_Achievement/Spt_Tip");

        rankGrade = uiPrefab.GetChildControl<UILabelEx>("Lbl_Grade");
        sptRankGrade = uiPrefab.GetChildControl<UISprite>("Lbl_Grade/Spt_LevelPicture");
        scoreProgress = uiPrefab.GetChildControl<UIProgressBar>("Lbl_Integrate/UIPrg_Integrate");
        rankScore = uiPrefab.GetChildControl<UILabelEx>("Lbl_Integrate/UIPrg_Integrate/Lbl_Content");
        rankVule = uiPrefab.GetChildControl<UILabelEx>("Lbl_Ranking");
        teamPower = uiPrefab.GetChildControl<UILabelEx>("Lbl_Power");
        rowWind = uiPrefab.GetChildControl<UILabelEx>("Lbl_WinStreakNum");
        totalWin = uiPrefab.GetChildControl<UILabelEx>("Lbl_WinNum");
        surplusRefresh = uiPrefab.GetChildControl<UILabelEx>("Btn_Refresh/Lbl_Content");
        fightCDTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        recoverTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_RecoverTime");
        resetCDCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Reset/Lbl_ResetCost");
        surplusFight = uiPrefab.GetChildControl<UILabelEx>("Lbl_FightTime");

        // EventDelegate.Set replaces the delegates already on the button's list instead of
        // appending to them.
        EventDelegate.Set(
            buttonAchievement.onClick,
            delegate()
            {
                BaseWindowWrapper<AchieveWindow>.instance.OpenWindow(TaskType.TT_Arena);
            }
        );
        EventDelegate.Set(buttonRank.onClick, ArenaRankWindow.OpenRankWindow);
        EventDelegate.Set(
            buttonRecord.onClick,
            delegate()
            {
                BaseWindowWrapper<ArenaRecordWindow>.Open();
                // The new-record flag is cleared as soon as the records window is opened from
                // here.
                sptRecordFlag.gameObject.SetActive(false);
            }
        );
        EventDelegate.Set(
            buttonShop.onClick,
            delegate()
            {
                BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.Arena);
            }
        );
        EventDelegate.Add(arenaRule.onClick, ArenaRuleWindow.ViewRule);

        EventDelegate.Set(buttonReward.onClick, BaseWindowWrapper<ArenaRewardRuleWindow>.Open);

        EventDelegate.Set(buttonReplace.onClick, DefaultOpen.OpenArenaTeamWindow);
        EventDelegate.Set(buttonRefresh.onClick, RefreshOpponent);
        EventDelegate.Set(buttonResetCD.onClick, ResetFightCD);
        EventDelegate.Set(buttonResetCount.onClick, ResetFightCount);

        // Child names are numbered from 1 while list indices start at 0, so slot 0 is
        // Spt_TeamMember1. Each slot's label shows the level that RefTeamexp gives for that slot
        // number.
        for (int posIndex = 0; posIndex != battleTeam.Count; posIndex++)
        {
            string posName = string.Format("Container_Team/Spt_TeamMember{0}", posIndex + 1);
            battlePos[posIndex] = uiPrefab.GetChildControl<Transform>(posName);
            posName = string.Format("Container_Team/Spt_TeamMember{0}/Lbl_OpenLevel", posIndex + 1);
            UILabelEx posLevel = uiPrefab.GetChildControl<UILabelEx>(posName); // 开启职位的等级
            posLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenBattleLevel((posIndex + 1)));
        }
        for (int posIndex = 0; posIndex != reserveTeam.Count; posIndex++)
        {
            string posName = string.Format("Container_Team/Spt_ReserveMember{0}", posIndex + 1);
            reservePos[posIndex] = uiPrefab.GetChildControl<Transform>(posName);
            posName = string.Format("Container_Team/Spt_ReserveMember{0}/Lbl_OpenLevel", posIndex + 1);
            UILabelEx posLevel = uiPrefab.GetChildControl<UILabelEx>(posName); // 开启职位的等级
            posLevel.text = GameMessage.GetLang("OpenPositionLevel", RefTeamexp.GetOpenLittleFriendLevel((posIndex + 1)));
        }

        // Every opponent slot starts with SetGroupValue(null), which hides it until an opponent
        // list arrives.
        for (int playerIndex = 0; playerIndex != opponentList.Count; playerIndex++)
        {
            string playerName = string.Format("Spt_Opponent{0}", playerIndex + 1);
            Transform playerControl = uiPrefab.GetChildControl<Transform>(playerName);
            opponentList[playerIndex] = new ArenaOpponentGroup();
            opponentList[playerIndex].InitGroup(playerControl.gameObject);
            opponentList[playerIndex].SetGroupValue(null);
        }

        // Kept hidden until the record list reply decides whether it should show.
        sptRecordFlag.gameObject.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Handlers are registered before the requests below are sent, so that their replies reach
        // this window. OnPreClose unregisters the same code pairs, and both lists must stay in
        // step. Two codes route to OnGetCardTeam.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 002, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 008, OnGetCardTeam); // 获取卡组
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 009, OnGetCardTeam); // 获取卡组
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 001, OnGetPlayerArenaInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 017, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(6, 033, OnGetOpponentList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 073, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 074, OnS024a_UpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 075, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 076, OnS024c_PickUpAchievePrize);

        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.OtherWindow);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        // Requests for the arena team, arena info, opponents and records. The opponent request
        // passes true here, while the refresh button passes false.
        PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(TeamType.Team_Arena);

        Singleton<ArenaMgr>.Instance.Send_RequirePlayerArenaInfo();
        Singleton<ArenaMgr>.Instance.Send_RefreshOppnentList(true);
        Singleton<ArenaMgr>.Instance.Send_RequireRecordList();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Draws cached manager data at once. The replies to the requests sent in OnPreOpen redraw
        // each section again when they arrive.
        RefreshTeamView();
        RefreshArenaInfoView();
        RefreshOpponentView();
        RefreshRwdTip();

        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.UT_ArenaSystem);
        WinMsg.SendMsg(WinMsgType.SETUNLOCKSTATE, UnlockType.UT_ArenaSystem.ToString());
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 002, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 008, OnGetCardTeam);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 009, OnGetCardTeam);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 001, OnGetPlayerArenaInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 017, OnGetRecordList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(6, 033, OnGetOpponentList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 073, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 074, OnS024a_UpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 075, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 076, OnS024c_PickUpAchievePrize);

        // Removes the CutDownTime hook that RefreshArenaInfoView added, so the countdown stops
        // touching this window's controls after it closes.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // The fixed bounds 4 and 3 match the sizes of battleTeam and reserveTeam. Each group is
        // cleared before its parent object goes back to CardPoolManager, and its entry is set to
        // null so the next RefreshTeamView requests a fresh card.
        for (int index = 0; index < 4; ++index)
        {
            if (battleTeam[index] != null)
            {
                battleTeam[index].SetCardGroupValue(null);
                Singleton<CardPoolManager>.Instance.Recycle(battleTeam[index].parent);
                battleTeam[index] = null;
            }
        }
        for (int index = 0; index < 3; ++index)
        {
            if (reserveTeam[index] != null)
            {
                reserveTeam[index].SetCardGroupValue(null);
                Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[index].parent);
                reserveTeam[index] = null;
            }

        }

    }
    #endregion

    // -------------------------------------------------------------------
    #region 更新UI

    //更新倒计时
    private void CutDownTime()
    {
        // Of the three flags, at most one ends up true, and the assignments at the end show
        // exactly that button (or none).
        bool showResetCDBtn = false;//重置CD按钮
        bool showRefreshBtn = false;// 刷新按钮
        bool showResetTimeBtn = false;//重置挑战次数按钮
        // Seconds until the fight cooldown ends. For example, a completeTime 90 s ahead gives 90
        // and takes the cooldown branch, while 0 or a negative value means the player may fight
        // now.
        double subtract = Singleton<ArenaMgr>.Instance.playerArenaInfo.completeTime.Subtract(DateTime.Now).TotalSeconds;
        if (subtract <= 0) //完成时间大等于当前时间时，为0
        {
            fightCDTime.gameObject.SetActive(false);
            // With the cooldown over, the challenge buttons and the refresh button are enabled
            // only while fights remain today. Otherwise the challenges are disabled and the button
            // to buy more fights is offered.
            if (Singleton<ArenaMgr>.Instance.playerArenaInfo.todayFightCount > 0)
            {
                showRefreshBtn = true;
                for (int i = 0; i != opponentList.Count; i++)
                {
                    opponentList[i].buttonChallenge.isEnabled = true;
                }
            }
            else
            {
                showResetTimeBtn = true;
                for (int i = 0; i != opponentList.Count; i++)
                {
                    opponentList[i].buttonChallenge.isEnabled = false;
                }
            }

            // The same subtraction is made against completeRecoverTime, and the recovery countdown
            // shows only while that time is still ahead.
            subtract = Singleton<ArenaMgr>.Instance.playerArenaInfo.completeRecoverTime.Subtract(DateTime.Now).TotalSeconds;
            if (subtract <= 0) //恢复时间大等于当前时间，为0
            {
                recoverTime.gameObject.SetActive(false);
            }
            else
            {
                recoverTime.gameObject.SetActive(true);
                recoverTime.text = TimeUtil.SecondsToTime_Twe(subtract);
            }
        }
        else
        {
            // During the cooldown, the cost label uses the price row at index 0, the recovery
            // label is hidden and the remaining cooldown is shown.
            resetCDCost.text = RefCrystalPrice.GetRefCrystalPrice(0).RefreshArenaFightCDPrice.ToString();
            recoverTime.gameObject.SetActive(false);
            fightCDTime.gameObject.SetActive(true);
            fightCDTime.text = TimeUtil.SecondsToTime_Twe(subtract);
            // While fights remain, the cooldown can be reset for crystals. With none left, buying
            // more fights is offered instead. In both cases the challenges stay disabled.
            if (Singleton<ArenaMgr>.Instance.playerArenaInfo.todayFightCount > 0)
            {
                showResetCDBtn = true;
            }
            else
            {
                showResetTimeBtn = true;
            }
            for (int i = 0; i != opponentList.Count; i++)
            {
                opponentList[i].buttonChallenge.isEnabled = false;
            }
        }

        buttonResetCD.gameObject.SetActive(showResetCDBtn);
        buttonRefresh.gameObject.SetActive(showRefreshBtn);
        buttonResetCount.gameObject.SetActive(showResetTimeBtn);
    }

    private void RefreshOpponent()
    {
        Singleton<ArenaMgr>.Instance.Send_RefreshOppnentList(false);
    }

    private void ResetFightCD()
    {
        int resetCount = Singleton<ArenaMgr>.Instance.playerArenaInfo.todayResetCDCounts;
        // The price is looked up by how many cooldown resets were made today. For example, two
        // resets so far reads the RefCrystalPrice row for 2.
        int price = RefCrystalPrice.GetRefCrystalPrice(resetCount).RefreshArenaFightCDPrice;
        string priceString = GameMessage.GetLang("$arenaresetcd", price) + '\n' + GameMessage.GetLang("$alreadyresetcount", resetCount);
        // The confirm callback sends the reset only when ItemMgr.CheckItemCount accepts the
        // crystal price. Cancel does nothing.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
            priceString,
            delegate()
            {
                if (ItemMgr.CheckItemCount(PrizeType.Crystal, price))
                {
                    Singleton<ArenaMgr>.Instance.Send_ResetArenaFightCD();
                }
            },
            UnityEngineExtends.DoNothing
        );
    }

    private void ResetFightCount()
    {
        int resetCount = Singleton<ArenaMgr>.Instance.playerArenaInfo.todayResetFightCountTimes;
        // Buying is offered only below the VIP daily limit. For example, with
        // DailyArenaFightCanBuy 3, counts 0 to 2 open the price dialog and a count of 3 falls
        // through to the messages below.
        if (resetCount < PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyArenaFightCanBuy)
        {
            int price = RefCrystalPrice.GetRefCrystalPrice(resetCount).RefreshArenaFightCountPrice;
            string priceString = GameMessage.GetLang("$arenaresetprice", price) + '\n' + GameMessage.GetLang("$alreadybuycount", resetCount);

            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                priceString,
                delegate()
                {
                    if (ItemMgr.CheckItemCount(PrizeType.Crystal, price))
                    {
                        Singleton<ArenaMgr>.Instance.Send_ResetArenaFightCount();
                    }
                },
                UnityEngineExtends.DoNothing
            );
        }
        else if (PluginSingleton<VersionMgr>.Instance.openVipView)
        {
            GameMessage.ShowMessage("BuyArenaFightTimet");
        }
        else
        {
            GameMessage.ShowMessage("BuyArenaFightTimet1");
        }
    }

    private void ConfirmChallenge(long _cid)
    {
        // Called through the window instance by ArenaOpponentGroup.OnChanllenge with the
        // opponent's cid held in its sid.
        Singleton<ArenaCombatMgr>.Instance.Send_BeginArenaFight(_cid);
    }

    private void RefreshTeamView()
    {
        {
            // The number of open battle slots comes from PlayerInforMgr, and the code assumes it
            // lies between 0 and 4. recordBattle must have at least that many entries.
            int totalBattleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
            for (int posIndex = 0; posIndex != totalBattleNumber; posIndex++)
            {
                CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.arenaTeam.recordBattle[posIndex];
                // A card in the slot gets a pooled card object if the slot had none; an empty slot
                // has its object cleared and recycled. Either way, the open slot hides its
                // unlock-level label.
                if (cardInfo != null)
                {
                    if (battleTeam[posIndex] == null)
                    {
                        battleTeam[posIndex] = new UITeamCardGroup();
                        battleTeam[posIndex].SetTeamType(TeamType.Team_Arena);
                        battleTeam[posIndex].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePos[posIndex].gameObject, true));
                    }
                    battleTeam[posIndex].SetCardGroupValue(cardInfo);
                }
                else if (battleTeam[posIndex] != null)
                {
                    battleTeam[posIndex].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(battleTeam[posIndex].parent);
                    battleTeam[posIndex] = null;
                }
                battlePos[posIndex].Find("Lbl_OpenLevel").gameObject.SetActive(false);
            }
            // Slots past the open count keep their unlock-level label visible. For example, with 2
            // open slots, slots 2 and 3 show their labels.
            for (int posIndex = totalBattleNumber; posIndex < 4; posIndex++)
            {
                battlePos[posIndex].Find("Lbl_OpenLevel").gameObject.SetActive(true);
            }
        }

        {
            // The same pattern for reserve slots, using recordReserve and bounded by 3.
            int totalLittleFriend = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
            for (int posIndex = 0; posIndex != totalLittleFriend; posIndex++)
            {
                CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.arenaTeam.recordReserve[posIndex];
				if(cardInfo != null)
                {
                	if(reserveTeam[posIndex] == null)
                	{
                    	reserveTeam[posIndex] = new UITeamCardGroup();
                    	reserveTeam[posIndex].SetTeamType(TeamType.Team_Arena);
                    	reserveTeam[posIndex].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePos[posIndex].gameObject, true));
                	}
                	reserveTeam[posIndex].SetCardGroupValue(cardInfo);
				}
                else if (reserveTeam[posIndex] != null)
                {
                    reserveTeam[posIndex].SetCardGroupValue(null);
                    Singleton<CardPoolManager>.Instance.Recycle(reserveTeam[posIndex].parent);
                    reserveTeam[posIndex] = null;
                }
                reservePos[posIndex].Find("Lbl_OpenLevel").gameObject.SetActive(false);
            }
            for (int posIndex = totalLittleFriend; posIndex < 3; posIndex++)
            {
                reservePos[posIndex].Find("Lbl_OpenLevel").gameObject.SetActive(true);
            }
        }
    }

    private void RefreshArenaInfoView()
    {
        // The grade derived from the score indexes both the label and the icon tables.
        int rankLevel = ArenaMgr.GetArenaGrade(Singleton<ArenaMgr>.Instance.playerArenaInfo.score);
        rankGrade.text = ArenaMgr.ArenaGradeLabel[rankLevel];
        RefIcon.SetSprite(sptRankGrade, ArenaMgr.ArenaGradeIcon[rankLevel]);
        int upgradeScore = ArenaMgr.GetArenaUpgradeScore(rankLevel);
        // Below grade 10 the bar shows score divided by the next grade's threshold. For example,
        // 300 / 500 gives 0.6. The float casts prevent integer division, which would give 0. At
        // grade 10 and above the bar is full.
        scoreProgress.value = rankLevel < 10 ?
                                (float)Singleton<ArenaMgr>.Instance.playerArenaInfo.score / (float)upgradeScore : 1;
        rankScore.text = rankLevel < 10 ?
                                Singleton<ArenaMgr>.Instance.playerArenaInfo.score.ToString() : Singleton<ArenaMgr>.Instance.playerArenaInfo.score.ToString();
        rankVule.text = Singleton<ArenaMgr>.Instance.playerArenaInfo.ranking.ToString();
        teamPower.text = PluginSingleton<CardTeamMgr>.Instance.arenaTeam.GetTeamPower().ToString();
        rowWind.text = Singleton<ArenaMgr>.Instance.playerArenaInfo.rowWin.ToString();
        totalWin.text = Singleton<ArenaMgr>.Instance.playerArenaInfo.totalWin.ToString();

        // Shows fights left over the VIP daily total, such as "3/5". When ruPlural is set, this is
        // replaced by a plural-aware description built from the count alone.
        surplusFight.text = Singleton<ArenaMgr>.Instance.playerArenaInfo.todayFightCount + "/" + PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().DailyArenaFightCount;
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
        {
            surplusFight.text = string.Format(GameMessage.GetDesc("ArenaChallengesTime", Singleton<ArenaMgr>.Instance.playerArenaInfo.todayFightCount, PluralUnit.Time, false));
        }
        // Runs once immediately, so the buttons are correct before the first onUpdate tick calls
        // it again.
        CutDownTime();
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);


    }

    private void RefreshOpponentView()
    {
        // Refresh is disabled when no refreshes remain, and the label shows the remaining count
        // over a fixed 3.
        buttonRefresh.isEnabled = (Singleton<ArenaMgr>.Instance.refreshCount != 0);
        surplusRefresh.text = GameMessage.GetLang("AnotherBatch") + " " + Singleton<ArenaMgr>.Instance.refreshCount + "/3";
        {
            // Stops at the shorter of the two lists. For example, if the manager has 2 opponents,
            // slots 0 and 1 are updated and slot 2 keeps what it showed before.
            for (int playerIndex = 0; playerIndex != Singleton<ArenaMgr>.Instance.opponentList.Count && playerIndex != opponentList.Count; playerIndex++)
            {
                opponentList[playerIndex].SetGroupValue(Singleton<ArenaMgr>.Instance.opponentList[playerIndex]);
            }
        }
    }

    private void RefreshRwdTip()
    {
        // Counts the reached achievements of the arena task type.
        rwdTipSprite.gameObject.SetActive(Singleton<AchivementMgr>.Instance.GetReachCnt(TaskType.TT_Arena) > 0);
    }
    #endregion

    // -------------------------------------------------------------------
    #region 网络消息响应
    private void OnGetCardInfoResult(NetworkPacket _msg)
    {
        // The response handlers ignore the packet itself and redraw from the state held by the
        // managers.
        RefreshTeamView();
    }

    private void OnGetRecordList(NetworkPacket _msg)
    {
        sptRecordFlag.gameObject.SetActive(Singleton<ArenaMgr>.Instance.needShowRecordFlag);
    }

    private void OnGetOpponentList(NetworkPacket _msg)
    {
        RefreshOpponentView();
    }

    private void OnGetCardTeam(NetworkPacket _msg)
    {
        RefreshTeamView();
    }

    private void OnGetPlayerArenaInfo(NetworkPacket _msg)
    {
        RefreshArenaInfoView();
    }


    /// <summary>
    /// All four achievement messages do the same thing: they re-evaluate the achievement tip.
    /// </summary>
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

    // -------------------------------------------------------------------
    #region 辅助类

    public class ArenaOpponentGroup : UIGroup
    {
        public UIButton buttonChallenge;
        public UILabelEx arenaLevel;
        public UISprite sptArenaLevel;
        private UISprite sptSameGuild;
        public UIPlayerGroup playerGroup = new UIPlayerGroup();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            // Adds a UIEventTrigger to the slot root only if it has none, and keeps it as the
            // group's button.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            buttonChallenge = _parent.GetChildControl<UIButton>("Btn_Challenge");
            arenaLevel = _parent.GetChildControl<UILabelEx>("Lbl_Grade");
            sptArenaLevel = _parent.GetChildControl<UISprite>("Lbl_Grade/Spt_Bg");
            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
            sptSameGuild = _parent.GetChildControl<UISprite>("Spt_Guild");
        }

        public void SetGroupValue(ArenaOpponentInfo _player)
        {
            // sid is set before the null check, so an empty slot carries 0.
            this.sid = _player != null ? _player.cid : 0;

            parent.SetActive(_player != null);
            if (_player == null)
            {
                ClearGroup();
                return;
            }

            parent.SetActive(true);

            // The opponent's grade is derived from their score, the same way as for the player in
            // RefreshArenaInfoView.
            arenaLevel.text = ArenaMgr.ArenaGradeLabel[ArenaMgr.GetArenaGrade(_player.score)];
            RefIcon.SetSprite(sptArenaLevel, ArenaMgr.ArenaGradeIcon[ArenaMgr.GetArenaGrade(_player.score)]);

            EventDelegate.Add(buttonChallenge.onClick, OnChanllenge);

            playerGroup.SetGroupValue(_player);
            playerGroup.SetScore(_player.score.ToString());
            // Clears the player group's click handlers; in their place, pressing shows the
            // opponent's team tips and releasing hides them.
            playerGroup.groupButton.onClick.Clear();

            EventDelegate.Add(playerGroup.groupButton.onPress, ViewOpponentTeam);
            EventDelegate.Add(playerGroup.groupButton.onRelease, HideTeamTips);

            bool bSameGuild = false;
            // Marks the opponent as a guildmate when the player has a guild id above 0, the
            // opponent is not the player, the guild names compare equal, and the guild sid is
            // non-zero.
            if (PluginSingleton<GuildMgr>.Instance.longGuildId > 0 
                && this.sid != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id
                && string.Compare(PluginSingleton<GuildMgr>.Instance.guildInfo.name, _player.guildName) == 0
                && PluginSingleton<GuildMgr>.Instance.guildInfo.sid != 0)
            {
                bSameGuild = true;
            }
            sptSameGuild.gameObject.SetActive(bSameGuild);
        }

        private void OnChanllenge()
        {
            // Stops here and starts no fight when ItemMgr.CheckEquipLimit returns true.
            if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit())
            {
                return;
            }
            BaseWindowWrapper<ArenaPrepareWindow>.instance.ConfirmChallenge(this.sid);
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
        }

        private void ViewOpponentTeam()
        {
            // Uses the team and arena data that OtherPlayerMgr already holds for this opponent's
            // server and cid.
            CardTeamData hardTeam
                    = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(
                        playerGroup.playerInfo.serverId, this.sid, TeamType.Team_Arena);
            ArenaInfo arenaInfo
                    = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(
                        playerGroup.playerInfo.serverId, this.sid);
            // If both are held, the team tooltip is shown anchored at the player group's top-left.
            if (hardTeam != null && arenaInfo != null)
            {
                Singleton<TeamToolTips>.Instance.ShowTeamTips(playerGroup.parent, UIWidget.Pivot.TopLeft, hardTeam, arenaInfo, false);
            }
            else
            {
                // Otherwise queries the server and re-registers this method on GetPlayerInfoCall
                // with NGUI's one-shot flag, so it runs once more when the reply arrives and then
                // finds the data held.
                Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(playerGroup.playerInfo.serverId, this.sid, TeamType.Team_Arena);
                EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam, true);
            }
        }

        private void HideTeamTips()
        {
            Singleton<TeamToolTips>.Instance.HideToolTips();
            // Also removes any pending one-shot ViewOpponentTeam, so a reply that arrives after
            // release does not pop the tooltip up again.
            EventDelegate.Remove(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam);
        }
    }
    #endregion
}
