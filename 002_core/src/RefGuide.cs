/*
 * Reads guide steps from the Guide table. LoadByLine copies each named column of one row into the
 * fields, and the static GetGuide looks up a loaded step by its id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Guide table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuide : RefBase
{
    public int ID;
    public WinMsgType BeginContidion;
    public string BeginConditionValue;
    public WinMsgType EndContidion;
    public string EndContidionValue;
    public int BaseID;
    public int RestrictLevel;
    public List<GuideType> GuideType;
    public string ClickWindow;
    public string ClickWidget;
    public int NextID;
    public WinMsgType GroupCondition;
    public List<int> ReserveCard;
    public string GroupConditionValue;
    public int DialogueID;
    public bool PauseGame;

    public static Dictionary<int, RefGuide> guide = new Dictionary<int, RefGuide>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        // The key strings are read as written, so the Contidion columns and BeginConditionValue
        // are spelled differently; renaming a field does not rename the column it reads, and a key
        // must match the table header exactly.
        ID = GetInt("ID");
        BeginContidion = (WinMsgType)(int)GetEnum("BeginContidion", typeof(WinMsgType));
        BeginConditionValue = GetString("BeginConditionValue");
        EndContidion = (WinMsgType)(int)GetEnum("EndContidion", typeof(WinMsgType));
        EndContidionValue = GetString("EndContidionValue");
        BaseID = GetInt("BaseID");
        RestrictLevel = GetInt("RestrictLevel");
        GuideType = GetList<GuideType>("GuideType", typeof(GuideType));
        ClickWindow = GetString("ClickWindow");
        ClickWidget = GetString("ClickWidget");
        NextID = GetInt("NextID");
        GroupCondition = (WinMsgType)(int)GetEnum("GroupCondition", typeof(WinMsgType));
        ReserveCard = GetList<int>("ReserveCard", typeof(int));
        GroupConditionValue = GetString("GroupConditionValue");
        DialogueID = GetInt("DialogueID");
        PauseGame = GetBool("PauseGame");
    }

    /// <summary>
    /// A missing id leaves _ref at null, so callers get null rather than an exception and must
    /// check for it, for example when following NextID.
    /// </summary>
    public static RefGuide GetGuide(int _arg0)
    {
        RefGuide _ref = null;
        guide.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
