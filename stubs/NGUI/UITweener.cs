// Stand-in for the NGUI toolkit: UITweener, the base of the tweens. While enabled, a tween moves its
// factor from 0 to 1 (or back) over duration seconds after delay, applying from..to to its value
// each frame; a Once tween then runs onFinished and disables itself. Not abstract here, so a
// placeholder prefab can hold a tween of no particular kind where its code asks for a UITweener.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    // The tween whose onFinished list is running.
    public static UITweener current;

    public Method method = Method.Linear;

    public Style style = Style.Once;

    // Whether the tween runs on real time rather than game time.
    public bool ignoreTimeScale = true;

    public float delay = 0f;

    public float duration = 1f;

    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    // Tweens are played by group (UIPlayTween); 0 is the default group.
    public int tweenGroup = 0;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    // Change of the factor per second, signed by the direction of play.
    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    // How far the tween is, 0 (from) to 1 (to).
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        // The first frame after Begin already moves the tween: the guild hub's camera turn is begun
        // again every frame until it faces the building, and the building opens when it ends.
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this) Finish();
        }
        else Sample(mFactor, false);
    }

    // Runs onFinished. The list is swapped out while it runs, so callbacks may add to it; entries
    // that are not one-shot are kept for the next time.
    void Finish()
    {
        UITweener before = current;
        current = this;
        try
        {
            List<EventDelegate> running = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(running);
            for (int i = 0; i < running.Count; ++i)
            {
                EventDelegate ed = running[i];
                if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
            }
        }
        finally
        {
            current = before;
        }
    }

    void OnDisable()
    {
        mStarted = false;
    }

    // Applies the tween at the given factor.
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Plays toward to (forward) or back toward from, from the current factor.
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) enabled = true;
        Update();
    }

    // Back to the start of the current direction of play, without playing.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    // Plays the other way from where the tween is now.
    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    protected virtual void OnUpdate(float factor, bool isFinished) { }

    // The tween of type T on go (one of group 0, added when there is none), set to play from its
    // start over duration seconds, once.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Own<T>(go);
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            T[] comps = go.GetComponents<T>();
            for (int i = 0; i < comps.Length; ++i)
            {
                if (comps[i].tweenGroup == 0)
                {
                    comp = comps[i];
                    break;
                }
            }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
