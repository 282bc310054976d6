/*
 * Formats the current local time as 24-hour text, e.g. "14:05:09".
 */
using System;

public static class CommTime
{
    public static string GetNowTimeString()
    {
        return DateTime.Now.ToString("HH:mm:ss");
    }
}
