/*
 * Spawns a short-lived indicator at a world position from a Resources prefab that is loaded on
 * first use; a missing prefab is looked up again on every call.
 */
using UnityEngine;


public class IndicatorMgr : PluginSingleton<IndicatorMgr>
{
    GameObject prefab;

    public IndicatorMgr()
    {

    }

    public void Play(Vector3 _pos)
    {
        if (prefab == null)
        {
            prefab = Resources.Load("Prefab/indicator/prefab/Indicator") as GameObject;
        }

        if (prefab == null)
        {
            Debug.LogWarning("Indicator 鼠标光圈资源不存在..");
            return;
        }
        var go = NGUITools.AddChild(null, prefab);
        go.transform.position = _pos;
        go.Destroy(2.5f);
    }
}
