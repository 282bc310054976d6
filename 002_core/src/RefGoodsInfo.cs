/*
 * Holds one GoodsInfo row. LoadByLine reads GoodsType and MoneyType through GetEnum and
 * DiscountType as a cast int, and GetRefGoodsInfo looks a row up by ID in the static goodsInfo
 * dictionary, returning null when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GoodsInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGoodsInfo : RefBase
{
    public PrizeType GoodsType;
    public int GoodsID;
    public int ID;
    public int Price;
    public int Discount;
    public DiscountType DiscountType;
    public PrizeType MoneyType;

    public static Dictionary<int, RefGoodsInfo> goodsInfo = new Dictionary<int, RefGoodsInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        GoodsType = (PrizeType)(int)GetEnum("GoodsType", typeof(PrizeType));
        GoodsID = GetInt("GoodsID");
        ID = GetInt("ID");
        Price = GetInt("Price");
        Discount = GetInt("Discount");
        // DiscountType is cast from the raw integer with no check, so a number outside the enum's
        // defined values still loads as that value.
        DiscountType = (DiscountType)GetInt("DiscountType");
        MoneyType = (PrizeType)(int)GetEnum("MoneyType", typeof(PrizeType));
    }

    public static RefGoodsInfo GetRefGoodsInfo(int _arg0)
    {
        RefGoodsInfo _ref = null;
        goodsInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
