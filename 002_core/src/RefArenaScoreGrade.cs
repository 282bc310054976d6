using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ArenaScoreGrade table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefArenaScoreGrade : RefBase
{
    public int ID;
    public int MailID;
    public int Grades;
    public int MaxScore;

    public static Dictionary<int, RefArenaScoreGrade> arenascoregrade = new Dictionary<int, RefArenaScoreGrade>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        MailID = GetInt("MailID");
        Grades = GetInt("Grades");
        MaxScore = GetInt("MaxScore");
    }

    public static RefArenaScoreGrade GetRef(int _arg0)
    {
        RefArenaScoreGrade _ref = null;
        arenascoregrade.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
