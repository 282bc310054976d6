using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RandomLoadingTips table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRandomLoadingTips : RefBase
{
    public int ID;
    public string Tips;

    public static Dictionary<int, RefRandomLoadingTips> randomLoadingTips = new Dictionary<int, RefRandomLoadingTips>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Tips = GetString("Tips");
    }

    /// <summary>
    /// A row picked at random (null when the table is empty).
    /// </summary>
    public static RefRandomLoadingTips RandomTips()
    {
        if (randomLoadingTips.Count == 0)
            return null;
        List<RefRandomLoadingTips> rows = new List<RefRandomLoadingTips>(randomLoadingTips.Values);
        return rows[UnityEngine.Random.Range(0, rows.Count)];
    }

    /// <summary>
    /// The language id of the tip.
    /// </summary>
    public string GetTips()
    {
        return Tips;
    }
}
