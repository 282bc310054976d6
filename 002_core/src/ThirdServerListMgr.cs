/*
 * Turns the server list text handed over by the platform SDK into the game's ServerInfo table.
 * Init stores the raw text, GetThirdServerList splits it into records and parses each into a
 * ThirdPlatformServerInfo keyed by server_id, and ConvertAllServerInfo maps each record to a
 * ServerInfo keyed by its numeric id. Parsing is done by hand, splitting on "},", commas and
 * colons, so values containing commas or colons are cut short. InfoConverter also records
 * recommended server ids in enRecommentLast as a side effect.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class ThirdServerListMgr : PluginSingleton<ThirdServerListMgr>
{
    /// <summary>
    /// Each field holds the raw text of the matching key, or null when the key was absent.
    /// </summary>
    public struct ThirdPlatformServerInfo
    {
        public string is_recommend;
        public string server_port;
        public string socket_port;
        public string gateway_domain;
        public string socket_domain;
        public string server_id;
        public string is_active;
        public string server_url;
        public string ip;
        public string gateway_ip;
        public string gateway_port;
        public string name;
        public string status;
    }

    public Dictionary<string, ThirdPlatformServerInfo> thirdServerList = new Dictionary<string, ThirdPlatformServerInfo>();
    /// <summary>
    /// Keyed by the parsed numeric id; ids that do not parse become 0.
    /// </summary>
    public Dictionary<int, ServerInfo> crystalServerList = new Dictionary<int, ServerInfo>();
    /// <summary>
    /// 服务器总列表
    /// </summary>
    public string serverListFromThirdPlatform = string.Empty;
    /// <summary>
    /// Filled only by InfoConverter, with the newest recommended server first; Init does not clear
    /// it.
    /// </summary>
    public List<int> enRecommentLast = new List<int>();

    #region export
    public void Init(string serverList)
    {
        // Order matters: parsing reads this field, and conversion reads the dictionary that
        // parsing fills.
        serverListFromThirdPlatform = serverList;
        GetThirdServerList();
        ConvertAllServerInfo();
    }
    /// <summary>
    /// 如果需要服务器列表请在进入游戏时就参数
    /// </summary>
    public static void CallTheThirdServerList()
    {
        // Only the WesternForIOS and SuperSDKForAndroid types request anything, and the replies to
        // configs 9 and 12 are discarded here.
        if (PluginSingleton<ThirdPlatformMgr>.Instance.thirdPlatformAccessType == ThirdPlatformAccessType.WesternForIOS
            || PluginSingleton<ThirdPlatformMgr>.Instance.thirdPlatformAccessType == ThirdPlatformAccessType.SuperSDKForAndroid)
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("9");
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("12");
        }
    }

    #endregion
    #region private

    /// <summary>
    /// 获取第三方平台服务器列表
    /// </summary>
    void GetThirdServerList()
    {
        thirdServerList.Clear();
        // Record boundaries become '*' in the stored field itself, so after Init the field no
        // longer holds the original text. Any '*' already in the data also splits a record. For
        // example, [{"server_id":"1"},{"server_id":"2"}] splits into [{"server_id":"1" and
        // {"server_id":"2"}].
        serverListFromThirdPlatform = serverListFromThirdPlatform.Replace("}," ,"*");
        string[] serverString = serverListFromThirdPlatform.Split('*');
        for (int i = 0; i < serverString.Length; i++)
        {
            // All square brackets and braces are stripped, including any inside values.
            serverString[i] = serverString[i].Replace("]", string.Empty);
            serverString[i] = serverString[i].Replace("[", string.Empty);
            serverString[i] = serverString[i].Replace("}", string.Empty);
            serverString[i] = serverString[i].Replace("{", string.Empty);
            ThirdPlatformServerInfo info = GetServerInfoFromString(serverString[i]);
            // Records without server_id, and records whose parse failed, are dropped. A repeated
            // server_id makes Add throw, and that exception is not caught here.
            if (string.IsNullOrEmpty(info.server_id) == false)
            {
                thirdServerList.Add(info.server_id, info);
            }
        }
    }

    ThirdPlatformServerInfo GetServerInfoFromString(string data)
    {
        ThirdPlatformServerInfo info = new ThirdPlatformServerInfo();
        try
        {
            info.server_id = null;
            string[] nameValuePairsStringArray = data.Split(',');
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < nameValuePairsStringArray.Length; i++)
            {
                string[] nameValuePair = nameValuePairsStringArray[i].Split(':');
                for (int j = 0; j < nameValuePair.Length; j++)
                {
                    nameValuePair[j] = nameValuePair[j].Replace("\"", string.Empty);
                    nameValuePair[j] = nameValuePair[j].Trim();
                }
                // A fragment without a colon, such as an empty one, throws on index 1, and a key
                // repeated within one record throws in Add. The catch logs it and clears
                // server_id, so the record is dropped.
                d.Add(nameValuePair[0], nameValuePair[1]);
            }
            if (d.ContainsKey("is_recommend"))
            {
                info.is_recommend = d["is_recommend"];
            }
            if (d.ContainsKey("server_port"))
            {
                info.server_port = d["server_port"];
            }
            if (d.ContainsKey("socket_port"))
            {
                // Only the port before the first '|' is kept, e.g. "8001|8002" gives "8001".
                info.socket_port = d["socket_port"].Trim().Split('|')[0].Trim();
            }
            if (d.ContainsKey("gateway_domain"))
            {
                info.gateway_domain = d["gateway_domain"];
            }
            if (d.ContainsKey("socket_domain"))
            {
                info.socket_domain = d["socket_domain"];
            }
            if (d.ContainsKey("server_id"))
            {
                info.server_id = d["server_id"];
            }
            if (d.ContainsKey("is_active"))
            {
                info.is_active = d["is_active"];
            }
            if (d.ContainsKey("server_url"))
            {
                info.server_url = d["server_url"];
            }
            if (d.ContainsKey("ip"))
            {
                info.ip = d["ip"];
            }
            if (d.ContainsKey("gateway_ip"))
            {
                info.gateway_ip = d["gateway_ip"];
            }
            if (d.ContainsKey("gateway_port"))
            {
                info.gateway_port = d["gateway_port"];
            }
            if (d.ContainsKey("name"))
            {
                info.name = d["name"];
            }
            if (d.ContainsKey("status"))
            {
                info.status = d["status"];
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception.Message);
            info.server_id = null;
        }
        return info;
    }

    void ConvertAllServerInfo()
    {
        crystalServerList.Clear();
        ICollection keyCollection = thirdServerList.Keys;
        foreach (string serverId in keyCollection)
        {
            ThirdPlatformServerInfo thirdPlatformserverInfo = new ThirdPlatformServerInfo();
            thirdServerList.TryGetValue(serverId, out thirdPlatformserverInfo);
            ServerInfo info = new ServerInfo();
            info = InfoConverter(thirdPlatformserverInfo);
            // InfoConverter's "<id>服" label is overwritten with an empty string here.
            info.number = string.Empty;
            // Different server_id strings that parse to the same number, such as "7" and "07",
            // keep only the first converted. InfoConverter has already run for the skipped one, so
            // its recommend flag still counts.
            if (crystalServerList.ContainsKey(info.id) == false)
            {
                crystalServerList.Add(info.id, info);
            }
        }
    }

    ServerInfo InfoConverter(ThirdPlatformServerInfo data)
    {
        ServerInfo info = new ServerInfo();
        if (string.IsNullOrEmpty(data.server_id))
        {
            info.id = 0;
        }
        else
        {
            int ret = 0;
            // A non-numeric id leaves ret at 0, because TryParse writes 0 on failure.
            int.TryParse(data.server_id, out ret);
            info.id = ret;
        }
        info.number = info.id.ToString() + "服";
        if (string.IsNullOrEmpty(data.name))
        {
            info.name = string.Empty;
        }
        else
        {
            info.name = data.name;
        }
        if (string.IsNullOrEmpty(data.socket_domain))
        {
            info.ip = string.Empty;
        }
        else
        {
            // The address comes from socket_domain and the port from socket_port; the ip, gateway
            // and server_url fields are not used.
            info.ip = data.socket_domain;
        }
        if (string.IsNullOrEmpty(data.socket_port))
        {
            info.port = string.Empty;
        }
        else
        {
            info.port = data.socket_port;
        }
        if (string.IsNullOrEmpty(data.status))
        {
            info.status = ServerStatus.None;
            info.load = ServerLoadState.None;
        }
        else
        {
            // Codes 1, 3 and 8 give Normal/Red, 2 and 10 give New/Green, and 4 gives
            // ShutDown/None. Any other code gives None/None.
            switch (data.status)
            {
                case "1":
                    info.status = ServerStatus.Normal;
                    info.load = ServerLoadState.Red;
                    break;
                case "2"://新开
                    info.status = ServerStatus.New;
                    info.load = ServerLoadState.Green;
                    break;
                case "3":
                    info.status = ServerStatus.Normal;
                    info.load = ServerLoadState.Red;
                    break;
                case "4"://关闭
                    info.status = ServerStatus.ShutDown;
                    info.load = ServerLoadState.None;
                    break;
                case "8"://爆满
                    info.status = ServerStatus.Normal;
                    info.load = ServerLoadState.Red;
                    break;
                case "10"://预约中
                    info.status = ServerStatus.New;
                    info.load = ServerLoadState.Green;
                    break;
                default:
                    info.status = ServerStatus.None;
                    info.load = ServerLoadState.None;
                    break;
            }
        }
        if (string.IsNullOrEmpty(data.is_recommend))
        {

        }
        else
        {
            int isRecommend = 0;
            int.TryParse(data.is_recommend, out isRecommend);
            // Only a value that parses to exactly 1 counts. Inserting at index 0 puts later
            // recommended servers ahead of earlier ones.
            if (isRecommend == 1)
            {
                enRecommentLast.Insert(0, info.id);
            }
        }

        return info;
    }

    #endregion
}
