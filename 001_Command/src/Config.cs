using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start settings, read from the text asset Config/&lt;name&gt; (a Key/Value table): the version, the
/// debug settings to apply, and the server addresses of each setting set ("release", "dev").
/// The center server address that ApplyConfig picks is kept in LocalSave, so it lasts until the
/// next version applies it again; an empty value means not set.
/// </summary>
public class Config : ScriptableObject
{
    public string version;
    public string cdebugName;
    public string firstUrl;
    public string release_centerIP;
    public string release_centerPort;
    public string release_tgwIP;
    public string release_tgwPort;
    public string dev_serverIP;

    static Dictionary<string, Config> configs = new Dictionary<string, Config>();

    //中心服务器地址
    public static string Center_IP
    {
        get { return LocalSave.GetString("Center_IP"); }
        set { LocalSave.SetString("Center_IP", value); }
    }

    //中心服务器端口
    public static string Center_PORT
    {
        get { return LocalSave.GetString("Center_PORT"); }
        set { LocalSave.SetString("Center_PORT", value); }
    }

    //白名单地址(中心服务器地址的下载地址)
    public static string FirstUrl
    {
        get { return GetConfig("Config").firstUrl; }
    }

    public static Config GetConfig(string name)
    {
        Config value = null;
        if (!configs.TryGetValue(name, out value))
        {
            value = ScriptableObject.CreateInstance<Config>();
            value.name = name;
            TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
            if (asset == null)
            {
                Debug.LogError("Config not found: Config/" + name);
            }
            else
            {
                Dictionary<string, string> kv = ReadKeyValues(asset.text);
                value.version = Read(kv, "version");
                value.cdebugName = Read(kv, "cdebugName");
                value.firstUrl = Read(kv, "firstUrl");
                value.release_centerIP = Read(kv, "release_centerIP");
                value.release_centerPort = Read(kv, "release_centerPort");
                value.release_tgwIP = Read(kv, "release_tgwIP");
                value.release_tgwPort = Read(kv, "release_tgwPort");
                value.dev_serverIP = Read(kv, "dev_serverIP");
            }
            configs.Add(name, value);
        }
        return value;
    }

    /// <summary>
    /// Puts the center server address of the named setting set ("release" or "dev") into effect.
    /// </summary>
    public static void ApplyConfig(string name)
    {
        Config cfg = GetConfig("Config");
        if (name == "dev")
        {
            Center_IP = cfg.dev_serverIP;
            Center_PORT = cfg.release_centerPort;
        }
        else
        {
            Center_IP = cfg.release_centerIP;
            Center_PORT = cfg.release_centerPort;
        }
    }

    // Key/Value table as D2TableMgr reads it: one setting a row.
    public static Dictionary<string, string> ReadKeyValues(string text)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (Dictionary<string, string> row in D2TableMgr.LoadTableByText("Config", text).Values)
        {
            string key, val;
            if (row.TryGetValue("Key", out key) && row.TryGetValue("Value", out val))
                result[key] = val;
        }
        return result;
    }

    static string Read(Dictionary<string, string> kv, string key)
    {
        string v;
        return kv.TryGetValue(key, out v) ? v : string.Empty;
    }
}
