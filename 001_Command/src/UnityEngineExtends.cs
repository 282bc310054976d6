namespace UnityEngine
{
    /// <summary>
    /// Helpers the game adds to the engine's objects: child lookup by path, tween start/reset,
    /// destroy shortcuts and vector component setters.
    /// </summary>
    public static class UnityEngineExtends
    {
        /// <summary>
        /// An empty callback, for prompts whose button needs no action.
        /// </summary>
        public static void DoNothing()
        {
        }

        /// <summary>
        /// The component T on the child at the path (e.g. "Btn_Send/Lbl_Content") below _go;
        /// null when the child or the component is not there.
        /// </summary>
        public static T GetChildControl<T>(this GameObject _go, string _path) where T : Component
        {
            if (_go == null)
                return null;

            Transform child = _go.transform.Find(_path);
            if (child == null)
            {
                Debug.LogWarning("GetChildControl: no child " + _path + " under " + _go.name);
                return null;
            }
            return child.GetComponent<T>();
        }

        public static T GetChildControl<T>(this Component _comp, string _path) where T : Component
        {
            if (_comp == null)
                return null;
            return _comp.gameObject.GetChildControl<T>(_path);
        }

        /// <summary>
        /// The first T on the object or below it, inactive children included.
        /// </summary>
        public static T GetComponentInChildrenFast<T>(this GameObject _go) where T : Component
        {
            if (_go == null)
                return null;

            T[] all = _go.GetComponentsInChildren<T>(true);
            return all.Length > 0 ? all[0] : null;
        }

        public static T GetComponentInChildrenFast<T>(this Component _comp) where T : Component
        {
            if (_comp == null)
                return null;
            return _comp.gameObject.GetComponentInChildrenFast<T>();
        }

        /// <summary>
        /// Plays every tweener on the object (and below it when _includeChildren) from its start,
        /// forward or in reverse.
        /// </summary>
        public static void BeginTween(this GameObject _go, bool _forward = true, bool _includeChildren = false)
        {
            if (_go == null)
                return;

            UITweener[] tweens = _includeChildren ? _go.GetComponentsInChildren<UITweener>(true) : _go.GetComponents<UITweener>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].ResetToBeginning();
                if (_forward)
                    tweens[i].PlayForward();
                else
                    tweens[i].PlayReverse();
            }
        }

        /// <summary>
        /// Puts every tweener on the object (and below it when _includeChildren) back at its start
        /// and stops it.
        /// </summary>
        public static void ResetTween(this GameObject _go, bool _includeChildren = false)
        {
            if (_go == null)
                return;

            UITweener[] tweens = _includeChildren ? _go.GetComponentsInChildren<UITweener>(true) : _go.GetComponents<UITweener>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].ResetToBeginning();
                tweens[i].enabled = false;
            }
        }

        public static void Destroy(this GameObject _go)
        {
            if (_go != null)
                Object.Destroy(_go);
        }

        public static void Destroy(this GameObject _go, float _delay)
        {
            if (_go != null)
                Object.Destroy(_go, _delay);
        }

        public static void DestroyImmediate(this GameObject _go)
        {
            if (_go != null)
                Object.DestroyImmediate(_go);
        }

        /// <summary>
        /// A copy of the prefab as a child of _parent (NGUITools.AddChild).
        /// </summary>
        public static GameObject AddChild(this GameObject _parent, GameObject _prefab)
        {
            return NGUITools.AddChild(_parent, _prefab);
        }

        public static Vector3 SetX(this Vector3 _v, float _x)
        {
            _v.x = _x;
            return _v;
        }

        public static Vector3 SetY(this Vector3 _v, float _y)
        {
            _v.y = _y;
            return _v;
        }

        public static Vector3 SetZ(this Vector3 _v, float _z)
        {
            _v.z = _z;
            return _v;
        }

        /// <summary>
        /// Gives an orthographic (UI) camera the extra height a screen narrower than the design
        /// ratio needs, so the whole design width stays visible; with no extra height, and for a
        /// perspective camera, nothing changes.
        /// </summary>
        public static void AdjustScreen(this Camera _cam, float _deltaHeight)
        {
            if (_cam == null || !_cam.orthographic || _deltaHeight == 0f)
                return;
            _cam.orthographicSize = 1f + _deltaHeight;
        }
    }
}
