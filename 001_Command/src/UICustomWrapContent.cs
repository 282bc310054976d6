using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's horizontal wrap content: a few cells (the children) stand for an endless row. When
/// NeedLoop is on and a cell scrolls more than half the row's span out of the panel's view, it
/// moves to the other end and onUpdateItem tells which cell moved and which way, so the owner
/// refills it. onPanelClipMove is passed every clip move of the panel after the cells moved.
/// </summary>
public class UICustomWrapContent : MonoBehaviour
{
    /// <summary>
    /// Which way a cell moved: Right when it left the left end and was put after the last cell
    /// (the row advanced), Left when it left the right end and was put before the first cell.
    /// None is the default, for "no move yet".
    /// </summary>
    public enum MoveDirection
    {
        None,
        Left,
        Right,
    }

    /// <summary>
    /// One moved cell: idx is the cell's index among the children as they were first found.
    /// </summary>
    public class ItemMoveUpdateData
    {
        public MoveDirection dir;
        public int idx;

        public ItemMoveUpdateData(MoveDirection _dir, int _idx)
        {
            dir = _dir;
            idx = _idx;
        }
    }

    public delegate void OnUpdateItem(ItemMoveUpdateData _moveData);

    /// <summary>
    /// Distance between cells; a UIGrid on the same object gives its cellWidth instead.
    /// </summary>
    public int itemSize = 100;

    /// <summary>
    /// Off: the cells stay where they are (a plain grid).
    /// </summary>
    public bool NeedLoop = false;

    public OnUpdateItem onUpdateItem;

    public UIPanel.OnClippingMoved onPanelClipMove;

    UIPanel mPanel;
    bool mRegistered = false;
    // The cells in the order first found; their index here is the idx reported.
    List<Transform> mCells = new List<Transform>();
    // The cells ordered along the row.
    List<Transform> mChildren = new List<Transform>();

    UIPanel Panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            }
            return mPanel;
        }
    }

    /// <summary>
    /// Starts following the panel's clip moves.
    /// </summary>
    public void AddClipMoveEvent()
    {
        if (mRegistered || Panel == null)
        {
            return;
        }
        Panel.onClipMove += OnMove;
        mRegistered = true;
    }

    public void RemoveClipMoveEvent()
    {
        if (!mRegistered || Panel == null)
        {
            return;
        }
        Panel.onClipMove -= OnMove;
        mRegistered = false;
    }

    void OnDestroy()
    {
        RemoveClipMoveEvent();
    }

    /// <summary>
    /// Orders the cells by name, lines them up from the start of the row, then wraps them.
    /// </summary>
    public void SortAlphabetically()
    {
        if (mCells.Count != transform.childCount)
        {
            mCells.Clear();
            for (int i = 0; i < transform.childCount; ++i)
            {
                mCells.Add(transform.GetChild(i));
            }
        }
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            itemSize = (int)grid.cellWidth;
        }
        mChildren = new List<Transform>(mCells);
        mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = new Vector3(i * itemSize, t.localPosition.y, t.localPosition.z);
        }
        WrapContent();
    }

    void OnMove(UIPanel _panel)
    {
        WrapContent();
        if (onPanelClipMove != null)
        {
            onPanelClipMove(_panel);
        }
    }

    void WrapContent()
    {
        if (!NeedLoop || !enabled || Panel == null || mChildren.Count == 0)
        {
            return;
        }
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = Panel.worldCorners;
        Vector3 a = transform.InverseTransformPoint(corners[0]);
        Vector3 b = transform.InverseTransformPoint(corners[2]);
        float center = (a.x + b.x) * 0.5f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            float distance = t.localPosition.x - center;
            if (distance < -extents || distance > extents)
            {
                MoveDirection dir = distance < -extents ? MoveDirection.Right : MoveDirection.Left;
                Vector3 pos = t.localPosition;
                pos.x += dir == MoveDirection.Right ? extents * 2f : -extents * 2f;
                t.localPosition = pos;
                if (onUpdateItem != null)
                {
                    onUpdateItem(new ItemMoveUpdateData(dir, mCells.IndexOf(t)));
                }
            }
        }
    }
}
