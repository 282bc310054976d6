/*
 * Holds rows of a three-part name table keyed by ID and builds random names from them. Each row
 * supplies a prefix, a middle and a suffix piece. RandomName takes the three pieces from rows
 * chosen independently, so one name usually mixes pieces from different rows.
 */
using System;
using System.Collections.Generic;

public class RefRoleName : RefBase
{

    public int ID;
    /// <summary>  甲取名称 </summary>
    public string PrefixName;
    /// <summary>  乙取名称 </summary>
    public string MidName;
    /// <summary>  丙取名称 </summary>
    public string SuffixName;

    public RefRoleName(){
    }
	
    public static Dictionary<int, RefRoleName> roleName = new Dictionary<int, RefRoleName>();

    public override string GetFirstKeyName(){
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        ID = GetInt("ID");
        PrefixName = GetString("PrefixName");
        MidName = GetString("MidName");
        SuffixName = GetString("SuffixName");
    }

    /// <summary>
    /// 随机生成一个名字
    /// </summary>
    /// <returns></returns>
    public static string RandomName()
    {
        //随机一个名字需要三个字符
        List<int> keys = new List<int>(roleName.Keys);

        // Range with int bounds excludes the upper bound, so indices run from 0 to Count-1. The
        // table needs at least one row before this is called, since an empty key list cannot be
        // indexed.
        int a = keys[UnityEngine.Random.Range(0, keys.Count)];//甲取
        int b = keys[UnityEngine.Random.Range(0, keys.Count)];//乙取
        int c = keys[UnityEngine.Random.Range(0, keys.Count)];//丙取

        return roleName[a].PrefixName + roleName[b].MidName + roleName[c].SuffixName;
    }
}
