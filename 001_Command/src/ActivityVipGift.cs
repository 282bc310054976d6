/*
 * Shows two VIP gift packs for the player's current VIP level. One is a welfare gift taken with
 * Btn_Go, and the other is an honor gift bought with Btn_Buy. Refresh reads the activity info and
 * both gifts from ActivityMgr, then sets the title, VIP icon and prices. It toggles each action
 * button against its done marker by status and fills the two RwdGroup grids. Three server packets
 * are handled between OnPreOpen and OnPreClose, and each of them calls Refresh. The claim and buy
 * methods send a request only after their status and VIP or crystal checks pass, and the UI then
 * updates when the reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CrystalNetClient;

//活动:Vip礼包
public class ActivityVipGift : ActivitySubWindow
{
    UILabel lbl_Title;

    /// <summary>
    /// The grid under UISv_Reward1 holds the welfare gift; the grid under UISv_Reward2 holds the
    /// honor gift.
    /// </summary>
    ActivityVipGift.RwdGroup rewardGroup1 = new ActivityVipGift.RwdGroup();
    UIButton btn_Go;

    ActivityVipGift.RwdGroup rewardGroup2 = new ActivityVipGift.RwdGroup();
    UIButton btn_Buy;

    /// <summary>
    /// Declared as buttons, but this code only shows or hides these as done markers.
    /// </summary>
    UIButton spt_GetDone;
    UIButton spt_BuyDone;

    UILabel lbl_OldPrice;
    UILabel lbl_NowPrice;

    UILabelEx lbl_Vip;
    UIButton btn_Rule;

    UIPanel rewardPanel2;

    /// <summary>
    /// Set only in Refresh, and ReceiveWelReward and ReceiveHorReward read its status fields.
    /// </summary>
    core.VipActivityInfo.data info;
    VipGiftInfo welfareGift;
    VipGiftInfo honorGift;

    UIButton btnRule;
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rewardGroup1.InitGroup(uiPrefab.GetChildControl<Transform>("UISv_Reward1").gameObject);
        rewardGroup2.InitGroup(uiPrefab.GetChildControl<Transform>("UISv_Reward2").gameObject);

        lbl_Title = uiPrefab.GetChildControl<UILabel>("Lbl_Title");
        btn_Go = uiPrefab.GetChildControl<UIButton>("Btn_Go");
        EventDelegate.Set(btn_Go.onClick , ReceiveWelReward);
        btn_Buy = uiPrefab.GetChildControl<UIButton>("Btn_Buy");
        EventDelegate.Set(btn_Buy.onClick, ReceiveHorReward);
        spt_GetDone = uiPrefab.GetChildControl<UIButton>("Btn_NextGo");
        spt_BuyDone = uiPrefab.GetChildControl<UIButton>("Btn_NextBuy");
        lbl_Vip = uiPrefab.GetChildControl<UILabelEx>("Lbl_VIP");
        btn_Rule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        // This rule button opens VipGiftRewardRuleWindow directly, while Btn_RuleHelp below opens
        // the shared RuleWindow.
        EventDelegate.Set(btn_Rule.onClick , VipGiftRewardRuleWindow.Open);
        

        lbl_OldPrice = uiPrefab.GetChildControl<UILabel>("Btn_Buy/Lbl_OldPrice");
        lbl_NowPrice = uiPrefab.GetChildControl<UILabel>("Btn_Buy/Lbl_NowPrice");

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward1/Panel");
        rewardPanel2 = uiPrefab.GetChildControl<UIPanel>("UISv_Reward2/Panel");
        // Both scroll panels go into the base class's subUIPanels list; rewardPanel is an
        // inherited field.
        subUIPanels.Add(rewardPanel);
        subUIPanels.Add(rewardPanel2);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_RuleHelp");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    void OnRuleClick()
    {
        RuleWindow.instance.OpenWindow(RuleType.VipGift);
    }


   

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // All three handlers end in Refresh, and each is paired with an unregister in OnPreClose.
        ProtolHandler.Instance.RegisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPWELAWARD_PANEL, S0c70_FetchVipAwardPanel);
        ProtolHandler.Instance.RegisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPWELAWARD, OnFetchVipWelAward);
        ProtolHandler.Instance.RegisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPHORAWARD, OnFetchVipHorAward);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        ProtolHandler.Instance.UnregisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPWELAWARD_PANEL, S0c70_FetchVipAwardPanel);
        ProtolHandler.Instance.UnregisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPWELAWARD, OnFetchVipWelAward);
        ProtolHandler.Instance.UnregisterHandler((uint)core.CoreDefine.SS12_SUBSYSTEM.SSGLOBAL, (uint)c2g.CoreDefine.EVENT_ID_GLOBAL.SC_FETCHVIPHORAWARD, OnFetchVipHorAward);
    }

    protected override void Refresh()
    {
        base.Refresh();
        info = PluginSingleton<ActivityMgr>.Instance.vaInfo;
        // Gifts are looked up by the current VIP level, so a level change shows different gifts on
        // the next Refresh.
        int vipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;
        welfareGift = PluginSingleton<ActivityMgr>.Instance.GetWelfareGift(vipLevel);
        honorGift = PluginSingleton<ActivityMgr>.Instance.GetHonorGift(vipLevel);

        // An empty title leaves the label's previous text in place.
        if (!string.IsNullOrEmpty(info.title))
        {
            lbl_Title.text = GameMessage.GetLang(info.title);
        }

        //VIPlv
        lbl_Vip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(vipLevel);

        //每日礼包
        if(honorGift != null)
        {
            // Prices are only written when an honor gift exists for this level; otherwise the old
            // text stays.
            lbl_OldPrice.text = honorGift.price.ToString();
            lbl_NowPrice.text = honorGift.rebatePrice.ToString();
        }

        //已领取
        btn_Go.gameObject.SetActive(info.welStatus == (int)core.Time.Eparam.ACT_UFD_GET);
        // ACT_UFD_GET shows the action button and ACT_UFD_FETCH shows the done marker. Any other
        // status hides both for that gift.
        btn_Buy.gameObject.SetActive(info.honorStatus == (int)core.Time.Eparam.ACT_UFD_GET);
        spt_GetDone.gameObject.SetActive(info.welStatus == (int)core.Time.Eparam.ACT_UFD_FETCH);
        spt_BuyDone.gameObject.SetActive(info.honorStatus == (int)core.Time.Eparam.ACT_UFD_FETCH);

        // The button effect runs only while the status is ACT_UFD_GET and is stopped otherwise, so
        // it disappears once the gift is taken.
        if (info.welStatus == (int)core.Time.Eparam.ACT_UFD_GET)
        {
            UINormalEffect.BeginEffect(this, "UI_Universalbutton_5", btn_Go.gameObject);
        }
        else
        {
            UINormalEffect.StopEffect(btn_Go.gameObject);
        }

        if (info.honorStatus == (int)core.Time.Eparam.ACT_UFD_GET)
        {
            UINormalEffect.BeginEffect(this, "UI_Universalbutton_5", btn_Buy.gameObject);
        }
        else
        {
            UINormalEffect.StopEffect(btn_Buy.gameObject);
        }

        //刷新奖励列表信息
        RefreshRwardList();
    }

    //刷新奖励列表信息
    void RefreshRwardList()
    {
        // A null gift skips its grid, which keeps whatever it showed before.
        if (welfareGift != null)
        {
            rewardGroup1.SetGroupValue(welfareGift);
            rewardGroup1.RefreshWelStatus(info.welStatus);
        }

        if (honorGift != null)
        {
            rewardGroup2.SetGroupValue(honorGift);
            rewardGroup2.RefreshHonStatus(info.honorStatus);
        }
    }

    void S0c70_FetchVipAwardPanel(NetworkPacket _msg)
    {
        // The packet body is ignored; state is re-read from ActivityMgr.
        Refresh();
    }

    void OnFetchVipWelAward(NetworkPacket _msg)
    {
        c2g.S_FetchVipWelAward.data data = _msg.GetPacketData<c2g.S_FetchVipWelAward.data>();
        // The view refreshes only when the result code equals 1; any other result leaves it
        // unchanged.
        if (data.ret == (core.ProtoEnum.GeneralErrorResult)1)
        {
            Refresh();
        }
    }

    void OnFetchVipHorAward(NetworkPacket _msg)
    {
        c2g.S_FetchVipHorAward.data data = _msg.GetPacketData<c2g.S_FetchVipHorAward.data>();
        if (data.ret == (core.ProtoEnum.GeneralErrorResult)1)
        {
            Refresh();
        }
    }

    /// <summary>
    /// The request is sent only while the welfare status is ACT_UFD_GET and CheckConsumeVipLimit
    /// passes for the current level.
    /// </summary>
    public void ReceiveWelReward()
    {
        int vipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;
        if (info.welStatus == (int)core.Time.Eparam.ACT_UFD_GET && PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(vipLevel))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c72_FetchVipWelAward();
        }
    }

    public void ReceiveHorReward()
    {
        int vipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;

        // It also needs CheckConsumeCrystal for the rebate price of the gift last passed to
        // rewardGroup2.SetGroupValue.
        if (info.honorStatus == (int)core.Time.Eparam.ACT_UFD_GET && PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(vipLevel)
            && PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(rewardGroup2.rwdInfo.rebatePrice))
        {
            PluginSingleton<ActivityMgr>.Instance.Sned_C0c73_FetchVipHorAward();
        }
    }


    /// <summary>
    /// Holds six item slots, each with its own GetDone marker, filled from one VipGiftInfo.
    /// </summary>
    public class RwdGroup : UIGroup
    {
        public VipGiftInfo rwdInfo;

        public BagItemGroup[] itemGroupList = new BagItemGroup[6];
        public GameObject[] getDone = new GameObject[6];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            for (int i = 0; i < itemGroupList.Length; ++i)
            {
                itemGroupList[i] = new BagItemGroup();
                // Paths are 1-based, so the prefab needs Panel/UIGrid/Prefab_Reward1 through
                // Prefab_Reward6.
                string path = string.Format("Panel/UIGrid/Prefab_Reward{0}", i + 1);
                itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
                getDone[i] = _parent.GetChildControl<Transform>(path + "/Spt_GetDone").gameObject;
            }
        }

        public void SetGroupValue(VipGiftInfo _rwdInfo)
        {
            // A null gift is ignored, so rwdInfo keeps the previously set gift.
            if (_rwdInfo == null)
                return;
            rwdInfo = _rwdInfo;

            List<RewardStruct> rwdList = _rwdInfo.rwdItemList;
            int min = Mathf.Min(itemGroupList.Length, rwdList.Count);
            for (int i = 0; i < min; ++i)
            {
                itemGroupList[i].parent.SetActive(true);
                itemGroupList[i].SetData(rwdList[i], false);
                itemGroupList[i].SetCount(rwdList[i].count.ToString(), false);
                // Large counts get a smaller font: 100000 uses size 32, while 99999 keeps size 40.
                itemGroupList[i].itemNumber.fontSize = rwdList[i].count > 99999 ? 32 : 40;
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }

            // Slots beyond the reward count are hidden, so with 4 rewards slots 5 and 6 are turned
            // off.
            for (int i = min; i < itemGroupList.Length; ++i)
            {
                itemGroupList[i].parent.SetActive(false);
            }
        }

        /// <summary>
        /// Reads rwdInfo, so SetGroupValue must have run with a gift first. Markers on the visible
        /// slots show only for ACT_UFD_FETCH.
        /// </summary>
        public void RefreshWelStatus(int welStatus)
        {
            int min = Mathf.Min(itemGroupList.Length, rwdInfo.rwdItemList.Count);
            for (int i = 0; i < min; ++i)
            {
                getDone[i].SetActive(welStatus == (int)core.Time.Eparam.ACT_UFD_FETCH);
            }
        }

        /// <summary>
        /// Same marker rule as RefreshWelStatus, applied to the honor gift's status.
        /// </summary>
        public void RefreshHonStatus(int honorStatus)
        {
            int min = Mathf.Min(itemGroupList.Length, rwdInfo.rwdItemList.Count);
            for (int i = 0; i < min; ++i)
            {
                getDone[i].SetActive(honorStatus == (int)core.Time.Eparam.ACT_UFD_FETCH);
            }
        }
    }
}
