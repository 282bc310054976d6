using System;

/// <summary>
/// A resource that recovers over time and can be bought a number of times a day (energy, skill
/// points, defence-tower energy): today's purchases and when the next point recovers.
/// </summary>
public class RecoverRefreshInfo
{
    public int buyTimes = 0;
    public DateTime nextRefreshTimeRemain = DateTime.Now;

    public void SetData(core.MoneyRefreshData.data _data)
    {
        buyTimes = _data.buyTimes;
        nextRefreshTimeRemain = DateTime.Now.AddSeconds(_data.nextRefreshTime);
    }

    /// <summary>
    /// Tooltip text: today's purchases and the time left until the next point recovers.
    /// </summary>
    public string GetRecoverTips()
    {
        double seconds = Math.Max(0, nextRefreshTimeRemain.Subtract(DateTime.Now).TotalSeconds);
        return GameMessage.GetLang("RecoverTips", TimeUtil.SecondsToTime_Twe(seconds), buyTimes);
    }
}
