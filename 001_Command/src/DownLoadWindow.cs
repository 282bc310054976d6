/*
 * Guides the player through downloading the assets queued in DownloadMgr.delayDownLoadList. The
 * screen moves from a start button, to a progress bar with a count and rotating tips, to a finish
 * or fail button. ShowState hides every control and then shows only those for the requested state.
 * DoDownload runs as a coroutine and fetches the items one at a time, waiting for each callback
 * before starting the next and stopping at the first failure. Finishing clears the queue and
 * closes the window, while the fail button exits the game through ThirdPlatformMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class DownLoadWindow : BaseWindowWrapper<DownLoadWindow>
{
    #region const
    /// <summary>
    /// The tip changes on every second tick of the per-second message.
    /// </summary>
    const int UPDATE_TEXT_TIME = 2;
    #endregion

    /// <summary>
    /// Counts per-second ticks. The tip changes whenever the count is a multiple of
    /// UPDATE_TEXT_TIME.
    /// </summary>
    int updateCount;

    UISliderEx slider;
    UILabelEx lblProgress;
    UILabelEx lblDownLoadNum;
    UILabelEx lblTip;

    UIButton btnStartDownLoad;
    UIButton btnFinish;
    UIButton btnFail;

    UILabel lblFailTip;

    /// <summary>
    /// Goes up for every completed item, failed ones included.
    /// </summary>
    int loadedNum;
    int totalNum;
    int totalKB;        //总KB数

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
        recordClose = false;
        fromLocal = true;
        destroy = true;
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        lblDownLoadNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_DownLoadNum");

        slider = uiPrefab.GetChildControl<UISliderEx>("UIPrg_LoadingProgress");
        slider.value = 0;
        lblProgress = uiPrefab.GetChildControl<UILabelEx>("UIPrg_LoadingProgress/Lbl_Content");

        lblTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tips");

        btnStartDownLoad = uiPrefab.GetChildControl<UIButton>("Btn_StartDownLoad");

        btnFinish = uiPrefab.GetChildControl<UIButton>("Btn_Finish");

        btnFail = uiPrefab.GetChildControl<UIButton>("Btn_Fail");

        lblFailTip = uiPrefab.GetChildControl<UILabel>("Btn_Fail/Lbl_Tip");

        EventDelegate.Set(btnStartDownLoad.onClick, OnStartDownLoadClick);
        // Add rather than Set, so ContinueOpen can append a further callback to the finish button.
        EventDelegate.Add(btnFinish.onClick, OnFinishClick);
        EventDelegate.Set(btnFail.onClick, OnFailClick);
    }

    public void OpenWindow()
    {
        ShowState(DownLoadState.WaitDownLoad);
        DoOpen();
        // Set replaces any callback that ContinueOpen appended, leaving only OnFinishClick. The
        // combat window is then closed.
        EventDelegate.Set(btnFinish.onClick, OnFinishClick);
        BaseWindowWrapper<CombatWindow>.instance.DoClose(BaseWindowWrapper<CombatWindow>.instance.uiWindow.closeAnimTypeMask, true);
    }

    public void ContinueOpen(EventDelegate.Callback callBack)
    {
        ShowState(DownLoadState.WaitDownLoad);
        DoOpen();
        // Keeps OnFinishClick and appends callBack, so finishing clears the queue and closes
        // before callBack runs.
        EventDelegate.Add(btnFinish.onClick, callBack);
    }

    void ShowState(DownLoadState state)
    {
        btnFail.gameObject.SetActive(false);
        btnFinish.gameObject.SetActive(false);
        btnStartDownLoad.gameObject.SetActive(false);
        slider.gameObject.SetActive(false);
        lblTip.gameObject.SetActive(false);
        lblDownLoadNum.gameObject.SetActive(false);

        //先取消随机文字显示
        OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, OnUpdateLoadingText);

        switch (state)
        {
            case DownLoadState.WaitDownLoad:
                btnStartDownLoad.gameObject.SetActive(true);                
                break;
            case DownLoadState.DownLoading:
                slider.gameObject.SetActive(true);
                lblTip.gameObject.SetActive(true);
                lblDownLoadNum.gameObject.SetActive(true);

                lblTip.text = GameMessage.GetLang("FirstLoadingRes");

                //开始随机提示文字
                OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, OnUpdateLoadingText);
                break;
            case DownLoadState.Finish:
                btnFinish.gameObject.SetActive(true);
                break;
            case DownLoadState.Fail:
                btnFail.gameObject.SetActive(true);
                break;
        }
    }

    void OnUpdateLoadingText(object[] _objs = null)
    {
        // With UPDATE_TEXT_TIME at 2, ticks 0, 2, 4 and so on pick a new tip, so the first one
        // appears at once.
        if (updateCount % UPDATE_TEXT_TIME == 0)
        {
            RefRandomLoadingTips tips = RefRandomLoadingTips.RandomTips();
            if(tips != null)
                lblTip.text = GameMessage.GetLang(tips.GetTips());
        }
        
        updateCount++;
    }


    void OnStartDownLoadClick()
    {
        ShowState(DownLoadState.DownLoading);

        // The total count, used for the "loaded/total" label.
        totalNum = PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count;
        
        int tempSize = 0;
        foreach (RefAssetVersion item in PluginSingleton<DownloadMgr>.Instance.delayDownLoadList)
        {
            tempSize += item.Size;
        }
        
        lblDownLoadNum.text = "0/" + totalNum;
        lblProgress.text = string.Format("{0:F0}%", 0);

        CoDelegator.Coroutine(DoDownload());
    }

    void OnFinishClick()
    {
        PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Clear();
        DoClose();
    }

    void OnFailClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame();
    }

    #region DownLoad

    System.Collections.IEnumerator DoDownload()
    {
        // Counts callbacks still outstanding. Each item is awaited before the next is added, so
        // the value is only ever 0 or 1.
        int pending = 0;
        bool isFailed = false;
        
        foreach (RefAssetVersion item in PluginSingleton<DownloadMgr>.Instance.delayDownLoadList)
        {
            pending++;
            // The lambda captures pending and isFailed, so the coroutine's loop sees the changes
            // made by the callback.
            DelegateAddDownload(item, (WWW www, EResult result, RefAssetVersion data) =>
            {
                if (result != EResult.OK)
                {
                    //此资源加载失败
                    isFailed = true;
                    lblFailTip.text = data.Path + GameMessage.GetLang("downloadfailretry");
                    ShowState(DownLoadState.Fail);
                }

                pending--;

                // Failed items count too, so the label reads 3/5 when the third of five items
                // fails.
                loadedNum++;
                lblDownLoadNum.text = loadedNum + "/" + totalNum;
            }, (pro, data) => {
                slider.value = pro;
                // Shows the progress value as a whole percentage; a value of 0.456 displays as
                // "46%".
                lblProgress.text = string.Format("{0:F0}%", (pro * 100));
            });

            while (pending > 0)
            {
                yield return null;
            }

            // After the first failure the coroutine ends, so the Fail state stays and Finish is
            // never shown.
            if (isFailed)
            {
                yield break;
            }
        }

        ShowState(DownLoadState.Finish);
    }

    /// <summary>
    /// Adapts the WWWDownloadUtilty callbacks by passing the asset entry along with each result or
    /// progress value. The progress callback is optional.
    /// </summary>
    void DelegateAddDownload(RefAssetVersion data, System.Action<WWW, EResult, RefAssetVersion> callBack, System.Action<float, RefAssetVersion> process = null)
    {
        WWWDownloadUtilty.Instance.AddDownload(data.GetPath(), data.GetUrl(), ((www, result) =>
        {
            callBack(www, result, data);

        }), (pro) =>
        {
            if (process != null) process(pro, data);
        }, data.Version);
    }
    #endregion
}
