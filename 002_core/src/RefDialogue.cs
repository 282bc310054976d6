using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Dialogue table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefDialogue : RefBase
{
    public int ID;

    public static Dictionary<int, RefDialogue> dialogue = new Dictionary<int, RefDialogue>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }

    public static void GetDialogue(int _arg0)
    {
    }
}
