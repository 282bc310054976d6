using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipSuit table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipSuit : RefBase
{
    public int ID;
    public List<int> EquipList;
    public string Name;

    public static Dictionary<int, RefEquipSuit> equipSuit = new Dictionary<int, RefEquipSuit>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
        EquipList = GetList<int>("EquipList", typeof(int));
    }

    public static RefEquipSuit GetRefEquipSuit(int _arg0)
    {
        RefEquipSuit _ref = null;
        equipSuit.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public void GetSuitEquipList(bool _arg0)
    {
    }
}
