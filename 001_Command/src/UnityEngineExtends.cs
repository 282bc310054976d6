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

            return _go.GetComponentInChildren<T>(true);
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
        /// Puts every tweener on the object and below it back at its start: stopped there (_stop,
        /// the default: a tween kept at its start until its cue plays it), or playing again from
        /// it (false: a window opened anew replays its whole chain of tweens).
        /// </summary>
        public static void ResetTween(this GameObject _go, bool _stop = true)
        {
            if (_go == null)
                return;

            UITweener[] tweens = _go.GetComponentsInChildren<UITweener>(true);
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].ResetToBeginning();
                tweens[i].enabled = !_stop;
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
        /// Removes the component from its object (the object stays).
        /// </summary>
        public static void Destroy(this Component _comp)
        {
            if (_comp != null)
                Object.Destroy(_comp);
        }

        public static void DestroyImmediate(this Component _comp)
        {
            if (_comp != null)
                Object.DestroyImmediate(_comp);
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
        /// The text wrapped in an NGUI colour tag, e.g. "Hi".FormatColorString("[00FF00]") gives
        /// "[00FF00]Hi[-]".
        /// </summary>
        public static string FormatColorString(this string _text, string _color)
        {
            return _color + _text + "[-]";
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

        /// <summary>
        /// Shows the icon with this id (a row of the icon table, or else a sprite name) on the
        /// sprite; an empty id clears it.
        /// </summary>
        public static void SetSprite(this UISprite _sprite, string _iconId)
        {
            RefIcon.SetSprite(_sprite, _iconId);
        }

        public static void SetSprite(this UISprite _sprite, int _iconId)
        {
            RefIcon.SetSprite(_sprite, _iconId);
        }

        /// <summary>
        /// Runs _action each time the tweens on the object (and below it when _includeChildren)
        /// have all finished: it is bound to the tweener that ends last (largest delay plus
        /// duration), replacing what an earlier call bound there.
        /// </summary>
        public static void TweenFinishAction(this GameObject _go, bool _includeChildren, EventDelegate.Callback _action)
        {
            if (_go == null)
                return;

            UITweener[] tweens = _includeChildren ? _go.GetComponentsInChildren<UITweener>(true) : _go.GetComponents<UITweener>();
            UITweener last = null;
            for (int i = 0; i < tweens.Length; i++)
            {
                if (last == null || tweens[i].delay + tweens[i].duration > last.delay + last.duration)
                    last = tweens[i];
            }
            if (last == null)
            {
                // Nothing to wait for.
                if (_action != null)
                    _action();
                return;
            }
            EventDelegate.Set(last.onFinished, _action);
        }

        /// <summary>
        /// Stops the widget effect playing on this object (UIWidgetEffect.BeginEffect).
        /// </summary>
        public static void StopEffect(this GameObject _go)
        {
            UIWidgetEffect.StopEffect(_go);
        }

        /// <summary>
        /// The position, in the local space of _trans's parent (what localPosition uses), of the
        /// point _percent (0..1) along the widget: from its left edge to its right edge when
        /// _horizontal, from its bottom edge to its top edge when _vertical. An axis not computed
        /// keeps _trans's own coordinate.
        /// </summary>
        public static Vector3 CulculateWidgetPercentPosition(this Transform _trans, UIWidget _widget, float _percent, bool _horizontal = true, bool _vertical = false)
        {
            if (_trans == null || _widget == null)
                return _trans == null ? Vector3.zero : _trans.localPosition;

            // Corners: 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right.
            Vector3[] corners = _widget.worldCorners;
            Vector3 world = _trans.position;
            if (_horizontal)
                world.x = Mathf.Lerp(corners[0].x, corners[2].x, _percent);
            if (_vertical)
                world.y = Mathf.Lerp(corners[0].y, corners[2].y, _percent);
            return _trans.parent == null ? world : _trans.parent.InverseTransformPoint(world);
        }

        /// <summary>
        /// The colour with its alpha replaced.
        /// </summary>
        public static Color SetAlpha(this Color _color, float _alpha)
        {
            _color.a = _alpha;
            return _color;
        }

        /// <summary>
        /// The first T on the transform or the nearest object above it; null when none.
        /// </summary>
        public static T FindInParents<T>(this Transform _trans) where T : Component
        {
            return NGUITools.FindInParents<T>(_trans);
        }

        /// <summary>
        /// The first T on the object or the nearest object above it; null when none.
        /// </summary>
        public static T GetComponentUpwards<T>(this GameObject _go) where T : Component
        {
            return NGUITools.FindInParents<T>(_go);
        }

        /// <summary>
        /// The model row with this id (RefModel.GetModel), e.g. a card's ModelID.GetModel().
        /// </summary>
        public static RefModel GetModel(this int _modelId)
        {
            return RefModel.GetModel(_modelId);
        }

        /// <summary>
        /// The quality of the item of this prize type and id (RefUniformItem.GetItemQuality).
        /// </summary>
        public static int GetItemQuality(this PrizeType _type, int _id)
        {
            return RefUniformItem.GetItemQuality(_type, _id);
        }
    }
}
