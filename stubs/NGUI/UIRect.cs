// Stand-in for the NGUI toolkit: UIRect, the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    GameObject mGo;
    Transform mTrans;

    public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    // The nearest rect above this one in the hierarchy.
    public UIRect parent { get { return NGUITools.FindInParents<UIRect>(cachedTransform.parent); } }

    public abstract float alpha { get; set; }

    // Corners in world space: bottom-left, top-left, top-right, bottom-right.
    public abstract Vector3[] worldCorners { get; }

    // NGUI updates anchors here; the stand-in does no layout, so there is nothing to refresh.
    public void Update() { }

    // Anchoring is layout, which the stand-in does not do; the call is accepted and ignored.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }

    // Corners of a rectangle of the given size and pivot offset, in the transform's world space.
    internal static Vector3[] CornersOf(Transform t, float width, float height, Vector2 pivotOffset)
    {
        float x0 = -pivotOffset.x * width;
        float y0 = -pivotOffset.y * height;
        float x1 = x0 + width;
        float y1 = y0 + height;
        Vector3[] c = new Vector3[4];
        c[0] = t.TransformPoint(new Vector3(x0, y0, 0f));
        c[1] = t.TransformPoint(new Vector3(x0, y1, 0f));
        c[2] = t.TransformPoint(new Vector3(x1, y1, 0f));
        c[3] = t.TransformPoint(new Vector3(x1, y0, 0f));
        return c;
    }
}
