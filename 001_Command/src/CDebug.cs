/*
 * Turns a named text asset into a cached set of debug switches and pushes them into DebugAsset's
 * flags. GetConfig loads and parses Config/<name> only on the first request for that name, and
 * later calls return the stored instance from the static dictionary. ApplyConfig goes through
 * GetConfig, so the asset is parsed at most once per name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug settings set, read from the text asset Config/&lt;name&gt; (a Key/Value table, e.g.
/// CDebug_N); ApplyConfig copies its switches into DebugAsset.
/// </summary>
public class CDebug : ScriptableObject
{
    public bool launchStop;
    public bool use_WhiteList;
    public bool use_InstalAsset;
    public bool use_DownloadAsset;
    public bool uiPrb_Local;

    static Dictionary<string, CDebug> configs = new Dictionary<string, CDebug>();

    public static CDebug GetConfig(string name)
    {
        CDebug value = null;
        // A cache hit returns whatever was stored, even a null, so Resources.Load runs only once
        // for each name for the whole session.
        if (!configs.TryGetValue(name, out value))
        {
            TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
            if (asset != null)
            {
                value = ScriptableObject.CreateInstance<CDebug>();
                value.name = name;
                Dictionary<string, string> kv = Config.ReadKeyValues(asset.text);
                value.launchStop = IsOn(kv, "LaunchStop");
                value.use_WhiteList = IsOn(kv, "Use_WhiteList");
                value.use_InstalAsset = IsOn(kv, "Use_InstalAsset");
                value.use_DownloadAsset = IsOn(kv, "Use_DownloadAsset");
                value.uiPrb_Local = IsOn(kv, "UIPrb_Local");
            }
            // A missing asset is cached as null, as CQuality does.
            configs.Add(name, value);
        }
        return value;
    }

    public static void ApplyConfig(string name)
    {
        CDebug cfg = GetConfig(name);
        // A missing asset logs an error on every call and leaves all five DebugAsset flags as they
        // were.
        if (cfg == null)
        {
            Debug.LogError("CDebug config not found: Config/" + name);
            return;
        }
        DebugAsset.LaunchStop = cfg.launchStop;
        DebugAsset.Use_WhiteList = cfg.use_WhiteList;
        DebugAsset.Use_InstalAsset = cfg.use_InstalAsset;
        DebugAsset.Use_DownloadAsset = cfg.use_DownloadAsset;
        DebugAsset.UIPrb_Local = cfg.uiPrb_Local;
    }

    static bool IsOn(Dictionary<string, string> kv, string key)
    {
        string v;
        // A switch is on only when its key is present and its value is exactly "1" or "true" in
        // any letter case; a missing key, "yes", "0" or " 1" with a space all give false.
        return kv.TryGetValue(key, out v) && (v == "1" || string.Compare(v, "true", true) == 0);
    }
}
