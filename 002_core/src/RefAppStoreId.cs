using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the AppStoreId table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAppStoreId : RefBase
{
    public int ID;
    public int AppId;

    public static Dictionary<int, RefAppStoreId> appStoreId = new Dictionary<int, RefAppStoreId>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        AppId = GetInt("AppId");
    }

    /// <summary>
    /// The store app id of row _id (0 when there is none).
    /// </summary>
    public static int GetAPPId(int _id)
    {
        RefAppStoreId r = null;
        return appStoreId.TryGetValue(_id, out r) ? r.AppId : 0;
    }
}
