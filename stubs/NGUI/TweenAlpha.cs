// Stand-in for the NGUI toolkit: TweenAlpha, which fades the widget or panel of its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    UIRect mRect;
    bool mCached = false;
    float mAlpha = 1f;

    // The rect on this object, else the first one below it.
    UIRect rect
    {
        get
        {
            if (!mCached)
            {
                mCached = true;
                mRect = NGUITools.Own<UIRect>(gameObject);
                if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            }
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : mAlpha; }
        set
        {
            if (rect != null) rect.alpha = value;
            else mAlpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    // Fades go from its current alpha to alpha over duration seconds.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
