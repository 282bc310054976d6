/*
 * Drives the flame gold activity page: a countdown refreshed every frame, two featured reward
 * cards, the player's score, rank and rank reward, and a rank list with its reward brackets.
 * OnPreOpen registers three protocol handlers and the per-frame timer, sends the rank queries and
 * paints the cards at once from cached ActivityMgr data. OnPreClose removes the same registrations
 * and stops card effects, so the two must stay paired. Every handler reads ActivityMgr state
 * rather than the packet it receives. When VersionMgr's jpShowFlameGoldDpsRank is set, a damage
 * rank list, its reward list, a toggle and a reward button are also wired, and the toggle swaps
 * the rank label between two stored rank texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using core;
using CrystalNetClient;

public class ActivityFlameGold : ActivitySubWindow
{
    #region ui变量
    UILabelEx time;
    UIButton gotoBoss;
    UIPanel cardPanel;
    /// <summary>
    /// Two slots, bound to Prefab_OwnCard1 and Prefab_OwnCard2; OnGetFlameGoldRankPanel shows at
    /// most this many cards.
    /// </summary>
    RewardCardGroup[] rewardCards = new RewardCardGroup[2];    
    UILabelEx score;
    UILabelEx rank;
    GameObject noRewardTips;
    /// <summary>
    /// Four slots, bound to Prefab_Reward0 to Prefab_Reward3, show the reward for the player's
    /// current rank; slots past the bracket's item count are hidden.
    /// </summary>
    ItemGroup[] rewardList = new ItemGroup[4];
    WrapRankAndReward rankRewardView = new WrapRankAndReward();
    UIButton btnRule;

    GameObject dpsRankPrefab;
    GameObject rewardPrefab;

    UIPanel dpsRankPanel;
    UIPanel dpsRewardPanel;
    UITable dpsRankTable;
    UITable dpsRankRewardTable;
    UIToggle dpsToggle;

    /// <summary>
    /// Texts that RankChange copies into the rank label: rankLimit for the normal list, set in
    /// OnGetFlameGoldRank, and dpsRankLimit for the damage list, set in OnGetFlameGoldDpsRank. Each
    /// stays null until its reply has been handled.
    /// </summary>
    string rankLimit;
    string dpsRankLimit;

    UIButton gotoReward;

    /// <summary>
    /// Row pools that only grow; rows beyond the current data are blanked with SetGroupValue(null)
    /// and kept for later replies.
    /// </summary>
    List<ActivityRankGroup> dpsRankListView = new List<ActivityRankGroup>();
    List<ActivityRewardGroup> dpsRewardListView = new List<ActivityRewardGroup>();
    #endregion

    #region 初始化
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        gotoBoss = uiPrefab.GetChildControl<UIButton>("Information/Btn_Go");
        EventDelegate.Add(gotoBoss.onClick, delegate() { DefaultOpen.OpenBossLevelWindow(); });

        cardPanel = uiPrefab.GetChildControl<UIPanel>("Information/Hero");
        for (int i = 0; i < rewardCards.Length; i++)
        {
            rewardCards[i] = new RewardCardGroup();
            rewardCards[i].InitGroup(uiPrefab.GetChildControl<Transform>("Information/Hero/Prefab_OwnCard" + (i + 1)).gameObject);
        }

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        rankRewardView.Init(rewardPanel, GameMessage.GetLang("$LimitDivination_Score"));

        score = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Score");
        rank = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Rank");
        noRewardTips = uiPrefab.GetChildControl<Transform>("Information/Lbl_NoRewardTip").gameObject;

        for (int i = 0; i < rewardList.Length; i++)
        {
            if (rewardList[i] == null)
                rewardList[i] = new ItemGroup();
            rewardList[i].InitGroup(uiPrefab.GetChildControl<Transform>("Information/RewardList/Prefab_Reward" + i).gameObject);
        }
        subUIPanels.Add(rewardPanel);
        subUIPanels.Add(cardPanel);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);

        // Every field set in this block is assigned only when the flag is on, so each handler
        // below tests the same flag before touching them, and RankChange is hooked up only here.
        if (PluginSingleton<VersionMgr>.Instance.jpShowFlameGoldDpsRank)
        {
            dpsRankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RankDpsPanel");
            dpsRankTable = uiPrefab.GetChildControl<UITable>("UISv_Rank/RankDpsPanel/UIGrid");
            dpsRewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/RewardDpsPanel");
            dpsRankRewardTable = uiPrefab.GetChildControl<UITable>("UISv_Rank/RewardDpsPanel/UIGrid");

            dpsRankPrefab = uiPrefab.GetChildControl<Transform>("UISv_Rank/Prefab_RankDpsTemp").gameObject;
            rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_Rank/Prefab_RewardTemp").gameObject;
            // With no sorting, reward rows keep their creation order, so row i always shows
            // FlameGoldDpsRewards[i].
            dpsRankRewardTable.sorting = UITable.Sorting.None;
            // The rank row template is hidden so it does not appear as a row itself; rows are
            // cloned from it with NGUITools.AddChild.
            dpsRankPrefab.SetActive(false);

            subUIPanels.Add(dpsRankPanel);
            subUIPanels.Add(dpsRewardPanel);

            dpsRankListView.Clear();
            dpsRewardListView.Clear();

            dpsToggle = uiPrefab.GetChildControl<UIToggle>("Tge_RankDps");
            EventDelegate.Add(dpsToggle.onChange, RankChange);

            gotoReward = uiPrefab.GetChildControl<UIButton>("Information/Btn_Reward");
            EventDelegate.Add(gotoReward.onClick, FlameGoldRewardWindow.Open);

        }
    }
    #endregion

    #region 重载
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Each registration here has a matching UnregisterHandler in OnPreClose with the same
        // command and method.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldPanel, OnGetFlameGoldRankPanel, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldRank, OnGetFlameGoldRank, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldDpsRank, OnGetFlameGoldDpsRank, false);
        // RefreshTime runs on every WindowManager update while the window is open, so the
        // countdown needs no timer of its own.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
        PluginSingleton<ActivityMgr>.Instance.Send_QueryFlameGoldRank();

        // The open-panel message is sent only when ActivityMgr reports a pending item for the
        // CganceDivination activity type.
        if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.CganceDivination))
            PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(1021);

        // Passing null is fine because the handler never reads the packet; this paints the cards
        // from whatever flameGoldInfo already holds, before the query replies arrive.
        OnGetFlameGoldRankPanel(null);
        if (PluginSingleton<VersionMgr>.Instance.jpShowFlameGoldDpsRank)
            PluginSingleton<ActivityMgr>.Instance.Send_QueryFlameGoldDamageRank();
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldPanel, OnGetFlameGoldRankPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldRank, OnGetFlameGoldRank);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Flame_FlameGoldDpsRank, OnGetFlameGoldDpsRank);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
        // Cards may have started a rare effect in OnGetFlameGoldRankPanel; stopping it here keeps
        // it from running after the window closes.
        for (int i = 0; i < rewardCards.Length; i++)
        {
            rewardCards[i].StopRareCardEffect();
        }
    }
    #endregion

    #region 按钮方法
    void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.DailyActivity_CganceDivination);
    }
    #endregion

    #region func
    void RefreshTime()
    {
        time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.endTime);
    }
    #region DPS排行功能
    void RankChange()
    {
        // Toggle on shows the damage rank text and toggle off the normal one; whichever string is
        // stored is assigned as is.
        if (!dpsToggle.value)
            rank.text = rankLimit;
        else
            rank.text = dpsRankLimit;
    } 
    #endregion
    #endregion
    #region 协议响应
    void OnGetFlameGoldRankPanel(NetworkPacket _msg)
    {
        var act = PluginSingleton<ActivityMgr>.Instance.flameGoldInfo;
        // Card ids beyond the two slots are ignored; with fewer ids, the remaining cards keep
        // whatever they showed before.
        int count = Mathf.Min(act.showCardId.Count, rewardCards.Length);
        for (int i = 0; i < count; i++)
        {
            // An id with no RefUniformItem entry is skipped, and that card is left unchanged.
            var cardRef = RefUniformItem.GetRef(act.showCardId[i]);
            if (cardRef != null)
            {
                CardInfo tmpCard = new CardInfo();
                // A temporary CardInfo with count 1 is built from the ref's ItemID only to feed
                // the card display.
                tmpCard.SetRefData(cardRef.ItemID, 1);
                rewardCards[i].SetCardGroupValue(tmpCard);
                // The rare effect plays only when StarLevel[1] equals 7; otherwise any effect left
                // in this slot from an earlier card is stopped.
                if (tmpCard.cardData.StarLevel[1] == 7)
                    rewardCards[i].PlayRareCardEffect(this);
                else
                    rewardCards[i].StopRareCardEffect();
            }
        }
        if (PluginSingleton<VersionMgr>.Instance.jpShowFlameGoldDpsRank)
        {

            int length = PluginSingleton<ActivityMgr>.Instance.FlameGoldDpsRewards.Count;
            // Grows the pool up to the reward count. For example, 3 existing rows and 5 rewards
            // create rows 3 and 4. repositionNow asks the table to lay its children out again.
            for (int i = dpsRewardListView.Count; i < length; i++)
            {
                ActivityRewardGroup group = new ActivityRewardGroup();
                GameObject obj = NGUITools.AddChild(dpsRankRewardTable.gameObject, rewardPrefab);
                group.InitGroup(obj);
                dpsRewardListView.Add(group);
                dpsRankRewardTable.repositionNow = true;
            }
            for (int i = 0; i < length; i++)
            {
                dpsRewardListView[i].SetGroupValue(PluginSingleton<ActivityMgr>.Instance.FlameGoldDpsRewards[i]);
            }

            // Rows left over from a longer earlier list are blanked rather than destroyed. For
            // example, with 5 rows and 3 rewards, rows 3 and 4 are blanked.
            for (int i = length; i < dpsRewardListView.Count; i++)
            {
                dpsRewardListView[i].SetGroupValue(null);
                dpsRankRewardTable.repositionNow = true;
            }
        }
    }
    void OnGetFlameGoldRank(NetworkPacket _msg)
    {
        #region huodong2
        var act = PluginSingleton<ActivityMgr>.Instance.flameGoldInfo;
        score.text = PluginSingleton<ActivityMgr>.Instance.flameGoldScore.ToString();
        // A rank of 0 means the player is not on the list and shows the OutofTenRank text with the
        // activity's rankLimit; any other value is placed into SprintLevel_InRank.
        rank.text = PluginSingleton<ActivityMgr>.Instance.flameGoldRank == 0 ? GameMessage.GetLang("OutofTenRank", act.rankLimit) : GameMessage.GetLang("SprintLevel_InRank", PluginSingleton<ActivityMgr>.Instance.flameGoldRank);

        // GetRankReward picks the bracket for the player's rank from flameGoldRewards. A null
        // result counts as zero items and shows the no-reward tip.
        RankRewardInfo reward = ActivityMgr.GetRankReward(PluginSingleton<ActivityMgr>.Instance.flameGoldRank, PluginSingleton<ActivityMgr>.Instance.flameGoldRewards);
        int rewardCount = reward != null ? Mathf.Min(reward.rewardList.Count, rewardList.Length) : 0;
        noRewardTips.SetActive(rewardCount == 0);
        for (int i = 0; i < rewardCount; i++)
        {
            rewardList[i].SetGroupValue(reward.rewardList[i], false);
            rewardList[i].UseItemTips(UIWidget.Pivot.Top);
        }
        // Hides the slots the bracket does not fill; for example, a 2-item reward hides slots 2
        // and 3.
        for (int i = rewardCount; i < rewardList.Length; i++)
            rewardList[i].Show(false);

        rankRewardView.RefreshListView(PluginSingleton<ActivityMgr>.Instance.flameGoldRankList, PluginSingleton<ActivityMgr>.Instance.flameGoldRewards);
        if (PluginSingleton<VersionMgr>.Instance.jpShowFlameGoldDpsRank)
            rankLimit = PluginSingleton<ActivityMgr>.Instance.flameGoldRank == 0 ? GameMessage.GetLang("OutofTenRank", act.rankLimit) : PluginSingleton<ActivityMgr>.Instance.flameGoldRank.ToString();
        #endregion

    }

    void OnGetFlameGoldDpsRank(NetworkPacket _msg)
    {

        int length = PluginSingleton<ActivityMgr>.Instance.flameGoldDpsRankList.Count;
        // Uses the same grow, fill and blank pattern as the damage reward rows, driven by
        // flameGoldDpsRankList.Count.
        for (int i = dpsRankListView.Count; i < length; i++)
        {
            ActivityRankGroup group = new ActivityRankGroup();
            GameObject obj = NGUITools.AddChild(dpsRankTable.gameObject, dpsRankPrefab);
            group.InitGroup(obj);
            dpsRankListView.Add(group);
            dpsRankTable.repositionNow = true;
        }
        for (int i = 0; i < length; i++)
        {
            dpsRankListView[i].SetGroupValue(PluginSingleton<ActivityMgr>.Instance.flameGoldDpsRankList[i]);
        }

        for (int i = length; i < dpsRankListView.Count; i++)
        {
            dpsRankListView[i].SetGroupValue(null);
            dpsRankTable.repositionNow = true;
        }
        // Kept for the toggle as rankLimit is: the player's own row gives the bare number, no row
        // the out-of-rank text.
        ActivityRankInfo own = PluginSingleton<ActivityMgr>.Instance.flameGoldDpsRankList.Find(x => x.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);
        dpsRankLimit = own == null ? GameMessage.GetLang("OutofTenRank", PluginSingleton<ActivityMgr>.Instance.flameGoldInfo.rankLimit) : own.rank.ToString();
    }
    #endregion
}
