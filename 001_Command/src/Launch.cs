/*
 * Acts as the one persistent startup object. Awake creates the two sessions, helper components,
 * timers and heartbeats. Start runs the Init coroutine, which waits in order for the engine,
 * downloads, reference data and the SDK check, and then loads the first stage. While the app runs,
 * Update pumps reconnects, session messages and the back key, and a one-second repeat drives the
 * clock messages. On quit, the object logs out and may post collected exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using c2g;

public class Launch : MonoBehaviour
{
    /// <summary>
    /// When set, Init still loads data but no stage is entered.
    /// </summary>
    public bool unitTest;
    public GameStage firstStage = GameStage.Login;

    /// <summary>
    /// Pressing Escape runs every delegate in this list, unless a shade or guide group is active.
    /// </summary>
    public static List<EventDelegate> OnClickReturn = new List<EventDelegate>();

    /// <summary>
    /// Called once per second by UpdateTimerInSecond, before Session.TimerInSecond.
    /// </summary>
    public static EventDelegate.Callback TimerInSecond;

    /// <summary>
    /// These form a local clock counted from server time once InitUpdateTimer has run. Until then,
    /// it counts from zero.
    /// </summary>
    private int timerBaseSecond = 0;
    private int timerBaseMinute = 0;
    private int timerBaseHour = 0;

    private bool needPlayCG = false;

    /// <summary>
    /// Becomes true after reference data and Game are initialised, before the SDK check and stage
    /// load.
    /// </summary>
    public static bool isInited = false;

    public static Session MJSession
    {
        get
        {
            return Session.MJSession;
        }
        set { Session.MJSession = value; }
    }

    public static Session session
    {
        get
        {
            return Session.session;
        }
        set { Session.session = value; }
    }

    /// <summary>
    /// Set by the first Awake. Coroutine and IsUnitTest read it statically.
    /// </summary>
    public static Launch inst = null;

    protected void Awake()
    {
        // A second Launch destroys itself at once, so only the first one's setup and timers exist.
        if (null != inst)
        {
            DestroyImmediate(gameObject);
            Debug.LogWarning(CommTime.GetNowTimeString() + " Launch Already Awaked !!! ");
            return;
        }
        inst = this;

        // Coroutine helpers are attached here because later steps and static Coroutine calls need
        // a live host object.
        CoDelegator.Instance = NGUITools.AddMissingComponent<CoDelegator>(gameObject);
        WWWDownloadUtilty.Instance = NGUITools.AddMissingComponent<WWWDownloadUtilty>(gameObject);
        WWWDownloadUtilty.Instance.Init();

        DontDestroyOnLoad(gameObject);
        // The flag is saved before anything plays, so the movie is queued only on the first run
        // ever, even if playback is skipped.
        if (!LocalSave.GetBool("AlreadyPlayCG"))
        {
            LocalSave.SetBool("AlreadyPlayCG", true);
            needPlayCG = true;
        }

        // Both sessions are created before timers start, since the heartbeats send through them.
        MJSession = new Session(false, "Center_Session");
        session = new Session(true, "Game_Session");

        Debug.LogWarning(CommTime.GetNowTimeString() + " Launch Awake Begin ......");
        UICameraAdjustor.CalcResolution();
        QualitySetting.SetFrameRate(QualitySetting.Fix_Frame);
        CamUtilty.AdjustScreen();

        Singleton<EngineLaunch>.Instance.Init();
        PluginSingleton<CrystalNotify>.Instance.ClearNotification();

        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.TPAT_RENMERIA_JAPAN))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("28");
            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("30");
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Invoked by name, so renaming UpdateTimerInSecond stops the clock silently.
        InvokeRepeating("UpdateTimerInSecond", 0f, 1f);

        // The center heartbeat runs every 300 seconds and the game heartbeat every 180 seconds.
        TimerCallBack.StartTimer("CenterHeartbeat", 300f, true, true, CenterHeartbeat);

        TimerCallBack.StartTimer("GameHeartbeat", 180f, true, true, GameHeartbeat);
        Debug.LogWarning(CommTime.GetNowTimeString() + " Launch Awake End !!!");
    }

    private void Start()
    {
        // The first-run movie is attempted before the init coroutine starts.
        TryPlayCG();

        Coroutine(Init());
    }

    private void TryPlayCG()
    {
        if (needPlayCG)
        {
            PlayCG();
        }
    }

    public static void PlayCG()
    {
        if (SupportCG())
        {
            // Playback is cancelled by input and uses a black background.
            Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
    }

    public static bool SupportCG()
    {
        // This region gets no movie, and every other region does.
        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.TPAT_FACEBOOK))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Aligns the clock fields with server time. For example, a server time of 10:59:58 makes the
    /// minute message fire two ticks later.
    /// </summary>
    public void InitUpdateTimer()
    {
        DateTime serverTime = TimeUtil.FromUTC(PluginSingleton<VersionMgr>.Instance.serverTime);
        timerBaseSecond = serverTime.Second;
        timerBaseMinute = serverTime.Minute;
        timerBaseHour = serverTime.Hour;
    }

    /// <summary>
    /// Sends a second message on every tick. Each overflow cascades, so 23:59:59 plus one tick
    /// fires minute, hour and day in turn.
    /// </summary>
    void UpdateTimerInSecond()
    {
        if (TimerInSecond != null)
        {
            TimerInSecond();
        }

        if (Session.TimerInSecond != null)
        {
            Session.TimerInSecond();
        }

        OnTimeMsg.SendMsg(OnTimeMsgType.Second, OnTimeMsgType.Second);

        if (++timerBaseSecond == 60)
        {
            timerBaseSecond = 0;
            OnTimeMsg.SendMsg(OnTimeMsgType.Minute, OnTimeMsgType.Minute);
            if (++timerBaseMinute == 60)
            {
                timerBaseMinute = 0;
                OnTimeMsg.SendMsg(OnTimeMsgType.Hour, OnTimeMsgType.Hour);
                if (++timerBaseHour == 24)
                {
                    timerBaseHour = 0;
                    OnTimeMsg.SendMsg(OnTimeMsgType.Day, OnTimeMsgType.Day);
                }
            }
        }
    }

    IEnumerator Init()
    {
        Debug.LogWarning(CommTime.GetNowTimeString() + " Launch Start Begin ......");

        // Polls every frame until EngineLaunch reports it is ready.
        while (!Singleton<EngineLaunch>.Instance.IsInitedOk)
        {
            yield return null;
        }

        Debug.LogWarning(CommTime.GetNowTimeString() + " EngineLaunch ok, Init Logic");

        // Waits for the priority-2 download group, and one extra frame, before loading reference
        // data.
        yield return CoDelegator.Coroutine(PluginSingleton<DownloadMgr>.Instance.WaitPrority(2));
        yield return null;

        Debug.LogWarning(CommTime.GetNowTimeString() + " RefDataMgr Init Start");

        yield return Coroutine(PluginSingleton<RefDataMgr>.Instance.Init());
        Debug.LogWarning(CommTime.GetNowTimeString() + " RefDataMgr Init End");

        Singleton<Game>.Instance.Init();

        isInited = true;

        Debug.LogWarning(CommTime.GetNowTimeString() + " Launch Start End !!!");

        // When the SDK reports an update (returns 1), Init waits until other code clears
        // checkSDKUpdate. Any other result continues at once.
        ThirdPlatformMgr.checkSDKUpdate = PluginSingleton<ThirdPlatformMgr>.Instance.processSDKVersionUpdate() == 1 ? true : false;
        while (ThirdPlatformMgr.checkSDKUpdate)
            yield return null;

        // A short pause runs before the first stage loads.
        yield return new WaitForSeconds(0.2f);
        EnterDefaultStage();
        // The prompt appears only when both the white-list option and debug mode are off.
        if (!DebugAsset.Use_WhiteList && !DebugBasic.isOpen)
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip("跳转地址没有勾选，请确认", null, null, false);
    }

    private void EnterDefaultStage()
    {
        if (false == unitTest)
        {
            Debug.LogWarning(CommTime.GetNowTimeString() + " Launch EnterStage :" + firstStage);

            Singleton<StageMgr>.Instance.LoadStage(firstStage, string.Empty, false);
        }
        else
        {
            Debug.LogWarning(CommTime.GetNowTimeString() + " Launch with UnitTest Mode");
        }
    }

    private void Update()
    {
        PluginSingleton<ReConnectTimer>.Instance.Update();
        Session.DiapatchAllMessage();

        GuiCurve.UpdateCurveInfo();

        // While a shade is shown, the back key is ignored. Reconnect and message dispatch above
        // still run every frame.
        if (UIEffectControl.Instance.GetShade()) return;
        if (Input.GetKeyUp(KeyCode.Escape) && !Singleton<GameGuideMgr>.Instance.inGuideGroup)
        {
            EventDelegate.Execute(Launch.OnClickReturn);
        }
    }

    private void OnApplicationQuit()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame();
        Session.LogoutAll();
        RefPlatformZone tmpRef = RefPlatformZone.GetPlatformZone(PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformType());
        // A report is posted only if a zone entry exists for the platform, sending is not
        // disabled, and at least one exception was captured.
        if (tmpRef != null && !PluginSingleton<VersionMgr>.Instance.closeErrorLogSend && LogRenderer.exceptionString.Count > 0)
        {
            Dictionary<string, string> tmpPostData = new Dictionary<string, string>();
            tmpPostData.Add("serverID", Singleton<LoginMgr>.Instance.selectServer.ToString());
            tmpPostData.Add("cid", PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id.ToString());
            tmpPostData.Add("adfrom", PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformName());
            tmpPostData.Add("clientVersion", Singleton<ClientVersionMgr>.Instance.localVersion);
            tmpPostData.Add("systemVersion", SystemInfo.operatingSystem);
            // Exceptions are joined with ';' and base64-encoded into one field.
            tmpPostData.Add("errorInfo", Converter.base64_encode(string.Join(";", LogRenderer.exceptionString.ToArray())));
            tmpPostData.Add("zone", tmpRef.Zone);
            HttpErrorReport.CreatePostHttpResponse(tmpRef.Url, tmpPostData, 3000, null, Encoding.UTF8);
        }
        // The download thread stops last, after logout and reporting.
        PluginSingleton<DownloadAssetBundle>.Instance.StopThread();
    }

    /// <summary>
    /// 在Application.Quit 前计时，调用3次OnApplicationFocus（false） 导致并回置为true
    /// 所以此处使用OnApplicationPause 替代
    /// </summary>
    void OnApplicationPause(bool _pause)
    {
        // Pausing starts local notifications, and resuming clears them and broadcasts
        // ApplicationPauseFalse.
        if (_pause)
        {
            DebugLog.AddLog("OnApplicationPause");
            PluginSingleton<CrystalNotify>.Instance.BeginNotification();
        }
        else
        {
            PluginSingleton<CrystalNotify>.Instance.ClearNotification();
            WinMsg.SendMsg(WinMsgType.ApplicationPauseFalse);
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            // A cheat check runs each time focus returns, and losing focus does nothing.
            Singleton<CheckCheatMgr>.Instance.CheckCheat();
        }
        else
        {
        }
    }

    #region static API

    public static bool IsUnitTest()
    {
        // With no Launch instance, this reports unit-test mode.
        if (null == inst)
        {
            return true;
        }
        return inst.unitTest;
    }

    public static Coroutine Coroutine(IEnumerator routine)
    {
        // Needs inst, so calling this before Awake, or on a scene without Launch, fails.
        return inst.StartCoroutine(routine);
    }
    #endregion

    public void CenterHeartbeat()
    {
        MJSession.Send(c2a.make_AFFFD_HeartBeat.Make());
    }

    public void GameHeartbeat()
    {
        // The game heartbeat is skipped until a player id is known, while the center heartbeat
        // always sends.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id != 0)
        {
            session.Send(make_CFFFE_HeartBeat.Make());
        }
    }
}
