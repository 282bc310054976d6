/*
 * Manages a recycled scrolling list of ArenaOpponentInfo rows on a UIWrapItem, keeping one
 * HonorArenaRankProxy per data index. Init must come first, because it hooks UpdateScrollView as
 * the wrap item callback. RefreshListView stores the list and the isCur flag, makes sure enough
 * proxies exist and resets the scroll. For each visible index, the callback rebinds that index's
 * proxy to the recycled GameObject and fills it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class HonorRankList
{
    public UIPanel listPanel;
    public UIWrapItem wrapGrid;

    List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();
    List<HonorArenaRankProxy> rankListView = new List<HonorArenaRankProxy>();
    /// <summary>
    /// Passed to every row's SetData, where it gates the vote and praise buttons.
    /// </summary>
    bool isCur = true;

    #region method

    public void Init(UIPanel _panel)
    {
        // A null panel logs an error and leaves both fields unset.
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
        wrapGrid.updateItem = new UIWrapItem.UpdateItem(UpdateScrollView);
    }

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = new UIWrapItem.UpdateItem(UpdateScrollView);
    }

    public void RefreshListView(List<ArenaOpponentInfo> _rankDatas, bool _isCur)
    {
        // Keeps a reference to the caller's list rather than a copy.
        rankDatas = _rankDatas;
        isCur = _isCur;

        // Only adds proxies, so the count matches the longest list seen so far.
        for (int i = 0; i < rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                HonorArenaRankProxy honorArenaRankProxy = new HonorArenaRankProxy();
                rankListView.Add(honorArenaRankProxy);
            }
        }

        wrapGrid.allItemCount = rankDatas.Count;
        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        // Indices past the data are skipped.
        if (_curIndex >= rankDatas.Count)
        {
            return;
        }

        HonorArenaRankProxy proxy = rankListView[_curIndex];
        ArenaOpponentInfo data = rankDatas[_curIndex];
        // Re-initialised on every update because the same index can land on a different recycled
        // GameObject.
        proxy.InitGroup(_item);
        proxy.SetData(data, isCur);
    }

    #endregion
}
