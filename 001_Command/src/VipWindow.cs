/*
 * Drives the VIP panel: it shows the player's own VIP tier and progress toward the next tier, and
 * lets the player page through tiers to see each tier's privileges and its purchasable gift pack.
 * On open the window picks the tier to show (a level preset by OpenWithVipLv, otherwise the
 * player's own), registers three network handlers and draws everything through
 * RefreshVipIntroduce. That method fills the gift grid, sets the receive button, redraws the
 * progress header and rebuilds the privilege list. The arrow buttons and server messages change
 * showVipLevel or viewVip and redraw, and closing unregisters the handlers and resets showVipLevel
 * to -1. Gift items and privilege labels are pooled, so they are hidden and reused between
 * redraws, never destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using c2g;

using CrystalNetClient;

/// <summary>
/// V:VipWindow
/// </summary>
public class VipWindow : BaseWindowWrapper<VipWindow>
{
    /// <summary>
    /// One toggle that selects a VIP tier. It stores the tier in sid and asks the window to redraw
    /// that tier when the toggle is switched on.
    /// </summary>
    public class UIVipToggle : UIGroup
    {
        public UIToggle vipToggle;
        public UILabelEx vipLevel;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            // The toggle component sits on the group's root object, and the tier label is looked
            // up on a child of it.
            vipToggle = _parent.GetComponent<UIToggle>();
            vipLevel = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();

            // Drops the ChangeVipView binding so the group can be reused without the stale
            // callback firing.
            vipToggle.onChange.Clear();
        }

        public void SetGroupValue(RefVIP _vip)
        {
            // A null tier stores sid as 0 and returns before any callback is bound, so that toggle
            // never triggers a redraw.
            sid = _vip != null ? _vip.VIPLevel : 0;

            if (_vip == null)
                return;

            // Set replaces whatever was on onChange rather than adding to it, so calling
            // SetGroupValue repeatedly leaves exactly one ChangeVipView binding.
            EventDelegate.Set(vipToggle.onChange, ChangeVipView);
            vipLevel.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(_vip.VIPLevel);
        }

        public void ChangeVipView()
        {
            // onChange fires for both checking and unchecking, and only the toggle being switched
            // on redraws the window.
            if(vipToggle.value)
                VipWindow.instance.RefreshVipIntroduce((int)sid);
        }
    }

    // button
    private UIButton buttonClose;
    /// <summary>
    /// Opens the market on its VIP tab, or switches the already open market to that tab.
    /// </summary>
    private UIButton goShop;
    private UIButton buttonRecharge;
    /// <summary>
    /// The player's own VIP level, shown in the header. It is independent of the tier being
    /// browsed.
    /// </summary>
    private UILabelEx vipLevel;
    private UIProgressBarEx vipProgress;
    private UILabel progressBarLabel;
    private UILabelEx needCrystal;
    private UILabelEx nextVipLevel;
    /// <summary>
    /// Holds the "recharge N more for next level" text. It is hidden when the player is already at
    /// the top tier.
    /// </summary>
    private GameObject notMaxLevel;
    private UILabel vipPrivillgeTitleLabel;

    private UIScrollView   infoScroll;
    private UIPanel        infoPanel;
    private UITable        vipInfoTable;
    /// <summary>
    /// Hidden template row; every privilege line is a clone of it made in AddVipDescInfoObject.
    /// </summary>
    private GameObject     vipInfoGO;

    private UIButton       buttonReceive;
    private UILabel        vipGiftDescLabel;
    private UILabel        receiveLabel;

    private UITable        giftTable;
    private UIScrollView   giftScroll;
    private UIPanel        giftPanel;
    /// <summary>
    /// Pool of gift item views under giftTable. It only grows, and entries beyond the current gift
    /// count are hidden.
    /// </summary>
    private List<ItemGroup> giftList = new List<ItemGroup>();

    /// <summary>
    /// Table row of the tier currently displayed, set in RefreshVipIntroduce and read by the buy,
    /// reply and description code.
    /// </summary>
    private RefVIP viewVip;
    /// <summary>
    /// Tier the window is showing. -1 means not chosen yet; OnPreOpen then resolves it to the
    /// player's own level.
    /// </summary>
    private int showVipLevel = -1;

    private UIButton buttonLeft, buttonRight;
    /// <summary>
    /// Privilege label pool keyed by row position 0..Count-1, which is the order
    /// AddVipDescInfoObject assigns.
    /// </summary>
    private Dictionary<int, UILabel> vipInfoLabelDict = new Dictionary<int, UILabel>();

    #region override

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
    }
    
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        buttonRecharge = uiPrefab.GetChildControl<UIButton>("Btn_Recharge");
        EventDelegate.Add(buttonClose.onClick, DoClose);
        EventDelegate.Add(buttonRecharge.onClick, GotoRecharge);

        goShop = uiPrefab.GetChildControl<UIButton>("Btn_Buy");
        EventDelegate.Add(goShop.onClick, GoShop);
        buttonReceive = uiPrefab.GetChildControl<UIButton>("Btn_Receive");
        receiveLabel = uiPrefab.GetChildControl<UILabelEx>("Btn_Receive/Lbl_Content");
        vipLevel = uiPrefab.GetChildControl<UILabelEx>("Lbl_VipLevel");
        vipProgress = uiPrefab.GetChildControl<UIProgressBarEx>("UIPrg_Vip");
        progressBarLabel = uiPrefab.GetChildControl<UILabel>("UIPrg_Vip/Lbl_Content");
        needCrystal = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_RechargeMoreValue");
        nextVipLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_NextLevel");
        // The whole info container is toggled as one object so the max-tier case can hide all of
        // it.
        notMaxLevel = uiPrefab.GetChildControl<Transform>("Container_Info").gameObject;

        EventDelegate.Add(buttonReceive.onClick, BuyVipGiftBag);

        //VipInfoTable
        infoScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_VipInfo/Panel");
        infoPanel = uiPrefab.GetChildControl<UIPanel>("UISv_VipInfo/Panel");
        vipInfoTable = uiPrefab.GetChildControl<UITable>("UISv_VipInfo/Panel/UIGrid");
        vipInfoGO = uiPrefab.GetChildControl<Transform>("UISv_VipInfo/Panel/Lbl_Introduce1").gameObject;
        // The template is kept inactive so it never shows as a row of its own.
        vipInfoGO.SetActive(false);

        //GiftTable
        giftTable = uiPrefab.GetChildControl<UITable>("Container_Reward/UISv_Reward/Panel/UIGrid");
        giftScroll = uiPrefab.GetChildControl<UIScrollView>("Container_Reward/UISv_Reward/Panel");
        giftPanel = uiPrefab.GetChildControl<UIPanel>("Container_Reward/UISv_Reward/Panel");

        giftList.Clear();

        buttonLeft = uiPrefab.GetChildControl<UIButton>("Btn_Left");
        buttonRight = uiPrefab.GetChildControl<UIButton>("Btn_Right");
        vipGiftDescLabel = uiPrefab.GetChildControl<UILabel>("Container_Reward/Lbl_Explain");
        vipPrivillgeTitleLabel = uiPrefab.GetChildControl<UILabel>("UISv_VipInfo/Lbl_Title");

        EventDelegate.Add(buttonLeft.onClick, OnLeftButtonClick);
        EventDelegate.Add(buttonRight.onClick, OnRightButtonClick);

        // The two scroll panels are handed to the base wrapper's subUIPanels list alongside the
        // main panel.
        subUIPanels.Add(infoPanel);
        subUIPanels.Add(giftPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each handler registered here has a matching UnregisterHandler in OnPreClose with the
        // same ids. Adding one without the other would leave a callback on a closed window or lose
        // updates.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 7, OnPlayerVipChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 38, OnUpdateVipInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 39, OnBuyVipGift, false);
        // The global return action closes this window while it is open. It is removed again in
        // OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        // The window opens on the player's own tier unless OpenWithVipLv set a level before
        // DoOpen reached this step.
        if (showVipLevel < 0)
            showVipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // initial.
        RefreshVipIntroduce(showVipLevel);

        // Shows the guide prompt only when PlayerInforMgr reports something left to fetch.
        ShowPreVipGiftTip();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 38, OnUpdateVipInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 39, OnBuyVipGift);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
        // Resetting to -1 makes the next plain open start from the player's own tier instead of
        // the last browsed one.
        showVipLevel = -1;
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    private void GoShop()
    {
        // If the market window is already open, it is switched to the VIP tab and this window
        // closes to reveal it. Otherwise a new market window is opened on that tab.
        if (ShopMarketWindow.instance.hasOpen)
        {
            ShopMarketWindow.instance.TogViewType = MarketTab.VIP;
            ShopMarketWindow.instance.SetSelectedTogView(MarketTab.VIP);
            DoClose();
        }
        else
            DefaultOpen.OpenMarketShopWindow(MarketTab.VIP);
    }

    /// <summary>
    /// 通过VIP等级打开界面
    /// </summary>
    /// <param name="_vipLv">Vip等级</param>
    public void OpenWithVipLv(int _vipLv)
    {
        // Levels with no table row are ignored, so the window is not opened at all for them.
        if (RefVIP.GetRefVIPInfo(_vipLv) == null)
            return;

        showVipLevel = _vipLv;

        // DoOpen runs OnPreOpen, which keeps this preset level because it is no longer negative.
        DoOpen();
    }

    /// <summary>
    /// Redraws the header from the player's real tier and vipExp, regardless of which tier is being
    /// browsed.
    /// </summary>
    private void RefreshVipInfo()
    {
        RefVIP vip = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        vipLevel.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(vip.VIPLevel);

        if (!vip.IsMaxLv)
        {
            RefVIP viprefnext = RefVIP.GetRefVIPInfo(vip.VIPLevel + 1);
            // Remaining amount is the next tier's Amount minus vipExp. For example, next Amount
            // 300 with vipExp 180 shows 120.
            needCrystal.text = string.Format("{0}", viprefnext.Amount - PluginSingleton<PlayerInforMgr>.Instance.vipExp);
            nextVipLevel.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(viprefnext.VIPLevel);
            notMaxLevel.SetActive(true);
            NGUITools.SetActive(vipProgress.content.gameObject, true);

            RefVIP viprefcurrent = RefVIP.GetRefVIPInfo(vip.VIPLevel);
            RefVIP viprefnext2 = RefVIP.GetRefVIPInfo(vip.VIPLevel + 1);
            // Progress is measured within the current tier's band. With current Amount 100, next
            // 300 and vipExp 180 the bar is (180-100)/(300-100) = 0.4 and the label reads
            // "180/300". At or below the current threshold the bar is 0.
            if (PluginSingleton<PlayerInforMgr>.Instance.vipExp > viprefcurrent.Amount)
            {
                // The cast to float on the numerator makes this a fractional division rather than
                // an integer one.
                vipProgress.value = (float)(PluginSingleton<PlayerInforMgr>.Instance.vipExp - viprefcurrent.Amount) / (viprefnext2.Amount - viprefcurrent.Amount);
            }
            else
            {
                vipProgress.value = 0;
            }
            progressBarLabel.text = string.Format("{0}/{1}", PluginSingleton<PlayerInforMgr>.Instance.vipExp, viprefnext2.Amount);
        }
        else
        {
            // At the top tier there is no next threshold, so the bar fill and the next-level info
            // are hidden.
            vipProgress.content.gameObject.SetActive(false);
            notMaxLevel.SetActive(false);
        }
    }

    /// <summary>
    /// Full redraw for one tier: gifts, receive button, titles, the player's header, then the
    /// privilege list. viewVip must be set first because RefreshVipDescInfo reads it.
    /// </summary>
    private void RefreshVipIntroduce(int _vipLevel)
    {
        viewVip = RefVIP.GetRefVIPInfo(_vipLevel);

        buttonRight.gameObject.SetActive(!viewVip.IsMaxLv);
        // The left arrow is hidden on tier 0 and the right arrow on the top tier, matching the
        // null checks in the arrow handlers.
        buttonLeft.gameObject.SetActive(showVipLevel > 0);

        // show viewVip gift.
        List<RewardStruct> gifts = RefReward.GetRewardList(viewVip.PrivateGiftID);
        for (int i = 0; i < gifts.Count; ++i)
        {
            ItemGroup item = null;
            // The pool grows only when this tier has more gifts than any earlier tier,
            // instantiating one item from the shared prefab each time.
            if (i >= giftList.Count)
            {
                item = new ItemGroup();
                item.InitGroup(NGUITools.AddChild(giftTable.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
                giftList.Add(item);
            }
            item = giftList[i];
            item.parent.SetActive(true);
            item.SetGroupValue(gifts[i]);
            item.UseItemTips(UIWidget.Pivot.Top);
        }
        // hide remain gift.
        for (int i = gifts.Count; i < giftList.Count; ++i)
            giftList[i].parent.SetActive(false);

        // repo table for gift panel.
        giftTable.Reposition();
        giftScroll.ResetPosition();

        // Tiers at or below the player's own level can be bought once: the button is disabled with
        // a purchased label when vipGiftState marks the tier done. Higher tiers show a locked
        // message with the tier number.
        if (PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel >= showVipLevel)
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.vipGiftState[_vipLevel])
            {
                buttonReceive.isEnabled = false;
                receiveLabel.text = GameMessage.GetLang("VipPrivilegePurchased");
            }
            else
            {
                buttonReceive.isEnabled = true;
                receiveLabel.text = GameMessage.GetLang("VipPrivilegeBuy");
            }
        }
        else
        {
            buttonReceive.isEnabled = false;
            receiveLabel.text = string.Format(GameMessage.GetLang("VipPrivilegeNotBuy"), _vipLevel);
        }

        vipGiftDescLabel.text = string.Format(GameMessage.GetLang("VipPrivilegeGift"), _vipLevel);
        vipPrivillgeTitleLabel.text = string.Format(GameMessage.GetLang("VipPrivilege"), _vipLevel);
        // show viewVip introduce.
        RefreshVipInfo();
        // This runs after viewVip has been assigned above, so the list describes the tier just
        // selected.
        RefreshVipDescInfo();
    }

    // 展示预领取的VIP等级礼包tips
    private void ShowPreVipGiftTip()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckHasAnyFetch())
        {
            NpcGuideWindow.instance.OpenNpcGuide("ReceivePreVipGift");
        }     
    }

    /// <summary>
    /// Rebuilds the privilege list as a diff against the previous tier. An entry appears only when
    /// its value differs from tier-1, so each tier lists what it adds. Tier 0 has no previous row,
    /// so every entry is listed there. Rows are written in call order through index, starting at 0.
    /// </summary>
    private void RefreshVipDescInfo()
    {
        if (viewVip == null)
            return;

        RefVIP lastVipInfo = viewVip.VIPLevel > 0 ? RefVIP.GetRefVIPInfo(viewVip.VIPLevel - 1) : null; 

        // Every pooled label is hidden first. Rows for this tier are re-shown by AddVipDescInfo,
        // and leftover labels from a longer list stay hidden.
        foreach (var label in vipInfoLabelDict)
        {
            NGUITools.SetActive(label.Value.gameObject, false);
        }

        int index = 0;
        if (lastVipInfo == null || lastVipInfo.Amount != viewVip.Amount)
            AddVipDescInfo(index++, GameMessage.GetLang("VipRechargeAmount", viewVip.Amount));

        if (lastVipInfo == null || lastVipInfo.DailyFrequencyBuyEnergy != viewVip.DailyFrequencyBuyEnergy)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyFrequencyBuyEnergy", viewVip.DailyFrequencyBuyEnergy));

        if (lastVipInfo == null || lastVipInfo.DailyFrequencyBuyMoney != viewVip.DailyFrequencyBuyMoney)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyFrequencyBuyMoney", viewVip.DailyFrequencyBuyMoney));

        if (lastVipInfo == null || lastVipInfo.DailyReceiveActivityLimit != viewVip.DailyReceiveActivityLimit)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyReceiveActivityLimit", viewVip.DailyReceiveActivityLimit));

        if (lastVipInfo == null || lastVipInfo.EndlessRefreshCount != viewVip.EndlessRefreshCount)
            AddVipDescInfo(index++, GameMessage.GetLang("EndlessRefreshCount", viewVip.EndlessRefreshCount));

        if (lastVipInfo == null || lastVipInfo.ImmediateEndlessCleanSweep != viewVip.ImmediateEndlessCleanSweep)
        {
            // Flag-type privileges are listed only when they turn on, never when they turn off.
            if(viewVip.ImmediateEndlessCleanSweep)
                AddVipDescInfo(index++, GameMessage.GetLang("ImmediateEndlessCleanSweep"));
        }

        if (lastVipInfo == null || lastVipInfo.DailyTrialLevelRepeatLimit != viewVip.DailyTrialLevelRepeatLimit)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyTrialLevelRepeatLimit", viewVip.DailyTrialLevelRepeatLimit));

        if (lastVipInfo == null || lastVipInfo.DailySecretStoreMaxRefresh != viewVip.DailySecretStoreMaxRefresh)
            AddVipDescInfo(index++, GameMessage.GetLang("DailySecretStoreMaxRefresh", viewVip.DailySecretStoreMaxRefresh));

        if (lastVipInfo == null || lastVipInfo.DailyGoldStoreMaxRefresh != viewVip.DailyGoldStoreMaxRefresh)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyGoldStoreMaxRefresh", viewVip.DailyGoldStoreMaxRefresh));

        if (lastVipInfo == null || lastVipInfo.DailyEliteLevelResetRepeatLimit != viewVip.DailyEliteLevelResetRepeatLimit)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyEliteLevelResetRepeatLimit", viewVip.DailyEliteLevelResetRepeatLimit));

        if (lastVipInfo == null || lastVipInfo.DailyHellLevelResetRepeatLimit != viewVip.DailyHellLevelResetRepeatLimit)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyHellLevelResetRepeatLimit", viewVip.DailyHellLevelResetRepeatLimit));

        if (lastVipInfo == null || lastVipInfo.FateDrawCardNumAdd != viewVip.FateDrawCardNumAdd)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyFateDrawMaxTime", viewVip.FateDrawCardNumAdd));
        // The gift line is always added: tier 0 shows the "PrivateGiftVip1" text and higher tiers
        // the "PrivateGiftID" text with their level.
        if (viewVip.VIPLevel > 0)
            AddVipDescInfo(index++, GameMessage.GetLang("PrivateGiftID", viewVip.VIPLevel));
        else
            AddVipDescInfo(index++, GameMessage.GetLang("PrivateGiftVip1", viewVip.VIPLevel));

        if (PluginSingleton<VersionMgr>.Instance.vipopenautobattle)
        {
            // Auto battle is listed on tier 0 and on exactly the configured level, and only when
            // the VersionMgr flag enables it.
            if (lastVipInfo == null || viewVip.VIPLevel == PluginSingleton<GeneralDefine>.Instance.VipOpenAutoBattleLevel)
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivilegeCanUseAotoFire"))); 

        }
        if (lastVipInfo == null || lastVipInfo.PrivilegePhysicalDan != viewVip.PrivilegePhysicalDan)
            AddVipDescInfo(index++, GameMessage.GetLang("PrivilegePhysicalDan", viewVip.PrivilegePhysicalDan));

        if (lastVipInfo == null || lastVipInfo.PrivilegeSliverChests != viewVip.PrivilegeSliverChests)
            AddVipDescInfo(index++, GameMessage.GetLang("PrivilegeSliverChests", viewVip.PrivilegeSliverChests));

        if (lastVipInfo == null || lastVipInfo.PrivilegeGoldChests != viewVip.PrivilegeGoldChests)
            AddVipDescInfo(index++, GameMessage.GetLang("PrivilegeGoldChests", viewVip.PrivilegeGoldChests));
		
		if (!PluginSingleton<VersionMgr>.Instance.jpVipViewClose)
		{
			if (lastVipInfo == null || lastVipInfo.DailyFreeWorldChatCount != viewVip.DailyFreeWorldChatCount)
            {
                // A value of -1 switches to the alternate "DailyFreeWorldChatCount2" text instead
                // of printing the count.
                if (viewVip.DailyFreeWorldChatCount != -1)
                    AddVipDescInfo(index++, GameMessage.GetLang("DailyFreeWorldChatCount", viewVip.DailyFreeWorldChatCount));
                else
                    AddVipDescInfo(index++, GameMessage.GetLang("DailyFreeWorldChatCount2"));
            }
		}
        if (lastVipInfo == null || lastVipInfo.WorldBossEnableAutoRevive != viewVip.WorldBossEnableAutoRevive)
        {
            if (viewVip.WorldBossEnableAutoRevive)
                AddVipDescInfo(index++, GameMessage.GetLang("WorldBossEnableAutoRevive"));
        }

        if (lastVipInfo == null || lastVipInfo.WorldBossEnableAutoFight != viewVip.WorldBossEnableAutoFight)
        {
            if (viewVip.WorldBossEnableAutoFight)
                AddVipDescInfo(index++, GameMessage.GetLang("WorldBossEnableAutoFight"));
        }

		
		if (!PluginSingleton<VersionMgr>.Instance.jpVipViewClose)
		{
			if (lastVipInfo == null || lastVipInfo.DailyFreeLevelSweep != viewVip.DailyFreeLevelSweep)
            {
                if (viewVip.DailyFreeLevelSweep != -1)
                    AddVipDescInfo(index++, GameMessage.GetLang("DailyFreeLevelSweep", viewVip.DailyFreeLevelSweep));
                else
                    AddVipDescInfo(index++, GameMessage.GetLang("DailyFreeLevelSweep2"));
            }
		}

		if (!PluginSingleton<VersionMgr>.Instance.jpElement)
		{
			if (lastVipInfo == null || lastVipInfo.ElementLevelCount != viewVip.ElementLevelCount)
				AddVipDescInfo(index++, GameMessage.GetLang("ElementLevelCount", viewVip.ElementLevelCount));
		}

        if (lastVipInfo == null || lastVipInfo.DailyFrequencyBuySkillPoint != viewVip.DailyFrequencyBuySkillPoint)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyFrequencyBuySkillPoint", viewVip.DailyFrequencyBuySkillPoint));

        if (lastVipInfo == null || lastVipInfo.DailyTJArenaChallengeCount != viewVip.DailyTJArenaChallengeCount)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyTJArenaChallengeCount", viewVip.DailyTJArenaChallengeCount));

        if (lastVipInfo == null || lastVipInfo.TJArenaGoldRewardRate != viewVip.TJArenaGoldRewardRate)
        {
            // The gold reward rate line shows no number. It is listed only when the rate changed
            // and is at least 200.
            if (viewVip.TJArenaGoldRewardRate >= 200)
                AddVipDescInfo(index++, GameMessage.GetLang("TJArenaGoldRewardRate"));
        }

        if (lastVipInfo == null || lastVipInfo.DailyTJArenaAddSweep != viewVip.DailyTJArenaAddSweep)
        {
            if (viewVip.DailyTJArenaAddSweep)
                AddVipDescInfo(index++, GameMessage.GetLang("DailyTJArenaAddSweep"));
        }

        if (lastVipInfo == null || lastVipInfo.ElementLevelSweep != viewVip.ElementLevelSweep)
        {
            if (viewVip.ElementLevelSweep)
                AddVipDescInfo(index++, GameMessage.GetLang("ElementLevelSweep"));
        }

        if (lastVipInfo != null)
        {
            // The list is compared against tier-1 by length first and then element by element. At
            // most one "CritUpLevelList" line is added however many entries differ. Tier 0 skips
            // this block.
            if (viewVip.CritUpLevelList.Count != lastVipInfo.CritUpLevelList.Count)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("CritUpLevelList"));
            }
            else
            {
                for (int i = 0; i < viewVip.CritUpLevelList.Count; i++)
                {
                    if (viewVip.CritUpLevelList[i] != lastVipInfo.CritUpLevelList[i])
                    {
                        AddVipDescInfo(index++, GameMessage.GetLang("CritUpLevelList"));
                        break;
                    }
                }
            }
        }

		if (!PluginSingleton<VersionMgr>.Instance.jpVipViewClose)
		{
			if (lastVipInfo == null || lastVipInfo.CanCleanSweep != viewVip.CanCleanSweep)
			{
				if (viewVip.CanCleanSweep)
					AddVipDescInfo(index++, GameMessage.GetLang("CanCleanSweep"));
			}
		}
		
		RefEquipWashConditions need = RefEquipWashConditions.GetEquipWashConditions(EquipWashType.Extreme);
        // Extreme wash is listed only on the exact VIP level its condition row requires, not on
        // later tiers.
        if (need != null && viewVip.VIPLevel == need.VipLevel)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("VipOpenExtremeWash"));
        }

        // Every tier above 0 gets a line naming tier-1 through "VIPPrivilegeContains".
        if (viewVip.VIPLevel > 0)
            AddVipDescInfo(index++, GameMessage.GetLang("VIPPrivilegeContains", viewVip.VIPLevel - 1));

        if (lastVipInfo == null || lastVipInfo.GarrisonCardNum != viewVip.GarrisonCardNum)
            AddVipDescInfo(index++, GameMessage.GetLang("MercenaryGuildNum", viewVip.GarrisonCardNum));

        if (lastVipInfo == null || lastVipInfo.OpenMine_LimitNum != viewVip.OpenMine_LimitNum)
            AddVipDescInfo(index++, GameMessage.GetLang("DreamTreasureNum", viewVip.OpenMine_LimitNum));

        if (lastVipInfo == null || lastVipInfo.DailyActivityItemMaxCount != viewVip.DailyActivityItemMaxCount)
            AddVipDescInfo(index++, GameMessage.GetLang("PhysicalDanNum", viewVip.DailyActivityItemMaxCount));

        // This reuses the ElementLevelSweep check from above with the "ElementsSweepClear" text,
        // so a tier where the flag turns on gets both lines.
        if (lastVipInfo == null || lastVipInfo.ElementLevelSweep != viewVip.ElementLevelSweep)
        {
            if (viewVip.ElementLevelSweep)
                AddVipDescInfo(index++, GameMessage.GetLang("ElementsSweepClear"));
        }

        if (lastVipInfo == null || lastVipInfo.StatueVoteMaxCount != viewVip.StatueVoteMaxCount)
            AddVipDescInfo(index++, GameMessage.GetLang("StatueVoteMaxCount", viewVip.StatueVoteMaxCount));

        if (lastVipInfo == null || lastVipInfo.DailyRichRiskBuyDiceLimit != viewVip.DailyRichRiskBuyDiceLimit)
            AddVipDescInfo(index++, GameMessage.GetLang("DailyRichRiskBuyDiceLimit", viewVip.DailyRichRiskBuyDiceLimit));

        if (lastVipInfo == null || lastVipInfo.SearchLevelFetchTreasureCount != viewVip.SearchLevelFetchTreasureCount)
            AddVipDescInfo(index++, GameMessage.GetLang("SearchLevelFetchTreasureCount", viewVip.SearchLevelFetchTreasureCount));

        if (lastVipInfo == null || lastVipInfo.SearchLevelFetchRewardCount != viewVip.SearchLevelFetchRewardCount)
            AddVipDescInfo(index++, GameMessage.GetLang("SearchLevelFetchRewardCount", viewVip.SearchLevelFetchRewardCount));

        // Re-layout after the rows change, then scroll back to the top of the list.
        vipInfoTable.Reposition();
        infoScroll.ResetPosition();
    }

    private void GotoRecharge()
    {
        // If the recharge window is already open, closing this one is enough to return to it.
        // Otherwise the recharge window is opened.
        if (ShopBuyCrystalWindow.instance.hasOpen)
        {
            DoClose();
        }
        else
        {
            DefaultOpen.OpenRechargeWindow();
        }
    }

    private void OnPlayerVipChange(NetworkPacket _msg)
    {
        // The view jumps to the player's new tier rather than staying on the browsed one.
        showVipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;
        RefreshVipIntroduce(showVipLevel);
    }

    private void OnUpdateVipInfo(NetworkPacket _msg)
    {
        // Redraws the tier already shown, for example to refresh the receive button state.
        RefreshVipIntroduce(viewVip.VIPLevel);
    }

    private void OnBuyVipGift(NetworkPacket _msg)
    {
        S_BuyVipPrivateGift.data data = _msg.GetPacketData<S_BuyVipPrivateGift.data>();
        // The reward popup is shown only for a successful purchase of the tier still on screen. A
        // reply for another tier is ignored.
        if (data.success && viewVip.VIPLevel == data.vipLevel)
        {
            //update vip view.
            RefreshVipIntroduce(data.vipLevel);
            GetRewardWindow.Open();
            // The popup is filled from the same PrivateGiftID used to build the gift grid.
            GetRewardWindow.instance.SetData(viewVip.PrivateGiftID);
        }
    }

    private void BuyVipGiftBag()
    {
        // The purchase request is sent only when CheckItemCount confirms enough tokens for the
        // price. The result arrives later through OnBuyVipGift.
        if (ItemMgr.CheckItemCount(PrizeType.PRIZE_TOKEN, viewVip.PrivateGiftPrice))
        {
            Launch.session.Send(make_C0227_BuyVipPrivateGift.Make(viewVip.VIPLevel));
        }
    }

    private void OnLeftButtonClick()
    {
        // Steps one tier down only if that tier exists in the table. This and OnRightButtonClick
        // keep showVipLevel within the table's range.
        if(RefVIP.GetRefVIPInfo(showVipLevel - 1) != null)
        {
            --showVipLevel;
            RefreshVipIntroduce(showVipLevel);
        }
    }

    private void OnRightButtonClick()
    {
        if (RefVIP.GetRefVIPInfo(showVipLevel + 1) != null)
        {
            ++showVipLevel;
            RefreshVipIntroduce(showVipLevel);
        }
    }

    /// <summary>
    /// Writes text into row _index, creating a new label when the pool has none at that position.
    /// Because rows are filled from 0 upward and the pool holds keys 0..Count-1, a missing index is
    /// always equal to Count, so the new label lands at that key.
    /// </summary>
    private void AddVipDescInfo(int _index, string _str)
    {
        UILabel infoLabel = null;
        if(vipInfoLabelDict.TryGetValue(_index, out infoLabel ) == false)
        {
            infoLabel = AddVipDescInfoObject();
        }

        // Activation is needed because RefreshVipDescInfo hides all rows and clones of the
        // inactive template start out inactive.
        NGUITools.SetActive(infoLabel.gameObject, true);
        infoLabel.text = _str;

    }

    private UILabel AddVipDescInfoObject()
    {
        GameObject go = NGUITools.AddChild(vipInfoTable.gameObject, vipInfoGO);
        UILabel label = go.GetComponent<UILabel>();
        // Objects are named "1", "2", … in creation order, one more than their dictionary key.
        go.name = string.Empty + (vipInfoLabelDict.Count + 1);
        vipInfoLabelDict.Add(vipInfoLabelDict.Count, label);
        return label;
    }
}
