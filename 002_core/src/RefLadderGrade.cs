/*
 * Describes one ladder grade row: LoadByLine reads it into fields, GetLadderGrade finds it by id
 * and returns null for an unknown id, and GetName resolves the stored language id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the LadderGrade table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLadderGrade : RefBase
{
    public int ID;
    public string Icon;
    public string Material;
    public int DailyReward;
    public int LadderLevel;
    public string Name;

    public static Dictionary<int, RefLadderGrade> ladderGrade = new Dictionary<int, RefLadderGrade>();

    /// <summary>
    /// Compares by ID, so List.Sort with this comparer puts lower ids first: ID 1 comes before ID
    /// 3. The result is negative, zero or positive, following int.CompareTo.
    /// </summary>
    public static int SortDescending(RefLadderGrade a, RefLadderGrade b)
    {
        return a.ID.CompareTo(b.ID);
    }

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Name = GetString("Name");
        ID = GetInt("ID");
        Icon = GetString("Icon");
        Material = GetString("Material");
        DailyReward = GetInt("DailyReward");
        LadderLevel = GetInt("LadderLevel");
    }

    public static RefLadderGrade GetLadderGrade(int _arg0)
    {
        RefLadderGrade _ref = null;
        ladderGrade.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Name is a language id; the text comes from RefLanguage.GetLang, called without format
    /// arguments.
    /// </summary>
    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
