/*
 * Lists the special divination reward tiers from LotteryMgr.specialRewardList in a scroll view,
 * one row per value, in the order the collection enumerates them. Rows are cloned from a hidden
 * template on demand and reused across refreshes. Refreshes run once after the controls are found
 * and again before each open. Each SpecialRewardGroup shows a lucky-value caption and up to four
 * reward items.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialDivinationRewardWindow : BaseWindowWrapper<SpecialDivinationRewardWindow>
{
    private UIPanel rewardPanel;
    private UITable rewardTable;
    private UIScrollView rewardScroll;
    private GameObject rewardPrefab;
    private UIButton btnClose;
    List<SpecialRewardGroup> rewardGroups = new List<SpecialRewardGroup>();
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Prefab_Reward").gameObject;
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(btnClose.onClick, Close);

        // The template stays hidden. Clones start inactive like it and are activated when they are
        // filled.
        rewardPrefab.SetActive(false);
        subUIPanels.Add(rewardPanel);

        rewardGroups.Clear();
        RefreshRewardView();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Return handling is hooked for the time the window is open and unhooked in OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        RefreshRewardView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    void RefreshRewardView()
    {
        int i = 0;
        foreach (var reward in Singleton<LotteryMgr>.Instance.specialRewardList.Values)
        {
            // A row is cloned only when the tier count exceeds the rows made so far. The counter i
            // tracks the position because the values are enumerated, not indexed.
            if (i >= rewardGroups.Count)
            {
                var go = NGUITools.AddChild(rewardTable.gameObject, rewardPrefab);
                var rewardGroup = new SpecialRewardGroup();
                rewardGroup.InitGroup(go);
                rewardGroups.Add(rewardGroup);
            }
            rewardGroups[i].SetGroupValue(reward);
            rewardGroups[i].parent.SetActive(true);
            i++;
        }

        // Layout is recomputed for the active rows, then the scroll view is moved back to its
        // start.
        rewardTable.Reposition();
        rewardScroll.ResetPosition();
    }

    public class SpecialRewardGroup : UIGroup
    {
        public UILabelEx luckyValue;
        public SpecialRewardInfo reward;
        public BagItemGroup[] itemList = new BagItemGroup[4];
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            luckyValue = _parent.GetChildControl<UILabelEx>("Lbl_LuckyValue");
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = new BagItemGroup();
                var rewardName = string.Format("RewardList/Reward{0}", i + 1);
                itemList[i].InitGroup(_parent.GetChildControl<Transform>(rewardName).gameObject);
            }
        }

        public void SetGroupValue(SpecialRewardInfo _specialReward)
        {
            // luckyValue is divided by 100 before formatting; for example, 2500 becomes 25 in the
            // SpecialDivinationLuckyReward text.
            luckyValue.text = GameMessage.GetLang("SpecialDivinationLuckyReward", _specialReward.luckyValue/100);
            this.reward = _specialReward;
            if (reward == null)
            {
                return;
            }
            var rewardList = _specialReward.reward;
            // At most four rewards fit. Extra rewards are not shown, and empty slots are hidden by
            // the loop below.
            var count = Mathf.Min(itemList.Length, rewardList.Count);
            for (int i = 0; i < count; i++)
            {
                itemList[i].Show(true);
                itemList[i].SetData(rewardList[i], false);
                itemList[i].SetCount(rewardList[i].count.ToString(), false);
                itemList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = count; i < itemList.Length; i++)
            {
                itemList[i].Show(false);
            }
            // The row name is luckyValue plus a fixed offset; for example, 2500 gives "10002500".
            // This keeps every name the same digit count.
            parent.name = (10000000 + _specialReward.luckyValue).ToString();
        }
    }
}
