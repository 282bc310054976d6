/*
 * Drives a treasure-search level screen: a left column with the energy bar, search level, drop
 * tips, reward chests and top-three ranking, and a right side with five stage slots, the current
 * boss preview and the search, next-map and challenge buttons. Opening the window registers
 * network handlers and requests player and level info from MazeMgr, and each reply calls
 * RefreshWnd. RefreshWnd derives a LevelState from the boss record at mazeInfo.levelPos and hands
 * it to RefreshLevelState, which picks the buttons, tweens and effects to show. Button handlers
 * check energy and player level before sending search or new-map requests, and the replies chain
 * animations back into boss refreshes. Every handler registered in OnPreOpen is removed again in
 * OnPreClose.
 */
using c2g;
using core;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;
using core.ProtoEnum;

public class SearchLevelWindow : BaseWindowWrapper<SearchLevelWindow>
{
    #region 字段区
    //--------------------- 常量 -----------------------//
    /// <summary>冒险等级最大值</summary>
    public const int Rank_Max_Num = 3;

    //-------------------- 公用部分->左 -----------------------//
    private UIProgressBar progress;                         //寻宝度进度条
    private UILabelEx power;//寻宝度
    private UIButton addPower;//买寻宝度
    private UILabelEx searchTip;//寻宝度提示
    private UILabelEx searchLevel;//寻宝等级
    private UILabelEx guardianFall;//小怪可掉落装备
    private UILabelEx bossFall;//boss可掉落装备
    private UIButton rankBtn;//排行榜按钮
    /// <summary>
    /// Empty when mazeInfo.lastRefID is 0; otherwise shows the OpenLv of the previous search level
    /// through the "LvTreasury" text.
    /// </summary>
    private UILabelEx lastRewardLbl;//前一等级宝箱等级
    private UILabelEx nextRewardLbl;//当前等级宝箱等级
    private UIButton lastReward;//前一等级宝箱
    private UIButton reward;//当前等级宝箱
    /// <summary>
    /// Lock overlay on the current chest; RefreshLevelState hides it only when the final stage is
    /// done and energy remains.
    /// </summary>
    private UISprite sptlock;
    //表现
    private RankGroup[] rankGroupList = new RankGroup[Rank_Max_Num];//冒险榜单控件列表

    //-------------------- 公用部分->右 -----------------------//
    private LevelInfoStatus[] levels = new LevelInfoStatus[5];//关卡控件列表
    private ModelPreview modelPreview;//模型控制类
    private UITexture avatar;//立绘
    private GameObject avatarControl;//模型控制组
    private UIButton btnEnter;//挑战按钮
    private UILabelEx bossName;//挑战敌人名称
    private UILabelEx bossPercent;//挑战敌人血量结果
    private UIProgressBar HPProgress;
    /// <summary>
    /// Active only while energy is above zero; the button itself stays enabled, and OpenPrepareWnd
    /// checks energy again.
    /// </summary>
    private GameObject fightGo;//挑战按钮图标
    /// <summary>
    /// Turned on in the Done state when the current search level's NextID is 0.
    /// </summary>
    private GameObject finish;//已无后续关卡
    private GameObject bgAniGo;//背景特效脚本
    private GameObject leftFire;//左火特效
    private GameObject rightFire;//右火特效
    private UIPanel leftPanel;//左宝箱
    private UIPanel rightPanel;//右宝箱
    private UIPanel bgPanel;//背景
    private GameObject effectNewLevel;//新关卡
    private GameObject effectShow;//开启关卡
    private GameObject effectKill;//关底结束
    private UIButton search;   //前往此次任务(搜寻按钮)
    private UIButton nextLevel;//下一个地图
    private UIButton petShop;//召唤神兽
    private UIButton rule;//规则

    //-------------------- 数据 -----------------------//    
    public SearchLevelInfo.info mazeInfo;//数据
    /// <summary>
    /// Stage record at mazeInfo.levelPos, fetched again on every RefreshWnd. IsLevelLast,
    /// RefreshCurBossInfo and OnSearch read it, so they depend on at least one refresh that had
    /// data.
    /// </summary>
    private MazeLevelInfo bossInfo;
    /// <summary>
    /// Stays None until the first RefreshWnd that has data. RefreshLevelState's switch makes no
    /// changes for None.
    /// </summary>
    private LevelState state;//大关当前状态
    #endregion

