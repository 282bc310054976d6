using UnityEngine;

/// <summary>
/// Keeps the NGUI root under which widgets that stand over 3D actors (blood labels, notices, life
/// bars) live, hands out pooled widgets under it, and converts positions between the scene
/// camera and the NGUI camera.
/// </summary>
public static class UI3DWidgetManager
{
    const string RootName = "UI3DWidgetRoot";

    static GameObject root;

    /// <summary>
    /// The widget root: made on first use under the UI root (or alone if there is none yet), on
    /// the NGUI layer.
    /// </summary>
    public static GameObject GetRoot()
    {
        if (root == null)
        {
            root = new GameObject(RootName);
            if (WindowManager.uiRoot != null)
            {
                root.transform.SetParent(WindowManager.uiRoot.transform, false);
            }
            root.transform.localPosition = Vector3.zero;
            root.transform.localScale = Vector3.one;
            root.layer = Layer.NGUILayer;
        }
        return root;
    }

    /// <summary>
    /// A widget from _pool under the widget root, made from _prefab when the pool has none idle.
    /// Null when neither is there.
    /// </summary>
    public static T Require<T>(WidgetPool<T> _pool, GameObject _prefab) where T : Component
    {
        return _pool.Require(GetRoot(), _prefab);
    }

    static Camera SceneCamera()
    {
        if (OrbitFollowCameraCtrl.inst != null && OrbitFollowCameraCtrl.inst.cam != null)
        {
            return OrbitFollowCameraCtrl.inst.cam;
        }
        return Camera.main;
    }

    static Camera UiCamera()
    {
        Camera cam = UICamera.mainCamera;
        if (cam == null)
        {
            cam = NGUITools.FindCameraForLayer(Layer.NGUILayer);
        }
        return cam;
    }

    /// <summary>
    /// The NGUI world position over the point _worldPos of the scene, as the scene camera sees
    /// it. With either camera missing the position is returned unchanged.
    /// </summary>
    public static Vector3 WorldToNgui(Vector3 _worldPos)
    {
        Camera sceneCam = SceneCamera();
        Camera uiCam = UiCamera();
        if (sceneCam == null || uiCam == null)
        {
            return _worldPos;
        }
        Vector3 viewport = sceneCam.WorldToViewportPoint(_worldPos);
        viewport.z = 0f;
        Vector3 pos = uiCam.ViewportToWorldPoint(viewport);
        pos.z = 0f;
        return pos;
    }

    /// <summary>
    /// The scene point under the NGUI world position _nguiPos, _distance in front of the scene
    /// camera. With either camera missing the position is returned unchanged.
    /// </summary>
    public static Vector3 NguiToWorld(Vector3 _nguiPos, float _distance)
    {
        Camera sceneCam = SceneCamera();
        Camera uiCam = UiCamera();
        if (sceneCam == null || uiCam == null)
        {
            return _nguiPos;
        }
        Vector3 viewport = uiCam.WorldToViewportPoint(_nguiPos);
        viewport.z = _distance;
        return sceneCam.ViewportToWorldPoint(viewport);
    }
}
