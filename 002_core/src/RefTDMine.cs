using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TDMine table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTDMine : RefBase
{
    public int ID;
    public int Time;
    public int OutputNumber;
    public int Power;
    public MineType Type;
    public string Icon;
    public int Level;
    public int Gate;
    public bool IsElite;

    public static Dictionary<int, RefTDMine> tDMine = new Dictionary<int, RefTDMine>();

    public static int Sort(RefTDMine a, RefTDMine b)
    {
        return a.ID.CompareTo(b.ID);
    }

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Time = GetInt("Time");
        OutputNumber = GetInt("OutputNumber");
        Power = GetInt("Power");
        Type = (MineType)GetInt("Type");
        IsElite = GetBool("IsElite");
        Icon = GetString("Icon");
        Level = GetInt("Level");
        Gate = GetInt("Gate");
    }

    /// <summary>
    /// The mines of kind _type, elite or not.
    /// </summary>
    public static List<RefTDMine> GetRefTDMineList(MineType _type, bool _elite)
    {
        List<RefTDMine> result = new List<RefTDMine>();
        foreach (RefTDMine r in tDMine.Values)
        {
            if (r.Type == _type && r.IsElite == _elite)
                result.Add(r);
        }
        return result;
    }

    public static RefTDMine GetRef(int _arg0)
    {
        RefTDMine _ref = null;
        tDMine.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
