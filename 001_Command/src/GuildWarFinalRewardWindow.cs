/*
 * Lists guild-final rank rewards under two tabs, guild and single. OnInitUIControlLogic builds
 * every row once, cloning a hidden template into each table from the static prize maps. The
 * toggles then only reposition the chosen table and reset the shared scroll view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 联军争霸奖励界面
/// </summary>
public class GuildWarFinalRewardWindow : BaseWindowWrapper<GuildWarFinalRewardWindow>
{
    private UIButton btnClose;
    private UITable tableGuild;
    private UITable tableSingle;
    private UIPanel panel;
    private UIScrollView scroll;
    private GameObject rankTemp;
    private UIToggle toggleGuild;
    private UIToggle toggleSingle;

    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);  
        tableGuild = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGuildGrid");
        tableSingle = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UISingleGrid");
        rankTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Container_Rank").gameObject;
        // The template stays hidden; each clone is activated after it is added.
        rankTemp.SetActive(false);
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        toggleGuild = uiPrefab.GetChildControl<UIToggle>("Btn_Rank");
        EventDelegate.Add(toggleGuild.onChange, ChangeToGuild);
        toggleSingle = uiPrefab.GetChildControl<UIToggle>("Btn_Single");
        EventDelegate.Add(toggleSingle.onChange, ChangeToSingle);

        subUIPanels.Add(panel);
        // Rows are built at init rather than on open, so reopening the window does not add them
        // again.
        RefreshGuildRank();
        RefreshSingleRank();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Each open starts on the guild tab, and ChangeToGuild is called directly to lay it out.
        toggleGuild.value = true;
        ChangeToGuild();
    }

    private void ChangeToGuild()
    {
        // onChange fires on both selection and deselection; this handler works only for the toggle
        // that became selected.
        if (!toggleGuild.value)
        {
            return;
        }
        tableGuild.Reposition();
        scroll.ResetPosition();
    }

    private void ChangeToSingle()
    {
        if (!toggleSingle.value)
        {
            return;
        }
        tableSingle.Reposition();
        scroll.ResetPosition();
    }

    private void RefreshGuildRank()
    {
        // Rows follow the enumeration order of the map's values, without a sort.
        List<RefGuildFinalGuildPrize> rankList = new List<RefGuildFinalGuildPrize>(RefGuildFinalGuildPrize.guildPrizeMap.Values);
        for (int i = 0; i < rankList.Count; i++)
        {
            RefGuildFinalGuildPrize rankInfo = rankList[i];
            GameObject temp = NGUITools.AddChild(tableGuild.gameObject, rankTemp);
            temp.SetActive(true);
            ActivityRewardGroup gruop = new ActivityRewardGroup();
            gruop.InitGroup(temp);

            RankRewardInfo reward = new RankRewardInfo();
            // Reward items come from the mail's PrizeID, shown with the entry's lower and upper
            // rank limits.
            reward.SetData(RefMail.GetRef(rankInfo.MailID).PrizeID, rankInfo.RankLowerLimit, rankInfo.RankUpperLimit);
            gruop.SetGroupValue(reward);
        }
    }

    private void RefreshSingleRank()
    {
        List<RefGuildFinalSinglePrize> rankList = new List<RefGuildFinalSinglePrize>(RefGuildFinalSinglePrize.singlePrizeMap.Values);
        for (int i = 0; i < rankList.Count; i++)
        {
            RefGuildFinalSinglePrize rankInfo = rankList[i];
            GameObject temp = NGUITools.AddChild(tableSingle.gameObject, rankTemp);
            temp.SetActive(true);
            ActivityRewardGroup gruop = new ActivityRewardGroup();
            gruop.InitGroup(temp);

            RankRewardInfo reward = new RankRewardInfo();
            reward.SetData(RefMail.GetRef(rankInfo.MailID).PrizeID, rankInfo.RankLowerLimit, rankInfo.RankUpperLimit);
            gruop.SetGroupValue(reward);
        }
    }
}
