/*
 * Drives the preparation screen for the gold and experience trial levels: OpenWindow stores the
 * chosen trial type and level, and every refresh reads them together with the trial info held by
 * ChallengeMgr. OnPreOpen registers network handlers that redraw the screen when server replies
 * arrive, and OnPreClose removes them and clears the widgets. RefreshBaseUI finds the next score
 * threshold and its reward, then sizes the progress bar and its marker. After a fight started
 * here, it hands off to a chain of coroutines (ChangeProgressBar, then ChangeReward, then
 * ShowChangeReward) that animate from the old values to the new ones. Claiming score prizes and
 * sweeping each send a request and show a reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using c2g;

public class TrialReadyWindow : BaseWindowWrapper<TrialReadyWindow>
{
    #region UI Elements
    /// <summary>
    /// One weekly and three daily recommended-hero groups, filled from ChallengeMgr's trialHeroInfo
    /// in RefreshBaseUI.
    /// </summary>
    private BuffCardGroup weekRecommendHeroUI;
    private BuffCardGroup[] dayRecommendHeroUI = new BuffCardGroup[3];

    /// <summary>
    /// Four team slots indexed by battle position; RefreshHeroTeamUI indexes this array directly,
    /// so the player's total battle number must not exceed its length.
    /// </summary>
    private TrailHeroUI[] teamHeroUI = new TrailHeroUI[4];
    /// <summary>
    /// Wraps one team slot: a pooled card view, a background shown while the slot is empty, and a
    /// label shown while the slot is still locked.
    /// </summary>
    private class TrailHeroUI
    {
        private GameObject parent;
        private UISprite noHeroBgSprite;
        private UILabel openHeroLvLabel;
        private UITeamCardGroup heroView = new UITeamCardGroup();

        /// <summary>
        /// Looks up the slot's children by name and takes a card from the pool, placed under the
        /// slot object.
        /// </summary>
        public TrailHeroUI(GameObject _parent)
        {
            if (null == _parent)
            {
                Debug.LogError("TrialReadyWindowNew -> TrailHeroUI parent object is null");
                return;
            }
            parent = _parent;
            openHeroLvLabel = parent.GetChildControl<UILabel>("Lbl_OpenLevel");
            noHeroBgSprite = parent.GetChildControl<UISprite>("Spt_Bg");
            heroView.InitGroup(Singleton<CardPoolManager>.Instance.RequireCard(parent, true));
        }

        /// <summary>
        /// Shows the card and hides the empty background. _index is zero-based while the opening
        /// level is looked up one-based, so slot 0 asks for position 1. The lock label appears only
        /// while the team level is below that opening level.
        /// </summary>
        public void RefreshUI(int _index, CardInfo _cardInfo)
        {
            if (null == _cardInfo)
            {
                Debug.LogError("TrialReadyWindowNew -> RefreshUI _cardInfo is null");
                return;
            }
            NGUITools.SetActive(heroView.parent, true);
            heroView.SetCardGroupValue(_cardInfo);

            int openLevel = RefTeamexp.GetOpenBattleLevel(_index+1);
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel < openLevel)
            {
                openHeroLvLabel.text = GameMessage.GetLang("OpenPositionLevel", openLevel);
                NGUITools.SetActive(openHeroLvLabel.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(openHeroLvLabel.gameObject, false);
            }

            NGUITools.SetActive(noHeroBgSprite.gameObject, false);
        }

        /// <summary>
        /// Reverses RefreshUI: empties and hides the card, hides the lock label and shows the empty
        /// background again.
        /// </summary>
        public void ClearUI(){

            heroView.SetCardGroupValue(null);
            NGUITools.SetActive(heroView.parent, false);
            openHeroLvLabel.gameObject.SetActive(false);
            NGUITools.SetActive(noHeroBgSprite.gameObject, true);
        }
    }
    private UILabel curTeamStarNumLabel;
    private UILabel starAdditionLabel;
    private UIButton changeTeamMemberButton;
    private UIButton ruleButton;
    /// <summary>
    /// Black only until OnInitUIControlLogic captures the cost label's own colour, which
    /// RefreshBaseUI restores whenever energy covers the cost.
    /// </summary>
    private Color originCostLabelColor = Color.black;

    private UITexture avatar;
    private ModelPreview preview;
    private UILabel leftChallengeCntLabel;
    private UILabel challengeCostCurrency;
    private UIGrid girdButton;
    private UIButton startChallengeButton;
    //扫荡
    private UIButton btnSweep;
    # endregion

    private TrialLevelType currentTrailLevelType;
    private RefLevel currentRefLv;
    /// <summary>
    /// Stays 1 in this class; both the enter request and the sweep request send it.
    /// </summary>
    private int levelDiffculty=1;

    /// <summary>
    /// Normal draws the bar at its current value; StartChallenge sets Fighting so the next
    /// RefreshBaseUI animates from the saved old values, and that branch sets it back to Normal.
    /// </summary>
    private TrialStatus startStatus;

    private UIProgressBar trialProgress;
    private UISprite foreGround;
    private GameObject posEffect;

    /// <summary>
    /// Points at whichever of the two markers RefreshBaseUI chose last, so the coroutines resize
    /// the right one.
    /// </summary>
    private UISprite foreFollow;
    //前期 伤害小于一半  
    private UISprite foreFollowOne;
    private UILabel nextDamageOne;
    private UILabel nextGoldOne;
    //后期 伤害大于一半
    private UISprite foreFollowTwo;
    private UILabel nextDamageTwo;
    private UILabel nextGoldTwo;

    private UILabel cumulativeReward;
    private UISprite sptIconOne;
    private UISprite sptIconTwo;

    private UILabel lblOne1;
    private UILabel lblOne2;
    private UILabel lblTwo1;
    private UILabel lblTwo2;

    private UISprite sptMonty;

    private UIButton btnGet;
    private UILabel lblNum;
    private UILabel lblEnd;//已结束
    private UILabel lblMaxNum;

    /// <summary>
    /// Ids of score prizes whose server status is STATUS_FETCHED. It is rebuilt on every
    /// RefreshBaseUI, summed for the reward labels and sent by OnGetAllReward.
    /// </summary>
    private List<int> prizeIdList = new List<int>();

    /// <summary>
    /// Score of the last prize, the bar's full length; the bar value and the marker width are both
    /// fractions of it.
    /// </summary>
    private int maxPoint;
    private int curPoint;
    private int nextPoint;
    private int nextReward;
    /// <summary>
    /// Fraction nextPoint/maxPoint saved when a fight starts. ChangeProgressBar fires its crossing
    /// effect when the bar passes it, and ChangeReward grows the marker from it.
    /// </summary>
    private float tempPoint;
    /// <summary>
    /// Lets ChangeProgressBar play its crossing effect at most once per fight; StartChallenge sets
    /// it back to true.
    /// </summary>
    private bool isPlayed = true;
    private bool isEnd;
    private int previouDamage;
    private int previousReward;
    //前景偏移
    private int offset = 6;
    /// <summary>
    /// Does nothing for a trial type other than gold or experience, or for a null level. Both are
    /// stored before refreshing because every refresh method reads them, and the resource bar
    /// window is opened and recorded together with this one.
    /// </summary>
    public void OpenWindow(TrialLevelType _tLT, RefLevel _refLv)
    {
        if ((_tLT == TrialLevelType.GoldTrialLevel ||
             _tLT == TrialLevelType.ExpTrialLevel) &&
            null != _refLv)
        {
            PluginSingleton<ChallengeMgr>.Instance.Query_TrialInfo();

            currentTrailLevelType = _tLT;
            currentRefLv = _refLv;

            WindowManager.Instance.OpenAndRecordAllOpen<TrialReadyWindow>(TrialReadyWindow.instance, PlayerResourceBarWindow.instance);
            RefreshBaseUI();
            RefreshHeroTeamUI();
        }
    }

    /// <summary>
    /// Binds every widget by path once. Recommended groups use suffixes 1 to 3 in their names,
    /// while team slots use 0 to 3. The two markers share the same relative child paths, so
    /// identical lookups run under ForeFollow1 and ForeFollow2. ClearUI at the end needs the labels
    /// and team slots found above.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        // 本周推荐
        weekRecommendHeroUI = new BuffCardGroup();
        weekRecommendHeroUI.InitGroup(uiPrefab.GetChildControl<Transform>("Container_RecomendList/UISpr_Week").gameObject);
        // 每日推荐
        for (int i = 0; i < dayRecommendHeroUI.Length; i++)
        {
            string widthPath = string.Format("Container_RecomendList/UISpr_R{0}", i + 1);
            dayRecommendHeroUI[i] = new BuffCardGroup();
            dayRecommendHeroUI[i].InitGroup(uiPrefab.GetChildControl<Transform>(widthPath).gameObject);
        }
        // 我已上阵
        curTeamStarNumLabel = uiPrefab.GetChildControl<UILabel>("RoleList/Lbl_Star");
        starAdditionLabel = uiPrefab.GetChildControl<UILabel>("RoleList/Lbl_StarReward");
        for (int i = 0; i < teamHeroUI.Length; i++)
        {
            string widthPath = string.Format("RoleList/UISpr_Role_{0}", i);
            teamHeroUI[i] = new TrailHeroUI(uiPrefab.GetChildControl<Transform>(widthPath).gameObject);
        }
        changeTeamMemberButton = uiPrefab.GetChildControl<UIButton>("Btn_Replace");
        EventDelegate.Set(changeTeamMemberButton.onClick, DefaultOpen.OpenNormalTeamWindow);
        // 规则
        ruleButton = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(ruleButton.onClick, () =>
        {
            TrailRuleWindow.instance.OpenWindow(currentTrailLevelType);
        });
        // 当前怪物
        avatar = uiPrefab.GetChildControl<UITexture>("Contianer_EnemyInfo/Spt_BossAvater");
        leftChallengeCntLabel = uiPrefab.GetChildControl<UILabel>("Lbl_AtkTime");
        challengeCostCurrency = uiPrefab.GetChildControl<UILabel>("Lbl_PowerNum");
        // Captured here so the energy cost label can return to its own colour after being turned
        // red.
        originCostLabelColor = challengeCostCurrency.color;
        // 开始试炼
        girdButton = uiPrefab.GetChildControl<UIGrid>("Btn");
        startChallengeButton = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Fight");
        btnSweep = uiPrefab.GetChildControl<UIButton>("Btn/Btn_Sweep");
        EventDelegate.Set(startChallengeButton.onClick, StartChallenge);
        EventDelegate.Set(btnSweep.onClick, OnSweepClick);

        trialProgress = uiPrefab.GetChildControl<UIProgressBar>("Reward/UIPrg_Progress");
        foreGround = uiPrefab.GetChildControl<UISprite>("Reward/UIPrg_Progress/ForeGround");
        posEffect = uiPrefab.GetChildControl<Transform>("Reward/UIPrg_Progress/Pos_Effect").gameObject;

        //前期伤害低于一半 使用这个前景 伤害大于一半使用另一个
        foreFollowOne = trialProgress.gameObject.GetChildControl<UISprite>("ForeFollow1");
        nextDamageOne = foreFollowOne.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage");
        nextGoldOne = foreFollowOne.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_Money");
        sptIconOne = foreFollowOne.gameObject.GetChildControl<UISprite>("Spt_Bg/Lbl_Money/Spt_Icon");
        lblOne1 = foreFollowOne.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage/Lbl_Lbl1");
        lblOne2 = foreFollowOne.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage/Lbl_Lbl2");

        foreFollowTwo = trialProgress.gameObject.GetChildControl<UISprite>("ForeFollow2");
        nextDamageTwo = foreFollowTwo.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage");
        nextGoldTwo = foreFollowTwo.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_Money");
        sptIconTwo = foreFollowTwo.gameObject.GetChildControl<UISprite>("Spt_Bg/Lbl_Money/Spt_Icon");
        lblTwo1 = foreFollowTwo.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage/Lbl_Lbl1");
        lblTwo2 = foreFollowTwo.gameObject.GetChildControl<UILabel>("Spt_Bg/Lbl_NextDamage/Lbl_Lbl2");

        sptMonty = uiPrefab.gameObject.GetChildControl<UISprite>("Reward/Lbl_Reward1/Spt_Money");
        lblNum = uiPrefab.gameObject.GetChildControl<UILabel>("Reward/Lbl_Number");
        lblEnd = uiPrefab.gameObject.GetChildControl<UILabel>("Reward/Lbl_End");
        cumulativeReward = uiPrefab.GetChildControl<UILabel>("Reward/Lbl_Reward1");
        lblMaxNum = uiPrefab.GetChildControl<UILabel>("Reward/Lbl_MaxNumber");
        btnGet = uiPrefab.GetChildControl<UIButton>("Reward/Btn_Get");
        EventDelegate.Set(btnGet.onClick, OnGetAllReward);
        ClearUI();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Card, progress and hero-refresh replies redraw the screen, while prize and sweep replies
        // go to their own handlers; each pair registered here is unregistered with the same
        // numbers in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(3, 2, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 2, OnLevelProgressUpdate);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 83, OnPickUpTrialScorePrize);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 84, OnWeeklyDailyHeroRefresh);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 85, OnSweepTrialLevel);

        PlayerResourceBarWindow.instance.SwitchWindow(ToggleWindow.MAIN_UI);
        // The return hook is added on every open and removed in OnPreClose, so it is attached only
        // while the window is open.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        RefreshUI();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        WinMsg.SendMsg(WinMsgType.HIDE_RED_NORMAL_TEAM_WINDOW_SHOW_RESOURCE_BAR, "TrialReady");
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(3, 2, OnGetCardInfoResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 2, OnLevelProgressUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 83, OnPickUpTrialScorePrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 84, OnWeeklyDailyHeroRefresh);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 85, OnSweepTrialLevel);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        // Reset together with the widgets when the window closes.
        curPoint = 0;
        ClearUI();
    }

    /// <summary>
    /// Saves the current threshold, its reward and its fraction before any check, because after the
    /// fight RefreshBaseUI's Fighting branch starts the marker and labels from these old values.
    /// For example, nextPoint 500 with maxPoint 1000 gives tempPoint 0.5. The checks run in order:
    /// trial open, tries left, energy against the level cost, then the equipment limit; any failure
    /// returns without sending the enter request.
    /// </summary>
    private void StartChallenge()
    {
        startStatus = TrialStatus.Fighting;
        previouDamage = nextPoint;
        previousReward = nextReward;
        tempPoint = (float) nextPoint/maxPoint;
        isPlayed = true;
        TrialInfo info = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(currentTrailLevelType);
        //开启限制
        if (!info.open)
        {
            // A closed trial shows a tooltip whose callback runs OnReturn.
            SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("TrialLevelIsClosed"), OnReturn);
            return;
        }
        if (info.GetRemainTimes() <= 0)
        {
            GameMessage.ShowSystemNoticeEx("TodayNoChance");
            return;
        }
        // This method returns here without a message of its own when energy is short.
        if (!ItemMgr.CheckItemCount(PrizeType.Energy, currentRefLv.Energy,0))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit()) { return; }
        Singleton<CombatMgr>.Instance.Send_EnterTrialLevel(currentTrailLevelType,levelDiffculty);
    }

    //点击扫荡，收到扫荡奖励之后，开显示
    private void OnSweepClick()
    {
        //先判断有没有次数先
        TrialInfo info = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(currentTrailLevelType);
        //开启限制
        if (!info.open)
        {
            SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("TrialLevelIsClosed"), OnReturn);
            return;
        }
        if (info.GetRemainTimes() <= 0)
        {
            GameMessage.ShowSystemNoticeEx("TodayNoChance");
            return;
        }
        if (!ItemMgr.CheckItemCount(PrizeType.Energy, currentRefLv.Energy, 0))
        {
            return;
        }
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit()) { return; }
        // Runs the same checks as StartChallenge but leaves startStatus and the saved values
        // alone, so the bar is not animated; the result arrives in OnSweepTrialLevel.
        PluginSingleton<ChallengeMgr>.Instance.SendSweepTrialLevel((int)currentTrailLevelType, levelDiffculty);
    }

    /// <summary>
    /// Empties only the star labels, the team slots, and the tries and cost labels; the progress
    /// and reward widgets keep their values until RefreshBaseUI redraws them.
    /// </summary>
    private void ClearUI()
    {
        curTeamStarNumLabel.text = string.Empty;
        starAdditionLabel.text = string.Empty;
        for (int index = 0; index < teamHeroUI.Length; ++index)
        {
            teamHeroUI[index].ClearUI();
        }
        leftChallengeCntLabel.text = string.Empty;
        challengeCostCurrency.text = string.Empty;
    }

    void RefreshUI()
    {
        // Clears first so team slots without a card stay empty, because RefreshHeroTeamUI only
        // fills occupied positions.
        ClearUI();
        RefreshHeroTeamUI();
        RefreshBaseUI();
        RefreshButtonState();
    }

    /// <summary>
    /// The sweep button is shown only when the trial info reports a nonzero maxDamage, and that
    /// value, or 0 when the info is null, is written after the localized prefix. Setting
    /// repositionNow makes the grid lay out again, since hiding or showing the sweep button changes
    /// which of its children are active.
    /// </summary>
    private void RefreshButtonState()
    {
        TrialInfo trialInfo = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(currentTrailLevelType);

        int count = trialInfo != null ? trialInfo.maxDamage : 0;
        bool isShowButton = trialInfo != null && trialInfo.maxDamage != 0 ? true : false;
        btnSweep.gameObject.SetActive(isShowButton);
        lblMaxNum.text = RefLanguage.GetLang("TrialDailyMax") + count;      
        girdButton.repositionNow = true;
    }

    /// <summary>
    /// Returns early when the trial info or the recommended hero info is missing, which leaves
    /// every widget below as it was.
    /// </summary>
    private void RefreshBaseUI()
    {
        TrialInfo info = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(currentTrailLevelType);
        if (null == info)
        {
            Debug.LogError("TrialReadyWindowNew -> RefreshBaseUI info is null");
            return;
        }
        //本周推荐英雄
        if (null == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo) return;

        weekRecommendHeroUI.SetData(PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroRefId, PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroDmgMultiple);
        dayRecommendHeroUI[0].SetData(PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1, PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_1);
        dayRecommendHeroUI[1].SetData(PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2, PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_2);
        dayRecommendHeroUI[2].SetData(PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3, PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroDmgMultiple_3);

        if (currentRefLv.Monsters.Count>0)
        {
            RefCard refCard = RefCard.GetCardData(currentRefLv.Monsters[0]);
            if (refCard != null)
            {
                // The old preview is destroyed before a new one is built from the first monster of
                // the level, and the avatar's drag and click are routed to the new preview.
                ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.parent.gameObject, avatar);
                preview = ModelPreviewManager.Instance.CreateModelPreview(refCard, avatar, null, false);             
                UIEventListener.Get(avatar.gameObject).onDrag = preview.DragAvatar;
                UIEventListener.Get(avatar.gameObject).onClick = preview.ClickAvatar;

            }
        }
        leftChallengeCntLabel.text = string.Format(GameMessage.GetLang("$TrialAtkTime"), info.GetRemainTimes());
        // The cost turns red when the player's activity is below the level's energy cost, and
        // otherwise goes back to the captured colour.
        challengeCostCurrency.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.activity < currentRefLv.Energy ? Color.red : originCostLabelColor;
        challengeCostCurrency.text = currentRefLv.Energy.ToString();


        //伤害进度条

        curPoint = info.totalScore;
        List<RefTrialScoreRankPrize> prizeList =
        new List<RefTrialScoreRankPrize>(RefTrialScoreRankPrize.trialScoreRankPrize.Values); //全部奖励


        // prizeStatusList is read at the same index as prizeList, so both must list the prizes in
        // the same order, and the status list must be at least as long.
        prizeIdList.Clear();
        for (int i = 0; i < prizeList.Count; i++)
        {
            FetchStatus fetStatus = (FetchStatus)info.prizeStatusList[i];
            if (fetStatus == FetchStatus.STATUS_FETCHED)
            {
                prizeIdList.Add(prizeList[i].ID);
            }
        }

        // Relies on prizeList rising in score, with the last entry the highest. Example with gold
        // scores 100, 500 and 1000 and a total of 300: at i=0 neither test holds; at i=1, 300<500,
        // so nextPoint is 500, maxPoint is 1000 and nextReward is the second prize's gold. A total
        // of 1200 meets the first test at i=0, so nextPoint and maxPoint are both 1000.
        for (int i = 0; i < prizeList.Count; i++)
        {
            if (currentTrailLevelType == TrialLevelType.GoldTrialLevel)
            {
                if (info.totalScore >= prizeList[prizeList.Count-1].GoldScore)
                {
                    nextPoint = prizeList[prizeList.Count-1].GoldScore;
                    maxPoint = prizeList[prizeList.Count-1].GoldScore;
                    nextReward = prizeList[prizeList.Count-1].Gold;
                    break;
                }
                else if (info.totalScore < prizeList[i].GoldScore)
                {
                    nextPoint = prizeList[i].GoldScore;
                    maxPoint = prizeList[prizeList.Count-1].GoldScore;
                    nextReward = prizeList[i].Gold;
                    break;
                }
            }
            else
            {
                if (info.totalScore >= prizeList[prizeList.Count-1].ExpScore)
                {
                    nextPoint = prizeList[prizeList.Count-1].ExpScore;
                    maxPoint = prizeList[prizeList.Count-1].ExpScore;
                    nextReward = prizeList[prizeList.Count-1].Exp;
                    break;
                }
                else if (info.totalScore < prizeList[i].ExpScore)
                {
                    nextPoint = prizeList[i].ExpScore;
                    maxPoint = prizeList[prizeList.Count-1].ExpScore;
                    nextReward = prizeList[i].Exp;
                    break;
                }
            }
        }

        // The claim button is enabled only while there is at least one id to send.
        btnGet.isEnabled = prizeIdList.Count > 0;
        RefreshReward(currentTrailLevelType, prizeIdList);

        // Read from the bar before this refresh changes it, so it reflects the previous draw; the
        // Fighting branch uses it to decide whether to animate.
        isEnd = trialProgress.value >= 1 ? true : false;

        //预览界面进度条
        lblEnd.gameObject.SetActive(false);
        // Integer half of maxPoint picks the marker: with maxPoint 1000 the half is 500, so a
        // nextPoint of 400 uses ForeFollow1 and 500 uses ForeFollow2. Once the bar has ended, the
        // markers' visibility is left as the end state set it.
        if (nextPoint < maxPoint / 2)
        {
            //已经运行完成走进度条动画不用修改前景
            if (!isEnd)
            {
                foreFollowOne.gameObject.SetActive(true);
                foreFollowTwo.gameObject.SetActive(false);
            }
            foreFollow = foreFollowOne;
            nextDamageOne.text = string.Format("{0}", nextPoint);
            nextGoldOne.text = string.Format("{0}", nextReward);
            RefIcon.SetSprite(sptIconOne, "Gold");

            if (currentTrailLevelType == TrialLevelType.GoldTrialLevel)
            {
                RefIcon.SetSprite(sptIconOne, "Gold");
                lblOne1.gameObject.SetActive(false);
                lblOne2.gameObject.SetActive(true);
            }
            else
            {
                RefIcon.SetSprite(sptIconOne, "ExpDust2");
                lblOne1.gameObject.SetActive(true);
                lblOne2.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!isEnd)
            {
                foreFollowOne.gameObject.SetActive(false);
                foreFollowTwo.gameObject.SetActive(true);
            }
            foreFollow = foreFollowTwo;
            nextDamageTwo.text = string.Format("{0}", nextPoint);
            nextGoldTwo.text = string.Format("{0}", nextReward);

            if (currentTrailLevelType == TrialLevelType.GoldTrialLevel)
            {
                RefIcon.SetSprite(sptIconTwo, "Gold");
                lblTwo1.gameObject.SetActive(false);
                lblTwo2.gameObject.SetActive(true);
            }
            else
            {
                RefIcon.SetSprite(sptIconTwo, "ExpDust2");
                lblTwo1.gameObject.SetActive(true);
                lblTwo2.gameObject.SetActive(false);
            }
        }

        //正常加载展示
        if (startStatus == TrialStatus.Normal)
        {
            // Example: curPoint 300 and maxPoint 1000 give a bar value of 0.3; with nextPoint 500
            // and a foreground 400 wide, the marker width is (int)(0.5*400)+6 = 206.
            trialProgress.value = (float)curPoint / maxPoint;
            foreFollow.width = (int)((float)nextPoint / maxPoint * foreGround.width) + offset;
            if (trialProgress.value >= 1f)
            {
                isEnd = true;
                if (btnGet.isEnabled)
                {
                    // A full bar centres the looping effect when there are prizes to claim, stops
                    // it when there are none, and swaps both markers for the end label.
                    posEffect.transform.localPosition = new Vector3(foreGround.width * 0.5f, 0, 0);
                    UINormalEffect.BeginEffect(this, "UI_Trial_3", posEffect, 0f, 10000f, true);
                }
                else
                {
                    UINormalEffect.StopEffect(posEffect);
                }

                foreFollowOne.gameObject.SetActive(false);
                foreFollowTwo.gameObject.SetActive(false);
                lblEnd.gameObject.SetActive(true);
            }
        }

        //点击进入试炼的
        if (startStatus == TrialStatus.Fighting)
        {
            // Labels and marker first show the values saved in StartChallenge, so the animation
            // can move from them. Example: a previous damage of 500 of 1000 with a foreground 400
            // wide gives a width of 206.
            nextDamageOne.text = string.Format("{0}", previouDamage);
            nextGoldOne.text = string.Format("{0}", previousReward);
            nextDamageTwo.text = string.Format("{0}", previouDamage);
            nextGoldTwo.text = string.Format("{0}", previousReward);
            foreFollow.width = (int)((float)previouDamage / maxPoint * foreGround.width) + offset;
            // Animates only if the bar had not already ended; otherwise it jumps to the end state.
            if (!isEnd)
                CoDelegator.Coroutine(ChangeProgressBar());
            else
            {
                if (btnGet.isEnabled)
                {
                    posEffect.transform.localPosition = new Vector3(foreGround.width * 0.5f, 0, 0);
                    UINormalEffect.BeginEffect(this, "UI_Trial_3", posEffect, 0f, 10000f, true);
                }

                foreFollowOne.gameObject.SetActive(false);
                foreFollowTwo.gameObject.SetActive(false);
                lblEnd.gameObject.SetActive(true);
            }
            // Reset here, so only the first refresh after a fight animates.
            startStatus = TrialStatus.Normal;
        }

    }

    /// <summary>
    /// Sums gold and exp over the given prize ids and writes the sum for the current type. It stops
    /// at the first unknown id and leaves the labels unchanged. An empty list writes 0. The number
    /// label shows curPoint in a damage text for gold and in a score text for experience.
    /// </summary>
    public void RefreshReward(TrialLevelType _trialLvType,List<int> _scoreIdList)
    {
        if (_trialLvType != TrialLevelType.ExpTrialLevel &&
            _trialLvType != TrialLevelType.GoldTrialLevel)
        {
            return;
        }

        int tempGold = 0;
        int tempExp = 0;
        for (int i = 0; i < _scoreIdList.Count; i++)
        {
            RefTrialScoreRankPrize scorePrize = RefTrialScoreRankPrize.GetScoreRewardId(_scoreIdList[i]);
            if (scorePrize == null)
            {
                return;
            }
            tempGold += scorePrize.Gold;
            tempExp += scorePrize.Exp;
        }
          
        if (_trialLvType == TrialLevelType.GoldTrialLevel)
        {
            cumulativeReward.text = string.Format("{0}", tempGold);
            RefIcon.SetSprite(sptMonty, "Gold");
            lblNum.text = GameMessage.GetLang("$TrialReady_Damage", curPoint);
        }
        else
        {
            cumulativeReward.text = string.Format("{0}", tempExp);
            RefIcon.SetSprite(sptMonty, "ExpDust2");
            lblNum.text = GameMessage.GetLang("$TrialReady_Integral", curPoint);
        }
        
    }

    /// <summary>
    /// Sums the same prizes as RefreshReward and shows the popup before sending the claim. An
    /// unknown id returns before anything is shown or sent. The button is disabled so the claim
    /// cannot be sent twice; the reply reaches OnPickUpTrialScorePrize, which rebuilds the list.
    /// </summary>
    private void OnGetAllReward()
    {
        if (prizeIdList.Count == 0)
        {
            return;
        }

        int tempGold = 0;
        int tempExp = 0;
        for (int i = 0; i < prizeIdList.Count; i++)
        {
            RefTrialScoreRankPrize scorePrize = RefTrialScoreRankPrize.GetScoreRewardId(prizeIdList[i]);
            if (scorePrize == null)
            {
                return;
            }
            tempGold += scorePrize.Gold;
            tempExp += scorePrize.Exp;
        }
        if (currentTrailLevelType == TrialLevelType.GoldTrialLevel)
        {
            GetRewardWindow.Open();

            GetRewardWindow.instance.SetData(new RewardStruct(PrizeType.Gold, 0, tempGold));
        }
        else
        {
            GetRewardWindow.Open();

            GetRewardWindow.instance.SetData(new RewardStruct(PrizeType.ExpDust, 0,tempExp));
        }

        btnGet.isEnabled = false;
        PluginSingleton<ChallengeMgr>.Instance.PickUpTrialScorePrize(currentTrailLevelType,prizeIdList);
    }

    /// <summary>
    /// Walks only the player's open battle positions and adds the stars of each occupied one; empty
    /// positions are skipped and add nothing.
    /// </summary>
    private void RefreshHeroTeamUI()
    {
        int teamTotalStar = 0;
        int totalBattleNumber = PluginSingleton<PlayerInforMgr>.Instance.GetTotalBattleNumber();
        for (int index = 0; index < totalBattleNumber; ++index)
        {
            CardInfo cardInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[index];
            if (null != cardInfo)
            {
                teamHeroUI[index].RefreshUI(index,cardInfo);
                teamTotalStar = teamTotalStar + cardInfo.starLevel;
            }
            
        }

        // The addition lookup is divided by 100 and shown with a percent sign; for example, a
        // lookup of 250 shows as 2.5%.
        float allAddValue = RefTrialStarAddition.GetHeroStarAddtion(teamTotalStar) / 100f;
        curTeamStarNumLabel.text = string.Format("{0}", teamTotalStar);
        starAdditionLabel.text = string.Format("{0}%", allAddValue);
    }

    /// <summary>
    /// Waits half a second and then moves the bar in 45 equal steps, one per frame. For example,
    /// from 0.1 to 0.3 each step is about 0.0044. When the bar does not need to grow, it snaps to
    /// the new value. Either way ChangeReward runs next.
    /// </summary>
    IEnumerator ChangeProgressBar()
    {
        yield return new WaitForSeconds(0.5f);

        float interval = ((float) curPoint/maxPoint - trialProgress.value)/45;
        if (interval > 0)
        {
            while (trialProgress.value < (float) curPoint/maxPoint)
            {
                trialProgress.value += interval;
                yield return null;
                // Plays the crossing effect once, at the bar's position, when the bar first passes
                // the old threshold fraction.
                if (isPlayed)
                {
                    if (trialProgress.value > tempPoint)
                    {
                        posEffect.transform.localPosition = new Vector3(trialProgress.value * foreGround.width, 0, 0);
                        UINormalEffect.BeginEffect(this, "UI_Trial_1", posEffect, 0f, 1f, true);
                        isPlayed = false;
                    }
                  
                }
               
                // On reaching full, the claim effects play in sequence with short waits between
                // them, the markers are replaced by the end label, and the coroutine hands off to
                // ChangeReward and stops.
                if (trialProgress.value >= 1f)
                {
                    isEnd = true;
                    if (btnGet.isEnabled)
                    {
                        yield return new WaitForSeconds(0.1f);
                        posEffect.transform.localPosition = new Vector3(foreGround.width*0.5f, 0, 0);
                        UINormalEffect.BeginEffect(this, "UI_Trial_2", posEffect, 0f, 1f, true);
                        yield return new WaitForSeconds(0.3f);
                        UINormalEffect.BeginEffect(this, "UI_Trial_3", posEffect, 0f, 10000f, true);
                    }
                    
                    foreFollowOne.gameObject.SetActive(false);
                    foreFollowTwo.gameObject.SetActive(false);
                    lblEnd.gameObject.SetActive(true);
                    CoDelegator.Coroutine(ChangeReward());
                    yield break;
                }
            }
        }
        else
        {
            trialProgress.value = (float) curPoint/maxPoint;
        }
        CoDelegator.Coroutine(ChangeReward());
    }

    /// <summary>
    /// Grows the marker from the saved old fraction to the new one in 45 steps. For example, from
    /// 0.3 to 0.5 with a foreground 400 wide, the width goes from about 126 to 206. When there is
    /// no growth, the marker is set straight to the new fraction.
    /// </summary>
    IEnumerator ChangeReward()
    {
        float tempNum = ((float)nextPoint / maxPoint - tempPoint)/45;
        if (tempNum > 0)
        {
            while (tempPoint < (float)nextPoint / maxPoint)
            {
                tempPoint += tempNum;
                foreFollow.width = (int)(tempPoint * foreGround.width) + offset;
                yield return null;
            }
        }
        else
        {
            foreFollow.width = (int)((float)nextPoint / maxPoint * foreGround.width) + offset;
        }
        CoDelegator.Coroutine(ShowChangeReward());
    }

    /// <summary>
    /// Counts the active marker's labels up from 0 only when the new threshold is above the one
    /// saved in StartChallenge; otherwise they keep the old values written by the Fighting branch.
    /// </summary>
    IEnumerator ShowChangeReward()
    {
        if (nextPoint < maxPoint / 2)
        {
            if (nextPoint > previouDamage)
            {
                UIGrowthValue.Begin(nextDamageOne, 0, nextPoint, 10, LabelType.NORMAL);
                UIGrowthValue.Begin(nextGoldOne, 0, nextReward, 10, LabelType.NORMAL);
            }
        }
        else
        {
            if (nextPoint > previouDamage)
            {
                UIGrowthValue.Begin(nextDamageTwo, 0, nextPoint, 10, LabelType.NORMAL);
                UIGrowthValue.Begin(nextGoldTwo, 0, nextReward, 10, LabelType.NORMAL);
            }
        }
        yield break;
    }

    /// <summary>
    /// Card and progress replies both redraw the whole screen.
    /// </summary>
    void OnGetCardInfoResult(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshUI();
    }

    void OnLevelProgressUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshUI();
    }

    void OnWeeklyDailyHeroRefresh(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshBaseUI();
    }


    /// <summary>
    /// Rebuilds the prize ids and the progress, which re-enables or disables the claim button from
    /// the new statuses.
    /// </summary>
    private void OnPickUpTrialScorePrize(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshBaseUI();
    }

    //------扫荡奖励接口
    private void OnSweepTrialLevel(CrystalNetClient.NetworkPacket _msg)
    {
        // Asks for trial info again first, so tries and progress refresh when that reply arrives.
        // A trialTypeId of 1 maps to ExpDust and any other value maps to Gold.
        PluginSingleton<ChallengeMgr>.Instance.Query_TrialInfo(currentTrailLevelType);
        S_SweepTrialLevel.data msg = _msg.GetPacketData<S_SweepTrialLevel.data>();
        switch (msg.ret)
        {
            case core.ProtoEnum.GeneralErrorResult.GENERAL_ERROR_SUCCESS:
                //奖励入背包
                PrizeType prizeType = (msg.trialTypeId == 1 ? PrizeType.ExpDust : PrizeType.Gold);
                RewardStruct reward = new RewardStruct(prizeType, 0, msg.totalReward);

                //奖励弹窗
                List<RewardStruct> list = RefReward.GetRewardList(msg.prizeList);

                //展示特效
                UIEffectControl.Instance.ShadeNGUI(true);
                // Shades the UI and plays the sweep effect on the reward label; the popup opens
                // only after the effect finishes.
                UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Completesweep", cumulativeReward.gameObject, 0f, 1f, true);
                EventDelegate.Add(effect.OnFinished, () =>
                {
                    ShowPrize(reward);
                });
                
                break;
            default:
                // Any other result shows the result code's name as a message.
                GameMessage.ShowMessage(msg.ret.ToString());
                break;
        }
    }

    //特效播放完成之后，显示奖励界面
    private void ShowPrize(RewardStruct reward)
    {
        // Removes the shade added in OnSweepTrialLevel before the reward window opens.
        UIEffectControl.Instance.ShadeNGUI(false);
      

        GetRewardWindow.Open();

        GetRewardWindow.instance.SetData(reward);
    }
}
