// Stand-in for the NGUI toolkit: SpringPanel, which glides a panel (and its clip offset) to a position.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public OnFinished onFinished;

    void Update()
    {
        // A missing panel is skipped and only the transform moves; NGUI's SpringPanel requires a
        // UIPanel on its object.
        UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            done = true;
        }
        t.localPosition = after;
        if (panel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = panel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipOffset = cr;
        }
        UIScrollView sv = NGUITools.Own<UIScrollView>(gameObject);
        if (sv != null) sv.UpdateScrollbars(false);
        if (done && onFinished != null) onFinished();
    }

    // Starts (or retargets) the spring on the object; onFinished is cleared.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
