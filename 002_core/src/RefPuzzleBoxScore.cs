using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the PuzzleBoxScore table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefPuzzleBoxScore : RefBase
{
    public int ID;
    public int rewardID;
    public int needScore;

    public static Dictionary<int, RefPuzzleBoxScore> puzzleBoxScore = new Dictionary<int, RefPuzzleBoxScore>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        rewardID = GetInt("rewardID");
        needScore = GetInt("needScore");
    }

    public static RefPuzzleBoxScore GetPuzzleBoxScore(int _arg0, int _arg1)
    {
        RefPuzzleBoxScore _ref = null;
        puzzleBoxScore.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
