/*
 * Lists a batch of rewards in a scrollable grid, one item tile per entry, and then hands the same
 * list to the rare card view. SetData builds the tiles and tracks them in rewardList, and OnClose
 * destroys them. The return shortcut is bound only between pre-open and pre-close.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetRewardMoreWindow : BaseWindowWrapper<GetRewardMoreWindow>
{
    UIPanel itemPanel;
    UIGrid itemGrid;
    UIScrollView scroll;

    List<BagItemGroup> rewardList = new List<BagItemGroup>();

    public GetRewardMoreWindow() { }

    protected override void OnInitUIControlLogic()
    {
        rewardList.Clear();
        UIButton close = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        EventDelegate.Set(close.onClick, OnReturn);
        itemGrid = uiPrefab.GetChildControl<UIGrid>("UISv_Item/Panel/UIGrid");
        itemPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Item/Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Item/Panel");
        subUIPanels.Add(itemPanel);

        if (itemGrid != null)
        {
            // After each Reposition the scroll view snaps back to its start, so a newly filled
            // list is shown from its beginning.
            itemGrid.onReposition = scroll.ResetPosition;
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Destroys each tile's GameObject so the next SetData starts from an empty grid.
        for (int i = 0; i < rewardList.Count; i++)
        {
            UnityEngineExtends.Destroy(rewardList[i].parent);
        }
        rewardList.Clear();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    public void SetData(List<RewardStruct> rewardStructList)
    {
        // Every entry gets an item tile, currencies included, and nothing is merged or skipped.
        // New tiles are added after any already in rewardList.
        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];
            BagItemGroup bagItem = new BagItemGroup();
            bagItem.InitGroup(NGUITools.AddChild(itemGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
            bagItem.SetData(reward, false);
            bagItem.UseItemTips(UIWidget.Pivot.Top);
            rewardList.Add(bagItem);
        }
        itemGrid.Reposition();

        BaseWindowWrapper<RareCardViewWindow>.instance.OpenRareCardView(rewardStructList);

    }
}
