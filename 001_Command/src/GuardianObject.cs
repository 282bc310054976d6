/*
 * Spawns a guardian model from a model id and keeps it animated. Create loads the prefab, applies
 * the global guardian scale, attaches this component, names the object after the model and caches
 * the first Animation among its children. Update restarts the idle clip whenever nothing is
 * playing, so a skill started by PlaySkill plays once and then falls back to idle.
 */
using UnityEngine;

public class GuardianObject : MonoBehaviour
{
    private Animation anim;

    public int sid;//guardian的实例id

    public static readonly string[] animTypeArray = 
    {
        "Idle_1", // 1 idle
        "Skill_1",// 2 skill
        "Run_1",// 3 walk
        "RandomIdle_1",// 4 randomIdle
	};

    public static GuardianObject Create(int _sid,int _dataID)
    {
        string modelName = GetModelName(_dataID);
        GameObject go = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob(modelName, true);
        
       
        if (null == go)
        {
            Debug.LogError("ob null");
            return null;
        }

        go.transform.localScale = new Vector3(PluginSingleton<GeneralDefine>.Instance.GuardianScale, 
            PluginSingleton<GeneralDefine>.Instance.GuardianScale, 
            PluginSingleton<GeneralDefine>.Instance.GuardianScale);
        GuardianObject obj = go.AddMissingComponent<GuardianObject>();
       
        obj.sid = _sid;
        go.name = modelName;
        obj.anim = go.GetComponentInChildrenFast<Animation>();
        return obj;
    }

    private static string GetModelName(int _ModelID)
    {
        // The id goes straight to the model table, without a card lookup.
        RefModel modelData = RefModel.GetModel(_ModelID);
        if (modelData == null)
        {
            Debug.LogError("error model id :" + _ModelID);
            return string.Empty;
        }
        return modelData.Name;
    }

    public void Update()
    {
        if (anim != null && !anim.isPlaying)
        {
            anim.Play(ModelPreview.animTypeArray[(int)GuardianAnimationType.IDLE]);
        }
    }

    public void PlaySkill()
    {
        if (anim != null)
        {
            var clip_name = animTypeArray[(int)GuardianAnimationType.SKILL];            
            anim.CrossFade(clip_name);
            var state = anim[clip_name];            
            // WrapMode.Once lets the skill stop by itself, after which Update plays idle again.
            state.wrapMode = WrapMode.Once;
            anim.cullingType = AnimationCullingType.AlwaysAnimate;// 即使物体不可见也会播放，否则会播放到下一个动画。            
        }       
    }
}
