using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the HelpSystem table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefHelpSystem : RefBase
{
    public int ID;
    public string Title;
    public string isLable;
    public string Content;

    public static Dictionary<int, RefHelpSystem> helpsystem = new Dictionary<int, RefHelpSystem>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Title = GetString("Title");
        isLable = GetString("isLable");
        Content = GetString("Content");
    }
}