    #region 继承区
    /// <summary>
    /// Resolves each control by its path under uiPrefab and wires the click callbacks.
    /// EventDelegate.Set replaces a button's handler list rather than appending to it.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        #region --- 公用控件_左 ---
        progress = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_Power");
        power = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Power/Lbl_Content");
        addPower = uiPrefab.GetChildControl<UIButton>("UIPrg_Power/Btn_Add");
        searchTip = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Power/Spt_Bg/Lbl_Tip");
        searchLevel = uiPrefab.GetChildControl<UILabelEx>("LevelInfo/Lbl_Level");
        guardianFall = uiPrefab.GetChildControl<UILabelEx>("LevelInfo/Lbl_RewardLevel");
        bossFall = uiPrefab.GetChildControl<UILabelEx>("LevelInfo/Lbl_RewardBoss");
        lastRewardLbl = uiPrefab.GetChildControl<UILabelEx>("Btn_LastReward/Lbl_Content");
        nextRewardLbl = uiPrefab.GetChildControl<UILabelEx>("Btn_Reward/Lbl_Content");
        lastReward = uiPrefab.GetChildControl<UIButton>("Btn_LastReward");
        EventDelegate.Set(lastReward.onClick, OnLastReward);
        reward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
        EventDelegate.Set(reward.onClick, OnReward);
        sptlock = uiPrefab.GetChildControl<UISprite>("Btn_Reward/Spt_Lock");
        //排行榜
        rankBtn = uiPrefab.GetChildControl<UIButton>("Btn_Rank");
        EventDelegate.Set(rankBtn.onClick, () =>
        {
            BaseWindowWrapper<AllRankWindow>.instance.OpenWindow(UnlockType.UnlockFunction_Rank_Sudden);
        });
        // The three ranking rows start hidden. RefreshRank turns on one row per entry it gets, so
        // with two entries the third row stays off.
        for (int i = 0; i < Rank_Max_Num; i++)
        {
            rankGroupList[i] = new RankGroup();
            rankGroupList[i].InitGroup(uiPrefab.GetChildControl<Transform>(string.Format("RankInfo/Spt_Rank{0}", i + 1)).gameObject);
            rankGroupList[i].parent.SetActive(false);
        }
        #endregion

        #region --- 公用控件_右 ---
        // Slots Level1 to Level5 become indexes 0 to 4. RefreshLevelInfo addresses them by each
        // stage's order, and the state code addresses them by mazeInfo.levelPos.
        for (int i = 0; i < 5; i++)
        {
            var path = string.Format("Container_Process/Level{0}", i + 1);//序号
            levels[i] = new LevelInfoStatus();
            levels[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }

        //boss
        avatar = uiPrefab.GetChildControl<UITexture>("TeamRoleInfo/Texture_Avatar");
        avatarControl = uiPrefab.GetChildControl<Transform>("TeamRoleInfo").gameObject;
        btnEnter = uiPrefab.GetChildControl<UIButton>("TeamRoleInfo/Btn_Enter");
        EventDelegate.Set(btnEnter.onClick, OpenPrepareWnd);
        bossName = uiPrefab.GetChildControl<UILabelEx>("TeamRoleInfo/Lbl_Name");
        bossPercent = uiPrefab.GetChildControl<UILabelEx>("TeamRoleInfo/UIPrg_Progress/Lbl_Content");
        HPProgress = uiPrefab.GetChildControl<UIProgressBar>("TeamRoleInfo/UIPrg_Progress");
        fightGo = uiPrefab.GetChildControl<Transform>("TeamRoleInfo/Btn_Enter/Spt_Icon").gameObject;
        finish = uiPrefab.GetChildControl<Transform>("Spt_Finish").gameObject;
        search = uiPrefab.GetChildControl<UIButton>("Btn_Search");
        EventDelegate.Set(search.onClick, OnSearch);
        nextLevel = uiPrefab.GetChildControl<UIButton>("Btn_NextLevel");
        EventDelegate.Set(nextLevel.onClick, OnNextLevel);

        //召唤神兽
        petShop = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        EventDelegate.Set(petShop.onClick, () =>
        {
            BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.StoreType_SecretTemple);
        });

