/*
 * Drives the treasure-card activity sub-window. It shows four display cards, five selectable
 * cards, a score progress bar with up to eight milestone labels, the remaining daily picks and the
 * refresh cost, all read from TreasureKingMgr. A successful select reply (12,134) starts a chain
 * of effects linked through OnFinished. The chain runs from the chosen card to the bar, then
 * refreshes the view, animates the bar from lastSelectScore to curScore frame by frame, and may
 * open the reward window. A panel reply (12,133) rebuilds the selectable cards when the manager
 * flags it. TreasureShowProxy and TreasureSelectProxy each drive one card node, and clicking a
 * selectable card sends the select request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;

public class ActivityTreasure : ActivitySubWindow
{
    #region property
    #region 静态属性

    /// <summary>
    /// These counts must match the prefab node names Reward1..Reward4, Select1..Select5 and
    /// Lbl_1..Lbl_8; ShowNum is also inserted into the intro text.
    /// </summary>
    const int ShowNum = 4;
    const int SelectNum = 5;
    const int MaxScoreNum = 8;

    #endregion

    #region 组件

    UIButton btnIntroduce;  //活动介绍
    UIButton btnReward;     //分数奖励
    UIButton btnRefresh;

    UILabel lblIntroduce;   //活动介绍文字
    UILabel lblCurScore;    //当前得分
    UILabel lblCurTime;     //剩余时间
    UILabel lblRefreshItemNum;  //刷新道具数量
    UILabel lblCost;            //刷新消耗

    UISprite sptPgs;            //进度条精灵
    UIProgressBar pgsScore;     //进度条

    UISprite sptRefreshBg;      //刷新贴图背景
    UISprite sptRedFlag;        //可领取奖励红点标志

    GameObject goShowBg;

    #endregion

    #region 变量

    /// <summary>
    /// 进度条的插值时间
    /// </summary>
    float lerpScoreTime = 1.0f;

    /// <summary>
    /// 展示卡牌代理列表，卡牌数量固定为4个
    /// </summary>
    List<TreasureShowProxy> showProxyList = new List<TreasureShowProxy>();

    /// <summary>
    /// 选择卡牌代理列表，卡牌数量固定为5个
    /// </summary>
    List<TreasureSelectProxy> selectProxyList = new List<TreasureSelectProxy>();


    /// <summary>
    /// Milestone labels on the progress bar, one per reward score, placed along the bar in
    /// RefreshCurScore.
    /// </summary>
    List<UILabel> lblScoreList = new List<UILabel>();

    #endregion

    #endregion

    #region method

    #region system

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        //获取组件
        btnIntroduce = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        btnReward = uiPrefab.GetChildControl<UIButton>("Btn_Reward");
        btnRefresh = uiPrefab.GetChildControl<UIButton>("Btn_Refresh");

        lblIntroduce = uiPrefab.GetChildControl<UILabel>("Lbl_Tip1");
        lblCurScore = uiPrefab.GetChildControl<UILabel>("Btn_Reward/Lbl_Time");
        lblCurTime = uiPrefab.GetChildControl<UILabel>("Lbl_Time");
        lblRefreshItemNum = uiPrefab.GetChildControl<UILabel>("Lbl_RefreshNum");
        lblCost = uiPrefab.GetChildControl<UILabel>("Btn_Refresh/Lbl_Cost");

        pgsScore = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_RewardOther");
        sptPgs = uiPrefab.GetChildControl<UISprite>("UIPrg_RewardOther/ForeGround");

        sptRefreshBg = uiPrefab.GetChildControl<UISprite>("Spt_Bg/Texture_Bg/Bg2");
        goShowBg = uiPrefab.GetChildControl<Transform>("Spt_Bg/Texture_Bg/Texture_Bg2").gameObject;

        sptRedFlag = uiPrefab.GetChildControl<UISprite>("Btn_Reward/Spt_Icon");
        // The red dot stays hidden until RefreshRefFlag finds a claimable reward.
        sptRedFlag.gameObject.SetActive(false); //默认为false

        // Clearing before the loops keeps each list at its fixed count if init runs again.
        showProxyList.Clear();
        selectProxyList.Clear();
        lblScoreList.Clear();

        //展示卡牌
        for (int i = 1; i <= ShowNum; i++)
        {
            TreasureShowProxy proxy = new TreasureShowProxy();
            proxy.InitGroup(uiPrefab.GetChildControl<Transform>("Reward/Reward" + i).gameObject);
            showProxyList.Add(proxy);
        }

        //选择卡牌
        for (int i = 1; i <= SelectNum; i++)
        {
            TreasureSelectProxy proxy = new TreasureSelectProxy();
            proxy.InitGroup(uiPrefab.GetChildControl<Transform>("Select/Select" + i).gameObject);
            selectProxyList.Add(proxy);
        }

        //得分
        for (int i = 1; i <= MaxScoreNum; i++)
        {
            UILabel lblScore = uiPrefab.GetChildControl<UILabel>("UIPrg_RewardOther/Lbl_" + i);
            lblScoreList.Add(lblScore);
        }

        EventDelegate.Set(btnIntroduce.onClick, OnIntroduceClick);
        EventDelegate.Set(btnRefresh.onClick, OnRefreshClick);
        EventDelegate.Set(btnReward.onClick, OnRewardClick);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 133, OnTreasureActivityPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 134, OnTreasureSelectCard, false);

        WinMsg.RegisterMsg(WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        // Removing the per-frame lerp here stops the animation if the window closes while the bar
        // is still moving.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, OnPgsScoreUpdate);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 133, OnTreasureActivityPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 134, OnTreasureSelectCard);

        WinMsg.UnregisterMsg(WinMsgType.DailyChalengeCountUpdate, OnDailyChalengeCountUpdate);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        Refresh();
        // Snaps the bar straight to the current score on open; the animated path is used only
        // after a selection.
        RefreshPgsScore();

        // The first-time tip is keyed by player id in LocalSave, so each player sees it once on
        // this device.
        if (!LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "TreasureKingFirstTip"))
        {
            GameMessage.ShowMessage("TreasureKingTip");
            LocalSave.SetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "TreasureKingFirstTip", true);
        }
    }

    #endregion

    #region delegate method

    private void OnTreasureSelectCard(NetworkPacket _msg)
    {
        c2g.S_TreasureSelectCard.data msg = _msg.GetPacketData<c2g.S_TreasureSelectCard.data>();
        // A failed selection does nothing here: no effects and no refresh.
        if (msg.success)
        {
            SelectEffectOne();

            // A bar animation still running from a previous pick is stopped and snapped to the
            // current score before the new chain starts.
            if (lerpScoreTime < 1.0f)
            {
                EventDelegate.Remove(WindowManager.Instance.onUpdate, OnPgsScoreUpdate);
                RefreshPgsScore();
            }
        }
    }

    private void SelectEffectOne()
    {
        // The NGUI shade is turned on for the whole chain and turned off only in
        // SelectEffectEndRefresh.
        UIEffectControl.Instance.ShadeNGUI(true);

        TreasureSelectProxy proxy = selectProxyList[PluginSingleton<TreasureKingMgr>.Instance.lastSelectIndex];
        UINormalEffect effect = UINormalEffect.BeginEffect
            (this, "UI_Kingtreasure_1", proxy.parent, 0, 0.25f, true);
        EventDelegate.Add(effect.OnFinished, SelectEffectTwo);
    }

    private void SelectEffectTwo()
    {
        TreasureSelectProxy proxy = selectProxyList[PluginSingleton<TreasureKingMgr>.Instance.lastSelectIndex];
        // The second effect flies from the chosen card to the progress bar over 0.5 seconds, and
        // its completion triggers the third step.
        Vector3[] path = { proxy.parent.transform.position, pgsScore.gameObject.transform.position };
        UIPathEffect effect = UIPathEffect.BeginEffect(this, "UI_Kingtreasure_2", proxy.parent, iTween.Hash("path", path, "time", 0.5f), true);
        EventDelegate.Add(effect.OnFinished, SelectEffectThree);
        // When the group has changed, the show-area effects run alongside the main chain; they are
        // not linked to the refresh at its end.
        if (PluginSingleton<TreasureKingMgr>.Instance.lastSelectGroup != PluginSingleton<TreasureKingMgr>.Instance.curGroup)
        {
            SelectFourEffect();
        }
    }

    private void SelectEffectThree()
    {
        UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Kingtreasure_3", pgsScore.gameObject, 0, 0.25f, true);
        EventDelegate.Add(effect.OnFinished, SelectEffectEndRefresh);
    }

    private void SelectEffectEndRefresh()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        Refresh();

        // Resetting to 0 starts OnPgsScoreUpdate, which animates the bar for about one second of
        // real time and then unregisters itself.
        lerpScoreTime = 0.0f;
        EventDelegate.Add(WindowManager.Instance.onUpdate, OnPgsScoreUpdate);
        CheckOpenRewardWindow();
    }

    private void CheckOpenRewardWindow()
    {
        core.UniformItem.data rewardInfo = PluginSingleton<TreasureKingMgr>.Instance.GetCurReward();
        // Without a current reward no reward window opens.
        if (rewardInfo == null)
        {
            return;
        }

        if (rewardInfo.score == PluginSingleton<TreasureKingMgr>.Instance.maxScore)
        {
            // Reaching the maximum score opens the reward window with the max-score effect
            // attached; NGUI's EventDelegate.Add with true adds it as a one-shot delegate.
            EventDelegate.Add(BaseWindowWrapper<ActivityTreasureReward>.instance.OnOpenCallBack, BaseWindowWrapper<ActivityTreasureReward>.instance.PlayMaxScoreRewardEffect, true);
            BaseWindowWrapper<ActivityTreasureReward>.instance.DoOpen();
        }
        else if (!LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "TreasureKing" + rewardInfo.score))
        {
            BaseWindowWrapper<ActivityTreasureReward>.instance.DoOpen();
            LocalSave.SetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "TreasureKing" + rewardInfo.score, true);
        }
        else
        {
            // An already-seen milestone opens the window only when the used picks equal the daily
            // limit, that is, after the last pick of the day.
            if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.TreasureKingSelectTimes) == PluginSingleton<GeneralDefine>.Instance.TreasureSelectTimes)
            {
                BaseWindowWrapper<ActivityTreasureReward>.instance.DoOpen();
            }
        }
    }

    private void SelectFourEffect()
    {
        UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Kingtreasure_5", goShowBg, 0, 0.5f, true);
        EventDelegate.Add(effect.OnFinished, SelectFourFlyEffect);
    }

    private void SelectFourFlyEffect()
    {
        Vector3[] path = { goShowBg.transform.position, pgsScore.gameObject.transform.position };
        UIPathEffect.BeginEffect(this, "UI_Kingtreasure_6", goShowBg, iTween.Hash("path", path, "time", 0.25f), true);
    }
    #endregion

    #region update

    private void OnPgsScoreUpdate()
    {
        if (lerpScoreTime < 1.0f)
        {
            // Example: lastSelectScore 20, curScore 40, lerpScoreTime 0.5 and maxScore 100 give a
            // score of 30 and a bar value of 0.3.
            lerpScoreTime += 1 * RealTime.deltaTime;
            lerpScoreTime = Mathf.Min(1.0f, lerpScoreTime);

            float score = Mathf.Lerp(PluginSingleton<TreasureKingMgr>.Instance.lastSelectScore, PluginSingleton<TreasureKingMgr>.Instance.curScore, lerpScoreTime);
            pgsScore.value = score / PluginSingleton<TreasureKingMgr>.Instance.maxScore;
        }
        else
        {
            // After the lerp reaches 1, the handler removes itself and sets the exact final value.
            EventDelegate.Remove(WindowManager.Instance.onUpdate, OnPgsScoreUpdate);
            RefreshPgsScore();
        }
    }

    #endregion

    #region refresh

    protected override void Refresh()
    {
        base.Refresh();

        RefreshCurScore();
        RefreshCurTime();
        RefreshRefreshItemNum();
        RefreshShowProxy();
        RefreshSelectProxy();
        RefreshIntroduce();
        RefreshRefFlag();
    }

    /// <summary>
    /// 刷新进度条下方的得分
    /// </summary>
    private void RefreshCurScore()
    {
        // Example: five rewards show Lbl_1..Lbl_5 and hide Lbl_6..Lbl_8; more than eight rewards
        // are cut to eight.
        int count = Mathf.Min(lblScoreList.Count, PluginSingleton<TreasureKingMgr>.Instance.rewardList.Count);
        for (int i = 0; i < count; i++)
        {
            int score = PluginSingleton<TreasureKingMgr>.Instance.rewardList[i].score;
            UILabel lbl = lblScoreList[i];

            lbl.text = score.ToString();
            lbl.gameObject.SetActive(true);
            // The label's x is its score's share of the bar width, e.g. score 50 with maxScore 200
            // and width 400 gives x = 100.
            lbl.gameObject.transform.localPosition = lbl.gameObject.transform.localPosition.SetX
                ((float)score / PluginSingleton<TreasureKingMgr>.Instance.maxScore * sptPgs.width);
        }

        for (int i = count; i < lblScoreList.Count; i++)
        {
            UILabel lbl = lblScoreList[i];
            lbl.gameObject.SetActive(false);
        }

        lblCurScore.text = string.Format(RefLanguage.GetLang("$TreasureKingCurScore"),
            PluginSingleton<TreasureKingMgr>.Instance.curScore);
    }

    /// <summary>
    /// 刷新进度条
    /// </summary>
    private void RefreshPgsScore()
    {
        // The float cast avoids integer division, so 30 of 100 gives 0.3 rather than 0.
        pgsScore.value = (float)PluginSingleton<TreasureKingMgr>.Instance.curScore / PluginSingleton<TreasureKingMgr>.Instance.maxScore;
    }

    /// <summary>
    /// 刷新剩余次数
    /// </summary>
    private void RefreshCurTime()
    {
        // Remaining picks are the daily limit minus the used picks, e.g. 10 - 10 = 0, shown
        // wrapped in RedColor and closed by the NGUI "[-]" colour tag.
        int curTimes = PluginSingleton<GeneralDefine>.Instance.TreasureSelectTimes - PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.TreasureKingSelectTimes);
        string curTimeStr = curTimes > 0 ? curTimes.ToString() : PluginSingleton<GeneralDefine>.Instance.RedColor + curTimes + "[-]";

        lblCurTime.text = string.Format(RefLanguage.GetLang("$TreasureKingRemainTime"), curTimeStr, PluginSingleton<GeneralDefine>.Instance.TreasureSelectTimes);
    }

    /// <summary>
    /// 刷新刷新道具数量
    /// </summary>
    private void RefreshRefreshItemNum()
    {
        RefUniformItem refItem = RefUniformItem.GetRef(PluginSingleton<GeneralDefine>.Instance.TreasureRefreshItem);
        // Without a refresh-item reference both labels keep their previous state.
        if (refItem == null)
        {
            return;
        }

        int num = PluginSingleton<ItemMgr>.Instance.GetItemCount(refItem.ItemID);
        lblRefreshItemNum.text = num.ToString();

        // While refresh items are held their count is shown; with none, the crystal cost shows
        // instead, coloured red when CheckConsumeCrystal fails.
        lblRefreshItemNum.gameObject.SetActive(num != 0);
        lblCost.gameObject.SetActive(num == 0);

        lblCost.text = PluginSingleton<GeneralDefine>.Instance.TreasureRefreshCost.ToString();
        lblCost.color = PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(PluginSingleton<GeneralDefine>.Instance.TreasureRefreshCost, false)
            ? Color.white : Color.red;
    }

    private void RefreshShowProxy()
    {
        // Card nodes are filled up to the shorter of the data and the node count, and the
        // remaining nodes are hidden.
        int count = Mathf.Min(PluginSingleton<TreasureKingMgr>.Instance.showCardList.Count, showProxyList.Count);
        for (int i = 0; i < count; i++)
        {
            core.TreasureCardInfo.data info = PluginSingleton<TreasureKingMgr>.Instance.showCardList[i];
            TreasureShowProxy proxy = showProxyList[i];
            proxy.SetData(this, info);
        }

        for (int i = count; i < showProxyList.Count; i++)
        {
            showProxyList[i].parent.gameObject.SetActive(false);
        }
    }

    private void RefreshSelectProxy()
    {
        int count = Mathf.Min(PluginSingleton<TreasureKingMgr>.Instance.selectCardList.Count, selectProxyList.Count);
        for (int i = 0; i < count; i++)
        {
            int cardId = PluginSingleton<TreasureKingMgr>.Instance.selectCardList[i];
            TreasureSelectProxy proxy = selectProxyList[i];
            proxy.SetData(this, cardId, i);
        }

        for (int i = count; i < selectProxyList.Count; i++)
        {
            selectProxyList[i].parent.gameObject.SetActive(false);
        }
    }

    private void OnTreasureActivityPanel(NetworkPacket _msg)
    {
        // The manager sets this flag when the selectable cards change. Clearing it after one
        // rebuild stops later panel replies from replaying the refresh effect.
        if (PluginSingleton<TreasureKingMgr>.Instance.needRefreshSelectCard)
        {
            UINormalEffect.BeginEffect(this, "UI_Kingtreasure_4", sptRefreshBg.gameObject, 0, 1.0f, true);
            RefreshSelectProxy();

            PluginSingleton<TreasureKingMgr>.Instance.needRefreshSelectCard = false;
        }
        RefreshRefFlag();
    }

    private void OnDailyChalengeCountUpdate(params object[] _objs)
    {
        // Other daily counters arrive through the same message, so only the pick counter updates
        // the remaining-times label.
        DailyRefresh_ValueType type = (DailyRefresh_ValueType)_objs[0];
        if (type == DailyRefresh_ValueType.TreasureKingSelectTimes)
        {
            RefreshCurTime();
        }
    }

    private void OnUpdateItem(params object[] _objs)
    {
        RefreshRefreshItemNum();
    }

    private void RefreshIntroduce()
    {
        lblIntroduce.text = string.Format(GameMessage.GetLang("$Win_ActivityTreasure_Tip1"), ShowNum, RefTreasureCount.GetCurAddNum(PluginSingleton<TreasureKingMgr>.Instance.curGroup));
    }

    private void RefreshRefFlag()
    {
        sptRedFlag.gameObject.SetActive(PluginSingleton<TreasureKingMgr>.Instance.HasReward());
    }

    #endregion

    #region button click

    private void OnIntroduceClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Ruletype_CircusKings);
    }

    private void OnRefreshClick()
    {
        // Refreshing is blocked once the daily picks are used up, the same limit SelectHandle
        // checks.
        if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.TreasureKingSelectTimes) >= PluginSingleton<GeneralDefine>.Instance.TreasureSelectTimes)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TreasureKingNoTime"), (EventDelegate.Callback)null, null);
            return;
        }
        RefUniformItem refItem = RefUniformItem.GetRef(PluginSingleton<GeneralDefine>.Instance.TreasureRefreshItem);
        // A held refresh item lets the refresh go ahead; otherwise the crystal check must pass or
        // the click stops here.
        bool hasRefreshItem = refItem != null && PluginSingleton<ItemMgr>.Instance.GetItemCount(refItem.ItemID) > 0;
        if (!hasRefreshItem && !PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(PluginSingleton<GeneralDefine>.Instance.TreasureRefreshCost, true))
        {
            return;
        }

        // If a selectable card still matches a show card not in state 1, a confirmation prompt is
        // shown first. Confirming sends the refresh and cancelling does nothing; with no match the
        // refresh is sent directly.
        for (int j = 0; j < PluginSingleton<TreasureKingMgr>.Instance.selectCardList.Count; j++)
        {
            int selectedCardID = PluginSingleton<TreasureKingMgr>.Instance.selectCardList[j];
            for (int i = 0; i < PluginSingleton<TreasureKingMgr>.Instance.showCardList.Count; i++)
            {
                core.TreasureCardInfo.data card = PluginSingleton<TreasureKingMgr>.Instance.showCardList[i];
                if (card == null)
                {
                    continue;
                }

                if (card.state == 1)
                {
                    continue;
                }

                if (card.cardID == selectedCardID)
                {
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TreasureKingHasTrue"),
                        () => { PluginSingleton<TreasureKingMgr>.Instance.SendTreasureRefreshCard(); },
                        UnityEngineExtends.DoNothing);
                    return;
                }

            }
        }
        PluginSingleton<TreasureKingMgr>.Instance.SendTreasureRefreshCard();
    }

    private void OnRewardClick()
    {
        BaseWindowWrapper<ActivityTreasureReward>.instance.DoOpen();
    }

    #endregion

    #endregion
}

#region 子节点类

/// <summary>
/// 展示卡背
/// </summary>
public class TreasureShowProxy : UIGroup
{
    UISprite sptItem;
    UISprite sptSure;

    /// <summary>
    /// May be null, in which case the icon is left as it was and any effect is stopped.
    /// </summary>
    core.TreasureCardInfo.data info;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        sptItem = parent.GetChildControl<UISprite>("Spt_Item");
        sptSure = parent.GetChildControl<UISprite>("Spt_Sure");
    }

    public void SetData(BaseWindow baseWindow, core.TreasureCardInfo.data _info)
    {
        parent.gameObject.SetActive(true);
        info = _info;

        if (info != null)
        {
            RefIcon.SetSprite(sptItem, info.cardID);
        }
        RefreshState(baseWindow);
    }

    private void RefreshState(BaseWindow baseWindow)
    {
        if (info == null)
        {
            StopEffect();
            return;
        }

        // State 1 shows Spt_Sure and plays UI_Surround_2; any other state plays UI_Surround_1.
        sptSure.gameObject.SetActive(info.state == 1);

        if (info.state == 1)
        {
            PlayEffect(baseWindow, "UI_Surround_2", 1.0f);
        }
        else
        {
            PlayEffect(baseWindow, "UI_Surround_1", 1.0f);
        }
    }
}

/// <summary>
/// 选卡卡背
/// </summary>
public class TreasureSelectProxy : UIGroup
{
    UISprite sptItem;


    /// <summary>
    /// 该物体所代表的卡牌Id
    /// </summary>
    int cardId;

    /// <summary>
    /// 该卡牌在列表中的位置
    /// </summary>
    int selectIndex;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        sptItem = parent.GetChildControl<UISprite>("Spt_Item");
    }

    public void SetData(BaseWindow baseWindow, int _cardId, int _selectIndex)
    {
        parent.gameObject.SetActive(true);
        cardId = _cardId;
        selectIndex = _selectIndex;

        RefIcon.SetSprite(sptItem, _cardId);

        // AddMissingComponent reuses an existing trigger, so repeated SetData calls do not stack
        // components on the node.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(parent);
        SetOnClickCall(SelectHandle);

        RefreshState(baseWindow);
    }

    private void SelectHandle()
    {
        // The same daily-limit check as the refresh button, done before any request is sent.
        if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.TreasureKingSelectTimes) >= PluginSingleton<GeneralDefine>.Instance.TreasureSelectTimes)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("TreasureKingNoTime"), (EventDelegate.Callback)null, null);
            return;
        }

        PluginSingleton<TreasureKingMgr>.Instance.SendTreasureSelectCard(cardId, selectIndex);
    }

    private void RefreshState(BaseWindow baseWindow)
    {
        // Stopping first means only cards that still match a show card keep the surround effect
        // after a refresh. A match needs the same cardID and a state other than 1, and each
        // matching entry calls PlayEffect.
        StopEffect();

        for (int i = 0; i < PluginSingleton<TreasureKingMgr>.Instance.showCardList.Count; i++)
        {
            core.TreasureCardInfo.data card = PluginSingleton<TreasureKingMgr>.Instance.showCardList[i];
            if (card == null)
            {
                continue;
            }

            if (card.state == 1)
            {
                continue;
            }

            if (card.cardID == cardId)
            {
                //如果该张卡牌仍在展示区
                PlayEffect(baseWindow, "UI_Surround_1", 1.0f);
            }
        }
    }

}

#endregion
