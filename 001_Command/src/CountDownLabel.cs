using System;
using UnityEngine;

/// <summary>
/// A label that counts down to an expiry time by itself: every frame while enabled it shows the
/// time left ("hh:mm:ss", or with days when useDayHour), and 0 once the time has passed.
/// </summary>
public class CountDownLabel : UILabelEx
{
    /// <summary>
    /// Show days when the time left has any ("1d 01:01:01").
    /// </summary>
    public bool useDayHour = false;

    private DateTime expiredTime = DateTime.Now;

    public void SetExpiredTime(DateTime _time)
    {
        expiredTime = _time;
        RefreshTime();
    }

    protected override void Update()
    {
        base.Update();
        RefreshTime();
    }

    void RefreshTime()
    {
        // Measured against the local clock, as the expiry time is a local time.
        double seconds = Math.Max(0d, expiredTime.Subtract(DateTime.Now).TotalSeconds);
        text = useDayHour ? TimeUtil.SecondsToTime_One(seconds) : TimeUtil.SecondsToTime_Twe(seconds);
    }
}
