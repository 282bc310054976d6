// Stand-in for the NGUI toolkit: UIGrid, which places its children in fixed-size cells, row by row
// (or column by column).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    // Order of the children: Alphabetic by name; None and Custom keep the hierarchy order.
    public Sorting sorting = Sorting.None;

    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    // Cells in a line before the next line starts; 0 for one endless line.
    public int maxPerLine = 0;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    // Children glide to their cells instead of jumping there.
    public bool animateSmoothly = false;

    // Inactive children take no cell.
    public bool hideInactive = true;

    public OnReposition onReposition;

    bool mReposition = false;

    // Asks for a Reposition on the next frame.
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    // The children that take cells, in cell order.
    public List<Transform> children
    {
        get
        {
            Transform myTrans = transform;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
            }
            if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
            else if (sorting == Sorting.Horizontal) list = list.OrderBy(t => t.localPosition.x).ToList();
            else if (sorting == Sorting.Vertical) list = list.OrderByDescending(t => t.localPosition.y).ToList();
            return list;
        }
    }

    void Start()
    {
        bool smooth = animateSmoothly;
        animateSmoothly = false;
        Reposition();
        animateSmoothly = smooth;
        enabled = false;
    }

    void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // Puts every child in its cell now, then calls onReposition.
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = children;

        int x = 0, y = 0, maxX = 0, maxY = 0;
        Vector3[] targets = new Vector3[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            float depth = list[i].localPosition.z;
            targets[i] = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }
            for (int i = 0; i < targets.Length; ++i)
            {
                targets[i].x -= fx;
                targets[i].y -= fy;
            }
        }

        for (int i = 0; i < list.Count; ++i)
        {
            if (animateSmoothly) SpringPosition.Begin(list[i].gameObject, targets[i], 15f);
            else list[i].localPosition = targets[i];
        }

        if (onReposition != null) onReposition();
    }
}
