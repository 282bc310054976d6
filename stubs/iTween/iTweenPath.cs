// Stand-in for iTween's path component: a named list of points placed in a scene, found by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(pathName))
        {
            paths[pathName.ToLower()] = this;
        }
    }

    void OnDisable()
    {
        iTweenPath p;
        if (!string.IsNullOrEmpty(pathName) && paths.TryGetValue(pathName.ToLower(), out p) && p == this)
        {
            paths.Remove(pathName.ToLower());
        }
    }

    /// <summary> The points of the path named requestedName; an empty path when none is placed. </summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLower(), out p) && p != null)
        {
            return p.nodes.ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return new Vector3[0];
    }
}
