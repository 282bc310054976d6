/*
 * Shows static guild war reward tables from reference data under three toggles: guild rank prizes,
 * single-player rank prizes and stronghold quality point rewards. All rows are built once in
 * OnInitUIControlLogic by cloning hidden templates into three tables inside one scroll panel;
 * nothing here requests server data or rebuilds them later. The toggle callbacks only reposition
 * the chosen table and reset the scroll. UIPointRewardGroup fills one quality row with its icon,
 * name, score and up to four reward items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuildWarRewardWindow : BaseWindowWrapper<GuildWarRewardWindow>
{
    private UIButton btnClose;
    private UITable tableGuild;
    private UITable tableSingle;
    private UITable tablePoint;
    private UIPanel panel;
    private UIScrollView scroll;

    private GameObject rewardTemp;
    private GameObject rankTemp;

    private UIToggle toggleGuild;
    private UIToggle togglePoint;
    private UIToggle toggleSingle;
    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);

        tableGuild = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGuildGrid");
        tableSingle = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UISingleGrid");
        tablePoint = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        // Both rank prize lists clone rankTemp while quality rows clone rewardTemp; the templates
        // stay hidden and each clone is activated explicitly.
        rewardTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Container_Point").gameObject;
        rankTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Container_Rank").gameObject;

        rewardTemp.SetActive(false);
        rankTemp.SetActive(false);

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");

        toggleGuild = uiPrefab.GetChildControl<UIToggle>("Btn_Rank");
        EventDelegate.Add(toggleGuild.onChange , ChangeToGuild);
        togglePoint = uiPrefab.GetChildControl<UIToggle>("Btn_Point");
        EventDelegate.Add(togglePoint.onChange, ChangeToPoint);
        toggleSingle = uiPrefab.GetChildControl<UIToggle>("Btn_Single");
        EventDelegate.Add(toggleSingle.onChange, ChangeToSingle);
        
        subUIPanels.Add(panel);
        
        RefreshGuildRank();
        RefreshSingleRank();
        RefreshPointReward();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // ChangeToGuild is also called directly because setting the toggle may raise no onChange,
        // for example when it is already on, and the layout and scroll still need resetting.
        toggleGuild.value = true;
        ChangeToGuild();
    }

    /// <summary>
    /// Only the toggle turning on acts; its table is laid out again and the shared scroll view is
    /// reset to its start.
    /// </summary>
    private void ChangeToGuild()
    {
        if (toggleGuild.value == false)
            return;

        tableGuild.Reposition();
        scroll.ResetPosition();
    }

    private void ChangeToPoint()
    {
        if (togglePoint.value == false)
            return;

        tablePoint.Reposition();
        scroll.ResetPosition();
    }

    private void ChangeToSingle()
    {
        if (toggleSingle.value == false)
            return;

        tableSingle.Reposition();
        scroll.ResetPosition();
    }

    void RefreshGuildRank()
    {
        // Rows follow the dictionary's enumeration order; each prize becomes one row whose items
        // come from the prize ID of its mail entry and whose range runs from RankLowerLimit to
        // RankUpperLimit.
        List<RefGuildWarRankPrize> prizeList = new List<RefGuildWarRankPrize>(RefGuildWarRankPrize.guildWarRankPrize.Values);
        for (int i = 0; i < prizeList.Count; i++)
        {
            RefGuildWarRankPrize refRankPrize = prizeList[i];

            GameObject temp = NGUITools.AddChild(tableGuild.gameObject,rankTemp);
            temp.SetActive(true);
            ActivityRewardGroup tempGroup = new ActivityRewardGroup();
            tempGroup.InitGroup(temp);
            RankRewardInfo info = new RankRewardInfo();
            info.SetData(RefMail.GetRef(refRankPrize.MailID).PrizeID, refRankPrize.RankLowerLimit, refRankPrize.RankUpperLimit);
            tempGroup.SetGroupValue(info);
        }
    }

    void RefreshPointReward()
    {
        List<RefGuildStrongHoldQuality> qualityList = new List<RefGuildStrongHoldQuality>(RefGuildStrongHoldQuality.strongHoldQuality.Values);

        // Walks the quality list backwards, so the last enumerated quality is cloned first; each
        // row's name is then set in UIPointRewardGroup.SetGroupValue for any name-based ordering.
        for (int i = qualityList.Count - 1; i >= 0; i--)
        {
            RefGuildStrongHoldQuality quality = qualityList[i];
            GameObject temp = NGUITools.AddChild(tablePoint.gameObject, rewardTemp);
            temp.SetActive(true);
            UIPointRewardGroup group = new UIPointRewardGroup();
            group.InitGroup(temp);
            group.SetGroupValue(quality);
        }
       
        
    }
    /// <summary>
    /// Same construction as RefreshGuildRank, reading guildSingleRankPrize and filling tableSingle.
    /// </summary>
    void RefreshSingleRank()
    {
        List<RefGuildSingleRankPrize> prizeList = new List<RefGuildSingleRankPrize>(RefGuildSingleRankPrize.guildSingleRankPrize.Values);
        for (int i = 0; i < prizeList.Count; i++)
        {
            RefGuildSingleRankPrize refRankPrize = prizeList[i];

            GameObject temp = NGUITools.AddChild(tableSingle.gameObject, rankTemp);
            temp.SetActive(true);
            ActivityRewardGroup tempGroup = new ActivityRewardGroup();
            tempGroup.InitGroup(temp);
            RankRewardInfo info = new RankRewardInfo();
            info.SetData(RefMail.GetRef(refRankPrize.MailID).PrizeID, refRankPrize.RankLowerLimit, refRankPrize.RankUpperLimit);
            tempGroup.SetGroupValue(info);
        }
    }
}
 
/// <summary>
/// One stronghold quality row with four reward item slots bound to UIGrid/Container_Item0 to
/// Container_Item3.
/// </summary>
public class UIPointRewardGroup : UIGroup
{
    UISprite icon;
    UILabelEx qualityName;
    UILabelEx pointScore;
    ItemGroup[] itemList = new ItemGroup[4];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        icon = _parent.GetChildControl<UISprite>("Spt_Icon");
        qualityName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        pointScore = _parent.GetChildControl<UILabelEx>("Lbl_Score");

        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i] = new ItemGroup();
            itemList[i].InitGroup(_parent.GetChildControl<Transform>("UIGrid/Container_Item" + i).gameObject);
        }
    }

    public void SetGroupValue(RefGuildStrongHoldQuality strongHoldQuality)
    {
        RefReward reward = RefReward.GetReward(strongHoldQuality.RewardID);
        // Without a reward entry the method returns before touching any widget, so the row keeps
        // the template's contents and name.
        if(reward == null)
            return;
         
        qualityName.text = GameMessage.GetLang("StrongHoldQuality_" + strongHoldQuality.Quality.ToString());
        RefIcon.SetSprite(icon, strongHoldQuality.Icon); 

        List<RewardStruct> rewardList = RefReward.GetRewardList(reward);
        // Shows as many items as both slots and rewards allow and hides the rest, e.g. 6 rewards
        // fill all 4 slots, while 2 rewards leave slots 2 and 3 hidden.
        int itemCount = Mathf.Min(itemList.Length, rewardList.Count);
        for (int i = 0; i < itemCount; i++)
        {
            itemList[i].Show(true);
            itemList[i].SetGroupValue(rewardList[i]);
            itemList[i].UseItemTips(UIWidget.Pivot.Right);
        }

        for (int i = itemCount; i < itemList.Length; i++)
        {
            itemList[i].Show(false);
        }

        pointScore.gameObject.SetActive(true);
        pointScore.text = strongHoldQuality.Score + GameMessage.GetLang("$Win_Act_Divination_Score");
        // enSpace puts a space between the score and the localized suffix.
        if (PluginSingleton<VersionMgr>.Instance.enSpace)
        {
            pointScore.text = strongHoldQuality.Score + " " + GameMessage.GetLang("$Win_Act_Divination_Score");
        }
        
        // Higher quality values give smaller names, e.g. quality 1 becomes 9999999 and quality 3
        // becomes 9999997, so text order lists higher qualities first.
        parent.name = (10000000 - (int)strongHoldQuality.Quality).ToString();
    }
}
