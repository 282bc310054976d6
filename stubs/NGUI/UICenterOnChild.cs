// Stand-in for the NGUI toolkit: UICenterOnChild, which springs the scroll view above it so that a
// child of this object sits at the centre of the view.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    // Called when the spring that centres a child comes to rest.
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;
    UIScrollView mScrollView;

    // The child centred last.
    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start()
    {
        Recenter();
    }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    bool FindScrollView()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
                enabled = false;
                return false;
            }
            mScrollView.onDragFinished += OnDragFinished;
        }
        return mScrollView.panel != null;
    }

    Vector3 PanelCenter()
    {
        Vector3[] corners = mScrollView.panel.worldCorners;
        return (corners[2] + corners[0]) * 0.5f;
    }

    // Centres the active child nearest to the centre of the view.
    public void Recenter()
    {
        if (!FindScrollView()) return;
        // The stub measures from the bare panel centre; NGUI's Recenter shifts that point by the
        // scroll view's momentum and can turn a page past nextPageThreshold.
        Vector3 panelCenter = PanelCenter();
        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float sqrDist = (t.position - panelCenter).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }
        CenterOn(closest, panelCenter);
    }

    public void CenterOn(Transform target)
    {
        if (!FindScrollView()) return;
        CenterOn(target, PanelCenter());
    }

    void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target == null)
        {
            mCenteredObject = null;
            return;
        }
        UIPanel panel = mScrollView.panel;
        Transform panelTrans = panel.cachedTransform;
        // NGUI also calls an onCenter callback with the newly centred object; this stub has none.
        mCenteredObject = target.gameObject;

        Vector3 cp = panelTrans.InverseTransformPoint(target.position);
        Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
        Vector3 localOffset = cp - cc;
        if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
        if (!mScrollView.canMoveVertically) localOffset.y = 0f;
        localOffset.z = 0f;

        SpringPanel.Begin(panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
    }
}
