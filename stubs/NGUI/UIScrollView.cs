// Stand-in for the NGUI toolkit: UIScrollView, a clipped panel whose content is moved by dragging.
// Moving the content shifts the panel's transform one way and its clip offset the other way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    public Vector2 customMovement = new Vector2(1f, 0f);

    // Scrollbar that shows (and sets) the vertical position: 0 the top, 1 the bottom.
    public UIProgressBar verticalScrollBar;

    // Called when a drag of the content ends.
    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    bool mPressed = false;
    bool mDragStarted = false;
    bool mIgnoreCallbacks = false;

    internal UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.Own<UIPanel>(gameObject);
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get
        {
            return movement == Movement.Horizontal || movement == Movement.Unrestricted ||
                (movement == Movement.Custom && customMovement.x != 0f);
        }
    }

    public bool canMoveVertically
    {
        get
        {
            return movement == Movement.Vertical || movement == Movement.Unrestricted ||
                (movement == Movement.Custom && customMovement.y != 0f);
        }
    }

    public bool isDragging { get { return mPressed && mDragStarted; } }

    void Start()
    {
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
    }

    void OnScrollBar()
    {
        if (!mIgnoreCallbacks) UpdatePosition();
    }

    // Bounds of the content in the scroll view's own space.
    Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

    // The region the panel shows: centre (x, y) and size (z, w), in the scroll view's space.
    Vector4 finalClipRegion
    {
        get
        {
            UIPanel p = panel;
            if (p == null) return new Vector4(0f, 0f, Screen.width, Screen.height);
            Vector4 cr = p.baseClipRegion;
            Vector2 size = p.GetViewSize();
            Vector2 offset = p.clipOffset;
            if (p.clipping == UIDrawCall.Clipping.None) return new Vector4(offset.x, offset.y, size.x, size.y);
            return new Vector4(cr.x + offset.x, cr.y + offset.y, size.x, size.y);
        }
    }

    // Shows the start of the content: its top-left corner at the top-left of the view.
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        SetDragAmount(0f, 0f, false);
        SetDragAmount(0f, 0f, true);
    }

    // Moves the view over the content: x 0 shows the left edge, 1 the right; y 0 the top, 1 the bottom.
    void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        DisableSpring();

        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;

        Vector4 clip = finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;

        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);

        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }

        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;

        Vector4 cr = p.baseClipRegion;
        if (p.clipping == UIDrawCall.Clipping.None) cr = Vector4.zero;
        p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);

        if (updateScrollbars) UpdateScrollbars(false);
    }

    // Moves the content by the offset (in the scroll view's space).
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
        UpdateScrollbars(false);
    }

    // Moves the content to where the scrollbar says.
    public void UpdatePosition()
    {
        if (mIgnoreCallbacks || verticalScrollBar == null) return;
        mIgnoreCallbacks = true;
        SetDragAmount(0f, verticalScrollBar.value, false);
        UpdateScrollbars(true);
        mIgnoreCallbacks = false;
    }

    // Sets the scrollbar to where the content is.
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (verticalScrollBar == null) return;
        Bounds b = bounds;
        Vector4 clip = finalClipRegion;
        float hiddenAbove = Mathf.Max(0f, b.max.y - (clip.y + clip.w * 0.5f));
        float hiddenBelow = Mathf.Max(0f, (clip.y - clip.w * 0.5f) - b.min.y);
        float total = hiddenAbove + hiddenBelow;
        bool before = mIgnoreCallbacks;
        mIgnoreCallbacks = true;
        verticalScrollBar.value = total > 0f ? hiddenAbove / total : 0f;
        mIgnoreCallbacks = before;
    }

    // Pressing stops any spring; releasing springs the content back within the clip region and,
    // after a drag, reports the end of the drag.
    public void Press(bool pressed)
    {
        if (pressed)
        {
            DisableSpring();
            mPressed = true;
            mDragStarted = false;
            return;
        }
        mPressed = false;
        RestrictWithinBounds();
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
        }
    }

    // A drag by delta (in UI units) while pressed, along the axes the view moves on.
    internal void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        mDragStarted = true;
        Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
        MoveRelative(offset);
    }

    // Content of a clipping panel dragged past its end springs back until it fills the clip region
    // (or, smaller than the region, lies within it), as NGUI's restrictWithinPanel with its
    // MomentumAndSpring drag does; a panel that does not clip is not restricted.
    void RestrictWithinBounds()
    {
        UIPanel p = panel;
        if (p == null || p.clipping == UIDrawCall.Clipping.None) return;
        Bounds b = bounds;
        Vector4 clip = finalClipRegion;
        Vector3 constraint = new Vector3(canMoveHorizontally ? Constrain(b.min.x, b.max.x, clip.x, clip.z) : 0f,
            canMoveVertically ? Constrain(b.min.y, b.max.y, clip.y, clip.w) : 0f, 0f);
        if (constraint.sqrMagnitude > 0.1f) SpringPanel.Begin(gameObject, transform.localPosition + constraint, 8f);
    }

    // How far content from min to max moves along one axis to be held within the region of this
    // centre and size; content longer than the region only has to cover it.
    static float Constrain(float min, float max, float centre, float size)
    {
        float spare = Mathf.Max(0f, max - min - size);
        float low = centre - size * 0.5f - spare;
        float high = centre + size * 0.5f + spare;
        if (min < low) return low - min;
        return max > high ? high - max : 0f;
    }

    void DisableSpring()
    {
        SpringPanel sp = NGUITools.Own<SpringPanel>(gameObject);
        if (sp != null) sp.enabled = false;
    }
}
