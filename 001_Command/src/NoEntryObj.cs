/*
 * Makes a new NoEntryObj GameObject and returns its T component.
 */
using UnityEngine;

/// <summary>
/// 该类对象作为挡人的对象，用于副本里
/// </summary>
public class NoEntryObj : MonoBehaviour
{
    public static T Create<T>() where T : NoEntryObj
    {
        return Unity.GetComponent<T>(new GameObject("NoEntryObj"), true);
    }
}
