/*
 * Shows one card's character model in a UI texture: the model loads under a stand point and this
 * object's camera renders it into a temporary render texture that is handed to a canvas.
 * CreateModelPreview fills per-clip sound and effect tables from the card's skill records, starts
 * the asynchronous load in LoadMob and allocates the texture. The canvas receives the texture at
 * one of three points: at once when a model is already loaded, in the load callback, or, when
 * effects are used, once the background effect arrives. Afterwards Update keeps the idle clip
 * running and ClickAvatar cycles through the other clips with their effects and sounds.
 */
using System;
using UnityEngine;

public class ModelPreview : MonoBehaviour
{
    [NonSerialized]
    public int Id;
    public GameObject standPoint;

    private GameObject model;
    private GameObject blobShadow;
    private GameObject frontEffect;
    private GameObject behindEffect;
    private GameObject background;
    private Animation anim;
    /// <summary>
    /// Order matters: index 0 is the idle clip that Update restarts, ClickAvatar cycles indexes 1
    /// onward, and effectName and soundName are parallel arrays indexed the same way.
    /// </summary>
    public static readonly string[] animTypeArray = { "Idle_1", "Victory_1", "Skill_1", "Attack_1", "Attack_2", "Critical_1", "RandomIdle_1" };
    /// <summary>
    /// Starts at Idle_1, so the first click moves to index 1.
    /// </summary>
    protected int animIndex = 0;

    private float size = 1.0f;
    private bool autoRandomIdle = false;
    /// <summary>
    /// Seconds between random idles, passed to the integer Random.Range whose upper bound is
    /// exclusive, so 2 and 6 give 2 to 5 seconds.
    /// </summary>
    private int minRndTime = 2;
    private int maxRndTime = 6;
    private float timeCounter = 0f;
    /// <summary>
    /// Set only in Start while autoRandomIdle is true and after each random idle, so enabling
    /// random idle later leaves it at 0 and the first random idle fires on the next frame.
    /// </summary>
    private float interval;

    private UITexture canvas;
    private UITexture bg;
    [NonSerialized]
    public bool useEffect = false;
    /// <summary>
    /// Entries left null mean no effect or sound for that clip; effects are filled for Attack_1,
    /// Attack_2, Critical_1 and Skill_1, sounds for Attack_1, Critical_1, Skill_1 and Victory_1.
    /// </summary>
    private string[] effectName = new string[animTypeArray.Length];
    private string[] soundName = new string[animTypeArray.Length];

