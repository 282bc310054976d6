/*
 * Holds one EquipInfo row. LoadByLine reads scalar columns with GetInt and GetString, casts
 * Quality and Index to enums, and reads AttributeType, BaseValue, UpValue, WashTypes and RefineID
 * as lists. GetRefEquip finds a row by key in the static equipInfo dictionary and returns null
 * when it is absent. GetAttrs and GetAttrUp share GetAttrLines, which pairs each entry of
 * AttributeType with the same index of BaseValue or UpValue and joins the resulting AttrInfo
 * descriptions with newlines.
 */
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
    /// <summary>
    /// AttributeType, BaseValue and UpValue are parallel lists: index i of each value list belongs
    /// to AttributeType[i].
    /// </summary>
    public List<BuffType> AttributeType;
    public List<float> BaseValue;
    public string Icon;
    public CardQuality_Type Quality;
    public int ConnectionID;
    public string Name;
    public List<float> UpValue;
    public int DecompositionID;
    public EquipType Index;
    public int RaiseToRedID;
    public List<int> WashTypes;
    public List<int> RefineID;
    public string Description;
    public int SoulStone;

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
        AttributeType = GetList<BuffType>("AttributeType", typeof(BuffType));
        BaseValue = GetList<float>("BaseValue", typeof(float));
        Icon = GetString("Icon");
        Quality = (CardQuality_Type)GetInt("Quality");
        ConnectionID = GetInt("ConnectionID");
        Name = GetString("Name");
        UpValue = GetList<float>("UpValue", typeof(float));
        DecompositionID = GetInt("DecompositionID");
        Index = (EquipType)GetInt("Index");
        RaiseToRedID = GetInt("RaiseToRedID");
        WashTypes = GetList<int>("WashTypes", typeof(int));
        RefineID = GetList<int>("RefineID", typeof(int));
        SoulStone = GetInt("SoulStone");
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

    /// <summary>
    /// The first refine row of the equipment (0 when it cannot be refined).
    /// </summary>
    public int GetFirstRefineId()
    {
        // Guards against both a null list and an empty one, so an equipment with no RefineID
        // entries gives 0 rather than throwing.
        return RefineID != null && RefineID.Count > 0 ? RefineID[0] : 0;
    }

    /// <summary>
    /// The base attributes, one "name+value" a line.
    /// </summary>
    public string GetAttrs()
    {
        return GetAttrLines(BaseValue);
    }

    /// <summary>
    /// The growth per enhance level of each attribute, one "name+value" a line.
    /// </summary>
    public string GetAttrUp()
    {
        return GetAttrLines(UpValue);
    }

    string GetAttrLines(List<float> _values)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Only AttributeType sets the loop length, so extra values are ignored and a shorter value
        // list gives 0 for the missing entries; for example, types [A, B] with values [10] give A
        // the value 10 and B the value 0.
        for (int i = 0; i < AttributeType.Count; i++)
        {
            AttrInfo attr = new AttrInfo();
            attr.SetValue(AttributeType[i], _values != null && i < _values.Count ? _values[i] : 0f);
            // The newline goes before every line but the first, so the result has no trailing
            // newline and is empty when AttributeType is empty.
            if (sb.Length > 0)
                sb.Append('\n');
            sb.Append(attr.GetDesc());
        }
        return sb.ToString();
    }
}
