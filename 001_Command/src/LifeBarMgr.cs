using UnityEngine;

/// <summary>
/// Hands out the life bars over the actors from one pool under the 3D widget root, takes them
/// back, and shows or hides all of them at once.
/// </summary>
public static class LifeBarMgr
{
    static GameObject prefab;

    static WidgetPool<LifeBar> lifeBarPool = new WidgetPool<LifeBar>(20);

    /// <summary>
    /// A life bar following _actor; the prefab loads on the first call. Null when no bar can be
    /// made.
    /// </summary>
    public static LifeBar ShowActorLifeBar(BaseObject _actor)
    {
        if (prefab == null)
        {
            prefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("LifeBar.prefab");
        }
        LifeBar bar = UI3DWidgetManager.Require<LifeBar>(lifeBarPool, prefab);
        if (bar == null)
        {
            Debug.LogError("the life bar couldn't create, component doesn't exist");
            return null;
        }
        bar.followObj = _actor != null ? _actor.gameObject : null;
        return bar;
    }

    public static void Recycle(LifeBar _bar)
    {
        if (_bar == null)
        {
            return;
        }
        _bar.followObj = null;
        lifeBarPool.Recycle(_bar);
    }

    public static void ToggleLifeBar(bool _show)
    {
        lifeBarPool.ToggleDisplay(_show);
    }
}
