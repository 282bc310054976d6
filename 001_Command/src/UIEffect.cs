/*
 * Base for particle effects shown on NGUI widgets: it keeps the effect's renderers sorted just
 * above or below the widget's panel, and destroys the effect when the window it was played in
 * closes. Subclasses set the window, widget and sorting offset in their BeginEffect and then call
 * Init, which is not run by Unity itself. Init also marks the object DontDestroyOnLoad, so outside
 * the window-close handler only subclass logic removes it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class UIEffect : MonoBehaviour
{
    public List<EventDelegate> OnFinished = new List<EventDelegate>();
    protected BaseWindow playWindow;
    protected GameObject widget;
    protected bool loop;
    protected int sortingOrder;
    protected float duration = 1;
    protected string effectName = string.Empty;

    protected virtual void Init()
    {
        DontDestroyOnLoad(gameObject);

        WinMsg.RegisterMsg(WinMsgType.WindowClose, OnWindowClose);

        loop = false;

        // loop ends up true if any child system, even an inactive one, loops.
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0, imax = particles.Length; i < imax; ++i)
        {
            if (particles[i].loop)
            {
                loop = true;
                break;
            }
        }
    }

    /// <summary>
    /// Runs the overridden Update once so sorting and position are correct before the first frame
    /// is drawn.
    /// </summary>
    protected virtual void Start()
    {
        Update();
    }
    
    protected virtual void Update()
    {
        if (widget != null)
        {
            UIPanel panel = UIPanel.Find(widget.transform);
            if (panel != null)
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in renderers)
                {
                    // Renderers sit at the panel order plus the offset, e.g. a panel at 10 with
                    // offset 1 gives 11 and with offset -1 gives 9.
                    if (renderer.sortingOrder != panel.sortingOrder + sortingOrder)
                        renderer.sortingOrder = panel.sortingOrder + sortingOrder;
                }
            }
        }
    }

    protected virtual void OnDestroy ()
    {
        WinMsg.UnregisterMsg(WinMsgType.WindowClose,OnWindowClose);
    }

    /// <summary>
    /// The first message argument must be the closing BaseWindow.
    /// </summary>
    void OnWindowClose(object[] _objs)
    {
        BaseWindow _wd = (BaseWindow)_objs[0];
        if (playWindow == _wd)
        {
            Object.Destroy(gameObject);
        }
    }

    protected bool ParticleIsPlaying()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0, imax = particles.Length; i < imax; ++i)
        {
            if (particles[i].IsAlive(true))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Used with RemoveAll to prune entries; Unity's equality also treats destroyed components as
    /// null.
    /// </summary>
    protected static bool Predicate(UIEffect _widget)
    {
        return _widget == null;
    }

    public void StopEffect()
    {
        ParticleSystem[] systems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; ++i)
        {
            systems[i].Clear(true);
            systems[i].Stop(true);
        }
    }

    /// <summary>
    /// Multiplies the current values, so calling it twice applies the scale twice.
    /// </summary>
    public void ScaleEffect(float _scale)
    {
        transform.localScale *= _scale;
        ParticleSystem[] systems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; ++i)
        {
            systems[i].startSpeed *= _scale;
            systems[i].startSize *= _scale;
        }
    }

    /// <summary>
    /// The new offset is applied to the renderers on the next Update.
    /// </summary>
    public void ForceBringToFront(int _sortingOrder)
    {
        sortingOrder = _sortingOrder;
    }
}
