/*
 * Shows the endless-climb reward window with two tabs: Dream, a five-layer block of per-layer
 * rewards around the player's level, and WeekRank, the ranking prize rows. Setting ViewType
 * triggers RefreshWnd only when the value changes. OnClose resets the view to None, so the Dream
 * assignment in OnOpen refreshes again on every opening. Each tab keeps its own pool of rows
 * cloned from a hidden template, and each row is named by its zero-padded index. Its table sorts
 * rows alphabetically, so name order matches list order. OpenWnd stores the level that the Dream
 * block is computed from before opening. ClimbTowerExplainWindow is a separate window that only
 * closes on its button or the return key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClimbRewardWindow : BaseWindowWrapper<ClimbRewardWindow> 
{
    /// <summary>
    /// Which tab is shown. None is the value held while closed, so any real tab assigned on open
    /// counts as a change.
    /// </summary>
    public enum RewardVieyType : int  {
        None                = 0,
        Dream               = 1,
        WeekRank            = 2,
    }
    /// <summary>
    /// Pairs a layer number with its rewards. The constructor copies the given entries into its own
    /// list, and a null list leaves it empty.
    /// </summary>
    public class ClimbRewardInfo {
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
    /// <summary>
    /// One Dream row: a layer title plus up to five reward slots. Gold counts are doubled for
    /// display while the double-drop activity is on.
    /// </summary>
    public class DreamRwdGroup : UIGroup {
        private const int MAX_ITEM_COUNT = 5;        
        public UILabelEx lblTitle = null;
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            this.lblTitle = this.parent.GetChildControl<UILabelEx>("Lbl_Level");
            for (int i = 0; i < itemGroupList.Length; ++i) {                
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

            List<RewardStruct> rwdList = _rwdInfo.rsList;
            int count = Mathf.Min(itemGroupList.Length, rwdList.Count);
            for (int i = 0; i < count; ++i) {
                this.itemGroupList[i].parent.SetActive(true);
                this.itemGroupList[i].SetData(rwdList[i], false);
                // Gold is doubled only when the activity manager's double drop is open and its
                // endless-level flag equals 1. The doubled value is written into the reward entry
                // itself before it is displayed.
                if ((PluginSingleton<ActivityMgr>.Instance.doubleDropData.endlessLvOpen == 1) &&
                    PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen && (rwdList[i].ItemType == PrizeType.Gold))
                {
                    rwdList[i].count *= 2;
                }
                this.itemGroupList[i].SetCount(rwdList[i].count.ToString(), false);
                // Counts above 99999 drop from font size 40 to 32 to fit.
                this.itemGroupList[i].itemNumber.fontSize = rwdList[i].count > 99999 ? 32 : 40;
                this.itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }            
            // Unused slots are hidden so a reused row shows no items from earlier data.
            for (int i = count; i < itemGroupList.Length; ++i) {
                itemGroupList[i].parent.SetActive(false);
            }
        }
    }
    /// <summary>
    /// One WeekRank row. It shows either a cup sprite for a single rank, a fixed label for the
    /// open-ended last bracket, or a rank-range label, followed by the prize's mail rewards.
    /// </summary>
    public class WeekRwdGroup : UIGroup {
        private const int MAX_ITEM_COUNT = 5;
        public UILabelEx lblRank = null;
        public UISprite sptCup = null;
        public UILabelEx lblOtherRank = null;   
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];           
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            this.lblRank = this.parent.GetChildControl<UILabelEx>("Lbl_Rank");
            this.sptCup = this.parent.GetChildControl<UISprite>("Spt_Rank");
            this.lblOtherRank = this.parent.GetChildControl<UILabelEx>("Lbl_Other2");
            for (int i = 0; i < itemGroupList.Length; ++i) {
                this.itemGroupList[i] = new BagItemGroup();
                string strPath = string.Format("RewardList/Reward{0}", i + 1);
                this.itemGroupList[i].InitGroup(this.parent.GetChildControl<Transform>(strPath).gameObject);
            }
        }
        public void SetGroupValue(RefEndlessPrize _refPrize)
        {
            if (_refPrize == null) {
                return;
            }
            // Equal limits mean one exact rank. That rank indexes ArenaRankIcon to choose the cup
            // sprite.
            if (_refPrize.RankLowerLimit == _refPrize.RankUpperLimit) {
                this.lblRank.gameObject.SetActive(false);
                this.lblOtherRank.gameObject.SetActive(false);
                this.sptCup.gameObject.SetActive(true);                
                RefIcon.SetSprite(this.sptCup, ArenaMgr.ArenaRankIcon[_refPrize.RankLowerLimit]);
            }
            else if (_refPrize.RankUpperLimit == 99999999) {
                this.lblRank.gameObject.SetActive(false);
                this.lblOtherRank.gameObject.SetActive(true);
                this.sptCup.gameObject.SetActive(false);
            }
            else {
                this.lblRank.gameObject.SetActive(true);
                this.lblOtherRank.gameObject.SetActive(false);
                this.sptCup.gameObject.SetActive(false);                
                // Any other bracket shows lower and upper ranks built with
                // GeneralDefine.GetRankString.
                this.lblRank.text = GeneralDefine.GetRankString(_refPrize.RankLowerLimit) +
                    "ArenaRank~" + GeneralDefine.GetRankString(_refPrize.RankUpperLimit);
            }

            // Rewards come indirectly: prize, then mail entry, then the mail's PrizeID reward
            // list.
            RefMail refMail = RefMail.GetRef(_refPrize.MailID);
            List<RewardStruct> rwdList = RefReward.GetRewardList(refMail.PrizeID, null);
            int count = Mathf.Min(itemGroupList.Length, rwdList.Count);
            for(int i = 0; i < count; ++i) {
                this.itemGroupList[i].Show(true);
                this.itemGroupList[i].SetData(rwdList[i], false);                
                this.itemGroupList[i].SetCount(rwdList[i].count.ToString(), false);
                this.itemGroupList[i].itemNumber.fontSize = rwdList[i].count > 99999 ? 32 : 40;
                this.itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = count; i < itemGroupList.Length; ++i) {
                itemGroupList[i].parent.SetActive(false);
            }
        }
    }

    #region member
    private UIButtonEx btnClost = null;
    private GameObject rwdGroup_Template_Dream = null;
    private UIPanel uiPanel_1 = null;
    private UITable uiTable_1 = null;
    private UIScrollViewEx scroll_1 = null;
    private GameObject rwdGroup_Template_Week = null;
    private UIPanel uiPanel_2 = null;
    private UITable uiTable_2 = null;
    private UIScrollViewEx scroll_2 = null;
    /// <summary>
    /// Current tab. Written through ViewType so a change refreshes the window; OnClose writes the
    /// field directly to avoid a refresh.
    /// </summary>
    private RewardVieyType viewType = RewardVieyType.None;
    /// <summary>
    /// Toggle components on the same two tab buttons, used to mark Dream as selected when the
    /// window opens.
    /// </summary>
    private UIToggle[] tgeViewType = new UIToggle[2];
    /// <summary>
    /// Player level that picks the Dream block; set by OpenWnd.
    /// </summary>
    private int curLevel = 0;
    private List<DreamRwdGroup> dreamRwdGroupList = new List<DreamRwdGroup>();
    private List<WeekRwdGroup> weekRwdGroupList = new List<WeekRwdGroup>();
    #endregion
    public RewardVieyType ViewType
    {
        set
        {
            // Assigning the current tab again does nothing, so clicking the already active tab
            // does not rebuild the rows.
            if (viewType != value) {
                this.viewType = value;
                RefreshWnd();
            }
        }
    }

    protected override void OnInitUIControlLogic()  
    {  
        base.OnInitUIControlLogic();        
        dreamRwdGroupList.Clear();
        weekRwdGroupList.Clear();
        btnClost = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
        EventDelegate.Set(this.btnClost.onClick, Close);        
        UIButton[] typeBtns = new UIButton[2];
        typeBtns[0] = uiPrefab.GetChildControl<UIButton>("Btn_Dream");
        // The tab buttons only change ViewType; the setter does the refresh.
        EventDelegate.Set(typeBtns[0].onClick, delegate ()
        {
            this.ViewType = RewardVieyType.Dream;
        });
        typeBtns[1] = uiPrefab.GetChildControl<UIButton>("Btn_Week");
        EventDelegate.Set(typeBtns[1].onClick, delegate ()
        {
            this.ViewType = RewardVieyType.WeekRank;
        });
        tgeViewType[0] = uiPrefab.GetChildControl<UIToggle>("Btn_Dream");
        tgeViewType[1] = uiPrefab.GetChildControl<UIToggle>("Btn_Week");

        this.rwdGroup_Template_Dream = this.uiPrefab.GetChildControl<Transform>("UISv_Dream/Container_Reward").gameObject;
        this.rwdGroup_Template_Dream.SetActive(false);
        string panelPath = "UISv_Dream/Panel";
        this.uiPanel_1 = this.uiPrefab.GetChildControl<UIPanel>(panelPath);
        this.uiTable_1 = this.uiPrefab.GetChildControl<UITable>(panelPath + "/UIGrid");
        this.scroll_1 = this.uiPrefab.GetChildControl<UIScrollViewEx>(panelPath);
        if (this.uiTable_1 != null) {
            // Alphabetic sorting together with the eight-digit index names keeps rows in list
            // order; unpadded names would put 10 before 2.
            this.uiTable_1.sorting = UITable.Sorting.Alphabetic;
            // After each re-layout the scroll view is reset to its start.
            this.uiTable_1.onReposition = this.scroll_1.ResetPosition;
        }
        subUIPanels.Add(this.uiPanel_1);
        this.rwdGroup_Template_Week = this.uiPrefab.GetChildControl<Transform>("UISv_Week/Container_Rank").gameObject;
        this.rwdGroup_Template_Week.SetActive(false);
        panelPath = "UISv_Week/Panel";
        this.uiPanel_2 = this.uiPrefab.GetChildControl<UIPanel>(panelPath);
        this.uiTable_2 = this.uiPrefab.GetChildControl<UITable>(panelPath + "/UIGrid");
        this.scroll_2 = this.uiPrefab.GetChildControl<UIScrollViewEx>(panelPath);
        if (this.uiTable_2 != null) {
            this.uiTable_2.sorting = UITable.Sorting.Alphabetic;
            this.uiTable_2.onReposition = this.scroll_2.ResetPosition;
        }
        subUIPanels.Add(this.uiPanel_2);
    }

    protected override void OnPreOpen()  
    {  
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }  

    protected override void OnPreClose()  
    {  
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn,DoClose);
    }  

    protected override void OnOpen()
    {
        base.OnOpen();
        // Selects Dream on every opening. The toggle is set as well so the tab highlight matches
        // the content.
        this.ViewType = RewardVieyType.Dream;
        this.tgeViewType[0].value = true;
    }
    protected override void OnClose()
    {
        base.OnClose();
        // Resets to None without refreshing, so the next OnOpen sees a change.
        this.viewType = RewardVieyType.None;
    }

    void RefreshWnd()
    {
        switch (this.viewType)
        {
            case RewardVieyType.Dream:
                RefreshDreamReward();
                break;
            case RewardVieyType.WeekRank:
                RefreshWeekReward();
                break;
            default:
                break;
        }
    }
    // 梦幻岛刷新
    void RefreshDreamReward()
    {
        // Scroll position is reset before the rows change.
        this.scroll_1.ResetPosition();

        // 规定: 换算出当前级数距离5轮回开始的间隔, 5为一阶段显示奖励
		int group = 0;
		int Layer = 0;

        // The block starts at a multiple of 5 plus 1. Below the last level, level 7 gives group 2
        // and start layer 6, and level 10 gives group 3 and start layer 11. Once the last level is
        // reached, the block is taken one step back: level 50 gives group 10 and start layer 46,
        // showing 46 to 50.
        if(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.IsReachLastLevel) 
        {
			group = (curLevel - 5) / 5 + 1;
		}else{	
			group = curLevel / 5 + 1;
		}

		Layer = (group - 1) * 5 + 1;		

		RefEndlessLevel endLess = RefEndlessLevel.GetRef(Layer);

        // If the start layer has no endless-level entry, the existing rows are left unchanged.
        if (endLess == null) {
            return;
        }

        List<ClimbRewardInfo> rewardInfoList = GetCurrentDreamRwdInfoList(Layer);
        for (int i = 0; i < rewardInfoList.Count; ++i)
        {
            if (i >= dreamRwdGroupList.Count)
            {
                DreamRwdGroup rwdGroup = new DreamRwdGroup();
                GameObject goGroup = NGUITools.AddChild(this.uiTable_1.gameObject, rwdGroup_Template_Dream);
                rwdGroup.InitGroup(goGroup);
                dreamRwdGroupList.Add(rwdGroup);
            }
            dreamRwdGroupList[i].parent.SetActive(true);
            dreamRwdGroupList[i].SetGroupValue(rewardInfoList[i]);
            dreamRwdGroupList[i].parent.name = i.ToString("D8");
        }
        // Rows beyond the current list are hidden but kept in the pool.
        for (int i = rewardInfoList.Count; i < dreamRwdGroupList.Count; ++i)
        {
            dreamRwdGroupList[i].parent.SetActive(false);
        }
        uiTable_1.repositionNow = true;
    }
    // 周巅峰刷新
    void RefreshWeekReward()
    {
        this.scroll_2.ResetPosition();
        // One row per entry of the endlessPrizes dictionary values, in the order the dictionary
        // enumerates them.
        List<RefEndlessPrize> prizeList = new List<RefEndlessPrize>(RefEndlessPrize.endlessPrizes.Values);
        for (int i = 0; i < prizeList.Count; ++i)
        {
            if (i >= weekRwdGroupList.Count)
            {
                WeekRwdGroup rwdGroup = new WeekRwdGroup();
                GameObject goGroup = NGUITools.AddChild(this.uiTable_2.gameObject, rwdGroup_Template_Week);
                rwdGroup.InitGroup(goGroup);
                weekRwdGroupList.Add(rwdGroup);
            }
            weekRwdGroupList[i].parent.SetActive(true);
            weekRwdGroupList[i].SetGroupValue(prizeList[i]);            
            weekRwdGroupList[i].parent.name = i.ToString("D8");
        }
        for (int i = prizeList.Count; i < weekRwdGroupList.Count; ++i)
        {
            weekRwdGroupList[i].parent.SetActive(false);
        }
        uiTable_2.repositionNow = true;
    }

    public void OpenWnd(int _curLevel)
    {
        // The level is stored before opening because the Dream refresh on open computes the block
        // from it.
        this.curLevel = _curLevel;
        DoOpen();
    }

    // 获取当前服梦幻岛奖励信息(指定起始层)
    List<ClimbRewardInfo> GetCurrentDreamRwdInfoList(int _startLevel)
    {
        List<ClimbRewardInfo> rwdInfoList = new List<ClimbRewardInfo>();
        // Collects at most five layers starting at _startLevel. It stops early at the first layer
        // whose endless-level or level entry is missing and returns what it has so far. Rewards
        // are read from the level entry.
        for (int i = _startLevel; i < _startLevel + 5; ++i)
        {
            RefEndlessLevel refEndlessLevel = RefEndlessLevel.GetRef(i);
            if (refEndlessLevel == null)
            {
                return rwdInfoList;
            }
            RefLevel refLevel = RefLevel.GetRefLevel(refEndlessLevel.LevelID);
            if (refLevel == null)
            {
                return rwdInfoList;
            }
            ClimbRewardInfo climbRwdInfo = new ClimbRewardInfo(i, RefReward.GetRewardList(refLevel.Reward));
            rwdInfoList.Add(climbRwdInfo);
        }

        return rwdInfoList;
    }

    void ShowDreamView()
    {
        this.ViewType = RewardVieyType.Dream;
    }
    void ShowWeekRankView()
    {
        this.ViewType = RewardVieyType.WeekRank;
    }

}

/// <summary>
/// Explanation window with no dynamic content; it closes through its Btn_Out button or the return
/// key.
/// </summary>
public class ClimbTowerExplainWindow : BaseWindowWrapper<ClimbTowerExplainWindow>
{
    private UIButton btnClost = null;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClost = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
        EventDelegate.Set(this.btnClost.onClick, Close);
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

    void Refresh()
    {
    }
}
