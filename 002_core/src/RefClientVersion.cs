/*
 * Holds client version rows keyed by platform type: the lowest permitted version, the asset
 * version path and the update URL. GetClientVersion reads them from the clientVersion dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端版本
/// </summary>
public class RefClientVersion : RefBase
{
    /// <summary>
    /// 平台类型
    /// </summary>
    public ThirdPlatformAccessType PlatformType;
    /// <summary>
    /// 允许进游戏制作版本， 如果本地版本号小于此数，则弹出下载地址
    /// </summary>
    public string PermitVersion;

    public string AssetVersionPath;

    /// <summary>
    /// 用来下载最新APK或者是到指定官方网站的URl
    /// </summary>
    public string UpdateUrl;

    public override string GetFirstKeyName()
    {
        return "PlatformType";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        PlatformType = (ThirdPlatformAccessType)(int)GetEnum("PlatformType", typeof(ThirdPlatformAccessType));
        PermitVersion = GetString("PermitVersion");
        UpdateUrl = GetString("UpdateUrl");
        // This field is filled from the column named AssetVersion, not AssetVersionPath.
        AssetVersionPath = GetString("AssetVersion");
    }

    public static Dictionary<ThirdPlatformAccessType, RefClientVersion> clientVersion = new Dictionary<ThirdPlatformAccessType, RefClientVersion>();

    public static RefClientVersion GetClientVersion(ThirdPlatformAccessType _platform)
    {
        RefClientVersion ret = null;
        // TryGetValue leaves ret null for an unknown platform, and unlike the other table lookups
        // nothing is logged.
        clientVersion.TryGetValue(_platform, out ret);

        return ret;
    }
}
