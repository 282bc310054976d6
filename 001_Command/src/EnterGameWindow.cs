/*
 * Drives the pre-game progress screen through its phases: resource checking, download confirmation
 * and downloading, asset and reference-data loading, and finally the hand-off to login. Other code
 * reaches it in two ways. Some calls are direct (ShowChecking, Action_ConfirmDownload, ShowLogin).
 * Others are WinMsg messages, registered in OnPreOpen and removed in OnPreClose, whose object[]
 * payloads are unpacked and passed to the Show* helpers and SetContent. Each Show* helper changes
 * which labels are visible and calls DoOpen. While loading, a timer message swaps random tips into
 * the loading label until ShowLogin unregisters it and hides the whole progress group.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 进入游戏前界面控制
/// </summary>
public class EnterGameWindow : BaseWindowWrapper<EnterGameWindow>
{


    /// <summary>
    /// Prefixes for the three version labels, which are filled in OnOpen and again whenever handler
    /// 241/3 fires.
    /// </summary>
    const string strLocalVersion = "V:";
    const string strRemoteVersion = "VN:";
    const string strRefdataVersion = "VD:";
    /// <summary>
    /// A new random loading tip is chosen on every second call of OnUpdateLoadingText.
    /// </summary>
    const int UPDATE_TEXT_TIME = 2;

    UILabelEx localVersion;
    UILabelEx remoteVersion;
    UILabelEx refdataVersion;

    UIPanel loadingPanel;

    UISliderEx slider;
    UILabelEx content;//显示进度
    UILabelEx checking;//检查资源
    UILabelEx loading;//加载资源
    GameObject thumb;//滑动滑块
    UILabelEx speed;//下载速度
    UILabelEx tips;//随机tips
    GameObject processGroup;//进度条群组
    /// <summary>
    /// Counts calls of OnUpdateLoadingText; only even counts pick a new tip. It is only ever
    /// incremented, so the count carries across loading phases.
    /// </summary>
    int updateCount = 0;

    /// <summary>
    /// Time.time after which the download tip may be replaced; 0 means no tip has been picked yet.
    /// </summary>
    float tipEndTime = 0;

    public EnterGameWindow()
    {


    }


    /// <summary>
    /// 初始化页面数据，和获得控件
    /// </summary>
    protected override void OnInitCfg()
    {
        base.OnInitCfg();

        // Configuration flags read by the base wrapper; they are set after base.OnInitCfg so these
        // values win over whatever the base assigns.
        recordOpen = false;
        recordClose = false;
        fromLocal = true;

        destroy = true;//界面销毁
    }

    /// <summary>
    /// UI控件上的事件监听绑定
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();


        localVersion = uiPrefab.GetChildControl<UILabelEx>("Group_ProcessInfo/Lbl_VersionLocal");
        remoteVersion = uiPrefab.GetChildControl<UILabelEx>("Group_ProcessInfo/Lbl_VersionRemote");
        refdataVersion = uiPrefab.GetChildControl<UILabelEx>("Group_ProcessInfo/Lbl_VersionRefdata");

        // The sub-controls below are looked up relative to the process group, so their paths omit
        // the Group_ProcessInfo prefix.
        processGroup = uiPrefab.GetChildControl<Transform>("Group_ProcessInfo").gameObject;

        loadingPanel = processGroup.GetComponent<UIPanel>();

        speed = processGroup.GetChildControl<UILabelEx>("Lbl_Speed");

        slider = processGroup.GetChildControl<UISliderEx>("UIPrg_LoadingProgress");
        // Starts from an empty bar with the checking, loading and tip labels hidden; the Show*
        // helpers reveal them as phases change.
        slider.value = 0.0f;
        content = processGroup.GetChildControl<UILabelEx>("UIPrg_LoadingProgress/Lbl_Content");
        checking = processGroup.GetChildControl<UILabelEx>("Lbl_Testing");
        checking.SetActive(false);
        loading = processGroup.GetChildControl<UILabelEx>("Lbl_Loading");
        loading.SetActive(false);
        thumb = processGroup.GetChildControl<Transform>("UIPrg_LoadingProgress/Thumb").gameObject;
        tips = processGroup.GetChildControl<UILabelEx>("Lbl_Tips");
        tips.SetActive(false);

        subUIPanels.Add(loadingPanel);
    }

    /// <summary>
    /// 打开页面前，将事件监听绑定在WinMsg中
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each registration here is paired with an unregister in OnPreClose using the same
        // handler, so the two lists must be changed together.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 3, OnGetClientVersion, false);

        WinMsg.RegisterMsg(WinMsgType.ProcessLoad_AB, Action_ProcessLoad_AB);
        WinMsg.RegisterMsg(WinMsgType.ProcessLoad_Local, Action_ProcessLoad_Local);
        WinMsg.RegisterMsg(WinMsgType.ProcessDownLoad, Action_ProcessDownLoad);
        WinMsg.RegisterMsg(WinMsgType.UpdateLoadingTip, UpdateLoadingTip);
        WinMsg.RegisterMsg(WinMsgType.ProcessLoad_Refdata, Action_ProcessLoad_Refdata);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Version labels are filled on open; OnGetClientVersion repeats this when the server
        // reports versions.
        localVersion.text = strLocalVersion + Singleton<ClientVersionMgr>.Instance.localVersion;
        remoteVersion.text = strRemoteVersion + Singleton<ClientVersionMgr>.Instance.remoteVersion;
        refdataVersion.text = strRefdataVersion + LocalAssetMgr.version_refdata;
    }


    /// <summary>
    /// 打开后解除WinMsg上的监听
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 3, OnGetClientVersion);

        WinMsg.UnregisterMsg(WinMsgType.ProcessLoad_AB, Action_ProcessLoad_AB);
        WinMsg.UnregisterMsg(WinMsgType.ProcessLoad_Local, Action_ProcessLoad_Local);
        WinMsg.UnregisterMsg(WinMsgType.ProcessDownLoad, Action_ProcessDownLoad);
        WinMsg.UnregisterMsg(WinMsgType.UpdateLoadingTip, UpdateLoadingTip);
        WinMsg.UnregisterMsg(WinMsgType.ProcessLoad_Refdata, Action_ProcessLoad_Refdata);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }


    /// <summary>
    /// Switches to the checking phase, where only the checking label stays visible and the bar and
    /// speed label are hidden. speed is null-checked but tips, loading and slider are not, so
    /// OnInitUIControlLogic must have run first.
    /// </summary>
    public void ShowChecking()
    {
        if (speed != null)
        {
            speed.SetActive(false);
        }
        tips.SetActive(false);
        loading.SetActive(false);
        checking.SetActive(true);
        checking.text = GameMessage.GetLang("CheckRes");
        slider.gameObject.SetActive(false);

        DoOpen();
    }

    public void UpdateLoadingTip(object[] _objs)
    {
        // Plays the localized loading effect on the whole prefab and resets the loading label to
        // the generic loading message.
        UIWidgetEffect.BeginEffect(this, "UI_Loadinginterface_EN", uiPrefab, true);
        loading.text = GameMessage.GetLang("LoadingRes");

    }

    /// <summary>
    /// Enters the asset-loading phase. The block guarded by the loading label's visibility runs
    /// once per entry, so repeated progress updates do not restart the effect or re-register the
    /// tip timer. ShowDownloading hides the label again, which re-arms that block.
    /// </summary>
    void ShowLoading()
    {
        tips.SetActive(false);
        slider.gameObject.SetActive(true);
        if (checking.gameObject.activeSelf)
        {
            checking.SetActive(false);
        }
        if (!loading.gameObject.activeSelf)
        {
            loading.SetActive(true);
            OnUpdateLoadingText();
            OnTimeMsg.RegisterMsg(OnTimeMsgType.UPDATE_LOADING_TIP, OnUpdateLoadingText);
            UIWidgetEffect.BeginEffect(this, "UI_loading", thumb, true);
            // This is set after the OnUpdateLoadingText call above, so the label first shows the
            // loading message. The tip picked there is overwritten until the next even count.
            loading.text = GameMessage.GetLang("LoadingRes");

        }

        DoOpen();
    }

    /// <summary>
    /// Same flow as ShowLoading, but for loading from local data, with the first-load message as
    /// the label text.
    /// </summary>
    void ShowLocalLoading()
    {
        tips.SetActive(false);
        slider.gameObject.SetActive(true);
        if (checking.gameObject.activeSelf)
        {
            checking.SetActive(false);
        }
        if (!loading.gameObject.activeSelf)
        {
            loading.SetActive(true);
            OnUpdateLoadingText();
            OnTimeMsg.RegisterMsg(OnTimeMsgType.UPDATE_LOADING_TIP, OnUpdateLoadingText);
            UIWidgetEffect.BeginEffect(this, "UI_loading", thumb, true);
            loading.text = GameMessage.GetLang("FirstLoadingRes");

        }

        DoOpen();
    }

    /// <summary>
    /// Called directly and by the UPDATE_LOADING_TIP timer message. With UPDATE_TEXT_TIME 2, counts
    /// 0, 2 and 4 pick a tip while 1, 3 and 5 leave the label unchanged. A null tip also leaves the
    /// current text.
    /// </summary>
    void OnUpdateLoadingText(object[] _objs = null)
    {
        if (updateCount % UPDATE_TEXT_TIME == 0)
        {
            RefRandomLoadingTips refloading = RefRandomLoadingTips.RandomTips();
            if (null != refloading)
            {
                loading.text = GameMessage.GetLang(refloading.GetTips());
            }
        }
        updateCount++;
    }

    /// <summary>
    /// 检查流量后显示回调
    /// </summary>
    /// <param name="onConfirm"></param>
    public void Action_ConfirmDownload(int priority, EventDelegate.Callback onConfirm)
    {
        // Without a window manager this returns before onConfirm, so the caller's continuation
        // does not run.
        if (WindowManager.Instance == null)
        {
            return;
        }
        List<RefAssetVersion> lst = PluginSingleton<RefAssetVersionMgr>.Instance.FilterToPriority(priority);
        if (lst.Count > 0)
        {
            // Switches to the download layout, without tips, before the prompt appears.
            ShowDownloading(false);
            string strConfirm = GameMessage.GetLang("$update");
            int totalKb = 0;
            foreach (RefAssetVersion asset in lst)
            {
                if (asset.DelayDown)
                {
                    continue;
                }

                totalKb += asset.Size; ;
            }
            string total = string.Format("{0:0.00}MB", (totalKb / 1024.0));
            Debug.Log("totalKb: " + totalKb);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(strConfirm, total), string.Empty, "$confirm", null, onConfirm);
        }
        else
        {
            onConfirm();
        }

    }



    /// <summary>
    /// 显示进度条
    /// </summary>
    /// <param name="_text"></param>
    /// <param name="_progress"></param>
    /// <param name="_speed"></param>
    public void SetContent(string _text, float _progress, string _speed = "")
    {
        // Each control is null-checked before use. The slider is made visible whenever it exists.
        if (content != null)
        {
            content.text = _text;
        }
        if (slider != null)
        {
            slider.gameObject.SetActive(true);
            slider.value = _progress;
        }
        if (speed != null)
        {
            speed.text = _speed;
        }
    }
    //_objs (curCnt, totalCnt, progress);
    public void Action_ProcessLoad(int curCnt, int totalCnt, float process)
    {

        // Progress updates are dropped when no WindowManager instance exists.
        if (WindowManager.Instance == null)
        {
            return;
        }
        ShowLoading();
        SetContent(string.Format("{0:F0}%", process * 100f), process);
    }

    public void Action_ProcessLoadLocal(int curCnt, int totalCnt, float process)
    {

        if (WindowManager.Instance == null)
        {
            return;
        }
        ShowLocalLoading();
        // The percent value fills the localized LocalLoad template instead of a fixed format.
        SetContent(string.Format(GameMessage.GetLang("LocalLoad"), process * 100f), process);
    }

    //_objs (curCnt, totalCnt, progress);
    public void Action_ProcessLoad_Local(object[] _objs)
    {
        // Payload order is (curCnt, totalCnt, progress). The unboxing casts throw if the sender
        // boxes other types, for example a double instead of a float.
        int curCnt = (int)_objs[0];
        int totalCnt = (int)_objs[1];
        float progress = (float)_objs[2];


        Action_ProcessLoadLocal(curCnt, totalCnt, progress);
    }

    public void Action_ProcessLoad_AB(object[] _objs)
    {
        int curCnt = (int)_objs[0];
        int totalCnt = (int)_objs[1];
        float progress = (float)_objs[2];

        // When not a first load, asset-bundle progress fills the first half of the bar, so 0.6
        // becomes 0.3. On a first load the factor is 0, so the bar stays at 0% in this phase and
        // reference data fills it alone.
        if (DownLoadTask.IsFirstLoad)
        {
            Action_ProcessLoad(curCnt, totalCnt, 0.0f * progress);
        }
        else
        {
            Action_ProcessLoad(curCnt, totalCnt, 0.5f * progress);
        }


    }
    public void Action_ProcessLoad_Refdata(object[] _objs)
    {
        int curCnt = (int)_objs[0];
        int totalCnt = (int)_objs[1];
        float progress = (float)_objs[2];//0-100
        // Reference data fills the whole bar on a first load and otherwise the second half:
        // progress 0.4 gives 0.5 + 0.2 = 0.7, shown as 70%.
        if (DownLoadTask.IsFirstLoad)
        {
            Action_ProcessLoad(curCnt, totalCnt, progress * 1f);
        }
        else
        {
            Action_ProcessLoad(curCnt, totalCnt, 0.5f + 0.5f * progress);
        }

    }

    /// <summary>
    /// Download layout: hides the checking and loading labels, shows the speed label, and shows
    /// tips only when asked. Hiding the loading label makes the next ShowLoading call rerun its
    /// one-time setup.
    /// </summary>
    void ShowDownloading(bool showTips = false)
    {
        if (checking.gameObject.activeSelf)
        {
            checking.SetActive(false);
        }
        if (loading.gameObject.activeSelf)
        {
            loading.SetActive(false);
        }
        if (speed != null && !speed.gameObject.activeSelf)
        {
            speed.SetActive(true);
        }
        if (showTips && !tips.gameObject.activeSelf)
        {
            tips.SetActive(true);
        }
        DoOpen();
    }

    //_objs (curCnt, totalCnt, progress);
    public void Action_ProcessDownLoad(object[] _objs)
    {
        int curCnt = (int)_objs[0];
        int totalCnt = (int)_objs[1];
        float progress = (float)_objs[2];
        ShowDownloading(true);

        // The speed label carries a one-based file counter here, so curCnt 2 of totalCnt 5 shows
        // (3/5). With progress 0.45 the content is the localized Downloading text followed by
        // (45%).
        SetContent(string.Format("{0}({1:F0}%)", GameMessage.GetLang("Downloading"), progress * 100f), progress, string.Format("({0}/{1})", curCnt + 1, totalCnt));
        // Picks a new download tip at most every 10 seconds of game time. The first call always
        // picks one because tipEndTime starts at 0. A null tip still advances the timer and keeps
        // the old text.
        if (tipEndTime == 0 || Time.time >= tipEndTime)
        {
            tipEndTime = Time.time + 10;
            RefDownloadTip refLoading = RefDownloadTip.RandomTips();
            if (null != refLoading)
            {
                tips.text = refLoading.Tip;
            }
        }

    }
    /// <summary>
    /// Ends the loading screen: stops the tip timer and the thumb effect and hides the whole
    /// progress group, leaving the background effect on the opened window.
    /// </summary>
    public void ShowLogin()
    {
        UIWidgetEffect.BeginEffect(this, "UI_Loadinginterface_EN", uiPrefab, true);
        tips.SetActive(false);
        checking.SetActive(false);
        loading.SetActive(false);
        OnTimeMsg.UnregisterMsg(OnTimeMsgType.UPDATE_LOADING_TIP, OnUpdateLoadingText);
        processGroup.SetActive(false);
        UIWidgetEffect.StopEffect(thumb);
        DoOpen();

    }

    /// <summary>
    /// The packet body is not read; the labels are refilled from ClientVersionMgr and
    /// LocalAssetMgr.
    /// </summary>
    private void OnGetClientVersion(CrystalNetClient.NetworkPacket _msg)
    {
        localVersion.text = strLocalVersion + Singleton<ClientVersionMgr>.Instance.localVersion;
        remoteVersion.text = strRemoteVersion + Singleton<ClientVersionMgr>.Instance.remoteVersion;
        refdataVersion.text = strRefdataVersion + LocalAssetMgr.version_refdata;
    }


}
