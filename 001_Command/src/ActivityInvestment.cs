/*
 * Shows the investment plan page in two states: before purchase, a plan table and a buy button;
 * after purchase, a scrolling list of stage rewards that can be claimed. OnInitUIControlLogic
 * binds the prefab controls once. OnPreOpen and OnPreClose add and remove four network handlers.
 * Refresh reads investmentInfo and investmentRwdList from ActivityMgr and redraws the page.
 * Buttons only send requests through ActivityMgr, and the view changes when a reply reaches a
 * handler that calls Refresh or RefreshRwardList. Each InvestmentRwdGroup wraps one cloned list
 * row and keeps the StageRewardInfo it last showed, which both its status display and its claim
 * button read.
 */
using System.Collections.Generic;

using UnityEngine;
using c2g;
using core;

using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;
using ProtoEnum = core.ProtoEnum;

public class ActivityInvestment : ActivitySubWindow
{
    /// <summary>
    /// One reward row: a title, three item slots each with a claimed overlay, and a claim button.
    /// SetGroupValue must run with a non-null reward before RefreshStatus or ReceiveLevelReward,
    /// because both read rwdInfo, which is null until then.
    /// </summary>
    public class InvestmentRwdGroup : UIGroup
    {
        public UILabelEx lblTitle;
        public UIButton btnReceive;
        public UILabelEx lblRwdStatus;
        public UnityEngine.GameObject receiveDoneTag;

        public StageRewardInfo rwdInfo;

        /// <summary>
        /// Slot i is bound to the child RewardList/Reward{i+1}, and InitGroup fills both arrays in
        /// the same loop, so index i in itemGroupList and getDone always refers to the same slot.
        /// </summary>
        public BagItemGroup[] itemGroupList = new BagItemGroup[3];
        public UnityEngine.GameObject[] getDone = new UnityEngine.GameObject[3];

        public override void InitGroup(UnityEngine.GameObject _parent)
        {
            base.InitGroup(_parent);
            lblTitle = _parent.GetChildControl<UILabelEx>("Lbl_Text");
            btnReceive = _parent.GetChildControl<UIButton>("Btn_Get");
            EventDelegate.Set(btnReceive.onClick, ReceiveLevelReward);
            lblRwdStatus = _parent.GetChildControl<UILabelEx>("Btn_Get/Lbl_Content");
            receiveDoneTag = _parent.GetChildControl<UnityEngine.Transform>("Btn_GetDone").gameObject;

            for (int i = 0; i < itemGroupList.Length; i++)
            {
                itemGroupList[i] = new BagItemGroup();
                string path = string.Format("RewardList/Reward{0}", i + 1);
                itemGroupList[i].InitGroup(_parent.GetChildControl<UnityEngine.Transform>(path).gameObject);
                getDone[i] = _parent.GetChildControl<UnityEngine.Transform>(path + "/Spt_GetDone").gameObject;
            }
        }

        /// <summary>
        /// A null argument returns at once and leaves rwdInfo and the slots unchanged. Items fill
        /// slots in order and every slot past the item count is hidden. For example, two items show
        /// slots 0 and 1 and hide slot 2, while a fourth item gets no slot.
        /// </summary>
        public void SetGroupValue(StageRewardInfo _rwdInfo)
        {
            if (_rwdInfo == null)
            {
                return;
            }

            rwdInfo = _rwdInfo;
            // The localized format receives the stage number as its only argument.
            lblTitle.text = string.Format(GameMessage.GetLang("$Win_Activity_Investment_Total_4"), _rwdInfo.stage);
            List<RewardStruct> rdwList = _rwdInfo.rwdItemList;
            int count = Mathf.Min(itemGroupList.Length, rdwList.Count);

            for (int i = 0; i < count; i++)
            {
                itemGroupList[i].parent.SetActive(true);
                itemGroupList[i].SetData(rdwList[i]);
                itemGroupList[i].SetCount(rdwList[i].count.ToString());
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Bottom);
            }

            for (int i = count; i < itemGroupList.Length; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
        }

