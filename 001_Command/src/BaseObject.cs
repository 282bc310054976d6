/*
 * Builds and drives the on-screen body of a spawned battle unit. Create loads the model prefab (a
 * card id leads to the model name through the card and model tables; the second overload takes a
 * prefab name), attaches the component and caches the model child, run effect, hit bone and
 * renderer. Init must then run before the first Update, because Tick, SetScale and the material
 * methods use the ActorView it builds. Each frame Tick advances the ActorView, can correct the
 * NavMeshAgent base offset, and turns the head buff toward the camera. The other methods tint,
 * outline, blink, freeze or shake the model through its renderer materials and the model child's
 * transform, and they share the last tint kept in nowR, nowG and nowB.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 单位基类
/// </summary>
public class BaseObject : MonoBehaviour{
	protected ObjectType objectType;
    [System.NonSerialized]
    public FightGroupType groupType;
    [System.NonSerialized]
    public bool inMove;
    /// <summary>
    /// Instance id written by Create and used as the ObjectViewMgr key; it stays -1 until Create
    /// sets it.
    /// </summary>
    public int sid = -1;
    [System.NonSerialized]
    public int cardId;
    [System.NonSerialized]
    public bool inForceMove;
    [System.NonSerialized]
    public bool isDead;
    [System.NonSerialized]
    public ActorView actorView;
    [System.NonSerialized]
    public Action effectPlayAction;
    [System.NonSerialized]
    public Action forceStopEvent;

    /// <summary>
    /// 用于做发光扫过的渲染组件
    /// </summary>
    [System.NonSerialized]
    public Renderer matRenderer;
    // Outline
    private Material originalMaterial = null;
    /// <summary>
    /// Material state shared by InitOutLine, Outline, ReplaceMaterial and their resets:
    /// originalMaterialsList is the renderer's material array captured once, and its slot 0 is the
    /// one that ReplaceMaterial swaps.
    /// </summary>
    private Material replaceMaterial = null;
    private Material[] originalMaterialsList =null;
    /// <summary>
    /// The captured materials with the outline material appended as the last entry, built by
    /// InitOutlineMat.
    /// </summary>
    private Material[] outLineMats =null;

    [System.NonSerialized]
    public TimeScaleBehaviour timeScaleBehaviour;

    private GameObject actorGo = null;
    private Transform runEffectGo = null;
    /// <summary>
    /// Hit-fly bone; normalBonePosY holds its resting local height, captured in Create, which
    /// GetBoneOffset subtracts.
    /// </summary>
    private Transform bone = null;      //hit fly height
    [System.NonSerialized]
    public float normalBonePosY;     //no fly bone pos Y

    [System.NonSerialized]
    private float lastAdjustNavmeshTime;

    private string _curAtackName = null;
    [System.NonSerialized]
    public string LastAttackName = null;

    public ObjectType GetObjectType(){
        return objectType;
    }

    public string CurAttackName{
        get{
            return _curAtackName;
        }
        // Moves the old value into LastAttackName before storing the new one, e.g. setting "A"
        // then "B" leaves LastAttackName "A".
        set {
            LastAttackName = _curAtackName;
            _curAtackName = value;
        }
    }

    public Vector3 position
    {
        get {
            return transform.position;
        }
    }

    // 颜色转向
    private float nowR = 1;
    private float nowG = 1;
    private float nowB = 1;
    
    /// <summary>
    /// 模型缩放值，服务器传过来的值
    /// </summary>
    [System.NonSerialized]
    public float scaleValue = 1;

    /// <summary>
    /// 默认缩放，使用模型的RootNode缩放。
    /// </summary>
    [System.NonSerialized]
    public float defaultScale = 1;    

    /// <summary>
    /// 喷血时间
    /// </summary>
    [System.NonSerialized]
    public float bloodTime;
    [System.NonSerialized]
    public float atkSpeedRate = 1;
       
    /// <summary>
    /// Parallel lists: index i holds a particle system and its startSize from before any scaling,
    /// so SetScale always scales from the original size and repeated calls do not compound.
    /// </summary>
    List<ParticleSystem> particleSystemList = new List<ParticleSystem>();
    List<float> particleSystemScaleList = new List<float>();

    /// <summary>
    /// 创建角色
    /// </summary>	
	public static T Create<T>(int _sid,int _dataID) where T : BaseObject
	{
        // An unknown card or model id is logged by GetModelName, which then returns an empty name;
        // a failed load is caught by the null check below.
        string modelName = GetModelName(_dataID);
        GameObject go = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob(modelName, true);
        if(null == go){
			Debug.LogError("ob null");
			return null;
		}
		T view = Unity.GetComponent<T>(go, true);
		view.sid = _sid;
        view.cardId = _dataID;

        // The model child has the same name as the model and its renderer sits at
        // modelName/modelName. Scaling and shaking act on this child, while the root transform
        // carries the world position.
        view.actorGo = go.GetChildControl<Transform>(modelName).gameObject;
        view.runEffectGo = CommonUtility.GetRunEffect(go);
        view.bone = CommonUtility.GetBone(go, modelName);
        view.matRenderer = go.GetChildControl<Renderer>(modelName + "/" + modelName);
        if (view.matRenderer != null)
        {
            view.InitOutLine();
        }
        if (view.bone != null)
        {
            // Resting height of the bone, so that GetBoneOffset measures only how far a hit has
            // raised it.
            view.normalBonePosY = view.bone.localPosition.y;
        }

        return view;
	}

    /// <summary>
    /// 根据名字创建角色
    /// </summary>	
    /// 
    public static T Create<T>(int _sid, string prefabName) where T : BaseObject
    {
        // Only sid and actorGo are set here, so the renderer, bone and run effect stay null. The
        // outline, blink, tint, bone-offset and run-effect methods then return early or do
        // nothing.
        GameObject go = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob(prefabName, true);
        if (null == go)
        {
            Debug.LogError("ob null");
            return null;
        }
        T view = Unity.GetComponent<T>(go, true);
        view.sid = _sid;

        view.actorGo = go.GetChildControl<Transform>(prefabName).gameObject;
        return view;
    }

    /// <summary>
    /// 销毁角色
    /// </summary>
    /// <param name="view"></param>
    public static void Destroy(BaseObject view){
        // Destroys only this component; OnDestroy then stops effects and destroys the GameObject.
        UnityEngine.Object.Destroy(view);
    }

    // 添加UGUI用来发光的
    public void InitOutLine()
    {
        if (matRenderer == null)
        {
            return;
        }
        // Slot 0 is also stored separately so that ResetReplaceMaterial can put it back after
        // ReplaceMaterial overwrites the array entry.
        originalMaterialsList = matRenderer.sharedMaterials;
        originalMaterial = originalMaterialsList[0];
        InitOutlineMat();
    }

	protected void Awake()
	{
		lastAdjustNavmeshTime = Time.time;
		bloodTime = Time.time;
		AddBirthEffect();
	}

    // add bron effect
	private void AddBirthEffect()
	{
        // No birth effect when local effects are turned off. Otherwise the effect is parented at
        // the unit's origin, scaled by the global ModelScale, and given an EffectCtrl if it has
        // none.
        if (PluginSingleton<VersionMgr>.Instance.localCloseEffect)
        {
            return;
        }

        GameObject go = PluginSingleton<LocalAssetMgr>.Instance.Load_Effect("E_HeroAppear");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(PluginSingleton<GeneralDefine>.Instance.ModelScale, PluginSingleton<GeneralDefine>.Instance.ModelScale, PluginSingleton<GeneralDefine>.Instance.ModelScale);
		EffectCtrl efCtrl = go.GetComponent<EffectCtrl>();
		if(efCtrl == null)
		{
			go.AddComponent<EffectCtrl>();
		}
    }

    /// <summary>
    /// 通过卡片id获取模型名字
    /// </summary>
    /// <param name="_cardId"></param>
    /// <returns></returns>
    private static string GetModelName(int _cardId){
        RefCard cardData = RefCard.GetCardData(_cardId);
        if (cardData == null)
        {
            Debug.LogError("error card id :" + _cardId);
            return string.Empty;
        }
		RefModel modelData = RefModel.GetModel(cardData.ModelID);
		if(modelData == null)
		{
			Debug.LogError("error model id :" + cardData.ModelID);
			return string.Empty;
		}
		return modelData.Name;
    }

    //初始化view
	public virtual void Init(Vector3 _pos,int _speed, string _name,float _scale = 1)
	{
        // Read before SetScale overwrites the child's scale, so it holds the prefab's own scale.
        defaultScale = actorGo.transform.localScale.x;
        scaleValue = _scale;

        // Virtual so subclasses can build their own ActorView; it has to exist before the calls
        // below use actorView.
        InitActorView();

        gameObject.transform.position = _pos;		
		actorView.Init(_name);
        actorView.SetSpeed(_speed);

        // Sizes are captured before SetScale, so the stored values are the unscaled ones.
        GetParticleSystemInfo();
		SetScale(scaleValue);
        timeScaleBehaviour = gameObject.AddComponent<TimeScaleBehaviour>();
        timeScaleBehaviour.Init(actorView.GetAnimation(), this);

    }

    public virtual void InitActorView()
    {
        actorView = new ActorView(gameObject, this);
    }

    private void GetParticleSystemInfo()
    {
        ParticleSystem[] particlia = actorGo.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem part in particlia)
        {
            if (part != null)
            {
                particleSystemList.Add(part);
                particleSystemScaleList.Add(part.startSize);
            }
        }
    }

    public void SetScale(float _scaleValue)
    {
        // 修改头顶信息高度
        actorView.SetHeadUpHeight();
        // Example: defaultScale 1.2, _scaleValue 1.5 and ModelScale 0.5 give 0.9, so a particle
        // with an original startSize of 2 becomes 1.8.
        float _scale = defaultScale * _scaleValue * PluginSingleton<GeneralDefine>.Instance.ModelScale;
        actorGo.transform.localScale = new Vector3(_scale, _scale, _scale);

        for (int i = 0, j = particleSystemList.Count; i < j; i ++)
        {
            ParticleSystem tmpParticle = particleSystemList[i];
            float startScale = particleSystemScaleList[i];
            tmpParticle.startSize = startScale * actorGo.transform.localScale.x;
        }
    }

    protected void Start(){

	}
	
	protected void Update()
	{
        Tick();
	}

	protected virtual void Tick()
	{
		actorView.Tick();
        if (PluginSingleton<GeneralDefine>.Instance.AdjustNavmeshBaseOffset)
        {
            UpdateHeightOffset();
        }

        // look at cam
        if (actorView.headBuffGo != null && OrbitFollowCameraCtrl.inst.cam != null)
        {
            actorView.headBuffGo.transform.LookAt(OrbitFollowCameraCtrl.inst.cam.transform);
        }
    }

    // update NavMeshAgent's baseOffset
    private void UpdateHeightOffset()
    {
        // Throttled: the correction runs at most once per AdjustNavmeshInterval seconds.
        if (Time.time - lastAdjustNavmeshTime < PluginSingleton<GeneralDefine>.Instance.AdjustNavmeshInterval)
            return;
        lastAdjustNavmeshTime = Time.time;

        RaycastHit hitInfo;
        NavMeshAgent nma = actorView.GetNavMeshAgent();

        // Casts down from the agent's top for up to 10 units against ground. The hit distance
        // minus the agent height is the gap between the transform and the ground, and baseOffset
        // drops by that gap. Example: height 2 with a hit 2.5 below the top gives a gap of 0.5, so
        // baseOffset falls by 0.5; a negative gap raises it.
        var top = position.SetY(position.y + nma.height);
        if (Physics.Raycast(top, Vector3.down, out hitInfo, 10, Layer.GroundMask))
        {
            nma.baseOffset -= (Vector3.Distance(hitInfo.point, top) - nma.height);
        }
    }

	protected void OnDestroy()
    {
        // Stops effects, releases the ActorView and destroys the whole GameObject. This runs
        // whether only the component or the object itself was destroyed.
        Singleton<GFXPlay>.Instance.Stop(gameObject);
        actorView.OnDestroy();
        actorGo = null;
        Destroy(gameObject);
	}

	//---------------事件回调-----------------//

    public virtual void OnMoveEnd()
    {
        // Overrides should call this base method to keep hiding the run effect and clearing
        // inMove.
        HideRunEffect();
        inMove = false;
    }

    public virtual void OnAnimaFrame(string animaName, string frameName)
    {
        
    }

    public virtual void OnClick()
    {

    }

    public virtual void OnHoverIn()
    {

    }

    public virtual void OnHoverOut()
    {

    }

    public virtual void OnHoverStay()
    {

    }

    #region esources
    /// <summary>
    /// 闪烁
    /// </summary>
    /// <param name="_duration"></param>
    public void Blink(float _duration)
    {
        // The coroutine is started by name so that the by-name StopCoroutine can cancel a running
        // blink before the new one starts.
        StopCoroutine("Blink_CO");
        StartCoroutine("Blink_CO", _duration);
    }


    public void StopBlink()
    {
        StopCoroutine("Blink_CO");
        ResetOutLineMaterials();
    }

    protected IEnumerator Blink_CO(float _duration)
    {
        if (matRenderer == null)
        {
            yield break;
        }

        // Materials are ramped one after another, not together: each non-outline material takes
        // the full duration, so two of them take twice _duration.
        foreach (Material _mat in matRenderer.materials)
        {
            //绿光不会变化颜色，用于扫格子不受溶解状态颜色变化影响
            if (_mat.name.Contains("Outline")) continue;

            float timer = 0;
            while (timer <= _duration)
            {
                float ratio = timer / _duration;
                float _value = Mathf.Lerp(1, 4, ratio);
                //要设置大于1不然颜色加变化比较浅。
                //真正想要将对象染成红色，则要将红色设置为大于1的数值来使之更亮更鲜明，
                //红光部分仍会是饱和的。

                float r = (nowR == 1 ? _value : nowR);
                float g = (nowG == 1 ? _value : nowG);
                float b = (nowB == 1 ? _value : nowB);
                _mat.SetVector("_echoRGBA", new Vector4(r, g, b, 1));
                timer += Time.deltaTime;
                yield return null;
            }
            // Each material goes back to the stored tint when its ramp ends.
            _mat.SetVector("_echoRGBA", new Vector4(nowR, nowG, nowB, 1));
        }
    }

    public void ResetOutLineMaterials()
    {
        if (matRenderer != null)
        {
            // Assigns the captured array, which removes the outline entry. Any replacement in slot
            // 0 stays, because ReplaceMaterial writes into this same array.
            matRenderer.materials = originalMaterialsList;
        }
    }

    public void InitOutlineMat()
    {
        if (matRenderer == null) { return; }
        // Render queue 2448 for the appended outline and 2449 for the body materials draws the
        // outline first, so the body covers it.
        outLineMats = new Material[matRenderer.sharedMaterials.Length + 1];
        matRenderer.sharedMaterials.CopyTo(outLineMats, 0);
        outLineMats[matRenderer.sharedMaterials.Length] = ActorProjectorMgr.OutlineMat;

        // green light covered actor
        for (int i = 0; i < outLineMats.Length; i++)
        {
            if (i == outLineMats.Length - 1)
            {
                outLineMats[i].renderQueue = 2448;
            }
            else { outLineMats[i].renderQueue = 2449; }
        }
    }

    public void Outline(bool flag)
    {
        if (matRenderer == null) { return; }
        // Outline is ignored while a replacement material is active, so the replacement is not
        // overwritten.
        if(replaceMaterial!=null){ return; }

        if (flag)
        {
            matRenderer.materials = outLineMats;
        }
        else
        {
            ResetOutLineMaterials();
        }

        // The newly assigned materials get the current tint, but only when some channel is tinted.
        if (nowR != 1 || nowG != 1 || nowB != 1)
        {
            foreach (Material _mat in matRenderer.materials)
            {
                _mat.SetVector("_echoRGBA", new Vector4(nowR, nowG, nowB, 1));
            }
        }
    }

    #endregion
    public void ChangeColor(float _r, float _g, float _b)
    {
        if (matRenderer == null) { return; }

        foreach (Material _mat in matRenderer.materials)
        {
            // Every material is tinted, including the outline. The stored values are what Blink_CO
            // and Outline reapply later.
            _mat.SetVector("_echoRGBA", new Vector4(_r, _g, _b, 1));
        }

        nowR = _r;
        nowG = _g;
        nowB = _b;
    }

    /// <summary>
    /// ！不调用下面的函数
    /// </summary>
    /// <param name="_mat"></param>
    public void ReplaceMaterial(Material _mat)
    {
        // Nothing happens once the current dungeon has ended.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }
        replaceMaterial = _mat;
        if (matRenderer != null)
        {
            originalMaterialsList[0] = replaceMaterial;
            matRenderer.materials = originalMaterialsList;
        }

        // Animation speed is set to 0 to freeze the pose; ResetReplaceMaterial sets it back to 1.
        Unity.ChangeAnimationSpeed(actorView.GetAnim(), 0);
    }

    public void ResetReplaceMaterial()
    {
        if (matRenderer == null) { return; }
        replaceMaterial = null;
        originalMaterialsList[0] = originalMaterial;
        matRenderer.materials = originalMaterialsList;
        Unity.ChangeAnimationSpeed(actorView.GetAnim(), 1);
    }

    public bool InReplaceMaterial()
    {
        return (replaceMaterial != null);
    }

    public void Shake(){
        StopCoroutine("StartShake");
        StartCoroutine("StartShake", 0.3f);
    }

    IEnumerator StartShake(float _duration){
        float timer = 0;
        while(timer <= _duration){
            // Each frame the model child is offset in X and Z by 0 to 0.2 (Random.value divided by
            // 5) for 0.3 s. Afterwards it is reset to zero, not to its earlier position.
            actorGo.transform.localPosition = new Vector3(UnityEngine.Random.value / 5, 0, UnityEngine.Random.value / 5);
            timer += Time.deltaTime;
            yield return null;
        }
        actorGo.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 如果正在聚合，返回False
    /// </summary>
    /// <returns></returns>
    public bool NotInFusion(){
        // Only the empty string counts as no attack. Any other name is looked up, and the result
        // is false only when that state's weight is exactly 1.
        if (CurAttackName == string.Empty)
        {
            return true;
        }
        Animation anim = actorView.GetAnimation();

        try
        {
            AnimationState cur = anim[CurAttackName];
            return cur.weight != 1;
        }
        catch
        {
            // Any exception during the lookup, such as a name with no state, is logged and gives
            // true.
            Debug.LogError(CurAttackName);
        }

        return true;
    }

    public float GetBoneOffset()
    {
        if (bone == null)
        {
            return 0;
        }
        float offset = bone.localPosition.y - normalBonePosY;
        // Raises under 1.5 count as 0; e.g. a bone 2.0 above rest returns 2.0, while 1.2 returns
        // 0.
        offset = offset < 1.5f ? 0 : offset;
        return offset;
    }

    public void ShowRunEffect()
    {
        if (runEffectGo != null)
        {
            runEffectGo.gameObject.SetActive(true);
        }
    }

    public void HideRunEffect()
    {
        if (runEffectGo != null)
        {
            runEffectGo.gameObject.SetActive(false);
        }
    }

    public string GetActorGoName()
    {
        if(actorGo == null){
            return string.Empty;
        }
        return actorGo.name;
    }

    public System.Collections.Generic.List<GameObject> swordList = new System.Collections.Generic.List<GameObject>();
}
