/*
 * Drives the card team screen: the player's battle, reserve and cheer slots, the filterable card
 * list, an optional friend-mercenary picker and an enemy lineup panel for honor and rich-risk
 * fights. An OpenTeamWindow overload or OpenHire sets teamData and one-shot mode flags. OnPreOpen
 * then registers server handlers and fills every slot through RefreshTeam, and OnOpen reads and
 * clears the flags. Taps on list cards go to AddCardToTeam, which routes through SetBattleView,
 * SetReserveView or SetCheerView; each writes teamData first, then redraws power, fate lights and
 * the list's gray-out. Leaving either saves or resets teamData before OnReturn.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;
using System.Linq;

//================================================卡牌队伍界面==================================================
public partial class CardTeamWindow : BaseWindowWrapper<CardTeamWindow >
{
    #region 常量
    /// <summary>
    /// Also sizes the reserve row: reserve loops run up to MaxNum - 1, which gives 3 slots.
    /// </summary>
    const int MaxNum = 4;   //上阵或者替补最大数量
    /// <summary>
    /// Heights of the card list background set in OnOpen; the honor value is used when the enemy
    /// panel is shown.
    /// </summary>
    const int normalHeight = 610;
	const int honorHeight = 455;
    #endregion


    #region 上阵位数量
    const int BattleSitCount = 4;
    #endregion

    #region 私有组件
    //=========出战成员===========
    UILabelEx lblTip;
    UIButton btnFight;
    /// <summary>
    /// Four friend slots and four recommended slots, matching the listCount of 4 used by the
    /// friend-leader methods.
    /// </summary>
    HireProxy[] hireFriendList = new HireProxy[4];
    HireProxy[] recommendFriendList = new HireProxy[4];
    Transform callFriend;		// 召唤好友
    
    UIButton buttonBack;		//返回按钮
    UIButton buttonRule;        //全卡牌规则说明按钮
    UIButton saveTeam;		//保存队伍

    UILabelEx captainSkill;		//队长效果
    UILabelEx powerValue;		//队伍战力
    Transform[] battlePosition = new Transform[BattleSitCount];		//上阵格子Transform
    /// <summary>
    /// A null entry marks an empty slot. AddCardToTeam places a card in the first null entry, and
    /// SetBattleView fills or recycles entries.
    /// </summary>
    UITeamCardGroup[] battleListView = new UITeamCardGroup[BattleSitCount];     //上阵成员Grid
	UIFateLightGroup[] battleFateList = new UIFateLightGroup[BattleSitCount];   //上阵缘分点亮队列
	UILabelEx[] unlockBattle = new UILabelEx[BattleSitCount];  //上阵位未解锁显示

    //===========替补出战===========
    Transform[] reservePosition = new Transform[3];		//替补格子Transform
    UITeamCardGroup[] reserveListView = new UITeamCardGroup[3];		//替补成员Grid
    UILabelEx[] buffListView = new UILabelEx[3];      //替补Buff 列表
	UIFateLightGroup[] reserveFateList = new UIFateLightGroup[3];   //替补成员缘分点亮队列
	UILabelEx[] unlockReserve = new UILabelEx[3];  //替补未解锁显示
    /// <summary>
    /// Cheer arrays are sized from GeneralDefine's MaxCheerCount when the window object is built.
    /// Which of these slots can be used is given by CardTeamMgr.unlockCheer.
    /// </summary>
    Transform[] cheerPosition = new Transform[PluginSingleton<GeneralDefine>.Instance.MaxCheerCount];    //助威卡格子Transform
    UITeamCardGroup[] cheerListView = new UITeamCardGroup[PluginSingleton<GeneralDefine>.Instance.MaxCheerCount];    //助威卡成员Grid
    UnlockCheerGroup[] unlockCheer = new UnlockCheerGroup[PluginSingleton<GeneralDefine>.Instance.MaxCheerCount];    //助威卡未解锁显示
    TweenPosition cheerGroup;      //助威界面
    UILabelEx cheerStarNum;        //助威发光进度
    UIProgressBar cheerStarProgress;  //助威发光进度条
    UILabelEx cheerBuffDesc;       //助威发光效果
    UIButton starBuffRule;        //助威发光规则
    UILabelEx teamTitle1;  //队伍名称
    UILabelEx teamTitle2;   //队伍名称
    GameObject cheerLocked;      //助威界面功能未开启
    UILabelEx cheerUnlockLevel;    //助威界面解锁等级
    UITable tgeTable;
    UIToggle toggleTeam;   //卡牌队伍成员选择
    UIToggle toggleCheer;   //助威卡队伍成员选择
    UIToggle tgeTeamView;   //队伍布阵 | 队伍属性
    UIToggle tgeFriendLeader;
    Dictionary<StandType, UISprite[]> battleAvatarMap = new Dictionary<StandType, UISprite[]>(); //阵型墨迹头像
    UISprite[] reserveAvatarList = new UISprite[3];
    UISprite sptguardian; //守护武将控件
    UISprite sptGuardianLock; //守护武将解锁
    //============右边卡牌界面=======
    WrapCardListViewer<UIChangeTeamGroup> cardListView = new WrapCardListViewer<UIChangeTeamGroup>();
    //============Public选择变量=====
    public CardTeamData teamData;  //队伍数据
    /// <summary>
    /// Camp filter toggles. Index 0 selects all camps and is forced on when switching to the team
    /// or cheer tab.
    /// </summary>
    UIToggle[] toggleViewList = new UIToggle[5];  //toggle界面
    UISprite sptListBg;
    /// <summary>
    /// One-shot flags set by OpenHire and by the honor OpenTeamWindow overload. OnOpen reads and
    /// clears them, so the next ordinary open starts in normal mode.
    /// </summary>
    bool isOpenFriendLeader = false;
	bool isOpenHonorTeam = false;
    /// <summary>
    /// Level to fight, set only by OpenHire and read by OnFight, CheckFight and the friend-leader
    /// refresh.
    /// </summary>
    int levelId;
	
	#endregion

	#region 初始换好友队长
	/// <summary>
	/// Binds the friend-leader panel: the no-friend tip, the fight button, and one HireProxy for
	/// each Friend1..Friend4 node in both the friend and recommended containers. Must run before
	/// RefreshFriendLeader, which expects every proxy to exist.
	/// </summary>
	public void InitFriendLeader()
    {
        lblTip = uiPrefab.GetChildControl<UILabelEx>("Container_CallFriend/Container_Friend/Lbl_TipNoFriend");
        lblTip.gameObject.SetActive(false);

        btnFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        EventDelegate.Set(btnFight.onClick, new EventDelegate.Callback(OnFight));

        const int listCount = 4;

        for (int i = 0; i < listCount; i++)
        {
            hireFriendList[i] = new HireProxy();
            hireFriendList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Container_CallFriend/Container_Friend/Friend" + (i + 1)).gameObject);

            recommendFriendList[i] = new HireProxy();
            recommendFriendList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Container_CallFriend/Container_Recommend/Friend" + (i + 1)).gameObject);
        }

        callFriend = uiPrefab.GetChildControl<Transform>("Container_CallFriend");
    }
    //卡牌界面刷新器
    public void RefreshFriendLeader(int _levelId)
    {
        const int listCount = 4;

        // Every slot is blanked first, so entries left from a longer previous list disappear when
        // the new list is shorter.
        for (int i = 0; i < listCount; i++)
        {
            hireFriendList[i].SetCardGroupValue(null);
            recommendFriendList[i].SetCardGroupValue(null);
        }

        lblTip.gameObject.SetActive(PluginSingleton<FriendMercenaryMgr>.Instance.friendLeaderList.Count == 0);
        // At most four entries are shown; for example, six friend leaders fill slots 0-3 and the
        // other two are not shown.
        int friendCount = Mathf.Min(PluginSingleton<FriendMercenaryMgr>.Instance.friendLeaderList.Count, listCount);

        for (int i = 0; i < friendCount; i++)
        {
            // Copied to a local inside the loop so that each click closure keeps its own proxy
            // rather than the last one.
            HireProxy friendProxy = hireFriendList[i];
            friendProxy.SetCardGroupValue(PluginSingleton<FriendMercenaryMgr>.Instance.friendLeaderList[i]);
            friendProxy.SetOnClickCall(() =>
                {
                    // Only one friend card may be in the normal team. A different friend (other
                    // cid) blocks the pick, while tapping the same one passes through to
                    // AddCardToTeam, which takes it back out.
                    FriendMercenaryCard currentFriencCard = PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistFriendCard();

                    if (currentFriencCard != null &&
                       currentFriencCard.cid != friendProxy.hireInfo.cid)
                    {
                        GameMessage.ShowMessage("HasFriendCard");
                        return;
                    }

                    AddCardToTeam(friendProxy, friendProxy.hireInfo, 0);
                });
        }

        int recommendCount = Mathf.Min(PluginSingleton<FriendMercenaryMgr>.Instance.recommendLeaderList.Count, listCount);

        for (int i = 0; i < recommendCount; i++)
        {
            HireProxy recommendProxy = recommendFriendList[i];
            recommendProxy.SetCardGroupValue(PluginSingleton<FriendMercenaryMgr>.Instance.recommendLeaderList[i]);

            recommendProxy.SetOnClickCall(() =>
            {
                FriendMercenaryCard currentFriencCard = PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistFriendCard();

                if (currentFriencCard != null &&
                   currentFriencCard.cid != recommendProxy.hireInfo.cid)
                {
                    GameMessage.ShowMessage("HasFriendCard");
                    return;
                }

                AddCardToTeam(recommendProxy, recommendProxy.hireInfo, 0);
            });
        }

    }

    /// <summary>
    /// Redraws all four proxies of each list; CheckTeamMembers calls it after every slot change.
    /// </summary>
    public void RefreshFriendLeaderState()
    {
        const int listCount = 4;

        for (int i = 0; i < listCount; i++)
        {
            hireFriendList[i].Refresh();
            recommendFriendList[i].Refresh();
        }
    }

    /// <summary>
    /// Fight entry in hire mode, in this order: a captain must be in battle slot 0 and CheckFight
    /// must pass. Then the team is either saved and the fight sent at once or, with a friend card
    /// in the team, the hire is confirmed first and the fight starts only from the hire success
    /// callback.
    /// </summary>
    void OnFight()
    {
        //检查没有队长,给出提示
        CardInfo captainCard = teamData.recordBattle[0];

        if (captainCard == null)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("MustHaveTeamLeader"), null, null, false);
            return;
        }

        if (!CheckFight(levelId))
            return;

        FriendMercenaryCard hireInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistFriendCard();

        if (hireInfo == null)
        {
            // The fight request is sent right after the save call, not from its OnReturn callback.
            teamData.SaveTeamMembers(OnReturn, false);
            Singleton<CombatMgr>.Instance.Send_Fight(levelId);
        }
        else
        {
            // The prompt is filled with friend name, card name, price, give share and cooldown in
            // that order, so the language entry must use placeholders 0-4 in the same order.
            string msg = string.Format(GameMessage.GetLang("ReqFriendCard"), hireInfo.friendName, hireInfo.cardData.GetName(), hireInfo.price, hireInfo.givePer, hireInfo.cd);

            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(msg,
                GameMessage.GetLang("$Win_PlayerChangeName_Cancel"), GameMessage.GetLang("$Win_PlayerChangeName_Sure"),
                    () =>
                    { },
                    () =>
                    {
                        // Stored on the manager so the hire response can find the chosen card and
                        // run hireSuccessFunc, which is what finally starts the fight.
                        PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo = hireInfo;
                        PluginSingleton<FriendMercenaryMgr>.Instance.hireSuccessFunc = () =>
                        {

                            Singleton<CombatMgr>.Instance.Send_Fight(levelId);
                        };

                        PluginSingleton<FriendMercenaryMgr>.Instance.SendHireMercenary(hireInfo.cid);
                    });
        }
    }

    //检查能否进入战斗
    bool CheckFight(int levelId)
    {
        // Returns true only when the level exists, energy is enough and challenges remain; every
        // failing case returns false. The buy-count branch only opens a purchase prompt, so the
        // player must tap fight again after buying.
        RefLevel refLevel = RefLevel.GetRefLevel(levelId);

        if (refLevel == null)
        {
            return false;
        }

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.ENERGY, refLevel.Energy))     //符合副本的次数
        {
            return false;
        }
		RefVIP vi = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        AdventureType type = PluginSingleton<LevelMgr>.Instance.GetLevelType(refLevel);

        int leftTimes = 0;   //剩余挑战次数

        int hadAttentTimes = 0; //已挑战次数
        int allowAttentTimes = 0;    //允许挑战次数

        // Hell and Elite limits come from the VIP row and Normal from the level row; any other
        // type leaves the limit at 0.
        if (type == AdventureType.Hell)
        {
            allowAttentTimes = vi.DailyHellLevelRepeatLimit;
        }
        else if (type == AdventureType.Elite)
        {
            allowAttentTimes = vi.DailyEliteLevelRepeatLimit;
        }
        else if (type == AdventureType.Normal)
        {
            allowAttentTimes = refLevel.DayRepeat;
        }

        LevelProgressInfo progress = PluginSingleton<LevelMgr>.Instance.GetLevelProgress(levelId);

        if (progress != null)
            hadAttentTimes = progress.attempts;

        // A limit of 0 yields 10, so the check passes. For example, an Elite limit of 3 with 3
        // attempts gives 0 and enters the buy branch, while 2 attempts gives 1 and passes.
        leftTimes = allowAttentTimes == 0 ? 10 : allowAttentTimes - hadAttentTimes;

        if (leftTimes == 0)
        {
            // progress is non-null here: with no progress the attempts stay 0, so the result could
            // only be 0 if the limit were 0, and a limit of 0 is mapped to 10.
            int  cunstLimit = 0; 
            int costcrystal = 0;

            // Any type other than Hell, Normal included, takes the Elite reset limit and price.
            // The price row is picked by how many resets were already bought.
            if (type == AdventureType.Hell)
            {
				cunstLimit = vi.DailyHellLevelResetRepeatLimit;
                costcrystal = RefCrystalPrice.GetRefCrystalPrice(progress.resetCount).BuyHellLevelChallengeCost;
            }
            else
            {
				cunstLimit = vi.DailyEliteLevelResetRepeatLimit;
                costcrystal = RefCrystalPrice.GetRefCrystalPrice(progress.resetCount).BuyEliteLevelChallengeCost;
            }

            // When the reset purchases are used up, only a notice is shown. It suggests a VIP
            // upgrade unless VIP is at max level or the VIP view is off.
            if (progress.resetCount >= cunstLimit)
            {
				
                //检查可否升级VIP
                if (vi.IsMaxLv ||!PluginSingleton<VersionMgr>.Instance.openVipView)
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                        GameMessage.GetLang("BuySweepTimes_CanntBuy"), null, null, false);
                }
                else
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                        GameMessage.GetLang("BuySweepTimes_ToUpgradeVipLv"), null, null, false);
                }

                return false;
            }
            else
            {
                if (!PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal, costcrystal))
                {
                    return false;
                }

                //打开购买次数界面
                string msg = GameMessage.GetLang("BuySweepTimes_CanBuy", costcrystal, progress.resetCount);

                // Confirming sends the reset request; the fight itself is not started from here.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(msg, () =>
                {
                    PluginSingleton<LevelMgr>.Instance.ResetLevelChallengeCount(levelId);
                }, () => { });

                return false;
            }
        }

        return true;
    }

    #endregion

    #region 关闭背景
    /// <summary>
    /// Back-button handler. In hire mode (friend tab visible), edits go through ResetSaveTeam and
    /// are not saved. Otherwise the team is saved with OnReturn as the callback.
    /// </summary>
    void CloseHandle()
    {
        if (tgeFriendLeader.gameObject.activeSelf == true)
        {
            teamData.ResetSaveTeam();
            OnReturn();

            return;
        }

        teamData.SaveTeamMembers(OnReturn, true);
    }
    #endregion

    #region 重载方法
    protected override void OnPreOpen()
    {
        // Each handler registered here is removed in OnPreClose with the same type and sub-id
        // pair. Card-team sub-ids 0 and 1 both rerun RefreshCheerUnlock.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 2, OnGetCardInfoResult, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 3, OnDeleteCardResult, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 4, OnAddCard, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x44, 0x20, OnQueryMercenaryCards, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetDefine.ProtocolType.CARD_TEAM, 0, RefreshCheerUnlock, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)CrystalNetDefine.ProtocolType.CARD_TEAM, 1, RefreshCheerUnlock, false);
        EventDelegate.Add(Launch.OnClickReturn, CloseHandle);
        base.OnPreOpen();
        // Slots are filled after registration, using the teamData already set by OpenTeamWindow.
        RefreshTeam();
    }
    protected override void OnOpen()
    {
        base.OnOpen();

		// The enemy panel and the shorter list background apply only to honor openings.
		enemyGo.SetActive (isOpenHonorTeam);
		sptListBg.height = isOpenHonorTeam ? honorHeight : normalHeight;
        cardListView.cardListPanel.Update();

        // ChangeToTeam or ChangeToMercenary is called directly when the toggle is already on,
        // because assigning the same value raises no change event. Otherwise the assignment itself
        // triggers it.
        if (isOpenFriendLeader == false)
        {
            if (toggleTeam.value == true)
            {
                ChangeToTeam();
            }

            toggleTeam.value = true;
        }
        else
        {
            if (tgeFriendLeader.value == true)
            {
                ChangeToMercenary();
            }

            tgeFriendLeader.value = true;
        }

        btnFight.gameObject.SetActive(isOpenFriendLeader);
        saveTeam.gameObject.SetActive(!isOpenFriendLeader);
        btnFight.gameObject.SetActive(isOpenFriendLeader);
        // Save stays hidden in both hire and honor modes; the fight button appears only in hire
        // mode.
        saveTeam.gameObject.SetActive(!isOpenFriendLeader&&!isOpenHonorTeam);
        
        tgeTeamView.gameObject.SetActive(teamData.UseTeamBuff());
        cheerLocked.SetActive(!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CardTeam_CheerView));
        toggleCheer.gameObject.SetActive(PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.CardTeam_CheerView));
        tgeFriendLeader.gameObject.SetActive(isOpenFriendLeader);

        tgeTable.Reposition();
        // Flags are cleared after use so they affect only this opening.
        isOpenFriendLeader = false;
		isOpenHonorTeam = false;

        // The cheer tab always starts closed, with its panel tweened back.
        toggleCheer.value = false;
        cheerGroup.PlayReverse();

        
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        // Removes exactly the handlers added in OnPreOpen, so server packets stop reaching this
        // window's widgets.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 2, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 4, OnAddCard);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetDefine.ProtocolType.CARDS, 3, OnDeleteCardResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x44, 0x20, OnQueryMercenaryCards);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetDefine.ProtocolType.CARD_TEAM, 0, RefreshCheerUnlock);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)CrystalNetDefine.ProtocolType.CARD_TEAM, 1, RefreshCheerUnlock);
        EventDelegate.Remove(Launch.OnClickReturn, CloseHandle);
        ClearBattleView();
    }
    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    #region 初始化数据刷新
    void RefreshTeam()
    {
        // Rebuilds every slot from teamData. Unlocked battle and reserve slots show their stored
        // card; locked ones are cleared and show their lock label. For example, 3 unlocked battle
        // slots fill 0-2 and lock slot 3. The loops compare with !=, so the unlocked counts must
        // not exceed 4 battle and 3 reserve.
        int totalBattle = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int battleIndex = 0; battleIndex != totalBattle; battleIndex++)
        {
            //出战角色
            CardInfo battleCard = teamData.recordBattle[battleIndex];
            SetBattleView(battleIndex, battleCard);
            unlockBattle[battleIndex].gameObject.SetActive(false);
        }
        for (int unlockBattleIndex = totalBattle; unlockBattleIndex < BattleSitCount; unlockBattleIndex++)
        {
            //出战角色
            SetBattleView(unlockBattleIndex, null);
            unlockBattle[unlockBattleIndex].gameObject.SetActive(true);
        }

        int totalLittle = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend();
        for (int reserveIndex = 0; reserveIndex != totalLittle; reserveIndex++)
        {
            //替补角色
            CardInfo reserveCard = teamData.recordReserve[reserveIndex];
            SetReserveView(reserveIndex, reserveCard);
            unlockReserve[reserveIndex].gameObject.SetActive(false);
        }
        for (int unlockReserveIndex = totalLittle; unlockReserveIndex < MaxNum - 1; unlockReserveIndex++)
        {
            SetReserveView(unlockReserveIndex, null);
            unlockReserve[unlockReserveIndex].gameObject.SetActive(true);
        }

        // All cheer slots are set from teamData whether unlocked or not; RefreshCheerUnlock then
        // covers the locked ones.
        for (int cheerIndex = 0; cheerIndex < PluginSingleton<GeneralDefine>.Instance.MaxCheerCount; cheerIndex++)
        {
            //助威卡角色
            CardInfo battleCard = teamData.recordCheer[cheerIndex];
            SetCheerView(cheerIndex, battleCard);
        }
        RefreshCheerUnlock(null);
    }

    void ChangeToTeam()
    {
        if (toggleTeam.value==true)
        {
            toggleViewList[0].value = true;
            cardListView.RefreshListView();
        }
    }
    void ChangeToCheer()
    {
        if (toggleCheer.value == true)
        {
            // Added as a one-shot listener: after the panel tween finishes once, the cheer unlock
            // is marked done and the red point refreshed, and then the listener is dropped.
            EventDelegate.Add(cheerGroup.onFinished, () =>
            {
                PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.CardTeam_CheerView);
                WinMsg.SendMsg(WinMsgType.REDPOINT_UPDATE, UnlockType.CardTeam_CheerView.ToString());
            }, true);

            // Both the team and cheer tabs reset the camp filter to all and reload the list.
            toggleViewList[0].value = true;
            cardListView.RefreshListView();
        }
    }

    void ChangeToBattlView()
    {
        if (tgeTeamView.value == true)
        {
            RefreshBattleView();
        }
        else
        {
            ClearBattleView();
        }
    }

    void ChangeToMercenary()
    {
        if (tgeFriendLeader.value == true)
        {
            RefreshFriendLeader(levelId);
        }
    }

    /// <summary>
    /// 刷新播放助威效果
    /// </summary>
    /// <param name="_msg"></param>
    void RefreshCheerUnlock(CrystalNetClient.NetworkPacket _msg)
    {
        // Hides the lock cover on each cheer slot found in CardTeamMgr.unlockCheer. When
        // enCardTeamCheckError is on, it also takes the highest unlocked index from 0 to 3 and
        // compares the team level with that case's value; reaching it shows a notice and requests
        // the team again. For example, slots 0 and 1 unlocked give case 1, so team level 64 or
        // more triggers the request. Index 3 has no case and never requests.
        int needLevelCard = -1;
        for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.MaxCheerCount; i++)
        {
            unlockCheer[i].parent.SetActive(!CardTeamMgr.unlockCheer.Contains(i));
            if(PluginSingleton<VersionMgr>.Instance.enCardTeamCheckError
                && CardTeamMgr.unlockCheer.Contains(i)
                && i <= 3)
            {
                needLevelCard = i;
            }
        }

        if (PluginSingleton<VersionMgr>.Instance.enCardTeamCheckError)
        {
            bool needRequest = true;
            switch (needLevelCard)
            {
                case -1:
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= 40)
                        needRequest = false;
                    break;
                case 0:
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= 52)
                        needRequest = false;
                    break;
                case 1:
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= 64)
                        needRequest = false;
                    break;
                case 2:
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel >= 76)
                        needRequest = false;
                    break;
            }
            if (!needRequest)
            {
                GameMessage.ShowSystemNotice("teamData ERROR,please open again" + teamData.type);
                PluginSingleton<CardTeamMgr>.Instance.Send_GetCardTeam(teamData.type);
            }
        }
    }

    /// <summary>
    /// 设置上阵视图
    /// </summary>
    /// <param name="_index">位置下标</param>
    /// <param name="_card">卡牌信息</param>
    void SetBattleView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        // teamData is written first because the fate lights, power, gray-out and leader text below
        // all read it.
        teamData.recordBattle[_index] = _card;
        FreshFateView(_group);

        UITeamCardGroup next = battleListView[_index];
        if (_card != null)
        {
            // A pooled card object is taken only for an empty slot; an occupied slot reuses its
            // group and just gets the new card.
            if (next == null)
            {
                next = new UITeamCardGroup();
                next.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(battlePosition[_index].gameObject, true));
            }

            if (_group != null)
            {
                // Marks the list card as in the team; clearing the slot unmarks it through
                // cardListView with an empty sprite name.
                _group.SetCheckSprite("SelectIcon");
            }

            next.SetCardGroupValue(_card);  //下阵卡牌列表
            next.SetTeamType(teamData.type);    //千里眼
            // Tapping a placed card calls back with null, which clears the slot.
            next.SetOnClickCall(() => { SetBattleView(_index, null); });  //回调
        }
        else if (next != null)
        {
            cardListView.SetCheckSprite(next.card, string.Empty);

            // The object goes back to the pool and the slot entry becomes null, which is how later
            // code finds the empty slot.
            Singleton<CardPoolManager>.Instance.Recycle(next.parent);
            next.SetCardGroupValue(null);
            next = null;    
        }

        battleListView[_index] = next;

        powerValue.text = teamData.GetTeamPower().ToString();
        CheckTeamMembers();
        RefreshTeamLeaderDesc();
        RefreshBattleView();
    }
    /// <summary>
    /// 设置替补视图
    /// </summary>
    /// <param name="_index">位置下标</param>
    /// <param name="_card">卡牌信息</param>
    void SetReserveView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        teamData.recordReserve[_index] = _card;
        FreshFateView(_group);

        // Reserve cards add HP, attack and defence to the team. F0 prints these with no decimals,
        // so 152.6 shows as 153.
        buffListView[0].text = GameMessage.GetLang("Life") + " " + teamData.AdditionHP().ToString("F0");
        buffListView[1].text = GameMessage.GetLang("Attack1") + " " + teamData.AdditionATK().ToString("F0");
        buffListView[2].text = GameMessage.GetLang("Defend") + " " + teamData.AdditionDEF().ToString("F0");

        UITeamCardGroup next = reserveListView[_index];
        if (_card != null)
        {
            if (next == null)
            {
                next = new UITeamCardGroup();
                next.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(reservePosition[_index].gameObject, true));
            }

            if (_group != null)
            {
                _group.SetCheckSprite("SelectIcon");
            }

            next.SetCardGroupValue(_card);
            next.SetTeamType(teamData.type);
            next.SetOnClickCall(() => { SetReserveView(_index, null); });
        }
        else if (next != null)
        {
            cardListView.SetCheckSprite(next.card, string.Empty);

            Singleton<CardPoolManager>.Instance.Recycle(next.parent);
            next.SetCardGroupValue(null);
            next = null;
        }

        reserveListView[_index] = next;

        // Unlike battle changes, reserve changes leave the captain text untouched.
        powerValue.text = teamData.GetTeamPower().ToString();
        CheckTeamMembers();
        RefreshBattleView();
    }
    /// <summary>
    /// 设置助威视图
    /// </summary>
    /// <param name="_index">位置下标</param>
    /// <param name="_card">卡牌信息</param>
    void SetCheerView(int _index, CardInfo _card, UITeamCardGroup _group = null)
    {
        teamData.recordCheer[_index] = _card;
        // The cheer buff is recomputed before the fate lights and power read teamData.
        teamData.RefreshCheerBuff();
        FreshFateView(_group);
        UITeamCardGroup next = cheerListView[_index];
        if (_card != null)
        {
            if (next == null)
            {
                next = new UITeamCardGroup();
                next.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(cheerPosition[_index].gameObject, true));
            }
            if (_group != null)
            {
                _group.SetCheckSprite("SelectIcon");
            }
            next.SetCardGroupValue(_card);  //下阵卡牌列表
            next.SetTeamType(teamData.type);    //千里眼
            next.SetOnClickCall(() => { SetCheerView(_index, null); });  //回调
        }
        else if (next != null)
        {
            cardListView.SetCheckSprite(next.card, string.Empty);

            Singleton<CardPoolManager>.Instance.Recycle(next.parent);
            next.SetCardGroupValue(null);
            next = null;
        }
        cheerListView[_index] = next;

        powerValue.text = teamData.GetTeamPower().ToString();

        int starAmount = teamData.CheerStarAmount;
        RefCheerStarBuff starBuff = RefCheerStarBuff.GetBuffByAmount(starAmount);
        // starBuff is null below the first tier.
        RefSkillInfo refSkill = starBuff!=null?RefSkillInfo.GetRefSkillInfo(starBuff.SkillID):null;
        int buffAmount = starBuff != null ? starBuff.NextAmount : 0;
        // Three cases. With a next tier known, 7 of 10 gives 0.7 and "7/10". At the last tier, the
        // bar is full and shows "Max". With no tier yet, the bar is empty and shows the bare count
        // and the no-buff text.
        cheerStarProgress.value = buffAmount > 0 ? (((float)starAmount) / ((float)buffAmount)) : (starBuff != null ? 1 : 0);
        cheerStarNum.text = buffAmount > 0 ? string.Format("{0}/{1}", starAmount, buffAmount) : (starBuff != null ? "Max" : starAmount.ToString());
        cheerBuffDesc.text = refSkill!=null? refSkill.GetSkillDesc(1) : "$Win_CardTeam_StarBuffNone";
        CheckTeamMembers();
    }

    /// <summary>
    /// 刷新缘分效果点亮
    /// </summary>
    void FreshFateView(UIBaseCardGroup _addCard)
    {
        // Passes all four battle and three reserve slots, locked or empty included, along with the
        // list card being added, so the fate lights can include it.
        for (int i = 0; i != BattleSitCount; ++i)
        {
            CardInfo cardInfo = teamData.recordBattle[i];
            battleFateList[i].SetCardGroupValue(cardInfo, _addCard, teamData);
        }

        for (int i = 0; i != MaxNum - 1; ++i)
        {
            CardInfo cardInfo = teamData.recordReserve[i];
            reserveFateList[i].SetCardGroupValue(cardInfo, _addCard, teamData);
        }
    }

    /// <summary>
    /// 同一队伍检测
    /// </summary>
    void CheckTeamMembers()
    {
        // Recolors only list items the wrap grid has built, from FirstItemIndex up to but not
        // including LastItemIndex. Cards already in the team turn gray.
        for (int i = cardListView.wrapGrid.FirstItemIndex;
            i < cardListView.wrapGrid.LastItemIndex;
            i++)
        {
            UIChangeTeamGroup cardGroup = cardListView.wrapCardList[i];
            cardGroup.portraitSprite.color = teamData.CheckSameMembers(cardGroup.card) ? Color.gray : Color.white;
            cardGroup.toggleFate.value = teamData.CheckWillOpenFate(cardGroup.card); //是否开启缘分(战后替换默认显示)
        }

		RefreshFriendLeaderState();
    }

    void RefreshTeamLeaderDesc()
    {
        // With no captain, both save and honor fight are disabled, so neither can proceed with an
        // empty leader slot.
        if (teamData.recordBattle.Count == 0)
        {
            captainSkill.text = string.Empty;
            saveTeam.isEnabled = btnFightHonor.isEnabled = false;
            return;
        }

        CardInfo leaderInfo = teamData.recordBattle[0];

        if (leaderInfo == null)
        {
            captainSkill.text = string.Empty;
            saveTeam.isEnabled = btnFightHonor.isEnabled = false;
            return;
        }

        saveTeam.isEnabled = btnFightHonor.isEnabled = true;

        RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(leaderInfo.cardData.LeaderSkillID);
        captainSkill.text = refSkillInfo != null ? refSkillInfo.GetSkillDesc(leaderInfo.leaderSkillLv) : string.Empty;

        if (!PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader)
        {
            return;
        }

        // The friend leader's skill is appended only when the feature is on, a friend card is in
        // the team, it is a different card from the captain, and it has a leader skill. If any of
        // these fails, the captain text is left as is.
        FriendMercenaryCard friendLeader = teamData.IsExistFriendCard();

        if (friendLeader == null)
        {
            return;
        }

        if (leaderInfo.cardData.ID == friendLeader.cardData.ID)
        {
            return;
        }

        RefCard refCard = friendLeader.cardData;

        if (refCard == null)
        {
            return;
        }

        RefSkillInfo friendSkillInfo = RefSkillInfo.GetRefSkillInfo(refCard.LeaderSkillID);

        if (friendSkillInfo == null)
        {
            return;
        }

        captainSkill.text = GameMessage.GetLang("$Win_CardTeam_LeaderSkill") + " " + captainSkill.text + "\n" + GameMessage.GetLang("FriendLeaderDesc") + " " + friendSkillInfo.GetSkillDesc(friendLeader.leaderSkillLv);
    }

    //delegate
    void AddCardToTeam(UIChangeTeamGroup _cardGroup, CardInfo _card, int _index)
    {
        // A card already in any slot, matched by sId, is removed and nothing else happens, so
        // tapping a card twice toggles it.
        for (int i = 0; i != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); ++i)
        {
            if (battleListView[i] != null && battleListView[i].sid == _card.sId)
            {
                SetBattleView(i, null);
                return;
            }
        }
        for (int i = 0, count = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); i != count; ++i)
        {
            if (reserveListView[i] != null && reserveListView[i].sid == _card.sId)
            {
                SetReserveView(i, null);
                return;
            }
        }
        for (int i = 0, count = PluginSingleton<GeneralDefine>.Instance.MaxCheerCount; i != count; ++i)
        {
            if (cheerListView[i] != null && cheerListView[i].sid == _card.sId)
            {
                SetCheerView(i, null);
                return;
            }
        }
        // A different copy of the same card (same ref ID) is refused with a warning.
        if (teamData.IsExistTeamByRefID(_card.cardData.ID))
        {
            GameMessage.ShowMessage("WaringSameCard");
            return;
        }

        // Team mode fills the first free battle slot, then the first free reserve slot. If none is
        // free, every unlocked slot shakes.
        if (!toggleCheer.value)
        {

            //上阵有空位则添加
            for (int iBattle = 0; iBattle != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); iBattle++)
            {
                if (battleListView[iBattle] == null)
                {
                    SetBattleView(iBattle, _card, _cardGroup);
                    return;
                }
            }
            //替补有空位则添加
            for (int iReserve = 0, count = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); iReserve != count; iReserve++)
            {
                if (reserveListView[iReserve] == null)
                {
                    SetReserveView(iReserve, _card, _cardGroup);
                    return;
                }
            }
            for (int iBattle = 0; iBattle != PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber(); iBattle++)
            {
                iTween.ShakePosition(battlePosition[iBattle].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0.0f), "time", 0.5f));
            }
            for (int iReserve = 0, count = PluginSingleton<PlayerInforMgr>.Instance.GetTotalLittleFriend(); iReserve != count; iReserve++)
            {
                iTween.ShakePosition(reservePosition[iReserve].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0.0f), "time", 0.5f));
            }
        }
        else
        {
            // Cheer mode tries unlocked slots in the order stored in unlockCheer, not by index.
            for(int i = 0; i < CardTeamMgr.unlockCheer.Count; i++)
            {
                int cheerIndex = CardTeamMgr.unlockCheer[i];
                if (cheerListView[cheerIndex] == null)
                {
                    SetCheerView(cheerIndex, _card, _cardGroup);
                    return;
                }
            }
            for (int i = 0; i != CardTeamMgr.unlockCheer.Count; i++)
            {
                int cheerIndex = CardTeamMgr.unlockCheer[i];
                iTween.ShakePosition(cheerPosition[cheerIndex].gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.025f, 0.45f), "time", 0.5f));
            }
        }
    }
    void OutListView(UIChangeTeamGroup _group,CardInfo _card, int _index)
    {

    }
    void EnterListView(UIChangeTeamGroup _group, CardInfo _card, int _index)
    {
        // Only cards not in the team send the view-change message with their list object.
        if (!teamData.IsExistTeamBySid(_card.sId))
        {
            WinMsg.SendMsg(WinMsgType.CARDTEAM_CHANGE_VIEW, _group.parent);
        }
    }
    #endregion

    #region 卡牌服务器回调
    void OnDeleteCardResult(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_DelCard.data data = _msg.GetPacketData<c2g.S_DelCard.data>();
        // The list reloads only when the deletion succeeded.
        if (data.success)
        {
            cardListView.RefreshListView();
        }
    }
    void OnAddCard(CrystalNetClient.NetworkPacket _msg)
    {

        cardListView.RefreshListView();
    }
    void OnQueryMercenaryCards(CrystalNetClient.NetworkPacket _msg)
    {
        if (!PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader)
        {

            return;

        }  

        RefreshFriendLeader(levelId);
    }

    void OnGetCardInfoResult(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_CardInfo.data data = _msg.GetPacketData<c2g.S_CardInfo.data>();
        long sid = data.card.sId;
        CardInfo playerCard = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(sid);
        cardListView.RefreshCardView(playerCard);

        // A changed team card may alter any slot's display, so the whole team is redrawn.
        if (teamData.IsExistTeamBySid(sid))  //上阵,替补,助威的卡
        {
            RefreshTeam();
        }
    }
    #endregion

    #region 画面刷新
    public void OpenHire(int _levelId)
    {
        // Clears any earlier hire choice and saves the current lineup locally before opening in
        // hire mode.
        PluginSingleton<FriendMercenaryMgr>.Instance.selectHireInfo = null;

        PluginSingleton<CardTeamMgr>.Instance.normalTeam.LocalSaveTeam(); // 保存当前阵容，以免阵容还没有保存到 server 

        levelId = _levelId;

        isOpenFriendLeader = true;

        OpenTeamWindow(TeamType.CrystalMain);

        // The mercenary query is sent after the window opens; its reply is handled by
        // OnQueryMercenaryCards, which fills the friend lists.
        PluginSingleton<FriendMercenaryMgr>.Instance.SendQueryMercenaryCards();
    }

    public void OpenTeamWindow(TeamType _type, System.Predicate<CardInfo> _predicate = null)
    {
        teamData = PluginSingleton<CardTeamMgr>.Instance.GetTeam(_type);
        OpenTeamWindow(teamData, _predicate);
    }

    public void OpenTeamWindow(CardTeamData _teamData, System.Predicate<CardInfo> _predicate = null)
    {
        teamData = _teamData;
        teamTitle1.text = teamTitle2.text = GameMessage.GetLang("TeamType_" + _teamData.type);
        // The predicate limits which cards the right-hand list offers.
        cardListView.Predicate = _predicate;

        WindowManager.Instance.OpenAndRecordAllOpen<CardTeamWindow>(BaseWindowWrapper<CardTeamWindow>.instance);
    }
	#endregion
	GameObject enemyGo;
	UIPlayerGroup enemyPlayerGroup = new UIPlayerGroup();


	Transform[] enemyBattlePosition = new Transform[4];		//上阵格子Transform
	UITeamCardGroup[] enemyBattleListView = new UITeamCardGroup[4];		//上阵成员Grid

	Transform[] enemyReservePosition = new Transform[3];		//替补格子Transform
	UITeamCardGroup[] enemyReserveListView = new UITeamCardGroup[3];		//替补成员Grid
	UILabel lblEnemyBattlePower;
    ArenaOpponentInfo enemyInfo;
	UIButton btnFightHonor;
    TeamType curTeamType;
	/// <summary>
	/// Honor and rich-risk opening. The flag is set before the shared overload so OnOpen shows the
	/// enemy panel, and curTeamType and enemyInfo are kept for OnFightHonorClick.
	/// </summary>
	public void OpenTeamWindow(TeamType _type,CardTeamData _enemyteamData, ArenaOpponentInfo _enemyInfo)
	{
		isOpenHonorTeam = true;
        curTeamType = _type;
		teamData = PluginSingleton<CardTeamMgr>.Instance.GetTeam(_type);
        this.enemyInfo = _enemyInfo;
		OpenTeamWindow (teamData);
		RefreshEnemyTeam (_enemyteamData, _enemyInfo);
	}

	void RefreshEnemyTeam(CardTeamData enemyTeamData,ArenaOpponentInfo enemyPlayerInfo)
	{
		////敌方帐号信息-->敌方阵容-->敌方阵容里的卡牌
		int amount = enemyTeamData.recordBattle.Count;//出战个数
		// Enemy slots are indexed by the enemy team's counts, which must stay within 4 battle and
		// 3 reserve. Groups are created once and reused on later openings.
		for (int battleIndex = 0; battleIndex < amount; battleIndex ++)
		{
			//出战角色
			CardInfo battleCard = enemyTeamData.recordBattle[battleIndex];
			if (enemyBattleListView[battleIndex] == null)
			{
				enemyBattleListView[battleIndex] = new UITeamCardGroup();
				enemyBattleListView[battleIndex].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(enemyBattlePosition[battleIndex].gameObject, true));
			}
			enemyBattleListView[battleIndex].SetCardGroupValue(battleCard);
		}

		int amount2 = enemyTeamData.recordReserve.Count;//替补个数
		for (int reserveIndex = 0; reserveIndex < amount2; reserveIndex ++)
		{
			//替补角色
			CardInfo reserveCard = enemyTeamData.recordReserve[reserveIndex];
			if (enemyReserveListView[reserveIndex] == null)
			{
				enemyReserveListView[reserveIndex] = new UITeamCardGroup();
				enemyReserveListView[reserveIndex].InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(enemyReservePosition[reserveIndex].gameObject, true));
			}
			enemyReserveListView[reserveIndex].SetCardGroupValue(reserveCard);
		}

		enemyPlayerGroup.SetGroupValue(enemyPlayerInfo);
		// Listeners are cleared so tapping the enemy player panel does nothing.
		enemyPlayerGroup.groupButton.onClick.Clear();
		if(enemyTeamData != null)
		{
            lblEnemyBattlePower.text = RefLanguage.GetLang ("$Win_ArenaEnd_Power") + enemyTeamData.GetTeamPower ();  
		}

	}
    void OnFightHonorClick() 
    {
        // Rich-risk sends its start request directly without saving. Every other type saves first
        // and starts the glory fight from the save callback, using the enemy's server id, cid and
        // ranking.
        if (curTeamType == TeamType.RichRisk)  //富豪挑战
        {
            Singleton<ArenaCombatMgr>.Instance.Send_RichRiskBeginFight();
        }
        else //荣耀战场
        {
            teamData.SaveTeamMembers(()=>{
                Singleton<HonorArenaMgr>.Instance.SendBeginGloryArenaFight(enemyInfo.serverId, enemyInfo.cid, enemyInfo.ranking);
            },false);
        }
    }
}
