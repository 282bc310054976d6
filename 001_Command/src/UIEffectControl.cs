/*
 * Plays one-shot UI particle effects under the NGUI root and disposes of them when finished. A
 * played effect is either tweened to a target position or left where it is for a set time, and
 * when that ends ProcessCallBack destroys it at once or disables looping and queues it. LateUpdate
 * then destroys each queued effect once its particles have died out, raising effectFinished with
 * its name. An optional shade collider is switched on when an effect starts if asked for, and is
 * always switched off when any effect's callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEffectControl : MonoBehaviour
{
    private static UIEffectControl instance;

    /// <summary>
    /// Created lazily as a child of WindowManager.uiRoot; Awake also stores the instance, so one
    /// placed in a scene is used instead.
    /// </summary>
    public static UIEffectControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = NGUITools.AddChild<UIEffectControl>(WindowManager.uiRoot);
            }
            return instance;
        }
    }

    [SerializeField]
    private Collider shade;
    List<GameObject> recycleEffect = new List<GameObject>();

    public delegate void EffectFinished(string _effectName);
    public EffectFinished effectFinished;

    void Awake()
    {
        instance = this;

        // The shade starts disabled and is only turned on through ShadeNGUI.
        shade = this.GetComponentInChildrenFast<Collider>();
        if (shade != null)
            shade.enabled = false;

        UIPanel panel = NGUITools.AddMissingComponent<UIPanel>(gameObject);
        panel.depth = -2000;
    }

    void LateUpdate()
    {
        // Finished entries are nulled rather than removed so the loop's indices stay valid; they
        // and entries destroyed elsewhere are pruned after the loop.
        for (int i = 0; i != recycleEffect.Count; ++i)
        {
            if (recycleEffect[i] != null && !ParticleIsPlaying(recycleEffect[i]))
            {
                if (effectFinished != null)
                    effectFinished(recycleEffect[i].name);

                recycleEffect[i].Destroy();
                recycleEffect[i] = null;
            }
        }

        recycleEffect.RemoveAll(GameObjectPool.Predicate);
    }

    public void ShadeNGUI(bool _shade = true)
    {
        if (shade == null)
            return;

        shade.enabled = _shade;
    }

	public bool GetShade()
	{
		return shade.enabled;
	}

    /// <summary>
    /// Immediate mode destroys the effect now; otherwise looping is turned off so particles run out
    /// and LateUpdate destroys it later. The shade is cleared and the callback runs even when the
    /// effect is null.
    /// </summary>
    private void ProcessCallBack(GameObject _effect, EventDelegate.Callback _call, bool _immediately)
    {
        if (_immediately && _effect != null)
        {
            Object.Destroy(_effect);
        }
        else if (_effect != null)
        {
            ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i != particles.Length; ++i)
            {
                particles[i].loop = false;
            }
            recycleEffect.Add(_effect);
        }

        ShadeNGUI(false);

        if (_call != null)
            _call();
    }

    private void MoveEffectCallBack(GameObject _effect, EventDelegate.Callback _call, Vector3 _dstPos, float _delay, bool _immediately)
    {
        if (_effect == null)
        {
            ProcessCallBack(_effect, _call, _immediately);
            return;
        }

        // The _delay parameter is the tween duration, and the tween starts from wherever the
        // effect currently is.
        TweenPosition tween = UITweener.Begin<TweenPosition>(_effect, _delay);
        tween.from = tween.value;
        tween.to = _dstPos;

        // With no duration the tween jumps to the end at once and the callback is run directly.
        if (_delay <= 0)
        {
            tween.Sample(1, true);
            tween.enabled = false;
            ProcessCallBack(_effect, _call, _immediately);
            return;
        }

        // Passing true registers the handler as one-shot, so it runs only once.
        EventDelegate.Add(tween.onFinished, () =>
        {
            ProcessCallBack(_effect, _call, _immediately);
        }, true);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the wait grows when the game is slowed.
    /// </summary>
    private IEnumerator DelayCallBack(GameObject _effect, EventDelegate.Callback _call, float _delay, bool _immediately)
    {
        yield return new WaitForSeconds(_delay);
        ProcessCallBack(_effect, _call, _immediately);
    }

    /// <summary>
    /// Checks only a single ParticleSystem, and an object with none counts as finished, so
    /// LateUpdate destroys it on the next frame.
    /// </summary>
    protected bool ParticleIsPlaying(GameObject _ob)
    {
        ParticleSystem particle = _ob.GetComponentInChildrenFast<ParticleSystem>();
        if (particle != null)
            return particle.IsAlive(true);
        return false;
    }

    /// <summary>
    /// If the asset is missing, a null effect is passed on and the callback runs at once.
    /// </summary>
    public void PlayMovingEffect(string _effectName, float _duration, EventDelegate.Callback _call, Vector3 _dstPos, bool _shade = false, bool _immediately = false)
    {
        GameObject srcPref = PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect(_effectName);
        GameObject effect = null;

        if (srcPref != null)
        {
            effect = Object.Instantiate(srcPref) as GameObject;
            effect.name = _effectName;
            NGUITools.SetLayer(effect, Layer.NGUILayer);
        }

        ShadeNGUI(_shade);

        MoveEffectCallBack(effect, _call, _dstPos, _duration, _immediately);
    }

    /// <summary>
    /// A missing asset returns at once: the shade is left unchanged and the callback never runs.
    /// Otherwise the effect stays at _srcPos and after _duration seconds is queued for recycling,
    /// never destroyed immediately.
    /// </summary>
    public void PlayLocateEffect(string _effectName, float _duration, EventDelegate.Callback _call, Vector3 _srcPos, bool _shade = false)
    {
        GameObject srcPref = PluginSingleton<LocalAssetMgr>.Instance.Load_UIEffect(_effectName);
        GameObject effect = null;
        if (srcPref == null)
            return;
        effect = Object.Instantiate(srcPref) as GameObject;
        effect.transform.position = _srcPos;
        effect.name = _effectName;
        NGUITools.SetLayer(effect, Layer.NGUILayer);

        ShadeNGUI(_shade);

        StartCoroutine(DelayCallBack(effect, _call, _duration, false));
    }
}
