/*
 * Window listing ActivityMgr.flameRewardList, each row showing a lucky value and up to four reward
 * items. Rows are pooled from a hidden prefab, built during init and redrawn each time the window
 * opens. The close button closes it, and the return event does too, bound only while the window is
 * open.
 */
using c2g;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlameGoldRewardWindow : BaseWindowWrapper<FlameGoldRewardWindow>
{
    private UIPanel rewardPanel;
    private UITable rewardTable;
    private UIScrollView rewardScroll;
    private GameObject rewardPrefab;

    private UIButton btnClose;

    /// <summary>
    /// Row pool indexed like flameRewardList; surplus rows are hidden, not removed.
    /// </summary>
    private List<FlameGoldRewardWindow.SpecialRewardGroup> rewardGroups = new List<FlameGoldRewardWindow.SpecialRewardGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        this.rewardTable = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        this.rewardScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        this.rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Prefab_Reward").gameObject;
        this.btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");

        // Set replaces existing click delegates, so Close is the button's only click handler.
        EventDelegate.Set(this.btnClose.onClick, Close);
        this.rewardPrefab.SetActive(false);

        this.subUIPanels.Add(rewardPanel);

        rewardGroups.Clear();
        RefreshRewardView();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Bound on open and removed in OnPreClose, so the return event closes this window only
        // while it is shown.
        EventDelegate.Add(Launch.OnClickReturn, this.DoClose);

        RefreshRewardView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        EventDelegate.Remove(Launch.OnClickReturn, this.DoClose);
    }

    void RefreshRewardView()
    {
        // Reads the list from ActivityMgr on each pass, so the view matches whatever the manager
        // holds at init or open.
        for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.flameRewardList.Count; i++)
        {
            if (i >= this.rewardGroups.Count)
            {
                GameObject g = NGUITools.AddChild(this.rewardTable.gameObject, rewardPrefab);
                var rwdGroup = new FlameGoldRewardWindow.SpecialRewardGroup();
                rwdGroup.InitGroup(g);
                rewardGroups.Add(rwdGroup);
            }

            rewardGroups[i].SetGroupValue(PluginSingleton<ActivityMgr>.Instance.flameRewardList[i]);
            rewardGroups[i].parent.SetActive(true);
        }
        for (int i = PluginSingleton<ActivityMgr>.Instance.flameRewardList.Count; i < rewardGroups.Count; i++)
        {
            rewardGroups[i].parent.SetActive(false);
        }
        // Reposition lays out at once rather than on a later update, so ResetPosition then scrolls
        // against the new layout.
        this.rewardTable.Reposition();
        this.rewardScroll.ResetPosition();
    }

    #region Item细节
    public class SpecialRewardGroup : UIGroup
    {
        #region UI Var
        public UILabelEx flameGoldValue;
        /// <summary>
        /// Fixed at four slots, filled from children RewardList/Reward1 to Reward4.
        /// </summary>
        public BagItemGroup[] itemList = new BagItemGroup[4];
        #endregion

        #region Data
        public SpecialRewardInfo reward = null;
        #endregion

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            this.flameGoldValue = _parent.GetChildControl<UILabelEx>("Lbl_FlameGold");
            for (int i = 0; i < itemList.Length; i++)
            {
                this.itemList[i] = new BagItemGroup();
                string childCTRPath = string.Format("RewardList/Reward{0}", i + 1);
                this.itemList[i].InitGroup(_parent.GetChildControl<Transform>(childCTRPath).gameObject);
            }
        }

        #region 传值
        public void SetGroupValue(SpecialRewardInfo _specialReward)
        {
            this.flameGoldValue.text = _specialReward.luckyValue.ToString();
            this.reward = _specialReward;
            if (reward == null)
            {
                return;
            }
            List<RewardStruct> itemList = _specialReward.reward;

            // Rewards past the fourth are not shown; unused slots are hidden.
            int itemGroupCount = Mathf.Min(this.itemList.Length, itemList.Count);
            for (int i = 0; i < itemGroupCount; i++)
            {
                this.itemList[i].Show(true);
                this.itemList[i].SetData(itemList[i]);
                this.itemList[i].SetCount(itemList[i].count.ToString());
                this.itemList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = itemGroupCount; i < this.itemList.Length; i++)
            {
                this.itemList[i].Show(false);
            }

            // Names order rows by lucky value: 350 gives 10000350 and 1200 gives 10001200; the
            // offset keeps eight digits for values 0 to 89999999, so string order matches numeric
            // order.
            this.parent.name = (10000000 + _specialReward.luckyValue).ToString();
        }
        #endregion
    }
    #endregion
}