        /// <summary>
        /// Complete shows the done tag and the item overlays and hides the button. Enable shows an
        /// active button with the get text. Any other status shows a disabled button with the
        /// low-level text.
        /// </summary>
        public void RefreshStatus()
        {
            receiveDoneTag.SetActive(rwdInfo.status == FetchStatus.FetchStatus_Complete);
            btnReceive.gameObject.SetActive(rwdInfo.status != FetchStatus.FetchStatus_Complete);
            btnReceive.isEnabled = rwdInfo.status == FetchStatus.FetchStatus_Enable;
            lblRwdStatus.text = rwdInfo.status == FetchStatus.FetchStatus_Enable ? "$Win_ActivityReward_Get" : "$Win_ActivityReward_LowLevel";
            // The row name puts unclaimed rows ("a") ahead of claimed rows ("b") in name order,
            // then orders them by stage. D10 zero-pads the stage, so stage 5 becomes a0000000005
            // and sorts before a0000000012, matching numeric order.
            parent.name = (rwdInfo.status == FetchStatus.FetchStatus_Complete ? "b" : "a") + rwdInfo.stage.ToString("D10");

            // Only slots that hold an item have their overlay updated; hidden slots keep their
            // previous overlay state.
            int count = Mathf.Min(itemGroupList.Length, rwdInfo.rwdItemList.Count);

            for (int i = 0; i < count; i++)
            {
                getDone[i].SetActive(rwdInfo.status == FetchStatus.FetchStatus_Complete);
            }
        }

        /// <summary>
        /// Only sends the claim for this row's rewardID. The row is redrawn when the reply reaches
        /// the window's S0c17 handler.
        /// </summary>
        public void ReceiveLevelReward()
        {
            PluginSingleton<ActivityMgr>.Instance.Send_FetchInvestmentIncome(rwdInfo.rewardID);
        }
    }

    private UnityEngine.GameObject before;
    private UIButton btnBuy;
    private UILabelEx lblConditionTip;
    private UILabelEx lblInvestmentPrice;
    private UILabelEx lblIncomeTotal;

    private UnityEngine.GameObject after;
    private UnityEngine.GameObject rwdGroupTemplate;
    private UILabelEx lblAlreadyGet;

    private core.IPActivityInfo.data info;
    private core.IPActivityAward.data reward;

    private bool alreadyBuy;

    private UIButton btnRule;

    /// <summary>
    /// Row pool in which index i shows investmentRwdList[i]. Rows are added when the list grows but
    /// never removed; spare rows are hidden and reused later.
    /// </summary>
    private List<InvestmentRwdGroup> rwdGroupList = new List<InvestmentRwdGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        UILabelEx lblPlanTime = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");
        lblPlanTime.text = GameMessage.GetLang("EARNING_NOTICE");
        // Earnings labels are cumulative. If plans 1 to 3 earn 10, 20 and 30, the labels read 10,
        // 30 and 60.
        int totalEarning = 0;
        for (int i = 0; i < 6; i++)
        {
            string path = string.Format("Container_Before/Container_Bg/Lbl_level{0}", i + 1);
            UILabelEx lblPlanLev = uiPrefab.GetChildControl<UILabelEx>(path);
            // RefInvest is queried with 1-based plan numbers, so loop index i maps to plan i + 1.
            lblPlanLev.text = RefInvest.GetLevel(i + 1).ToString();

            string path2 = string.Format("Container_Before/Container_Bg/Lbl_earning{0}", i + 1);
            UILabelEx lblPlanEarning = uiPrefab.GetChildControl<UILabelEx>(path2);
            totalEarning += RefInvest.GetEarnings(i + 1);
            lblPlanEarning.text = totalEarning.ToString();
        }

        before = uiPrefab.GetChildControl<UnityEngine.Transform>("Container_Before").gameObject;

        btnBuy = uiPrefab.GetChildControl<UIButton>("Container_Before/Btn_Green");
        EventDelegate.Set(btnBuy.onClick, OnBuyInvestment);

        lblIncomeTotal = uiPrefab.GetChildControl<UILabelEx>("Lbl_CrystalGetDone");
        lblInvestmentPrice = uiPrefab.GetChildControl<UILabelEx>("Container_Before/Lbl_CrystalNeed");
        lblConditionTip = uiPrefab.GetChildControl<UILabelEx>("Container_Before/Lbl_Tip");

