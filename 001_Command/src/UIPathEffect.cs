/*
 * Moves a UI effect along an iTween MoveTo using the caller's hashtable and raises OnFinished when
 * the move completes. The effect is destroyed as soon as no particle in it is alive, independent
 * of the tween, so an effect with no particles, such as the empty placeholder for a missing asset,
 * is destroyed on its first Update. No registry is kept, so several can run on one widget.
 */
using UnityEngine;
using System.Collections;

public class UIPathEffect : UIEffect
{
    protected override void Init()
    {
        base.Init();
    }

    protected override void Update()
    {
        base.Update();
        if (!ParticleIsPlaying())
            DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Called by iTween by name through "oncomplete", so the method name must match that string.
    /// </summary>
    private void iTweenFinish()
    {
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i != particles.Length; ++i)
        {
            // Looping is turned off so the particles run out and Update can destroy the effect.
            particles[i].loop = false;
        }

        EventDelegate.Execute(OnFinished);
    }

    public static UIPathEffect BeginEffect(BaseWindow _window, string _effectName, GameObject _widget, Hashtable _hash, bool _front = true)
    {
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
        UIPathEffect ef = NGUITools.AddMissingComponent<UIPathEffect>(effect);

        ef.playWindow = _window;
        ef.effectName = _effectName;
        ef.widget = _widget;
        UIPanel panel = UIPanel.Find(_widget.transform);
        if (panel != null)
        {
            ef.sortingOrder = _front ? 1 : -1;
        }
        ef.ScaleEffect(ef.playWindow.uiWindow.Ratio);

        // Hashtable.Add throws if the caller's table already has "oncomplete", and the caller's
        // table is changed.
        _hash.Add("oncomplete", "iTweenFinish");
        iTween.MoveTo(effect, _hash);

        ef.Init();
        return ef;
    }
}
