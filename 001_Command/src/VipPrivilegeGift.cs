/*
 * Opens a window that lists the rewards of one reward id. Numerical rewards go to a single
 * currency widget, and every other reward goes to a pooled item group under a table. Opening
 * through OpenWindowWithRwdId stores the id, opens the window, hides everything from the last
 * showing, then fills it again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class VipPrivilegeGift : BaseWindowWrapper<VipPrivilegeGift>
{
    UIPanel itemPanel;
    UITable itemTable;

    Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();

    GameObject goldGO;
    UILabel goldNumLabel;
    int rwdId = 0;
    protected override void OnInitUIControlLogic()
    {
        itemPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Gift/Panel");
        itemTable = uiPrefab.GetChildControl<UITable>("UISv_Gift/Panel/UIGrid");

        goldGO = uiPrefab.GetChildControl<Transform>("UISv_Gift/Panel/Prefab_Currency").gameObject;
        goldNumLabel = goldGO.GetChildControl<UILabel>("Lbl_Num");

        subUIPanels.Add(itemPanel);
    }
    public void OpenWindowWithRwdId(int _rwdId)
    {
        rwdId = _rwdId;
        Open();

        ClearUI();
        RefreshUI();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

    }


    protected override void OnPreClose()
    {
        base.OnPreClose();

    }
    void ClearUI()
    {
        NGUITools.SetActive(goldGO, false);

        foreach (KeyValuePair<int, ItemGroup> kvp in rewards)
        {
            kvp.Value.Show(false);
        }

    }


    void RefreshUI()
    {
        List<RewardStruct> rewardList = RefReward.GetRewardList(rwdId, null);
        // An unknown id leaves the window in its cleared state.
        if (rewardList == null) return;

        int index = 0;
        foreach (RewardStruct rs in rewardList)
        {
            if (rs.ItemType == PrizeType.NumericalValue)
            {
                NGUITools.SetActive(goldGO, true);
                // The single currency widget is shared, so if several numerical rewards appear,
                // the last count written is the one shown.
                goldNumLabel.text = ""+rs.count;
            }
            else
            {
                //Prefab_Reward
                ItemGroup itemGroup = null;
                // Groups are looked up by the reward's position in the list. A missing group is
                // built from the Prefab_Reward asset under the table and stored under the pool's
                // current size.
                if (!rewards.TryGetValue(index, out itemGroup))
                {
                    GameObject prefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false, true);
                    GameObject _go = NGUITools.AddChild(itemTable.gameObject, prefab);
                    _go.name = "" + rewards.Count;

                    itemGroup = new ItemGroup();
                    itemGroup.InitGroup(_go);
                    rewards.Add(rewards.Count, itemGroup);
                }

                itemGroup.SetGroupValue(rs, true);
                itemGroup.Show(true);
                itemGroup.UseItemTips(UIWidget.Pivot.Top);
            }

            index++;
        }

        // Asks the table to lay out again after groups have been shown or hidden.
        itemTable.repositionNow = true;
    }
}
