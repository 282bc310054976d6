/*
 * Hands out pooled HeadUpNotice tips and takes them back. The prefab and the pool live on the
 * singleton instance, and the prefab is loaded on the first ShowNotice.
 */
using UnityEngine;

public class HeadUpNoticeMgr : Singleton<HeadUpNoticeMgr>
{
    private GameObject prefab;

    WidgetPool<HeadUpNotice> actorNotice = new WidgetPool<HeadUpNotice>(10);

    public static HeadUpNotice ShowNotice(GameObject _actor, float _height)
    {
        if (Singleton<HeadUpNoticeMgr>.Instance.prefab == null)
        {
            Singleton<HeadUpNoticeMgr>.Instance.prefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("GuideTips.prefab");
        }
        HeadUpNotice notice = UI3DWidgetManager.Require(Singleton<HeadUpNoticeMgr>.Instance.actorNotice, Singleton<HeadUpNoticeMgr>.Instance.prefab);
        if (notice == null)
        {
            Debug.LogError("the notice gameobject couldn't create,component doesn't exist");
            // Callers get null when no notice could be built and must check the result before
            // using it.
            return null;
        }
        // The height becomes a purely vertical offset above the given object.
        notice.ShowActorNotice(_actor, new Vector3(0, _height, 0));

        return notice;
    }

    public static void Recycle(HeadUpNotice _notice)
    {
        Singleton<HeadUpNoticeMgr>.Instance.actorNotice.Recycle(_notice);
    }
}
