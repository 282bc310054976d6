using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's recycling grid for long lists: a few row objects (the grid's children) show a list
/// of allItemCount entries. Item i sits at line i / lineCount, column i % lineCount, lines
/// itemSize apart along the scroll view's direction. When the list scrolls, rows that leave the
/// view are moved to the entries coming into view and updateItem fills them again, with the
/// index the row showed before and the index it shows now.
/// </summary>
public class UIWrapItem : MonoBehaviour
{
    /// <summary>
    /// Fills _item with the entry at _curIndex; _oldIndex is the entry the row showed before.
    /// </summary>
    public delegate void UpdateItem(GameObject _item, int _oldIndex, int _curIndex);

    public UpdateItem updateItem;

    /// <summary>
    /// Distance between two lines.
    /// </summary>
    public int itemSize = 100;

    /// <summary>
    /// Distance between two entries of a line.
    /// </summary>
    public int lineSize = 100;

    /// <summary>
    /// Entries per line.
    /// </summary>
    public int lineCount = 1;

    private int itemCount = 0;
    private int firstItemIndex = 0;
    private bool horizontal = false;
    private bool initDone = false;
    private UIPanel panel;
    private UIScrollView scrollView;
    private Vector2 startClipOffset = Vector2.zero;
    private List<Transform> rows = new List<Transform>();
    private List<int> rowIndex = new List<int>();

    /// <summary>
    /// Number of entries in the list. Set it, then call ResetPosition.
    /// </summary>
    public int allItemCount
    {
        get { return itemCount; }
        set { itemCount = Mathf.Max(0, value); }
    }

    /// <summary>
    /// The first entry that has a row.
    /// </summary>
    public int FirstItemIndex
    {
        get { return firstItemIndex; }
    }

    /// <summary>
    /// One past the last entry that has a row.
    /// </summary>
    public int LastItemIndex
    {
        get { return Mathf.Min(itemCount, firstItemIndex + rows.Count); }
    }

    void Init()
    {
        if (initDone)
        {
            return;
        }
        initDone = true;

        scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (scrollView != null)
        {
            horizontal = scrollView.movement == UIScrollView.Movement.Horizontal;
        }
        if (panel != null)
        {
            panel.onClipMove += OnClipMove;
        }

        rows.Clear();
        rowIndex.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            rows.Add(transform.GetChild(i));
        }
        // Rows keep the order they have in the prefab, top to bottom (or left to right).
        if (horizontal)
        {
            rows.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else
        {
            rows.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rowIndex.Add(i);
        }
    }

    void OnDestroy()
    {
        if (panel != null)
        {
            panel.onClipMove -= OnClipMove;
        }
    }

    /// <summary>
    /// Fills every row again from the first entry and scrolls the view to the start of these rows.
    /// Rows past the end of the list are hidden.
    /// </summary>
    public void ResetPosition()
    {
        Init();

        firstItemIndex = 0;
        for (int i = 0; i < rows.Count; i++)
        {
            int oldIndex = rowIndex[i];
            rowIndex[i] = i;
            PlaceRow(i, oldIndex, i);
        }

        // The view's move to the start is no scrolling of the list.
        if (scrollView != null && panel != null)
        {
            panel.onClipMove -= OnClipMove;
            scrollView.ResetPosition();
            panel.onClipMove += OnClipMove;
        }
        if (panel != null)
        {
            startClipOffset = panel.clipOffset;
        }
    }

    void OnClipMove(UIPanel _panel)
    {
        if (rows.Count == 0)
        {
            return;
        }

        // How far the view has moved from the start, in lines.
        Vector2 moved = _panel.clipOffset - startClipOffset;
        float distance = horizontal ? moved.x : -moved.y;
        int firstLine = Mathf.Max(0, Mathf.FloorToInt(distance / itemSize));

        int perLine = Mathf.Max(1, lineCount);
        int rowLines = Mathf.Max(1, rows.Count / perLine);
        int totalLines = (itemCount + perLine - 1) / perLine;
        firstLine = Mathf.Min(firstLine, Mathf.Max(0, totalLines - rowLines));

        int first = firstLine * perLine;
        if (first == firstItemIndex)
        {
            return;
        }
        firstItemIndex = first;

        // Entry i always goes to row i % rows.Count, so only the rows whose entry changed are
        // moved and filled again.
        for (int index = first; index < first + rows.Count; index++)
        {
            int row = index % rows.Count;
            int oldIndex = rowIndex[row];
            if (oldIndex == index)
            {
                continue;
            }
            rowIndex[row] = index;
            PlaceRow(row, oldIndex, index);
        }
    }

    void PlaceRow(int _row, int _oldIndex, int _curIndex)
    {
        Transform t = rows[_row];
        int perLine = Mathf.Max(1, lineCount);
        int line = _curIndex / perLine;
        int column = _curIndex % perLine;
        t.localPosition = horizontal
            ? new Vector3(line * itemSize, -column * lineSize, 0f)
            : new Vector3(column * lineSize, -line * itemSize, 0f);

        bool inList = _curIndex < itemCount;
        NGUITools.SetActive(t.gameObject, inList);

        if (updateItem != null)
        {
            updateItem(t.gameObject, _oldIndex, _curIndex);
        }
    }
}
