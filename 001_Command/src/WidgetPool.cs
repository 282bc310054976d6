using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps head-up widgets (blood labels, notices) of one kind for reuse: Require hands out an idle
/// one or a new copy of the prefab under the given root; Recycle hides it for the next Require. At
/// most capacity idle widgets are kept; the rest are destroyed. ToggleDisplay hides or shows all
/// widgets in use (and those handed out later); Clear recycles every widget in use.
/// </summary>
public class WidgetPool<T> where T : Component
{
    private int capacity;
    private List<T> idleList = new List<T>();
    private List<T> usedList = new List<T>();
    private bool display = true;

    public WidgetPool(int _capacity)
    {
        capacity = _capacity;
    }

    /// <summary>
    /// An active widget under _root: an idle one, or a new copy of _prefab with T added when the
    /// prefab lacks it. Null when there is neither.
    /// </summary>
    public T Require(GameObject _root, GameObject _prefab)
    {
        T widget = null;
        while (widget == null && idleList.Count > 0)
        {
            widget = idleList[idleList.Count - 1];
            idleList.RemoveAt(idleList.Count - 1);
        }

        if (widget == null)
        {
            if (_prefab == null)
            {
                return null;
            }
            GameObject go = _root != null ? NGUITools.AddChild(_root, _prefab) : UnityEngine.Object.Instantiate(_prefab) as GameObject;
            widget = NGUITools.AddMissingComponent<T>(go);
        }
        else if (_root != null && widget.transform.parent != _root.transform)
        {
            widget.transform.SetParent(_root.transform, false);
        }

        usedList.Add(widget);
        widget.gameObject.SetActive(display);
        return widget;
    }

    /// <summary>
    /// Hides the widget and keeps it. A widget recycled twice is kept once.
    /// </summary>
    public void Recycle(T _widget)
    {
        if (_widget == null || idleList.Contains(_widget))
        {
            return;
        }
        usedList.Remove(_widget);
        if (capacity >= 0 && idleList.Count >= capacity)
        {
            UnityEngine.Object.Destroy(_widget.gameObject);
            return;
        }
        _widget.gameObject.SetActive(false);
        idleList.Add(_widget);
    }

    public void ToggleDisplay(bool _open)
    {
        display = _open;
        usedList.RemoveAll(w => w == null);
        for (int i = 0; i < usedList.Count; i++)
        {
            usedList[i].gameObject.SetActive(_open);
        }
    }

    public void Clear()
    {
        List<T> used = new List<T>(usedList);
        for (int i = 0; i < used.Count; i++)
        {
            Recycle(used[i]);
        }
    }
}
