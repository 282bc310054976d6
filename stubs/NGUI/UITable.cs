// Stand-in for the NGUI toolkit: UITable, which places its children one after another by their
// widget bounds, in columns when columns > 0.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    // Alphabetic and Descending order the children by name; Custom orders them by onCustomSort
    // where it is set; otherwise Custom and CustomHorizontal keep the hierarchy order.
    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
        CustomHorizontal,
        Descending,
    }

    // Children in a row before the next row starts; 0 for one column.
    public int columns = 0;

    public Direction direction = Direction.Down;

    public Sorting sorting = Sorting.None;

    public System.Comparison<Transform> onCustomSort;

    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;

    // Inactive children take no place.
    public bool hideInactive = true;

    // Space around every child.
    public Vector2 padding = Vector2.zero;

    public OnReposition onReposition;

    bool mReposition = false;

    // Asks for a Reposition at the end of this frame.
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

    // The children that take places, in order.
    public List<Transform> children
    {
        get
        {
            Transform myTrans = transform;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
            }
            // Names are compared ordinally here, so capitals sort before lowercase letters; NGUI's
            // own Alphabetic sort compares names with string.Compare, which follows the current
            // culture.
            if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
            else if (sorting == Sorting.Descending) list = list.OrderByDescending(t => t.name, System.StringComparer.Ordinal).ToList();
            else if (sorting == Sorting.Horizontal) list = list.OrderBy(t => t.localPosition.x).ToList();
            else if (sorting == Sorting.Vertical) list = list.OrderByDescending(t => t.localPosition.y).ToList();
            else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
            return list;
        }
    }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // Places every child now, then calls onReposition.
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = children;
        if (list.Count > 0) Place(list);
        if (onReposition != null) onReposition();
    }

    void Place(List<Transform> list)
    {
        int cols = columns > 0 ? list.Count / columns + 1 : 1;
        int rows = columns > 0 ? columns : list.Count;
        Bounds[,] bounds = new Bounds[cols, rows];
        Bounds[] boundsRows = new Bounds[rows];
        Bounds[] boundsCols = new Bounds[cols];

        int x = 0, y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
            Vector3 scale = t.localScale;
            Bounds scaled = new Bounds(Vector3.zero, Vector3.zero);
            scaled.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
            bounds[y, x] = scaled;
            boundsRows[x].Encapsulate(scaled);
            boundsCols[y].Encapsulate(scaled);
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
            }
        }

        x = 0;
        y = 0;
        float xOffset = 0f, yOffset = 0f;
        Vector2 po = NGUIMath.GetPivotOffset(cellAlignment);
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            Bounds b = bounds[y, x];
            Bounds br = boundsRows[x];
            Bounds bc = boundsCols[y];

            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            pos.x -= Mathf.Lerp(0f, b.max.x - b.min.x - br.max.x + br.min.x, po.x) - padding.x;
            if (direction == Direction.Down)
            {
                pos.y = -yOffset - b.extents.y - b.center.y;
                pos.y += Mathf.Lerp(b.max.y - b.min.y - bc.max.y + bc.min.y, 0f, po.y) - padding.y;
            }
            else
            {
                pos.y = yOffset + b.extents.y - b.center.y;
                pos.y -= Mathf.Lerp(0f, b.max.y - b.min.y - bc.max.y + bc.min.y, po.y) - padding.y;
            }
            xOffset += br.size.x + padding.x * 2f;
            t.localPosition = pos;

            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += bc.size.y + padding.y * 2f;
            }
        }

        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 pv = NGUIMath.GetPivotOffset(pivot);
            Bounds all = NGUIMath.CalculateRelativeWidgetBounds(transform, transform, !hideInactive);
            float fx = Mathf.Lerp(0f, all.size.x, pv.x);
            float fy = Mathf.Lerp(-all.size.y, 0f, pv.y);
            for (int i = 0; i < list.Count; ++i)
            {
                Vector3 pos = list[i].localPosition;
                pos.x -= fx;
                pos.y -= fy;
                list[i].localPosition = pos;
            }
        }
    }
}