        after = uiPrefab.GetChildControl<UnityEngine.Transform>("Container_After").gameObject;
        string rwdListPath = "Container_After/UISv_List/Panel/";
        rewardPanel = uiPrefab.GetChildControl<UIPanel>(rwdListPath);
        rewardTable = uiPrefab.GetChildControl<UITable>(rwdListPath + "UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>(rwdListPath);

        rwdGroupTemplate = uiPrefab.GetChildControl<UnityEngine.Transform>(rwdListPath + "Prefab_Reward").gameObject;
        // The template is hidden before any clone is made, so clones start inactive and
        // RefreshRwardList must activate each row it uses.
        rwdGroupTemplate.SetActive(false);
        rwdGroupList.Clear();

        lblAlreadyGet = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_DiamondNumber");

        subUIPanels.Add(rewardPanel);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RuleType_Investment);
    }

    // ----------------------------------------------------------------
    // 频道功能
    //-----------------------------------------------------------------
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        //----------NetMessage注册----------

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x16, S0c16_InvestmentPlanPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x17, S0c17_FetchInvestmentIncome);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x18, S0c18_UpdateInvestmentAward);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x0c, 0x19, S0c19_BuyInvestmentFund);
    }

    /// <summary>
    /// Removes the same four handlers OnPreOpen added, using the same method groups, so that a
    /// closed window no longer receives these replies.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();

        //--------NetMessage反注册--------
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x16, S0c16_InvestmentPlanPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x17, S0c17_FetchInvestmentIncome);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x18, S0c18_UpdateInvestmentAward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x0c, 0x19, S0c19_BuyInvestmentFund);
    }

    /// <summary>
    /// Rebuilds the whole page from ActivityMgr. S0c16 and successful S0c17 or S0c19 replies call
    /// it again, so the page follows each server update.
    /// </summary>
    protected override void Refresh()
    {
        base.Refresh();
        info = PluginSingleton<ActivityMgr>.Instance.investmentInfo;
        // Only the value 1 counts as bought; any other value shows the purchase view.
        alreadyBuy = info.isBuyFund == 1;

        before.SetActive(!alreadyBuy);
        after.SetActive(alreadyBuy);

        lblConditionTip.text = string.Format(GameMessage.GetLang("Investment_Buy_Condition"), info.vipLimit);
        lblInvestmentPrice.text = info.fundPrice.ToString();
        lblIncomeTotal.text = info.incomeTotal.ToString();
        lblAlreadyGet.text = info.fetchedTotal.ToString();

        // The button effect runs only while the plan is unbought and is stopped once it is bought.
        if (!alreadyBuy)
        {
            UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_1", btnBuy.gameObject);
        }
        else
        {
            UIWidgetEffect.StopEffect(btnBuy.gameObject);
        }

        RefreshRwardList();
    }

    /// <summary>
    /// Grows the row pool to match the reward list, fills and restyles each used row, and hides the
    /// rest. For example, with 5 pooled rows and 3 rewards, rows 0 to 2 are filled and rows 3 and 4
    /// are hidden.
    /// </summary>
    private void RefreshRwardList()
    {
        List<StageRewardInfo> rwdList = PluginSingleton<ActivityMgr>.Instance.investmentRwdList;

        for (int i = 0; i < rwdList.Count; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                InvestmentRwdGroup rwdGroup = new InvestmentRwdGroup();
                UnityEngine.GameObject rwdObj = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
                rwdGroup.InitGroup(rwdObj);
                rwdGroupList.Add(rwdGroup);
            }

            // Activation is required because each clone comes from a template that was hidden
            // before cloning.
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(rwdList[i]);
            rwdGroupList[i].RefreshStatus();

        }

        for (int i = rwdList.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }

        // Asks the table to lay out again on its next update, after rows have been shown, hidden
        // or renamed.
        rewardTable.repositionNow = true;
    }

    //-----------------------------------------------------------------
    // 按钮事件
    //-----------------------------------------------------------------
    private void OnBuyInvestment()
    {
        // Guards against buying twice.
        if (alreadyBuy)
        {
            Debug.LogError("状态错误～投资计划已经购买～");
            return;
        }

        // Both checks must pass before the request is sent. Because of short-circuit evaluation,
        // the diamond check runs only if the VIP check passes.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(info.vipLimit) && PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.PrizeType_Diamond, info.fundPrice))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c19_BuyInvestmentFund();
        }
    }

    //-----------------------------------------------------------------
    // 消息处理
    //-----------------------------------------------------------------
    void S0c16_InvestmentPlanPanel(CrystalNetClient.NetworkPacket _msg)
    {
        Refresh();
    }

    void S0c17_FetchInvestmentIncome(CrystalNetClient.NetworkPacket _msg)
    {
        S_FetchInvestmentIncome.data mdg = _msg.GetPacketData<S_FetchInvestmentIncome.data>();
        // The page is redrawn only on success; any other result leaves the view unchanged.
        if (mdg.ret == ProtoEnum.GeneralErrorResult.GeneralErrorResult_Success)
        {
            Refresh();
        }
    }

    void S0c18_UpdateInvestmentAward(CrystalNetClient.NetworkPacket _msg)
    {
        // Redraws only the reward rows; the header totals and before/after state stay as they
        // were.
        RefreshRwardList();
    }

    void S0c19_BuyInvestmentFund(CrystalNetClient.NetworkPacket _msg)
    {
        S_BuyInvestmentFund.data mdg = _msg.GetPacketData<S_BuyInvestmentFund.data>();
        // The page switches to the bought view only when the purchase succeeds.
        if (mdg.ret == ProtoEnum.GeneralErrorResult.GeneralErrorResult_Success)
        {
            Refresh();
        }
    }
}
