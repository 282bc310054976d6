using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour. Launch adds it to its own object, so the
/// coroutines survive scene loads with it.
/// </summary>
public class CoDelegator : MonoBehaviour
{
    public static CoDelegator Instance = null;

    public static Coroutine Coroutine(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }
}