    void Awake()
    {
        if (standPoint == null)
        {
            // Transform.Find returns null when no child has this name, and reading gameObject from
            // it then throws.
            standPoint = transform.Find("StandPoint").gameObject;
        }

        Camera[] cameras = NGUITools.FindActive<Camera>();
        float fDepth = -1.0f;
        for (int i = 0; i < cameras.Length; i++)
        {
            Camera c = cameras[i];
            fDepth = Mathf.Max(fDepth, c.depth);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (autoRandomIdle == true)
        {
            interval = UnityEngine.Random.Range(minRndTime, maxRndTime);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (anim != null)
        {
            // A clip that is not looping stops on its own; nothing is then playing, so the idle
            // clip starts again.
            if (!anim.isPlaying)
            {
                anim.Play(animTypeArray[0]);
            }
        }

        //随机切换Idle动画
        if (autoRandomIdle == true && anim != null && anim["RandomIdle_1"] != null)
        {
            // ClickAvatar also zeroes timeCounter, so a click postpones the next random idle.
            timeCounter += Time.deltaTime;
            if (timeCounter > interval)
            {
                // Once makes the random idle stop after one pass, after which the check above
                // brings back Idle_1.
                anim["RandomIdle_1"].wrapMode = WrapMode.Once;
                anim.CrossFade("RandomIdle_1");
                timeCounter = 0f;
                interval = UnityEngine.Random.Range(minRndTime, maxRndTime);
            }
        }
    }

    /// <summary>
    /// CreateModelPreview turns random idle off again, so call this afterwards; interval is not
    /// recomputed here.
    /// </summary>
    public void EnableAutoRndIdle(bool _open, int _min, int _max)
    {
        autoRandomIdle = _open;
        minRndTime=_min;
        maxRndTime = _max;
    }

    public void SetModelRotationAngle(Vector3 _value)
    {
        if (model != null)
        {
            model.transform.localEulerAngles = _value;
        }
    }

    public void CreateModelPreview(RefCard _card, Vector2 _rtSize, UITexture _canvas, UITexture _bg, float _size, bool _useEffect, bool _defaultAnim, bool _defaultSound, string _createAnim)
    {
        RefModel model = RefModel.GetModel(_card.ModelID);

        Id = model.ID;
        // Random idle is off after every create until EnableAutoRndIdle is called.
        autoRandomIdle = false;
        size = _size;
        canvas = _canvas;
        bg = _bg;
        useEffect = _useEffect;
        if (bg != null) 
        {
            // White while waiting; it turns black once the canvas shows the render texture.
            bg.color = Color.white;
        }

        // The tables are filled and the model loaded only while no model exists; a later call
        // reuses the loaded model and only swaps the render texture.
        if (this.model == null)
        {
            soundName[Array.IndexOf(animTypeArray, "Attack_1")] = model.AttackSound;
            soundName[Array.IndexOf(animTypeArray, "Critical_1")] = model.CritSound;
            soundName[Array.IndexOf(animTypeArray, "Skill_1")] = model.SkillSound;
            soundName[Array.IndexOf(animTypeArray, "Victory_1")] = model.VictorySound;

            RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(_card.BaseSkillID);
            RefSkillEffect effect = null;
            if (skillInfo != null)
            {
                effect = RefSkillEffect.GetSkillEffect(skillInfo.EffectId);
                if (effect != null)
                {
                    // The UseToUI flags decide whether a skill's effect shows in the preview; an
                    // empty name plays nothing in ClickAvatar.
                    effectName[Array.IndexOf(animTypeArray, "Attack_1")] = (effect.UseToUI ? effect.AttackPhase : string.Empty);
                    effectName[Array.IndexOf(animTypeArray, "Critical_1")] = (effect.CritUseToUI ? effect.CritAttackPhase : string.Empty);
                }
            }

            // Only the first passive skill supplies the Attack_2 effect.
            if (_card.PassiveSkillID != null && _card.PassiveSkillID.Count > 0)
            {
                skillInfo = RefSkillInfo.GetRefSkillInfo(_card.PassiveSkillID[0]);
                if (skillInfo != null)
                {
                    effect = RefSkillEffect.GetSkillEffect(skillInfo.EffectId);
                    if (effect != null)
                    {
                        effectName[Array.IndexOf(animTypeArray, "Attack_2")] = (effect.UseToUI ? effect.AttackPhase : string.Empty);
                    }
                }
            }

            skillInfo = RefSkillInfo.GetRefSkillInfo(_card.ActiveSkillID);
            if (skillInfo != null)
            {
                effect = RefSkillEffect.GetSkillEffect(skillInfo.EffectId);
                if (effect != null)
                {
                    effectName[Array.IndexOf(animTypeArray, "Skill_1")] = (effect.UseToUI ? effect.AttackPhase : string.Empty);
                }
            }

            LoadMob(model, _size, _defaultAnim, _defaultSound, _createAnim);
        }

        // The canvas size times RtModifier, truncated, with a 16-bit depth buffer: a 512 by 300
        // canvas with modifier 0.5 gives 256 by 150.
        RenderTexture rt = RenderTexture.GetTemporary((int)(_rtSize.x * ModelPreviewManager.Instance.RtModifier), (int)(_rtSize.y * ModelPreviewManager.Instance.RtModifier), 16);
        if (camera.targetTexture != null)
        {
            // The previous texture goes back to the temporary pool before being replaced, so
            // repeated calls do not hold several.
            RenderTexture.ReleaseTemporary(camera.targetTexture);
        }
        camera.targetTexture = rt;
        // A model already loaded runs no load callback, so the canvas is given the new texture
        // here; with effects it still waits for the background.
        if (this.model != null && canvas != null && (!useEffect || this.background != null))
        {
            canvas.mainTexture = rt;
            if (bg != null)
            {
                bg.color = Color.black;
            }
        }
        // The aspect comes from the unscaled size, so RtModifier changes resolution but not
        // proportions.
        camera.aspect = _rtSize.x / _rtSize.y;
        // Transparent background; CreateEffectView makes it opaque again.
        camera.backgroundColor = camera.backgroundColor.SetAlpha(0f);
    }

    /// <summary>
    /// Everything in the callback runs only after the asset has loaded, possibly frames later, so
    /// anim stays null and Update and ClickAvatar do nothing until then.
    /// </summary>
    private void LoadMob(RefModel refModel, float _size, bool _defaultAnim, bool _defaultSound, string _createAnim)
    {
        StartCoroutine(PluginSingleton<LocalAssetMgr>.Instance.CO_LoadMob(ob =>
        {
            this.model = ob;

            this.model.name = refModel.Name;
            this.model.transform.parent = this.standPoint.transform;
            this.model.transform.localPosition = Vector3.zero;
            this.model.transform.localScale = Vector3.one;
            // The scale goes on the child named after the model, since the root was just reset to
            // one.
            this.model.transform.Find(refModel.Name).localScale *= _size;
            this.blobShadow = NGUITools.AddChild(this.standPoint, Resources.Load<GameObject>("Prefab/BlobShadow"));
            PlaneBlobShadow shadow = NGUITools.AddMissingComponent<PlaneBlobShadow>(this.blobShadow);
            Transform pivot = CommonUtility.GetBone(this.model, refModel.Name);
            Transform runEffect = CommonUtility.GetRunEffect(this.model);
            if (pivot != null)
            {
                shadow.SetPivot(pivot);
            }

            CapsuleCollider cc = NGUITools.AddMissingComponent<CapsuleCollider>(this.model);
            // The shadow scale is collider radius times size: radius 0.5 and size 2 give 1;
            // AddMissingComponent adds a collider with its default radius when the model has none.
            this.blobShadow.transform.localScale = new Vector3(cc.radius * _size, cc.radius * _size, cc.radius * _size);

            ParticleSystem[] particles = this.model.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem particle in particles)
            {
                // Start speed and size are multiplied, so each loaded instance is scaled by _size
                // exactly once here.
                particle.Clear();
                particle.startSpeed *= _size;
                particle.startSize *= _size;
            }

            TrailRenderer[] trails = this.model.GetComponentsInChildren<TrailRenderer>(true);
            foreach (TrailRenderer trail in trails)
            {
                trail.startWidth *= _size;
                trail.endWidth *= _size;
            }
            NGUITools.SetLayer(this.model, Layer.PreviewLayer);
            NGUITools.SetLayer(this.blobShadow, Layer.PreviewLayer);

            if (this.model != null)
            {
                this.blobShadow.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                // Model and shadow both start turned 180 degrees about Y; SetModelRotationAngle
                // and DragAvatar later change only the model.
                this.model.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                this.anim = this.model.GetComponentInChildrenFast<Animation>();
                this.anim.cullingType = AnimationCullingType.AlwaysAnimate;
                this.anim.Play(animTypeArray[0]);
                this.anim.wrapMode = WrapMode.Loop;
            }
            if (!string.IsNullOrEmpty(_createAnim))
            {
                this.anim.CrossFade(_createAnim);
            }

            if (_defaultAnim)
            {
                // Plays the first available clip from index 1 right after loading.
                ClickAvatar(_defaultSound);
            }

            // With effects, the canvas gets the texture only from the background callback in
            // CreateEffectView.
            if (useEffect)
            {
                this.CreateEffectView();
            }else
            {
                if(canvas != null)
                {
                    canvas.mainTexture = camera.targetTexture;
                    if (bg != null) 
                    {
                        bg.color = Color.black;
                    }
                }
            }
        }, refModel.Name, true));
    }

    /// <summary>
    /// Loads up to three effect prefabs as children, each only when the model names one and it is
    /// not already present; reuses Id from CreateModelPreview, and only the background callback
    /// hands the texture to the canvas.
    /// </summary>
    public void CreateEffectView()
    {
        RefModel model = RefModel.GetModel(this.Id);
        // Opaque so the background effect fills the texture instead of letting the UI show
        // through.
        camera.backgroundColor = camera.backgroundColor.SetAlpha(1f);
        if (model.FrontEffect.Length > 0 && this.frontEffect == null)
        {
            StartCoroutine(PluginSingleton<LocalAssetMgr>.Instance.CO_LoadUIEffect(prefab =>
            {
                this.frontEffect = NGUITools.AddChild(this.gameObject, prefab);
                NGUITools.SetLayer(this.frontEffect, Layer.PreviewLayer);
                this.frontEffect.transform.localScale = Vector3.one;
            }, model.FrontEffect));
        }

        if (model.BehindEffect.Length > 0 && this.behindEffect == null)
        {
            StartCoroutine(PluginSingleton<LocalAssetMgr>.Instance.CO_LoadUIEffect(prefab =>
            {
                this.behindEffect = NGUITools.AddChild(this.gameObject, prefab);
                NGUITools.SetLayer(this.behindEffect, Layer.PreviewLayer);
                this.behindEffect.transform.localScale = Vector3.one;
            }, model.BehindEffect));
        }

        if (model.ModelBackGround.Length > 0 && this.background == null)
        {
            StartCoroutine(PluginSingleton<LocalAssetMgr>.Instance.CO_LoadUIEffect(prefab =>
            {
                this.background = NGUITools.AddChild(this.gameObject, prefab);
                NGUITools.SetLayer(this.background, Layer.PreviewLayer);
                this.background.transform.localScale = Vector3.one;
                if(canvas != null)
                {
                    canvas.mainTexture = camera.targetTexture;
                    if (bg != null) 
                    {
                        bg.color = Color.black;
                    }
                }
            }, model.ModelBackGround));
        }
    }

    public void DragAvatar(GameObject _ob, Vector2 _delta)
    {
        if (model != null)
        {
            // Horizontal drag rotates about the model's own up axis, one degree per unit of x
            // delta.
            model.transform.Rotate(Vector3.up, -_delta.x, Space.Self);
        }
    }

    /// <summary>
    /// Signature for UI click events; always plays the sound.
    /// </summary>
    public void ClickAvatar(GameObject _ob)
    {
        ClickAvatar(true);
    }

    public void ClickAvatar(bool _playSound)
    {
        if (anim != null)
        {
            // A click is ignored while a non-idle clip from the cycle is still playing; index 0
            // never blocks.
            if (this.animIndex != Array.IndexOf(animTypeArray, "Idle_1") && this.anim.IsPlaying(animTypeArray[animIndex]))
            {
                return;
            }
            ++animIndex;
            // Wraps to 1 so Idle_1 is skipped: with seven names the cycle runs 1 to 6, then 1
            // again.
            if (animIndex > animTypeArray.Length - 1)
            {
                animIndex = 1;
            }
            // Restarting the counter keeps a random idle from cutting into the clicked clip.
            timeCounter = 0f;
            string animName = animTypeArray[animIndex];
            try
            {
                // A clip missing from this model advances to the next one by recursion, as long as
                // some clip from index 1 onward exists; with none the click plays nothing.
                if (anim[animName] == null)
                {
                    if (Array.FindIndex(animTypeArray, 1, n => anim[n] != null) >= 0)
                    {
                        ClickAvatar(_playSound);
                    }
                    return;
                }
            }
            catch
            {
                ClickAvatar(_playSound);
                return;
            }

            /// add vfx
            string fxName = this.effectName[animIndex];
            if (!string.IsNullOrEmpty(fxName) && useEffect)
            {
                // The effect lives one second longer than the clip, scaled by the preview size
                // divided by the global model scale.
                GameObject fx = Singleton<GFXPlay>.Instance.Play(model, fxName, string.Empty, anim[animName].length + 1f, 0, size / PluginSingleton<GeneralDefine>.Instance.ModelScale);
                if (fx != null)
                {
                    fx.Destroy(anim[animName].length + 1f);
                    NGUITools.SetLayer(fx, Layer.PreviewLayer);
                }
            }

            /// add voice
            string soundName = this.soundName[animIndex];
            if (!string.IsNullOrEmpty(soundName) && _playSound)
            {
                SoundManager.instance.PlaySceneSound(soundName);
            }

            anim.CrossFade(animName);
            anim[animName].wrapMode = WrapMode.Default;
        }
    }

    /// <summary>
    /// Skips the cross-fade when the clip is already playing, so repeated calls do not restart it.
    /// </summary>
    public void PlayAnim(string _anim)
    {
        if (this.anim.IsPlaying(_anim))
        {
            return;
        }
        this.anim.CrossFade(_anim);
    }

    /// <summary>
    /// Plays a clip by index with a chosen wrap mode and an optional effect, leaving animIndex and
    /// the random-idle timer untouched; out-of-range indexes are ignored.
    /// </summary>
    public void PlayerDesignatedAnim(int _animIdx, WrapMode _mode, string _effectName = "")
    {
        if (_animIdx < 0 || _animIdx >= animTypeArray.Length)
        {
            return;
        }

        if (model!=null && anim != null)
        {
            string animName = animTypeArray[_animIdx];

            if (!string.IsNullOrEmpty(_effectName))
            {
                GameObject fx = Singleton<GFXPlay>.Instance.Play(model, _effectName, string.Empty, anim[animName].length + 1f, 0, size / PluginSingleton<GeneralDefine>.Instance.ModelScale);
                if (fx != null)
                {
                    fx.Destroy(anim[animName].length + 1f);
                    NGUITools.SetLayer(fx, Layer.PreviewLayer);
                }
            }

            anim.CrossFade(animName);
            anim[animName].wrapMode = _mode;
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
        }
    }
}
