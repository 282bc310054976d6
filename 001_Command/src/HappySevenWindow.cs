/*
 * Runs a seven-day activity window that has seven day buttons, a left column of task tabs for the
 * chosen day, and a right column with one row per progress stage of the chosen task. Choosing a
 * day sets ViewDay, which clears the chosen task and calls Refresh. Refresh filters activityTasks
 * by day into pooled TabGroup objects and then picks a default task or the shop panel. Choosing a
 * tab sets ViewTask, which fills pooled TaskUIGroup rows through RefreshViewTaskDetail. Server
 * packets registered in OnPreOpen redraw the same views, and OnOpen loads the task list before its
 * first Refresh.
 */
using UnityEngine;

using System.Collections.Generic;

public partial class HappySevenWindow : BaseWindowWrapper<HappySevenWindow>
{
	/// <summary>
	/// Index 0..6 stands for days 1..7. Each button and its toggle are looked up from the same
	/// "Table/Container_Toggle{i}" object in OnInitUIControlLogic.
	/// </summary>
	private UIButtonEx[] btnDays = new UIButtonEx[7];
	private UIToggle[] tgeDays = new UIToggle[7];

	/// <summary>
	/// One left-hand tab that stands for a single task of the viewed day. It keeps that task in
	/// info so SetTaskTgeState can find the selected tab by reference.
	/// </summary>
	public class TabGroup : UIGroup
	{
        public UIToggle tge;
        public UIButton btn;
        public BoxCollider collider;

        private UILabelEx lblTimes;
        private UILabelEx lblName;
        private UILabelEx lblBgName;
        /// <summary>
        /// SetTaskTgeState compares this by reference, so it must be the same instance that later
        /// reaches ViewTask through the click callback built in Refresh.
        /// </summary>
        public AchievementInfo info;

        public TabGroup() { }

        /// <summary>
        /// The three labels are children, but the toggle, button and collider are read from the tab
        /// root itself. The tab template root must therefore carry all three components.
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblName = _parent.GetChildControl<UILabelEx>("Checkmark/Lbl_Name");
            lblBgName = _parent.GetChildControl<UILabelEx>("Background/Lbl_Name");
            lblTimes = _parent.GetChildControl<UILabelEx>("Lbl_TimeTip");

            tge = _parent.GetComponent<UIToggle>();
            btn = _parent.GetComponent<UIButton>();
            collider = _parent.GetComponent<BoxCollider>();
        }

        /// <summary>
        /// The title is written to both the checked and the unchecked label so it shows in either
        /// toggle state. When the shop feature is off, the NGUI toggle group is set to 0, which
        /// takes the tab out of any radio group, and SetTaskTgeState handles selection by hand.
        /// EventDelegate.Set replaces the click handler, so reused tabs do not stack callbacks.
        /// </summary>
        public void SetGroupValue(AchievementInfo _info, EventDelegate.Callback _call)
        {
            info = _info;
            lblName.text = _info.title;
            lblBgName.text = _info.title;
            if (PluginSingleton<VersionMgr>.Instance.enHappySevenDayShop)
            {
            }
            else
                tge.group = 0;

            tge.value = false;
            EventDelegate.Set(btn.onClick, _call);
            SetRedTagState();
        }

