/*
 * Shows a widget-bound UI effect after an optional delay for a set time, then raises OnFinished
 * and destroys itself once its particles die out. During the delay the effect's children are
 * inactive and its audio is held back; ActiveParticle then turns both on. Time is counted with
 * RealTime, so game time scale does not affect it. A static list allows only one such effect per
 * widget: BeginEffect first destroys any effect already bound to that widget.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINormalEffect : UIEffect
{
    private static List<UINormalEffect> normalEffects = new List<UINormalEffect>();

    bool activeParticle = false;
    bool isFinish = false;
    float delay = 1.0f;
    bool ignoreTimeScale = true;
    float finishTime = 0f;

    protected override void Init()
    {
        base.Init();

        // Only a delayed effect silences its audio up front. An AudioCtrl with no play delay is
        // stopped and removed, one with a delay has ours added to it, and a bare AudioSource is
        // stopped until ActiveParticle plays it.
        if (delay > 0)
        {
            AudioCtrl audio = gameObject.GetComponentInChildrenFast<AudioCtrl>();
            AudioSource source = gameObject.GetComponentInChildrenFast<AudioSource>();
            if (source != null)
            {
                if (audio != null)
                {
                    if (audio.playDelayTime <= 0)
                    {
                        source.Stop();
						audio.Destroy();
                    }
                    else
                    {
                        audio.playDelayTime += delay;
                    }

                }
                else
                {
                    source.Stop();
                }
            }

            foreach (Transform trans in transform)
            {
                trans.gameObject.SetActive(false);
            }

        }

        // For example a delay of 0.5 and a call time of 1 give 1.5: children appear after 0.5
        // seconds and OnFinished fires after 1.5.
        finishTime = delay + duration;
    }

    protected override void Update()
    {
        base.Update();

        // 让位置一直和Widget本身一致
        transform.position = widget.transform.position;
        // ignoreTimeScale is always true here, so unscaled RealTime.deltaTime is used.
        float deltaTime = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        // isFinish makes OnFinished fire only once.
        if (!isFinish)
        {
            finishTime -= deltaTime;
            if (finishTime <= 0)
                EffectFinish();
        }
        // On the frame the delay runs out, the particles are activated and the destroy check
        // begins on the next frame.
        if (delay > 0)
        {
            delay -= deltaTime;
            if (delay <=0)
                ActiveParticle();
        }
        else
        {
            ActiveParticle();
            // Destruction waits for both the finish time and the last live particle, so looping
            // systems keep it alive after OnFinished.
            if (isFinish && !ParticleIsPlaying())
                DestroyImmediate(gameObject);
        }

    }

    private void EffectFinish()
    {
        isFinish = true;
        EventDelegate.Execute(OnFinished);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        normalEffects.Remove(this);
    }

    private void ActiveParticle()
    {
        if (!activeParticle)
        {
            // Audio is played here only when there is no AudioCtrl.
            AudioSource source = gameObject.GetComponentInChildrenFast<AudioSource>();
            AudioCtrl audio = gameObject.GetComponentInChildrenFast<AudioCtrl>();
            if (source != null && audio == null)
                source.Play();

            foreach (Transform trans in transform)
            {
                trans.gameObject.SetActive(true);
            }
            activeParticle = true;
        }
    }

    /// <summary>
    /// A missing asset gives an empty object that still runs the timer and raises OnFinished.
    /// _window must not be null, because its uiWindow ratio is read to scale the effect.
    /// </summary>
    public static UINormalEffect BeginEffect(BaseWindow _window, string _effectName, GameObject _widget, float _delay = 0f, float _callTime = 0f, bool _front = true)
    {
        StopEffect(_widget);

        GameObject effectRes = PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect(_effectName);
        GameObject effect = null;
        if (effectRes == null)
        {
            effect = new GameObject(_effectName);
        }
        else
        {
            effect = Object.Instantiate(effectRes, _widget.transform.position, _widget.transform.rotation) as GameObject;
        }
        NGUITools.SetLayer(effect, Layer.NGUILayer);
        UINormalEffect ef = NGUITools.AddMissingComponent<UINormalEffect>(effect);

        ef.playWindow = _window;
        ef.effectName = _effectName;
        ef.widget = _widget;
        ef.delay = _delay;
        ef.duration = _callTime;
        UIPanel panel = UIPanel.Find(_widget.transform);
        if (panel != null)
        {
            // The sorting offset is set only when the widget has a parent panel; otherwise it
            // stays 0.
            ef.sortingOrder = _front ? 1 : -1;
        }

        ef.ScaleEffect(ef.playWindow.uiWindow.Ratio);
        ef.Init();
        normalEffects.Add(ef);
        return ef;
    }

    /// <summary>
    /// Matching entries are destroyed and nulled, then nulls and already destroyed entries are
    /// pruned together.
    /// </summary>
    public static void StopEffect(GameObject _widget)
    {
        for (int i = 0; i < normalEffects.Count; i++)
        {
            if (normalEffects[i].widget == _widget)
            {
                normalEffects[i].gameObject.Destroy();
                normalEffects[i] = null;
            }
        }

        normalEffects.RemoveAll(Predicate);
    }
}
