// Stand-in for the NGUI toolkit: NGUITools, helpers over the object hierarchy (children, activation,
// layers, depths, lookups in parents).
using UnityEngine;

public static class NGUITools
{
    static float mGlobalVolume = 1f;
    static string mClipboard = "";

    // Volume of the sounds NGUI plays; the stand-in plays none and keeps the value.
    public static float soundVolume
    {
        get { return mGlobalVolume; }
        set { mGlobalVolume = value; }
    }

    // The system clipboard; the stand-in keeps the text for the process.
    public static string clipboard
    {
        get { return mClipboard; }
        set { mClipboard = value ?? ""; }
    }

    // The first component of type T on the object itself, without making one: unlike GetComponent,
    // this never adds the component to a placeholder object.
    internal static T Own<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    // A copy of the prefab as a child of parent, reset to the parent's origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Attach(parent, go);
        return go;
    }

    // A new child carrying a new component T, named after the type.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = TypeName(typeof(T));
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    static string TypeName(System.Type type)
    {
        string s = type.Name;
        if (s.StartsWith("UI")) s = s.Substring(2);
        return s;
    }

    // A new child widget of type T drawn above everything already under go.
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.type = UIBasicSprite.Type.Simple;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static T AddMissingComponent<T>(this Component comp) where T : Component
    {
        return AddMissingComponent<T>(comp.gameObject);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        return FindInParents<T>(go.transform);
    }

    // The first T on the transform or the nearest object above it.
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = Own<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }

    public static T[] FindActive<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>();
    }

    // The camera that draws the given layer.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera[] cameras = FindActive<Camera>();
        for (int i = 0; i < cameras.Length; ++i)
        {
            if ((cameras[i].cullingMask & mask) != 0) return cameras[i];
        }
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0) return main;
        return null;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool b)
    {
        if (go != null) go.SetActive(b);
    }

    // Puts the object and everything under it on the layer.
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    // One above the highest depth of the widgets under go (inactive ones included).
    public static int CalculateNextDepth(GameObject go)
    {
        if (go == null) return 0;
        int depth = -1;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; ++i) depth = Mathf.Max(depth, widgets[i].depth);
        return depth + 1;
    }

    // Moves every widget under go (or every panel, when go holds a panel) by the adjustment.
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        if (Own<UIPanel>(go) != null)
        {
            UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
            for (int i = 0; i < panels.Length; ++i) panels[i].depth = panels[i].depth + adjustment;
            return 1;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; ++i) widgets[i].depth = widgets[i].depth + adjustment;
        return 2;
    }
}
