/*
 * Lists the version-update rewards from ActivityMgr and lets the player fetch them. OpenWnd resets
 * the scroll position, fills the list and then opens the window. While the window is open, packet
 * (12, 48) refreshes the list and packet (12, 50) closes the window. The fetch button sends the
 * request only when the team level check passes; otherwise it shows a tip with the required level.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;

public class UpdateRewardWindow : BaseWindowWrapper<UpdateRewardWindow>
{
    UITable table;
    UIScrollViewEx scroll;
    UIButton getRwdButton;

    GameObject itemTemplate;

    List<BagItemGroup> rwdGroupList = new List<BagItemGroup>();

    protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

        rwdGroupList.Clear();
        table = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        // The loaded prefab is hidden and used only as the template for AddChild.
        itemTemplate = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false, true);
        itemTemplate.SetActive(false);

		getRwdButton = uiPrefab.GetChildControl<UIButton>("Btn_Get");
        EventDelegate.Set(getRwdButton.onClick, OnGetUpdateReward);
        scroll = uiPrefab.GetChildControl<UIScrollViewEx>("UISv_Reward/Panel");

        UIPanel rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        subUIPanels.Add(rewardPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 48, S0c30_ClientUpdatePanle);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 50, S0c32_UpdateClientUpdateAward);
    }
	protected override void OnPreClose()
	{
		base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 48, S0c30_ClientUpdatePanle);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 50, S0c32_UpdateClientUpdateAward);
	}
	protected override void OnClose()
	{
		base.OnClose();
		// Rows are hidden on close, and RefreshRewardList shows the ones it needs again.
		foreach (var item in rwdGroupList)
	    {
            item.Show(false);
	    }
	}

    public void OpenWnd()
    {
        // The list is filled before DoOpen, so the rows are already in place when the window
        // opens.
        scroll.ResetPosition();

        RefreshWnd();
        DoOpen();
    }

    void RefreshWnd()
    {
        RefreshRewardList();
    }

    void RefreshRewardList()
    {
        StageRewardInfo rwdInfo = PluginSingleton<ActivityMgr>.Instance.versionUpdateRwdInfo;
        // Rows are created only when the reward list is longer than the pool: with 2 pooled rows
        // and 4 rewards, rows 2 and 3 are created, and the second loop hides any rows past the
        // current count.
        for (int i = 0; i < rwdInfo.rwdItemList.Count; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                BagItemGroup group = new BagItemGroup();
                GameObject go = NGUITools.AddChild(table.gameObject, itemTemplate);
                group.InitGroup(go);
                rwdGroupList.Add(group);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetData(rwdInfo.rwdItemList[i]);
            rwdGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            // D8 names, such as "00000003" for i = 3, keep the rows in list order when sorted by
            // name.
            rwdGroupList[i].parent.name = i.ToString("D8"); ;
        }
        for (int i = rwdInfo.rwdItemList.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }

        table.repositionNow = true;
    }

    private void OnGetUpdateReward()
    {
        int levelLimit = PluginSingleton<ActivityMgr>.Instance.versionUpdateActInfo.tlvLimit;
        // The fetch request carries the stored rewardID and is sent only when ChcekConsumeLevel
        // returns true for levelLimit.
        if (PluginSingleton<PlayerInforMgr>.Instance.ChcekConsumeLevel(levelLimit))
        {
            PluginSingleton<ActivityMgr>.Instance.Send_C0c31_FetchClientUpdateAward(PluginSingleton<ActivityMgr>.Instance.versionUpdateRwdInfo.rewardID);
        }
        else
        {
            string text = string.Format(GameMessage.GetLang("TeamLevelReach"), levelLimit);
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, text);
        }
    }
	private void S0c30_ClientUpdatePanle(NetworkPacket _msg)
    {
        RefreshWnd();
    }
    private void S0c32_UpdateClientUpdateAward(NetworkPacket _msg)
    {
        // The award-update packet closes the window instead of refreshing it.
        DoClose();
    }
}
