using System;

/// <summary>
/// The limited group-buying activity: its title and time.
/// </summary>
public class LimitGroupBuyInfo
{
    public string title = string.Empty;
    public DateTime beginTime;
    public DateTime endTime;

    public void SetData(c2g.S_GroupBuyingPanel.data _data)
    {
        title = _data.title;
        beginTime = TimeUtil.FromUTC(_data.beginTime * 1000L);
        endTime = TimeUtil.FromUTC(_data.endTime * 1000L);
    }
}
