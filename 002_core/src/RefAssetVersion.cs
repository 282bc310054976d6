using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the AssetVersion table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefAssetVersion : RefBase
{
    public int ID;
    public int Size;
    public string Path;
    public int Version;
    public bool DelayDown;
    public int Priority;

    public static Dictionary<int, RefAssetVersion> assetVersion = new Dictionary<int, RefAssetVersion>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Size = GetInt("Size");
        Path = GetString("Path");
        Version = GetInt("Version");
        DelayDown = GetBool("DelayDown");
        Priority = GetInt("Priority");
    }

    public string GetPath()
    {
        return string.Empty;
    }

    public string GetUrl()
    {
        return string.Empty;
    }

    public void SetUrl(int _arg0)
    {
    }

    public bool Enable()
    {
        return false;
    }

    public bool IsDownloadedWWW()
    {
        return false;
    }

    public void SetFromInstal(bool _arg0)
    {
    }
}
