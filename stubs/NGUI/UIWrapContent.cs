// Stand-in for the NGUI toolkit: UIWrapContent, which reuses a few rows for an endless list: a row
// that scrolls out of one end of the view moves to the other end and is filled again by updateItem.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    // Fills the row go with the item at index (0 for the first row, counting down or right).
    public delegate void UpdateItem(GameObject go, int index);

    // Distance between rows.
    public int itemSize = 100;

    public UpdateItem updateItem;

    UIPanel mPanel;
    UIScrollView mScroll;
    bool mHorizontal = false;
    List<Transform> mChildren = new List<Transform>();

    void Start()
    {
        mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScroll != null)
        {
            mPanel = mScroll.panel;
            mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
            if (mPanel != null) mPanel.onClipMove += OnMove;
        }
        ResetChildPositions();
        WrapContent();
    }

    void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    // Lines the rows up from the start, in their current order along the list, and fills each.
    void ResetChildPositions()
    {
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
        if (mHorizontal) mChildren = mChildren.OrderBy(t => t.localPosition.x).ToList();
        else mChildren = mChildren.OrderByDescending(t => t.localPosition.y).ToList();
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            Fill(t);
        }
    }

    // Moves rows that left the view by more than half the rows' span to the other end.
    void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 a = transform.InverseTransformPoint(corners[0]);
        Vector3 b = transform.InverseTransformPoint(corners[2]);
        Vector3 center = (a + b) * 0.5f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            float distance = mHorizontal ? t.localPosition.x - center.x : t.localPosition.y - center.y;
            if (distance < -extents || distance > extents)
            {
                Vector3 pos = t.localPosition;
                float shift = distance < -extents ? extents * 2f : -extents * 2f;
                if (mHorizontal) pos.x += shift;
                else pos.y += shift;
                t.localPosition = pos;
                Fill(t);
            }
        }
    }

    void Fill(Transform t)
    {
        if (updateItem == null) return;
        int index = mHorizontal
            ? Mathf.RoundToInt(t.localPosition.x / itemSize)
            : -Mathf.RoundToInt(t.localPosition.y / itemSize);
        updateItem(t.gameObject, index);
    }
}
