using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardiangrowup table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardiangrowup : RefBase
{
    public int ID;
    public int NeedLevel;
    public List<int> costItemList;
    public List<int> costItemCount;
    public int cardChipCount;
    public int GrowthRate;

    public static Dictionary<int, RefGuardiangrowup> guardiangrowup = new Dictionary<int, RefGuardiangrowup>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        NeedLevel = GetInt("NeedLevel");
        costItemList = GetList<int>("costItemList", typeof(int));
        costItemCount = GetList<int>("costItemCount", typeof(int));
        cardChipCount = GetInt("cardChipCount");
        GrowthRate = GetInt("GrowthRate");
    }

    public static RefGuardiangrowup getGuardiangrowupBylevel(int _arg0, int _arg1)
    {
        RefGuardiangrowup _ref = null;
        guardiangrowup.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
