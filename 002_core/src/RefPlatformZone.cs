using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the PlatformZone table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefPlatformZone : RefBase
{
    public int ID;
    public string Zone;
    public string Url;

    public static Dictionary<int, RefPlatformZone> platformZone = new Dictionary<int, RefPlatformZone>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Zone = GetString("Zone");
        Url = GetString("Url");
    }

    public static RefPlatformZone GetPlatformZone(ThirdPlatformAccessType _arg0)
    {
        RefPlatformZone _ref = null;
        platformZone.TryGetValue((int)_arg0, out _ref);
        return _ref;
    }
}
