/*
 * Builds a two-tab reward window for the tower climb. The Dream tab shows one five-layer block of
 * per-layer rewards chosen from the player's current level. The WeekRank tab shows one row per
 * weekly ranking prize. At startup, GetCurrentDreamRwdInfoList walks the tower table from layer 1.
 * For each layer it takes rewards from the activity tower manager's per-layer overrides when one
 * exists, and from the tower table otherwise. RefreshWnd keeps only some of those layers and feeds
 * each to a pooled TowerRwdGroup row cloned from a hidden template. OpenWnd fills the rows before
 * opening, and the return-key handler is hooked only between OnPreOpen and OnPreClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClimbRewardJpWindow : BaseWindowWrapper<ClimbRewardJpWindow>
{
    /// <summary>
    /// One reward row: a title label plus five reward slots found under RewardList/Reward1 to
    /// RewardList/Reward5. InitGroup must run before SetGroupValue, because SetGroupValue uses the
    /// controls it looks up.
    /// </summary>
    public class TowerRwdGroup : UIGroup 
    {
        private const int MAX_ITEM_COUNT = 5;
        public UILabelEx lblTitle = null;
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            this.lblTitle = this.parent.GetChildControl<UILabelEx>("Lbl_Level");
            for(int i = 0; i < itemGroupList.Length; ++i)
            {
                this.itemGroupList[i] = new BagItemGroup();
                string strPath = string.Format("RewardList/Reward{0}", i + 1);
                this.itemGroupList[i].InitGroup(this.parent.GetChildControl<Transform>(strPath).gameObject);
            }
        }
        public void SetGroupValue(ClimbRewardInfo _rwdInfo)
        {
            if (_rwdInfo == null) {
                return;
            }
            this.lblTitle.text = string.Format(GameMessage.GetLang("ClimbReward_Layer"), _rwdInfo.layer);
            // Layer 1 overwrites the numbered title just set with a common title that takes no
            // layer argument.
            if(_rwdInfo.layer == 1){
                this.lblTitle.text = string.Format(GameMessage.GetLang("ClimbReward_Layer_Commmon"));
            }
            List<RewardStruct> rwdList = _rwdInfo.rsList;
            // Only the first five rewards are shown; a layer with seven rewards shows five.
            int count = Mathf.Min(itemGroupList.Length, rwdList.Count);
            for(int i = 0; i < count; ++i)
            {
                this.itemGroupList[i].parent.SetActive(true);
                this.itemGroupList[i].SetData(rwdList[i], false);
                this.itemGroupList[i].SetCount(rwdList[i].count.ToString(), false);
                // Counts above 99999, that is six digits or more, switch from font size 40 to 32.
                this.itemGroupList[i].itemNumber.fontSize = rwdList[i].count > 99999 ? 32 : 40;
                this.itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            // Slots past the reward count are hidden, so a reused row never shows items left over
            // from earlier data.
            for (int i = count; i < itemGroupList.Length; ++i)
            {
                itemGroupList[i].parent.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hidden row prototype; every row is a clone of it added under uiTable_1.
    /// </summary>
    private GameObject rwdGroup_Template_Dream = null; 
    private UIPanel uiPanel_1 = null;
    private UITable uiTable_1 = null;
    private UIButton close = null;

    /// <summary>
    /// Row pool that grows on demand and is reused across refreshes; the Clear in
    /// OnInitUIControlLogic keeps it in step with the freshly loaded prefab.
    /// </summary>
    private List<TowerRwdGroup> dreamRwdGroupList = new List<TowerRwdGroup>();
    public ClimbRewardJpWindow()
        : base()
    {
    }
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        dreamRwdGroupList.Clear();
        this.rwdGroup_Template_Dream = this.uiPrefab.GetChildControl<Transform>("UISv_Dream/Container_Reward").gameObject;
        this.rwdGroup_Template_Dream.SetActive(false);
        this.uiPanel_1 = this.uiPrefab.GetChildControl<UIPanel>("UISv_Dream/Panel");
        this.uiTable_1 = this.uiPrefab.GetChildControl<UITable>("UISv_Dream/Panel/UIGrid");
        this.close = this.uiPrefab.GetChildControl<UIButton>("Btn_Out");
        // Set replaces any handler already on the button, so repeated initialisation does not
        // stack close calls.
        EventDelegate.Set(this.close.onClick, DoClose);
        this.subUIPanels.Add(this.uiPanel_1);
    }
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Added here and removed in OnPreClose, so the return key closes this window only while it
        // is open.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }  

    public void OpenWnd()
    {
        RefreshWnd();
        DoOpen();
    }
    // 打开窗口时,刷新整个窗口
    void RefreshWnd() 
    {
        List<ClimbRewardInfo> rewardInfoList = GetCurrentDreamRwdInfoList();
        List<ClimbRewardInfo> rewardInfoList2 = new List<ClimbRewardInfo>();
        // Layer 1 always comes first. The loop then adds every layer divisible by 5; for layers 1
        // to 20 the kept list is 1, 5, 10, 15, 20.
        rewardInfoList2.Add(rewardInfoList[0]);
        for(int i = 0; i < rewardInfoList.Count; i++)
        {
            if(rewardInfoList[i].layer % 10 == 0)
            {
                rewardInfoList2.Add(rewardInfoList[i]);
            }
            else if(rewardInfoList[i].layer % 5 == 0)
            {
                rewardInfoList2.Add(rewardInfoList[i]);
            }
        }
        for (int i = 0; i < rewardInfoList2.Count; ++i)
        {
            // Rows are created only when the pool is shorter than the list; existing ones are
            // reactivated and refilled.
            if (i >= dreamRwdGroupList.Count)
            {
                TowerRwdGroup rwdGroup = new TowerRwdGroup();
                GameObject goGroup = NGUITools.AddChild(this.uiTable_1.gameObject, rwdGroup_Template_Dream);
                rwdGroup.InitGroup(goGroup);
                dreamRwdGroupList.Add(rwdGroup);
            }
            dreamRwdGroupList[i].parent.SetActive(true);
            dreamRwdGroupList[i].SetGroupValue(rewardInfoList2[i]);
            // Row index padded to eight digits, so row 3 is named 00000003.
            dreamRwdGroupList[i].parent.name = i.ToString("D8");
        }

        for (int i = rewardInfoList.Count; i < rewardInfoList2.Count; ++i)
        {
            dreamRwdGroupList[i].parent.SetActive(false);
        }
        // Asks the NGUI table to lay out its children again on its next update, picking up rows
        // just shown or hidden.
        uiTable_1.repositionNow = true;
    }
    // 获取当前服的累计奖励信息
    List<ClimbRewardInfo> GetCurrentDreamRwdInfoList()
    {
        List<ClimbRewardInfo> rwdInfoList = new List<ClimbRewardInfo>();
        // 根据RefLevelTower获取层数信息,再根据具体层数(假设是3)获取Level_3,与RefLevel联系起来
        for (int i = 1; i <= RefLevelTower.towerLevels.Count; ++i)
        {
            // The walk stops at the first layer whose tower or level entry is missing and returns
            // the layers gathered so far. The level entry is only checked for existence.
            RefLevelTower refLevelTower = RefLevelTower.GetRef(i);
            if (refLevelTower == null)
            {
                return rwdInfoList;
            }
            RefLevel refLevel = RefLevel.GetRefLevel(refLevelTower.LevelID);
            if (refLevel == null)
            {
                return rwdInfoList;
            }
            ClimbRewardInfo climbRwdInfo;
            // A per-layer entry from the activity tower manager takes precedence over the tower
            // table's reward.
            if(CheckHasConfig(i) != null)
            {
                climbRwdInfo = new ClimbRewardInfo(i, CheckHasConfig(i));
            }
            else
            {
                climbRwdInfo = new ClimbRewardInfo(i, RefReward.GetRewardList(refLevelTower.Reward));
            }
            rwdInfoList.Add(climbRwdInfo);
        }

        return rwdInfoList;
    }

    /// <summary>
    /// Linear search over the manager's layer rewards. The first entry for the layer wins, and null
    /// means no override, which makes the caller fall back to the tower table.
    /// </summary>
    public List<RewardStruct> CheckHasConfig(int _layer)
    {
        for(int i = 0; i < Singleton<ActivityTowerMgr>.Instance.layerRewards.Count; i++)
        {
            if(Singleton<ActivityTowerMgr>.Instance.layerRewards[i].layer == _layer)
            {
                return Singleton<ActivityTowerMgr>.Instance.layerRewards[i].reward;
            }
        }

        return null;
    }

}

/// <summary>
/// Pairs a layer number with its rewards. The constructor copies the given entries into its own
/// list, and a null list leaves it empty.
/// </summary>
public class ClimbRewardInfo
{
    public int layer;
    public List<RewardStruct> rsList = new List<RewardStruct>();
    public ClimbRewardInfo(int _layer, List<RewardStruct> _rsList)
    {
        layer = _layer;
        rsList.Clear();
        if (_rsList != null) {
            rsList.AddRange(_rsList);
        }
    }
}
