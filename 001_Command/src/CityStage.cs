/*
 * Runs the city stage. Awake registers a handler for client-version replies and starts a repeating
 * timer. Each timer tick asks the server for the client version and the DB constants, and
 * OnDestroy unregisters the handler. After the base pre-run, the pre-run loads several windows one
 * frame apart, invokes OnStartCity and closes the entry window. If a version reply carries an
 * asset version that differs from VersionMgr's stored one, a prompt appears whose callback exits
 * the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityStage : Stage
{
    public static CityStage inst = null;
    /// <summary>
    /// Invoked without a null check at the end of the pre-run, so it needs a subscriber by then.
    /// </summary>
    public static Action OnStartCity;
    protected override void Awake()
    {
        mgDebug.Assert(inst == null, string.Empty);
        if (inst != null) return;
        base.Awake();

        inst = this;
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 3, new ProtolHandler.NetMessageHandler(OnGetClientVersion), true);
        // CheckAssetTime is both the first delay and the repeat interval.
        InvokeRepeating("RepeatCheckAssetVersion", PluginSingleton<GeneralDefine>.Instance.CheckAssetTime, PluginSingleton<GeneralDefine>.Instance.CheckAssetTime);
    }
    protected void Update()
    {
        base.Update();
    }

    private void RepeatCheckAssetVersion()
    {
        PluginSingleton<VersionMgr>.Instance.Send_CheckClientVersion();
        Singleton<ServerConstMgr>.Instance.Send_QueryDBConst();
    }

    protected override IEnumerator OnPreRun()
    {
        // Steps the base enumerator by hand and yields each of its values, so the base pre-run
        // runs to the end inside this coroutine.
        IEnumerator basePreRun = base.OnPreRun();
        while (basePreRun.MoveNext()) yield return basePreRun.Current;
        // Each window request is followed by a yield, so only one is requested per frame.
        WindowManager.Instance.GetWindow("RiskLevelsWindow");
        yield return null;
        // The extra windows are requested only when the delayed-download list is empty.
        if(PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count==0)
        {
            WindowManager.Instance.GetWindow("ActivityWindow");
            yield return null;
            WindowManager.Instance.GetWindow("ChallengeWindow");
            yield return null;
            WindowManager.Instance.GetWindow("CardDetailWindow");
            yield return null;
            WindowManager.Instance.GetWindow("EquipWindow");
            yield return null;
            WindowManager.Instance.GetWindow("BagWindow");
            yield return null;
        }

        OnStartCity.Invoke();
        EnterGameWindow.Close();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 3, new ProtolHandler.NetMessageHandler(OnGetClientVersion));
    }

    void OnGUI()
    {
    }
    private void OnGetClientVersion(CrystalNetClient.NetworkPacket _msg)
    {
        var serverAssetVersion = _msg.GetPacketData<c2a.R_ClientVersion.data>();
        // Any difference from the stored server asset version shows the restart prompt.
        if (!serverAssetVersion.assetversion.Equals(PluginSingleton<VersionMgr>.Instance.serverAssetVersion))
        {
            SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringRestart"), () => 
                { PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame(); }, null, false);
        }
    }
}
