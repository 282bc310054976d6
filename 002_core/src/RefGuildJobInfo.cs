using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildJobInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuildJobInfo : RefBase
{
    public int ID;
    public int JobAmount;
    public string JobName;

    public static Dictionary<int, RefGuildJobInfo> guildJobInfo = new Dictionary<int, RefGuildJobInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        JobAmount = GetInt("JobAmount");
        JobName = GetString("JobName");
    }

    public static RefGuildJobInfo GetGuildJobInfo(int _arg0)
    {
        RefGuildJobInfo _ref = null;
        guildJobInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
