using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RankSystem table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRankSystem : RefBase
{
    public int ID;
    public core.ProtoEnum.RankSystemType RankType;
    public UnlockType UnlockType;
    public string GroupName;
    public string GroupIcon;
    public string Name;

    public static Dictionary<int, RefRankSystem> rankSystemMap = new Dictionary<int, RefRankSystem>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
        RankType = (core.ProtoEnum.RankSystemType)(int)GetEnum("RankType", typeof(core.ProtoEnum.RankSystemType));
        UnlockType = (UnlockType)(int)GetEnum("UnlockType", typeof(UnlockType));
        GroupName = GetString("GroupName");
        GroupIcon = GetString("GroupIcon");
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
