/*
 * Describes skill presentation rows keyed by EffectId. Each row holds the action, sound, camera
 * shake and zoom timing, a range warning, and separate normal and critical effects and sounds for
 * the attack, flight and hit phases. It also holds follow flags and flags for showing the effect
 * in the UI. GetSkillEffect never returns null, so callers can read fields without a null check.
 */
using System.Collections.Generic;

public class RefSkillEffect : RefBase
{

    public int EffectId;                //!!!效果id
    /// <summary>
    /// String fields start as empty strings, so an instance built by the constructor has no null
    /// strings.
    /// </summary>
    public string SkillAction = "";      //技能动作
    public string SkillAudio = "";       // 技能音效
    public string ShakeCameraName = "";// 震屏效果
    public int AmlifyMotionStartTime;   //放大开始时间
    public int AmplifyMotionTime;       //放大时间
    public string RangeWarning = "";// 范围警报表现
    public string AttackPhase = "";// 攻击动作特效
    public bool AttackPhaseFollow;      //攻击动作是否要跟随（false为出生点）
    public bool AttackPhaseNeedStop;    //攻击动作出现时是否需要停止战斗
    public string CritAttackPhase = "";// 暴击攻击动作特效
    public string FlyPhase = "";         // 飞行物阶段特效
    public string FlyAudio = "";         // 飞行物阶段音效
    public string CritFlyPhase = "";     // 暴击飞行物阶段特效
    public string CritFlyAudio = "";     // 暴击飞行物阶段音效
    public string HitTargetPhase = "";   // 被击中时特效
    
    public string HitPhase = "";             //击中动作特效
    public bool HitPhaseFollow;    //被击中动作是否要跟随(false为出生点)
    public string HitAudio = "";             //飞行物撞击时音效
    public string CritHitPhase = "";         //暴击击中动作特效
    public string CritHitAudio = "";         //暴击飞行物撞击时音效

    public bool UseToUI;        //动作表现是否要展示到UI上
    public bool CritUseToUI;    //暴击动作表现是否要展示到UI上

    public RefSkillEffect()
    {
    }

    /// <summary>
    /// Lookups read only this static table, and the blank fallback made on a miss is never added to
    /// it.
    /// </summary>
    public static Dictionary<int, RefSkillEffect> skillEffect = new Dictionary<int, RefSkillEffect>();

    public override string GetFirstKeyName()
    {
        return "EffectId";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);

        EffectId = GetInt("EffectId");
        
        SkillAction = GetString("SkillAction");
        SkillAudio = GetString("SkillAudio");
        ShakeCameraName = GetString("ShakeCameraName");
        AmlifyMotionStartTime = GetInt("AmlifyMotionStartTime");
        AmplifyMotionTime = GetInt("AmplifyMotionTime");
        RangeWarning = GetString("RangeWarning");

        AttackPhase = GetString("AttackPhase");
        AttackPhaseFollow = GetBool("AttackPhaseFollow");
        AttackPhaseNeedStop = GetBool("AttackPhaseNeedStop");
        CritAttackPhase = GetString("CritAttackPhase");

        FlyPhase = GetString("FlyPhase");
        CritFlyPhase = GetString("CritFlyPhase");
        FlyAudio = GetString("FlyAudio");
        CritFlyAudio = GetString("CritFlyAudio");

        HitTargetPhase = GetString("HitTargetPhase");
        HitPhase = GetString("HitPhase");
        CritHitPhase = GetString("CritHitPhase");
        HitPhaseFollow = GetBool("HitPhaseFollow");
        HitAudio = GetString("HitAudio");
        CritHitAudio = GetString("CritHitAudio");

        UseToUI = GetBool("UseToUI");
        CritUseToUI = GetBool("CritUseToUI");

    }

    public static RefSkillEffect GetSkillEffect(int _effectId)
    {
		RefSkillEffect _ref = null;
        skillEffect.TryGetValue(_effectId, out _ref);
        // On a miss, a fresh blank RefSkillEffect is returned with EffectId 0, false flags, zero
        // times and empty strings. Because it is not stored, each miss creates a new one. ID 0
        // counts as no effect and does not log.
        if (_ref == null)
        {
            if (_effectId != 0)
            {
                UnityEngine.Debug.LogError("RefSkillEffect 表格找不到 key:" + _effectId + "    找数值策划");
            }
            _ref = new RefSkillEffect();
        }

        return _ref;
    }

}
