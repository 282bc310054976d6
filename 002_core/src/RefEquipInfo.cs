using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the EquipInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefEquipInfo : RefBase
{
    public int ID;
    public int SuitID;
    public int EquipId;
    public List<int> AttributeType;
    public List<int> BaseValue;
    public string Icon;
    public int Quality;
    public int ConnectionID;
    public string Name;
    public IEnumerable<float> UpValue;
    public int DecompositionID;
    public EquipInfo Index;
    public string RaiseToRedID;
    public List<int> WashTypes;
    public List<int> RefineID;
    public string Description;

    public static Dictionary<int, RefEquipInfo> equipInfo = new Dictionary<int, RefEquipInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Description = GetString("Description");
        ID = GetInt("ID");
        SuitID = GetInt("SuitID");
        EquipId = GetInt("EquipId");
        AttributeType = GetList<int>("AttributeType", typeof(int));
        BaseValue = GetList<int>("BaseValue", typeof(int));
        Icon = GetString("Icon");
        Quality = GetInt("Quality");
        ConnectionID = GetInt("ConnectionID");
        Name = GetString("Name");
        // UpValue (IEnumerable<float>) is not a column.
        DecompositionID = GetInt("DecompositionID");
        // Index (EquipInfo) is not a column.
        RaiseToRedID = GetString("RaiseToRedID");
        WashTypes = GetList<int>("WashTypes", typeof(int));
        RefineID = GetList<int>("RefineID", typeof(int));
    }

    public static RefEquipInfo GetRefEquip(int _arg0)
    {
        RefEquipInfo _ref = null;
        equipInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetDescription()
    {
        return RefLanguage.GetLang(Description);
    }

    public int GetFirstRefineId()
    {
        return 0;
    }
}
