// Stand-in for the NGUI toolkit: UIWidget, a rectangle with color, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth = 0;
    UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public virtual Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 2 ? 2 : value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 2 ? 2 : value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // The panel that draws this widget: the nearest UIPanel above it, found on first use.
    public UIPanel panel
    {
        get { if (mPanel == null) CreatePanel(); return mPanel; }
        set { mPanel = value; }
    }

    public UIPanel CreatePanel()
    {
        if (mPanel == null) mPanel = UIPanel.Find(cachedTransform);
        return mPanel;
    }

    public override Vector3[] worldCorners
    {
        get { return CornersOf(cachedTransform, mWidth, mHeight, pivotOffset); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // NGUI sizes the widget to its content's pixel size; the stand-in has no pixels to match.
    public virtual void MakePixelPerfect() { }
}
