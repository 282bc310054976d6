using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Log window of the Debug object. exceptionString holds the exceptions logged in this run; on
/// quit Launch reports them to the platform zone's error address.
/// </summary>
public class LogRenderer : MonoBehaviour
{
    public static List<string> exceptionString = new List<string>();
}
