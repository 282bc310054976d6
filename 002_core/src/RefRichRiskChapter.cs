using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RichRiskChapter table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRichRiskChapter : RefBase
{
    public int ID;
    public string ChapterTitle;
    public string ChapterDesc;
    public int RewardId;

    public static Dictionary<int, RefRichRiskChapter> richRiskChapter = new Dictionary<int, RefRichRiskChapter>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        ChapterTitle = GetString("ChapterTitle");
        ChapterDesc = GetString("ChapterDesc");
        RewardId = GetInt("RewardId");
    }

    public static RefRichRiskChapter GetRichRiskChapter(int _arg0)
    {
        RefRichRiskChapter _ref = null;
        richRiskChapter.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
