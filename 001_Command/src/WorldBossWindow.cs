/*
 * Drives the world boss screen. It binds the prefab's widgets once, and while open it subscribes
 * to WorldBossMgr events and protocol handlers. From the data WorldBossMgr holds, it redraws the
 * boss info, the player's damage, the damage ranking and the revive and buff controls. Opening
 * sends queries for boss info and the damage list; their replies arrive as events that call
 * RefreshBossValue and OnRefreshDamageRank, which request further lists. A per-second timer
 * recomputes the boss state through the CurrentState setter and updates countdowns, and a timed
 * damage list starts a per-frame player of hit pop-ups built from pooled slots. Every subscription
 * made in OnPreOpen is removed in OnPreClose.
 */
using System;
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

public partial class WorldBossWindow : BaseWindowWrapper<WorldBossWindow>
{
    /// <summary>
    /// Seconds counted by UpdateBySecond; it is never reset, so after a reopen the first periodic
    /// request can come before a full WorldBossUpdateTime has passed.
    /// </summary>
    private int reqBossDamageTime = 0;
    /// <summary>
    /// Backing state behind every visibility rule in RefreshControls; OnOpen writes it directly,
    /// skipping the setter, and then calls RefreshControls itself.
    /// </summary>
    private WorldBossState currentState;
    
    public WorldBossState CurrentState
    {
        get { return currentState; }

        set
        {
            // Controls are redrawn only when the state changes, so the once-per-second assignment
            // in RefreshTimer does no redraw while the state holds.
            if (currentState != value)
            {
                currentState = value;
                RefreshControls();
            }
        }
    }

    /// <summary> 上部分世界BOSS信息组件 </summary>
    public UILabelEx lbl_BossName;

    public UILabelEx lbl_BossLevel;
    public UISprite spt_Element;
    public UILabelEx lbl_NextTime;

    public UITexture avatar;
    public ModelPreview bossPreview;

    public UIProgressBarEx progress_bossHp;
    public UILabelEx lbl_OpenTime;
    public UILabelEx lbl_TomorrowBoss;

    /// <summary> 攻击按键 </summary>
    public UIButtonEx btn_Fight;

    /// <summary> 现在复活(秒复活) </summary>
    public UIButtonEx Btn_ReviveNow;

    public UILabelEx lbl_Time;
    public UILabelEx lbl_ReviveCost;

    public UISprite spt_FightNoOpen;
    public UISprite spt_FightEndTip;

    /// <summary> 是否自动战斗 </summary>
    public UILabelEx lbl_AutoFightTip;

    public UILabelEx lbl_DpsTip;
    public UIToggle tge_AutoEnter;
    public UIButton btnAutoEnter;

    /// <summary> 攻击时间 </summary>
    public UILabelEx lbl_AtkTime;

    /// <summary> 攻击数量（伤害总量） </summary>
    public UILabelEx lbl_AtkNum;

    /// <summary> 排名 </summary>
    public UILabelEx lbl_Rank;

    public UILabelEx lbl_KillerName;

    #region 伤害排行
    // 伤害排行榜
    public UITable table_DamageRank;
    public UIScrollViewEx scrollView;
    /// <summary>
    /// Hidden row that is cloned rankCount times at init to build the ranking rows.
    /// </summary>
    private GameObject damageRank_Template;
    /// <summary>
    /// Number of ranking rows; entries past this count in the manager's damage list are never
    /// shown.
    /// </summary>
    private int rankCount = 10;
    #endregion

    /// <summary> 世界BOSS规则 </summary>
    public UIButtonEx btn_Rule;
    public UIPanel panel;

    public UIButtonEx btn_Buff;
    public UILabelEx lbl_BuffCost;
    public UILabelEx lbl_HiBuff;
    private UIButtonEx btnRewardView;
    private UILabelEx lblRedTag;
    
    #region 指定英雄

    public BuffCardGroup specifiedDailyHero1 = new BuffCardGroup();
    public BuffCardGroup specifiedDailyHero2 = new BuffCardGroup();
    public BuffCardGroup specifiedDailyHero3 = new BuffCardGroup();
    public BuffCardGroup specifiedWeeklyHero = new BuffCardGroup();
    #endregion

    #region 伤害数字

    /// <summary>
    /// Number of pooled hit pop-up slots, read from config when the window object is created;
    /// hitBossList gets exactly this many at init, and OnClose indexes it up to this count.
    /// </summary>
    private int maxPlayer = RefGeneral.GetIntValue("MaxNumDisplay");
    public Transform gamePlayer;
    public GameObject acttion;
    /// <summary>
    /// Frame time summed since the last pop-up; compared with randomTime, which starts at 0 so the
    /// first frame after playback starts already shows an entry.
    /// </summary>
    private float playTime = 0;
    /// <summary>
    /// Next entry of the timed damage list to show, and also the slot index used for it.
    /// </summary>
    private int playCount = 0;
    private float randomTime = 0;
    /// <summary>
    /// Tweeners of the slot most recently started; reassigned for each pop-up.
    /// </summary>
    private UITweener[] tweens;
    #endregion

    // 世界boss聊天
    private UIButton chat;
    private UILabel chatButtonRedLabel;

