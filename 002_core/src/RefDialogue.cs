using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Dialogue table, keyed by ID: the lines of one guide dialogue (language ids) and,
/// line by line, the speaker type, the speaker's card and an optional tip prefab. The lists are
/// ','-separated; the card, type and tip lists may be shorter than the lines.
/// </summary>
public class RefDialogue : RefBase
{
    public int ID;
    public List<string> DialogueList;
    public List<DialogueType> DialogueType;
    public List<int> DialogueCard;
    public List<string> OtherTips;

    public static Dictionary<int, RefDialogue> dialogue = new Dictionary<int, RefDialogue>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        DialogueList = GetList<string>("DialogueList", typeof(string));
        DialogueType = GetList<DialogueType>("DialogueType", typeof(DialogueType));
        DialogueCard = GetList<int>("DialogueCard", typeof(int));
        OtherTips = GetList<string>("OtherTips", typeof(string));
    }

    /// <summary>
    /// The dialogue with the id; null when there is none.
    /// </summary>
    public static RefDialogue GetDialogue(int _id)
    {
        RefDialogue _ref = null;
        dialogue.TryGetValue(_id, out _ref);
        return _ref;
    }
}
