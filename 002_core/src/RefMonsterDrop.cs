/*
 * Holds one drop row made of blood and energy list columns: LoadByLine parses each column into its
 * own list, and GetRef finds a row by id, returning null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the MonsterDrop table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefMonsterDrop : RefBase
{
    public int ID;
    /// <summary>
    /// Each column is parsed on its own, and nothing here checks that the blood lists, or the
    /// energy lists, have equal lengths, so any pairing of entries by position rests on the table
    /// data.
    /// </summary>
    public List<int> GiveBloodHpPer;
    public List<BloodType> BloodType;
    public List<int> BloodHealNum;
    public List<int> BloodNum;
    public List<int> GiveEnergyHpPer;
    public List<EnergyType> EnergyType;
    public List<int> EnergyRecoveryNum;
    public List<int> EnergyNum;

    public static Dictionary<int, RefMonsterDrop> monsterDrop = new Dictionary<int, RefMonsterDrop>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        GiveBloodHpPer = GetList<int>("GiveBloodHpPer", typeof(int));
        // The BloodType and EnergyType lists hold enum values; each field has the same name as its
        // element type.
        BloodType = GetList<BloodType>("BloodType", typeof(BloodType));
        BloodHealNum = GetList<int>("BloodHealNum", typeof(int));
        BloodNum = GetList<int>("BloodNum", typeof(int));
        GiveEnergyHpPer = GetList<int>("GiveEnergyHpPer", typeof(int));
        EnergyType = GetList<EnergyType>("EnergyType", typeof(EnergyType));
        EnergyRecoveryNum = GetList<int>("EnergyRecoveryNum", typeof(int));
        EnergyNum = GetList<int>("EnergyNum", typeof(int));
    }

    public static RefMonsterDrop GetRef(int _arg0)
    {
        RefMonsterDrop _ref = null;
        monsterDrop.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
