/*
 * Builds the table of asset bundle versions, keyed by path, that downloads and AssetBundleMgr
 * read. WaitInit optionally loads the manifest shipped in StreamingAssets, then
 * InitRemoteVersionInfo fetches the remote manifest from the current mirror, rotating through the
 * mirrors on failure and finally offering a retry prompt. WaitInit yields until Inited is set.
 * Each merge starts from the installed entries, lets higher remote versions replace them, and
 * regroups everything by priority.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class RefAssetVersionMgr : PluginSingleton<RefAssetVersionMgr>
{
    /// <summary>
    /// Merged table keyed by path: installed entries overlaid by newer remote ones.
    /// </summary>
    public Dictionary<string, RefAssetVersion> assetVersions = new Dictionary<string, RefAssetVersion>();
    public Dictionary<string, RefAssetVersion> instalAssetVersions = new Dictionary<string, RefAssetVersion>();
    /// <summary>
    /// Set by RefreshAssetVersionByPriority to the largest priority seen, never below 0;
    /// priorityVersions is rebuilt there from assetVersions.
    /// </summary>
    public int MaxPriority = 0;
    public Dictionary<int, Dictionary<string, RefAssetVersion>> priorityVersions = new Dictionary<int, Dictionary<string, RefAssetVersion>>();  //<优先级， <路径，资源> >

    public bool Inited = false;
    List<string> _cdnList = new List<string>();
    string _cdnUrl = null;
    int _cdnIndex = 0;
    bool _isUsedAllCdn = false;

    public RefAssetVersionMgr()
    {

    }
    
    void GetCdnList(string cdnStrings)
    {
        // Splits on '||' and trims each piece, appending to _cdnList: 'A || B' gives ['A', 'B'],
        // and an empty string gives one empty entry. Parsing stops at an empty piece followed by
        // another separator, so 'A||||B' yields only 'A' and a string starting with '||' yields
        // nothing.
        int startIndex = 0;
        int tempIndex = 0;
        while (startIndex != -1)
        {
            startIndex = cdnStrings.IndexOf("||", startIndex);
            if (startIndex == tempIndex)
                break;

            string temp = "";
            if (startIndex != -1)
            {
                temp = cdnStrings.Substring(tempIndex, startIndex - tempIndex);
            }
            else
            {
                temp = cdnStrings.Substring(tempIndex, cdnStrings.Length - tempIndex);
                temp = temp.Trim();
                _cdnList.Add(temp);

                break;
            }
            temp = temp.Trim();
            _cdnList.Add(temp);
            startIndex += 2;
            tempIndex = startIndex;
        }
    }

    /// <summary>
    /// 1000 marks the RAM size as not yet read. It is shared by GetPlatFormName and IsLow, and a
    /// failed or empty read leaves it at 1000, which counts as high-end. A device reporting exactly
    /// 1000 is queried again on each call.
    /// </summary>
    static int ramMB = 1000;
    public static string GetPlatFormName()
    {
        string result = string.Empty;

        result = "android";

        #region 低端设备处理
        // Devices with 800 or less get the 'androidnd' folder only when useNDResource is on; every
        // other case uses 'android'.
        if (PluginSingleton<VersionMgr>.Instance.useNDResource)
        {

            string maxRam = string.Empty;
            if (ramMB == 1000)
            {
                maxRam = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("22");
                Debug.Log("--------------maxRam" + maxRam);

                if (!string.IsNullOrEmpty(maxRam))
                {
                    int parsedRam;
                    if (!int.TryParse(maxRam, out parsedRam))
                    {
                        Debug.LogError("获取当前最大内存失败");
                    }
                    else
                    {
                        ramMB = parsedRam;
                    }
                }
            }


            if (ramMB <= 800)
            {
                result = "androidnd";
            }
        }
        #endregion

        return result;
    }

    //android独有
    //运行时
    //>800为高端机，<=800为低端机
    public bool IsLow()
    {
        if (ramMB == 1000)
        {
            string maxRam = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("22");
            Debug.Log("--------------maxRam"+ maxRam);

            if (!string.IsNullOrEmpty(maxRam))
            {
                int parsedRam;
                if (!int.TryParse(maxRam, out parsedRam))
                {
                    Debug.LogError("获取当前最大内存失败");
                }
                else
                {
                    ramMB = parsedRam;
                }
            }
        }

    

        if (ramMB <= 800)
        {
            return true;
        }
        if (!PluginSingleton<QualitySetting>.Instance.IsHighHardware())
        {
            return true;
        }
        return false;
    }

    public string GetRemoteBasePath()
    {
        // The mirror list is parsed lazily, and again once the version reply names other mirrors
        // (the debug overlay asks from the first frame); an empty Asset_Url still yields one entry.
        if (_cdnList.Count == 0 || _cdnUrl != DebugAsset.Asset_Url)
        {
            _cdnList.Clear();
            _cdnIndex = 0;
            _cdnUrl = DebugAsset.Asset_Url;
            GetCdnList(_cdnUrl);
        }
        // Example: with mirror 'X/' selected on a high-end device, the base is 'X/android/'.
        string basePath = _cdnList[_cdnIndex] + GetPlatFormName() + "/";
        return basePath;
    }

    public void SetNextCdn()
    {
        // Advancing past the last mirror wraps to the first and sets _isUsedAllCdn. Nothing in
        // this class clears it, so later failures go straight to the retry prompt. With three
        // mirrors, each is tried once before the prompt appears.
        _cdnIndex += 1;
        if (_cdnIndex >= _cdnList.Count)
        {
            _cdnIndex = 0;
            _isUsedAllCdn = true;
        } 

    }

    public string GetInstallAssetPath()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
            return UnityEngine.Application.streamingAssetsPath + "/InstallAssetBundle/" + GetPlatFormName() + "/";
        else
            return "file://" + UnityEngine.Application.streamingAssetsPath + "/InstallAssetBundle/" + GetPlatFormName() + "/";
    }

    #region main func

    public IEnumerator WaitInit(bool force = false)       //用于加载安装资源
    {
        Debug.LogWarning(CommTime.GetNowTimeString() + " RefAssetVersionMgr WaitInit");

        Inited = false;

        bool exist = true;
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else
        {
           // File.Exists needs a plain path, so the prefix is stripped; on Android the check is
           // skipped and the manifest is assumed present.
           exist = System.IO.File.Exists(GetInstallAssetPath().Substring("file://".Length) + "assetversion.txt");
        }

        if (DebugAsset.Use_InstalAsset && exist)
        {
            string localData = GetInstallAssetPath() + "assetversion.txt";

            CoDelegator.Coroutine(WWWDownloadUtilty.Instance.AddDownloadAndWait("assetversion.txt", localData
                , (_www, _result) =>
                {
                    if (_result == EResult.Success && null != _www)
                    {
                        string assetInfo = _www.text;
                        InitInstal(assetInfo);
                    }
                    else
                    {
                        Debug.LogError("Use_InstalAsset， 版本文件 加载失败");
                    }

                    // The installed and remote manifests share the short key 'assetversion.txt',
                    // so it is cleared before the remote stage starts; the remote stage follows
                    // whether or not the installed manifest loaded.
                    WWWDownloadUtilty.Instance.ClearByShortUrl("assetversion.txt");
                    CoDelegator.Coroutine(InitRemoteVersionInfo());
                }));
        }
        else
        {
            Debug.LogWarning("Not Use_InstalAsset");
            CoDelegator.Coroutine(InitRemoteVersionInfo());
        }

        while (!Inited)
        {
            yield return null;
        }

        Debug.LogWarning(CommTime.GetNowTimeString() + " RefAssetVersionMgr WaitInit Inited");
    }

    IEnumerator InitRemoteVersionInfo()       //用于加载更新资源
    {
        // The opening yield defers the body by a frame, so a restart started from inside the
        // download callback below does not begin its download before that callback clears the
        // shared 'assetversion.txt' entry.
        yield return null;

        Debug.LogWarning(CommTime.GetNowTimeString() + " InitRemoteVersionInfo Start");

        if (!DebugAsset.Use_DownloadAsset)
        {
            Debug.LogWarning("Not Use_DownloadAsset");
            Inited = true;
            yield break;
        }

        if (PluginSingleton<VersionMgr>.Instance.assetVersionSuccess)
        {
            Debug.LogWarning("服务端和本地资源版本号完全匹配.");
            // When VersionMgr already holds matching manifest text, it is merged without a
            // download, and Inited is set whatever ReAdd returns.
            ReAdd(PluginSingleton<VersionMgr>.Instance.serverAssetVersion);
            Inited = true;
            yield break;
        }

        string url;
        if(PluginSingleton<VersionMgr>.Instance.assetBundleTxtVersion == 0)
        {
            url = GetRemoteBasePath() + "assetversion.txt";
        }else{
            url = GetRemoteBasePath() + "assetversion_" + PluginSingleton<VersionMgr>.Instance.assetBundleTxtVersion + ".txt";
        }
         
        yield return CoDelegator.Coroutine(WWWDownloadUtilty.Instance.AddDownloadAndWait("assetversion.txt", url
           , (_www, _result) =>
           {
               // '$resTxtfail' is shown when the download itself failed, and '$resfail' when the
               // manifest arrived but ReAdd rejected it.
               string failMessage = "$resTxtfail";

               if (_result == EResult.Success && null != _www)
               {
                   failMessage = "$resfail";

                   string assetInfo = _www.text;

                   if (ReAdd(assetInfo))
                   {
                       Inited = true;
                       WWWDownloadUtilty.Instance.ClearByShortUrl("assetversion.txt");
                       Debug.LogWarning(CommTime.GetNowTimeString() + " InitRemoteVersionInfo End");
                       return;
                   }
               }

               // Each failure moves to the next mirror and restarts this coroutine, which builds
               // url again from the new base; once every mirror has been tried, only the prompt's
               // retry action restarts it.
               SetNextCdn();
               if(!_isUsedAllCdn)
               {
                   Debug.LogError(url + "失败启动备份cdn" + GetRemoteBasePath() + "下载尝试");
                   CoDelegator.Coroutine(InitRemoteVersionInfo());
               }
               else
               {
                   Debug.LogError(url + "失败已尝所有备选cdn");
                   Session.ShowTooltip2(GameMessage.GetLang(failMessage), string.Empty, "$retry"
                       , null, () =>
                       {
                           CoDelegator.Coroutine(InitRemoteVersionInfo());
                       }, false);
               }

               WWWDownloadUtilty.Instance.ClearByShortUrl("assetversion.txt");
           }));
    }

    #endregion

    #region private func

    void InitInstal(string assetInfo)
    {
        Debug.LogWarning("RefAssetVersionMgr InitInstal");

        if (assetInfo == null || string.Empty.Equals(assetInfo))
        {
            Debug.LogError("RefAssetVersionMgr Init Failed");
            return;
        }

        instalAssetVersions.Clear();

        Dictionary<string, Dictionary<string, string>> table = D2TableMgr.LoadTableByText("RefAssetVersion", assetInfo);

        D2TableMgr.LoadByTable(instalAssetVersions, table);

        string filePath = GetInstallAssetPath();

        foreach (string key in instalAssetVersions.Keys)
        {
            RefAssetVersion rav = instalAssetVersions[key];
            // Installed entries point into StreamingAssets and are flagged as coming from the
            // install.
            rav.SetUrl(filePath + rav.GetPath());

            rav.SetFromInstal(true);
        }

        InitByInstal();

        RefreshAssetVersionByPriority();

        Debug.Log(string.Format("After InitInstal, cnt: {0}, maxPriority: {1}", assetVersions.Count, MaxPriority));
    }

    void InitByInstal()
    {
        // Resets assetVersions to the installed entries, re-keyed by path. ReAdd calls this first,
        // so each remote merge starts from the install rather than stacking on an earlier remote
        // result. Two installed entries with the same path make Add throw.
        MaxPriority = 0;

        assetVersions.Clear();

        foreach (string key in instalAssetVersions.Keys)
        {
            RefAssetVersion rav = instalAssetVersions[key];
            assetVersions.Add(rav.GetPath(), rav);
        }
    }

    bool ReAdd(string assetInfo)
    {
        Debug.LogWarning("RefAssetVersionMgr ReAdd");

        // Empty text counts as success and changes nothing, so InitRemoteVersionInfo sets Inited
        // with the previous tables.
        if (assetInfo == null || string.Empty.Equals(assetInfo))
        {
            Debug.LogError("RefAssetVersionMgr Add Failed");
            return true;
        }

        Dictionary<string, Dictionary<string, string>> table = D2TableMgr.LoadTableByText("RefAssetVersion", assetInfo);

        Dictionary<string, RefAssetVersion> remoteAssetVersions = new Dictionary<string, RefAssetVersion>();

        D2TableMgr.LoadByTable(remoteAssetVersions, table);

        InitByInstal();

        string remoteUrl = GetRemoteBasePath();

        foreach (string key in remoteAssetVersions.Keys)
        {
            RefAssetVersion rav = remoteAssetVersions[key];
            rav.SetUrl(remoteUrl + rav.GetPath());

            RefAssetVersion temp = null;

            // Example: installed 'ui/a' at version 3 is replaced by remote version 5, which points
            // at the mirror; a remote version 2 is logged and version 3 stays; an equal version
            // keeps the installed copy.
            if (assetVersions.TryGetValue(rav.GetPath(), out temp))
            {
                if (rav.Version > temp.Version)
                {
                    assetVersions[rav.GetPath()] = rav;
                }

                if (rav.Version < temp.Version)
                {
                    Debug.LogError(rav.GetPath() + "版本号："+ rav.Version+ "不符要求:" + temp.Version);
                }         
            }
            else
            {
                assetVersions.Add(rav.GetPath(), rav);
            }
        }

        // Every path in needUpdateList must be present at no less than its required version, or
        // the manifest is rejected; a rejection leaves assetVersions merged while priorityVersions
        // keeps its earlier grouping.
        for (int i = 0; i < PluginSingleton<VersionMgr>.Instance.needUpdateList.Count; i++)
        {
            var temp = PluginSingleton<VersionMgr>.Instance.needUpdateList[i];
            RefAssetVersion rv = null;

            if (assetVersions.TryGetValue(temp.GetPath(), out rv))
            {
                if (rv.Version < temp.Version)
                {
                    Debug.LogError(rv.GetPath() + "当前需要" + temp.Version);
                    return false;
                }
            }
            else
            {
                Debug.LogError(temp.GetUrl() + "取不到需要的文件：" + temp.GetPath());
                return false;
            }
        }

        RefreshAssetVersionByPriority();

        Debug.Log(string.Format("RefAssetVersionMgr, cnt: {0}, maxPriority: {1}", assetVersions.Count, MaxPriority));
        return true;
    }

    void RefreshAssetVersionByPriority()
    {
        // Groups every merged entry by Priority; a priority of 0 or below still gets a group but
        // never raises MaxPriority above 0.
        MaxPriority = 0;

        priorityVersions.Clear();
        foreach (RefAssetVersion rav in assetVersions.Values)
        {
            Dictionary<string, RefAssetVersion> rs = null;
            if (!priorityVersions.TryGetValue(rav.Priority, out rs))
            {
                rs = new Dictionary<string, RefAssetVersion>();
                priorityVersions.Add(rav.Priority, rs);
            }

            if (!rs.ContainsKey(rav.GetPath()))
            {
                rs.Add(rav.GetPath(), rav);
            }

            if (rav.Priority > MaxPriority)
            {
                MaxPriority = rav.Priority;
            }
        }
    }

    public List<RefAssetVersion> FilterToPriority(int cur)
    {
        List<RefAssetVersion> rs = new List<RefAssetVersion>();

        // Collects levels 1 through cur in ascending order, so cur 2 returns priority 1 entries,
        // then priority 2 entries. Groups at 0 or below are never included, and a cur below 1
        // returns an empty list.
        for (int i = 1; i <= cur; i++)
        {
            Dictionary<string, RefAssetVersion> tempRs = null;
            if (priorityVersions.TryGetValue(i, out tempRs))
            {
                rs.AddRange(tempRs.Values);
            }
        }
        return rs;
    }

    public List<RefAssetVersion> GetPriorityList(int cur)
    {
        List<RefAssetVersion> rs = new List<RefAssetVersion>();
        Dictionary<string, RefAssetVersion> tempRs = null;
        // Only the exact level is returned; a level with no entries gives an empty list, not null.
        if (priorityVersions.TryGetValue(cur, out tempRs))
        {
            rs.AddRange(tempRs.Values);
        }
        return rs;
    }

    #endregion
}
