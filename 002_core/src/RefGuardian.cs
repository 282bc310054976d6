using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guardian table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardian : RefBase
{
    public List<int> PassiveSkillIDList;
    public int Fragment;
    public List<int> TeamValueType;
    public List<int> TeamBaseValue;
    public List<int> TeamBuffUnlockGrade;
    public int ID;
    public Dictionary<BuffType, int> GrowBounsDic = new Dictionary<BuffType, int>();
    public Dictionary<BuffType, int> GrowBounsProportionDic = new Dictionary<BuffType, int>();
    public string Effect;
    public string Model;
    public List<int> TeamGrowthValue;
    public string icon;
    public int Rating;
    public string Description;
    public string Name;

    public static Dictionary<int, RefGuardian> guardian = new Dictionary<int, RefGuardian>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        PassiveSkillIDList = GetList<int>("PassiveSkillIDList", typeof(int));
        Fragment = GetInt("Fragment");
        TeamValueType = GetList<int>("TeamValueType", typeof(int));
        TeamBaseValue = GetList<int>("TeamBaseValue", typeof(int));
        TeamBuffUnlockGrade = GetList<int>("TeamBuffUnlockGrade", typeof(int));
        ID = GetInt("ID");
        GrowBounsDic = GetBuffDic("GrowBounsType", "GrowBounsValue");
        GrowBounsProportionDic = GetBuffDic("GrowBounsProportionType", "GrowBounsProportionValue");
        Effect = GetString("Effect");
        Model = GetString("Model");
        TeamGrowthValue = GetList<int>("TeamGrowthValue", typeof(int));
        icon = GetString("icon");
        Rating = GetInt("Rating");
        Description = GetString("Description");
    }

    public static RefGuardian GetGuardian(int _arg0)
    {
        RefGuardian _ref = null;
        guardian.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    // Pairs the attribute types of column _typeKey with the values of column _valueKey.
    Dictionary<BuffType, int> GetBuffDic(string _typeKey, string _valueKey)
    {
        Dictionary<BuffType, int> dic = new Dictionary<BuffType, int>();
        List<BuffType> types = GetList<BuffType>(_typeKey, typeof(BuffType));
        List<int> nums = GetList<int>(_valueKey, typeof(int));
        for (int i = 0; i < types.Count; i++)
            dic[types[i]] = i < nums.Count ? nums[i] : 0;
        return dic;
    }

    /// <summary>
    /// Fixed attributes at guardian level _level with growth rate _growthRate (1/10000): each
    /// growth bonus times the rate, per level.
    /// </summary>
    public Dictionary<BuffType, int> GetCurGrowUpAttrDic(int _growthRate, int _level)
    {
        return ScaleDic(GrowBounsDic, _growthRate, _level);
    }

    /// <summary>
    /// Ratio attributes (1/10000) at guardian level _level with growth rate _growthRate.
    /// </summary>
    public Dictionary<BuffType, int> GetCurGrowUpAttrProportionDic(int _growthRate, int _level)
    {
        return ScaleDic(GrowBounsProportionDic, _growthRate, _level);
    }

    static Dictionary<BuffType, int> ScaleDic(Dictionary<BuffType, int> _bonus, int _growthRate, int _level)
    {
        Dictionary<BuffType, int> dic = new Dictionary<BuffType, int>();
        foreach (KeyValuePair<BuffType, int> pair in _bonus)
            dic[pair.Key] = (int)((long)pair.Value * _growthRate * _level / 10000);
        return dic;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
