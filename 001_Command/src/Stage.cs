/*
 * Holds a stage's running and paused flags and runs its start, pause and resume sequence, each
 * step calling an overridable hook before raising the matching event. The stage registers itself
 * with StageMgr on Awake and unregisters on destroy. Run starts automatically only under unit
 * tests; otherwise some other code must start it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage : MonoBehaviour
{
    public bool paused
    {
        get { return paused_; }
    }

    public bool running
    {
        get { return running_; }
    }

    /// <summary>
    /// Raised after OnPreRun has completed, so fields set up there are ready.
    /// </summary>
    public Action onStart;
    public Action onPaused;
    public Action onResume;

    private bool paused_;
    private bool running_;

    protected virtual void Awake()
    {
        Singleton<StageMgr>.Instance.RegistInst(this);
        running_ = false;
        CamUtilty.AdjustScreen();
    }

    private  void Start ()
    {
        if (Launch.IsUnitTest())
        {
            StartCoroutine(Run());
        }
    }

    protected void Update()
    {

    }

    protected virtual void OnDestroy()
    {
        Singleton<StageMgr>.Instance.UnRegistInst();

    }

    /// <summary>
    /// Clears both flags and stops every coroutine started on this component, including Run when it
    /// was started here.
    /// </summary>
    public void Reset()
    {
        paused_ = false;
        running_ = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// running stays true after the coroutine ends, until Reset.
    /// </summary>
    public IEnumerator Run()
    {
        running_ = true;
        yield return CoDelegator.Coroutine(OnPreRun());         // make sure all fiels are initived.
        if (onStart != null)
        {
            onStart();
        }
    }

    protected virtual IEnumerator OnPreRun()
    {
        yield return null;
    }

    /// <summary>
    /// The flag is set before the hook, so OnPrePause already sees paused as true.
    /// </summary>
    public void Pause()
    {
        paused_ = true;
        OnPrePause();
        if (onPaused != null)
        {
            onPaused();
        }
    }

    protected virtual void OnPrePause()
    {
    }


    public void Resume()
    {
        paused_ = false;
        OnPreResume();
        if (onResume != null)
        {
            onResume();
        }
    }

    protected virtual void OnPreResume()
    {
    }
}
