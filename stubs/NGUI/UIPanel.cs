// Stand-in for the NGUI toolkit: UIPanel, the container that draws and clips widgets.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    // Called whenever the clip region moves (scrolling).
    public OnClippingMoved onClipMove;

    public int sortingOrder = 0;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    // Clip rectangle: x, y are its centre, z, w its size, in the panel's local space.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    // How far the clip region has been scrolled; a scroll view moves the panel one way and this
    // offset the other way, so the clip region stays where it is on screen.
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public float width { get { return GetViewSize().x; } }

    public float height { get { return GetViewSize().y; } }

    // Size of what the panel shows: its clip region when it clips, otherwise the screen.
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // Centre of what the panel shows, in its local space; scrolling moves it by the clip offset.
    internal Vector2 viewCenter
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
                return new Vector2(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y);
            return mClipOffset;
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 size = GetViewSize();
            Vector2 c = viewCenter;
            Vector3[] corners = CornersOf(cachedTransform, size.x, size.y, new Vector2(0.5f, 0.5f));
            Vector3 shift = cachedTransform.TransformPoint(new Vector3(c.x, c.y, 0f)) - cachedTransform.position;
            for (int i = 0; i < 4; ++i) corners[i] += shift;
            return corners;
        }
    }

    // Whether a point in world space lies inside what the panel shows.
    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f) return false;
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
        Vector2 c = viewCenter;
        return Mathf.Abs(p.x - c.x) <= mClipRange.z * 0.5f && Mathf.Abs(p.y - c.y) <= mClipRange.w * 0.5f;
    }

    // NGUI takes the widget out of its draw calls; the stand-in keeps none.
    public void RemoveWidget(UIWidget w) { }

    // The panel that draws the given transform: the nearest UIPanel at or above it.
    public static UIPanel Find(Transform trans)
    {
        return NGUITools.FindInParents<UIPanel>(trans);
    }
}
