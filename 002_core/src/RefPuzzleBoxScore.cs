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
    public core.ProtoEnum.PuzzleColor color;
    public int index;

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
        color = (core.ProtoEnum.PuzzleColor)(int)GetEnum("color", typeof(core.ProtoEnum.PuzzleColor));
        index = GetInt("index");
    }

    /// <summary>
    /// The chest _index (0 first) of the score track of _color; null when the table has none.
    /// </summary>
    public static RefPuzzleBoxScore GetPuzzleBoxScore(core.ProtoEnum.PuzzleColor _color, int _index)
    {
        foreach (RefPuzzleBoxScore box in puzzleBoxScore.Values)
        {
            if (box.color == _color && box.index == _index)
                return box;
        }
        return null;
    }
}
