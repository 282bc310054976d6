/*
 * Runs the client's startup once as a coroutine: debug object, basic reference data, UI root,
 * sound, local config, an optional server-address fetch, the center-server connection, the version
 * check and local asset initialization. Each stage that waits on asynchronous work polls a flag
 * every frame with yield return null, so the stages run strictly in order. IsInitedOk becomes true
 * only after the last stage.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class EngineLaunch : Singleton<EngineLaunch>
{
	private bool isInited = false;
	public bool IsInitedOk = false;

	public void Init()
	{
		// isInited is set before the coroutine starts, so a second call only logs an error and
		// does not start the sequence again.
		if (isInited)
		{
			Debug.LogError("EngineLaunch Already Inited !!!");
			return;
		}
		isInited = true;
		Launch.Coroutine(Init_CO());
	}

	IEnumerator Init_CO()
	{
		Debug.LogWarning(CommTime.GetNowTimeString() + " EngineLaunch Start ......");
		PluginSingleton<ThirdPlatformMgr>.Instance.Init();

		Debug.Log(CommTime.GetNowTimeString() + " CreateDebug Start");
		CreateDebug();

		while (DebugAsset.LaunchStop)
			yield return null;

		PluginSingleton<RefDataMgr>.Instance.InitBasic();
		Debug.Log(CommTime.GetNowTimeString() + " CreateUI Start");
		CreateUI();
		
		// The steps below show EnterGameWindow, so startup waits until WindowManager reports that
		// it is initialized.
		while (!WindowManager.isInited)
			yield return null;

		Debug.Log(CommTime.GetNowTimeString() + " CreateSound Start");
		CreateSound();
		SoundManager.instance.PlayBgMusic("launch", true);

		InitCfg();

		BaseWindowWrapper<EnterGameWindow>.instance.ShowChecking();

		// The download callback sets this on both success and failure, so the wait below ends
		// either way; without the white-list flag it is set at once.
		bool useFirstUrl = false;
		if (DebugAsset.Use_WhiteList)
		{
			string path = Config.FirstUrl + "?";
			// Appends eleven random digits as a query string, so each request uses a different
			// URL.
			for (int i = 0; i < 11; i++)
				path += UnityEngine.Random.Range(0, 10);
			CoDelegator.Coroutine(WWWDownloadUtilty.Instance.AddDownloadAndWait("firsturl.txt", path, (www, result) => {
				if (result == EResult.Successed && www != null)
				{
					Debug.LogWarning("firstUrlText：" + www.text);
					if (string.IsNullOrEmpty(www.text))
					{
						useFirstUrl = true;
						return;
					}

					// Up to five "||"-separated fields, in order: center IP, center port, session
					// domain name, session port and an update-client URL. Missing trailing fields
					// keep their current values; for example "a||b" sets only Center_IP and
					// Center_PORT.
					string[] text = www.text.Split(new string[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries);
					if (text.Length >= 1)
						Config.Center_IP = text[0];
					if (text.Length >= 2)
						Config.Center_PORT = text[1];
					if (text.Length >= 3)
						Launch.MJSession.domainName = text[2];
					if (text.Length >= 4)
						Launch.MJSession.port = text[3];
					// 为更新客户端配置url列表
					if(text.Length >= 5)
						Singleton<ClientVersionMgr>.Instance.AddUpdateClientUrl(text[4]);
				}
				else
				{
					Debug.LogError("firstUrlText 读取失败");
				}
				useFirstUrl = true;
			}, null));
		}
		else
		{
			useFirstUrl = true;
		}
		while (!useFirstUrl)
			yield return null;

		//openConnection
		EventDelegate.Add(Launch.MJSession.onConnectCallback, Launch.MJSession.EnterGamePackage);
		//断线自动reconnect.
		EventDelegate.Add(Launch.MJSession.onSocketError, Launch.MJSession.Retry, true);
		// The callbacks added above are in place before Connect, so they handle the first
		// connection and its socket errors.
		Launch.MJSession.Connect(Config.Center_IP, Config.Center_PORT);
		// 等到收到 TCP 回包
		while (!Launch.MJSession.isEndPointArrive)
			yield return null;

		// After the end point arrives, the socket-error handlers are removed, so the Retry added
		// above no longer runs on later errors.
		Launch.MJSession.onSocketError.Clear();

		// The client-version reply (ClientVersionMgr) brings the release switches, the asset
		// versions and the download address that the local assets are read with below.
		PluginSingleton<VersionMgr>.Instance.Send_CheckClientVersion();
		while (string.IsNullOrEmpty(Singleton<ClientVersionMgr>.Instance.remoteVersion))
			yield return null;

		CoDelegator.Coroutine(PluginSingleton<LocalAssetMgr>.Instance.Init());
		while (!PluginSingleton<LocalAssetMgr>.Instance.Inited)
			yield return null;

		IsInitedOk = true;
		Debug.LogWarning(CommTime.GetNowTimeString() + " EngineLaunch End !!!");
	}

	private void CreateDebug()
	{
		GameObject asset = Resources.Load("engine/launch/Debug", typeof(GameObject)) as GameObject;
		if (asset)
		{
			GameObject go = Object.Instantiate(asset) as GameObject;
			go.name = "Debug";
		}
	}

	/// <summary>
	/// Builds the UI root only when the scene has none; the manual height of 1080 is set on the
	/// root that WindowManager.uiRoot refers to.
	/// </summary>
	public void CreateUI()
	{
		GameObject asset = Resources.Load("engine/launch/UI Root", typeof(GameObject)) as GameObject;
        GameObject go = GameObject.Find("UI Root");
		if (asset && null == go)
		{
			GameObject gui = Object.Instantiate(asset) as GameObject;
			gui.name = "UI Root";

            UIRoot uiRoot = WindowManager.uiRoot.GetComponent<UIRoot>();
            uiRoot.manualHeight = 1080;
		}
	}

    public void CreateSound()
    {
        GameObject asset = Resources.Load("engine/launch/Sound", typeof(GameObject)) as GameObject;
        GameObject go = GameObject.Find("Sound");
        if (asset && null == go)
        {
            GameObject gui = Object.Instantiate(asset) as GameObject;
            gui.name = "Sound";
        }
    }

	private void CreateAsset()
	{
		GameObject asset = Resources.Load("engine/launch/Asset", typeof(GameObject)) as GameObject;
		if (asset)
		{
			GameObject go = Object.Instantiate(asset) as GameObject;
			go.name = "Asset";
		}
	}

	/// <summary>
	/// Re-applies the release, debug and quality config only when force is set or the stored
	/// "Version" differs from cfg.version, and then saves the new version. The session address and
	/// the default center port are applied on every call.
	/// </summary>
	public void InitCfg(bool force = false)
	{
		Singleton<ClientVersionMgr>.Instance.Init();
        Config cfg = Config.GetConfig("Config");
        string local_ver = LocalSave.GetString("Version");
        string new_ver = cfg.version;

        if (force || local_ver != new_ver)
        {
			// Tells ClientVersionMgr that this run is the first one with the new version.
			Singleton<ClientVersionMgr>.Instance.isNewVersionFirstTime = true;
			Debug.LogWarning("InitCfg, ver:" + new_ver);
            LocalSave.SetString("Version", new_ver);
            
            //apply release sensitive config data.
            Config.ApplyConfig("release");

            //apply cdebug sensitive config data.
            CDebug.ApplyConfig(cfg.cdebugName);

            //apply cquality sensitive config data.
			if (PluginSingleton<QualitySetting>.Instance.IsHighHardware())
            	CQuality.ApplyConfig("CQuality_H");
			else
				CQuality.ApplyConfig("CQuality_N");
        }
        //apply config.
        Launch.MJSession.domainName = cfg.release_tgwIP;
        Launch.MJSession.port = cfg.release_tgwPort;

		if (Config.Center_PORT.Equals(string.Empty))
		{
			Config.Center_PORT = "8000"; //默认端口
		}
	}
}
