/*
 * Runs named countdown timers that advance once per call to TickAll. When a timer's accumulated
 * time reaches its duration, it fires a list of EventDelegate callbacks. StartTimer builds an
 * instance whose constructor registers it in the static TimerList under its name. TickAll walks a
 * copy of that registry, ticks each timer and drops those whose Tick reports completion. Looping
 * timers stay registered until StopTimer removes them by name, and no timer advances unless
 * TickAll is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时器回调  (某种情况下 想要计时针对其做一个计时)
/// </summary>
public class TimerCallBack
{
    private float time;
    private float duration;
    private List<EventDelegate> callback = new List<EventDelegate>();
    private bool ignoreTimeScale;
    private string timerName;
    private bool loop;

    /// <summary>
    /// Keyed by timer name, so at most one timer per name can exist at a time.
    /// </summary>
    private static Dictionary<string, TimerCallBack> TimerList = new Dictionary<string, TimerCallBack>();


    private TimerCallBack()
    {

    }

    private TimerCallBack(string _timerName, float _delay,bool _ignoreTimeScale , bool _loop,EventDelegate.Callback[] _call)
    {
        this.timerName = _timerName;
        this.time = 0;
        this.duration = _delay;
        this.ignoreTimeScale = _ignoreTimeScale;
	    this.loop = _loop;

        for (int i = 0; i < _call.Length; i++)
        {
            EventDelegate.Add(callback, _call[i]);
        }

        TimerList.Add(_timerName, this);
    }


    /// <summary>
    /// 走一个计时
    /// </summary>
    /// <returns></returns>
    public bool Tick()
    {
        // With ignoreTimeScale set, RealTime.deltaTime is added instead of Unity's Time.deltaTime,
        // which is scaled by Time.timeScale.
        time += ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (time >= duration)
        {
			EventDelegate.Execute(callback);

            if (loop)
            {
                // Keeps the overshoot instead of resetting to zero: duration 1.0 and time 1.3
                // leave 0.3 toward the next firing. One Tick fires at most once, even if time is
                // several durations ahead.
                time -= duration;
                return false;
            }

            return true;
        }
        return false;
    }

    public static void TickAll()
    {
        // Works on a snapshot of the values because callbacks and the Remove below can change
        // TimerList, and changing a Dictionary while enumerating it throws.
        List<TimerCallBack> list = new List<TimerCallBack>(TimerList.Values);

        foreach (var each in list)
        {
            if (each.Tick())
            {
                TimerList.Remove(each.timerName);
            }
        }
    }


    public static void StartTimer(string _timerName,float _duration, bool _ignoreTimeScale, bool _loop ,params EventDelegate.Callback[] _call)
    {
        //如果存在计时测 则不计时
        if (TimerList.ContainsKey(_timerName))
        {
            return;
        }

        new TimerCallBack(_timerName, _duration, _ignoreTimeScale, _loop, _call);
    }

    public static void StartTimer(string _timerName, float _duration, params EventDelegate.Callback[] _call)
    {
        StartTimer(_timerName, _duration, true, false, _call);
    }
    public static void StartTimer(string _timerName, float _duration, bool _ignoreTimeScale, params EventDelegate.Callback[] _call)
    {
        StartTimer(_timerName, _duration, _ignoreTimeScale, false, _call);
    }

    public static void StopTimer(string _timerName)
    {
        TimerList.Remove(_timerName);
    }
}
