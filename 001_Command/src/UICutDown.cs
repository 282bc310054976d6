using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A countdown shown on a label: each frame the label reads the time left until dueTime (through
/// the format, {0} being the time), and onFinished runs once when it reaches zero; the countdown
/// then stops.
/// </summary>
public class UICutDown : MonoBehaviour
{
    public UILabel label;
    public DateTime dueTime = DateTime.Now;
    public string format = "{0}";
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool finished;

    /// <summary>
    /// Starts (or restarts) the countdown of the label; one countdown a label. A countdown begun at
    /// or after its due time shows zero and has nothing left to finish.
    /// </summary>
    public static UICutDown Begin(UILabel _label, DateTime _dueTime, string _format = "{0}")
    {
        UICutDown cutDown = _label.gameObject.GetComponent<UICutDown>();
        if (cutDown == null)
        {
            cutDown = _label.gameObject.AddComponent<UICutDown>();
        }
        cutDown.label = _label;
        cutDown.dueTime = _dueTime;
        cutDown.format = _format;
        cutDown.finished = _dueTime <= DateTime.Now;
        cutDown.enabled = true;
        cutDown.Refresh();
        return cutDown;
    }

    void Update()
    {
        if (!finished)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        double seconds = Math.Max(0d, dueTime.Subtract(DateTime.Now).TotalSeconds);
        label.text = string.Format(format, TimeUtil.SecondsToTime_One(seconds));
        if (seconds <= 0d && !finished)
        {
            finished = true;
            EventDelegate.Execute(onFinished);
        }
    }
}
