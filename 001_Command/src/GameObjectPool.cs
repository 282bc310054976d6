using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of a prefab for reuse. Require hands out an idle copy (or a new one) under the
/// given parent; Recycle hides the copy and keeps it for the next Require. A pool of capacity n
/// keeps at most n idle copies and destroys the rest; -1 keeps all.
/// </summary>
public class GameObjectPool
{
    /// <summary>
    /// Matches objects that have been destroyed, for removing them from a list.
    /// </summary>
    public static readonly Predicate<GameObject> Predicate = delegate(GameObject _go) { return _go == null; };

    private int capacity;
    private List<GameObject> idleList = new List<GameObject>();

    public GameObjectPool(int _capacity)
    {
        capacity = _capacity;
    }

    /// <summary>
    /// An idle copy made from _prefab, or a new one, as an active child of _parent. With
    /// _resetPos its local position and rotation are cleared and its scale set to one. Null when
    /// _prefab is null and no copy is idle.
    /// </summary>
    public GameObject Require(GameObject _parent, GameObject _prefab, bool _resetPos = true)
    {
        GameObject go = null;
        idleList.RemoveAll(Predicate);
        if (idleList.Count > 0)
        {
            go = idleList[idleList.Count - 1];
            idleList.RemoveAt(idleList.Count - 1);
        }

        if (go == null)
        {
            if (_prefab == null)
            {
                return null;
            }
            go = UnityEngine.Object.Instantiate(_prefab) as GameObject;
            go.name = _prefab.name;
        }

        if (_parent != null)
        {
            go.transform.SetParent(_parent.transform, false);
            go.layer = _parent.layer;
        }
        if (_resetPos)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Hides the copy and keeps it. With _detach it is also taken off its parent, so it does not
    /// go away with it.
    /// </summary>
    public void Recycle(GameObject _go, bool _detach = true)
    {
        if (_go == null || idleList.Contains(_go))
        {
            return;
        }
        if (capacity >= 0 && idleList.Count >= capacity)
        {
            UnityEngine.Object.Destroy(_go);
            return;
        }
        _go.SetActive(false);
        if (_detach)
        {
            _go.transform.SetParent(null, false);
        }
        idleList.Add(_go);
    }
}
