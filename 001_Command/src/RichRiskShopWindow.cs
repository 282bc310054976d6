/*
 * Shows the goods of one rich-risk shop node as a list of RichRiskShopGroupView rows. OpenShop
 * opens the list only when the requested node is the player's current node, and otherwise shows
 * that node's shop tip instead. While the window is open, a node-changed message for the same node
 * redraws the goods. The handler for that message is registered in OnOpen and removed in OnClose.
 */
using c2g;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;

public class RichRiskShopWindow : BaseWindowWrapper<RichRiskShopWindow>
{
    UITable saleGrid;
    UIWidget saleOrigin;

    /// <summary>
    /// Holds the node whose goods are shown, which is compared by reference with the current node
    /// and the changed node.
    /// </summary>
    RichRiskNode openingNode;
    List<RichRiskShopGroupView> saleViews = new List<RichRiskShopGroupView>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel"));
        saleGrid = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        saleOrigin = uiPrefab.GetChildControl<UIWidget>("Prefab_Reward");
    }
    protected override void OnOpen()
    {
        base.OnOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_NodeChanged, OnNodeChanged);
    }

    protected override void OnClose()
    {
        base.OnClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_NodeChanged, OnNodeChanged);
    }

    public void OpenShop(RichRiskNode _node)
    {
        openingNode = _node;
        if (openingNode == PluginSingleton<RichRiskMgr>.Instance.currentNode)
        {
            RefreshGoods();
            DoOpen();
        }
        else
        {
            BaseWindowWrapper<RichRiskTipWindow>.instance.OpenShopTip(_node.nodeEvent);
        }
    }

    void RefreshGoods()
    {
        // The row pool is resized to the goods count: rows are added while there are too few, and
        // surplus rows are destroyed from the end. For example, 5 rows and 3 goods destroys rows 4
        // and 3.
        while(saleViews.Count < openingNode.goods.Count)
        {
            //插在最前面
            saleViews.Insert(0, AddGood());
        }
        while(saleViews.Count > openingNode.goods.Count)
        {
            NGUITools.Destroy(saleViews[saleViews.Count - 1].parent);
            saleViews.RemoveAt(saleViews.Count - 1);
        }

        // Flags the table to lay out its children again after rows were added or removed.
        saleGrid.repositionNow = true;
        for (int i = 0; i < openingNode.goods.Count; i++)
        {
            saleViews[i].SetData(openingNode.goods[i]);
        }
    }

    RichRiskShopGroupView AddGood()
    {
        var view = new RichRiskShopGroupView();
        view.InitGroup(NGUITools.AddChild(saleGrid.gameObject, saleOrigin.gameObject));
        return view;
    }

    void OnNodeChanged(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_RichRiskNotifyNodeChanged.data>();
        // The changed node is looked up by position in mapInfo.nodeMap, with y as the outer index
        // and x as the inner one. Goods are redrawn only when that lookup returns the same object
        // as the open node.
        if(openingNode == PluginSingleton<RichRiskMgr>.Instance.mapInfo.nodeMap[data.node.y][data.node.x])
        {
            RefreshGoods();
        }
    }
}
