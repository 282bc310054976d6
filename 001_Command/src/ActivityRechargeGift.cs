/*
 * Lists the accumulated-recharge stage rewards as rows in a scrollable table. Each row is a
 * RwdGroup cloned from a hidden template and reused on later refreshes. A row shows the stage
 * title, up to six reward items and the button that matches its fetch status. Claiming sends a
 * fetch request, and the server's reply opens the reward window and refreshes the list; other
 * packets refresh only the rows or only the recharged amount. The countdown label is updated every
 * frame between OnPreOpen and OnPreClose.
 */
using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;

public class ActivityRechargeGift : ActivitySubWindow
{
    /// <summary>
    /// One stage row. SetGroupValue must run with non-null data before RefreshStatus or
    /// ReceiveLevelReward, because both read rwdInfo.
    /// </summary>
    public class RwdGroup : UIGroup
    {
        private const int MAX_ITEM_COUNT = 6;

        public UILabelEx lblTitle;
        public UIButton btnReceive;
        public UIButton btnRecharge;
        public GameObject receiveDoneTag;

        public StageRewardInfo rwdInfo;
        public BagItemGroup[] itemGroupList = new BagItemGroup[MAX_ITEM_COUNT];
        public GameObject[] getDone = new GameObject[MAX_ITEM_COUNT];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblTitle = _parent.GetChildControl<UILabelEx>("Lbl_Text");
            btnReceive = _parent.GetChildControl<UIButton>("Btn_Get");
            EventDelegate.Set(btnReceive.onClick, ReceiveLevelReward);
            btnRecharge = _parent.GetChildControl<UIButton>("Btn_Buy");
            EventDelegate.Set(btnRecharge.onClick, OnRecharge);
            receiveDoneTag = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;
            // Item slots are found under RewardList/Reward1 to Reward6, each with a Spt_GetDone
            // mark that RefreshStatus toggles.
            for (int i = 0; i < itemGroupList.Length; i++)
            {
                itemGroupList[i] = new BagItemGroup();
                string path = string.Format("RewardList/Reward{0}", (i + 1));
                itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
                getDone[i] = _parent.GetChildControl<Transform>(path + "/Spt_GetDone").gameObject;
            }
        }
        public void SetGroupValue(StageRewardInfo _rwdInfo)
        {
            // Null input is ignored, so the row keeps its previous data and display.
            if (_rwdInfo == null)
            {
                return;
            }
            rwdInfo = _rwdInfo;
            this.lblTitle.text = string.Format(GameMessage.GetLang("$Win_Act_BuyEndless_Condition"), _rwdInfo.stage);

            List<RewardStruct> rwInfo = _rwdInfo.rwdItemList;
            int min = Mathf.Min(itemGroupList.Length, rwInfo.Count);

            for (int i = 0; i < min; i++)
            {
                itemGroupList[i].parent.SetActive(true);
                itemGroupList[i].SetData(rwInfo[i]);
                itemGroupList[i].SetCount(rwInfo[i].count.ToString(), false);
                // Counts above 99999, such as 100000, get font size 32; counts of 99999 and below
                // get 40.
                itemGroupList[i].itemNumber.fontSize = rwInfo[i].count > 99999 ? 32 : 40;
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            // Slots beyond the reward count are hidden, so a row with fewer items shows no stale
            // entries.
            for (int i = min; i < itemGroupList.Length; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
        }
        public void RefreshStatus()
        {
            receiveDoneTag.SetActive(rwdInfo.status == FetchStatus.Applied);
            btnReceive.gameObject.SetActive(rwdInfo.status == FetchStatus.Finished);
            btnRecharge.gameObject.SetActive(rwdInfo.status == FetchStatus.NotFinished);
            // At stage 500, an unclaimed row is named "a0000000500" and a claimed one
            // "b0000000500". The zero padding makes name order match stage order, and in name
            // order unclaimed rows come before claimed ones.
            parent.name = rwdInfo.status == FetchStatus.Applied ? "b" + rwdInfo.stage.ToString("D10") : "a" + rwdInfo.stage.ToString("D10");

            // Only the done marks of visible slots are updated.
            int min = Mathf.Min(itemGroupList.Length, rwdInfo.rwdItemList.Count);
            for (int i = 0; i < min; i++)
            {
                getDone[i].SetActive(rwdInfo.status == FetchStatus.Applied);
            }
        }
        public void ReceiveLevelReward()
        {
            ActivityMgr.Instance.Send_C0c25_FetchAccumRechargeAward(rwdInfo.rewardID);
        }

        public void OnRecharge()
        {
            DefaultOpen.OpenRechargeWindow();
        }
    }

    private UILabelEx time;
    private UILabelEx lblRecharge;
    private GameObject rwdGroupTemplate;
    private UIButton btnRule;

    /// <summary>
    /// Row pool grown on demand; rows beyond the current list are hidden rather than destroyed.
    /// </summary>
    List<RwdGroup> rwdGroupList = new List<RwdGroup>();
    core.ARActivityInfo.data info;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rwdGroupList.Clear();
        time = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");
        lblRecharge = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_DiamondNumber");

        //奖励
        string rewardPath = "UISv_Reward/Panel";
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>(rewardPath);
        this.rewardTable = uiPrefab.GetChildControl<UITable>(rewardPath + "/UIGrid");
        this.rewardScroll = uiPrefab.GetChildControl<UIScrollView>(rewardPath);
        rwdGroupTemplate = uiPrefab.GetChildControl<Transform>(rewardPath + "/Prefab_Reward").gameObject;
        // The template itself is kept hidden; the rows are clones of it.
        rwdGroupTemplate.SetActive(false);
        subUIPanels.Add(this.rewardPanel);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        ProtolHandler.Instance.RegisterHandler(12, 40, S0c28_OnceRechargePanel);
        ProtolHandler.Instance.RegisterHandler(12, 37, S0c25_FetchAccumRechargeAward);
        ProtolHandler.Instance.RegisterHandler(12, 38, S0c26_UpdateAccumRechargeAward);
        ProtolHandler.Instance.RegisterHandler(12, 39, S0c27_UpdateAccumRechargeNum);

        // Registered here and removed in OnPreClose, so the countdown runs only while the panel is
        // open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        ProtolHandler.Instance.UnregisterHandler(12, 40, S0c28_OnceRechargePanel);
        ProtolHandler.Instance.UnregisterHandler(12, 37, S0c25_FetchAccumRechargeAward);
        ProtolHandler.Instance.UnregisterHandler(12, 38, S0c26_UpdateAccumRechargeAward);
        ProtolHandler.Instance.UnregisterHandler(12, 39, S0c27_UpdateAccumRechargeNum);

        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void Refresh()
    {
        base.Refresh();
        info = ActivityMgr.Instance.accumRechargeInfo;

        lblRecharge.text = info.recharge.ToString();
        RefreshRwardList();
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Recharge);
    }

