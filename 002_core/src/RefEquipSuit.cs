using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipSuit table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipSuit : RefBase
{
    public int ID;
    public List<int> EquipList;
    public List<int> UniqueEquipList;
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
        UniqueEquipList = GetList<int>("UniqueEquipList", typeof(int));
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

    /// <summary>
    /// The suit's parts as equipment lines: the unique (TianRare) parts when _unique, else the
    /// normal ones.
    /// </summary>
    public List<RewardStruct> GetSuitEquipList(bool _unique)
    {
        List<int> ids = _unique && UniqueEquipList.Count > 0 ? UniqueEquipList : EquipList;
        List<RewardStruct> result = new List<RewardStruct>();
        for (int i = 0; i < ids.Count; i++)
            result.Add(new RewardStruct(PrizeType.Equip, ids[i], 0));
        return result;
    }
}
