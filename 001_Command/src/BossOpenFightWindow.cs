/*
 * Shows a window that plays its child tween animations when opened and closes itself once a
 * five-second countdown runs out. Setup collects the prefab's tweens and drops the window's own
 * alpha and scale tweens from the set. The countdown hooks into the window manager's per-frame
 * update on open and unhooks when it expires.
 */
using UnityEngine;

public class BossOpenFightWindow : BaseWindowWrapper<BossOpenFightWindow>
{
    private UITweener[] windowTweens;
    public float animationTime;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        windowTweens = uiPrefab.GetComponentsInChildren<UITweener>(true);
        // Nulling these slots makes every loop below skip the window's own fade and scale tweens.
        System.Array.Clear(windowTweens, System.Array.IndexOf<UITweener>(windowTweens, uiWindow.tweenAlpha), 1);
        System.Array.Clear(windowTweens, System.Array.IndexOf<UITweener>(windowTweens, uiWindow.tweenScale), 1);
        for (int i = 0, imax = windowTweens.Length; i != imax; ++i)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
            }
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Reset on every open, so a reopened window gets a full five seconds again.
        animationTime = 5f;
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);

        for (int i = 0, imax = windowTweens.Length; i != imax; ++i)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].PlayForward();
            }
        }
    }
    protected override void OnClose()
    {
        base.OnClose();
        for (int i = 0, imax = windowTweens.Length; i != imax; ++i)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
            }
        }
    }

    private void CutDownTime()
    {
        // At 60 frames per second this takes about 300 updates to reach zero from 5.
        animationTime -= Time.deltaTime;
        if (animationTime <= 0)
        {
            DoClose();

            // Unhooked here so the countdown stops firing after the window closes.
            EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        }
    }
}
