// Stand-in for the NGUI toolkit (as extended by the project): TweenEuler, which turns its object by
// interpolating Euler angles, so a turn can go past 360 degrees.
using UnityEngine;

public class TweenEuler : UITweener
{
    public Vector3 from;

    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    // Turns go from its current angles to euler over duration seconds.
    public static TweenEuler Begin(GameObject go, float duration, Vector3 euler)
    {
        TweenEuler comp = Begin<TweenEuler>(go, duration);
        comp.from = comp.value;
        comp.to = euler;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
