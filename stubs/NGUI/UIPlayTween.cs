// Stand-in for the NGUI toolkit: UIPlayTween, which plays the tweeners of a target together and
// runs onFinished when all of them are done.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    // The player whose onFinished list is running.
    public static UIPlayTween current;

    // Object whose tweeners play; this object when not set.
    public GameObject tweenTarget;

    // Only tweeners of this group play.
    public int tweenGroup = 0;

    // Also play the tweeners of the target's children.
    public bool includeChildren = false;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive = 0;

    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!go.activeSelf) go.SetActive(true);
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            UITweener tw = tweens[i];
            if (tw.tweenGroup != tweenGroup) continue;
            ++mActive;
            tw.Play(forward);
            EventDelegate.Add(tw.onFinished, OnFinished, true);
        }
    }

    void OnFinished()
    {
        if (--mActive == 0 && current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = null;
            }
        }
    }
}
