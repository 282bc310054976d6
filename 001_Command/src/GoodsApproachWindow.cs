/*
 * Lists the ways to obtain an item in a scrolling table, with one ProduceProxy row per produce id.
 * SetData reuses existing rows in order, creates more through AddItem and destroys the surplus,
 * and shows a tip label when the item has no produce ids. While the window is open, the global
 * return click closes it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取途径
/// </summary>
public class GoodsApproachWindow : BaseWindowWrapper<GoodsApproachWindow>
{
    private UIPanel panel;
    private UITable table;
    private GameObject approachPrefab;
    private UILabelEx lblTip;
    private List<ProduceProxy> approachList = new List<ProduceProxy>();

    protected override void OnOpen()
    {
        base.OnOpen();
        // Paired with the removal in OnClose so the return handler is attached only while the
        // window is open.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnInitUIControlLogic()
    {
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel");
        subUIPanels.Add(panel);
        approachPrefab = uiPrefab.GetChildControl<Transform>("UISv_List/Panel/Prefab_Way").gameObject;
        table = uiPrefab.GetChildControl<UITable>("UISv_List/Panel/UIGrid");

        lblTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");

        approachList.Clear();
    }

    /// <summary>
    /// 由于是在InventoryWindow的UIPanelUpdate中调过来的，需要最后刷新immediately，不然需要手动table.Reposition(); 
    /// 这里写Wnd，主要为了复用代码
    /// </summary>
    public void SetData(int _uniformItemId)
    {
        //重置显示与否
        foreach (var approach in approachList)
        {
            // Everything is hidden first, so an unknown id leaves an empty list with no tip, and
            // old rows stay alive but hidden.
            approach.go.SetActive(false);
        }
        lblTip.gameObject.SetActive(false);

        var _uniformItemRef = RefUniformItem.GetRef(_uniformItemId);
        if (_uniformItemRef == null)
        {
            return;
        }
        lblTip.gameObject.SetActive(_uniformItemRef.ProduceIdList.Count == 0);
        if (_uniformItemRef.ProduceIdList.Count == 0)
        {
            return;
        }

        // The old rows are set aside and the live list is rebuilt in produce-id order. Example:
        // three old rows and five ids reuse three and add two; five old rows and two ids reuse two
        // and destroy three.
        List<ProduceProxy> approachList2 = new List<ProduceProxy>(this.approachList);
        this.approachList.Clear();
        int idx = 0;
        int Curr_IDCount = approachList2.Count;
        foreach (var produceId in _uniformItemRef.ProduceIdList)
        {
            if (Curr_IDCount > idx)
            {
                var approach = approachList2[idx];
                approach.SetData(produceId, _uniformItemRef);//设置显示条目
                this.approachList.Add(approach);
            }
            else
            {
                AddItem(produceId, _uniformItemRef);
            }
            ++idx;
        }
        for (int i = idx; i < Curr_IDCount; i++)
        {
            var __approach = approachList2[i];
            __approach.go.Destroy();
        }

        table.repositionNow = true;
    }
    /// <summary>
    /// 增加Item
    /// </summary>
    /// <param name="produceId"></param>
    public void AddItem(int produceId, RefUniformItem _uniformItem)
    {
        // Clones the row prefab under the table; it is appended to approachList, so rows created
        // from SetData follow the reused ones in produce-id order.
        var child = NGUITools.AddChild(table.gameObject, approachPrefab);
        var approach = new ProduceProxy(child);
        approach.SetData(produceId, _uniformItem);
        table.repositionNow = true;

        approachList.Add(approach);
    }
}
