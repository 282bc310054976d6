using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the NpcGuide table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefNpcGuide : RefBase
{
    public WinMsgType BeginCondition;
    public string BeginConditionValue;
    public int GuideGroupID;
    public int ID;
    public int PreID;
    public string Dialogue;

    public static Dictionary<int, RefNpcGuide> npcGuide = new Dictionary<int, RefNpcGuide>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        BeginCondition = (WinMsgType)(int)GetEnum("BeginCondition", typeof(WinMsgType));
        BeginConditionValue = GetString("BeginConditionValue");
        GuideGroupID = GetInt("GuideGroupID");
        ID = GetInt("ID");
        PreID = GetInt("PreID");
        Dialogue = GetString("Dialogue");
    }
}
