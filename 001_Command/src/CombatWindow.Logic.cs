/*
 * Runs the battle screen. It wires up NGUI child controls, subscribes to battle messages, chat
 * packets and window messages, and sets which widgets are shown for the current dungeon type.
 * Battle messages keyed by actor sid reach per-hero skill buttons through skillList. A shared
 * public cooldown, skillCD, blocks every button after any cast, and a coroutine counts it down.
 * Per-frame callbacks on the window manager ease the boss life bar, drive the auto-battle hint and
 * cast skills automatically. OnInitUIControlLogic must find the controls before InitCombatWindow
 * runs, because its ResetWindowView call queues one-shot start callbacks on those controls;
 * OnPreClose removes the subscriptions again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CombatWindow
{
    /// <summary>
    /// Registers every battle, chat and window handler that OnPreClose later removes, clears the
    /// auto-battle state flags and then resets the view. It reads controls found in
    /// OnInitUIControlLogic, so it must run after that method. Each call adds one more event
    /// subscription, so it is meant to pair with one OnPreClose.
    /// </summary>
    public void InitCombatWindow()
    {
        //===================== add event ===================
        WorldBossMgr.Instance.OnGetWorldBossDamageList += RefreshWorldBossRank;

        // Each Send handler gets an object[] payload and casts its entries by position. The sender
        // must keep the same order and types, or the cast throws.
        Send.RegisterMsg(SendType.RefreshPlayerView, OnCreatPlayerView);  //生成玩家角色视图
        Send.RegisterMsg(SendType.ChangeActiveSkill, OnChangeActiveSkill);  //变身更换技能
        Send.RegisterMsg(SendType.ChangeToLeader, OnChangeToLeader);  //变身更换技能
        Send.RegisterMsg(SendType.CancelLeader, OnCancelLeader);  //变身更换技能
        Send.RegisterMsg(SendType.RefreshReserve, OnRefreshReserveView);  //刷新后随英雄显示
        Send.RegisterMsg(SendType.AutoBattle, OnAutoBattle);  //自动战斗
        Send.RegisterMsg(SendType.BattleStateChange, OnBattleStateChange);  //能否自动战斗
        Send.RegisterMsg(SendType.ShowAutoBattle, OnShowAutoBattle);  //触发自动战斗
        Send.RegisterMsg(SendType.CreatMob, OnCreatMobView);  //生成Monster角色视图
        Send.RegisterMsg(SendType.HpChange, OnHPChangeView);  //血量改变方法
        Send.RegisterMsg(SendType.EnergyChange, OnEnergyChangeView);  //怒气改变
        // Skill success arrives on the Req channel rather than Send, and OnPreClose removes it
        // through Req.UnregisterMsg to match.
        Req.RegisterMsg(ReqType.SkillSuccess, OnCastSkillView);  //释放技能 成功后更新视图
        Send.RegisterMsg(SendType.CmdDie, OnDieRefresh);  //角色死亡刷新
        Send.RegisterMsg(SendType.BossAppear, OnCncounterBoss);  //boss来了
        Send.RegisterMsg(SendType.EndFight, OnEndFight);  //结束多人副本回主城
        Send.RegisterMsg(SendType.CancelSkillState, OnCancelSkilView);  //打断技能
        Send.RegisterMsg(SendType.BattleGetGold, OnBattleGetGold);  //获得游戏金币
        Send.RegisterMsg(SendType.BattleScoreChange, OnBattleScoreChange);  //计分事件
        Send.RegisterMsg(SendType.CmdBeControlled, OnActorControlled);  //控制状态回馈界面
        Send.RegisterMsg(SendType.CmdBeSilence, OnActorSlience);  //沉默状态回馈界面
        Send.RegisterMsg(SendType.ChangeBattleTime, OnChangeBattleTime);  //限时副本离开时间
        Send.RegisterMsg(SendType.ChangeGuildWarTime, OnChangeGuildWarTime);  //公会战秘境时间
        Send.RegisterMsg(SendType.ChangeBattleWave, OnChangeBattleWave);  //怪物波数更新
        Send.RegisterMsg(SendType.ChangeBattleCondition, OnChangeBattleCondition);  //无双模式条件改变
        Send.RegisterMsg(SendType.ChangeWorldBossOverLimit, OnChangeWorldBossOverLimit);  //世界Boss达到最大伤害离开副本倒计时
        Send.RegisterMsg(SendType.BeginCastSkill, OnBeginCastSkill);  //发送准备施放技能
        Send.RegisterMsg(SendType.ChangeDamage, OnChangeDamage);  //工会伤害改变
        Send.RegisterMsg(SendType.ShowGuildBuff, OnShowGuildBuff); //显示公会增幅标识
        Send.RegisterMsg(SendType.ShowExtraSkillEffect, OnShowExtraSkillEffect); //显示带入技能特效
        Send.RegisterMsg(SendType.ChangeRemainHp, OnChangeRemainHp); //剩余hp


        // Guild chat and private chat packets both go to OnChatNotify, which only refreshes the
        // unread badge on the chat button.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ProtolType.Sc_Guild, Sc_Guild.S2CChatNotifyId, OnChatNotify, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ProtolType.Sc_Private, Sc_Private.S2CPrivateNotifyId, OnChatNotify, false);

        // WindowOpen hides the chat badge when the chat window opens; UpdateRecordState swaps the
        // record start and stop buttons.
        WinMsg.RegisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
        WinMsg.RegisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);


        // These flags are reset here, not in OnOpen. GuideAutoBattle reads inBattle, isAutoBattle,
        // guideAutoBattle and waitTime every frame.
        inBattle = false;  //是否在战斗状态
        isAutoBattle = false;
        guideAutoBattle = false;  //引导状态
        waitTime = 0;

        ResetWindowView();  //初始化视图
    }

    /// <summary>
    /// Looks up every control once by its hierarchy path under uiPrefab, so each string must match
    /// the prefab layout. Later methods use these references without looking them up again.
    /// </summary>
    protected override void OnInitUIControlLogic()  //预打开
    {
        base.OnInitUIControlLogic();

        // skillView is created with four slots. Slot i binds to button 4 - i, so slot 0 (group id
        // 0, the leader) sits at Btn_Skill_4 and slot 3 sits at Btn_Skill_1.
        for (int i = 0; i != skillView.Count; ++i)
        {
            string _childPath = string.Format("Grid_Skill/Btn_Skill_{0}", 4 - i);  //技能序列1-4对应UI位置
            skillView[i] = new HeroControlGroup();
            skillView[i].InitGroup(uiPrefab.GetChildControl<Transform>(_childPath).gameObject);
        }
        skillGrid = uiPrefab.GetChildControl<UIGrid>("Grid_Skill");

        autoCombat = uiPrefab.GetChildControl<UISprite>("Btn_Autofight");  //自动战斗
        firstClick = uiPrefab.GetChildControl<Transform>("Spt_FirstClick").gameObject;  //自动战斗引导按钮
        // AddMissingComponent adds a UIEventTrigger only if the sprite lacks one, so clicks on the
        // sprite reach OnAutoCombat.
        EventDelegate.Add(NGUITools.AddMissingComponent<UIEventTrigger>(autoCombat).onClick, OnAutoCombat);  //点击自动战斗

        pauseButton = uiPrefab.GetChildControl<UIButton>("Btn_Pause");  //暂停按钮
        EventDelegate.Add(pauseButton.onClick, PauseControl.PauseGame);  //暂停事件

        // A second pause button inside the Lbl_VS area, which only manualArenaPorxy shows. Both
        // pause buttons call the same PauseGame handler.
        btnManualArenaPause = uiPrefab.GetChildControl<UIButton>("Lbl_VS/Btn_Pause");
        EventDelegate.Add(btnManualArenaPause.onClick, PauseControl.PauseGame);  //暂停事件
        //金币
        lblGold = uiPrefab.GetChildControl<UILabelEx>("Money/Lbl_Money");  //金币UI组件
        sptGoldIcon = uiPrefab.GetChildControl<UISprite>("Money/Icon");
        containerGold = uiPrefab.GetChildControl<UIWidget>("Money");  //金币UI容器
        //boss
        bossLifebar = uiPrefab.GetChildControl<Transform>("Container_Boss").gameObject;  //bossLifeBar容器
        shadePanel = uiPrefab.GetChildControl<UIPanel>("Container_Boss/Container_Shade");
        bossIcon = uiPrefab.GetChildControl<UISprite>("Container_Boss/Container_Shade/Spt_BossIcon");
        bossBlood = uiPrefab.GetChildControl<UIProgressBar>("Container_Boss/UIPrg_BossBlood");  //bossAI条
        bossBloodFade = uiPrefab.GetChildControl<UIProgressBar>("Container_Boss/UIPrg_BossBlood/FadeGround");  //bossAI条
        bossBloodShade = uiPrefab.GetChildControl<UIProgressBar>("Container_Boss/Container_Shade/Spt_Shade");  //bossAI条
        bossBloodValue = uiPrefab.GetChildControl<UILabelEx>("Container_Boss/Container_Shade/Lbl_BloodValue");
        bossLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Boss/Lbl_LV");
        bossName = uiPrefab.GetChildControl<UILabelEx>("Container_Boss/Lbl_BossName");

        //时间
        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");  //时间UI
        // Keeps the prefab's label colour so that ShowCtrl can restore it after RefreshLimitTime
        // has turned the label red.
        timeColor = lblTime.color;
        //分数值
        lblScore = uiPrefab.GetChildControl<UILabelEx>("Lbl_Score");  //分数UI
        lblScoreName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Score/Lbl_Title");  //分数名称UI
        scoreGrowth = uiPrefab.GetChildControl<UIGrowthValue>("Lbl_Score");
        // The growth component sits on the same object as lblScore, and OnBattleScoreChange
        // animates it toward each new score.
        scoreGrowth.type = LabelType.BATTLE_SCORE;  //设置增长组件工作模式
        //野怪波数
        lblWave = uiPrefab.GetChildControl<UILabelEx>("Lbl_Wave");  //当前波数UI
        //警告
        containWarning = uiPrefab.GetChildControl<UIWidget>("Container_Warning");  //警告提示界面
        warningBoss = uiPrefab.GetChildControl<Transform>("Container_Warning/BossAppear").gameObject;  //警告界面Boss图
        warningWave = uiPrefab.GetChildControl<Transform>("Container_Warning/CurWave").gameObject;    //警告当前波数图
        lblWarning = uiPrefab.GetChildControl<UILabelEx>("Container_Warning/CurWave/Lbl_CurWave");  //警告界面波数
        // warningAlphaTween fades in the wave and boss banner; timeAlphaTween flashes the timer
        // once RefreshLimitTime sees under 10 seconds.
        warningAlphaTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Warning");//警告提示界面alpha动画
        timeAlphaTween = uiPrefab.GetChildControl<TweenAlpha>("Lbl_Time");
        // The full-screen fade. ResetWindowView queues one-shot start callbacks on its onFinished,
        // and ResetShade plays it.
        shade = uiPrefab.GetChildControl<TweenAlpha>("Spt_Shade");

        //条件
        lblConditionOne = uiPrefab.GetChildControl<UILabelEx>("Condition/Lbl_Condition1");
        lblConditionTwo = uiPrefab.GetChildControl<UILabelEx>("Condition/Lbl_Condition2");
        lblConditionThree = uiPrefab.GetChildControl<UILabelEx>("Condition/Lbl_Condition3");
        conditionGo = uiPrefab.GetChildControl<Transform>("Condition").gameObject;

        damageRank = uiPrefab.GetChildControl<Transform>("Container_Rank").gameObject;

        //排名
        for (int i = 0; i < rankGroup.Length; ++i)
        {
            // The rankGroup array starts with five null entries, so groups are created on the
            // first pass only. A later pass rebinds the existing groups to the rows
            // Container_Rank1 through Container_Rank5 (i + 1).
            if (rankGroup[i] == null)
            {
                rankGroup[i] = new UIRankGroup();
            }
            string _childPath = string.Format("Container_Rank/Container_Rank/UIGrid/Container_Rank{0}", i + 1);  //排名序列对应UI位置
            rankGroup[i].InitGroup(uiPrefab.GetChildControl<Transform>(_childPath).gameObject);
        }
        // Labels for the local player's own row, written by RefreshBossRank and
        // RefreshWorldBossRank.
        playerName = uiPrefab.GetChildControl<UILabelEx>("Container_Rank/Container_Rank/UIGrid/Container_RankPlayer/Lbl_Name");  //player名字
        percentDamage = uiPrefab.GetChildControl<UILabelEx>("Container_Rank/Container_Rank/UIGrid/Container_RankPlayer/Lbl_Atk");  //player伤害比
        rankValue = uiPrefab.GetChildControl<UILabelEx>("Container_Rank/Container_Rank/UIGrid/Container_RankPlayer/Lbl_Rank");  //player排行
        //世界Boss
        lblGuildDamage = uiPrefab.GetChildControl<UILabelEx>("Lbl_Damage");  //公会伤害
        lblGuildBuff = uiPrefab.GetChildControl<UILabelEx>("Lbl_GuildTip");  //公会增幅
        btnOverFight = uiPrefab.GetChildControl<UIButton>("Btn_OverFight");  //战斗结束（世界Boss）
        lblOverFightTip = uiPrefab.GetChildControl<UILabelEx>("Btn_OverFight/Lbl_OverFightTip");  //个人输出满后自动下线倒计时（世界boss）
        // Slide tween for the rank grid, which RefreshWorldBossRank replays on every refresh.
        tweenPos = uiPrefab.GetChildControl<TweenPosition>("Container_Rank/Container_Rank/UIGrid");

        lblChatNum = uiPrefab.GetChildControl<UILabelEx>("Btn_Chat/Lbl_Tag");
        btnChat = uiPrefab.GetChildControl<UIButton>("Btn_Chat");

        #region 对战回放
        btnWeRecStart = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        btnWeRecEnd = uiPrefab.GetChildControl<UIButton>("Btn_RecordEnd");
        #endregion

        // Each proxy wraps one sub-area of the prefab, and ShowCtrl turns its visibility on or off
        // for each dungeon type.
        endlessStarProxy = new EndlessStarProxy(uiPrefab.GetChildControl<Transform>("UIPrg_StarEvaluation").gameObject);  //3星扣血
        endlessHpProxy = new EndlessHpProxy(uiPrefab.GetChildControl<Transform>("Prefab_GuardLifeBar").gameObject);  //守护进度条物件
        manualArenaPorxy = new ManualArenaPorxy(uiPrefab.GetChildControl<Transform>("Lbl_VS").gameObject);  //14版格斗场
        selectLeaderProxy = new SelectLeaderProxy(uiPrefab.GetChildControl<Transform>("Container_Select").gameObject);  //14版更换出站顺序

        // The leader-selection controls are looked up only when the change-leader feature is on.
        // ShowCurLeader returns early when it is off, so these fields are never used otherwise.
        if (VersionMgr.Instance.openChangeLeader)
        {
            selectLeaderTween = uiPrefab.GetChildControl<TweenPosition>("Container_Select/Select");
            selectLeadertoggle = selectLeaderProxy.GetGo().GetChildControl<UIToggle>("Btn_Tab");
            sptBg = uiPrefab.GetChildControl<UISprite>("Container_Select/Select/Spt_Bg");
            // Starts selected. When only the leader is alive, the onChange handler set in
            // ShowCurLeader uses is_FirstInCome to skip the message on its first call.
            selectLeadertoggle.value = true;
        }

        // Cleared before refilling so that index i here keeps matching attackReserveView[i]
        // (LineUp_1 to LineUp_3) if this runs again.
        attackReserveGoList.Clear();
        for (int i = 0; i != attackReserveView.Count; i++)
        {
            int _index = i + 1;
            string _childPath;
            _childPath = string.Format("Grid_LineUp/LineUp_{0}/Spt_Portrait", _index);
            attackReserveView[i] = uiPrefab.GetChildControl<UISprite>(_childPath);
            attackReserveGoList.Add(uiPrefab.GetChildControl<Transform>("Grid_LineUp/LineUp_" + _index).gameObject);  //下一队UI父类集合
        }

        // EventDelegate.Set replaces the click list rather than appending to it, so repeated setup
        // does not attach a second handler.
        EventDelegate.Set(btnOverFight.onClick, OnOverFightClick);  //世界Boss结束战斗事件

        // The auto-skill checkbox starts hidden and unchecked. ToggleAutoBattle slides it in once
        // auto battle is on.
        autoCastSkillToggle = uiPrefab.GetChildControl<UIToggle>("Container_AutoSkill/Skill/Tge_Choice");
        NGUITools.SetActive(autoCastSkillToggle.gameObject, false);
        autoCastSkillToggle.value = false;
        autoCastSkillToggelTween = uiPrefab.GetChildControl<TweenPosition>("Container_AutoSkill/Skill");
        // When the slide finishes, the checkbox becomes visible only if the tween object is still
        // active, and only in dungeons that allow auto battle. A reverse slide after auto battle
        // is switched off therefore leaves it hidden once ToggleAutoBattle has deactivated the
        // object.
        EventDelegate.Set(autoCastSkillToggelTween.onFinished, () =>
        {
            // 满足自动战斗条件 在执行操作
            if (IsCanAutoBattle())
            {
                NGUITools.SetActive(autoCastSkillToggle.gameObject, NGUITools.GetActive(autoCastSkillToggelTween.gameObject));
            }
        });

        pgsSearchValue = uiPrefab.GetChildControl<UIProgressBarEx>("UIPrg_Power");
        lblSearchValue = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Power/Lbl_Content");

        // Nested panels plus the root uiPanel and the boss shade panel are collected in
        // subUIPanels.
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Container_AutoSkill"));
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Container_Select"));
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("Container_Select/Btn_Tab"));
        subUIPanels.Add(uiPanel);
        subUIPanels.Add(shadePanel);

        lblGuildWarTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_GuildWarTime");

        // Set is used so that each button keeps exactly one click handler.
        EventDelegate.Set(btnChat.onClick, DefaultOpen.OpenChatWindow);
        EventDelegate.Set(btnWeRecStart.onClick, OnWeRecStartClick);
        EventDelegate.Set(btnWeRecEnd.onClick, OnWeRecEndClick);

    }

    /// <summary>
    /// Hooks the return key to OnEscape; OnPreClose removes the hook.
    /// </summary>
    protected override void OnPreOpen()  //打开视图
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, OnEscape);
    }

    /// <summary>
    /// Clears any leftover public cooldown first, so buttons do not open greyed out. It then
    /// attaches three per-frame callbacks, which OnPreClose detaches.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        EndSkillCD();
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateBossLifeBar);  //boss血量更新
        EventDelegate.Add(WindowManager.Instance.onUpdate, GuideAutoBattle);  //新手引导自动战斗
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateAutoSkill);

        ShowCtrl();

        if (VersionMgr.Instance.openbattlechat)
        {
            // OnChatNotify never reads its packet, so null is enough to refresh the badge once
            // when the window opens.
            OnChatNotify(null);
        }
    }

    /// <summary>  控件状态设置 不受预打开影响   /// </summary>
    private void ShowCtrl()
    {
        // Every optional widget is first hidden or reset to a neutral state, and the switch below
        // then turns on only what the current dungeon type uses. A dungeon type with no case keeps
        // these defaults.
        btnChat.gameObject.SetActive(false);
        // The pause button is hidden while the guide manager still holds reserve cards, which
        // GuideAutoBattle also checks.
        pauseButton.gameObject.SetActive(Singleton<GameGuideMgr>.Instance.ReserveCard.Count <= 0);

        lblTime.gameObject.SetActive(false);
        // Restores the original colour and full alpha, because RefreshLimitTime may have turned
        // the timer red and started it flashing in a previous battle.
        lblTime.color = timeColor;
        lblTime.alpha = 1f;
        timeAlphaTween.enabled = false;  //关闭控件警示
        lblWave.gameObject.SetActive(false);
        containerGold.gameObject.SetActive(false);
        containWarning.gameObject.SetActive(false);
        conditionGo.SetActive(false);
        damageRank.SetActive(false);
        lblScore.gameObject.SetActive(false);

        btnOverFight.gameObject.SetActive(false);
        lblOverFightTip.enabled = false;
        firstClick.gameObject.SetActive(false);

        endlessStarProxy.Show(false);
        endlessHpProxy.Show(false);
        manualArenaPorxy.Show(false);
        selectLeaderProxy.Show(VersionMgr.Instance.openChangeLeader);

        autoCastSkillToggle.value = false;
        lblGuildDamage.gameObject.SetActive(false);
        lblGuildBuff.gameObject.SetActive(false);
        lblGuildWarTime.gameObject.SetActive(false);

        pgsSearchValue.gameObject.SetActive(false);

        NGUITools.SetActive(autoCastSkillToggelTween.gameObject, false);
        // Writes the starting limit into the timer. A limit under 10 also turns it red and starts
        // the flash; for example, 8 gives a red label.
        RefreshLimitTime(Singleton<DungeonMgr>.Instance.CurDungeon.limitTime);  //按照当前副本类型限时 更改时间标签显示

        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Normal:
                //限时副本
                lblTime.gameObject.SetActive(Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.ManualArena);
                containerGold.gameObject.SetActive(true);
                btnChat.gameObject.SetActive(VersionMgr.Instance.openbattlechat);
                break;

            case DungeonType.TrailExp:
                {
                    lblTime.gameObject.SetActive(true);
                    lblScore.gameObject.SetActive(true);
                    // Current and target are both zeroed, so the growth animation does not count
                    // up from a previous battle's score.
                    scoreGrowth.currentValue = 0;
                    scoreGrowth.targetValue = 0;
                    lblScore.text = "0";  //试炼副本分数为0
                    // The TrailDamage variant also shows the gold counter and uses a different
                    // score title.
                    if (Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.TrailDamage)
                    {
                        containerGold.gameObject.SetActive(true);
                        lblScoreName.text = GameMessage.GetLang("TrailDamage");
                    }
                    else
                    {
                        lblScoreName.text = GameMessage.GetLang("TrailScore");
                    }
                }
                break;

            case DungeonType.Endless:
                {
                    endlessStarProxy.InitEndlessCondition();  //星级评定条件
                    endlessHpProxy.InitEndlessCondition();  //攻防条件
                    lblTime.gameObject.SetActive(true);
                    // Only Endless1 shows the wave counter, and its case below hides the timer
                    // again in favour of the guard life bar.
                    lblWave.gameObject.SetActive(Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.Endless1);
                    conditionGo.SetActive(true);  //condition控件
                    switch (Singleton<DungeonMgr>.Instance.CurDungeon.battleType)
                    {
                        default:
                            break;
                        case BattleType.ActivityEndless:
                        case BattleType.TreasureMap:
                        case BattleType.BlackMarket:
                            {
                                endlessStarProxy.Show(true);  //条件扣血进度条
                            }
                            break;
                        case BattleType.Endless1:
                            {
                                lblTime.gameObject.SetActive(false);
                                endlessHpProxy.Show(true);  //守护进度条（永恒远征）
                            }
                            break;

                        case BattleType.ActivityTower:  //七日闯天关
                            // The type check comes before the cast to EndlessDungeon. A tower
                            // entered from the black market runs without a visible timer.
                            if (Singleton<DungeonMgr>.Instance.CurDungeon is EndlessDungeon && ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).entrance == TowerEntranceType.BlackMarket)  //是黑市则不显示时间
                            {
                                lblTime.gameObject.SetActive(false);
                            }
                            break;
                    }
                }
                break;

            case DungeonType.BossDungeon:
                selectLeaderProxy.Show(false);  //脱战选择
                // Fills the boss damage rows from CombatMgr.bossDamage when the window opens.
                RefreshBossRank();
                break;

            case DungeonType.WorldBoss:
                // The world boss shows the damage ranking and the end-fight button. The button
                // starts disabled, with a countdown of WorldBossOverLimit seconds, until
                // OnChangeWorldBossOverLimit receives a value of 0 or below.
                damageRank.SetActive(true);  //输出排行榜
                RefreshWorldBossRank();
                btnOverFight.gameObject.SetActive(true);

                selectLeaderProxy.Show(false);
                btnOverFight.enabled = false;
                lblOverFightTip.enabled = true;
                lblOverFightTip.text = PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit + GameMessage.GetLang("SceondsToLeaveFight");
                // The European format overwrites the text just set, adding a space between the
                // number and the message.
                if (VersionMgr.Instance.europeandateformat)
                {
                    lblOverFightTip.text = PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit + " " + GameMessage.GetLang("SceondsToLeaveFight");
                }

                // Requests the damage list. The reply reaches RefreshWorldBossRank through the
                // OnGetWorldBossDamageList subscription made in InitCombatWindow.
                Singleton<WorldBossMgr>.Instance.Send_WorldBossDamageList();
                break;

            case DungeonType.Teach:
                firstClick.gameObject.SetActive(true);
                pauseButton.gameObject.SetActive(false);
                break;

            case DungeonType.ManualArena:
                {
                    manualArenaPorxy.Show(true);
                    pauseButton.gameObject.SetActive(false);
                }
                break;

            case DungeonType.GoldHit:
                {
                    lblTime.gameObject.SetActive(true);
                    RefreshLimitTime(Singleton<DungeonMgr>.Instance.CurDungeon.limitTime);
                }
                break;

            case DungeonType.GuildAltar:
                {
                    pauseButton.gameObject.SetActive(false);
                    lblTime.gameObject.SetActive(true);
                    lblGuildDamage.text = "0";
                    lblGuildDamage.gameObject.SetActive(true);
                }
                break;

            case DungeonType.MazeTower:
                {
                    lblTime.gameObject.SetActive(true);
                    lblTime.text = string.Empty;
                }
                break;
            case DungeonType.GuildBattle:   //公会PVE
                // Guild PVE reuses the world-boss end-fight button and countdown text, and also
                // shows a separate guild-war end timer.
                pauseButton.gameObject.SetActive(false);
                lblTime.gameObject.SetActive(true);
                lblGuildWarTime.gameObject.SetActive(true);
                btnOverFight.gameObject.SetActive(true);
                btnOverFight.enabled = false;
                lblOverFightTip.enabled = true;
                lblOverFightTip.text = PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit + GameMessage.GetLang("SceondsToLeaveFight");
                if (VersionMgr.Instance.europeandateformat)
                {
                    lblOverFightTip.text = PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit + " " + GameMessage.GetLang("SceondsToLeaveFight");
                }

                // Remaining guild-war time, floored at 15 seconds. A remaining time of 8 gives 15;
                // a remaining time of 120 gives 120. The cast assumes the current dungeon is a
                // GuildBattlePveDungeon.
                int limitTime = Mathf.Max(PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.GetRemainTime(), 15);  //至少15秒
                ((GuildBattlePveDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).totalWarTimeLimit = limitTime;
                // The dungeon limit becomes the smaller of the two. With a limit of 180 and 120
                // remaining, it becomes 120; with a limit of 90, it stays 90.
                Singleton<DungeonMgr>.Instance.CurDungeon.limitTime = (Singleton<DungeonMgr>.Instance.CurDungeon.limitTime > limitTime) ? limitTime : Singleton<DungeonMgr>.Instance.CurDungeon.limitTime; //中途加入的时间略少
                lblGuildWarTime.text = GameMessage.GetLang("GuildWarEndTime") + TimeUtil.SecondsToTime_Twe(limitTime);
                break;
            case DungeonType.GuildBattlePVP1:
            case DungeonType.GuildBattlePVP2:
                {
                    pauseButton.gameObject.SetActive(false);  //屏蔽暂停
                    lblTime.gameObject.SetActive(true);  //限时
                    //分数值
                    lblScore.gameObject.SetActive(true);  //积分
                    scoreGrowth.currentValue = 0;
                    scoreGrowth.targetValue = 0;
                    lblScore.text = "0";  //这是无意义的
                    lblScoreName.text = GameMessage.GetLang("TrailScore");  //积分
                }
                break;
            case DungeonType.SearchValue:
                pgsSearchValue.gameObject.SetActive(true);
                break;
        }

        // Record buttons start in the "start" state; RefreshButtonState hides both where recording
        // is not available.
        RefreshButtonState(true);
    }

    protected override void OnPreClose()  //关闭视图
    {
        // Undoes InitCombatWindow, OnPreOpen and OnOpen. BossDungeonStart is not removed here,
        // because BossDungeonBegin removes it itself when it fires.
        base.OnPreClose();

        WorldBossMgr.Instance.OnGetWorldBossDamageList -= RefreshWorldBossRank;
        // Drops any one-shot callbacks from ResetWindowView or ResetShade that never fired, so
        // they cannot run in a later battle.
        shade.onFinished.Clear();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateBossLifeBar);  //boss血量更新
        EventDelegate.Remove(WindowManager.Instance.onUpdate, GuideAutoBattle);  //新手引导自动战斗
        // OnUpdateWarning is added by OnChangeBattleWave and normally removes itself. It is
        // removed here as well in case the window closes before the banner time runs out.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, OnUpdateWarning);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateAutoSkill);

        Send.UnregisterMsg(SendType.RefreshPlayerView, OnCreatPlayerView);
        Send.UnregisterMsg(SendType.ChangeActiveSkill, OnChangeActiveSkill);  //变身更换技能
        Send.UnregisterMsg(SendType.ChangeToLeader, OnChangeToLeader);  //变身更换技能
        Send.UnregisterMsg(SendType.CancelLeader, OnCancelLeader);  //变身更换技能
        Send.UnregisterMsg(SendType.AutoBattle, OnAutoBattle);
        Send.UnregisterMsg(SendType.BattleStateChange, OnBattleStateChange);
        Send.UnregisterMsg(SendType.ShowAutoBattle, OnShowAutoBattle);
        Send.UnregisterMsg(SendType.RefreshReserve, OnRefreshReserveView);
        Send.UnregisterMsg(SendType.CreatMob, OnCreatMobView);
        Send.UnregisterMsg(SendType.HpChange, OnHPChangeView);
        Send.UnregisterMsg(SendType.EnergyChange, OnEnergyChangeView);
        Req.UnregisterMsg(ReqType.SkillSuccess, OnCastSkillView);
        Send.UnregisterMsg(SendType.CmdDie, OnDieRefresh);
        Send.UnregisterMsg(SendType.BossAppear, OnCncounterBoss);
        Send.UnregisterMsg(SendType.EndFight, OnEndFight);
        Send.UnregisterMsg(SendType.CancelSkillState, OnCancelSkilView);
        Send.UnregisterMsg(SendType.BattleGetGold, OnBattleGetGold);
        Send.UnregisterMsg(SendType.BattleScoreChange, OnBattleScoreChange);
        Send.UnregisterMsg(SendType.CmdBeControlled, OnActorControlled);
        Send.UnregisterMsg(SendType.CmdBeSilence, OnActorSlience);
        Send.UnregisterMsg(SendType.ChangeBattleTime, OnChangeBattleTime);  //限时副本离开时间
        Send.UnregisterMsg(SendType.ChangeGuildWarTime, OnChangeGuildWarTime);  //公会战秘境时间
        Send.UnregisterMsg(SendType.ChangeBattleWave, OnChangeBattleWave);  //怪物波数更新
        Send.UnregisterMsg(SendType.ChangeBattleCondition, OnChangeBattleCondition);
        Send.UnregisterMsg(SendType.ChangeWorldBossOverLimit, OnChangeWorldBossOverLimit);  //世界Boss达到最大伤害离开副本倒计时
        Send.UnregisterMsg(SendType.BeginCastSkill, OnBeginCastSkill);  //发送准备施放技能
        Send.UnregisterMsg(SendType.ChangeDamage, OnChangeDamage);  //工会伤害改变

        EventDelegate.Remove(Launch.OnClickReturn, OnEscape);

        Send.UnregisterMsg(SendType.ShowGuildBuff, OnShowGuildBuff);  //显示公会增幅标识
        Send.UnregisterMsg(SendType.ShowExtraSkillEffect, OnShowExtraSkillEffect);  //显示带入技能特效
        Send.UnregisterMsg(SendType.ChangeRemainHp, OnChangeRemainHp); //剩余hp

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ProtolType.Sc_Guild, Sc_Guild.S2CChatNotifyId, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ProtolType.Sc_Private, Sc_Private.S2CPrivateNotifyId, OnChatNotify);


        WinMsg.UnregisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
        WinMsg.UnregisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Saves the auto-battle and auto-skill choices for CheckAutoStart to restore in the next
        // battle. Dungeons that disallow auto battle do not overwrite the saved choice.
        if (IsCanAutoBattle())
        {
            Singleton<CombatMgr>.Instance.lastAutoBattle = isAutoBattle;
            Singleton<CombatMgr>.Instance.lastAutoSkill = autoCastSkillToggle.value;
        }
        // Clears the cooldown display, since the coroutine started by OnCastSkillView runs through
        // Launch and not through the window.
        EndSkillCD();  //重设技能按钮
    }
    /// <summary>
    /// ESC暂停响应
    /// </summary>
    public void OnEscape()
    {
        // The tutorial dungeon ignores the return key; every other type pauses.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.Teach)
        {
            PauseControl.PauseGame();
        }
    }

    /// <summary>
    /// Empty override, so the return action does nothing beyond what OnEscape handles.
    /// </summary>
    public override void OnReturn() { }
    #region 视图
    /// <summary>  技能初始化 复位   </summary>
    void ResetWindowView()
    {
        // Returns skill buttons, the auto-battle button and reserve portraits to their empty
        // state. It then queues one-shot callbacks on the shade fade and on the OpenFightWindow
        // close that start the battle for the current dungeon type. Finally it resets gold and the
        // boss bar, and queues DoOpen and ResetShade on the loading window's pre-close.
        for (int i = 0; i != skillView.Count; i++)  //初始化全部技能按钮
        {
            // A null skill takes the ClearGroup path in SetGroupValue, which also sets the group's
            // sid to 0.
            skillView[i].SetGroupValue(null, null);
            skillView[i].parent.SetActive(false);
        }
        // skillList maps actor sids to buttons. Clearing it stops sids from a previous battle from
        // receiving energy, hp or cooldown updates.
        skillList.Clear();  //初始化发起伤害者

        //自动战斗按钮
        autoCombat.gameObject.BeginTween();
        autoCombat.gameObject.ResetTween();
        autoCombat.gameObject.SetActive(true);
        // Playing forward, then resetting to the beginning and disabling the tween, leaves the
        // checkbox panel at its start pose without animating.
        autoCastSkillToggelTween.PlayForward();
        autoCastSkillToggelTween.ResetToBeginning();
        autoCastSkillToggelTween.enabled = false;

        // Shows the icon for the switched-off state; ToggleAutoBattle swaps it to the close icon
        // when auto battle turns on.
        RefIcon.SetSprite(autoCombat, PluginSingleton<GeneralDefine>.Instance.AutoBattleOpenIcon);  //未开启自动战斗 关闭自动战斗光效

        foreach (GameObject go in attackReserveGoList)  //默认不显示替补
        {
            go.SetActive(false);
        }

        // Queued for every dungeon type. The final true makes it one-shot, so the presenter
        // message is sent once when the shade finishes.
        EventDelegate.Add(shade.onFinished, () =>  //向视图加载表现器
        {
            WinMsg.SendMsg(WinMsgType.CombatWindow_ShowPresenter, Singleton<CombatMgr>.Instance.currentLevelID);
        }, true);
        // Chooses what starts the battle. Most types open the fight window when the shade
        // finishes, and then run a start action when that window closes.
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Normal:  //剧情副本 重启剧情
                // Normal dungeons restore the previous auto-battle state through CheckAutoStart
                // after the fight window closes.
                EventDelegate.Add(shade.onFinished, OpenFightWindow.Open, true);  //结束加载界面先刷新下自动战斗引导动画
                EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, CheckAutoStart, true);
                break;

            case DungeonType.BossDungeon:  //公会Boss
                // Boss dungeons wait for the BossDungeonStart message. BossDungeonBegin then opens
                // the fight window and unregisters itself, so it runs once.
                Send.RegisterMsg(SendType.BossDungeonStart, BossDungeonBegin);
                autoCombat.gameObject.SetActive(false);  //关闭自动战斗按钮显示
                break;
            case DungeonType.WorldBoss:  //世界Boss
                Send.RegisterMsg(SendType.BossDungeonStart, BossDungeonBegin);
                autoCombat.gameObject.SetActive(false);  //关闭自动战斗按钮显示
                // The world boss starts the dungeon directly when the shade finishes, with no
                // fight window.
                EventDelegate.Add(shade.onFinished, () =>
                    {
                        WorldBossDungeon _worldBossDungeon = (WorldBossDungeon)Singleton<DungeonMgr>.Instance.CurDungeon;
                        _worldBossDungeon.BossDungeonStart();  //旅行镜头结束后启动犯战斗
                    }, true);
                break;

            case DungeonType.TrailExp:  //限时副本
                // TrailExp opens the fight window and begins the dungeon's wait in the same
                // callback, then restores auto state on close.
                EventDelegate.Add(shade.onFinished, () =>
                    {
                        OpenFightWindow.Open();  //为普通关卡打开开始游戏界面
                        ((TrailExpDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).WaitStart();  //等待3秒后开始战斗
                    }, true);
                EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, CheckAutoStart, true);
                break;

            case DungeonType.Endless:
                {
                    EventDelegate.Add(shade.onFinished, () =>
                        {
                            OpenFightWindow.Open();  //为普通关卡打开开始游戏界面
                        }, true);
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, CheckAutoStart, true);

                    #region Champion mode in endless
                    {
                        // Endless shows all three reserve slots up front. OnRefreshReserveView
                        // later hides the slots that have no card.
                        for (int i = 0; i < attackReserveGoList.Count; i++)
                        {
                            attackReserveGoList[i].SetActive(true);
                        }
                    }
                    #endregion
                }
                break;

            case DungeonType.WorldTD:
                {
                    EventDelegate.Add(shade.onFinished, () =>
                        {
                            OpenFightWindow.Open();  //为普通关卡打开开始游戏界面
                        }, true);
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, CheckAutoStart, true);
                }
                break;
            case DungeonType.Teach:
                {
                    autoCombat.gameObject.SetActive(false);  //关闭自动战斗按钮显示
                    EventDelegate.Add(shade.onFinished, () =>
                        {
                            ((TeachDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).StartTourCamera();  //旅行镜头结束后启动犯战斗
                        }, true);
                }

                break;

            case DungeonType.ManualArena:  //格斗场
                {
                    // Manual arena broadcasts ManualArenaStart when the fight window closes and
                    // does not restore the saved auto-battle state.
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, () =>
                    {
                        Send.SendMsg(SendType.ManualArenaStart);
                    }, true);
                    EventDelegate.Add(shade.onFinished, () =>
                    {
                        OpenFightWindow.Open();  //为普通关卡打开开始游戏界面
                    }, true);

                    #region Champion mode in endless
                    {
                        for (int i = 0; i < attackReserveGoList.Count; i++)
                        {
                            attackReserveGoList[i].SetActive(true);
                        }
                    }
                    #endregion
                }
                break;

            case DungeonType.GoldHit:
            case DungeonType.SearchValue:
                EventDelegate.Add(shade.onFinished, OpenFightWindow.Open, true);  //结束加载界面先刷新下自动战斗引导动画
                break;

            case DungeonType.GuildAltar:
                {
                    EventDelegate.Add(shade.onFinished, OpenFightWindow.Open, true);  //结束加载界面先刷新下自动战斗引导动画
                    // The guild altar always fights automatically. ToggleAutoBattle flips the
                    // state, so it is called only when auto battle is off, and auto skill is then
                    // forced on.
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, () =>
                    {
                        Send.SendMsg(SendType.ManualArenaStart);
                        if (!isAutoBattle)
                        {
                            ToggleAutoBattle();
                        }
                        autoCastSkillToggle.value = true;
                    }, true);
                    #region Champion mode in endless
                    {
                        for (int i = 0; i < attackReserveGoList.Count; i++)
                        {
                            attackReserveGoList[i].SetActive(true);
                        }
                    }
                    #endregion
                }
                break;

            case DungeonType.MazeTower:
                {
                    // MazeTower goes straight to the dungeon's camera tour, with no fight window.
                    EventDelegate.Add(shade.onFinished, ((AttackTDDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).StartTourCamera, true);  //迷宫结束时首先进行镜头调度

                    #region Champion mode in endless
                    {
                        for (int i = 0; i < attackReserveGoList.Count; i++)
                        {
                            attackReserveGoList[i].SetActive(true);
                        }
                    }
                    #endregion
                }
                break;
            case DungeonType.GuildBattle:  //公会战PVE
                {
                    autoCombat.gameObject.SetActive(false);  //关闭自动战斗按钮显示
                    for (int i = 0; i < attackReserveGoList.Count; i++)
                    {
                        attackReserveGoList[i].SetActive(true);
                    }
                    EventDelegate.Add(shade.onFinished, OpenFightWindow.Open, true);  //结束加载界面先刷新下自动战斗引导动画

                    // Guild PVE starts through the dungeon's StartBattle when the fight window
                    // closes. The cast assumes a GuildBattlePveDungeon.
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, ((GuildBattlePveDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).StartBattle, true);
                }
                break;
            case DungeonType.GuildBattlePVP1:
            case DungeonType.GuildBattlePVP2:
                {
                    for (int i = 0; i < attackReserveGoList.Count; i++)
                    {
                        attackReserveGoList[i].SetActive(true);
                    }
                    EventDelegate.Add(shade.onFinished, OpenFightWindow.Open, true);  //结束加载界面先刷新下自动战斗引导动画
                    EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, ((GuildFinalPveOne)Singleton<DungeonMgr>.Instance.CurDungeon).StartBattle, true);

                }
                break;
            default:
                // Any other type only logs. Nothing but the presenter message is queued, so its
                // start must come from elsewhere.
                Debug.LogError("未操作的副本类型：" + Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType);
                break;
        }

        // Must be a number, because OnBattleGetGold parses this text as the running total.
        lblGold.text = "0";  //设置副本金币为0

        // Both run once when the loading window starts to close. DoOpen shows this window, and
        // ResetShade plays the fade whose finish triggers the callbacks queued above.
        EventDelegate.Add(LoadingWindow.instance.OnPreCloseCallBack, DoOpen, true);  //加载完成后等待动画开始结束
        EventDelegate.Add(LoadingWindow.instance.OnPreCloseCallBack, ResetShade, true);  //加载完成后等待动画开始结束
        // Full bar, fade at 1 and shade at 0 match UpdateBossLifeBar's rule that shade = 1 - fade.
        if (bossLifebar != null)
        {
            bossLifebar.SetActive(false);
            bossBlood.value = 1;
            bossBloodFade.value = 1;
            bossBloodShade.value = 0;
        }

    }

    public bool IsAutoCastSkill()
    {
        // The checkbox counts only in dungeons that allow auto battle; elsewhere auto cast always
        // reports false.
        if (IsCanAutoBattle())
        {
            return autoCastSkillToggle.value;
        }
        return false;
    }

    void CheckAutoStart()
    {
        // Restores the choices saved in OnClose. ToggleAutoBattle flips the state, so it is called
        // only on a mismatch; for example, saved true and current false toggles once.
        if (!PluginSingleton<VersionMgr>.Instance.openAutoBattle)
        {
            return;
        }

        // 满足自动战斗条件 在执行操作
        if (IsCanAutoBattle())
        {
            if (isAutoBattle != Singleton<CombatMgr>.Instance.lastAutoBattle)
            {
                ToggleAutoBattle();
            }
            autoCastSkillToggle.value = Singleton<CombatMgr>.Instance.lastAutoSkill;
        }
    }

    void ResetShade()
    {
        // Shows and plays the shade fade and hides it when done. Its finish also fires the start
        // callbacks that ResetWindowView queued on the same onFinished list.
        if (shade != null)
        {
            shade.gameObject.SetActive(true);
            shade.PlayForward();
            EventDelegate.Add(shade.onFinished, () =>
            {
                shade.gameObject.SetActive(false);
            }, true);
        }
    }

    /// <summary>  刷新boss血量到UI     </summary>
    void UpdateBossLifeBar()
    {
        // OnHPChangeView sets bossBlood straight to the new hp ratio. Each frame the fade bar
        // springs toward it, using unscaled time, to give a trailing drain, and the shade mirrors
        // it as 1 - fade. For example, blood 0.6 and fade 1 ease fade toward 0.6 while shade rises
        // toward 0.4.
        if (bossBloodFade != null)
        {
            bossBloodFade.value = NGUIMath.SpringLerp(bossBloodFade.value, bossBlood.value, 1, RealTime.deltaTime);
            bossBloodShade.value = 1 - bossBloodFade.value;
        }
    }

    /// <summary>  引导自动战斗     </summary>
    void GuideAutoBattle()
    {
        // Counts idle time in Normal dungeons while the player is not fighting, auto battle is
        // off, no guide step is active and reserve cards remain. After 2 seconds the circle hint
        // and the guide message are started once. When any condition fails, the timer and flag
        // reset.
        if (!inBattle && !isAutoBattle && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Normal && !Singleton<GameGuideMgr>.Instance.inGuideID && Singleton<GameGuideMgr>.Instance.ReserveCard.Count > 0)
        {
            waitTime += Time.deltaTime;
            if (waitTime >= 2f && !guideAutoBattle)
            {
                guideAutoBattle = true;
                UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", autoCombat.gameObject, true);
                WinMsg.SendMsg(WinMsgType.CombatWindow_AutoBattle_GuideOpen, autoCombat.gameObject);
            }
        }
        else
        {
            // The stop call targets the whole auto-battle button, which also carries the effect
            // started by ToggleAutoBattle, so it is skipped while auto battle is on.
            if (!isAutoBattle)
            {
                UIWidgetEffect.StopEffect(autoCombat.gameObject);
            }
            guideAutoBattle = false;
            waitTime = 0f;
        }
    }

    void UpdateAutoSkill()
    {
        // Auto cast is skipped unless the checkbox counts, the dungeon is not a world boss, the
        // battle has started and our side has units on the field.
        if (!instance.IsAutoCastSkill())
        {
            return;
        }

        // 世界boss不自动放技能
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.WorldBoss)
        {
            return;
        }

        // 系统战斗还未开始时不放技能
        if (!Singleton<DungeonMgr>.Instance.CurDungeon.IsStart())
        {
            return;
        }

        if (Singleton<ObjectControlMgr>.Instance.defendObjList.Count == 0)  //当前场上没有我方单位
        {
            return;
        }

        // Sweeps at most once per CheckDelay second. For example, a last check at 10.2 and a time
        // of 10.9 gives 0.7, so the sweep is skipped.
        if (Time.time - lastCheckTime < CheckDelay)
        {
            return;
        }

        lastCheckTime = Time.time;
        // Each slot tries to cast. The first one that succeeds sets skillCD through CastSkill, so
        // later slots in the same sweep return early there.
        for (int i = 0; i != skillView.Count; i++)
        {
            skillView[i].TryCastSkill();
        }
    }

    /// <summary>  技能旅行镜头后开启战斗     </summary>
    /// <param name="_objs"></param>
    void BossDungeonBegin(object[] _objs)
    {
        // Opens the fight window and unregisters itself, so a repeated BossDungeonStart message
        // does nothing.
        OpenFightWindow.Open();
        Send.UnregisterMsg(SendType.BossDungeonStart, BossDungeonBegin);  //清除添加的Callback
    }

    /// <summary>  重新生成角色视图集合     </summary>
    /// <param name="_objs"></param>
    void OnCreatPlayerView(object[] _objs)
    {
        // Payload is [sid, group id, CardInfo]. The world boss shows no hero buttons, group ids 4
        // and above have no slot, and only objects in the Player group get a button.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.WorldBoss)
        {//世界boss不显示英雄头像
            return;
        }
        int _sid = (int)_objs[0];
        int _gruopId = (int)_objs[1];
        if (_gruopId >= 4)
        {
            return;
        }
        CardInfo _card = (CardInfo)_objs[2];

        var _fightObj = ObjectControlMgr.Instance.GetObject(_sid);
        if (_fightObj.fightGroupType != FightGroupType.Player)
        {
            return;
        }

        // The group id picks the slot, so group 0 lands on Btn_Skill_4 as set up in
        // OnInitUIControlLogic.
        skillList[_sid] = skillView[_gruopId];  //按照序列排序技能图标
        // Uses the fight object's extra active skill when it is non-zero, otherwise the card's
        // active skill. A null card gives a null skill, which clears the slot.
        RefSkillInfo _skill = _card != null ? RefSkillInfo.GetRefSkillInfo(_fightObj.extraActiveSkillId != 0 ? _fightObj.extraActiveSkillId : _card.cardData.ActiveSkillID) : null;  //取出第一个英雄
        skillList[_sid].SetGroupValue(_skill, _card);
        // White undoes the black tint that OnDieRefresh applies to a fallen hero.
        skillList[_sid].heroIcon.color = Color.white;

        if (_gruopId == 0)  //队长sid为0
        {
            skillList[_sid].leaderSprite.gameObject.SetActive(true);  //队长位置序号为0 更新队长图标
        }

        // Once the window is open with change-leader on, the badge follows CombatMgr.leaderSid
        // rather than group 0.
        if (instance.hasOpen && PluginSingleton<VersionMgr>.Instance.openChangeLeader)
        {
            skillList[_sid].leaderSprite.gameObject.SetActive(Singleton<CombatMgr>.Instance.leaderSid == _sid);  //队长sid为0
        }

        skillList[_sid].SetClickSkill(_sid);  //设置技能图标对应sid
        // Asks the grid to reposition its buttons now that a hero has joined.
        skillGrid.repositionNow = true;  //英雄加入后立即刷新技能图标值
        ShowCurLeader();
    }

    void OnChangeActiveSkill(object[] _objs)
    {
        // Payload is [sid]. The skill is read again from the fight object, and the icon changes
        // only if that sid has a button.
        int _sid = (int)_objs[0];
        BaseFightObj _fightObj = ObjectControlMgr.Instance.GetObject(_sid);

        if (_fightObj == null)
        {
            return;
        }

        RefSkillInfo _skill = RefSkillInfo.GetRefSkillInfo(_fightObj.extraActiveSkillId != 0 ? _fightObj.extraActiveSkillId : _fightObj.activeSkillId);

        if (!skillList.ContainsKey(_sid))
            return;
        skillList[_sid].SetSkill(_skill);
    }

    void OnChangeToLeader(object[] _objs)
    {
        // Turns on the leader badge; ShowCurLeader then rebuilds the selection panel from the
        // badges.
        int _sid = (int)_objs[0];  //影响的英雄Sid
        if (skillList.ContainsKey(_sid))
        {
            skillList[_sid].leaderSprite.gameObject.SetActive(true);
        }

        ShowCurLeader();
    }

    void ShowCurLeader()
    {
        // Rebuilds the leader and follower lists from which buttons show a leader badge.
        // CombatMgr.leaderSid is set to 0 here, and the sid found in the loop goes only to
        // selectLeaderProxy.SetData.
        if (!VersionMgr.Instance.openChangeLeader)
        {
            return;
        }
        var _leader = new List<HeroControlGroup>(skillList.Values);
        var _follower = new List<int>();

        int _leaderSid = 0;
        Singleton<CombatMgr>.Instance.leaderSid = _leaderSid;
        for (int i = 0; i < _leader.Count; i++)
        {
            HeroControlGroup _heroControl = _leader[i];
            // A null group ends the whole refresh before SetData is called.
            if (_heroControl == null)
            {
                return;
            }
            // An active badge marks the leader. If several badges are active, the last one in the
            // loop wins.
            if (_heroControl.leaderSprite.gameObject.activeSelf)
            {
                _leaderSid = _heroControl.actorSid;
                continue;
            }
            _follower.Add(_heroControl.actorSid);
        }

        // With no followers, the panel slides back, and toggling it shows "noOtherHeroCanSelect"
        // after the first change.
        if (_follower.Count == 0)
        {//只有队长
            selectLeaderTween.PlayReverse();
            EventDelegate.Set(selectLeadertoggle.onChange, () =>
            {
                if (is_FirstInCome)
                {
                    is_FirstInCome = false;
                }
                else
                {
                    GameMessage.ShowMessage("noOtherHeroCanSelect");
                }
            });
        }
        else
        {
            // Background width is 600 less 150 for each follower short of 3. Two followers give
            // 450, one gives 300 and three give 600.
            sptBg.width = 600;
            int _widthUnit = 3;
            sptBg.width -= (_widthUnit - _follower.Count) * 150;

            // Unchecking slides the panel out, and checking slides it back.
            EventDelegate.Set(selectLeadertoggle.onChange, () =>
            {
                if (!selectLeadertoggle.value)
                {
                    selectLeaderTween.PlayForward();
                }
                else
                {
                    selectLeaderTween.PlayReverse();
                }
            });
        }

        selectLeaderProxy.SetData(_leaderSid, _follower);
    }

    void OnCancelLeader(object[] _objs)
    {
        // Payload is [sid]. Only the badge is hidden; the leader panel is rebuilt on the next
        // death or leader change.
        int _sid = (int)_objs[0];  //影响的英雄Sid
        if (skillList.ContainsKey(_sid))
        {
            skillList[_sid].leaderSprite.gameObject.SetActive(false);
        }
    }

    void OnShowAutoBattle(object[] _objs)
    {
        // Shows the auto-battle button again, for example after a dungeon type hid it in
        // ResetWindowView.
        autoCombat.gameObject.SetActive(true);  //战斗开始 显示自动战斗按钮
    }

    /// <summary>  自动战斗切换     </summary>
    /// <param name="_objs"></param>
    void OnAutoBattle(object[] _objs)
    {
        ToggleAutoBattle();
    }

    void OnBattleStateChange(object[] _objs)
    {
        // Payload is [bool]. GuideAutoBattle shows its hint only while this is false.
        inBattle = (bool)_objs[0];
    }

    /// <summary>  根据血量和是否已被推出战斗  重洗当前队列和继承者队列     </summary>
    /// <param name="_objs"></param>
    void OnRefreshReserveView(object[] _objs)
    {
        // Only dungeon types that show the reserve row are handled; the rest return at once.
        if (
            Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.Endless
            &&Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.ManualArena
            &&Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.GuildAltar
            &&Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.MazeTower
            &&Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.GuildBattle
            && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.GuildBattlePVP1
            && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.GuildBattlePVP2
            )
        {
            return;
        }
        // Payload is [List<CardInfo>], which must hold no more cards than the three reserve slots.
        List<CardInfo> _reserveIDs = (List<CardInfo>)_objs[0];  //后备英雄Sid列表

        // The first slots, up to the card count, get model portraits; the remaining slots are
        // blanked and hidden. For example, one reserve shows slot 0 and hides slots 1 and 2.
        for (int i = 0; i != _reserveIDs.Count; i++)
        {
            var _model = RefModel.GetModel(_reserveIDs[i].cardData.ModelID);
            RefIcon.SetSprite(attackReserveView[i], _model.GetIconID());
            attackReserveGoList[i].SetActive(true);
        }

        for (int i = _reserveIDs.Count; i != attackReserveView.Count; i++)
        {
            RefIcon.SetSprite(attackReserveView[i], string.Empty);
            attackReserveGoList[i].SetActive(false);
        }
    }

    /// <summary>  更新怒气条     </summary>
    /// <param name="_objs"></param>
    void OnEnergyChangeView(object[] _objs)
    {
        // Payload is [sid, float value, float max]. A value of 50 with a max of 100 gives 0.5;
        // reaching exactly 1 triggers the full-energy path in SetEnergyPercent.
        int _sid = (int)_objs[0];
        float _value = (float)_objs[1];
        float _maxValue = (float)_objs[2];
        if (skillList.ContainsKey(_sid))
        {
            skillList[_sid].SetEnergyPercent(_value / _maxValue);
        }
    }

    /// <summary>  更新血量     </summary>
    /// <param name="_objs"></param>
    void OnHPChangeView(object[] _objs)
    {
        // Payload is [sid, int value, int max]. The same message drives both the boss bar, when
        // the sid matches bossSid, and the hero button mapped to that sid.
        int _sid = (int)_objs[0];
        int _value = (int)_objs[1];
        int _maxValue = (int)_objs[2];
        if (_sid == bossSid && bossBlood != null)
        {
            if (DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.WorldBoss)
            {
                bossBlood.value = (float)_value / (float)_maxValue;
                // World boss hp is shown as a percent floored at 1. For example, 3 of 1000 gives
                // 0.3, which truncates to 0 and is shown as "1%".
                bossBloodValue.text = (Mathf.Max(1, (int)(_value / (float)_maxValue * 100))) + "%";
            }
            else
            {
                bossBlood.value = (float)_value / (float)_maxValue;
                bossBloodValue.text = string.Format("{0}/{1}", (int)_value, (int)_maxValue);
                if (DungeonMgr.Instance.CurDungeon is EndlessDungeon && ((EndlessDungeon)DungeonMgr.Instance.CurDungeon).entrance == TowerEntranceType.BlackMarket)  //是黑市则记录boss血量
                {
                    // For a tower entered from the black market, the boss hp is also saved on the
                    // dungeon as checkBossHp.
                    DungeonMgr.Instance.CurDungeon.checkBossHp = _value;
                }
            }
        }

        if (skillList.ContainsKey(_sid)) 
        {
            // Both ints are cast to float so the ratio is not an integer division.
            float _percent = (float)_value / (float)_maxValue;
            skillList[_sid].SetHpProgress(_percent);  //%
        }

    }

    /// <summary>  死亡后刷新技能图标     </summary>
    /// <param name="_objs"></param>
    void OnDieRefresh(object[] _objs)
    {
        // Payload is [sid]. Zeros the bars, blacks out the icon and removes the mapping, so later
        // messages for this sid are ignored; the leader panel is then rebuilt.
        int _sid = (int)_objs[0];
        if (skillList.ContainsKey(_sid))
        {
            skillList[_sid].SetCDPercent(0);
            skillList[_sid].SetHpProgress(0);
            skillList[_sid].SetEnergyPercent(0);

            skillList[_sid].leaderSprite.gameObject.SetActive(false);
            skillList[_sid].heroIcon.color = Color.black;
            skillList.Remove(_sid);
        }
        ShowCurLeader();
    }

    /// <summary>  金币获得 显示     </summary>
    /// <param name="_objs"></param>
    void OnBattleGetGold(object[] _objs)
    {
        int _value = (int)_objs[0];
        // The label text is the running total. For example, "120" with a value of 30 becomes
        // "150"; CombatMgr.curGold grows by the same amount.
        lblGold.text = (int.Parse(lblGold.text) + _value).ToString();
        Singleton<CombatMgr>.Instance.curGold += _value;
        // While a pulse is playing, gold is still counted, but the sound and a new pulse are
        // skipped, so rapid pickups give one pulse.
        if (isInGoldScale)
        {
            return;
        }

        SoundManager.instance.PlayGoldSound();  //获得金币音效

        isInGoldScale = true;
        TweenScale _scale = TweenScale.Begin(sptGoldIcon.gameObject, 0.1f, new Vector3(1.2f, 1.2f, 1.2f));
        EventDelegate.Add(_scale.onFinished, ReBackScale);
    }

    void ReBackScale()
    {
        // The second half of the pulse scales back to 1 and then clears isInGoldScale so the next
        // pickup can pulse again.
        TweenScale _scale = TweenScale.Begin(sptGoldIcon.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
        EventDelegate.Add(_scale.onFinished, () => { isInGoldScale = false; });
    }

    /// <summary>  播放boss动画遮罩     </summary>
    /// <param name="_objs"></param>
    void OnCncounterBoss(object[] _objs)
    {
        // Payload is [boss sid]. The bullet effect plays on every call, but the life bar is set up
        // only the first time, while it is still inactive.
        WinMsg.SendMsg(WinMsgType.CombatWindow_ShowBossComeBulletEffect,
            Singleton<CombatMgr>.Instance.currentLevelID,
            Singleton<CombatMgr>.Instance.bossRefID);

        if (bossLifebar != null && !NGUITools.GetActive(bossLifebar))
        {
            bossLifebar.SetActive(true);
            UINormalEffect.BeginEffect(this, "UI_Blood", bossBlood.gameObject, 0f, 0f, true);
            var _card = RefCard.GetCardData(Singleton<CombatMgr>.Instance.bossRefID);
            RefIcon.SetSprite(bossIcon, Singleton<CombatMgr>.Instance.bossRefID);
            // The level comes from CombatMgr.bossLevel, or from the card level when that is 0;
            // towerBossLevel overrides both at the end when it is positive.
            bossLevel.text = "Lv." + (Singleton<CombatMgr>.Instance.bossLevel == 0 ? (_card.CardLevel) : Singleton<CombatMgr>.Instance.bossLevel);
            bossName.text = _card.GetName();

            BaseFightObj _fightObj = ObjectControlMgr.Instance.GetObject((int)_objs[0]);
            // In a tower entered from the black market with the immunity flag on, the boss starts
            // at the carried-over hp whenever that value is non-zero.
            if (PluginSingleton<VersionMgr>.Instance.enActivityTowerBossImmunity &&
                Singleton<DungeonMgr>.Instance.CurDungeon is EndlessDungeon &&
                ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).entrance == TowerEntranceType.BlackMarket)  //是黑市则沿用boss剩余血量
            {
                if (Singleton<ActivityTowerMgr>.Instance.progressInfo.nextBossHp != 0)
                {
                    _fightObj.CurHP = Singleton<ActivityTowerMgr>.Instance.progressInfo.nextBossHp;
                }
            }
            if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.WorldBoss)
            {
                bossBloodValue.text = (Mathf.Max(1, (int)(_fightObj.CurHP / _fightObj.MaxHP * 100))) + "%";
            }
            else
            {
                bossBloodValue.text = string.Format("{0}/{1}", (int)_fightObj.CurHP, (int)_fightObj.MaxHP);
            }

            if (DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.BossDungeon)
            {
                // Boss dungeons open the boss fight window when the boss first appears.
                BossOpenFightWindow.Open();  //手册副本boss来临显示场景组建
            }

            if (Singleton<CombatMgr>.Instance.towerBossLevel > 0)
            {
                bossLevel.text = "Lv." + Singleton<CombatMgr>.Instance.towerBossLevel;
            }
        }
    }

    /// <summary>  加载BOSS图标     </summary>
    /// <param name="_objs"></param>
    void OnCreatMobView(object[] _objs)
    {
        // Payload index 3 is isBoss, and index 0 is the sid. If several bosses are created, the
        // last one's sid is the one OnHPChangeView sends to the boss bar.
        bool isBoss = (bool)_objs[3];
        if (isBoss)
        {
            bossSid = (int)_objs[0];
        }
    }

    void OnEndFight(object[] _objs)
    {
        DoClose();
    }

    #endregion

    #region 辅助功能

    /// <summary>  自动战斗按钮点击     </summary>
    void OnAutoCombat()
    {
        // Tutorial clicks are ignored; the listed types toggle. Unlike IsCanAutoBattle, Normal is
        // not checked against level progress here.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Teach)  //新手副本不能点击
        {
            return;
        }

        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Normal:
            case DungeonType.TrailExp:
            case DungeonType.Endless:
            case DungeonType.GoldHit:
            case DungeonType.ManualArena:
            case DungeonType.GuildAltar:
            case DungeonType.MazeTower:
            case DungeonType.GuildBattle:
            case DungeonType.GuildBattlePVP1:
            case DungeonType.GuildBattlePVP2:
            case DungeonType.SearchValue:
                ToggleAutoBattle();
                break;
            default:
                break;
        }


    }

    /// <summary>  改变自动ToggleButton按下动画     /// </summary>
    void ToggleAutoBattle()
    {
        // Each attacking object must have a PlayerAI for the cast below. Objects not casting an
        // active skill stop moving and drop their queued commands before the flip.
        foreach (BaseFightObj _fightObj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            if (_fightObj.fightGroupType == FightGroupType.Player 
                && _fightObj.InAttack 
                && _fightObj.IsActiveSkill(_fightObj.skillInfoMng.castSkillId))
            {
                Debug.LogError("正在放大招 取消会出事哦");
            }
            else//中断操作
            {
                if (_fightObj.InMove)
                {
                    _fightObj.InMove = false;  //中断角色移动 效果类似目标不可见的时候中断
                    Send.SendMsg(SendType.CmdStopMove, _fightObj.sid);
                }

                _fightObj.commandMng.Clear();
            }
            // Each object's autoSelect is flipped, and isAutoBattle takes the last flipped value.
            // With an empty list, isAutoBattle keeps its old value.
            isAutoBattle = ((PlayerAI)_fightObj.ai).autoSelect = !((PlayerAI)_fightObj.ai).autoSelect;  //所有玩家角色执行自动战斗切换
        }

        autoCombat.gameObject.BeginTween(isAutoBattle);  //自动战斗按钮动效
        if (isAutoBattle)
        {
            RefIcon.SetSprite(autoCombat, PluginSingleton<GeneralDefine>.Instance.AutoBattleCloseIcon);  //开启自动战斗 关闭自动战斗按钮
            UINormalEffect.BeginEffect(this, "UI_AutoCombat_1", autoCombat.gameObject, 0f, 0f, true);  //过载爆炸光效
            UIWidgetEffect.BeginEffect(this, "UI_AutoCombat_2", autoCombat.gameObject, true);  //持续漩涡光效
            // skillCD equals the full public cooldown only between CastSkill and the first tick of
            // OnCutDownTime. So switching auto battle on releases a pending cast's lock, but not a
            // countdown already in progress.
            if (skillCD == PluginSingleton<GeneralDefine>.Instance.SkillPublicCD)
            {
                EndSkillCD();
            }
        }
        else
        {
            UINormalEffect.BeginEffect(this, "UI_AutoCombat_1", autoCombat.gameObject, 0f, 0f, true);  //过载爆炸光效
            UIWidgetEffect.StopEffect(autoCombat.gameObject);
            RefIcon.SetSprite(autoCombat, PluginSingleton<GeneralDefine>.Instance.AutoBattleOpenIcon);  //关闭自动战斗
        }

        // Both types are treated as NormalDungeon. The guide arrow shows only when auto battle is
        // off and the player is not fighting.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Normal || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.TrailExp)  //自动战斗的同时清除引导动画
        {
            ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).ShowArrow(!isAutoBattle && !((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj.ai.inBattle);
        }

        // The checkbox panel is active only where auto battle is allowed. It slides in when auto
        // battle turns on; turning auto battle off also unchecks auto skill.
        NGUITools.SetActive(autoCastSkillToggelTween.gameObject, IsCanAutoBattle());
        if (isAutoBattle)
        {
            autoCastSkillToggelTween.PlayForward();
        }
        else
        {
            //关闭自动战斗后关闭自动技能checkbox
            autoCastSkillToggle.value = false;
            autoCastSkillToggelTween.PlayReverse();
        }

    }

    bool IsCanAutoBattle()
    {
        // With no current dungeon, auto battle is off.
        if (Singleton<DungeonMgr>.Instance.CurDungeon == null)
        {
            return false;
        }

        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Normal:
                {
                    // A Normal dungeon allows auto battle when the current level has a progress
                    // entry. With the VIP flag on, enough VIP level also allows it.
                    LevelProgressInfo _levelInfo = LevelMgr.Instance.GetLevelProgress(Singleton<CombatMgr>.Instance.currentLevelID);
                    // [ 非 vip可以有自动战斗] vip权限开关
                    if (PluginSingleton<VersionMgr>.Instance.vipopenautobattle)
                    {
                        return PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(PluginSingleton<GeneralDefine>.Instance.VipOpenAutoBattleLevel, false) || (null != _levelInfo);
                    }
                    // [ 与改成相反判断  非检查通过就认为副本已解锁  返回true自动战斗 ]
                    return null != _levelInfo;
                }
            case DungeonType.TrailExp:
            case DungeonType.Endless:
            case DungeonType.GoldHit:
            case DungeonType.ManualArena:
            case DungeonType.GuildAltar:
            case DungeonType.MazeTower:
            case DungeonType.GuildBattle:
            case DungeonType.GuildBattlePVP1:
            case DungeonType.GuildBattlePVP2:
            case DungeonType.SearchValue:
                // BossDungeon, WorldBoss, Teach, WorldTD and any other type fall to the default
                // case and return false.
                return true;
            default:
                return false;
        }
    }
    #endregion

    #region 技能
    /// <summary>  取消技能施放刷新     </summary>
    /// <param name="_objs"></param>
    void OnCancelSkilView(object[] _objs)
    {
        // Only a cast still at its full cooldown is released, meaning one cancelled before
        // OnCutDownTime started counting down.
        if (skillCD == PluginSingleton<GeneralDefine>.Instance.SkillPublicCD)
        {
            EndSkillCD();
        }
    }
    /// <summary> 释放技能后刷新技能视图 施法成功后进入该方法 每秒递减cd     </summary>
    /// <param name="_objs"></param>
    void OnCastSkillView(object[] _objs)
    {
        // Payload is [sid]. Only the sid recorded by CastSkill starts the countdown, and the
        // coroutine runs through Launch, outside this window.
        if (castSid == (int)_objs[0])
        {
            Launch.Coroutine(OnCutDownTime());  //技能CD
        }
    }

    void OnBeginCastSkill(object[] _objs)
    {
        // Swaps every button from the searching effect back to its cooldown sprite.
        foreach (int _sid in skillList.Keys)
        {
            skillList[_sid].searching.SetActive(false);
            skillList[_sid].skillCDSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>  角色眩晕状态     </summary>
    /// <param name="_objs"></param>
    void OnActorControlled(object[] _objs)
    {
        // Payload is [sid, bool]. While controlled, the button shows a full cooldown. When control
        // ends, it is cleared only if no public cooldown is running; otherwise the coroutine's
        // next tick sets it.
        int _sid = (int)_objs[0];
        bool _value = (bool)_objs[1];
        if (!skillList.ContainsKey(_sid))
        {
            return;
        }

        if (_value)
        {
            skillList[_sid].SetCDPercent(1);
        }
        else if (skillCD == 0)
        {
            skillList[_sid].SetCDPercent(0);
        }
    }
    /// <summary>  角色沉默状态     </summary>
    /// <param name="_objs"></param>
    void OnActorSlience(object[] _objs)
    {
        // Same rule as control: silence fills the cooldown, and ending silence clears it only when
        // skillCD is 0.
        int _sid = (int)_objs[0];
        bool _value = (bool)_objs[1];
        if (!skillList.ContainsKey(_sid))
        {
            return;
        }

        if (_value)
        {
            skillList[_sid].SetCDPercent(1);
        }
        else if (skillCD == 0)
        {
            skillList[_sid].SetCDPercent(0);
        }
    }

    /// <summary>  释放技能按钮点击     </summary>
    /// <param name="_obj"></param>
    public void CastSkill(int _sid, int _skillID)
    {
        // The public cooldown is shared, so one cast locks every button. The lock lasts until
        // SkillSuccess for this sid starts the countdown, or until a cancel or EndSkillCD clears
        // it.
        if (skillCD > 0)  // CD冷却中无法继续释放
        {
            return;
        }

        Req.SendMsg(ReqType.Skill, _sid, _skillID);  //发送释放技能消息
        castSid = _sid;

        skillCD = PluginSingleton<GeneralDefine>.Instance.SkillPublicCD;  //刷新公共CD时间
        foreach (int _setSid in skillList.Keys)  //更新所有技能图标cd值
        {
            // A fill of 1 leaves the searching object alone in SetCDPercent, so the searching
            // effect set on the next line stays visible.
            skillList[_setSid].SetCDPercent(1);
            skillList[_setSid].searching.SetActive(true);
            skillList[_setSid].skillCDSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>  倒计时     </summary>
    /// <returns></returns>
    IEnumerator OnCutDownTime()
    {
        // castSid is cleared first, so a repeated SkillSuccess for the same sid does not start a
        // second countdown.
        castSid = 0;
        skillCD = PluginSingleton<GeneralDefine>.Instance.SkillPublicCD;

        while (skillCD > 0)
        {
            // skillCD is in milliseconds. For example, with 3000 at 60 fps each frame removes
            // (int)16.67 = 16, so the countdown takes about 188 frames, and the fill is skillCD /
            // 3000.
            skillCD = skillCD -= (int)(1000 * Time.deltaTime);
            skillCD = Mathf.Max(0, skillCD);
            foreach (int _sid in skillList.Keys)  //更新所有技能图标cd值
            {
                skillList[_sid].SetCDPercent((float)skillCD / PluginSingleton<GeneralDefine>.Instance.SkillPublicCD);
            }

            // At 0, EndSkillCD clears the fills and castSid, and the loop then ends.
            if (skillCD <= 0)
            {
                EndSkillCD();  //技能CD时间到了 清除技能按钮loading
            }

            yield return null;
        }
    }

    /// <summary>  重设技能按钮     </summary>
    void EndSkillCD()
    {
        // Sets castSid and skillCD to 0 and empties every mapped button's cooldown fill.
        castSid = 0;
        skillCD = 0;
        foreach (int _sid in skillList.Keys)
        {
            skillList[_sid].SetCDPercent(0);
        }

    }

    /// <summary>  获取金币显示位置     </summary>
    public Vector3 GetGoldPos()
    {
        // World position of the gold label.
        return lblGold.gameObject.transform.position;
    }

    #endregion

    #region 各类型副本活动UI

    void RefreshLimitTime(int limitTime)
    {
        // Below 10 seconds the timer turns red and the flash is enabled; for example, 9 gives a
        // red label. Only ShowCtrl restores the colour and stops the flash.
        if (limitTime < 10)
        {
            timeAlphaTween.enabled = true;
            lblTime.color = Color.red;
        }
        lblTime.text = TimeUtil.SecondsToTime_Twe((double)limitTime);
    }

    /// <summary>  条件刷新（无双模式）     </summary>
    void RefreshCondition()
    {
        // The current dungeon must be an EndlessDungeon. Labels are hidden first, and one label is
        // then shown per condition, up to three.
        List<DungeonCondition> conditionList = ((EndlessDungeon)(Singleton<DungeonMgr>.Instance.CurDungeon)).conditionList;

        // Five conditions give 3 labels, and two conditions give 2.
        int length = conditionList.Count > MaxConditionShow ? MaxConditionShow : conditionList.Count;
        lblConditionOne.enabled = false;
        lblConditionTwo.enabled = false;
        lblConditionThree.enabled = false;

        UILabelEx[] conditionLables = new UILabelEx[] { lblConditionOne, lblConditionTwo, lblConditionThree };

        for (int i = 0; i < length; ++i)
        {
            DungeonCondition condition = conditionList[i];

            // A missing condition or reference leaves its label hidden.
            if (condition == null || condition.refCondition == null)
            {
                continue;
            }

            UILabelEx lblCondition = conditionLables[i];

            lblCondition.enabled = true;
            lblCondition.text = condition.refCondition.GetComment();

            // Colours follow the condition state. Any other state keeps the label's previous
            // colour.
            switch (condition.state)
            {
                case DungeonConditionState.Success:
                    lblCondition.color = Color.green;
                    break;
                case DungeonConditionState.InProgress:
                    lblCondition.color = Color.white;
                    break;
                case DungeonConditionState.Fail:
                    lblCondition.color = Color.red;
                    break;
            }
        }
    }

    /// <summary>  刷新输出排名（公会Boss）     </summary>
    void RefreshBossRank()
    {
        // Fills the rows from CombatMgr.bossDamage and takes the local player's entry out of that
        // shared list. Because i is not advanced after a removal, the next entry moves into the
        // same row.
        var _data = RefCard.GetCardData(Singleton<CombatMgr>.Instance.bossRefID);
        playerName.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;

        int i = 0;
        while (i < rankGroup.Length && i < Singleton<CombatMgr>.Instance.bossDamage.Count)
        {
            var damageInfo = Singleton<CombatMgr>.Instance.bossDamage[i];
            // For example, with [A, Me, B], Me sets rankValue to "1" and is removed. A shows as
            // rank 1 and B as rank 2, and the list is left holding two entries.
            if (damageInfo.playername.Equals(playerName.text))
            {
                rankValue.text = i.ToString();  //公会排名
                // The player's share is their damage divided by the boss's grown hp at its level,
                // shown with two decimals.
                percentDamage.text = (damageInfo.damage / _data.GetGrowHp(Singleton<CombatMgr>.Instance.bossLevel)).ToString("F2");
                Singleton<CombatMgr>.Instance.bossDamage.RemoveAt(i);
                continue;
            }

            rankGroup[i].SetGroupValue(Singleton<CombatMgr>.Instance.bossDamage[i], i + 1, _data.GetGrowHp(Singleton<CombatMgr>.Instance.bossLevel));
            ++i;
        }

        // Rows from the remaining entry count onward are cleared, which is why the list must be
        // read after the removal.
        for (int j = Singleton<CombatMgr>.Instance.bossDamage.Count; j < rankGroup.Length; j++)
        {
            rankGroup[j].SetGroupValue(null, 0, 0);  //其余的设置成空
        }
    }

    /// <summary>  刷新世界boss输出排行     </summary>
    void RefreshWorldBossRank()
    {
        // Clears all five rows first, then fills up to min(list count, 5) with ranks starting at
        // 1.
        var _data = RefCard.GetCardData(Singleton<CombatMgr>.Instance.bossRefID);
        float _maxHp = _data.GetGrowHp(Singleton<CombatMgr>.Instance.bossLevel);  //世界Boss无双份数

        playerName.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;  //玩家名字

        int groupMaxNum = rankGroup.Length;  //击杀排名容量
        int dataNum = WorldBossMgr.Instance.worldBossDamageList.Count;  //伤害输出数目
        int firstLoopEndIndex = Mathf.Min(dataNum, groupMaxNum);

        foreach (var item in rankGroup)
        {
            item.SetWorldBoss(null, 0, 0);
        }

        for (int i = 0; i < firstLoopEndIndex; i++)
        {
            rankGroup[i].SetWorldBoss(WorldBossMgr.Instance.worldBossDamageList[i], i + 1, _maxHp);
        }

        // Shown as a percent with two decimals. For example, 25000 damage against 1000000 hp gives
        // "2.50%".
        percentDamage.text = ((float)Singleton<WorldBossMgr>.Instance.totalDamage * 100 / _maxHp).ToString("F2") + "%";  //玩家世界Boss总伤害

        int _rank;  //我的排名
        try
        {
            // A rank that does not parse counts as 0, and ranks 0 or above 10 show the
            // out-of-ranking text.
            _rank = int.Parse(WorldBossMgr.Instance.rank);
        }
        catch
        {
            _rank = 0;
        }

        if (_rank <= 10 && _rank != 0)
        {
            rankValue.text = WorldBossMgr.Instance.rank + GameMessage.GetLang("Ming");
        }
        else
        {
            rankValue.text = GameMessage.GetLang("OutofTenRank");
        }

        // The slide is replayed on every refresh.
        tweenPos.PlayForward();  //刷新
    }

    /// <summary>  时限副本计时     </summary>
    /// <param name="_objs"></param>
    void OnChangeBattleTime(object[] _objs)
    {
        // Payload is [seconds left]; RefreshLimitTime formats the value and turns the label red
        // below 10.
        int _leaveTime = (int)_objs[0];
        RefreshLimitTime(_leaveTime);
    }

    void OnChangeGuildWarTime(object[] _objs)
    {
        // Payload is [seconds left] for the guild-war end timer.
        int _leaveTime = (int)_objs[0];
        lblGuildWarTime.text = GameMessage.GetLang("GuildWarEndTime") + TimeUtil.SecondsToTime_Twe(_leaveTime);
    }

    /// <summary>  刷新野怪波数     </summary>
    /// <param name="_objs"></param>
    void OnChangeBattleWave(object[] _objs)
    {
        // Only Endless dungeons of battle type Endless1 show waves.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.Endless)
        {
            return;
        }

        var _curDungeon = Singleton<DungeonMgr>.Instance.CurDungeon;
        if (_curDungeon.battleType != BattleType.Endless1)
        {
            return;
        }
        // Payload is [current wave, total waves], and the label reads, for example, "3/5".
        int _curWave = (int)_objs[0];
        int _totalWave = (int)_objs[1];

        lblWave.text = _curWave + "/" + _totalWave;

        // The first wave shows no banner.
        if (_curWave == 1)
        {
            return;
        }

        // The last wave shows the boss banner; other waves show the wave text.
        if (_curWave == _totalWave)
        {
            warningBoss.SetActive(true);
            warningWave.SetActive(false);
        }
        else
        {
            warningBoss.SetActive(false);
            warningWave.SetActive(true);
            // The wave number indexes TrailWaveNum directly, so wave 3 reads TrailWaveNum[3].
            lblWarning.text = GeneralDefine.Instance.TrailWaveNum[_curWave];
        }
        lblWarning.enabled = true;
        containWarning.gameObject.SetActive(true);
        containWarning.alpha = 0;  //刷新时为0
        // The banner fades in from alpha 0. OnUpdateWarning, added per frame below, hides its
        // label after WarningTime, 1.5 seconds.
        endWarningTime = Time.time + WarningTime;
        warningAlphaTween.enabled = true;
        warningAlphaTween.ResetToBeginning();
        warningAlphaTween.PlayForward();
        EventDelegate.Add(WindowManager.Instance.onUpdate, OnUpdateWarning);
    }

    /// <summary>  刷新无双条件     </summary>
    /// <param name="_objs"></param>
    void OnChangeBattleCondition(object[] _objs)
    {
        RefreshCondition();
    }

    void OnChangeWorldBossOverLimit(object[] _objs)
    {
        // Payload is [seconds]. The local waitTime hides the auto-battle field of the same name.
        // At 0 or below, the button is enabled and the tip is hidden.
        int waitTime = (int)_objs[0];

        btnOverFight.enabled = waitTime <= 0;
        lblOverFightTip.enabled = waitTime > 0;
        lblOverFightTip.text = waitTime + GameMessage.GetLang("SceondsToLeaveFight");
        if (VersionMgr.Instance.europeandateformat)
        {
            lblOverFightTip.text = waitTime + " " + GameMessage.GetLang("SceondsToLeaveFight");
        }
    }

    void OnUpdateWarning()
    {
        // After the banner time runs out, it stops the fade and hides the label, then removes
        // itself from the frame update.
        if (Time.time >= endWarningTime)
        {
            warningAlphaTween.enabled = false;
            lblWarning.enabled = false;

            EventDelegate.Remove(WindowManager.Instance.onUpdate, OnUpdateWarning);
        }
    }

    /// <summary>世界Boss结束挑战按钮点击 </summary>
    void OnOverFightClick()
    {
        // World boss and guild PVE each end through their own dungeon handler. Any other type only
        // logs.
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.WorldBoss:
                ((WorldBossDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).OverFightHandle();
                break;
            case DungeonType.GuildBattle:
                ((GuildBattlePveDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).OverFightHandle();
                break;
            default:
                Debug.LogError("未处理的类型:" + Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType);
                break;
        }

    }

    /// <summary>  伤害点数变化     </summary>
    /// <param name="_objs"></param>
    void OnBattleScoreChange(object[] _objs)
    {
        int _score = (int)_objs[0];
        // The growth component animates the label toward the new score.
        scoreGrowth.SetTarget(_score);
    }

    void OnChangeDamage(object[] _objs)
    {
        // Payload is [damage], written as a plain number.
        int _damage = (int)_objs[0];
        lblGuildDamage.text = _damage.ToString();
    }

    void OnShowGuildBuff(object[] _objs)
    {
        // Payload is [bool], which sets the guild buff label's visibility.
        bool isShow = (bool)_objs[0];
        lblGuildBuff.gameObject.SetActive(isShow);
    }

    /// <summary>显示增幅光效 </summary>
    /// <param name="_objs"></param>
    void OnShowExtraSkillEffect(object[] _objs)
    {
        // Payload is [sid, sid]. The effect plays on each sid that has a button, so the same sid
        // given twice plays it twice.
        int collectID = (int)_objs[0];
        int expID = (int)_objs[1];
        if (skillList.ContainsKey(collectID))
        {
            UINormalEffect.BeginEffect(this, "UI_HTJN_01", skillList[collectID].parent, 0f, 1f, true);
        }
        if (skillList.ContainsKey(expID))
        {
            UINormalEffect.BeginEffect(this, "UI_HTJN_01", skillList[expID].parent, 0f, 1f, true);
        }
    }

    /// <summary>  剩余hp显示     </summary>
    /// <param name="_objs"></param>
    void OnChangeRemainHp(object[] _objs)
    {
        var _value = (int)_objs[0];
        var _maxValue = (int)_objs[1];
        // The current value is wrapped in NGUI colour tags to show in yellow. The bar is value/max
        // floored at 0; for example, 30 of 120 gives 0.25.
        lblSearchValue.text = "[ffff00]" + _value + "[-]/" + _maxValue;
        pgsSearchValue.value = Mathf.Max(0, _value / (float)_maxValue);
    }

    void OnChatNotify(CrystalNetClient.NetworkPacket _msg)
    {
        // The packet is never read. Below the chat-opening level the badge is hidden; while the
        // chat window is open it is left as it is; otherwise it shows whenever new chats exist.
        if (!PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(RefGeneral.GetIntValue("ChatOpenLevel", 0), false))
        {
            lblChatNum.gameObject.SetActive(false);
            return;
        }
        if (ChatWindow.instance.hasOpen) return;
        lblChatNum.gameObject.SetActive(ChatMgr.Instance.GetNewChatCount() > 0);
    }

    void OnWindowOpen(params object[] _objs)
    {
        // Payload is [window]. The badge hides when the chat window is the one that opened.
        BaseWindow win = (BaseWindow)_objs[0];
        if (win == ChatWindow.instance)
        {
            lblChatNum.gameObject.SetActive(false);
        }
    }



    #endregion

    #region 对战回放

    void OnWeRecStartClick()
    {
        // Recording commands go to the platform manager; OnUpdateRecordState later swaps the
        // buttons.
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(WeRecCmd.Start);
    }

    void OnWeRecEndClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(WeRecCmd.Stop);
    }

    void RefreshButtonState(bool showStart)
    {
        // Both buttons are hidden when recording is closed or unsupported, or in the tutorial;
        // otherwise exactly one of the two is shown.
        if (VersionMgr.Instance.GetCloseWeRec() || !VersionMgr.Instance.supportWeRec || DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.Teach)
        {
            btnWeRecStart.gameObject.SetActive(false);
            btnWeRecEnd.gameObject.SetActive(false);
            return;
        }
        btnWeRecStart.gameObject.SetActive(showStart);
        btnWeRecEnd.gameObject.SetActive(!showStart);
    }

    void OnUpdateRecordState(params object[] _objs)
    {
        // While recording, the stop button is shown.
        RefreshButtonState(!VersionMgr.Instance.isRecording);
    }


    #endregion




}
