using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TJArenaGift table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTJArenaGift : RefBase
{
    public int ID;
    public int Reward;
    public int Num;

    public static Dictionary<int, RefTJArenaGift> tJArenaGift = new Dictionary<int, RefTJArenaGift>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Reward = GetInt("Reward");
        Num = GetInt("Num");
    }

    public static RefTJArenaGift GetRef(int _arg0)
    {
        RefTJArenaGift _ref = null;
        tJArenaGift.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
