using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the BuffInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefBuffInfo : RefBase
{
    public int ID;
    public BuffType BuffType;
    public MarkType MarkType;
    public int BuffId;
    public int CoverageType;
    public int CoverageValue;
    public int BuffLevel;
    public int EffectType;
    public int FixedValue;
    public List<int> ImmuneList;
    public List<MarkType> ImmuneMarkList;
    public int ElementType;
    public int Interval;
    public int EndTriggerSkill;
    public int DurationTime;
    public int DurationTimeUp;
    public string EffectName;
    public List<int> EffectPos;
    public int PerforParamOne;
    public int PerforParamTwo;
    public int PerforParamThree;
    public float MaxLayers;
    public SourceType SourceType;

    public static Dictionary<int, RefBuffInfo> buffInfo = new Dictionary<int, RefBuffInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        // BuffType (BuffType) is not a column.
        MarkType = (MarkType)(int)GetEnum("MarkType", typeof(MarkType));
        BuffId = GetInt("BuffId");
        CoverageType = GetInt("CoverageType");
        CoverageValue = GetInt("CoverageValue");
        BuffLevel = GetInt("BuffLevel");
        EffectType = GetInt("EffectType");
        FixedValue = GetInt("FixedValue");
        ImmuneList = GetList<int>("ImmuneList", typeof(int));
        ImmuneMarkList = GetList<MarkType>("ImmuneMarkList", typeof(MarkType));
        ElementType = GetInt("ElementType");
        Interval = GetInt("Interval");
        EndTriggerSkill = GetInt("EndTriggerSkill");
        DurationTime = GetInt("DurationTime");
        DurationTimeUp = GetInt("DurationTimeUp");
        EffectName = GetString("EffectName");
        EffectPos = GetList<int>("EffectPos", typeof(int));
        PerforParamOne = GetInt("PerforParamOne");
        PerforParamTwo = GetInt("PerforParamTwo");
        PerforParamThree = GetInt("PerforParamThree");
        MaxLayers = GetFloat("MaxLayers");
        SourceType = (SourceType)(int)GetEnum("SourceType", typeof(SourceType));
    }

    public static RefBuffInfo GetRefBuffInfo(int _arg0)
    {
        RefBuffInfo _ref = null;
        buffInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    public int GetProportion(int _arg0)
    {
        return 0;
    }

    public int GetFixedValue(int _arg0)
    {
        return 0;
    }

    public int GetExtraProportion(int _arg0)
    {
        return 0;
    }
}
