/*
 * Shows a three-tier investment fund (low, secondary, high) whose reward list has seven day rows
 * per tier. investmentEnRwdList is read as one flat list: entries 0–6 belong to the low tier, 7–13
 * to the secondary tier and 14–20 to the high tier. The same seven row objects are refilled for
 * whichever tier is shown. OnCheckFecth picks the tier holding the first claimable reward,
 * switches its toggle on and refreshes the rows, price and VIP requirement. It runs on open, on
 * the ReceiveLvReward window message and on the new-investment panel reply. Buying and claiming
 * only send requests through ActivityMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using CrystalNetClient;
using core;

public class ActivityInvestmentEn : ActivitySubWindow
{
    /// <summary>
    /// One day row of the list: a title, a claim button, a status label, a received tag and up to
    /// three reward items, each with its own received marker. The row keeps the StageRewardInfo it
    /// was last given, which RefreshStatus and the claim button both read.
    /// </summary>
    public class InvestmentRwdGroup : UIGroup
    {
        public UILabelEx lblTitle;
        public UIButton btnReceive;
        public UILabelEx lblRwdStatus;
        public GameObject receiveDoneTag;
        public StageRewardInfo rwdInfo;

        /// <summary>
        /// Three slots bound to RewardList/Reward1 to Reward3, with getDone[i] as the matching
        /// Spt_GetDone marker.
        /// </summary>
        public BagItemGroup[] itemGroupList = new BagItemGroup[3];
        public GameObject[] getDone = new GameObject[3];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblTitle = _parent.GetChildControl<UILabelEx>("Lbl_Text");
            btnReceive = _parent.GetChildControl<UIButton>("Btn_Get");
            EventDelegate.Set(btnReceive.onClick, ReceiveLevelReward);
            lblRwdStatus = _parent.GetChildControl<UILabelEx>("Btn_Get/Lbl_Content");
            receiveDoneTag = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;

            for (int i = 0; i < itemGroupList.Length; i++)
            {
                itemGroupList[i] = new BagItemGroup();
                string tmpStr = string.Format("RewardList/Reward{0}", i + 1);
                itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(tmpStr).gameObject);
                getDone[i] = _parent.GetChildControl<Transform>(tmpStr + "/Spt_GetDone").gameObject;
            }
        }

        public void SetGroupValue(StageRewardInfo _rwdInfo)
        {
            // A null info returns early, so the row keeps its previous data and rwdInfo.
            if (_rwdInfo == null)
                return;
            rwdInfo = _rwdInfo;
            lblTitle.text = string.Format(GameMessage.GetLang("enInvestDay"), _rwdInfo.lv);
            List<RewardStruct> rewardList = _rwdInfo.rwdItemList;
            // Items beyond three are not shown, and unused slots are hidden; for example, two
            // items hide slot 2.
            int length = Mathf.Min(itemGroupList.Length, rewardList.Count);

            for (int i = 0; i < length; i++)
            {
                itemGroupList[i].parent.SetActive(true);
                itemGroupList[i].SetData(rewardList[i], false);
                itemGroupList[i].SetCount(rewardList[i].count.ToString(), false);
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = length; i < itemGroupList.Length; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
        }

        /// <summary>
        /// Reads rwdInfo, so SetGroupValue must have set it first.
        /// </summary>
        public void RefreshStatus()
        {
            // Received rows show the done tag in place of the button. The button is clickable only
            // for CanGetItem, and any other unreceived status shows the MissDay label.
            receiveDoneTag.SetActive(rwdInfo.status == FetchStatus.GotTtemReward);
            btnReceive.gameObject.SetActive(rwdInfo.status != FetchStatus.GotTtemReward);
            btnReceive.isEnabled = rwdInfo.status == FetchStatus.CanGetItem;
            lblRwdStatus.text = rwdInfo.status == FetchStatus.CanGetItem ? "$Win_ActivityReward_Get" : "$Win_ActivityReward_MissDay";
            // The object name is "a" for unreceived or "b" for received, followed by the level
            // padded to ten digits. For example, unreceived level 12 becomes a0000000012, so name
            // order puts unreceived rows first and each group in level order.
            parent.name = rwdInfo.status == FetchStatus.GotTtemReward ? ("b" + rwdInfo.lv.ToString("D10")) : ("a" + rwdInfo.lv.ToString("D10"));
            // Only the markers of filled slots are updated; hidden slots keep their old marker
            // state.
            int length = Mathf.Min(itemGroupList.Length, rwdInfo.rwdItemList.Count);
            for (int i = 0; i < length; i++)
            {
                getDone[i].SetActive(rwdInfo.status == FetchStatus.GotTtemReward);
            }
        }

        public void ReceiveLevelReward()
        {
            // The claim request carries the rewardID of the row's current info.
            PluginSingleton<ActivityMgr>.Instance.Send_C0cb6_FetchIncome(rwdInfo.rewardID);
        }
    }

    UIButton btnCheckReward;

    UILabelEx lblInvestmentPrice;
    UILabelEx lblVipLimit;

    UIToggle tgeNormal;
    UIToggle tgeHigh;
    UIToggle tgeHighest;

    UIButton btnBuy;
    UIButton btnRule;

    GameObject buyBefore;
    GameObject buyAfter;

    GameObject rwdGroupTemplate;

    /// <summary>
    /// Seven day-preview buttons, Btn_Day1 to Btn_Day7; the button at index i previews day i+1 of
    /// the tier currently shown.
    /// </summary>
    UIButton[] buttonList = new UIButton[7];

    /// <summary>
    /// The tier currently shown; OnDayRewardShow, OnShowAllReward and OnBuy all act on it.
    /// </summary>
    Investment_Type showType = Investment_Type.low;
    /// <summary>
    /// At most seven rows are ever created, one per day of a tier, and they are reused across
    /// tiers.
    /// </summary>
    List<InvestmentRwdGroup> rwdGroupList = new List<InvestmentRwdGroup>();

    /// <summary>
    /// The day-1 entry of the shown tier, read for the price, the VIP requirement and the crystal
    /// check in OnBuy.
    /// </summary>
    RefInvestmentreward reward;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buyBefore = uiPrefab.GetChildControl<Transform>("Container_Before").gameObject;
        buyAfter = uiPrefab.GetChildControl<Transform>("Container_After").gameObject;
        btnCheckReward = uiPrefab.GetChildControl<UIButton>("Btn_CheckReward");
        EventDelegate.Set(btnCheckReward.onClick, OnShowAllReward);
        lblInvestmentPrice = uiPrefab.GetChildControl<UILabelEx>("Container_Before/Lbl_CrystalNeed");
        lblVipLimit = uiPrefab.GetChildControl<UILabelEx>("Container_Before/Lbl_Tip");
        tgeNormal = uiPrefab.GetChildControl<UIToggle>("Type/Tge_Normal");
        tgeHigh = uiPrefab.GetChildControl<UIToggle>("Type/Tge_High");
        tgeHighest = uiPrefab.GetChildControl<UIToggle>("Type/Tge_Highest");
        btnBuy = uiPrefab.GetChildControl<UIButton>("Container_Before/Btn_Green");
        EventDelegate.Set(btnBuy.onClick, OnBuy);
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, () =>
          {
              BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.Activity_EnInvestment);
          });

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("Container_After/UISv_List/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("Container_After/UISv_List/Panel/UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>("Container_After/UISv_List/Panel");
        rwdGroupTemplate = uiPrefab.GetChildControl<Transform>("Container_After/UISv_List/Panel/Prefab_Reward").gameObject;
        rwdGroupTemplate.SetActive(false);

        subUIPanels.Add(rewardPanel);

        // Each toggle reacts only when it is switched on, so the toggle being switched off does
        // not trigger a second refresh.
        EventDelegate.Set(tgeNormal.onChange, () =>
         {
             if (tgeNormal.value)
                 OnTypeToggleChange(Investment_Type.low);
         });

        EventDelegate.Set(tgeHigh.onChange, () =>
         {
             if (tgeHigh.value)
                 OnTypeToggleChange(Investment_Type.secondary);
         });

        EventDelegate.Set(tgeHighest.onChange, () =>
         {
             if (tgeHighest.value)
                 OnTypeToggleChange(Investment_Type.high);
         });

        // i runs from 1 to 7 and fills indices 0 to 6.
        for (int i = 1; i < 8; i++)
        {
            buttonList[i - 1] = uiPrefab.GetChildControl<UIButton>("RewardViewBtn/Btn_Day" + i);
        }
        EventDelegate.Set(buttonList[0].onClick, () =>
        {
            OnDayRewardShow(1);
        });
        EventDelegate.Set(buttonList[1].onClick, () =>
        {
            OnDayRewardShow(2);
        });
        EventDelegate.Set(buttonList[2].onClick, () =>
        {
            OnDayRewardShow(3);
        });
        EventDelegate.Set(buttonList[3].onClick, () =>
        {
            OnDayRewardShow(4);
        });
        EventDelegate.Set(buttonList[4].onClick, () =>
        {
            OnDayRewardShow(5);
        });
        EventDelegate.Set(buttonList[5].onClick, () =>
        {
            OnDayRewardShow(6);
        });
        EventDelegate.Set(buttonList[6].onClick, () =>
        {
            OnDayRewardShow(7);
        });
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Both registrations lead to OnCheckFecth, and both are removed again in OnPreClose.
        WinMsg.RegisterMsg(WinMsgType.ReceiveLvReward, OnCheckFecth);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Activity_NewInvestment_I, S0cb5_NewInvestmentPanel, false);
    }


    protected override void OnPreClose()
    {
        base.OnPreClose();
        WinMsg.UnregisterMsg(WinMsgType.ReceiveLvReward, OnCheckFecth);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)ProtocolHandle.S_PROTOCOL_TYPE.SPT_ACTIVITY, (int)ProtocolHandle.ACTIVITY_COMMAND.Activity_NewInvestment_I, S0cb5_NewInvestmentPanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();        
        // Passing null is fine because OnCheckFecth ignores its argument.
        OnCheckFecth(null);
    }

    void OnCheckFecth(object[] _objs)
    {
        // Stays -1 when no entry is claimable; that case falls to the last branch and shows the
        // low tier.
        int tag = -1;
        rewardPanel.gameObject.SetActive(true);
        List<StageRewardInfo> infoList = PluginSingleton<ActivityMgr>.Instance.investmentEnRwdList;
        // The first CanGetItem entry in list order decides the tier.
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].status == FetchStatus.CanGetItem)
            {
                tag = infoList[i].rewardID;
                break;
            }
        }

        // Ranges of rewardID pick the tier: 0–7 low, 8–14 secondary, 15 and above high. For
        // example, a claimable rewardID of 10 opens the secondary tier.
        if (tag >= 0 && tag < 8)
        {
            tgeNormal.value = true;
            showType = Investment_Type.low;
        }
        else if (tag >= 8 && tag < 15)
        {
            tgeHigh.value = true;
            showType = Investment_Type.secondary;
        }
        else if (tag >= 15)
        {
            tgeHighest.value = true;
            showType = Investment_Type.high;
        }
        else
        {
            tgeNormal.value = true;
            showType = Investment_Type.low;
        }

        // Called directly so the rows and price refresh whether or not setting the toggle raised
        // its change event; when the event did fire, the refresh simply runs twice.
        OnTypeToggleChange(showType);
    }

    void OnDayRewardShow(int day)
    {
        // The single day's entry is wrapped in a one-item list because the reward window takes a
        // list, just as with the full tier list in OnShowAllReward.
        var rwd = RefInvestmentreward.GetDayReward(showType, day);
        List<RefInvestmentreward> rwdList = new List<RefInvestmentreward>();
        rwdList.Add(rwd);
        BaseWindowWrapper<EnInvestmentRewardWindow>.instance.OnSetReward(rwdList);
    }

    void OnShowAllReward()
    {
        var rwdList = RefInvestmentreward.GetDayRewardList(showType);
        BaseWindowWrapper<EnInvestmentRewardWindow>.instance.OnSetReward(rwdList);
    }

    void OnTypeToggleChange(Investment_Type _type)
    {
        showType = _type;

        // Maps each tier to a one-based entry range: low 1–7, secondary 8–14, high 15–21.
        // RefreshRwardList converts these to list indices.
        if (showType == Investment_Type.low)
        {
            RefreshRwardList(1, 7);
        }
        else if (showType == Investment_Type.secondary)
        {
            RefreshRwardList(8, 14);
        }
        else if (showType == Investment_Type.high)
        {
            RefreshRwardList(15, 21);
        }
        // The price and VIP requirement come from day 1 of the tier. Buy stays disabled while the
        // player's VIP level is below it; for example, VIP 3 against a vipLv of 5 disables it.
        reward = RefInvestmentreward.GetDayReward(showType, 1);

        btnBuy.isEnabled = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel >= reward.vipLv;
        lblInvestmentPrice.text = reward.price.ToString();
        lblVipLimit.text = string.Format(GameMessage.GetLang("Investment_Buy_Condition"), reward.vipLv);
    }

    void RefreshRwardList(int begin, int end)
    {
        List<StageRewardInfo> infoList = PluginSingleton<ActivityMgr>.Instance.investmentEnRwdList;

        bool _haveToGet = false;

        // Converts the one-based range to list indices, so 8–14 becomes 7–13. i % 7 then maps each
        // index to row 0–6, so every tier reuses the rows first created. infoList must hold at
        // least end entries.
        for (int i = begin - 1; i <= end - 1; i++)
        {
            // A row is created only the first time its slot is needed.
            if (i % 7 >= rwdGroupList.Count)
            {
                InvestmentRwdGroup group = new InvestmentRwdGroup();
                GameObject obj = NGUITools.AddChild(rewardTable.gameObject, rwdGroupTemplate);
                group.InitGroup(obj);
                rwdGroupList.Add(group);
            }
            rwdGroupList[i % 7].parent.SetActive(true);
            rwdGroupList[i % 7].SetGroupValue(infoList[i]);
            rwdGroupList[i % 7].RefreshStatus();
            // Any entry of the tier in a state other than CanNotGetItem marks the tier as bought,
            // so the list is shown in place of the purchase panel.
            if (rwdGroupList[i % 7].rwdInfo.status != FetchStatus.CanNotGetItem)
            {
                _haveToGet = true;
            }
        }

        // The table is laid out again after the rows have been refilled and renamed.
        rewardTable.repositionNow = true;
        buyAfter.SetActive(_haveToGet);
        buyBefore.SetActive(!_haveToGet);
    }

    void OnBuy()
    {
        // The purchase is sent only when the crystal for the price (Lbl_CrystalNeed) is there.
        if (ItemMgr.CheckItemCount(PrizeType.Crystal, reward.price, 0, true))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0cb8_BuyNewInvestmentFund(showType);
        }
    }

    void S0cb5_NewInvestmentPanel(NetworkPacket _msg)
    {
        // The new-investment panel reply reruns tier selection and the full refresh.
        OnCheckFecth(null);
    }
}
