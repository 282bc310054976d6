using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardiantame table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardiantame : RefBase
{
    public int ID;
    public int NeedGrowLevel;
    public List<int> costItemList;
    public List<int> costItemCount;
    public int ShieldAddition;

    public static Dictionary<int, RefGuardiantame> guardiantame = new Dictionary<int, RefGuardiantame>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        NeedGrowLevel = GetInt("NeedGrowLevel");
        costItemList = GetList<int>("costItemList", typeof(int));
        costItemCount = GetList<int>("costItemCount", typeof(int));
        ShieldAddition = GetInt("ShieldAddition");
    }

    public static RefGuardiantame OnGetGuardiantameByLv(int _arg0, int _arg1)
    {
        RefGuardiantame _ref = null;
        guardiantame.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
