/*
 * Loads named CQuality assets from Resources/Config once and caches them by name, then copies
 * their two force flags onto DebugWindow; when no name is given, the hardware check picks one of
 * two preset names.
 */
using UnityEngine;
using System.Collections.Generic;

public class CQuality : ScriptableObject
{
    public bool force_nd;
    public bool force_hd;

    /// <summary>
    /// Shared by all callers, so each name is loaded at most once, and whatever Resources.Load
    /// returned for it, null included, is kept.
    /// </summary>
    static Dictionary<string, CQuality> configs = new Dictionary<string, CQuality>();
    public static CQuality GetConfig(string name)
    {
        CQuality value = null;
        if (!configs.TryGetValue(name, out value))
        {
            value = Resources.Load("Config/"+name) as CQuality;
            configs.Add(name, value);
        }
        return value;
    }

    public static void ApplyConfig(string name = "")
    {
        // The default argument means no name was passed, so the hardware tier chooses the preset.
        if(string.Empty == name)
        {
            if (PluginSingleton<QualitySetting>.Instance.IsHighHardware())
            {
                name = "CDebug_H";
            }
            else
            {
                name = "CDebug_N";
            }
        }

        var toc = GetConfig(name);
        DebugWindow.Force_ND = toc.force_nd;
        DebugWindow.Force_HD = toc.force_hd;
    }
}