        /// <summary>
        /// The time-tip label doubles as a red tag and is shown only while the task reports a prize
        /// to pick up.
        /// </summary>
        public void SetRedTagState()
        {
            lblTimes.gameObject.SetActive(info.CheckHasPrize());
        }
	}
   
	/// <summary>
	/// One row for one progress stage of the viewed task. The stage index picks the threshold from
	/// Process, the prize from PrizeIDList and the format argument from FirstArgsList.
	/// </summary>
	public class TaskUIGroup : UIGroup
	{
        private UILabelEx lbl_Name;
        private UISprite spt_Icon;
        private UILabelEx lbl_Content;
        private UILabelEx lbl_Now;
        private UIButtonEx btn_Go;
        private UIButtonEx btn_Get;
        private UILabelEx lblNoTime;
        private UISprite sptGetDone;
        /// <summary>
        /// 任务变化时，切换该字段. 当有切换时，重新设置rewards
        /// </summary>
        int curPrizeID;
        UITable uiTable;

        /// <summary>
        /// Handed by ref to TaskRewardUtilty.SetTaskRewardData on each rebuild, so the helper can
        /// update the row's reward item groups.
        /// </summary>
        Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();

        public TaskUIGroup() { }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            lbl_Name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            spt_Icon = _parent.GetChildControl<UISprite>("Spt_Icon");
            lbl_Content = _parent.GetChildControl<UILabelEx>("Lbl_Content");
            lbl_Now = _parent.GetChildControl<UILabelEx>("Lbl_Now");
            btn_Go = _parent.GetChildControl<UIButtonEx>("Btn_Go");
            btn_Get = _parent.GetChildControl<UIButtonEx>("Btn_Get");
            // Both buttons start hidden, and SetGroupValue decides which one, if either, is shown.
            btn_Go.gameObject.SetActive(false);
            btn_Get.gameObject.SetActive(false);

            lblNoTime = _parent.GetChildControl<UILabelEx>("Lbl_NoTime");
            lblNoTime.text = GameMessage.GetLang("NoTime");

            sptGetDone = _parent.GetChildControl<UISprite>("Btn_GetDone");
            uiTable = _parent.GetChildControl<UITable>("Reward");
        }

        /// <summary>
        /// Fills the task's description format with the stage argument. Sky arena grade tasks
        /// format with the grade name from ArenaMgr instead of the raw number. If formatting
        /// throws, the unformatted description is shown and the error is logged.
        /// </summary>
        private void SetDescription(RefAchievement _refData, int _progressIdx)
        {
            string description = string.Empty;
            try
            {
                switch (_refData.AchieveName)
                {
                    case Achievement.SkyArenaGradeBreak:
                        string arena = ArenaMgr.GetArenaGradeName(_refData.FirstArgsList[_progressIdx]);
                        description = string.Format(_refData.GetDescription(), arena);
                        break;
                    default:
                        description = string.Format(_refData.GetDescription(), _refData.FirstArgsList[_progressIdx]);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                description = _refData.GetDescription();
                UnityEngine.Debug.LogError("出错了~~~~~" + _refData.FirstArgsList[_progressIdx] + "\nex:  " + ex.ToString());
            }
            lbl_Content.text = description;
        }

        /// <summary>
        /// 更新任务显示内容
        /// </summary>
        /// <param name="_achievementInfo"></param>
        /// <param name="_progressIdx"></param>
        public void SetGroupValue(AchievementInfo _achievementInfo, int _progressIdx)
        {
            if (null == _achievementInfo)
            {
                UnityEngine.Debug.LogError("出错了～");
                return;
            }
            RefAchievement refData = _achievementInfo.refData;
            core.AchieveInfo.data info = _achievementInfo.data;
            // The stage index must exist in both Process and PrizeIDList before either list is
            // indexed below.
            if (_progressIdx >= refData.Process.Count)
            {
                UnityEngine.Debug.LogError("出错了～_progressIdx >= Process.Count,  achieveid:  " + refData.ID);
                return;
            }
            if (_progressIdx >= refData.PrizeIDList.Count)
            {
                UnityEngine.Debug.LogError("出错了～_progressIdx >= PrizeIDList.Count,  achieveid:  " + refData.ID);
                return;
            }
            int nowPrizeID = refData.PrizeIDList[_progressIdx];
            // A stage is open once the activity has reached the task's day. For example, with Days
            // = 3 and a current day of 2, only the "NoTime" label is shown.
            bool isOpen = refData.Days <= PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day;

            SetDescription(_achievementInfo.refData, _progressIdx);
            RefIcon.SetSprite(spt_Icon, refData.Icon);
            // Rewards are rebuilt only when this stage's prize differs from the one already built.
            if (curPrizeID != nowPrizeID)
            {
                curPrizeID = nowPrizeID;
                TaskRewardUtilty.SetTaskRewardData(uiTable, curPrizeID, ref rewards);
            }
            // The state defaults to Locked, and each achievement type below may raise it to CanGet
            // or Complete.
            TaskStateType taskState = TaskStateType.Locked;
            core.AchievementPrize.data prize = null;
            switch (refData.AchieveType)
            {
                case AchieveType.Free:
                    // Scans every pending prize without breaking, so the last one with this
                    // achieveId wins. A pending prize means CanGet. With no prize, isCompleted ==
                    // 1 means Complete, and anything else stays Locked.
                    foreach (var v in Singleton<AchivementMgr>.Instance.achievePrizes.Values)
                    {
                        if (v.achieveId != info.achieveId)
                            continue;
                        prize = v;
                    }
                    if (null != prize)
                        taskState = TaskStateType.CanGet;
                    else if (info.isCompleted == 1)
                        taskState = TaskStateType.Complete;
                    break;
                case AchieveType.Repeat:
                    // A pending prize's achieveCount is 1-based while _progressIdx is 0-based. For
                    // example, achieveCount 2 matches row 1, and only that row becomes CanGet.
                    foreach (var v in Singleton<AchivementMgr>.Instance.achievePrizes.Values)
                    {
                        if (v.achieveId != info.achieveId)
                            continue;
                        if (v.achieveCount - 1 != _progressIdx)
                            continue;
                        prize = v;
                        taskState = TaskStateType.CanGet;
                        break;
                    }
                    bool received = Singleton<AchivementMgr>.Instance.CheckPrizeReceived(refData.ID, _progressIdx);
                    // Complete needs all three: no pending prize for this row, the count at or
                    // past this stage's threshold, and the manager reporting this stage's prize as
                    // received.
                    if (null == prize && info.completeCount >= refData.Process[_progressIdx] && received)
                        taskState = TaskStateType.Complete;
                    break;
            }

            // sortIdx is 0 for CanGet, 1 for Locked and 2 for Complete. It becomes the prefix of
            // the row's object name further down.
            int sortIdx = 0;
            switch (taskState)
            {
                case TaskStateType.Locked:
                    sortIdx = 1;
                    // The closure captures refData, so the handler always opens the destination
                    // for this row's own task.
                    EventDelegate.Set(btn_Go.onClick, delegate() { OnGoto(refData.ID); });
                    break;
                case TaskStateType.CanGet:
                    sortIdx = 0;
                    if (null != prize)
                    {
                        // Captures this stage's prize sId for the pickup request. Because
                        // EventDelegate.Set replaces the handler, a reused row never fires an
                        // older prize.
                        EventDelegate.Set(btn_Get.onClick, delegate() { OnGetPrize(refData.ID, prize.sId); });
                    }
                    break;
                case TaskStateType.Complete:
                    sortIdx = 2;
                    break;
            }
            //state 1.get不可见，go可见   2.get可见，go不可见  3.get和go都不可见
            btn_Get.gameObject.SetActive(isOpen && taskState == TaskStateType.CanGet);
            btn_Go.gameObject.SetActive(isOpen && taskState == TaskStateType.Locked);
            lbl_Now.gameObject.SetActive(isOpen && taskState == TaskStateType.Locked);
            sptGetDone.gameObject.SetActive(isOpen && taskState == TaskStateType.Complete);
            lblNoTime.gameObject.SetActive(!isOpen);

            // With a pending prize, progress comes from the prize's own count. Otherwise it comes
            // from the task data. Both are capped at the stage threshold: for example, Process[i]
            // = 5 and completeCount = 7 give "5/5".
            int curIdx = 0;                                                                           //达成条件的数值
            int maxIdx = 1;                                                                           //整除于该数值，达成条件的进度值
            if (null != prize)
            {
                curIdx = Mathf.Min(refData.Process[_progressIdx], prize.completeCount);
            }
            else
            {
                maxIdx = refData.Process[_progressIdx];
                curIdx = Mathf.Min(maxIdx, info.completeCount);
            }
            lbl_Now.text = string.Format("{0}/{1}", curIdx, refData.Process[_progressIdx]);
            // For example, a CanGet row at stage 3 is named "0_0000000003".
            parent.name = string.Format("{0}_{1:D10}", sortIdx, _progressIdx);
            lbl_Name.text = _achievementInfo.title;
        }

        /// <summary>
        /// Does nothing unless the task is known to AchivementMgr and the prize sId is nonzero.
        /// Otherwise it passes the sId to C024c_PickUpAchievePrize. The result is handled by
        /// OnS024c_PickUpAchievePrize while the window is open.
        /// </summary>
        void OnGetPrize(int achieveID, long prizeSid)
        {
            AchievementInfo achievenentData;
            if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(achieveID, out achievenentData))
            {
                Debug.LogError("OnGetPrize not exist achieveID: " + achieveID);
                return;
            }
            if (0 == prizeSid)
            {
                Debug.LogError("OnGetPrize not prizeSid = 0, achieveID: " + achieveID);
                return;
            }
            Singleton<AchivementMgr>.Instance.C024c_PickUpAchievePrize(prizeSid);
        }

        /// <summary>
        /// 任务转到对应系统
        /// </summary>
        /// <param name="achieveId">任务ID</param>
        private void OnGoto(int achieveId)
        {
            AchievementInfo achievenentData;
            if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(achieveId, out achievenentData))
            {
                Debug.LogError("OnGoto not exist achieveId:" + achieveId);
                return;
            }

            
            switch (achievenentData.refData.AchieveName)
            {
                case Achievement.Copy_NormalCall:
                    DefaultOpen.OpenRiskLevelWindow(AdventureType.Copy);
                    break;
                case Achievement.Friend_Add:
                    DefaultOpen.OpenAddFriendWindow();
                    break;
                case Achievement.Evolution_Active:
                    DefaultOpen.OpenDivinationWindow();
                    break;
                case Achievement.Arena_Evolution:
                    DefaultOpen.OpenPvpWindow();
                    break;
                case Achievement.Shop_Act_Buy:
                    DefaultOpen.PopToBuyActivity();
                    break;
                case Achievement.WorldBoss_Attack:
                    DefaultOpen.OpenWorldBossWindow();
                    break;
                case Achievement.SummonBoss_Attack:
                    DefaultOpen.OpenBossLevelWindow();
                    break;
                case Achievement.Evolution_Level:
                    DefaultOpen.OpenDivinationWindow();
                    break;
                case Achievement.Equip_Refine:
                    DefaultOpen.OpenEquipWindow();
                    break;
                case Achievement.Trial_Pass:
                    DefaultOpen.OpenTrialWindow();
                    break;
                case Achievement.Buy_Shop_Buy:
                    DefaultOpen.OpenMarketShopWindow(MarketTab.Black);
                    break;
                case Achievement.VIP_ExtractSilver:
                    DefaultOpen.OpenBuyGoldWindow();
                    break;
                case Achievement.Climb_Level:
                    DefaultOpen.OpenClimbTowerWindow();
                    break;
                case Achievement.World_Send:
                    DefaultOpen.OpenChatWindow();
                    break;
                case Achievement.Guild_Create:
                    DefaultOpen.OpenGuildWindow();
                    break;
                case Achievement.Copy_ExpCall:
                    DefaultOpen.OpenElementLevel();
                    break;
                case Achievement.Guild_Donate:
                    DefaultOpen.OpenGuildWindow();
                    break;
                case Achievement.Arena_WinCount:
                    DefaultOpen.OpenSkyArenaWindow();
                    break;
                case Achievement.Guild_Dungeon:
                    DefaultOpen.OpenGuildWindow();
                    break;
                case Achievement.Skill_Upgrade:
                    BaseWindowWrapper<PlayerChangeHeadPicWindow>.Open();
                    break;
                case Achievement.Equip_Strengthen:
                    DefaultOpen.OpenEquipWindow();
                    break;
                default:
                    break;
            }
        }
	}

    /// <summary>
    /// These templates are hidden right after lookup. Tabs and rows are cloned from them with
    /// NGUITools.AddChild.
    /// </summary>
    private UnityEngine.GameObject tabGroupTmp;
    private UnityEngine.GameObject taskGroupTmp;
    /// <summary>
    /// 左侧tabs的panel
    /// </summary>
    private UIPanel tabPanel;
    private UITable tabTable;
    private UIScrollView tabScroll;
    /// <summary>
    /// 任务panel
    /// </summary>
    UIPanel taskPanel;
    UITable taskTable;
    UIScrollView taskScroll;

    /// <summary>
    /// These pools only grow. Refresh and RefreshViewTaskDetail reuse existing entries and hide any
    /// extras beyond the current count.
    /// </summary>
    List<TabGroup> everyDayTabs = new List<TabGroup>();
    List<TaskUIGroup> taskUIList = new List<TaskUIGroup>();
    
    UnityEngine.GameObject evilEffect;
    /// <summary>
    /// 要查看的任务
    /// </summary>
    List<AchievementInfo> activityTasks = new List<AchievementInfo>();
    SeventDay viewDay;
    /// <summary>
    /// Acts only on a real change, so clicking the day already shown does nothing. Clearing
    /// viewTask makes Refresh choose a default task, or the shop, for the new day.
    /// </summary>
    public SeventDay ViewDay
    {
        set
        {
            if (viewDay != value)
            {
                viewDay = value;
                viewTask = null;
                Refresh();
            }
        }
    }
    AchievementInfo viewTask;
    /// <summary>
    /// Compares by reference, and when the shop feature is on it unchecks the shop toggle so the
    /// task panel takes over. It then marks the matching tab and redraws the stage rows.
    /// </summary>
    public AchievementInfo ViewTask
    {
        set
        {
            if (!object.ReferenceEquals(viewTask, value))
            {
                viewTask = value;
                if(PluginSingleton<VersionMgr>.Instance.enHappySevenDayShop)
                    btnShopbuy.value = false;
                SetTaskTgeState(viewTask);
                RefreshViewTaskDetail();
            }
        }
    }

    /// <summary>
    /// RefreshDayRedTags walks dayRedTags and indexes dayLockTags with the same key, so both must
    /// hold all seven days.
    /// </summary>
    Dictionary<SeventDay, UILabelEx> dayRedTags = new Dictionary<SeventDay, UILabelEx>();
    Dictionary<SeventDay, UISprite> dayLockTags = new Dictionary<SeventDay, UISprite>();
    #region 开服七天购买服饰

    UIWidget shopPanel;
    UIToggle btnShopbuy;
    UILabel lblPackageName;
    UILabel lblPackageCost;
    UILabel lblPackageDisCost;
    UIButton btnPackageBuy;
    UILabelEx lblPackageBuyDis;
    BagItemGroup itemGroup;
    UISprite sprRedTog;

    /// <summary>
    /// Set by SetPackageGoods and read by BuyPackage, so a package must have been shown before Buy
    /// can use it.
    /// </summary>
    private RefSevenDayLimitedPack data;

    #endregion
    /// <summary>
    /// One-time lookup and wiring of the window's controls. Every later method relies on the fields
    /// set here.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        UIButtonEx btn_close = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(btn_close.onClick, BaseWindowWrapper<HappySevenWindow>.Close);
        #region 天数按钮初始化
        for (int dayIdx = 0; dayIdx < btnDays.Length; dayIdx++)
        {
            // Toggle paths are 0-based while effect paths are 1-based, so day button i pairs with
            // effect object i + 1.
            string path = string.Format("Table/Container_Toggle{0}", dayIdx);
            btnDays[dayIdx] = uiPrefab.GetChildControl<UIButtonEx>(path);
            tgeDays[dayIdx] = uiPrefab.GetChildControl<UIToggle>(path);
            path = string.Format("Table/Effect/{0}", dayIdx + 1);
            dayEffectGo[dayIdx] = uiPrefab.GetChildControl<Transform>(path).gameObject;
        }
        // Each button only sets ViewDay, and the property setter does the rest.
        EventDelegate.Set(btnDays[0].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_ONE; });
        EventDelegate.Set(btnDays[1].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_TWO; });
        EventDelegate.Set(btnDays[2].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_THREE; });
        EventDelegate.Set(btnDays[3].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_FOUR; });
        EventDelegate.Set(btnDays[4].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_FIVE; });
        EventDelegate.Set(btnDays[5].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_SIX; });
        EventDelegate.Set(btnDays[6].onClick, delegate() { ViewDay = SeventDay.SEVEN_DAY_SEVEN; });
        #endregion
        tabGroupTmp = uiPrefab.GetChildControl<Transform>("UISv_MissionType/Prefab_Temp").gameObject;
        tabGroupTmp.gameObject.SetActive(false);
        taskGroupTmp = uiPrefab.GetChildControl<Transform>("Container_Mission/Prefab_MissionTemp").gameObject;
        taskGroupTmp.gameObject.SetActive(false);

        // left tabs
        tabPanel = uiPrefab.GetChildControl<UIPanel>("UISv_MissionType/Panel");
        tabTable = tabPanel.gameObject.GetComponentInChildrenFast<UITable>();
        tabScroll = tabPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        if (null != tabTable)
        {
            // Both tables use custom sorting, and each reposition resets its scroll view to the
            // top.
            tabTable.sorting = UITable.Sorting.Custom;
            tabTable.onReposition = tabScroll.ResetPosition;
        }
        //手动排序
        // mission group list
        taskPanel = uiPrefab.GetChildControl<UIPanel>("Container_Mission/UISv_Mission/Panel");
        taskTable = taskPanel.gameObject.GetComponentInChildrenFast<UITable>();
        taskScroll = taskPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        if (null != taskTable)
        {
            taskTable.sorting = UITable.Sorting.Custom;
            taskTable.onReposition = taskScroll.ResetPosition;
        }


        subUIPanels.Add(tabPanel);
        subUIPanels.Add(taskPanel);
        
        dayRedTags[SeventDay.SEVEN_DAY_ONE] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle0/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_TWO] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle1/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_THREE] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle2/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_FOUR] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle3/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_FIVE] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle4/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_SIX] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle5/Lbl_Tag");
        dayRedTags[SeventDay.SEVEN_DAY_SEVEN] = uiPrefab.GetChildControl<UILabelEx>("Table/Container_Toggle6/Lbl_Tag");
        // The red tags start hidden until RefreshDayRedTags runs.
        foreach (UILabelEx lab in dayRedTags.Values)
        {
            lab.gameObject.SetActive(false);
        }

        dayLockTags[SeventDay.SEVEN_DAY_ONE] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle0/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_TWO] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle1/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_THREE] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle2/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_FOUR] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle3/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_FIVE] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle4/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_SIX] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle5/Spt_Lock");
        dayLockTags[SeventDay.SEVEN_DAY_SEVEN] = uiPrefab.GetChildControl<UISprite>("Table/Container_Toggle6/Spt_Lock");
        foreach (UISprite sp in dayLockTags.Values)
        {
            sp.gameObject.SetActive(false);
        }

        evilEffect = uiPrefab.GetChildControl<Transform>("Evil_Effect").gameObject;

        // The shop controls are looked up only when the feature is on, and otherwise these fields
        // stay null. The uses in ViewTask, Refresh and SetTaskTgeState check the same flag first.
        if (PluginSingleton<VersionMgr>.Instance.enHappySevenDayShop)
        {
            shopPanel = uiPrefab.GetChildControl<UIWidget>("Container_Limit");
            btnShopbuy = uiPrefab.GetChildControl<UIToggle>("Tge_Shop");
            sprRedTog = uiPrefab.GetChildControl<UISprite>("Tge_Shop/Lbl_TimeTip/Spt_Bg");

            lblPackageName = uiPrefab.GetChildControl<UILabel>("Container_Limit/Lbl_Name");
            lblPackageCost = uiPrefab.GetChildControl<UILabel>("Container_Limit/Lbl_Cost");
            lblPackageDisCost = uiPrefab.GetChildControl<UILabel>("Container_Limit/Lbl_DisCost");
            btnPackageBuy = uiPrefab.GetChildControl<UIButton>("Container_Limit/Btn_Buy");
            lblPackageBuyDis = uiPrefab.GetChildControl<UILabelEx>("Container_Limit/Btn_Buy/Lbl_Content");
            itemGroup = new BagItemGroup();
            itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Limit/Prefab_Item").gameObject);

            EventDelegate.Set(btnShopbuy.onChange, SetShopShow);
            EventDelegate.Set(btnPackageBuy.onClick, BuyPackage);
        }

    }


    /// <summary>
    /// Registers four packet handlers for the open lifetime, and OnPreClose unregisters the same
    /// four.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        //info
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x49, OnS0249_LoadAchieveList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x4a, OnS024a_UpdateAchieve, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x4b, OnS024b_LoadAchievePrizeList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x02, 0x4c, OnS024c_PickUpAchievePrize, false);
        WinMsg.RegisterMsg(WinMsgType.UpdatePackageGoods, SetPackageGoods);
        // The open-panel request is sent only when the activity manager reports pending work for
        // the seven-day activity.
        if (PluginSingleton<ActivityMgr>.Instance.CheckHasActivityTODO(eActivityType.SEVEN_DAY))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_OpenActivityPanel(2002);
        }
    }

    /// <summary>
    /// The task list must load before Refresh, which filters it by day. SetDaysTge checks the
    /// button for the day set earlier by OpenWindow.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        activityTasks = Singleton<AchivementMgr>.Instance.GetAchievements(TaskType.SevenDayActivity);
        SetDaysTge(viewDay);
        Refresh();
        UIWidgetEffect.BeginEffect(this, "UI_HappySeven_01", evilEffect);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        //info
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x49, OnS0249_LoadAchieveList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x4a, OnS024a_UpdateAchieve);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x4b, OnS024b_LoadAchievePrizeList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x02, 0x4c, OnS024c_PickUpAchievePrize);
        WinMsg.RegisterMsg(WinMsgType.UpdatePackageGoods, SetPackageGoods);
    }

    /// <summary>
    /// Unchecks every day toggle and hides all tabs, so the next open starts from a blank state
    /// before SetDaysTge runs.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        for (int dayIdx = 0; dayIdx < tgeDays.Length; dayIdx++)
        {
            tgeDays[dayIdx].value = false;
        }

        for (int tabIdx = 0; tabIdx < everyDayTabs.Count; tabIdx++)
        {
            everyDayTabs[tabIdx].parent.SetActive(false);
        }
        UIWidgetEffect.StopEffect(evilEffect);
    }

    /// <summary>
    /// Refuses to open after day 7. The day number is cast directly to SeventDay, so the enum
    /// values must equal 1..7, as RefreshDayToggleEffect also assumes. The fields are assigned
    /// directly, so no Refresh runs until OnOpen.
    /// </summary>
    public void OpenWindow()
    {
        if (PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day > 7)
        {
            Debug.LogError("出错了,开服已过时间: " + PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day);
            return;
        }
        viewDay = (SeventDay)PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day;
        viewTask = null;
        Open();
    }

    /// <summary>
    /// Updates the day tags and effects, rebuilds the tab column for viewDay, and then selects a
    /// task or the shop.
    /// </summary>
    private void Refresh()
    {
        RefreshDayRedTags();
        RefreshDayToggleEffect();
        List<AchievementInfo> everyDayTask = GetEveryDayTask(activityTasks, (int)viewDay);
        for (int i = 0; i < everyDayTask.Count; ++i)
        {
            if (i >= everyDayTabs.Count)
            {
                TabGroup taskTabGroup = new TabGroup();
                taskTabGroup.InitGroup(NGUITools.AddChild(tabTable.gameObject, tabGroupTmp));
                everyDayTabs.Add(taskTabGroup);
            }
            // The task is copied into a local on each pass, so each tab's closure captures its own
            // task and not the loop variable.
            AchievementInfo info = everyDayTask[i];
            everyDayTabs[i].parent.SetActive(true);
            everyDayTabs[i].SetGroupValue(everyDayTask[i], delegate() { ViewTask = info; });
            // Tab objects are named by zero-padded position, for example "00000003" for the fourth
            // tab.
            everyDayTabs[i].parent.name = i.ToString("D8");
        }
        for (int i = everyDayTask.Count; i < everyDayTabs.Count; ++i)
        {
            everyDayTabs[i].parent.SetActive(false);
        }

        tabTable.repositionNow = true;

        // When no task is chosen and the day has tasks, the shop feature opens the shop panel;
        // otherwise the first task is chosen. A day with no tasks leaves nothing selected.
        if (viewTask == null)
        {
            if (everyDayTask.Count > 0)
            {
                if (PluginSingleton<VersionMgr>.Instance.enHappySevenDayShop)
                {
                    btnShopbuy.value = true;
                    SetShopShow();
                }
                else
                {
                    ViewTask = everyDayTask[0];
                    SetTaskTgeState(everyDayTask[0]);
                }
            }
        }
        else
        {
            // When a task is kept across a refresh, its tab is marked again and its rows are
            // redrawn with current data.
            SetTaskTgeState(viewTask);
            RefreshViewTaskDetail();
        }
    }

    /// <summary>
    /// Filled in the OnInitUIControlLogic loop, where index i holds the effect for day i + 1.
    /// </summary>
    UnityEngine.GameObject[] dayEffectGo = new UnityEngine.GameObject[7];
    /// <summary>
    /// Plays the effect only on the viewed day's button, and only once that day has been reached.
    /// For example, with viewDay 3 and current day 2, every effect is stopped.
    /// </summary>
    void RefreshDayToggleEffect()
    {
        for (int i = 0; i < btnDays.Length; i++)
        {
            int day = i + 1;
            if (day == (int)viewDay)
            {
                if (day <= PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day)
                {
                    UIWidgetEffect.BeginEffect(this, "UI_HappySeven_02", dayEffectGo[i]);
                }
                else
                {
                    UIWidgetEffect.StopEffect(dayEffectGo[i]);
                }
            }
            else
            {
                UIWidgetEffect.StopEffect(dayEffectGo[i]);
            }
        }
    }
    /// <summary>
    /// Looks the task up again by ID, so the rows use the manager's latest data. It draws one row
    /// per Process entry, reusing or creating rows and hiding the rest.
    /// </summary>
    void RefreshViewTaskDetail()
    {
        if (null == viewTask) return;
        viewTask = Singleton<AchivementMgr>.Instance.GetAchievementInfo(viewTask.refData.ID);
        for (int i = 0; i < viewTask.refData.Process.Count; ++i)
        {
            if (i >= taskUIList.Count)
            {
                TaskUIGroup missionGroupUI = new TaskUIGroup();
                missionGroupUI.InitGroup(NGUITools.AddChild(taskTable.gameObject, taskGroupTmp));
                taskUIList.Add(missionGroupUI);
            }
            taskUIList[i].parent.gameObject.SetActive(true);
            taskUIList[i].SetGroupValue(viewTask, i);
        }
        for (int i = viewTask.refData.Process.Count; i < taskUIList.Count; i++)
        {
            taskUIList[i].parent.SetActive(false);
        }
        taskTable.repositionNow = true;
    }

    /// <summary>
    /// Updates every pooled tab, including hidden ones left over from a day with more tasks.
    /// </summary>
    void RefreshTaskTabRedTag()
    {
        for (int i = 0; i < everyDayTabs.Count; i++)
        {
            everyDayTabs[i].SetRedTagState();
        }
    }

    /// <summary>
    /// Each day button shows its red tag when one of that day's tasks has a prize to pick up, and
    /// its lock while the activity has not reached that day yet.
    /// </summary>
    void RefreshDayRedTags()
    {
        // A day's lock sprite shows while its number is above the current activity day. For
        // example, on day 2, days 3 through 7 show locks.
        int curDay = PluginSingleton<ActivityMgr>.Instance.sevenDayInfo.day;
        foreach (KeyValuePair<SeventDay, UILabelEx> pair in dayRedTags)
        {
            bool hasPrize = false;
            List<AchievementInfo> dayTasks = GetEveryDayTask(activityTasks, (int)pair.Key);
            for (int i = 0; i < dayTasks.Count; i++)
            {
                if (dayTasks[i].CheckHasPrize())
                {
                    hasPrize = true;
                    break;
                }
            }
            pair.Value.gameObject.SetActive(hasPrize);
            dayLockTags[pair.Key].gameObject.SetActive((int)pair.Key > curDay);
        }
    }

    /// <summary>
    /// Only checks the viewed day's toggle, and any other value leaves all toggles unchanged.
    /// </summary>
    void SetDaysTge(SeventDay _days)
    {
        switch (_days)
        {
            case SeventDay.SEVEN_DAY_ONE:
                tgeDays[0].value = true;
                break;
            case SeventDay.SEVEN_DAY_TWO:
                tgeDays[1].value = true;
                break;
            case SeventDay.SEVEN_DAY_THREE:
                tgeDays[2].value = true;
                break;
            case SeventDay.SEVEN_DAY_FOUR:
                tgeDays[3].value = true;
                break;
            case SeventDay.SEVEN_DAY_FIVE:
                tgeDays[4].value = true;
                break;
            case SeventDay.SEVEN_DAY_SIX:
                tgeDays[5].value = true;
                break;
            case SeventDay.SEVEN_DAY_SEVEN:
                tgeDays[6].value = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns a new list of tasks whose Days equals _days, in their original order. The list is
    /// empty when none match.
    /// </summary>
    List<AchievementInfo> GetEveryDayTask(List<AchievementInfo> _allTask, int _days)
    {
        List<AchievementInfo> datas = new List<AchievementInfo>();
        for (int allTaskIdx = 0; allTaskIdx < _allTask.Count; allTaskIdx++)
        {
            AchievementInfo task = _allTask[allTaskIdx];
            if (task.refData.Days == _days)
            {
                datas.Add(task);
            }
        }
        return datas;
    }

    /// <summary>
    /// Marks only the tab holding this exact instance. Without the shop feature, that tab's
    /// collider is also disabled, so it cannot be clicked again while selected. A null task changes
    /// nothing.
    /// </summary>
    void SetTaskTgeState(AchievementInfo _task)
    {
        if (_task == null)
        {
            return;
        }

        for (int tabIdx = 0; tabIdx < everyDayTabs.Count; tabIdx++)
        {
            everyDayTabs[tabIdx].tge.value = object.ReferenceEquals(_task, everyDayTabs[tabIdx].info);
            if (PluginSingleton<VersionMgr>.Instance.enHappySevenDayShop)
                continue;
            everyDayTabs[tabIdx].collider.enabled = !object.ReferenceEquals(_task, everyDayTabs[tabIdx].info);
        }
    }

    /// <summary>
    /// Runs when the shop toggle changes. It unchecks all task tabs, swaps the shop and task
    /// panels, and fills the package only when the shop is shown.
    /// </summary>
    void SetShopShow()
    {
        for (int tabIdx = 0; tabIdx < everyDayTabs.Count; tabIdx++)
        {
            everyDayTabs[tabIdx].tge.value = false;
        }
        if (btnShopbuy.value)
        {
            shopPanel.gameObject.SetActive(true);
            taskPanel.gameObject.SetActive(false);
            SetPackageGoods();
        }
        else
        {
            shopPanel.gameObject.SetActive(false);
            taskPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The params signature lets this serve as a WinMsg handler. The 1-based viewDay indexes
    /// sevenDayRewards at viewDay - 1, so day 3 reads entry 2. Buy and the red dot are enabled only
    /// in Rewarding status, and the price turns red when crystals fall short.
    /// </summary>
    void SetPackageGoods(params object[] _objs)
    {
        data = RefSevenDayLimitedPack.GetRefSevenDayLimitedPack((int)viewDay);
        bool can = PluginSingleton<ActivityMgr>.Instance.sevenDayRewards[(int)viewDay - 1].status == (int)eSevenDayRewardStatus.eSevenDayRewardStatus_Rewarding;
        btnPackageBuy.isEnabled = can;
        sprRedTog.gameObject.SetActive(can);

        lblPackageBuyDis.text = PluginSingleton<ActivityMgr>.Instance.sevenDayRewards[(int)viewDay - 1].status == (int)eSevenDayRewardStatus.eSevenDayRewardStatus_Rewarded ? GameMessage.GetLang("enHappySevenDayHadBuy") : GameMessage.GetLang("$Win_Acitivity_Invest_Buy");
        lblPackageName.text = data.Name;
        lblPackageCost.text = data.OriginalPrice.ToString();
        lblPackageDisCost.text = data.FinalPrice.ToString();
        lblPackageDisCost.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= data.FinalPrice ? Color.white : Color.red;
        itemGroup.SetGroupValue(new RewardStruct(RefUniformItem.GetRef(data.ID), data.Amount));
        itemGroup.UseItemTips(UIWidget.Pivot.Top);
    }

    /// <summary>
    /// Sends the day number to the server only if ItemMgr confirms enough crystals for the final
    /// price.
    /// </summary>
    void BuyPackage()
    {
        if (ItemMgr.CheckItemCount(PrizeType.Crystal, data.FinalPrice, 0))
            PluginSingleton<ActivityMgr>.Instance.Send_Server7DaysReward((int)viewDay);
    }
    
	# region 任务 消息函数

    //任务信息下发
    private void OnS0249_LoadAchieveList(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    //任务数据更新
    private void OnS024a_UpdateAchieve(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_UpdateAchieve.data msg = _msg.GetPacketData<c2g.S_UpdateAchieve.data>();
        AchievementInfo achievenentData;
        if (Singleton<AchivementMgr>.Instance.achieves.TryGetValue(msg.achieveInfo.achieveId, out achievenentData))
        {
            if (achievenentData.refData.TaskType != TaskType.SevenDayActivity) return;
            if (viewTask != null && viewTask.data.achieveId == achievenentData.data.achieveId)
            {
                viewTask = achievenentData;
                RefreshViewTaskDetail();
            }
        }
    }

    //任务奖励信息下发
    private void OnS024b_LoadAchievePrizeList(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshDayRedTags();
        RefreshTaskTabRedTag();
    }

    //任务领取完成
    private void OnS024c_PickUpAchievePrize(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_PickUpAchievePrize.data msg = _msg.GetPacketData<c2g.S_PickUpAchievePrize.data>();
        if (!msg.success) return;
        core.AchievementPrize.data prizeData = null;
        if (!Singleton<AchivementMgr>.Instance.achievePrizes.TryGetValue(msg.prizeSId, out prizeData))
        {
            return;
        }
        RefAchievement refdata = RefAchievement.GetRef(prizeData.achieveId);
        if (null == refdata) return;
        if (refdata.TaskType != TaskType.SevenDayActivity) return;
        BaseWindowWrapper<GetRewardWindow>.Open();
        BaseWindowWrapper<GetRewardWindow>.instance.SetData(prizeData.prizeID);
        EventDelegate.Set(BaseWindowWrapper<GetRewardWindow>.instance.OnCloseCallBack, RefreshViewTaskDetail);
    }
	# endregion
}
