/*
 * Shows up to four rewards in a fixed row of item slots. InitGroup builds one ItemGroup for each
 * child Container_Item0 to Container_Item3 under UIGrid. RefreshRewardView fills the first slots
 * in order and hides the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseRewardGroup : UIGroup
{
    protected UITable itemTab;
    protected ItemGroup[] itemList = new ItemGroup[4];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        itemTab = _parent.GetChildControl<UITable>("UIGrid");
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i] = new ItemGroup();
            itemList[i].InitGroup(_parent.GetChildControl<Transform>("UIGrid/Container_Item" + i).gameObject);
        }
    }

    /// <summary>
    /// 刷新奖励界面
    /// </summary>
    /// <param name="_rewards"></param>
    public void RefreshRewardView(List<RewardStruct> _rewards)
    {
        // Rewards beyond the four slots are not shown. With six rewards count is 4; with two
        // rewards, slots 2 and 3 are hidden by the second loop.
        int count = Mathf.Min(itemList.Length, _rewards.Count);
        for (int i = 0; i < count; i++)
        {
            itemList[i].Show(true);
            itemList[i].SetGroupValue(_rewards[i], false);
            itemList[i].UseItemTips(UIWidget.Pivot.TopLeft);
        }

        for (int i = count; i < itemList.Length; i++)
        {
            itemList[i].Show(false);
        }
    }
}
