// Stand-in for the NGUI toolkit: NGUIMath, pivot math, widget bounds and spring interpolation.
using UnityEngine;

public static class NGUIMath
{
    // Where the pivot sits inside a rectangle: (0,0) bottom-left, (1,1) top-right.
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        else v.x = 0f;

        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        else v.y = 0f;
        return v;
    }

    // The pivot nearest to the given offset.
    public static UIWidget.Pivot GetPivot(Vector2 offset)
    {
        int col = offset.x < 1f / 3f ? 0 : (offset.x > 2f / 3f ? 2 : 1);
        int row = offset.y > 2f / 3f ? 0 : (offset.y < 1f / 3f ? 2 : 1);
        return (UIWidget.Pivot)(row * 3 + col);
    }

    // Moves from toward to as a spring of the given strength would over deltaTime seconds.
    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        for (int i = 0; i < ms; ++i) from = Mathf.Lerp(from, to, step);
        return from;
    }

    internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return new Vector3(SpringLerp(from.x, to.x, strength, deltaTime),
            SpringLerp(from.y, to.y, strength, deltaTime),
            SpringLerp(from.z, to.z, strength, deltaTime));
    }

    // Bounds of the active widgets under trans, in world space.
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        return Calculate(null, trans, false);
    }

    // Bounds of the active widgets under trans, in trans's own local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return Calculate(trans, trans, false);
    }

    internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        return Calculate(relativeTo, content, considerInactive);
    }

    static Bounds Calculate(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!considerInactive && !w.enabled) continue;
            Vector3[] corners = w.worldCorners;
            for (int j = 0; j < 4; ++j)
            {
                Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(corners[j]) : corners[j];
                if (!any)
                {
                    min = max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        if (!any) return new Bounds(relativeTo != null ? Vector3.zero : content.position, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
