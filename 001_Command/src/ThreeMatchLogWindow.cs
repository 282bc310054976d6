/*
 * Shows the reward window for the three-match panel: this round's hit count, score and rewards,
 * plus the total score and the logged rewards. On open, OnRewardShow takes panelInfo from
 * ThreeMatchGemMgr, and ShowLogReward then reads that same field, so the two must run in that
 * order. Both lists reuse BagItemGroup rows cloned from one template. Rows are added only when the
 * data outgrows them, and surplus rows are hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreeMatchLogWindow : BaseWindowWrapper<ThreeMatchLogWindow>
{

    private UIButton btnClose;
    private UILabel lblScoreNow;
    private UILabel lblScoreLog;
    private UITable tabNow;
    private UIPanel panelLog;
    private UITable tabLog;
    private GameObject itemTemplate;

    public ThreeMatchPanlInfo panelInfo;
    private List<BagItemGroup> rwdGroupList = new List<BagItemGroup>();
    private List<BagItemGroup> rwdLogGroupList = new List<BagItemGroup>();
    

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);

        lblScoreNow = uiPrefab.GetChildControl<UILabel>("RewardNow/Lbl_Score");
        tabNow = uiPrefab.GetChildControl<UITable>("RewardNow/RewardList");


        lblScoreLog = uiPrefab.GetChildControl<UILabel>("Lbl_Score");
        tabLog = uiPrefab.GetChildControl<UITable>("UISv_RewradAll/Panel/UIGrid");
        panelLog = uiPrefab.GetChildControl<UIPanel>("UISv_RewradAll/Panel");
        // Loaded once here; every row added to either table is cloned from this template.
        itemTemplate = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false);

        subUIPanels.Add(panelLog);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        OnRewardShow();
        ShowLogReward();
    }

    void OnRewardShow()
    {
        panelInfo = PluginSingleton<ThreeMatchGemMgr>.Instance.panelInfo;
        lblScoreNow.text = GameMessage.GetLang("threeMatchScoreNow",panelInfo.nowHitTimes,panelInfo.nowAddScore);
        var rwdList=panelInfo.nowReward;
        // With no rewards, every existing row is hidden and the method returns before
        // repositioning the table.
        if (rwdList.Count == 0)
        {
            for (int i = 0; i < rwdGroupList.Count; i++)
            {
                rwdGroupList[i].parent.SetActive(false);
            }

            return;
        }


        for (int i = 0; i < rwdList.Count; i++)
        {
            // A new row is created only when the index passes the rows built so far, so the list
            // grows to its largest size and stays there.
            if (i >= rwdGroupList.Count)
            {
                BagItemGroup group = new BagItemGroup();
                GameObject obj = NGUITools.AddChild(tabNow.gameObject, itemTemplate);
                group.InitGroup(obj);
                rwdGroupList.Add(group);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetData(rwdList[i]);
            rwdGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            // Names are zero-padded to eight digits, so row 3 becomes 00000003 and the string
            // order of names matches index order.
            rwdGroupList[i].parent.name = i.ToString("D8");
        }

        // Rows left over from a longer earlier list are hidden; for example, 5 rows and 2 rewards
        // hide rows 2 to 4.
        for (int i = rwdList.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }

        tabNow.repositionNow = true;

    }

    void ShowLogReward()
    {
        // Relies on panelInfo having been set by OnRewardShow.
        lblScoreLog.text = GameMessage.GetLang("threeMatchScoreLog", panelInfo.allScore);
        var rwdList = panelInfo.rewardLogList;
        if (rwdList.Count == 0)
        {
            for (int i = 0; i < rwdLogGroupList.Count; i++)
            {
                rwdLogGroupList[i].parent.SetActive(false);
            }

            return;
        }
        for (int i = 0; i < rwdList.Count; i++)
        {
            if (i >= rwdLogGroupList.Count)
            {
                BagItemGroup group = new BagItemGroup();
                GameObject obj = NGUITools.AddChild(tabLog.gameObject, itemTemplate);
                group.InitGroup(obj);
                rwdLogGroupList.Add(group);
            }
            rwdLogGroupList[i].parent.SetActive(true);
            rwdLogGroupList[i].SetData(rwdList[i]);
            rwdLogGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            rwdLogGroupList[i].parent.name = i.ToString("D8");
        }

        for (int i = rwdList.Count; i < rwdLogGroupList.Count; i++)
        {
            rwdLogGroupList[i].parent.SetActive(false);
        }

        tabLog.repositionNow = true;
    }
    
}
