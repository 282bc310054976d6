using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomCount table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomCount : RefBase
{
    public int ID;
    public List<int> CountList;
    public List<int> DiscountList;

    public static Dictionary<int, RefRandomCount> randomCount = new Dictionary<int, RefRandomCount>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        CountList = GetList<int>("CountList", typeof(int));
        DiscountList = GetList<int>("DiscountList", typeof(int));
    }

    public static RefRandomCount GetRef(int _arg0)
    {
        RefRandomCount _ref = null;
        randomCount.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Discount (in tenths, 10 = full price) of goods sold in a stack of _count: the entry of the
    /// largest CountList value not above _count.
    /// </summary>
    public int GetDiscount(int _count)
    {
        int discount = 10;
        int best = int.MinValue;
        for (int i = 0; i < CountList.Count && i < DiscountList.Count; i++)
        {
            if (CountList[i] <= _count && CountList[i] > best)
            {
                best = CountList[i];
                discount = DiscountList[i];
            }
        }
        return discount;
    }
}