    /// <summary>
    /// Reads the end time straight from ActivityMgr each frame, not the info cached by Refresh.
    /// </summary>
    private void RefreshTime()
    {
        time.text = TimeUtil.GetActivityTime(ActivityMgr.Instance.accumRechargeInfo.endTime);
    }

    private void RefreshRwardList()
    {
        List<StageRewardInfo> _list = ActivityMgr.Instance.accumRechargeRwdList;

        for (int i = 0; i < _list.Count; i++)
        {
            // Example: five stages on the first refresh create five rows. A later list of three
            // reuses rows 0 to 2 and hides rows 3 and 4.
            if (i >= rwdGroupList.Count)
            {
                RwdGroup group = new RwdGroup();
                GameObject go = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
                group.InitGroup(go);
                rwdGroupList.Add(group);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(_list[i]);
            rwdGroupList[i].RefreshStatus();
        }
        for (int i = _list.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }
        // Asks the table to lay out its children again, which picks up the rows shown, hidden or
        // renamed above.
        rewardTable.repositionNow = true;
    }

    #region Protol

    private void S0c28_OnceRechargePanel(NetworkPacket packet)
    {
        Refresh();
    }

    private void S0c25_FetchAccumRechargeAward(NetworkPacket packet)
    {//领奖奖励
        c2g.S_FetchAccumRechargeAward.data info = packet.GetPacketData<c2g.S_FetchAccumRechargeAward.data>();
        if (info.ret == core.ProtoEnum.GeneralErrorResult.SUCC)
        {
            // An award id with no matching stage ends here, without opening the reward window or
            // refreshing.
            StageRewardInfo rwdInfo = ActivityMgr.Instance.GetArRwdInfo(info.award);
            if (rwdInfo == null)
            {
                return;
            }
            // The window is opened before its data is set, and the whole panel is refreshed
            // afterwards.
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetData(rwdInfo.rwdItemList);
            Refresh();
        }
    }

    private void S0c26_UpdateAccumRechargeAward(NetworkPacket packet)
    {//宝箱状态改变
        // Only the rows are rebuilt; the recharged amount label stays as it is.
        RefreshRwardList();
    }

    private void S0c27_UpdateAccumRechargeNum(NetworkPacket packet)
    {//更新钻石数量
        // Only the recharged amount changes here; the rows keep their current status until another
        // refresh.
        lblRecharge.text = ActivityMgr.Instance.accumRechargeInfo.recharge.ToString();
    }

    #endregion
}
