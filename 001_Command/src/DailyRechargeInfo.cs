/// <summary>
/// The daily recharge activity: which day of it is today, when it ends, and its time span and
/// recharged amount (data).
/// </summary>
public class DailyRechargeInfo
{
    public int openDay;
    public int dtEnd;
    public core.ARActivityInfo.data data = new core.ARActivityInfo.data();

    public void SetData(core.DRActivityInfo.data _data)
    {
        openDay = _data.openDay;
        dtEnd = _data.dtEnd;
        if (_data.activity != null)
            data = _data.activity;
    }
}