        //规则
        rule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(rule.onClick, () =>
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Maze_Battle);
        });

        //特效
        effectNewLevel = uiPrefab.GetChildControl<Transform>("Effect_NewLevel").gameObject;
        effectShow = uiPrefab.GetChildControl<Transform>("Poz_Bg/Effect_Show").gameObject;
        effectKill = uiPrefab.GetChildControl<Transform>("TeamRoleInfo/Effect_Kill").gameObject;
        bgAniGo = uiPrefab.GetChildControl<Transform>("Poz_Bg").gameObject;
        leftFire = uiPrefab.GetChildControl<Transform>("Poz_Bg/Texture_Bg/Effect_L").gameObject;
        rightFire = uiPrefab.GetChildControl<Transform>("Poz_Bg/Texture_Bg/Effect_R").gameObject;
        leftPanel = uiPrefab.GetChildControl<UIPanel>("Btn_LastReward");
        rightPanel = uiPrefab.GetChildControl<UIPanel>("Btn_Reward");
        bgPanel = uiPrefab.GetChildControl<UIPanel>("Poz_Bg");

        subUIPanels.Add(bgPanel);
        subUIPanels.Add(uiPanel);
        subUIPanels.Add(leftPanel);
        subUIPanels.Add(rightPanel);
        #endregion
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers for group 25 (ids 1, 2, 5 and 6) and for rank info (16, 117) are registered
        // only while the window is open. They match the UnregisterHandler calls in OnPreClose one
        // for one, so a handler added here needs its counterpart there.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 1, S1901_SearchLevel_OpenNewLevel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 2, S1902_SearchLevel_OpenSmallLevel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 5, S1905_SearchLevel_PlayerInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 6, S1906_SearchLevel_LevelInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 117, GetRankSystemInfo, false);
        // The reply to this query comes back through GetRankSystemInfo, which is registered just
        // above, so registration has to come first.
        Singleton<RankDataMgr>.Instance.Send_QueryRankSystemInfo(RankSystemType.RankSystemType_SearchLevel);
        // OnReturn is attached here and detached again in OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);//返回主界面

        //开关
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ToggleWindowType_SearchLevel);

    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 1, S1901_SearchLevel_OpenNewLevel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 2, S1902_SearchLevel_OpenSmallLevel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 5, S1905_SearchLevel_PlayerInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 6, S1906_SearchLevel_LevelInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 117, GetRankSystemInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Marks the sudden-rank unlock as finished on every open and broadcasts
        // FinishUnlockFunction with the enum name as text.
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.UnlockFunction_Rank_Sudden);
        WinMsg.SendMsg(WinMsgType.FinishUnlockFunction, UnlockType.UnlockFunction_Rank_Sudden.ToString());
        // The replies to these two requests land in S1905 and S1906, and both call RefreshWnd. The
        // window shows no level data until then.
        PluginSingleton<MazeMgr>.Instance.Send_C1905_SearchLevel_PlayerInfo();
        PluginSingleton<MazeMgr>.Instance.Send_C1906_SearchLevel_LevelInfo();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Releases the boss preview and clears the CombatMgr flag, so a later open does not replay
        // the kill or transition animations.
        ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
        modelPreview = null;
        Singleton<CombatMgr>.Instance.isSearchLevel = false;
    }
    #endregion

    #region 函数区

    #region --- 刷新相关 ---
    /// <summary>
    /// 刷新窗口
    /// </summary>
    private void RefreshWnd()
    {

        mazeInfo = PluginSingleton<MazeMgr>.Instance.mazeInfo;
        // Bails out when either the player info or the stage list is still missing. Both S1905 and
        // S1906 call this method, and either reply can arrive first.
        if (mazeInfo == null || PluginSingleton<MazeMgr>.Instance.levelInfos.Count == 0) return;//存在空的数据

        bossInfo = PluginSingleton<MazeMgr>.Instance.GetMonsterInfo(mazeInfo.levelPos); //boss信息

        // The first matching test wins: not searched gives Unsearch, searched but not cleared
        // gives SearchAndClearance, and cleared gives Done. A record marked cleared but not
        // searched therefore still counts as Unsearch.
        if (!bossInfo.isSearched) { state = LevelState.Unsearch; }
        else if (bossInfo.isSearched && !bossInfo.isCleared) { state = LevelState.SearchAndClearance; }
        else if (bossInfo.isCleared) { state = LevelState.Done; }

        #region 公用：左信息
        power.text = string.Format("{0}/{1}", mazeInfo.curEnergy, mazeInfo.sumEnergy);//寻宝度
        progress.value = (float)mazeInfo.curEnergy / (float)mazeInfo.sumEnergy;//寻宝度进度条
        //危险界面
        var num = RefFactor.GetRefFactor("BelowBloodPer").Value/ 100f;
        if (progress.value <= num)
            UINormalEffect.BeginEffect(this, "UI_SearchLevel_Danger", bgAniGo);
        else UINormalEffect.StopEffect(bgAniGo);

        // The tip switches to the depleted text only at exactly zero energy.
        searchTip.text = GameMessage.GetLang(mazeInfo.curEnergy>0? "SearchPowerTip" : "AlreadyDepleted");
        RefSearchLevel lvData = RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID);
        searchLevel.text = GameMessage.GetLang(lvData.Name);//寻宝等级

        guardianFall.text = GameMessage.GetLang(lvData.LevelRewardTip);
        bossFall.text = GameMessage.GetLang(lvData.BossRewradTip);

        lastRewardLbl.text = mazeInfo.lastRefID == 0 ? string.Empty : GameMessage.GetLang("LvTreasury", RefSearchLevel.GetSearchLevel(mazeInfo.lastRefID).OpenLv);//宝箱名称
        // The current chest label always uses nowRefID's OpenLv, unlike the previous chest, which
        // depends on lastRefID.
        nextRewardLbl.text = GameMessage.GetLang("LvTreasury", RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID).OpenLv);
        #endregion

        #region 公用：左刷新
        // Slots are first set from the stage list; the branch below may then override the slot at
        // levelPos.
        RefreshLevelInfo();
        RefreshRank();
        #endregion

        #region 公用：右 -> 数据
        //特定消息的刷新处理 (之前的boss要击杀之后再刷新)
        if (Singleton<CombatMgr>.Instance.isSearchLevel && state == LevelState.Unsearch)//击杀动画
        {
            //顶端关卡刷新
            levels[mazeInfo.levelPos].SetState(SearchLevelStatus.Unknow);

            //为了断线重连
            if (mazeInfo.levelPos - 1 < 0) return;
            MazeLevelInfo info = PluginSingleton<MazeMgr>.Instance.GetMonsterInfo(mazeInfo.levelPos - 1);
            RefCard cardData = RefCard.GetCardData(info.levelData.BossID);
            ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
            modelPreview = ModelPreviewManager.Instance.CreateModelPreview(cardData, avatar);
            bossName.text = cardData.GetName();
            // The model and name come from the previous stage's boss, while this HP ratio comes
            // from bossInfo at levelPos. P1 shows one decimal, so 455 of 1000 reads as 45.5
            // percent.
            var per = (float)bossInfo.curHp / (float)bossInfo.totalHp;
            bossPercent.text = string.Format("{0:P1}", per);
            HPProgress.value = per;
            // Stays disabled while the kill effect plays. RefreshCurBossInfo, reached through
            // RefreshLevelState's Unsearch case, enables it again.
            btnEnter.isEnabled = false;
            #region 动画 + 隐藏时间轴控制
            var k = UINormalEffect.BeginEffect(this, "UI_SearchLevel_KillBoss", effectKill, 0.25f, 0.5f);
            EventDelegate.Set(k.OnFinished, () =>
            {
                RefreshLevelState();
            });
            #endregion
        }
        else RefreshLevelState();
        #endregion

        #region 公用：右 -> 刷新
        // The fire effects restart on every refresh that gets past the data check and the early
        // return for levelPos 0.
        UINormalEffect.BeginEffect(this, "UI_SearchLevel_fire_01", leftFire);
        UINormalEffect.BeginEffect(this, "UI_SearchLevel_fire_02", rightFire);
        #endregion
    }

    /// <summary>
    /// 关卡信息
    /// </summary>
    private void RefreshLevelInfo()
    {
        // Takes the first five stage records and puts each in the slot named by its order, not by
        // its list index. levelInfos therefore needs at least five entries, with orders from 0 to
        // 4.
        for (int i = 0; i < 5; i++)
        {
            // Each slot is compared with levelPos. With levelPos 2, orders 0 and 1 become Pass,
            // order 2 becomes Current, and orders 3 and 4 become Unknow.
            levels[PluginSingleton<MazeMgr>.Instance.levelInfos[i].order].SetGroupValue(PluginSingleton<MazeMgr>.Instance.mazeInfo.levelPos, PluginSingleton<MazeMgr>.Instance.levelInfos[i]);
        }
    }

    /// <summary>
    /// 刷新 冒险排行榜
    /// </summary>
    private void RefreshRank()
    {
        // With an empty list the rows keep whatever they showed before; they are not hidden.
        if (Singleton<RankDataMgr>.Instance.searchLevelList.Count == 0) return;
        int lenght = Singleton<RankDataMgr>.Instance.searchLevelList.Count;
        for (int i = 0; i < rankGroupList.Length; i++)
        {
            // Rows beyond the entry count are hidden. Entries beyond the third are ignored,
            // because the loop runs over the three rows.
            rankGroupList[i].parent.SetActive(i < lenght);
            // Each entry is cast to ArenaInfo, and its score is passed on as a level. RankGroup
            // looks that value up as a RefSearchLevel id and shows the level's name.
            if (i < lenght)
                rankGroupList[i].SetGroupValue(((ArenaInfo)Singleton<RankDataMgr>.Instance.searchLevelList[i]).name, (int)((ArenaInfo)Singleton<RankDataMgr>.Instance.searchLevelList[i]).score);
        }
    }

    /// <summary>
    /// 刷新当前boss信息
    /// </summary>
    private void RefreshCurBossInfo()
    {
        RefCard cardData = RefCard.GetCardData(bossInfo.levelData.BossID);
        // A new preview is created on each call, after the one that the field holds is destroyed.
        ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, avatarControl, avatar);
        modelPreview = ModelPreviewManager.Instance.CreateModelPreview(cardData, avatar);
        // Click and drag on the avatar area are routed to the preview only when one was created;
        // otherwise the listeners are left as they were.
        if (modelPreview != null)
        {
            UIEventListener.Get(avatarControl).onClick = modelPreview.ClickAvatar;
            UIEventListener.Get(avatarControl).onDrag = modelPreview.DragAvatar;
        }

        // With curHp 450 and totalHp 1000 the ratio is 0.45. It shows as 45% with no decimals and
        // is used directly as the bar value.
        var per = (float)bossInfo.curHp / (float)bossInfo.totalHp;
        bossPercent.text = per.ToString("0%");
        HPProgress.value = per;
        // The name comes from the stage's levelData here, whereas the kill branch in RefreshWnd
        // uses the card's name.
        bossName.text = bossInfo.levelData.GetName();

        #region 寻宝度控制
        fightGo.SetActive(mazeInfo.curEnergy > 0);
        // Re-enables the challenge button that the kill branch in RefreshWnd disables.
        btnEnter.isEnabled = true;
        #endregion
    }

    /// <summary>
    /// 刷新当前状态关卡
    /// </summary>
    private void RefreshLevelState()
    {
        // True only when the boss at order 4 is cleared.
        bool isLast = IsLevelLast();
        //奖励展示
        sptlock.gameObject.SetActive(!isLast || (isLast && mazeInfo.curEnergy == 0));
        // The previous chest needs a previous level and a locked current chest, so its light and
        // the current chest's light are never started together. When neither condition holds, for
        // example a locked chest with lastRefID 0, neither effect is touched.
        var lastState = mazeInfo.lastRefID != 0&&(!isLast || (isLast && mazeInfo.curEnergy == 0));
        lastReward.gameObject.SetActive(lastState);
        if (lastState)
        {
            UINormalEffect.BeginEffect(this, "UI_SearchLevel_RewardLight", leftPanel.gameObject, 0, 10000, false);
            UINormalEffect.StopEffect(rightPanel.gameObject);
        }
        if (isLast&&mazeInfo.curEnergy>0){
            UINormalEffect.StopEffect(leftPanel.gameObject);
            UINormalEffect.BeginEffect(this, "UI_SearchLevel_RewardLight", rightPanel.gameObject, 0, 10000, false);
        }

        switch (state)
        {
            case LevelState.Unsearch://进入挑战画面
                // With the CombatMgr flag set, the avatar group's tween plays first. Showing the
                // search button, hiding the avatar and refreshing the boss all wait for its
                // TweenAlpha to finish; without the flag they happen at once.
                if (Singleton<CombatMgr>.Instance.isSearchLevel)//过渡动画
                {
                    avatarControl.ResetTween();
                    avatarControl.BeginTween();
                    EventDelegate.Set(avatarControl.GetComponent<TweenAlpha>().onFinished, () =>
                    {
                        search.gameObject.SetActive(true);
                        search.gameObject.ResetTween();
                        search.gameObject.BeginTween();
                        avatarControl.SetActive(false);
                        RefreshCurBossInfo();
                    });
                }
                else
                {
                    search.gameObject.SetActive(true);
                    search.gameObject.ResetTween();
                    search.gameObject.BeginTween();
                    avatarControl.SetActive(false);
                    RefreshCurBossInfo();
                }

                //其他部分
                nextLevel.gameObject.SetActive(false);
                //顶端关卡刷新
                levels[mazeInfo.levelPos].SetState(SearchLevelStatus.Unknow);
                break;
            case LevelState.SearchAndClearance://搜寻结果画面
                search.gameObject.SetActive(false);
                avatarControl.SetActive(true);
                nextLevel.gameObject.SetActive(false);
                //顶端关卡刷新
                levels[mazeInfo.levelPos].SetState(SearchLevelStatus.Current);
                RefreshCurBossInfo();
                break;
            case LevelState.Done://已结束画面
                search.gameObject.SetActive(false);
                //顶端关卡刷新
                levels[mazeInfo.levelPos].SetState(SearchLevelStatus.Pass);
                //是否已为最后一关卡
                int nextId = RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID).NextID;
                if (nextId == 0)//已为最后一关卡
                {
                    nextLevel.gameObject.SetActive(false);
                    finish.gameObject.SetActive(true);
                }
                else
                {
                    // Same deferral as in the Unsearch case, except that the next-map button is
                    // the one revealed after the fade.
                    if (Singleton<CombatMgr>.Instance.isSearchLevel)//过渡动画
                    {
                        avatarControl.ResetTween();
                        avatarControl.BeginTween();
                        EventDelegate.Set(avatarControl.GetComponent<TweenAlpha>().onFinished, () =>
                        {
                            nextLevel.gameObject.SetActive(true);
                            nextLevel.gameObject.ResetTween();
                            nextLevel.gameObject.BeginTween();
                            avatarControl.SetActive(false);
                            RefreshCurBossInfo();
                        });
                    }
                    else
                    {
                        avatarControl.SetActive(false);
                        nextLevel.gameObject.SetActive(true);
                        nextLevel.gameObject.ResetTween();
                        nextLevel.gameObject.BeginTween();
                        RefreshCurBossInfo();
                    }
                }
                break;
            default:
                break;
        }

    }
    #endregion

    #region --- 按钮回调相关 ---

    /// <summary>
    /// 前一关箱子事件回调
    /// </summary>
    private void OnLastReward()
    {
        // Opens the reward window with no checks; this button is only shown when lastState holds
        // in RefreshLevelState.
        DefaultOpen.OpenMazeRewardWindow();
    }

    /// <summary>
    /// 当前关卡箱子事件回调
    /// </summary>
    private void OnReward()
    {
        // Follows the same rule as the lock in RefreshLevelState. The window opens only for a
        // finished final stage with energy left; otherwise a message gives the reason.
        if (IsLevelLast())
        {
            if (mazeInfo.curEnergy > 0)
            {
                DefaultOpen.OpenMazeRewardWindow();
            }
            else
            {
                GameMessage.ShowMessage("SearchEnergyDepleted");
            }
        }
        else
        {
            GameMessage.ShowMessage("CompletePreviousLevel");
        }
    }

    /// <summary>
    /// 当前关卡是否已结束，用于操作宝箱
    /// </summary>
    /// <returns></returns>
    private bool IsLevelLast()
    {
        // Order 4 is the highest of the five slot indexes, so this becomes true only once the last
        // stage's boss is cleared.
        return bossInfo.order == 4 && state == LevelState.Done;
    }

    /// <summary>
    /// 准备挑战
    /// </summary>
    private void OpenPrepareWnd()
    {
        //检测寻宝度
        if (mazeInfo.curEnergy > 0)
        {
            // Energy is checked here because the button stays enabled at zero energy; in that case
            // a tooltip is shown instead.
            BaseWindowWrapper<SearchLevelPrepareWindow>.Open();
        }
        else//寻宝度耗尽
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EnergyExhausted"));
        }       
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    private void PlayEffect()
    {
        // Uses the boss effect for the stage at order 4 and the enemy effect for every other
        // stage.
        var isBoss = (PluginSingleton<MazeMgr>.Instance.GetMonsterInfo(mazeInfo.levelPos)).order == 4;
        var path = isBoss == true ? "UI_SearchLevel_Boss" : "UI_SearchLevel_Enemy";
        var k = UINormalEffect.BeginEffect(this, path, effectShow, 0, 1);//前往此次任务动画
        EventDelegate.Set(k.OnFinished, () =>
        {
            // Shows the avatar group fully opaque and disables every tweener under it, inactive
            // ones included, so none of them animates the group after it appears.
            avatarControl.SetActive(true);
            avatarControl.GetComponent<TweenAlpha>().value = 1;
            List<UITweener> tweeners = new List<UITweener>(avatarControl.GetComponentsInChildren<UITweener>(true));
            for (int i = 0; i != tweeners.Count; ++i)
            {
                tweeners[i].enabled = false;
            }
            //顶端关卡刷新
            levels[mazeInfo.levelPos].SetState(SearchLevelStatus.Current);
        });
    }

    #endregion

    #region --- 发送相关 ---
    /// <summary>
    /// 发送->继续搜寻
    /// </summary>
    private void OnSearch()
    {
        //检测寻宝度
        if (mazeInfo.curEnergy == 0)
        {
            // Only exactly zero energy is rejected here. After that, ChcekConsumeLevel is given
            // the current search level's OpenLv.
            GameMessage.ShowMessage("SearchPowerDepleted");
            return;
        }
        //检测等级
        if (!PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID).OpenLv, false))
        {
            GameMessage.ShowMessage("SearchLowPlayerLevel", RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID).OpenLv);
            return;
        }
        //进入副本
        PluginSingleton<MazeMgr>.Instance.Send_C1902_SearchLevel_OpenSmallLevel(bossInfo.refId);
        SoundManager.instance.PlaySound("UI_luoshengmen_explore");
    }

    /// <summary>
    /// 发送->前往下一关卡地图
    /// </summary>
    private void OnNextLevel()
    {
        //检测寻宝度
        if (mazeInfo.curEnergy == 0)
        {
            GameMessage.ShowMessage("SearchPowerDepleted");
            return;
        }
        //检测等级
        int nextId = RefSearchLevel.GetSearchLevel(mazeInfo.nowRefID).NextID;
        //判断下一关卡等级
        RefSearchLevel refSearch = RefSearchLevel.GetSearchLevel(nextId);
        // Unlike OnSearch, the level check passes the next search level's OpenLv to
        // ChcekConsumeLevel, not the current one's.
        if (!PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(refSearch.OpenLv, false))
        {
            GameMessage.ShowMessage("SearchLowPlayerLevel", refSearch.OpenLv);
            return;
        }
        //发送消息
        PluginSingleton<MazeMgr>.Instance.Send_C1901_SearchLevel_OpenNewLevel();
        SoundManager.instance.PlaySound("UI_luoshengmen_explore");
    }
    #endregion

    #region --- 接收相关 ---
    /// <summary>
    /// 开启/刷新 下一个区域
    /// </summary>
    private void S1901_SearchLevel_OpenNewLevel(NetworkPacket _msg)
    {
        S_SearchLevel_OpenNewLevel.data data = _msg.GetPacketData<S_SearchLevel_OpenNewLevel.data>();

        // Results other than success are dropped without any message.
        if (data.result == GeneralErrorResult.GeneralErrorResult_Succeed)
        {
            nextLevel.gameObject.SetActive(false);
            UINormalEffect.BeginEffect(this, "UI_SearchLevel_NewLevel", effectNewLevel, 0, 1);//切换动画
            // Runs the search button's click delegates, which init set to OnSearch. A newly opened
            // map therefore goes straight through the energy and level checks and sends the 1902
            // stage request.
            EventDelegate.Execute(search.onClick);
            // bossInfo still holds the record read by the last RefreshWnd at this point.
            RefreshCurBossInfo();
        }
    }
    /// <summary>
    /// 开启战斗
    /// </summary>
    private void S1902_SearchLevel_OpenSmallLevel(NetworkPacket _msg)
    {
        S_SearchLevel_OpenSmallLevel.data data = _msg.GetPacketData<S_SearchLevel_OpenSmallLevel.data>();

        if (data.result == GeneralErrorResult.GeneralErrorResult_Succeed)
        {
            search.gameObject.SetActive(false);//前往此次任务按钮
            // The background tween plays first, and PlayEffect waits for it to finish, so the
            // stage intro follows the background transition.
            bgAniGo.ResetTween();
            bgAniGo.BeginTween();

            #region 动画 + 隐藏时间轴控制
            bgAniGo.TweenFinishAction(true, () =>
            {
                PlayEffect();
            });
            #endregion
        }
    }

    /// <summary>
    /// 寻宝数据被刷新
    /// </summary>
    private void S1905_SearchLevel_PlayerInfo(NetworkPacket _msg)
    {
        // When MazeMgr's data is flagged isFlash, the CombatMgr flag is cleared before RefreshWnd
        // runs. That refresh then skips the kill animation and the avatar transition tweens, C1909
        // is sent, and the energy window opens.
        if (PluginSingleton<MazeMgr>.Instance.mazeInfo.isFlash)
        {
            Singleton<CombatMgr>.Instance.isSearchLevel = false;
            PluginSingleton<MazeMgr>.Instance.Send_C1909_SearchLevel_OpenPanel();
            BaseWindowWrapper<SearchPowerNumWindow>.Open();
        }
        // Runs on every player-info reply, whether flagged or not.
        RefreshWnd();
    }

    /// <summary>
    /// 关卡信息刷新回调
    /// </summary>
    private void S1906_SearchLevel_LevelInfo(NetworkPacket _msg)
    {
        RefreshWnd();
    }

    private void GetRankSystemInfo(NetworkPacket _msg)
    {
        // Only the ranking rows change; the rest of the window is untouched.
        RefreshRank();
    }
    #endregion

    #endregion

    #region 内部类
    /// <summary>
    /// 冒险排行榜组控件
    /// </summary>
    public class RankGroup : UIGroup
    {
        public UILabelEx name;//名称
        public UILabelEx level;//等级
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            level = _parent.GetChildControl<UILabelEx>("Lbl_Pro");
        }
        /// <summary>
        /// 设置控件值
        /// </summary>
        public void SetGroupValue(string _name, int _level)
        {
            name.text = _name;
            // _level is looked up as a RefSearchLevel id and shown by the level's name, not as a
            // number.
            level.text = RefSearchLevel.GetSearchLevel(_level).GetName();
        }
    }

    /// <summary>
    /// 关卡信息控件
    /// </summary>
    public class LevelInfoStatus : UIGroup
    {
        public GameObject sptLock;//未开启
        public UISprite lockSprite;

        public GameObject current;//当前
        public UISprite curSprite;

        public GameObject win;//已完成
        public UISprite winSprite;

        /// <summary>
        /// Set only by SetGroupValue and read by SetState for the Pass and Current icons. A slot
        /// therefore needs one SetGroupValue with data before SetState is called with either of
        /// those states.
        /// </summary>
        private RefCard card;

        /// <summary>
        /// SetGroupValue keeps this field up to date, but RefreshWnd and RefreshLevelState call
        /// SetState directly without changing it.
        /// </summary>
        public SearchLevelStatus state = SearchLevelStatus.Unknow;//初始状态为未开启

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            sptLock = _parent.GetChildControl<Transform>("Spt_Lock").gameObject;
            lockSprite = _parent.GetChildControl<UISprite>("Spt_Lock/Spt_Icon");
            current = _parent.GetChildControl<Transform>("Spt_Now").gameObject;
            curSprite = _parent.GetChildControl<UISprite>("Spt_Now/Spt_Icon");
            win = _parent.GetChildControl<Transform>("Spt_Win").gameObject;
            winSprite = _parent.GetChildControl<UISprite>("Spt_Win/Spt_Icon");
        }

        public void SetGroupValue(int _curIdx, MazeLevelInfo _info)
        {
            // A null record only swaps the lock icon and returns, leaving state, card and the
            // active child unchanged.
            if (_info == null) { RefIcon.SetSprite(lockSprite, "UnknowPlayer"); return; }
            card = RefCard.GetCardData(_info.levelData.BossID);
            if (_info.order < _curIdx) state = SearchLevelStatus.Pass;
            else if (_info.order == _curIdx) state = SearchLevelStatus.Current;
            else if (_info.order > _curIdx) state = SearchLevelStatus.Unknow;
            SetState(state);
        }

        public void SetState(SearchLevelStatus _state)
        {
            // Exactly one of the three children is active for Pass, Current or Unknow; any other
            // value hides all three and sets no icon.
            sptLock.SetActive(_state == SearchLevelStatus.Unknow);
            current.SetActive(_state == SearchLevelStatus.Current);
            win.SetActive(_state == SearchLevelStatus.Pass);

            switch (_state)
            {
                case SearchLevelStatus.Pass:
                    // Pass and Current both use the boss card's model icon, each on its own
                    // sprite; Unknow uses the fixed "UnknowPlayer" icon.
                    RefIcon.SetSprite(winSprite, RefModel.GetModel(card.ModelID).GetIconID());
                    break;
                case SearchLevelStatus.Current:
                    RefIcon.SetSprite(curSprite, RefModel.GetModel(card.ModelID).GetIconID());
                    break;
                case SearchLevelStatus.Unknow:
                    RefIcon.SetSprite(lockSprite, "UnknowPlayer");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 关卡状态
    /// </summary>
    public enum LevelState
    {
        /// <summary>
        /// 初始化
        /// </summary>
        None=0,
        /// <summary>
        /// 未搜寻
        /// </summary>
        Unsearch = 1,
        /// <summary>
        /// 搜寻完成->关卡结果画面。表现类型可直接依据经验判断
        /// </summary>
        SearchAndClearance
        ,
        /// <summary>
        /// 已结束
        /// </summary>
        Done
        ,
    }

    #endregion
}
