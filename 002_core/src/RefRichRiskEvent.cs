using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RichRiskEvent table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRichRiskEvent : RefBase
{
    public int ID;
    public string EventName;
    public string EventDesc;
    public string BuildIcon;
    public string EventIcon;
    public List<int> BuffId;

    public static Dictionary<int, RefRichRiskEvent> richRiskEvent = new Dictionary<int, RefRichRiskEvent>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        EventName = GetString("EventName");
        EventDesc = GetString("EventDesc");
        BuildIcon = GetString("BuildIcon");
        EventIcon = GetString("EventIcon");
        BuffId = GetList<int>("BuffId", typeof(int));
    }
}
