// Stand-in for the NGUI toolkit (as extended by the project): TweenProgress, which moves the value
// of the progress bar on its object.
using UnityEngine;

public class TweenProgress : UITweener
{
    public float from = 0f;

    public float to = 1f;

    UIProgressBar mBar;
    bool mCached = false;

    UIProgressBar bar
    {
        get
        {
            if (!mCached)
            {
                mCached = true;
                mBar = NGUITools.Own<UIProgressBar>(gameObject);
            }
            return mBar;
        }
    }

    public float value
    {
        get { return bar != null ? bar.value : 0f; }
        set { if (bar != null) bar.value = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    // Moves the bar on go from its current value to the given one over duration seconds.
    public static TweenProgress Begin(GameObject go, float duration, float value)
    {
        TweenProgress comp = Begin<TweenProgress>(go, duration);
        comp.from = comp.value;
        comp.to = value;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
