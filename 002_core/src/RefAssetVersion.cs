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

    private string url = string.Empty;
    private bool fromInstal = false;

    /// <summary>
    /// The asset's path relative to the asset root, e.g. "ui/main.unity3d"; the key of the entry in
    /// RefAssetVersionMgr.assetVersions and the short url of its download.
    /// </summary>
    public string GetPath()
    {
        return Path;
    }

    /// <summary>
    /// Where the asset is loaded from: the install folder or a download mirror.
    /// </summary>
    public string GetUrl()
    {
        return url;
    }

    public void SetUrl(string _url)
    {
        url = _url;
    }

    /// <summary>
    /// Whether the row names an asset at all (rows with an empty path are ignored).
    /// </summary>
    public bool Enable()
    {
        return !string.IsNullOrEmpty(Path);
    }

    /// <summary>
    /// Whether the asset is already here: shipped with the install, downloaded in this run, or
    /// this version of it kept in the download cache from an earlier run.
    /// </summary>
    public bool IsDownloadedWWW()
    {
        if (fromInstal)
            return true;
        if (WWWDownloadUtilty.Instance != null && WWWDownloadUtilty.Instance.GetCachedWWW(GetPath()) != null)
            return true;
        return !string.IsNullOrEmpty(url) && Caching.IsVersionCached(url, Version);
    }

    public void SetFromInstal(bool _fromInstal)
    {
        fromInstal = _fromInstal;
    }
}
