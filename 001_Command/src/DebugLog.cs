using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trace of the startup and platform steps: each entry is stamped with the time, kept (the last
/// MaxCount) and written to the log.
/// </summary>
public class DebugLog
{
    public const int MaxCount = 200;

    public static List<string> logs = new List<string>();

    public static void AddLog(string _log)
    {
        string line = CommTime.GetNowTimeString() + " " + _log;
        logs.Add(line);
        if (logs.Count > MaxCount)
            logs.RemoveAt(0);
        Debug.Log(line);
    }
}
