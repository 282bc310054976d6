using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Teach table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTeach : RefBase
{
    public int TeachCommand;
    public int ID;
    public int DialogueType;
    public int TalkCard;
    public int EndType;
    public int TriggerType;
    public int TriggerParam;

    public static Dictionary<int, RefTeach> teach = new Dictionary<int, RefTeach>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        TeachCommand = GetInt("TeachCommand");
        ID = GetInt("ID");
        DialogueType = GetInt("DialogueType");
        TalkCard = GetInt("TalkCard");
        EndType = GetInt("EndType");
        TriggerType = GetInt("TriggerType");
        TriggerParam = GetInt("TriggerParam");
    }

    public static List<RefTeach> GetTeachList(int _arg0)
    {
        return new List<RefTeach>(teach.Values);
    }

    public void GetCommandParam()
    {
    }
}
