using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildStrongHold table, keyed by ID: a stronghold of the guild war map, its name,
/// icons and place on the map, and the levels fought to raid it (held by a guild) or to take it
/// (empty); the static dictionary holds every row.
/// </summary>
public class RefGuildStrongHold : RefBase
{
    public int ID;
    public string Name;
    public string Icon;
    public string UnderIcon;
    public float XPos;
    public float YPos;
    public int PlunderLevelID;
    public int EmptyLevelID;

    public static Dictionary<int, RefGuildStrongHold> strongHold = new Dictionary<int, RefGuildStrongHold>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Name = GetString("Name");
        Icon = GetString("Icon");
        UnderIcon = GetString("UnderIcon");
        XPos = GetFloat("XPos");
        YPos = GetFloat("YPos");
        PlunderLevelID = GetInt("PlunderLevelID");
        EmptyLevelID = GetInt("EmptyLevelID");
    }

    public static RefGuildStrongHold GetRef(int _id)
    {
        RefGuildStrongHold _ref = null;
        strongHold.TryGetValue(_id, out _ref);
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }
}
