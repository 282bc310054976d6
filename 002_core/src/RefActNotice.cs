using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ActNotice table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefActNotice : RefBase
{
    public int ID;
    public string act_ID;
    public string pic_url;
    public string key;

    public static Dictionary<int, RefActNotice> actNotice = new Dictionary<int, RefActNotice>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        act_ID = GetString("act_ID");
        pic_url = GetString("pic_url");
        key = GetString("key");
    }
}
