using System;

/// <summary>
/// Conversions between server time (milliseconds or seconds since 1970-01-01 UTC) and DateTime,
/// and the countdown texts of the windows. VersionMgr sets the server's zone offsets and the
/// local clock's offset from the server when the server version arrives.
/// </summary>
public static class TimeUtil
{
    public static readonly DateTime dt_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The server's standard time zone offset from UTC, in milliseconds.
    /// </summary>
    public static long timeZoneOffset = 0;

    /// <summary>
    /// The server's daylight saving offset, in milliseconds.
    /// </summary>
    public static long dstOffset = 0;

    /// <summary>
    /// Local clock minus server clock, in milliseconds; positive when the local clock is ahead.
    /// </summary>
    public static long timeOffset = 0;

    /// <summary>
    /// Server time in milliseconds since 1970 as local time, e.g. 0 is 1970-01-01 00:00 UTC shown
    /// in the device's zone.
    /// </summary>
    public static DateTime FromUTC(long _ms)
    {
        return dt_1970.AddMilliseconds(_ms).ToLocalTime();
    }

    /// <summary>
    /// Server time in milliseconds since 1970 as the wall-clock time of the server's zone.
    /// </summary>
    public static DateTime FromUTCByTimeZone(long _ms)
    {
        DateTime utc = dt_1970.AddMilliseconds(_ms + timeZoneOffset + dstOffset);
        return new DateTime(utc.Ticks, DateTimeKind.Unspecified);
    }

    /// <summary>
    /// Seconds since 1970 UTC of the time (a local or UTC DateTime).
    /// </summary>
    public static int ToUTC(DateTime _time)
    {
        return (int)(_time.ToUniversalTime() - dt_1970).TotalSeconds;
    }

    /// <summary>
    /// The local clock in milliseconds since 1970 UTC.
    /// </summary>
    public static long GetNowTimeMs()
    {
        return (long)(DateTime.UtcNow - dt_1970).TotalMilliseconds;
    }

    /// <summary>
    /// Java time (seconds since 1970 UTC) as local time.
    /// </summary>
    public static DateTime JavaTimeToDateTime(long _sec)
    {
        return dt_1970.AddSeconds(_sec).ToLocalTime();
    }

    /// <summary>
    /// A server time stamp in milliseconds moved onto the local clock (adds timeOffset).
    /// </summary>
    public static long ServerTimeToLocalTimeMS(long _ms)
    {
        return _ms + timeOffset;
    }

    /// <summary>
    /// A duration as "hh:mm:ss", hours not capped, e.g. 3725 → "01:02:05"; negative is 0.
    /// </summary>
    public static string SecondsToTime_Twe(double _sec)
    {
        long total = _sec > 0 ? (long)_sec : 0;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, total % 3600 / 60, total % 60);
    }

    /// <summary>
    /// A duration with days when it has any, e.g. 90061 → "1d 01:01:01" and 61 → "00:01:01".
    /// </summary>
    public static string SecondsToTime_One(double _sec)
    {
        long total = _sec > 0 ? (long)_sec : 0;
        long days = total / 86400;
        string hms = string.Format("{0:D2}:{1:D2}:{2:D2}", total % 86400 / 3600, total % 3600 / 60, total % 60);
        return days > 0 ? days + "d " + hms : hms;
    }

    /// <summary>
    /// A duration as "hh:mm", e.g. 3725 → "01:02".
    /// </summary>
    public static string SecondsToTime_HourMin(this double _sec)
    {
        long total = _sec > 0 ? (long)_sec : 0;
        return string.Format("{0:D2}:{1:D2}", total / 3600, total % 3600 / 60);
    }

    /// <summary>
    /// A time of day from seconds since 1970 (already local): "HH:mm", or "MM-dd HH:mm" with the
    /// date when _withDate.
    /// </summary>
    public static string SecondsToTimeEx(int _sec, bool _withDate)
    {
        DateTime time = dt_1970.AddSeconds(_sec);
        return _withDate ? time.ToString("MM-dd HH:mm") : time.ToString("HH:mm");
    }

    /// <summary>
    /// How long ago a time stamp (seconds since 1970 UTC) was, in its largest unit: "N天前" (days),
    /// "N小时前" (hours) or "N分钟前" (minutes, at least 1).
    /// </summary>
    public static string TimeStampToMaxDesc(int _timeStamp, DateTime _now)
    {
        TimeSpan span = _now.ToUniversalTime() - dt_1970.AddSeconds(_timeStamp);
        if (span.TotalDays >= 1)
            return (int)span.TotalDays + "天前";
        if (span.TotalHours >= 1)
            return (int)span.TotalHours + "小时前";
        return Math.Max(1, (int)span.TotalMinutes) + "分钟前";
    }

    /// <summary>
    /// Time left until an activity ends (end in seconds since 1970 UTC), as SecondsToTime_One.
    /// </summary>
    public static string GetActivityTime(long _endTime)
    {
        return SecondsToTime_One((FromUTC(_endTime * 1000L) - PluginSingleton<VersionMgr>.Instance.Now).TotalSeconds);
    }

    public static string GetActivityTime(DateTime _endTime)
    {
        return SecondsToTime_One((_endTime - PluginSingleton<VersionMgr>.Instance.Now).TotalSeconds);
    }

    /// <summary>
    /// An activity's period, "begin - end"; dates are day/month/year when _european, else
    /// year/month/day.
    /// </summary>
    public static string GetActivityTime(DateTime _begin, DateTime _end, bool _european)
    {
        string format = _european ? "dd/MM/yyyy HH:mm" : "yyyy/MM/dd HH:mm";
        return _begin.ToString(format) + " - " + _end.ToString(format);
    }

    /// <summary>
    /// The same period from begin and end times in seconds since 1970 (UTC).
    /// </summary>
    public static string GetActivityTime(long _begin, long _end, bool _european)
    {
        return GetActivityTime(FromUTC(_begin * 1000L), FromUTC(_end * 1000L), _european);
    }

    /// <summary>
    /// A full date and time followed by the area label the caller passes.
    /// </summary>
    public static string GetFullTimeStringByArea(DateTime _time, string _areaKey)
    {
        return _time.ToString("yyyy/MM/dd HH:mm") + " " + _areaKey;
    }
}
