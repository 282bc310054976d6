using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the PlayerAdditionBuff table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefPlayerAdditionBuff : RefBase
{
    public int ID;
    public string IconId;
    public string Name;
    public string Introduce;
    public string Describe;

    public static Dictionary<int, RefPlayerAdditionBuff> playerAdditionBuff = new Dictionary<int, RefPlayerAdditionBuff>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        IconId = GetString("IconId");
        Name = GetString("Name");
        Introduce = GetString("Introduce");
        Describe = GetString("Describe");
    }

    public static RefPlayerAdditionBuff GetAdditionBuff(int _arg0)
    {
        RefPlayerAdditionBuff _ref = null;
        playerAdditionBuff.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
