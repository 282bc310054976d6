using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the TreasureHunt table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefTreasureHunt : RefBase
{
    public int ID;
    public int ShowItemID;
    public string Title;
    public List<int> ItemIDList;
    public List<int> ItemCountList;
    public bool UseClick;

    public static Dictionary<int, RefTreasureHunt> treasurehunt = new Dictionary<int, RefTreasureHunt>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        ShowItemID = GetInt("ShowItemID");
        Title = GetString("Title");
        ItemIDList = GetList<int>("ItemIDList", typeof(int));
        ItemCountList = GetList<int>("ItemCountList", typeof(int));
        UseClick = GetBool("UseClick");
    }
}