    protected override void OnInitUIControlLogic()
    {
        //上部分世界BOSS信息组件
        GameObject container_Boss = uiPrefab.gameObject.transform.FindChild("Container_Boss").gameObject;


        // The chat button opens chat; its red tag starts hidden and empty, and OnWindowOpen hides
        // it again whenever the chat window opens.
        chat = uiPrefab.GetChildControl<UIButton>("Btn_Chat");
        EventDelegate.Set(chat.onClick, DefaultOpen.OpenChatWindow);
        chatButtonRedLabel = chat.gameObject.GetChildControl<UILabel>("Lbl_Tag");
        NGUITools.SetActive(chatButtonRedLabel.gameObject, false);
        chatButtonRedLabel.text = string.Empty;

        lbl_BossLevel = container_Boss.GetChildControl<UILabelEx>("Lbl_Level");
        lbl_BossName = container_Boss.GetChildControl<UILabelEx>("Lbl_BossName");
        lbl_TomorrowBoss = container_Boss.GetChildControl<UILabelEx>("Lbl_TomorrowBoss");
        lbl_TomorrowBoss.gameObject.SetActive(false);
        lbl_NextTime = container_Boss.GetChildControl<UILabelEx>("Lbl_NextTime");
        spt_Element = container_Boss.GetChildControl<UISprite>("Spt_Element");
        avatar = container_Boss.GetChildControl<UITexture>("Spt_BossAvater");
        progress_bossHp = container_Boss.GetChildControl<UIProgressBarEx>("UIPrg_BossHp");
        lbl_OpenTime = container_Boss.GetChildControl<UILabelEx>("Lbl_OpenTime");

        //攻击按键
        btn_Fight = uiPrefab.GetChildControl<UIButtonEx>("Btn_Fight");
        EventDelegate.Set(btn_Fight.onClick, Singleton<WorldBossMgr>.Instance.Send_FightWorldBoss);
        //现在复活(秒复活)
        Btn_ReviveNow = uiPrefab.GetChildControl<UIButtonEx>("Btn_ReviveNow");
        EventDelegate.Set(Btn_ReviveNow.onClick, OnRelive);
        lbl_Time = uiPrefab.GetChildControl<UILabelEx>("Btn_ReviveNow/Lbl_Time");
        lbl_ReviveCost = uiPrefab.GetChildControl<UILabelEx>("Btn_ReviveNow/Lbl_Cost");
        spt_FightNoOpen = uiPrefab.GetChildControl<UISprite>("Spt_FightNoOpen");
        spt_FightEndTip = uiPrefab.GetChildControl<UISprite>("Spt_FightcEndTip");

        // 是否自动战斗
        lbl_AutoFightTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_AutoFightTip");
        lbl_DpsTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_DpsTip");
        tge_AutoEnter = uiPrefab.GetChildControl<UIToggle>("Tge_AutoEnter");
        // The same Tge_AutoEnter object is bound both as a toggle and as a button: clicks run the
        // VIP check in OnAutoEnter, while value changes go to Tge_AutoEnterChange, which is set in
        // OnOpen.
        btnAutoEnter = uiPrefab.GetChildControl<UIButton>("Tge_AutoEnter");
        EventDelegate.Set(btnAutoEnter.onClick, OnAutoEnter);
        btnRewardView = uiPrefab.GetChildControl<UIButtonEx>("Btn_Reward");
        EventDelegate.Set(btnRewardView.onClick, OnViewReward);
        lblRedTag = uiPrefab.GetChildControl<UILabelEx>("Btn_Reward/Lbl_Tag");
        lblRedTag.text = string.Empty;

        #region 指定英雄

        GameObject obj = uiPrefab.GetChildControl<Transform>("Container_RecomendList/UISpr_R1").gameObject;
        specifiedDailyHero1.InitGroup(obj);
        obj = uiPrefab.transform.FindChild("Container_RecomendList/UISpr_R2").gameObject;
        specifiedDailyHero2.InitGroup(obj);
        obj = uiPrefab.transform.FindChild("Container_RecomendList/UISpr_R3").gameObject;
        specifiedDailyHero3.InitGroup(obj);
        obj = uiPrefab.transform.FindChild("Container_RecomendList/UISpr_Week").gameObject;
        specifiedWeeklyHero.InitGroup(obj);
        #endregion

        #region 输出榜

        //攻击时间
        lbl_AtkTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_AtkTime");
        NGUITools.SetActive(lbl_AtkTime.gameObject, false);
        //攻击数量（伤害总量）
        lbl_AtkNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_AtkNum");
        //排名
        lbl_Rank = uiPrefab.GetChildControl<UILabelEx>("Lbl_Rank");

        lbl_KillerName = uiPrefab.GetChildControl<UILabelEx>("UISv_Rank/Container_Killer/Lbl_KillerName");

        // 输出排行
        scrollView = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_Rank/Panel");
        damageRank_Template = uiPrefab.GetChildControl<Transform>("UISv_Rank/Panel/UIGrid/Prefab_RankTemp").gameObject;
        damageRank_Template.SetActive(false);
        table_DamageRank = uiPrefab.GetChildControl<UITable>("UISv_Rank/Panel/UIGrid");

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        subUIPanels.Add(panel);

        // Cleared before cloning so list positions match the rows just created;
        // OnRefreshDamageRank fills rows by the same index.
        damageList.Clear();
        for (int i = 0; i < rankCount; i++)
        {
            GameObject item = NGUITools.AddChild(table_DamageRank.gameObject, damageRank_Template);
            // "D" + 10 gives the format "D10", so row 3 is named "0000000003"; with Alphabetic
            // sorting below, the zero padding keeps rows in numeric order, where unpadded "10"
            // would sort before "2".
            item.name = i.ToString("D" + 10);
            item.SetActive(false);

            DamageRankGroup damageRank = new DamageRankGroup();
            damageRank.Init(item);

            damageList.Add(damageRank);
        }

        table_DamageRank.sorting = UITable.Sorting.Alphabetic;
        // After every reposition the scroll view snaps back to its start, so a refreshed ranking
        // is shown from the top.
        table_DamageRank.onReposition = this.scrollView.ResetPosition;
        table_DamageRank.repositionNow = true;

        #endregion


        #region 动画特效

        acttion = uiPrefab.gameObject.transform.FindChild("Acttion").gameObject;

        gamePlayer = acttion.GetChildControl<Transform>("Player");
        gamePlayer.gameObject.SetActive(false);

        subUIPanels.Add(acttion.GetComponent<UIPanel>());

        // Pop-up slots are cloned from the hidden Player template under the Acttion node;
        // EffectDamage and OnClose index this list by slot.
        hitBossList.Clear();
        for (int i = 0; i < maxPlayer; i++)
        {
            GameObject item = NGUITools.AddChild(acttion, gamePlayer.gameObject);
            item.name = i.ToString("D" + 10);
            item.SetActive(false);

            HitBossGroup hitBossGroup = new HitBossGroup();
            hitBossGroup.Init(item);

            hitBossList.Add(hitBossGroup);
        }

        #endregion


        btn_Buff = uiPrefab.GetChildControl<UIButtonEx>("Btn_Buff");
        EventDelegate.Set(btn_Buff.onClick, OnBtnBuffOnClick);
        lbl_BuffCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Buff/Lbl_Cost");
        lbl_HiBuff = uiPrefab.GetChildControl<UILabelEx>("Lbl_HiBuff");
        btn_Rule = uiPrefab.GetChildControl<UIButtonEx>("Btn_Rule");
        EventDelegate.Set(btn_Rule.onClick, BaseWindowWrapper<WroldBossRuleWindow>.Open);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.WorldBoss);

