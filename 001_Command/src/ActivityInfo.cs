using System;

/// <summary>
/// What every activity panel has: its title and the time it begins and ends.
/// </summary>
public class ActivityInfo
{
    public string title = string.Empty;
    public DateTime beginTime;
    public DateTime endTime;

    protected void SetTime(long _beginTime, long _endTime)
    {
        beginTime = TimeUtil.FromUTC(_beginTime * 1000L);
        endTime = TimeUtil.FromUTC(_endTime * 1000L);
    }
}
