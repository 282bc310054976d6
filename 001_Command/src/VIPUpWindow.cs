/*
 * Shows what the player's current VIP level grants, as a scrolling list of text lines. The level
 * is read when the window is about to open. Each open rebuilds the list from the reference record
 * for that level, compared with the record one level below, so that mostly only privileges whose
 * values changed get a line. Lines are labels cloned from a hidden template under a table and
 * pooled by position, so later opens reuse them. One button switches to the VIP window, the other
 * leads to the shop's VIP tab, and closing broadcasts a window message.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VIPUpWindow : BaseWindowWrapper<VIPUpWindow>
{
    #region 预设物件与变量
    UIButton btnToGift;
    UIButton btnBuyGift;

    UILabel vipPrivillgeTitleLabel;

    UIScrollView infoScroll;
    UIPanel infoPanel;
    UITable vipInfoTable;
    /// <summary>
    /// Hidden template label; every list line is a clone of it placed under vipInfoTable.
    /// </summary>
    GameObject vipInfoGO;

    /// <summary>
    /// Reference record for the level being shown, reloaded on each refresh.
    /// </summary>
    RefVIP viewVip;
    /// <summary>
    /// Level to display, taken from the player's VIP info in OnPreOpen so that the refresh in
    /// OnOpen uses the level at the time of opening.
    /// </summary>
    int showVipLevel;
    /// <summary>
    /// Pool of cloned line labels keyed by their position in the list, from 0 upward with no gaps,
    /// because new entries are always added under the current count.
    /// </summary>
    Dictionary<int, UILabel> vipInfoLabelDict = new Dictionary<int, UILabel>();
    #endregion

    #region 重载函数

    //初始化控制逻辑
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        //绑定游戏控件
        btnToGift = uiPrefab.GetChildControl<UIButton>("Btn_ToGitf");
        btnBuyGift = uiPrefab.GetChildControl<UIButton>("Btn_BuyGitf");

        // Leaves this window for the VIP window: the VIP window is opened first, then this one
        // closes.
        EventDelegate.Add(btnToGift.onClick, () =>
        {
            BaseWindowWrapper<VipWindow>.Open();
            DoClose();
        });
        EventDelegate.Add(btnBuyGift.onClick, GoShop);

        vipPrivillgeTitleLabel = uiPrefab.GetChildControl<UILabel>("UISv_VipInfo/Lbl_Title");

        infoScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_VipInfo/Panel");
        // Same node as the scroll view; its panel is added to the base window's subUIPanels list
        // below, next to the main panel.
        infoPanel = uiPrefab.GetChildControl<UIPanel>("UISv_VipInfo/Panel");
        vipInfoTable = uiPrefab.GetChildControl<UITable>("UISv_VipInfo/Panel/UIGrid");
        vipInfoGO = uiPrefab.GetChildControl<Transform>("UISv_VipInfo/Panel/Lbl_Introduce1").gameObject;
        // The template stays inactive so it never shows as a line itself; each clone is activated
        // when it is used.
        vipInfoGO.SetActive(false);

        //绑定SubUIPanel
        subUIPanels.Add(infoPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        showVipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;

    }
    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshVipDescInfo();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

    }

    protected override void OnClose()
    {
        base.OnClose();

        // Tells listeners of VIP_LEV_UP_DIALOG_CLOSED that the dialog went away, with 0 as the
        // argument.
        WinMsg.SendMsg(WinMsgType.VIP_LEV_UP_DIALOG_CLOSED, 0);
    }

    //触发器函数
    private void GoShop()
    {
        // If the shop is already open, only its tab is switched to VIP and this window closes to
        // reveal it; otherwise the shop is opened on the VIP tab and this window stays open.
        if (BaseWindowWrapper<ShopMarketWindow>.instance.hasOpen)
        {
            BaseWindowWrapper<ShopMarketWindow>.instance.TogViewType = MarketTab.Vip;

            DoClose();
        }
        else
        {
            DefaultOpen.OpenMarketShopWindow(MarketTab.Vip);
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the privilege list for showVipLevel. Every pooled label is hidden first, then each
    /// line is written through AddVipDescInfo with a running index. Lines therefore appear in the
    /// order of the checks below, and any labels left over from a longer earlier list stay hidden.
    /// </summary>
    private void RefreshVipDescInfo()
    {
        viewVip = RefVIP.GetRefVIPInfo(showVipLevel);
        // With no record for the level, nothing is changed, so labels from an earlier refresh stay
        // as they were.
        if (viewVip == null) return;

        vipPrivillgeTitleLabel.text = string.Format(GameMessage.GetLang("VipPrivilege"), showVipLevel);

        // Previous level's record, or null at level 0 or when that record is missing; a null makes
        // every check below that tests lastVip == null add its line. Example: at level 3 the
        // energy-buying line appears only if level 2's DailyFrequencyBuyEnergy differs from level
        // 3's.
        RefVIP lastVip = viewVip.VIPLevel > 0? RefVIP.GetRefVIPInfo(viewVip.VIPLevel - 1) : null;

        foreach (KeyValuePair<int, UILabel> kvp in vipInfoLabelDict)
        {
            NGUITools.SetActive(kvp.Value.gameObject, false);
        }

        int index = 0;


        if (lastVip == null || lastVip.DailyFrequencyBuyEnergy != viewVip.DailyFrequencyBuyEnergy)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFrequencyBuyEnergy"), viewVip.DailyFrequencyBuyEnergy));
        }

        if (lastVip == null || lastVip.DailyFrequencyBuyMoney != viewVip.DailyFrequencyBuyMoney)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFrequencyBuyMoney"), viewVip.DailyFrequencyBuyMoney));
        }

        if (lastVip == null || lastVip.DailyReceiveActivityLimit != viewVip.DailyReceiveActivityLimit)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyReceiveActivityLimit"), viewVip.DailyReceiveActivityLimit));
        }

        if (lastVip == null || lastVip.EndlessRefreshCount != viewVip.EndlessRefreshCount)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("EndlessRefreshCount"), viewVip.EndlessRefreshCount));
        }

        // Flag privileges add a line only when the flag changed and is now set; a flag that went
        // from set to unset produces no line.
        if (lastVip == null || lastVip.ImmediateEndlessCleanSweep != viewVip.ImmediateEndlessCleanSweep)
        {
            if (viewVip.ImmediateEndlessCleanSweep)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("ImmediateEndlessCleanSweep")));
            }
        }

        if (lastVip == null || lastVip.DailyTrialLevelRepeatLimit != viewVip.DailyTrialLevelRepeatLimit)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyTrialLevelRepeatLimit"), viewVip.DailyTrialLevelRepeatLimit));
        }

        if (lastVip == null || lastVip.DailySecretStoreMaxRefresh != viewVip.DailySecretStoreMaxRefresh)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailySecretStoreMaxRefresh"), viewVip.DailySecretStoreMaxRefresh));
        }

        if (lastVip == null || lastVip.DailyGoldStoreMaxRefresh != viewVip.DailyGoldStoreMaxRefresh)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyGoldStoreMaxRefresh"), viewVip.DailyGoldStoreMaxRefresh));
        }

        if (lastVip == null || lastVip.DailyEliteLevelResetRepeatLimit != viewVip.DailyEliteLevelResetRepeatLimit)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyEliteLevelResetRepeatLimit"), viewVip.DailyEliteLevelResetRepeatLimit));
        }

        if (lastVip == null || lastVip.FateDrawCardNumAdd != viewVip.FateDrawCardNumAdd)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFateDrawMaxTime"), viewVip.FateDrawCardNumAdd));
        }


        // One gift line is always added: with the level number above 0, or the PrivateGiftVip1
        // text at level 0.
        if (viewVip.VIPLevel > 0)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivateGiftID"), viewVip.VIPLevel));
        }
        else
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivateGiftVip1"), viewVip.VIPLevel));
        }

        if (lastVip == null || lastVip.PrivilegePhysicalDan != viewVip.PrivilegePhysicalDan)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivilegePhysicalDan"), viewVip.PrivilegePhysicalDan));
        }

        if (lastVip == null || lastVip.PrivilegeSliverChests != viewVip.PrivilegeSliverChests)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivilegeSliverChests"), viewVip.PrivilegeSliverChests));
        }

        if (lastVip == null || lastVip.PrivilegeGoldChests != viewVip.PrivilegeGoldChests)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("PrivilegeGoldChests"), viewVip.PrivilegeGoldChests));
        }

        // A value of -1 selects the DailyFreeWorldChatCount2 text, which takes no number; any
        // other value is formatted into the DailyFreeWorldChatCount text.
        if (lastVip == null || lastVip.DailyFreeWorldChatCount != viewVip.DailyFreeWorldChatCount)
        {
            if (viewVip.DailyFreeWorldChatCount != -1)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFreeWorldChatCount"), viewVip.DailyFreeWorldChatCount));
            }
            else
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFreeWorldChatCount2")));
            }
        }

        if (lastVip == null || lastVip.WorldBossEnableAutoRevive != viewVip.WorldBossEnableAutoRevive)
        {
            if (viewVip.WorldBossEnableAutoRevive)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("WorldBossEnableAutoRevive")));
            }
        }

        if (lastVip == null || lastVip.WorldBossEnableAutoFight != viewVip.WorldBossEnableAutoFight)
        {
            if (viewVip.WorldBossEnableAutoFight)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("WorldBossEnableAutoFight")));
            }
        }

        if (lastVip == null || lastVip.DailyFreeLevelSweep != viewVip.DailyFreeLevelSweep)
        {
            // Same -1 rule as the chat count: -1 shows the DailyFreeLevelSweep2 text without a
            // number.
            if (viewVip.DailyFreeLevelSweep != -1)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFreeLevelSweep"), viewVip.DailyFreeLevelSweep));
            }
            else
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFreeLevelSweep2")));
            }
        }

        if (lastVip == null || lastVip.ElementLevelCount != viewVip.ElementLevelCount)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("ElementLevelCount"), viewVip.ElementLevelCount));
        }

        if (lastVip == null || lastVip.DailyFrequencyBuySkillPoint != viewVip.DailyFrequencyBuySkillPoint)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyFrequencyBuySkillPoint"), viewVip.DailyFrequencyBuySkillPoint));
        }

        if (lastVip == null || lastVip.DailyTJArenaChallengeCount != viewVip.DailyTJArenaChallengeCount)
        {
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("DailyTJArenaChallengeCount"), viewVip.DailyTJArenaChallengeCount));
        }

        if (lastVip == null || lastVip.TJArenaGoldRewardRate != viewVip.TJArenaGoldRewardRate)
        {
            // A changed rate adds a line only at 200 or above, and that text carries no number.
            if (viewVip.TJArenaGoldRewardRate >= 200)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("TJArenaGoldRewardRate"));
            }
        }

        if (lastVip == null || lastVip.DailyTJArenaAddSweep != viewVip.DailyTJArenaAddSweep)
        {
            if (viewVip.DailyTJArenaAddSweep)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("DailyTJArenaAddSweep"));
            }
        }

        if (lastVip == null || lastVip.ElementLevelSweep != viewVip.ElementLevelSweep)
        {
            if (viewVip.ElementLevelSweep)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("ElementLevelSweep"));
            }
        }

        // Compared only above level 0, so level 0 never shows this line. At most one line is
        // added: for a different list length, or at the first position where the entries differ.
        if (lastVip != null)
        {
            if (viewVip.CritUpLevelList.Count != lastVip.CritUpLevelList.Count)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("CritUpLevelList"));
            }
            else
            {
                for (int _i = 0; _i < viewVip.CritUpLevelList.Count; _i++)
                {
                    if (viewVip.CritUpLevelList[_i] != lastVip.CritUpLevelList[_i])
                    {
                        AddVipDescInfo(index++, GameMessage.GetLang("CritUpLevelList"));
                        break;
                    }
                }
            }
        }


        if (lastVip == null || lastVip.CanCleanSweep != viewVip.CanCleanSweep)
        {
            if (viewVip.CanCleanSweep)
            {
                AddVipDescInfo(index++, string.Format(GameMessage.GetLang("CanCleanSweep")));
            }
        }

        //武器工坊最大精练等级加成
        RefEquipWashConditions chargeForToplineCondition = RefEquipWashConditions.GetEquipWashConditions(EquipWashType.Charge);
        // Added only at the exact VIP level that the Charge wash condition names, not at higher
        // levels; skipped when that condition is absent.
        if (chargeForToplineCondition != null && viewVip.VIPLevel == chargeForToplineCondition.VipLevel)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("VipOpenExtremeWash"));
        }

        if (viewVip.VIPLevel > 0)
        {
            // States that the previous level's privileges are included; for example, level 4
            // formats 3 into the text.
            AddVipDescInfo(index++, string.Format(GameMessage.GetLang("VIPPrivilegeContains"), viewVip.VIPLevel - 1));
        }

        if (lastVip == null || lastVip.GarrisonCardNum != viewVip.GarrisonCardNum)
        {
            // From here the value is passed straight to GetLang instead of through string.Format,
            // and the lang keys differ from the compared field names.
            AddVipDescInfo(index++, GameMessage.GetLang("MercenaryGuildNum", viewVip.GarrisonCardNum));
        }

        if (lastVip == null || lastVip.OpenMine_LimitNum != viewVip.OpenMine_LimitNum)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("DreamTreasureNum", viewVip.OpenMine_LimitNum));
        }

        if (lastVip == null || lastVip.DailyActivityItemMaxCount != viewVip.DailyActivityItemMaxCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("PhysicalDanNum", viewVip.DailyActivityItemMaxCount));
        }

        // ElementLevelSweep is also checked above with the ElementLevelSweep text, so when it
        // becomes set both lines are shown.
        if (lastVip == null || lastVip.ElementLevelSweep != viewVip.ElementLevelSweep)
        {
            if (viewVip.ElementLevelSweep)
            {
                AddVipDescInfo(index++, GameMessage.GetLang("ElementsSweepClear"));
            }
        }
        if (lastVip == null || lastVip.DailyNormalTrainCount != viewVip.DailyNormalTrainCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("DailyNormalTrainCount", viewVip.DailyNormalTrainCount));
        }
        if (lastVip == null || lastVip.DailySpecialTrainCount != viewVip.DailySpecialTrainCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("DailySpecialTrainCount", viewVip.DailySpecialTrainCount));
        }

        if (lastVip == null || lastVip.StatueVoteMaxCount != viewVip.StatueVoteMaxCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("StatueVoteMaxCount", viewVip.StatueVoteMaxCount));
        }
        if (lastVip == null || lastVip.DailyRichRiskBuyDiceLimit != viewVip.DailyRichRiskBuyDiceLimit)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("DailyRichRiskBuyDiceLimit", viewVip.DailyRichRiskBuyDiceLimit));
        }

        if (lastVip == null || lastVip.SearchLevelFetchTreasureCount != viewVip.SearchLevelFetchTreasureCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("SearchLevelFetchTreasureCount", viewVip.SearchLevelFetchTreasureCount));
        }

        if (lastVip == null || lastVip.SearchLevelFetchRewardCount != viewVip.SearchLevelFetchRewardCount)
        {
            AddVipDescInfo(index++, GameMessage.GetLang("SearchLevelFetchRewardCount", viewVip.SearchLevelFetchRewardCount));
        }

        // The table is laid out only after all labels are set, then the scroll view is reset so it
        // matches the new list.
        vipInfoTable.Reposition();
        infoScroll.ResetPosition();
    }


    /// <summary>
    /// Reuses the pooled label at _index or clones a new one. Because indices arrive in order from
    /// 0 and the pool grows by one each time, a new clone's key equals _index.
    /// </summary>
    private void AddVipDescInfo(int _index, string _str)
    {
        UILabel label = null;
        if (!vipInfoLabelDict.TryGetValue(_index, out label))
        {
            label = AddVipDescInfoObject();
        }
        NGUITools.SetActive(label.gameObject, true);
        label.text = _str;
    }

    UILabel AddVipDescInfoObject()
    {
        GameObject gameObject = NGUITools.AddChild(vipInfoTable.gameObject, vipInfoGO);
        UILabel label = gameObject.GetComponent<UILabel>();
        // The object name is the count plus one (1-based), while the dictionary key below is the
        // count before adding (0-based).
        gameObject.name = "" + (vipInfoLabelDict.Count + 1);

        vipInfoLabelDict.Add(vipInfoLabelDict.Count, label);
        return label;
    }

}
