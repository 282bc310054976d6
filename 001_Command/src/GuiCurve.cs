using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value curves run by Launch every frame (UpdateCurveInfo): a curve goes from one value to
/// another over a duration in real time, so a curve that changes the game speed is not slowed by
/// it, and calls its update callback with each value and its finish callback at the end. Starting
/// a curve under an id that is still running replaces that curve.
/// </summary>
public class GuiCurve
{
    private class CurveInfo
    {
        public string id;
        public string curveName;
        public float duration;
        public float from;
        public float to;
        public float startTime;
        public Action<float> onUpdate;
        public Action onFinish;
    }

    private static List<CurveInfo> curves = new List<CurveInfo>();

    /// <summary>
    /// Runs a curve from _from to _to over _duration seconds; e.g. (0.2f, 1f, 0f) lowers a value
    /// from 1 to 0 in 0.2 seconds.
    /// </summary>
    public static void StartCurve(string _id, string _curveName, float _duration, float _from, float _to, Action<float> _onUpdate, Action _onFinish)
    {
        curves.RemoveAll(c => c.id == _id);

        CurveInfo info = new CurveInfo();
        info.id = _id;
        info.curveName = _curveName;
        info.duration = _duration;
        info.from = _from;
        info.to = _to;
        info.startTime = Time.realtimeSinceStartup;
        info.onUpdate = _onUpdate;
        info.onFinish = _onFinish;
        curves.Add(info);
    }

    public static void UpdateCurveInfo()
    {
        if (curves.Count == 0)
            return;

        float now = Time.realtimeSinceStartup;
        CurveInfo[] running = curves.ToArray();
        for (int i = 0; i < running.Length; i++)
        {
            CurveInfo info = running[i];
            float t = info.duration > 0f ? Mathf.Clamp01((now - info.startTime) / info.duration) : 1f;
            float value = info.from + (info.to - info.from) * t;

            if (info.onUpdate != null)
                info.onUpdate(value);

            if (t >= 1f)
            {
                curves.Remove(info);
                if (info.onFinish != null)
                    info.onFinish();
            }
        }
    }
}
