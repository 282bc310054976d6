/*
 * Keeps a UI effect on a widget for as long as needed: each frame it follows the widget's
 * position, and it has no timer or finish event. A static list allows one effect per widget, as
 * BeginEffect first destroys any existing one. It ends only through StopEffect or when the window
 * it was played in closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWidgetEffect : UIEffect
{
    private static List<UIWidgetEffect> widgetEffects = new List<UIWidgetEffect>();

    protected override void Init()
    {
        base.Init();
    }

    protected override void Update()
    {
        base.Update();
        // 让位置一直和Widget本身一致
        transform.position = widget.transform.position;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        widgetEffects.Remove(this);
    }

    public static UIWidgetEffect BeginEffect(BaseWindow _window, string _effectName, GameObject _widget, bool _front = true)
    {
        StopEffect(_widget);

        GameObject effectRes = PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect(_effectName);
        GameObject effect = null;
        if(effectRes == null)
        {
            effect = new GameObject(_effectName);
        }
        else
        {
            effect = Object.Instantiate(effectRes, _widget.transform.position, _widget.transform.rotation) as GameObject;
        }
        NGUITools.SetLayer(effect, Layer.NGUILayer);
        UIWidgetEffect ef = NGUITools.AddMissingComponent<UIWidgetEffect>(effect);

        ef.playWindow = _window;
        ef.effectName = _effectName;
        ef.widget = _widget;
        UIPanel panel = UIPanel.Find(_widget.transform);
        if (panel != null)
        {
            ef.sortingOrder = _front ? 1 : -1;
        }
        // The effect is scaled by the window's ratio before Init, so _window must not be null.
        ef.ScaleEffect(ef.playWindow.uiWindow.Ratio);
        ef.Init();
        widgetEffects.Add(ef);
        return ef;
    }

    /// <summary>
    /// Slots are nulled during the loop so indices stay valid, then null and destroyed entries are
    /// removed with Predicate.
    /// </summary>
    public static void StopEffect(GameObject _widget)
    {
        for (int i = 0; i < widgetEffects.Count; i++)
        {
            if (widgetEffects[i].widget == _widget)
            {
				widgetEffects[i].gameObject.Destroy();
                widgetEffects[i] = null;
            }
        }
        widgetEffects.RemoveAll(Predicate);
    }
}
