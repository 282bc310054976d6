/*
 * Describes one buff row and scales its numbers by buff level. LoadByLine fills the fields from
 * the row's columns, and GetRefBuffInfo finds a row by ID. GetProportion, GetFixedValue and
 * GetExtraProportion each add their per-level step, multiplied by LevelSteps, to the level-1
 * value.
 */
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
    public EffectType EffectType;
    public int FixedValue;
    public int FixedValueUp;
    public int Proportion;
    public int ProportionUp;
    public int ExtraProportion;
    public int ExtraProportionUp;
    public List<int> ImmuneList;
    public List<MarkType> ImmuneMarkList;
    public ElementType ElementType;
    public int Interval;
    public int EndTriggerSkill;
    public int DurationTime;
    public int DurationTimeUp;
    public string EffectName;
    public int EffectPos;
    public int PerforParamOne;
    public int PerforParamTwo;
    public int PerforParamThree;
    public int MaxLayers;
    public SourceType SourceType;

    /// <summary>
    /// Keyed by the ID column that GetFirstKeyName names; RefDataMgr.Load refills it.
    /// </summary>
    public static Dictionary<int, RefBuffInfo> buffInfo = new Dictionary<int, RefBuffInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        BuffType = (BuffType)(int)GetEnum("BuffType", typeof(BuffType));
        MarkType = (MarkType)(int)GetEnum("MarkType", typeof(MarkType));
        BuffId = GetInt("BuffId");
        CoverageType = GetInt("CoverageType");
        CoverageValue = GetInt("CoverageValue");
        BuffLevel = GetInt("BuffLevel");
        // Unlike the enum columns around it, EffectType is read as a plain int and cast, so any
        // integer is accepted even when no EffectType member has that value.
        EffectType = (EffectType)GetInt("EffectType");
        FixedValue = GetInt("FixedValue");
        FixedValueUp = GetInt("FixedValueUp");
        Proportion = GetInt("Proportion");
        ProportionUp = GetInt("ProportionUp");
        ExtraProportion = GetInt("ExtraProportion");
        ExtraProportionUp = GetInt("ExtraProportionUp");
        ImmuneList = GetList<int>("ImmuneList", typeof(int));
        ImmuneMarkList = GetList<MarkType>("ImmuneMarkList", typeof(MarkType));
        ElementType = (ElementType)(int)GetEnum("ElementType", typeof(ElementType));
        Interval = GetInt("Interval");
        EndTriggerSkill = GetInt("EndTriggerSkill");
        DurationTime = GetInt("DurationTime");
        DurationTimeUp = GetInt("DurationTimeUp");
        EffectName = GetString("EffectName");
        EffectPos = GetInt("EffectPos");
        PerforParamOne = GetInt("PerforParamOne");
        PerforParamTwo = GetInt("PerforParamTwo");
        PerforParamThree = GetInt("PerforParamThree");
        MaxLayers = GetInt("MaxLayers");
        SourceType = (SourceType)(int)GetEnum("SourceType", typeof(SourceType));
    }

    public static RefBuffInfo GetRefBuffInfo(int _arg0)
    {
        RefBuffInfo _ref = null;
        // An unknown id leaves _ref null, and the caller gets that null.
        buffInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Ratio (in ten-thousandths) at buff level _level: the level-1 value plus the step per level.
    /// </summary>
    public int GetProportion(int _level)
    {
        // Example: with Proportion 500 and ProportionUp 100, level 3 gives 500 + 100 * 2 = 700,
        // and level 1 gives 500.
        return Proportion + ProportionUp * LevelSteps(_level);
    }

    /// <summary>
    /// Fixed value at buff level _level: the level-1 value plus the step per level.
    /// </summary>
    public int GetFixedValue(int _level)
    {
        // Scales the same way as GetProportion: with FixedValue 50 and FixedValueUp 10, level 4
        // gives 50 + 10 * 3 = 80.
        return FixedValue + FixedValueUp * LevelSteps(_level);
    }

    /// <summary>
    /// Extra ratio (in ten-thousandths) at buff level _level.
    /// </summary>
    public int GetExtraProportion(int _level)
    {
        // With ExtraProportion 0 and ExtraProportionUp 25, level 2 gives 25.
        return ExtraProportion + ExtraProportionUp * LevelSteps(_level);
    }

    static int LevelSteps(int _level)
    {
        // Level 1 and anything below it, including 0 and negative levels, gives 0 steps, so those
        // levels return the level-1 value unchanged. Level 5 gives 4 steps.
        return _level > 1 ? _level - 1 : 0;
    }
}
