using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the DownloadTip table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefDownloadTip : RefBase
{
    public int ID;
    public string Tip;

    public static Dictionary<int, RefDownloadTip> downloadTip = new Dictionary<int, RefDownloadTip>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Tip = GetString("Tip");
    }

    /// <summary>
    /// A row picked at random (null when the table is empty).
    /// </summary>
    public static RefDownloadTip RandomTips()
    {
        if (downloadTip.Count == 0)
            return null;
        List<RefDownloadTip> rows = new List<RefDownloadTip>(downloadTip.Values);
        return rows[UnityEngine.Random.Range(0, rows.Count)];
    }
}
