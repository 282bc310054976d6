/*
 * Reads Teach rows into the static teach dictionary by ID. GetTeachList gathers the steps that
 * share a TeachGroup and orders them by ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Teach table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTeach : RefBase
{
    public TeachCommand TeachCommand;
    public int ID;
    public int TeachGroup;
    public DialogueType DialogueType;
    public int TalkCard;
    public EndType EndType;
    public TriggerType TriggerType;
    public int TriggerParam;
    public string CommandParam;

    public static Dictionary<int, RefTeach> teach = new Dictionary<int, RefTeach>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        // The enum columns go through GetEnum and are then cast through int to their enum types.
        TeachCommand = (TeachCommand)(int)GetEnum("TeachCommand", typeof(TeachCommand));
        ID = GetInt("ID");
        TeachGroup = GetInt("TeachGroup");
        DialogueType = (DialogueType)(int)GetEnum("DialogueType", typeof(DialogueType));
        TalkCard = GetInt("TalkCard");
        EndType = (EndType)(int)GetEnum("EndType", typeof(EndType));
        TriggerType = (TriggerType)(int)GetEnum("TriggerType", typeof(TriggerType));
        TriggerParam = GetInt("TriggerParam");
        CommandParam = GetString("CommandParam");
    }

    /// <summary>
    /// The steps of teaching group _group, in ID order.
    /// </summary>
    public static List<RefTeach> GetTeachList(int _group)
    {
        List<RefTeach> result = new List<RefTeach>();
        // Scans every row, so the cost grows with the whole table rather than with one group's
        // size.
        foreach (RefTeach r in teach.Values)
        {
            if (r.TeachGroup == _group)
                result.Add(r);
        }
        // Sorting is needed because Dictionary enumeration order is not guaranteed, and steps must
        // come in ID order. An unknown group gives an empty list.
        result.Sort((a, b) => a.ID.CompareTo(b.ID));
        return result;
    }

    public string GetCommandParam()
    {
        return CommandParam;
    }
}
