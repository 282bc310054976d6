/*
 * Handles the server messages around version checking and login. It registers handlers on the
 * shared protocol dispatcher and compares the configured local client version with the one the
 * server sends. From the server's asset version table it builds the asset update list and a file
 * rename map. Then it either prompts the player to get a new client or continues through
 * dynamic-key signing into the game. Init must run before the server replies arrive, Clear removes
 * the same handlers, and most results go into VersionMgr's shared flags and lists for other code
 * to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2a;
using c2g;
using CrystalNetClient;
using core;
using System.IO;

public class ClientVersionMgr : Singleton<ClientVersionMgr>
{
    /// <summary>
    /// Read only in CheckClientVersion, where true together with doNotCleanCache being false clears
    /// Unity's cache; nothing in this class sets it.
    /// </summary>
    public bool isNewVersionFirstTime = false;
    /// <summary> 本地客户端版本号 </summary>
    public string localVersion = string.Empty;
    /// <summary> 服务器客户端版本号 </summary>
    public string remoteVersion = string.Empty;

    public void Init()
    {
        // Resetting both success flags and the update list means that after Init nothing counts as
        // verified until the client version reply is processed again.
        VersionMgr.Instance.versionSuccess = false;
        VersionMgr.Instance.assetVersionSuccess = false;
        VersionMgr.Instance.needUpdateList.Clear();
        // Each handler is keyed by a pair of numbers; Clear must unregister the same pairs with
        // the same delegates, so any change here needs a matching change there.
        ProtolHandler.Instance.RegisterHandler(1, 2, cbServerVersion, true);
        ProtolHandler.Instance.RegisterHandler(1, 4, OnGetSystemMessage, true);
        ProtolHandler.Instance.RegisterHandler(1, 6, S0106_SendLoginMessage, true);
        ProtolHandler.Instance.RegisterHandler(241, 3, OnGetClientVersion, true);
        ProtolHandler.Instance.RegisterHandler(255, 255, OnReceiveProto, true);
        ProtolHandler.Instance.RegisterHandler(20, 1, GetDynamicKey, true);
        ProtolHandler.Instance.RegisterHandler(20, 2, OnAppSignCheck, true);
    }

    public void Clear()
    {
        ProtolHandler.Instance.UnregisterHandler(1, 2, cbServerVersion);
        ProtolHandler.Instance.UnregisterHandler(1, 4, OnGetSystemMessage);
        ProtolHandler.Instance.UnregisterHandler(1, 6, S0106_SendLoginMessage);
        ProtolHandler.Instance.UnregisterHandler(241, 3, OnGetClientVersion);
        ProtolHandler.Instance.UnregisterHandler(255, 255, OnReceiveProto);
        ProtolHandler.Instance.UnregisterHandler(20, 1, GetDynamicKey);
        ProtolHandler.Instance.UnregisterHandler(20, 2, OnAppSignCheck);
    }

    private void InitClientVersion(string _version,string _assetPath)
    {
        // Starts as true; only a mismatch in the loop below turns it off.
        VersionMgr.Instance.versionSuccess = true;
        localVersion = Config.GetConfig("Config").version;

        // An empty server version is treated as equal to the local one, so the comparison below
        // passes.
        if (string.IsNullOrEmpty(_version))
        {
            remoteVersion = localVersion;
        }
        else
        {
            remoteVersion = _version;
        }

        string[] remoteVers = remoteVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] localVers = localVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0, max = Mathf.Min(3, remoteVers.Length, localVers.Length); i < max; i++)
        {
            // When cancelVersionCheck is set, a mismatch is ignored and the flag stays true.
            if (!remoteVers[i].Equals(localVers[i]) && !VersionMgr.Instance.cancelVersionCheck)
            {
                VersionMgr.Instance.versionSuccess = false;
                Debug.LogError(string.Format("Server ClientVersion not match remote = {0}, local = {1}", remoteVersion, localVersion));
                break;
            }
        }

        // The server's asset path is adopted only when the versions agree; otherwise
        // DebugAsset.Asset_Url keeps its current value.
        if(VersionMgr.Instance.versionSuccess && !string.IsNullOrEmpty(_assetPath))
        {
            DebugAsset.Asset_Url = _assetPath;
        }
    }    

    private void InitAssetVersion(string _version)
    {

        // As with the client flag, this starts true, and an empty table or any entry that still
        // needs downloading sets it false.
        VersionMgr.Instance.assetVersionSuccess = true;
        VersionMgr.Instance.needUpdateList.Clear();
        WWWDownloadUtilty.fileRenameList.Clear();
        VersionMgr.Instance.assetBundleTxtVersion = 0;
        VersionMgr.Instance.serverAssetVersion = _version;

        Dictionary<string, RefAssetVersion> assetVersionList = new Dictionary<string, RefAssetVersion>();
        D2TableMgr.LoadByTable<string, RefAssetVersion>(assetVersionList, D2TableMgr.LoadTableByText("RefAssetVersion", _version, 2, 3));

        // With no entries the method stops here with the flag false, leaving the rename map and
        // update list empty and assetBundleTxtVersion at 0.
        if (assetVersionList.Count <= 0)
        {
            Debug.LogWarning("服务器没有资源版本信息,将进行cdn操作.");
            VersionMgr.Instance.assetVersionSuccess = false;
            return;
        }

        var remoteBasePath = RefAssetVersionMgr.Instance.GetRemoteBasePath();
        foreach (RefAssetVersion refVersion in assetVersionList.Values)
        {
            var fileIndex = refVersion.Path.LastIndexOf(".");
            string fileName = GetFileName(refVersion.Path);
            // The versioned name puts the version before the extension: the path "ui/main.unity3d"
            // with Version 5 gives "main_5.unity3d".
            string newFileName = GetFileNameWithOutEx(refVersion.Path) + "_" + refVersion.Version + refVersion.Path.Substring(fileIndex);

            // Keys are bare file names, so entries with the same name in different folders share
            // one key and the later entry's versioned name wins.
            if (WWWDownloadUtilty.fileRenameList.ContainsKey(fileName))
            {
                WWWDownloadUtilty.fileRenameList[fileName] = newFileName;
            }
            else
            {
                WWWDownloadUtilty.fileRenameList.Add(fileName, newFileName);
            }

            refVersion.SetUrl(remoteBasePath + refVersion.GetPath());
            // Only enabled entries not yet downloaded are queued, using the URL set on the line
            // above.
            if (refVersion.Enable() && !refVersion.IsDownloadedWWW())
            {
                Debug.Log("与服务端资源版本文件版本不匹配,  即将进行CDN操作:" + remoteBasePath + refVersion.Path);
                VersionMgr.Instance.assetVersionSuccess = false;
                VersionMgr.Instance.needUpdateList.Add(refVersion);
            }

            // For each entry whose path starts with "refdata", the version is recorded and the
            // load message is sent; if several match, the last one's version remains.
            if (refVersion.Path.StartsWith("refdata"))
            {
                LocalAssetMgr.version_refdata = refVersion.Version;
                WinMsg.SendMsg(WinMsgType.ProcessLoad_Refdata, new object[0]);
            }      

            // Ends as the highest Version across all entries, starting from the 0 set above.
            VersionMgr.Instance.assetBundleTxtVersion = Mathf.Max(VersionMgr.Instance.assetBundleTxtVersion, refVersion.Version);
        }
    }

    public void cbServerVersion(NetworkPacket _msg)
    {
        c2g.S_ServerVersion.data packetData = _msg.GetPacketData<c2g.S_ServerVersion.data>();
        // The server time is recorded first. A rev of 0 only shows the error message, and the
        // update timer starts in either case.
        VersionMgr.Instance.InitServerTime(packetData);
        if (packetData.rev == 0)
        {
            GameMessage.ShowMessage("VersionError");
        }        
        Launch.inst.InitUpdateTimer();

    }

    void OnGetSystemMessage(NetworkPacket _msg)
    {
        c2g.S_SystemMessage.data packetData = _msg.GetPacketData<c2g.S_SystemMessage.data>();
        // The message key and its argument list come straight from the packet.
        GameMessage.ShowMessage(packetData.key, packetData.messages.ToArray());
    }

    public void S0106_SendLoginMessage(NetworkPacket _msg)
    {
        c2g.S_SendLoginMessage.data packetData = _msg.GetPacketData<c2g.S_SendLoginMessage.data>();
        VersionMgr.Instance.LoginMessage(packetData);
        // The notice opens only when no guide is running. WonderfulActivity is hooked to the
        // notice's close callback so the activity rule appears after the notice is closed;
        // otherwise it is shown at once.
        if (VersionMgr.Instance.notice_AfterGame.HasNotice && Singleton<GameGuideMgr>.Instance.CurGuide == null)
        {
            BaseWindowWrapper<NoticeWindow>.instance.OpenWnd(SysNoticeType.After_Version_Login);
            EventDelegate.Add(BaseWindowWrapper<NoticeWindow>.instance.OnCloseCallBack, WonderfulActivity, true);//打开登录公告后显示精彩活动
        }
        else
        {
            WonderfulActivity();
        }
    }

    private void WonderfulActivity()
    {
        // The rule window appears only outside a guide and when the activity icon's show type is
        // not the entry type.
        if (Singleton<GameGuideMgr>.Instance.CurGuide == null && ActivityMgr.Instance.GetIconShowType(ActivityType.Wonderful_Act) != core.ProtoEnum.IconShowType.eIconShowType_Entry)
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenAndShowRule(GameMessage.GetLang("$ActNotice_Title"), ActivityMgr.Instance.wonderfulContent);
        }
    }

    public void OnGetClientVersion(NetworkPacket _msg)
    {
        // Order matters: InitClientVersion sets this class's localVersion and remoteVersion, which
        // CheckClientVersion then compares, and the effect and SDK setup runs after the checks.
        c2a.R_ClientVersion.data packetData = _msg.GetPacketData<c2a.R_ClientVersion.data>();
        VersionMgr.Instance.localVersion = Config.GetConfig("Config").version;
        VersionMgr.Instance.InitVersionConstant(packetData.versionconstant);
        VersionMgr.Instance.InitAnnouncements(packetData.announcement);
       
        InitClientVersion(packetData.clientVer, packetData.assetPath);


        InitAssetVersion(packetData.assetversion);

        CheckClientVersion();

        LowAutoCloseEffect();

        LowAutoCloseEffect();

        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("37");
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(0);
        if (!VersionMgr.Instance.closeYunvaVoice && PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.YunVa))
        {
            YunVaLogicMgr.Instance.Init();
        }

        if (!VersionMgr.Instance.GetCloseWeRec() && VersionMgr.Instance.supportWeRec)
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("36");             
        }

        // Re-reads the saved close-effect flag even if LowAutoCloseEffect returned early, so
        // localCloseEffect is set when auto closing is off too.
        VersionMgr.Instance.localCloseEffect = LocalSave.GetBool(VersionMgr.Instance.closeEffectKey);
    }

    public void LowAutoCloseEffect()
    {
        // When auto closing is enabled, true is written only for low devices with no saved choice,
        // so a choice the player saved earlier is kept.
        if (!VersionMgr.Instance.openAutoCloseEffect) return;
        if (RefAssetVersionMgr.Instance.IsLow() &&  !LocalSave.HasKey(VersionMgr.Instance.closeEffectKey))
        {
            LocalSave.SetBool(VersionMgr.Instance.closeEffectKey, true);
        }

        VersionMgr.Instance.localCloseEffect = LocalSave.GetBool(VersionMgr.Instance.closeEffectKey);
    }

    void OnReceiveProto(NetworkPacket _msg)
    {
        return;
    }

    public void SendDynamicKey()
    {
        // Starts the signing step of login; the reply is handled by GetDynamicKey.
        Launch.session.Send(make_C1401_GetDynamicKey.Make());
    }

    void GetDynamicKey(NetworkPacket _msg)
    {
        c2g.S_GetDynamicKey.data packetData = _msg.GetPacketData<c2g.S_GetDynamicKey.data>();
        // If the server asks for a signature or a cheat check, the client sends its user data and
        // two SDK config values looked up with the server's keys, and entering the game then waits
        // for OnAppSignCheck; otherwise it enters at once.
        if (packetData.needSign || packetData.needCheatCheck)
        {
            Launch.session.Send(make_C1402_SendAppSign.Make(Singleton<LoginMgr>.Instance.userId, Singleton<LoginMgr>.Instance.userName, PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName(), PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("17_" + packetData.dynamicKey), PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("40_" + packetData.dynamicCheckKey)));
        }
        else
        {
            Singleton<LoginMgr>.Instance.EnterGame();
        }
    }

    void OnAppSignCheck(NetworkPacket _msg)
    {
        c2g.S_SendAppSign.data packetData = _msg.GetPacketData<c2g.S_SendAppSign.data>();
        // 登陆完成
        if (packetData.success)
        {
            Singleton<LoginMgr>.Instance.EnterGame();
        }
    }

    public void Send_CheckProtoVersion()
    {
        Launch.session.Send(make_C0102_ServerVersion.Make());
    }

    public void Send_C0106_SendLoginMessage()
    {
        Launch.session.Send(make_C0106_SendLoginMessage.Make());
    }

    public bool CheckOpenRechargeBuyAny()
    {
        // Only the exact string "1" enables it.
        return (PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("7") == "1");
    }

    public int GetRechargeBuyAnyMax()
    {
        int numberMax = 0;
        // A missing or unparsable value leaves 0, and so does an explicit "0"; both become the
        // default of 10000.
        int.TryParse(PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("8"), out numberMax);
        if (numberMax == 0)
        {
            numberMax = 10000;
        }
        return numberMax;
    }

    public int GetRechargeBuyAnyMin()
    {
        return 10;
    }

    //检测客户端版本
    private void CheckClientVersion()
    {
        if (!VersionMgr.Instance.doNotCleanCache&&isNewVersionFirstTime)
        {
            Caching.CleanCache();
        }
        // This second check runs only when accuratecontrastversion is set, and onlybigversion
        // chooses between the major/minor comparison and the full comparison. A failed result
        // opens a prompt whose confirm action is VersionErrorHanle.
        if (VersionMgr.Instance.accuratecontrastversion)
        {
            bool result = true;
			if(VersionMgr.Instance.onlybigversion)
            {
                result = CheckBigVersion(localVersion,remoteVersion);
            }
            else
            {
                result = AccurateContrastVersion(localVersion, remoteVersion);
            }
            
            if (!result)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CLIENTDOWNLOAD_NOTICE"), VersionErrorHanle, null, false);
            }
        }        
    }

    public void VersionErrorHanle()
    {
        // Quits when no update URL has been set by AddUpdateClientUrl; otherwise opens that URL.
        if (string.IsNullOrEmpty(DebugAsset.UpdateClientUrl))
        {
            Application.Quit();
        }
        else
        {
            Application.OpenURL(DebugAsset.UpdateClientUrl);
        }
    }

    //精确客户端版本
    private bool AccurateContrastVersion(string _localVersion,string _remoteVersion)
    {
        if (_remoteVersion == null)
            return true;
        string[] remoteVers = _remoteVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] localVers = _localVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Unlike InitClientVersion, all the shared parts are compared, not just three, and extra
        // parts on the longer string are ignored, so "1.2" against "1.2.5" passes.
        for (int i = 0, max = Mathf.Min(remoteVers.Length, localVers.Length); i < max; i++)
        {
            if (!remoteVers[i].Equals(localVers[i]))
            {
                return false;
            }
        }
        return true;
    }

    //检测大版本
    private bool CheckBigVersion(string _localVersion, string _remoteVersion)
    {
        //旧的增加了version字段的客户端 如果没有填写远程版本 就不检测
        if (_remoteVersion == null)
            return true;
        string[] remoteVers = _remoteVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] localVers = _localVersion.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);

        int max = Mathf.Min(remoteVers.Length, localVers.Length);
        // With fewer than two parts on either side, the mismatch is logged and the check passes.
        if (max < 2)
        {
            Debug.LogError("长度不匹配:" + _localVersion + "/" + _remoteVersion);
            return true;
        }
        // The first part is compared as a number, then the second part when the first is equal. If
        // parsing fails, TryParse sets the value to 0, not the initial 1.
        string localstr = localVers[0];
        string remotestr = remoteVers[0];
        float localnum = 1;
        float remotenum = 1;
        float localminor = 0;
        float remoteminor = 0;

        float.TryParse(localstr, out localnum);
        float.TryParse(remotestr, out remotenum);
        float.TryParse(localVers[1], out localminor);
        float.TryParse(remoteVers[1], out remoteminor);
        // Examples: local "2.1" against remote "1.9" passes because 2 > 1; "1.3" against "1.4"
        // fails; "1.4.0" against "1.4.7" passes, because only the first two parts are read.
        if (localnum != remotenum)
            return localnum > remotenum;
        return localminor >= remoteminor;        
    }

    public void AddUpdateClientUrl(string _url)
    {
        // Each line has the form "platform$$url". Lines with fewer than two parts are logged and
        // skipped. The first line whose platform matches the current one, ignoring case, sets the
        // trimmed URL, and later lines are ignored; with no match the URL stays as it was.
        string[] optionStrs = _url.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        string curplatform = PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformType().ToString().ToLower();
        for (int i = 0; i < optionStrs.Length; i++ )
        {
            String[] strs = optionStrs[i].Split(new string[1] { "$$" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (strs.Length < 2)
            {
                Debug.LogError(optionStrs[i] + "配置错误");
                continue;
            }
            string platname = strs[0].ToLower();
            string url = strs[1];
            if (curplatform.Equals(platname))
            {
                url = url.Trim();
                DebugAsset.UpdateClientUrl = url;
                break;
            }
        }
    }


    /// <summary>
    /// Thin wrappers over System.IO.Path, used to build the keys and versioned names in the rename
    /// map.
    /// </summary>
    public string GetFileName(string _path)
    {
        return Path.GetFileName(_path);
    }
    public string GetFileNameWithOutEx(string _path)
    { 
        return Path.GetFileNameWithoutExtension(_path);
    }
}
