using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the VipAward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefVipAward : RefBase
{
    public int ID;
    public List<int> ItemList;
    public List<int> ItemCountList;
    public int VipLV;

    public static Dictionary<int, RefVipAward> vipAward = new Dictionary<int, RefVipAward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        ItemList = GetList<int>("ItemList", typeof(int));
        ItemCountList = GetList<int>("ItemCountList", typeof(int));
        VipLV = GetInt("VipLV");
    }

    public static RefVipAward GetVipAward(int _arg0)
    {
        RefVipAward _ref = null;
        vipAward.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
