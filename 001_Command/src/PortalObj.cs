/*
 * Makes a new PortalObj GameObject and returns its T component.
 */
using UnityEngine;

/// <summary>
/// 传送门对象
/// </summary>
public class PortalObj : MonoBehaviour
{
    public static T Create<T>() where T : PortalObj
    {
        return Unity.GetComponent<T>(new GameObject("PortalObj"), true);
    }
}
