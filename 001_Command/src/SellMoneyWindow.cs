/*
 * Confirms turning a list of items into gold. OpenWindow stores the list and opens. Refresh adds
 * one item widget per entry under the table and sums the gold they yield. The confirm button sends
 * one use-item packet per non-null entry, then closes. OnClose destroys the widgets that Refresh
 * built, so each open starts with an empty table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SellMoneyWindow : BaseWindowWrapper<SellMoneyWindow>
{
    /// <summary>
    /// Widgets created by Refresh; OnClose destroys their objects and clears the list.
    /// </summary>
    private List<BagItemGroup> rewardList = new List<BagItemGroup>();
    private UIPanel panel;
    private UITable table;
    private UILabel lblGold;
    private UIButton btnSure;
    private UIButton btnCancel;
    private List<ItemInfo> itemInfoList;
    private int totalGold;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.panel = this.uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        this.table = this.uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        this.lblGold = this.uiPrefab.GetChildControl<UILabel>("Lbl_Money");
        this.btnSure = this.uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        this.btnCancel = this.uiPrefab.GetChildControl<UIButton>("Btn_Cancel");

        EventDelegate.Set(this.btnSure.onClick, new EventDelegate.Callback(this.OnSureClick));
        EventDelegate.Set(this.btnCancel.onClick, new EventDelegate.Callback(this.DoClose));

        this.subUIPanels.Add(this.panel);

        rewardList.Clear();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.Refresh();
    }

    protected override void OnClose()
    {
        base.OnClose();

        for (int i = 0; i < rewardList.Count; i++)
        {
            rewardList[i].parent.Destroy();
        }
        rewardList.Clear();
    }

    public void OpenWindow(List<ItemInfo> _itemInfoList)
    {
        this.itemInfoList = _itemInfoList;
        this.DoOpen();
    }

    private void OnSureClick()
    {
        // i caches the entry count, and j walks the entries in order.
        for (int i = itemInfoList.Count, j = 0; j < i; j++)
        {
            ItemInfo ItemInfo = this.itemInfoList[j];
            if(ItemInfo != null)
            {
                // Sends the item id and the entry's full count, then moves on without waiting for
                // any reply.
                Launch.session.Send(c2g.make_C0805_UseItem.Make(ItemInfo.refItem.ID, ItemInfo.count));
            }
        }
        DoClose();
    }

    private void Refresh()
    {
        this.totalGold = 0;
        List<RewardStruct> rewards = new List<RewardStruct>();
        for (int i = 0; i < this.itemInfoList.Count; i++)
        {
            ItemInfo ItemInfo = this.itemInfoList[i];
            BagItemGroup rewardItem = new BagItemGroup();
            rewardItem.InitGroup(NGUITools.AddChild(this.table.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
            rewardItem.SetData(new RewardStruct(PrizeType.Item, ItemInfo.refItem.ID, ItemInfo.count), false);
            rewardItem.UseItemTips(UIWidget.Pivot.Top);
            rewardList.Add(rewardItem);
            rewards.Add(rewardItem.itemData);
            // Gold per entry is the gold amount in the item's reward list × count: 100 gold per
            // item with count 3 adds 300.
            totalGold += RefReward.GetTotalItemNum(ItemInfo.refItem.RewardList, PrizeType.Gold) * ItemInfo.count;
        }
        // Reposition lays out the new children once all of them exist.
        this.table.Reposition();
        this.lblGold.text = totalGold.ToString();
    }
}