        #region Window Events

        Launch.TimerInSecond += RefreshTimer;
        Singleton<WorldBossMgr>.Instance.OnWorldBossInfoChange += RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnFightWorldBoss += RefreshCurrentAtkData;
        Singleton<WorldBossMgr>.Instance.OnGetWorldBossDamageList += OnRefreshDamageRank;
        Singleton<WorldBossMgr>.Instance.OnGetWorldBossTimeDamageList += OnRefreshPlayerInfo;
        Singleton<WorldBossMgr>.Instance.OnUpdateWorldBossStatus += RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnUpdatePlayerWorldBossStatus += RefreshPlayerAtkData;
        Singleton<WorldBossMgr>.Instance.OnInstantlyReviveAndFightBoss += RefreshCurrentAtkData;
        Singleton<WorldBossMgr>.Instance.OnWorldBossRefresh += RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnWorldBossWeeklyHeroRefresh += RefreshWeeklyRecommendHero;
        Singleton<WorldBossMgr>.Instance.OnWorldBossDailyHeroRefresh += RefreshDailyRecommendHero;
        Singleton<WorldBossMgr>.Instance.OnWorldBossInspiring += RefreshInspiringData;

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 33, S1621_WorldBossDamageRewardPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 34, S1622_GetWorldBossReward, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 35, S1623_GetRewardByOneKey, false);

        OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, UpdateBySecond);
        WinMsg.RegisterMsg(WinMsgType.UpdateWorldBossBuff, OnUpdateWorldBossBuff); 
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        #endregion

        #region Game Logic
        // Forces the next RefreshBossValue to rebuild the boss preview even for the same boss,
        // since OnClose destroyed the previous one.
        worldRefId = -1;
        // The replies arrive as the WorldBossMgr events subscribed above, so the subscriptions
        // must come before these requests.
        Singleton<WorldBossMgr>.Instance.Send_QueryWorldBossInfo();
        Singleton<WorldBossMgr>.Instance.Send_WorldBossDamageList();

        #endregion

        WinMsg.RegisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Singleton<WorldBossMgr>.Instance.recordWindowskey = string.Empty;
        tge_AutoEnter.value = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight;
        // Set replaces any handler left from an earlier open, so repeated opens don't stack calls
        // to Tge_AutoEnterChange.
        EventDelegate.Set(tge_AutoEnter.onChange, Tge_AutoEnterChange);
        // Assigned to the field, not the property, so the setter doesn't redraw; RefreshControls
        // below redraws once with the fresh state.
        currentState = Singleton<WorldBossMgr>.Instance.GetWorldBossState();

        RefreshInspiringData();
        RefreshControls();

        #region 运营海报
        BaseWindowWrapper<WallpaperInfoWindow>.instance.OnSetSwitch(true);
        // The wallpaper window is opened only if it isn't already open and has items to show;
        // OnClose switches it off and clears its list.
        if (!BaseWindowWrapper<WallpaperInfoWindow>.instance.hasOpen && BaseWindowWrapper<WallpaperInfoWindow>.instance.OnGetToShowCount() > 0)
        {
            BaseWindowWrapper<WallpaperInfoWindow>.Open();
        }
        #endregion

        #region 解锁动画
        UnlockFunctionMgr unlockMgr = PluginSingleton<UnlockFunctionMgr>.Instance;
        // Marks the world boss unlock as finished and broadcasts the unlock type's name so
        // listeners can react.
        unlockMgr.FinishUnlock(UnlockType.UnlockFunction_WorldBoss);
        WinMsg.SendMsg(WinMsgType.OnNewFunctionUnlock, UnlockType.UnlockFunction_WorldBoss.ToString());
        #endregion
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        #region CleadData

        Launch.TimerInSecond -= RefreshTimer;
        Singleton<WorldBossMgr>.Instance.OnWorldBossInfoChange -= RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnFightWorldBoss -= RefreshCurrentAtkData;
        Singleton<WorldBossMgr>.Instance.OnGetWorldBossDamageList -= OnRefreshDamageRank;
        Singleton<WorldBossMgr>.Instance.OnGetWorldBossTimeDamageList -= OnRefreshPlayerInfo;
        Singleton<WorldBossMgr>.Instance.OnUpdateWorldBossStatus -= RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnUpdatePlayerWorldBossStatus -= RefreshPlayerAtkData;
        Singleton<WorldBossMgr>.Instance.OnInstantlyReviveAndFightBoss -= RefreshCurrentAtkData;
        Singleton<WorldBossMgr>.Instance.OnWorldBossRefresh -= RefreshBossValue;
        Singleton<WorldBossMgr>.Instance.OnWorldBossWeeklyHeroRefresh -= RefreshWeeklyRecommendHero;
        Singleton<WorldBossMgr>.Instance.OnWorldBossDailyHeroRefresh -= RefreshDailyRecommendHero;
        Singleton<WorldBossMgr>.Instance.OnWorldBossInspiring -= RefreshInspiringData;

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 33, S1621_WorldBossDamageRewardPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 34, S1622_GetWorldBossReward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 35, S1623_GetRewardByOneKey);

        WinMsg.UnregisterMsg(WinMsgType.UpdateWorldBossBuff, OnUpdateWorldBossBuff); 
        OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);

        WinMsg.UnregisterMsg(WinMsgType.WindowOpen, OnWindowOpen);

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        #endregion
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Releases the boss preview bound to the avatar texture.
        ModelPreviewManager.Instance.DestroyModelPreview(bossPreview, avatar.gameObject, avatar);

        // 清除英雄模型
        for (int i = 0; i < maxPlayer; i++)
        {
            // Relies on hitBossList holding maxPlayer slots, as built in OnInitUIControlLogic.
            hitBossList[i].gamePlayer.SetActive(false);
        }

        // Hides any direct child of the Acttion node named Lbl_NormalTip.
        foreach (Transform tg in acttion.transform) //遍历查找Text组件
        {
            if (tg.name == "Lbl_NormalTip")
            {
                tg.gameObject.SetActive(false);
            }
        }

        // Stops the per-frame pop-up player that OnRefreshPlayerInfo registered.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, OnRefreshHitPlayerInfo);

        #region 运营海报
        BaseWindowWrapper<WallpaperInfoWindow>.instance.OnSetSwitch(false);
        BaseWindowWrapper<WallpaperInfoWindow>.instance.OnClearList();
        #endregion
    }

    private void DoReturn()
    {
        WindowManager.Instance.OpenRecordAndCloseAll(windowName);
    }
    /// <summary>
    /// refId of the boss whose preview is shown; -1 means none has been built since the window
    /// opened.
    /// </summary>
    int worldRefId = -1;
    public void RefreshBossValue()
    {
        var worldBossInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        // Nothing is drawn until both the info and its boss data have arrived.
        if (worldBossInfo == null || worldBossInfo.worldBossData == null)
            return;

        // This runs on several events, so the 3D preview is rebuilt only when the boss itself
        // changes.
        if (worldBossInfo.refId != worldRefId)
        {
            SetPreView(worldBossInfo);
            worldRefId = worldBossInfo.refId;
        }

        RefIcon.SetSprite(spt_Element, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(worldBossInfo.cardData.ElementID));
        lbl_BossLevel.text = "LV" + worldBossInfo.bossGrade;
        lbl_BossName.text = worldBossInfo.cardData.GetName();
        lbl_TomorrowBoss.text = GameMessage.GetLang("WorldBossTomorrowBoss", worldBossInfo.cardData.GetName());

        // The killer row is shown only once a killer name exists. The timed damage list is then
        // requested, and its reply triggers OnRefreshPlayerInfo and the hit pop-ups.
        if (String.IsNullOrEmpty(worldBossInfo.bossKiller))
        {
            lbl_KillerName.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            lbl_KillerName.transform.parent.gameObject.SetActive(true);
            lbl_KillerName.text = worldBossInfo.bossKiller;
            //请求协助击杀奖励
            Singleton<WorldBossMgr>.Instance.Send_C0709_WorldBossTimeDamageList();
        }
        lbl_OpenTime.text = GameMessage.GetLang("WorldBossBeginTime", worldBossInfo.beginTime.Hour, worldBossInfo.beginTime.Minute);

        // The setter redraws only on a state change, so RefreshControls at the end still runs to
        // keep revive seconds and the fight button current.
        CurrentState = Singleton<WorldBossMgr>.Instance.GetWorldBossState();
        RefreshDailyRecommendHero();
        RefreshWeeklyRecommendHero();

        RefreshPlayerAtkData();
        RefreshBossHP();
        RefreshControls();
    }

    public void RefreshBossHP()
    {
        var worldBossInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        // Bar value is current HP over the boss's grown max HP at its grade.
        float hp = worldBossInfo.bossHp / worldBossInfo.cardData.GetGrowHp(worldBossInfo.bossGrade);
        progress_bossHp.value = hp;
    }

    public void RefreshPlayerAtkData()
    {
        lbl_AtkTime.text = GameMessage.GetLang("WorldBossAtkTime", Singleton<WorldBossMgr>.Instance.challengeTimes);
        lbl_AtkNum.text = Singleton<WorldBossMgr>.Instance.totalDamage.ToString();
        lbl_DpsTip.text = GameMessage.GetLang("WorldBossFightInfo",Singleton<WorldBossMgr>.Instance.challengeTimes.ToString(), Singleton<WorldBossMgr>.Instance.currentDamage.ToString());
        RefreshInspiringData();
        // Requesting the damage list makes OnRefreshDamageRank redraw the ranking when the reply
        // arrives.
        Singleton<WorldBossMgr>.Instance.Send_WorldBossDamageList();
    }

    public void RefreshCurrentAtkData()
    {
        lbl_DpsTip.text = GameMessage.GetLang("WorldBossFightInfo", Singleton<WorldBossMgr>.Instance.challengeTimes.ToString(), Singleton<WorldBossMgr>.Instance.currentDamage.ToString());

        // The revive button is enabled once remaining revive seconds fall to REVIVETIME_CRYSTAL_CD
        // or below. With 25 s left and a constant of 20, time is 5 and the button stays disabled;
        // at 20 s left it becomes enabled.
        var time = Singleton<WorldBossMgr>.Instance.ReviveRemainSec - WorldBossMgr.REVIVETIME_CRYSTAL_CD;
        Btn_ReviveNow.isEnabled = time <= 0;

        if (PluginSingleton<VersionMgr>.Instance.enUiPriceShowByRefdata)
        {
            RefreshReviveCost();
        }
        RefreshBossHP();
        Singleton<WorldBossMgr>.Instance.Send_WorldBossDamageList();
    }

    public void RefreshDailyRecommendHero()
    {
        var worldBossInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        // Each daily slot gets its hero refId and that hero's damage multiple from the boss info.
        specifiedDailyHero1.SetData(worldBossInfo.dailyHeroRefId_1, worldBossInfo.dailyHeroDamageMultiple_1);
        specifiedDailyHero2.SetData(worldBossInfo.dailyHeroRefId_2, worldBossInfo.dailyHeroDamageMultiple_2);
        specifiedDailyHero3.SetData(worldBossInfo.dailyHeroRefId_3, worldBossInfo.dailyHeroDamageMultiple_3);
    }

    public void RefreshWeeklyRecommendHero()
    {
        var worldBossInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        specifiedWeeklyHero.SetData(worldBossInfo.weeklyHeroRefId, worldBossInfo.weeklyHeroDamageMultiple);
    }

    public void RefreshInspiringData()
    {
        // damagePercent is a fraction shown as a percentage, so 0.35 is passed as 35.
        lbl_HiBuff.text = GameMessage.GetLang("DamageBuff", Singleton<WorldBossMgr>.Instance.damagePercent * 100f);
        lbl_BuffCost.text = Singleton<WorldBossMgr>.Instance.nextInspiringCost.ToString();
    }

    private void OnWindowOpen(params object[] _objs)
    {
        // The first argument is the window that opened; only the chat window clears the chat red
        // tag.
        BaseWindow window = (BaseWindow)_objs[0];
        if (window == BaseWindowWrapper<ChatWindow>.instance)
        {
            NGUITools.SetActive(chatButtonRedLabel.gameObject, false);
        }
    }

    private void SetPreView(WorldBossInfo _worldBossInfo)
    {
        // The old preview is destroyed before the new one is created. Drag and click on the avatar
        // are forwarded only when creation returns a preview.
        ModelPreviewManager.Instance.DestroyModelPreview(bossPreview, avatar.gameObject, avatar);

        bossPreview = null;
        bossPreview = ModelPreviewManager.Instance.CreateModelPreview(_worldBossInfo.cardData,avatar,null
        ,false,false,false,null);
        if (bossPreview != null)
        {
            UIEventListener.Get(avatar.gameObject).onDrag = bossPreview.DragAvatar;
            UIEventListener.Get(avatar.gameObject).onClick = bossPreview.ClickAvatar;
        }
    }

    private void RefreshControls()
    {
        // Visibility by state: Open shows the HP bar and the auto toggle, and Space shows the
        // start time and the not-open sprite. Close shows the tomorrow label and the end sprite
        // and hides the level, the name and the next-time countdown.
        progress_bossHp.gameObject.SetActive(currentState == WorldBossState.Open);
        lbl_OpenTime.SetActive(currentState == WorldBossState.Space);
        lbl_NextTime.SetActive(currentState != WorldBossState.Close);

        lbl_BossLevel.gameObject.SetActive(currentState != WorldBossState.Close);
        lbl_BossName.gameObject.SetActive(currentState != WorldBossState.Close);
        lbl_TomorrowBoss.gameObject.SetActive(currentState == WorldBossState.Close);
        // The fight button appears only while Open, with auto-fight off and no revive wait
        // pending. The revive button below appears only while Open with a wait pending.
        btn_Fight.gameObject.SetActive(currentState == WorldBossState.Open && !tge_AutoEnter.value && Singleton<WorldBossMgr>.Instance.ReviveRemainSec == 0);
        lbl_AutoFightTip.SetActive(currentState == WorldBossState.Open && tge_AutoEnter.value);
        NGUITools.SetActive(tge_AutoEnter.gameObject, currentState == WorldBossState.Open);
        // The toggle stays visible while Open but is interactive only at a VIP level of at least
        // AutoFightWorldBossVipLimit.
        tge_AutoEnter.enabled = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel >= PluginSingleton<GeneralDefine>.Instance.AutoFightWorldBossVipLimit;
        
        NGUITools.SetActive(Btn_ReviveNow.gameObject, currentState == WorldBossState.Open && Singleton<WorldBossMgr>.Instance.ReviveRemainSec > 0);
        if (PluginSingleton<VersionMgr>.Instance.enUiPriceShowByRefdata)
        {
            RefreshReviveCost();
        }
        lbl_Time.text = Singleton<WorldBossMgr>.Instance.ReviveRemainSec.ToString();

        lbl_DpsTip.SetActive(currentState == WorldBossState.Open && tge_AutoEnter.value);
        spt_FightEndTip.gameObject.SetActive(currentState == WorldBossState.Close);
        spt_FightNoOpen.gameObject.SetActive(currentState == WorldBossState.Space);

        RefreshBtnBuff();

        // The reward red tag is shown whenever at least one damage reward can be fetched.
        lblRedTag.gameObject.SetActive(Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount() > 0);

    }

    private void RefreshBtnBuff()
    {
        // Inspiring is allowed before the fight and during it, while the damage bonus is below
        // 100%; a damagePercent of 1.0 disables the button.
        btn_Buff.isEnabled = (currentState == WorldBossState.Open || currentState == WorldBossState.Space)
                        && Singleton<WorldBossMgr>.Instance.damagePercent < 1;
    }

    void Tge_AutoEnterChange()
    {
        // The server is told first, then the local flag is updated, because RefreshTimer and
        // OnOpen read it. Controls are redrawn here only when auto entry is turned off.
        Singleton<WorldBossMgr>.Instance.Send_C0716_WorldBossAutoFight(tge_AutoEnter.value);
        PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight = tge_AutoEnter.value;
        if (tge_AutoEnter.value == true)
        {
        }
        else
        {
            RefreshControls();
        }
    }

    private void OnAutoEnter()
    {
        // A click runs PlayerInforMgr's VIP limit check against the auto-fight limit; toggling
        // itself is handled through onChange.
        PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(PluginSingleton<GeneralDefine>.Instance.AutoFightWorldBossVipLimit);
    }

    private void OnViewReward()
    {
        BaseWindowWrapper<WorldBossRewardWindow>.instance.OpenWnd(Singleton<WorldBossMgr>.Instance.worldBossInfo.worldBossData);
    }

    private void OnRelive()
    {
        // Crystals are checked only when a revive wait is pending; with no wait, Fight is called
        // without this check.
        if (Singleton<WorldBossMgr>.Instance.ReviveRemainSec > 0 && !Singleton<WorldBossMgr>.Instance.IsEnoughCrystal(false))
        {
            GameMessage.ShowMessage("CrystalNoEnough");
            return;
        }

        // The second argument is true when a wait is pending, asking for an instant revive. The
        // button is disabled when Fight returns true and re-enabled when it returns false.
        var result = Singleton<WorldBossMgr>.Instance.Fight(false, Singleton<WorldBossMgr>.Instance.ReviveRemainSec > 0/*是否是秒复活*/, false, false);
        Btn_ReviveNow.isEnabled = !result;

        if (PluginSingleton<VersionMgr>.Instance.enUiPriceShowByRefdata)
        {
            RefreshReviveCost();
        }
    }

    void RefreshTimer()
    {
        var worldBossInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
        // A refId of 0 means boss info hasn't loaded yet, so the tick is skipped.
        if (worldBossInfo.refId == 0)
        {
            return;
        }

        // Assigning through the property redraws controls when the state moves between Space, Open
        // and Close.
        CurrentState = Singleton<WorldBossMgr>.Instance.GetWorldBossState();
        switch (currentState)
        {
            case WorldBossState.Space:
                // The countdown to the start uses the server time held in the boss info and shows
                // the span's hour, minute and second parts.
                TimeSpan timeSpan = (worldBossInfo.beginTime - worldBossInfo.ServerTime);
                lbl_NextTime.text = GameMessage.GetLang("WorldBossBeginLeftTime", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                break;

            case WorldBossState.Open:
                TimeSpan timeSpan2 = (worldBossInfo.closeTime - worldBossInfo.ServerTime);
                lbl_NextTime.text = GameMessage.GetLang("WorldBossFightLeft", timeSpan2.Hours, timeSpan2.Minutes, timeSpan2.Seconds);

                lbl_Time.text = Singleton<WorldBossMgr>.Instance.ReviveRemainSec.ToString();

                var time = Singleton<WorldBossMgr>.Instance.ReviveRemainSec - WorldBossMgr.REVIVETIME_CRYSTAL_CD;
                Btn_ReviveNow.isEnabled = time <= 0;

                if (PluginSingleton<VersionMgr>.Instance.enUiPriceShowByRefdata)
                {
                    RefreshReviveCost();
                }
                // The tip appends the seconds left until instant revive becomes available, or
                // nothing once it is.
                string _time = time > 0 ? time.ToString() : string.Empty;
                lbl_AutoFightTip.text = GameMessage.GetLang("$Win_WorldBoss_AutoFightTip") + _time;
                // While the boss is alive, controls are redrawn every second so the revive and
                // fight buttons follow the countdown. This is skipped only when auto-fight is on
                // and no revive wait is pending.
                if (!worldBossInfo.isBossDead)
                {
                    if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.worldBossAutoFight)
                    {
                        if (Singleton<WorldBossMgr>.Instance.ReviveRemainSec == 0)
                        {
                        }
                        else
                        {
                            RefreshControls();
                        }
                    }
                    else
                    {
                        RefreshControls();
                    }
                }

                break;
        }
    }

    private void RefreshReviveCost()
    {
        // The price row is picked by how many instant revives have been used. The label turns
        // yellow when the player's crystals cover the price, red otherwise.
        RefCrystalPrice refCrystalPrice = RefCrystalPrice.GetRefCrystalPrice(Singleton<WorldBossMgr>.Instance.instantlyReviveTimes);
        lbl_ReviveCost.text = refCrystalPrice.WorldBossInstantlyMassRevivePrice.ToString();
        lbl_ReviveCost.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= refCrystalPrice.WorldBossInstantlyMassRevivePrice ? Color.yellow : Color.red;
    }

    // 刷新输出榜
    public void OnRefreshDamageRank()
    {
        // All rows are hidden first, so rows from a longer earlier list don't linger; entries
        // beyond the row count are dropped, and ranks are 1-based.
        for (int i = 0; i < damageList.Count; i++)
        {
            damageList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Singleton<WorldBossMgr>.Instance.worldBossDamageList.Count; i++)
        {
            WorldBossMgr.WorldBossDamageInfo worldBossDamageInfo = Singleton<WorldBossMgr>.Instance.worldBossDamageList[i];
            if (i < damageList.Count)
            {
                damageList[i].SetData(i + 1, worldBossDamageInfo.playerName, worldBossDamageInfo.damage);
                damageList[i].gameObject.SetActive(true);
            }
        }

        lbl_Rank.text = Singleton<WorldBossMgr>.Instance.rank.ToString();

        table_DamageRank.repositionNow = true;
    }

    public void OnRefreshPlayerInfo()
    {
        // Playback starts only for a non-empty list; playCount is reset so the new list plays from
        // its first entry.
        if (Singleton<WorldBossMgr>.Instance.worldBossTimeDamageList.Count > 0)
        {
            playCount = 0;
            EventDelegate.Add(WindowManager.Instance.onUpdate, OnRefreshHitPlayerInfo);
        }
    }

    public void OnRefreshHitPlayerInfo()
    {
        // The handler stays registered until OnClose removes it, so it returns early while the
        // window is closed.
        if (BaseWindowWrapper<WorldBossWindow>.instance.hasOpen == false)
        {
            return;
        }
        playTime += Time.deltaTime;
        if (playTime > randomTime)
        {
            playTime = 0;
            float timeMin = RefGeneral.GetFloatValue("DisplayTimeMin");
            float timeMax = RefGeneral.GetFloatValue("DisplayTimeMax");
            // After each pop-up the wait is re-drawn between DisplayTimeMin and DisplayTimeMax;
            // with 0.5 and 1.5, the next pop-up comes 0.5–1.5 s later.
            randomTime = UnityEngine.Random.Range(timeMin, timeMax);

            // Once every entry has been shown, playCount stops advancing and no more pop-ups
            // appear until the next list resets it.
            if (playCount < Singleton<WorldBossMgr>.Instance.worldBossTimeDamageList.Count)
            {
                // Random local positions for the slot's three waypoints, so each pop-up travels a
                // different path.
                hitBossList[playCount].pozOne.localPosition = new Vector3(UnityEngine.Random.Range(-90, 180), UnityEngine.Random.Range(-500, -450), 0);
                hitBossList[playCount].pozTwo.localPosition = new Vector3(UnityEngine.Random.Range(-120, 260), UnityEngine.Random.Range(-180, -240), 0);
                hitBossList[playCount].pozThree.localPosition = new Vector3(UnityEngine.Random.Range(0, 200), UnityEngine.Random.Range(-50, 20), 0);
                hitBossList[playCount].gamePlayer.SetActive(true);
                hitBossList[playCount].gamePlayer.ResetTween(true);
                hitBossList[playCount].gamePlayer.BeginTween(true);
                hitBossList[playCount].lbl_NormalTip.gameObject.SetActive(false);

                WorldBossMgr.WorldBossDamageInfo worldBossTimeDamageInfo = Singleton<WorldBossMgr>.Instance.worldBossTimeDamageList[playCount];
                hitBossList[playCount].SetData(worldBossTimeDamageInfo.icon, worldBossTimeDamageInfo.playerName, worldBossTimeDamageInfo.damage, worldBossTimeDamageInfo.isKiller);

                // Only Player1's tweeners in group 1 trigger the hit effect when they finish.
                tweens = hitBossList[playCount].gamePlayer.GetChildControl<Transform>("Player1").GetComponents<UITweener>();

                for (int i = 0; i < tweens.Length; i++)
                {
                    if (tweens[i].tweenGroup == 1)
                    {
                        // Copies the index so the lambda keeps this slot after playCount advances.
                        // The last argument true makes the callback one-shot, so reusing the slot
                        // doesn't stack callbacks.
                        int count = playCount;
                        EventDelegate.Add(tweens[i].onFinished, () => { EffectDamage(count); }, true);
                    }
                }
                playCount++;
            }

            // Wrapping at maxPlayer keeps the index inside hitBossList; when the list has more
            // entries than slots, playback restarts from the first entry.
            if (playCount >= maxPlayer)
            {
                playCount = 0;
            }
        }
    }

    private void EffectDamage(int _count)
    {
        // The knife-light effect is spawned at the slot's Poz_Effect and rotated about z by a
        // random angle between RotateAnglesMin and RotateAnglesMax from config.
        UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Knifelight", hitBossList[_count].poz_Effect.gameObject);
        //角度
        float rotateAnglesMin = RefGeneral.GetFloatValue("RotateAnglesMin");
        float rotateAnglesMax = RefGeneral.GetFloatValue("RotateAnglesMax");
        float rotateAngles = UnityEngine.Random.Range(rotateAnglesMin, rotateAnglesMax);
        effect.transform.Rotate(new Vector3(0, 0, rotateAngles));

        // The damage tip is shown, with the kill sprite only for the killer. Its tween is
        // restarted, and it is moved to the world position of Poz_Effect1.
        hitBossList[_count].lbl_NormalTip.gameObject.SetActive(true);
        if (hitBossList[_count].isKiller)
        {
            hitBossList[_count].spt_KillTip.gameObject.SetActive(true);
        }
        else
        {
            hitBossList[_count].spt_KillTip.gameObject.SetActive(false);
        }

        hitBossList[_count].lbl_NormalTip.gameObject.ResetTween(true);
        hitBossList[_count].lbl_NormalTip.gameObject.BeginTween(true);

        hitBossList[_count].lbl_NormalTip.transform.position = hitBossList[_count].poz_Damage.gameObject.transform.position;
    }

    /// <summary>
    /// 鼓舞点击
    /// </summary>
    public void OnBtnBuffOnClick()
    {
        var price = Singleton<WorldBossMgr>.Instance.nextInspiringCost;
        // The inspire request is sent only when the crystal check passes for the next price; the
        // UI updates later through OnWorldBossInspiring.
        if (ItemMgr.CheckItemCount(PrizeType.TypeCrystal, price))
        {
            Singleton<WorldBossMgr>.Instance.Send_WorldBossInspiring();
        }
    }

    /// <summary>
    /// 响应协助击杀奖励
    /// </summary>
    private void S1621_WorldBossDamageRewardPanel(NetworkPacket _msg)
    {
        // Each reward response recomputes the red tag from the manager's count of fetchable
        // rewards.
        lblRedTag.gameObject.SetActive((Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount() > 0));
    }

    private void S1622_GetWorldBossReward(NetworkPacket _msg)
    {
        lblRedTag.gameObject.SetActive((Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount() > 0));
    }

    private void S1623_GetRewardByOneKey(NetworkPacket _msg)
    {
        lblRedTag.gameObject.SetActive((Singleton<WorldBossMgr>.Instance.GetDamageRewardCanFetchCount() > 0));
    }

    private void UpdateBySecond(params object[] args)
    {
        // The counter advances every second in every state, but requests are sent only while Open.
        reqBossDamageTime++;

        if (currentState != WorldBossState.Open)
            return;

        // Both lists are refreshed every WorldBossUpdateTime seconds; with 5 that is at seconds 5,
        // 10, 15. The value must be non-zero, or the modulo throws DivideByZeroException.
        if (reqBossDamageTime % PluginSingleton<GeneralDefine>.Instance.WorldBossUpdateTime == 0)
        {
            Singleton<WorldBossMgr>.Instance.Send_WorldBossDamageList();
            Singleton<WorldBossMgr>.Instance.Send_C0709_WorldBossTimeDamageList();
        }

    }

    /// <summary>
    /// 同步鼓舞等级信息
    /// </summary>
    private void OnUpdateWorldBossBuff(params object[] args)
    {
        // A synced inspire level re-evaluates whether the buff button stays enabled.
        RefreshBtnBuff();
    }

}
