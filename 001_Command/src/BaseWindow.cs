/*
 * Drives the lifecycle of one UI window: it loads the layout prefab under WindowManager, opens and
 * closes it with optional tweens, fires hook methods and callback lists at fixed points, and
 * destroys the instance when asked. Opening runs LoadResource and then PreAnimaOpen, which
 * activates the window, calls OnPreOpen, runs the pre-open callbacks and plays the sound. It then
 * starts the open tweens and defers OnOpen and the open callbacks to the end of the frame. Closing
 * runs PreAnimaClose, plays the tweens in reverse, then AfterAnimaClose deactivates, fires close
 * callbacks and may unload. hasOpen makes repeated opens or closes no-ops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BaseWindow
{
    /// <summary>
    /// Set to the runtime subclass name; LoadResource builds the prefab name from it and names the
    /// created instance after it.
    /// </summary>
    public string windowName = string.Empty;
    public bool sortWindow = true;
    public bool recordClose = true;
    public bool recordOpen = true;
    protected bool fromLocal = false;

    /// <summary>
    /// Each name's index is its bit in the open and close masks: GradualChange is 1 (alpha tween),
    /// ScaleTransform 2 (scale tween), MoveOffset 4 (position tween), so a mask of 5 plays alpha
    /// and position.
    /// </summary>
    public static readonly string[] animationType = 
    { 
        "GradualChange",
        "ScaleTransform",
        "MoveOffset" 
    };  

    public BaseWindowInfo uiWindow ;

    public bool hasOpen = false;

    /// <summary>
    /// When true, every completed close destroys the loaded instance; onceUnloadOnClose does the
    /// same for a single close.
    /// </summary>
    public bool destroy = false;
    private bool onceUnloadOnClose = false;

    protected GameObject uiPrefab = null;
    private GameObject modalMaskPrefab = null;
    private GameObject closeOnBlurPrefab = null;
    protected UIPanel uiPanel = null; 

    public List<UIPanel> subUIPanels = new List<UIPanel>();
    /// <summary>
    /// OnResourceLoaded clears all five callback lists, so callbacks added before the prefab is
    /// loaded are lost.
    /// </summary>
    public List<EventDelegate> OnCloseCallBack = new List<EventDelegate>();
    public List<EventDelegate> OnOpenCallBack = new List<EventDelegate>();
    public List<EventDelegate> OnOpenFinalCallBack = new List<EventDelegate>();
    public List<EventDelegate> OnPreCloseCallBack = new List<EventDelegate>();
    public List<EventDelegate> OnPreOpenCallBack = new List<EventDelegate>();
      
    /// <summary>
    /// Cached value last given to Depth; int.MinValue means unset, so the first real assignment
    /// after a load always reapplies panel depths.
    /// </summary>
    private int depth = int.MinValue; 
    public BaseWindow()
    {
        windowName = GetType().Name;
        // Called from the base constructor, so an override runs before the subclass constructor
        // body, though after subclass field initializers.
        OnInitCfg();
    }

    protected virtual void OnInitCfg()
    {

    }

    protected virtual void OnInitUIControlLogic()
    {

    }
   
    /// <summary>
    /// Loads first because uiWindow, which supplies the default open mask, is only assigned once
    /// the prefab is loaded.
    /// </summary>
    public void DoOpen()
    {
        LoadResource();
        if (uiPrefab == null)
        {
            return;
        }
        DoOpen(uiWindow.openAnimTypeMask);
    }

    public void DoOpen(int _mask)
    {
        LoadResource();
        if (uiPrefab == null)
        {
            return;
        }

        if (hasOpen) 
        {
            return;
        }

        hasOpen = true;

        WindowManager.Instance.AddHasOpenWindowList(this, uiWindow.groupType);

        PreAnimaOpen();

        //This Way is to Resolve NGUI DrawCallBatch Problem !
        uiWindow.StartCoroutine(WaitForFresh());
        
        // The tween starts in the same frame the prefab is activated, while OnOpen waits in
        // WaitForFresh until the frame ends.
        PlayOpenWindowAnimation(_mask);
    }

    public IEnumerator WaitForFresh()
    {
        yield return new WaitForEndOfFrame();
        // If the window was closed before the frame ended, OnOpen, the open callbacks and the
        // WindowOpen message are all skipped.
        if (!hasOpen)
        {
            yield break;
        }

        OnOpen();
        EventDelegate.Execute(OnOpenCallBack);

        WinMsg.SendMsg(WinMsgType.WindowOpen, new object[] { this, windowName });
        EventDelegate.Execute(OnOpenFinalCallBack);
    }


    void PreAnimaOpen()
    {
        uiPrefab.SetActive(true);
        OnPreOpen();

        EventDelegate.Execute(OnPreOpenCallBack);

        if (!string.IsNullOrEmpty(uiWindow.openSound))
        {
            SoundManager.instance.PlaySound(uiWindow.openSound);
        }
    }

    protected virtual void OnPreOpen()
    { 

    }

    void AfterAnimaOpen()
    {
        //修正obj状态
        uiPrefab.transform.localScale = new Vector3(uiWindow.Ratio, uiWindow.Ratio, uiWindow.Ratio);
        // Sets the end state directly, so scale and alpha are correct even when the mask did not
        // animate them, e.g. a mask of 4 only moves the window.
        uiPanel.alpha = 1;

        if (closeOnBlurPrefab != null)
	        {
            // The blur area is wired only after the open animation and cleared in AfterAnimaClose,
            // so it cannot close a window still animating open.
            UIEventListener.Get(closeOnBlurPrefab).onClick = (OnClickEmptyCloseWindow);
	        }
    }

    protected virtual void OnOpen()
    { 

    }

    public void DoClose()
    {
        if (uiPrefab == null)
        {
            return;
        }
        DoClose(uiWindow.closeAnimTypeMask,destroy);
    }

    public void DoClose(int _mask, bool unloadOnClose = false)
    {
        if (uiPrefab == null)
        {
            return;
        }

        //if had openAnim & not finish   playAnim right
        if (!hasOpen && unloadOnClose)
        {
            // A loaded but unopened window is still torn down when unloading is requested:
            // AfterAnimaClose deactivates it, runs OnClose and the close callbacks, then unloads,
            // with no animation, no WindowClose message and no removal from WindowManager's open
            // list.
            onceUnloadOnClose = unloadOnClose;
            AfterAnimaClose();
            return;
        }

        if (!hasOpen)
        {
            return;
        }

        hasOpen = false;
        WindowManager.Instance.DelHasOpenWindowList(this, uiWindow.groupType);

        PreAnimaClose();
      
        // Stored before playing because a zero mask calls AfterAnimaClose synchronously inside
        // PlayCloseWindowAnimation, and that reads this flag.
        onceUnloadOnClose = unloadOnClose;
        PlayCloseWindowAnimation(_mask);
    }

    private void PreAnimaClose()
    {
        OnPreClose();
        EventDelegate.Execute(OnPreCloseCallBack);

        WinMsg.SendMsg(WinMsgType.WindowClose, new object[] { this });
    }

    protected virtual void OnPreClose()
    { 

    }

    void AfterAnimaClose()
    {
        uiPrefab.SetActive(false);
        OnClose();
        EventDelegate.Execute(OnCloseCallBack);


        if (closeOnBlurPrefab != null)
        {
            UIEventListener.Get(closeOnBlurPrefab).onClick = null;
        }

        // The one-shot flag is reset before unloading so the next close depends on the destroy
        // field alone.
        bool needDestroy = destroy || onceUnloadOnClose;
        onceUnloadOnClose = false;
        if (needDestroy)
        {
            UnloadResource();
        }
    }

    protected virtual void OnClose()
    {

    }

    protected virtual void OnFiniEvent()
    {
        depth = int.MinValue;  
    }

    public virtual void OnFocusEvent()
    { 
    }

    protected virtual void OnResetEvent()
    {
    }

    public virtual void OnReturn()
    {
        WindowManager.Instance.OpenRecordAndCloseAll(windowName);
    }

    protected virtual void OnClickEmptyCloseWindow(GameObject _obj)
    {
        // Blur clicks go through OnReturn, so overriding OnReturn also changes what a blur click
        // does.
        OnReturn();
    }

    ///sub panel depth
    public int Depth
    {
        get
        {
            return uiPanel.depth;
        }
        set
        {
            // Numbers subUIPanels upward in the order they were added: modal mask, blur area, then
            // main panel. With both extras and value 10 they get 10, 11 and 12, so the main panel
            // draws on top and the getter returns 12.
            if (depth != value)
            {
                depth = value;
                // Destroyed panels compare equal to null under Unity's equality, so they are
                // dropped and the remaining depths stay consecutive.
                subUIPanels.RemoveAll(RemoveEmptyPanel);
                for (int i = 0, sum = subUIPanels.Count; i < sum; ++i)
                {
                    subUIPanels[i].depth = depth + i;
                    subUIPanels[i].sortingOrder = depth + i;
                }
            }
        }
    }

    public static bool RemoveEmptyPanel(UIPanel _panel)
    {
        return _panel == null;
    }

    protected bool IsLoadResource()
    {
        return (uiPrefab != null);
    }

    /// <summary>
    /// Returns true only when a new instance was created; an already loaded window or a failed load
    /// both return false.
    /// </summary>
    public bool LoadResource()
    {


        if (uiPrefab != null)
        {
            return false;
        }


        //拿适应当前分辨率的布局预制
        string resolutionSubfix = "_" + UICameraAdjustor.GetResolution();
        // Tries the layout named Win_, the window name, an underscore and the current resolution
        // first, then falls back to Win_ plus the window name alone.
        GameObject goOrigin = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Win_" + windowName+resolutionSubfix, fromLocal, false);
        if (null == goOrigin)
        {
            goOrigin = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Win_" + windowName, fromLocal,true);
            Debug.Log(string.Format("窗口{0}找不到当前分辨率{1}的布局预置", windowName, UICameraAdjustor.GetResolution()));
            if (null == goOrigin)
            {
                Debug.LogError(string.Format("窗口{0}找不到常规预置", windowName));
                return false;
            }
        }
        
        
        // Parents the copy under WindowManager's GameObject, then copies back the source prefab's
        // local position.
        GameObject goNew = NGUITools.AddChild(WindowManager.Instance.gameObject, goOrigin);
        goNew.name = windowName;
        goNew.transform.localPosition = goOrigin.transform.localPosition;

        uiPrefab = goNew;

        OnResourceLoaded();

        return true;
    }

    public void UnloadResource(bool immediately = false)
    {
        //释放对应的对象
        UnityEngine.Object.Destroy(uiPrefab);
        // Clearing uiPrefab is what makes the next LoadResource build a fresh instance.
        uiPrefab = null;
        uiPanel = null;

        hasOpen = false;
        OnFiniEvent();

        if (immediately)
        {
            CommonUtility.ReleaseMem();
        }
    }

    void OnResourceLoaded()
    {
        if (null == uiPrefab)
        {
            Debug.LogError(string.Format("[{0}] 该窗口没有找到UIPanel.", GetType().Name));
            return;
        }

        uiWindow = uiPrefab.GetComponent<BaseWindowInfo>();
        uiWindow.transform.localScale = new Vector3(uiWindow.Ratio, uiWindow.Ratio, uiWindow.Ratio);


        subUIPanels.Clear();
        OnCloseCallBack.Clear();
        OnOpenCallBack.Clear();
        OnOpenFinalCallBack.Clear();
        OnPreCloseCallBack.Clear();
        OnPreOpenCallBack.Clear();

        // The modal mask is added only for popup-group windows with hasModal set; the null checks
        // stop a second child being added if one already exists.
        if (uiWindow.groupType == WindowGroupType.WindowGroupType_Popup && modalMaskPrefab == null && uiWindow.hasModal)
        {
            modalMaskPrefab = NGUITools.AddChild(uiPrefab, uiWindow.tempModalMaskPrefab);
            subUIPanels.Add(NGUITools.AddMissingComponent<UIPanel>(modalMaskPrefab));
        }

        
        if (uiWindow.closeOnBlur && closeOnBlurPrefab == null )
        {
            closeOnBlurPrefab = NGUITools.AddChild(uiPrefab, uiWindow.tempCloseOnBlurPrefab);
            subUIPanels.Add(NGUITools.AddMissingComponent<UIPanel>(closeOnBlurPrefab));
        }
        

        uiPanel = uiPrefab.GetComponent<UIPanel>();
        subUIPanels.Add(uiPanel);


        uiWindow.InitAnim();
        // Kept hidden until PreAnimaOpen activates it.
        uiPrefab.SetActive(false);

        // An exception from OnInitUIControlLogic is logged but does not abort loading, so uiPrefab
        // stays set and the window can still open.
        try
        {
            OnInitUIControlLogic();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    void ClearAnimEvent()
    {
        // Clearing onFinished first stops a callback left by an interrupted open or close from
        // firing on the next animation; InitAnimData then restores from, to and duration.
        uiWindow.tweenAlpha.onFinished.Clear();
        uiWindow.tweenScale.onFinished.Clear();
        uiWindow.tweenPositon.onFinished.Clear();
        uiWindow.InitAnimData();
    }

    void ResetAnimDuration(int _mask, EventDelegate.Callback _callback, bool _forward)
    {
        UITweener completeTweener = null;

        // Only the first selected tweener, checked in alpha, scale, position order, gets the
        // finish callback. With mask 6 the callback fires when scale finishes while position may
        // still play. A mask of 0 runs the callback at once, inside this call.
        if ((_mask & (1 << (Array.IndexOf(animationType, BaseWindow.animationType[0])))) != 0)
        {
            if (completeTweener == null)
            {
                completeTweener = uiWindow.tweenAlpha;
                EventDelegate.Add(uiWindow.tweenAlpha.onFinished, _callback, true);
            }
            // Play(false) runs the tween in reverse, which lets closing reuse the open settings.
            uiWindow.tweenAlpha.Play(_forward);
        }

        if ((_mask & (1 << (Array.IndexOf(animationType, BaseWindow.animationType[1])))) != 0)
        {
            if (completeTweener == null)
            {
                completeTweener = uiWindow.tweenScale;
                EventDelegate.Add(uiWindow.tweenScale.onFinished, _callback, true);
            }
            uiWindow.tweenScale.Play(_forward);
        }

        if ((_mask & (1 << (Array.IndexOf(animationType, BaseWindow.animationType[2])))) != 0)
        {
            if (completeTweener == null)
            {
                completeTweener = uiWindow.tweenPositon;
                EventDelegate.Add(uiWindow.tweenPositon.onFinished, _callback, true);
            }
            uiWindow.tweenPositon.Play(_forward);
        }

        if (completeTweener == null)
        {
            _callback();
        }
    }

    void PlayOpenWindowAnimation(int _mask)
    {
        if (uiWindow == null)
        {
            return;
        }
        ClearAnimEvent();
        ResetAnimDuration(_mask, AfterAnimaOpen, true);
    }

    void PlayCloseWindowAnimation(int _mask)
    {
        if (uiWindow == null)
        {
            return;
        }
        ClearAnimEvent();
        ResetAnimDuration(_mask, AfterAnimaClose, false);
    }

    public GameObject GetModel()
    {
        return modalMaskPrefab;
    }
}
