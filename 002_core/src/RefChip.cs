using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Chip table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefChip : RefBase
{
    public int ID;

    public static Dictionary<int, RefChip> chip = new Dictionary<int, RefChip>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
    }
}
