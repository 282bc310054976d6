using System;
using System.Collections.Generic;

/// <summary>
/// The rebate (discount) activity of a store: the activity days, the hours of each day in which
/// the discount applies, which store, which goods types and the discount (a percentage).
/// </summary>
public class RebateStoreInfo
{
    public core.RSActivityInfo.data data = new core.RSActivityInfo.data();
    public DateTime beginTime;
    public DateTime endTime;
    public DateTime beginRebate;
    public DateTime endRebate;
    public string title = string.Empty;
    public StoreType storeType;
    public int discount;
    public List<int> goodTypes = new List<int>();

    /// <summary>
    /// Whether the discount applies now: inside the activity days and the day's rebate hours.
    /// </summary>
    public bool IsDiscountTime
    {
        get
        {
            DateTime now = DateTime.Now;
            if (now < beginTime || now >= endTime)
                return false;
            TimeSpan time = now.TimeOfDay;
            return time >= beginRebate.TimeOfDay && time < endRebate.TimeOfDay;
        }
    }

    public void SetData(core.RSActivityInfo.data _data)
    {
        if (_data == null)
            return;
        data = _data;
        beginTime = TimeUtil.FromUTC(_data.beginTime * 1000L);
        endTime = TimeUtil.FromUTC(_data.endTime * 1000L);
        beginRebate = TimeUtil.FromUTC(_data.beginRebate * 1000L);
        endRebate = TimeUtil.FromUTC(_data.endRebate * 1000L);
        title = _data.title;
        storeType = (StoreType)_data.store;
        discount = _data.discount;
        goodTypes = new List<int>(_data.goodTypes);
    }
}
