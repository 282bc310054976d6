/// <summary>
/// One line of a guild log (guild events, guild war and final battle reports).
/// </summary>
public class GuildLogInfo
{
    /// <summary>Seconds since 1970 UTC.</summary>
    public int time;
    public string log = string.Empty;
    public System.DateTime dateTime;

    public void SetData(core.GuildLogInfo.data _data)
    {
        SetData(_data.time, _data.log);
    }

    public void SetData(core.GWBattlefieldInfo.logInfo _data)
    {
        SetData(_data.time, _data.log);
    }

    public void SetData(int _time, string _log)
    {
        time = _time;
        log = _log;
        dateTime = TimeUtil.JavaTimeToDateTime(_time);
    }
}
