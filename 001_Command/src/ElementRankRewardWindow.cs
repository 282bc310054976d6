/*
 * Builds a scrollable list of rank reward rows, one row for each entry in ElementLevelMgr's
 * elementPointRanklist. RefreshRewardView runs once after the controls are found and again before
 * each open. It reuses rows made earlier and clones the hidden row template only when the list has
 * grown. Each row is a RankRewardGroup, which shows a cup icon for a single rank or a label for a
 * rank range, plus up to four reward items.
 */
using System.Collections.Generic;
using UnityEngine;
using core;

public class ElementRankRewardWindow : BaseWindowWrapper<ElementRankRewardWindow>
{
    private UIPanel rewardPanel;
    private UITable rewardTable;
    private UIScrollView rewardScroll;
    private GameObject rewardPrefab;
    private UIButton btnClose;
    List<RankRewardGroup> rewardGroups = new List<RankRewardGroup>();
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Container_Rank").gameObject;
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(btnClose.onClick, Close);

        // Hiding the template keeps it out of the visible table. Clones made from it by
        // NGUITools.AddChild start inactive too, which is why RefreshRewardView activates each row
        // it uses.
        rewardPrefab.SetActive(false);
        subUIPanels.Add(rewardPanel);

        rewardGroups.Clear();
        RefreshRewardView();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The return hook is added here and removed in OnPreClose, so the return action closes
        // this window only while it is open.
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
        for (int i = 0; i < Singleton<ElementLevelMgr>.Instance.elementPointRanklist.Count; i++)
        {
            // Rows are created only when the list holds more entries than there are rows. For
            // example, with 3 rows and 5 entries, rows 4 and 5 are cloned and then all 5 are
            // filled.
            if (i >= rewardGroups.Count)
            {
                var go = NGUITools.AddChild(rewardTable.gameObject, rewardPrefab);
                var rewardGroup = new RankRewardGroup();
                rewardGroup.InitGroup(go);
                rewardGroups.Add(rewardGroup);
            }
            rewardGroups[i].SetGroupValue(Singleton<ElementLevelMgr>.Instance.elementPointRanklist[i]);
            rewardGroups[i].parent.SetActive(true);
        }

        // Rows past the current list length stay in the table but are hidden, so a shorter list
        // after a refresh shows no stale entries.
        for (int i = Singleton<ElementLevelMgr>.Instance.elementPointRanklist.Count; i < rewardGroups.Count; i++)
        {
            rewardGroups[i].parent.SetActive(false);
        }
        // Reposition lays out the active rows before ResetPosition moves the scroll view back to
        // its start.
        rewardTable.Reposition();
        rewardScroll.ResetPosition();
    }

    public class RankRewardGroup : UIGroup
    {
        public UISprite sptCup;
        public UILabelEx lblRank;
        public ElementPointRank reward;
        /// <summary>
        /// Four item slots, bound in InitGroup to RewardList/Reward1 through Reward4.
        /// </summary>
        public BagItemGroup[] itemList = new BagItemGroup[4];
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblRank = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
            sptCup = _parent.GetChildControl<UISprite>("Spt_Rank");
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = new BagItemGroup();
                var rewardName = string.Format("RewardList/Reward{0}", i+1);
                itemList[i].InitGroup(_parent.GetChildControl<Transform>(rewardName).gameObject);
            }
        }

        public void SetGroupValue(ElementPointRank _rankReward)
        {
            // An entry covering one rank (minIndex equal to maxIndex) shows that rank's cup icon,
            // looked up in ArenaRankIcon by minIndex. A range shows a text label built from the
            // two rank strings joined by "ArenaRank~".
            if (_rankReward.minIndex == _rankReward.maxIndex)
            {
                sptCup.gameObject.SetActive(true);
                lblRank.gameObject.SetActive(false);
                RefIcon.SetSprite(sptCup, ArenaMgr.ArenaRankIcon[_rankReward.minIndex]);
            }
            else
            {
                sptCup.gameObject.SetActive(false);
                lblRank.gameObject.SetActive(true);
                lblRank.text = GeneralDefine.GetRankString(_rankReward.minIndex) + "ArenaRank~" + GeneralDefine.GetRankString(_rankReward.maxIndex);
            }
            reward = _rankReward;
            if (reward == null)
            {
                return;
            }
            var rewardList = _rankReward.reward;
            // At most four rewards are shown. With two rewards, slots 3 and 4 are hidden by the
            // loop below.
            var count = Mathf.Min(itemList.Length, rewardList.Count);
            for (int i = 0; i < count; i++)
            {
                itemList[i].Show(true);
                itemList[i].SetData(rewardList[i],false);
                itemList[i].SetCount(rewardList[i].count.ToString(),false);
                itemList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = count; i < itemList.Length; i++)
            {
                itemList[i].Show(false);
            }
            // The row name is minIndex plus a fixed offset; for example, minIndex 3 gives
            // "10000003". This keeps names the same digit count, so as strings they sort in
            // minIndex order.
            parent.name = (10000000 + _rankReward.minIndex).ToString();
        }
    }
}
