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
    public List<int> GrowBounsDic;
    public List<int> GrowBounsProportionDic;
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
        GrowBounsDic = GetList<int>("GrowBounsDic", typeof(int));
        GrowBounsProportionDic = GetList<int>("GrowBounsProportionDic", typeof(int));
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

    public Dictionary<BuffType, int> GetCurGrowUpAttrDic(int _arg0, int _arg1)
    {
        return default(Dictionary<BuffType, int>);
    }

    public Dictionary<BuffType, int> GetCurGrowUpAttrProportionDic(int _arg0, int _arg1)
    {
        return default(Dictionary<BuffType, int>);
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
