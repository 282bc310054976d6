/*
 * Flies a skill projectile each frame toward either a fixed point or a live target actor. On
 * arrival it fires the callbacks, may play a hit effect, and then either retargets for another
 * bounce or stops its effect and destroys itself. Init must run before the first Tick, and Tick
 * only advances while the current dungeon has started. Each bounce writes the new actor back into
 * skillActualInfo.target, so GetExceptList leaves out the last-hit actor on the next search.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class BulletBasic : MonoBehaviour
{
    private BaseFightObj caster = null;
    private BaseFightObj destActor = null;
    private Action onEndEvent = null;
    private Action onHitEvent = null;
    private SettlePos continuePosType;
    private float speed;
    /// <summary>
    /// Divisor for configured speed and bounce range; for example FlySpeed 500 with
    /// FixCastDisFactor 1 gives 5 units per second.
    /// </summary>
    private const float damping = 100;
    private SkillActualInfo skillActualInfo = null;
    private string projectileName;
    private Vector3 destVec;
    /// <summary>
    /// With Fix settling or no actor, the bullet aims at the stored point; otherwise it follows the
    /// actor's current position. Both are raised by offsetY.
    /// </summary>
    private Vector3 nowDestVec
    {
        get
        {
            if (continuePosType == SettlePos.Fix || destActor == null)
            {
                return destVec.SetY(destVec.y + offsetY);
            }
            else
            {
                return destActor.position.SetY(destActor.position.y + offsetY);
            }
        }
    }
    private Vector3 position
    {
        get
        {
            return gameObject.transform.position;
        }
    }
    private float curEjectNum = 0f;
    private float offsetY = 0f;
    public void Init(BaseFightObj _caster, SkillActualInfo _skillActualInfo, string _projectileName, Action _onEndEvent, Action _onHitEvent)
    {
        caster = _caster;
        skillActualInfo = _skillActualInfo;
        destActor = _skillActualInfo.target;
        destVec = _skillActualInfo.castPos;
        continuePosType = _skillActualInfo.refSkillInfo.SettlePos;
        speed = _skillActualInfo.refSkillInfo.FlySpeed / damping * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor;
        projectileName = _projectileName;
        onEndEvent = _onEndEvent;
        onHitEvent = _onHitEvent;
        curEjectNum = 0f;
        // Reads destActor.height, so Init needs a non-null target; the aim point sits at half the
        // target's height minus the effect's record value.
        offsetY = destActor.height / 2f - Singleton<GFXPlay>.Instance.GetEffectRecord(gameObject, projectileName);
    }

    private void Update()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.IsStart())
        {
            Tick();
        }
    }

    public void Tick()
    {
        var vTarget = nowDestVec - transform.position;
        var vTargetDirection = vTarget.normalized;
        var vForward = transform.forward;
        // Lerp clamps t to 1, so once deltaTime is 0.01 or more the heading snaps straight onto
        // the target, while shorter frames turn only partway.
        vForward = Vector3.Lerp(vForward, vTargetDirection, 100 * Time.deltaTime);
        vForward = vForward.normalized;
        var awayVec = vForward * speed * Time.deltaTime;
        var curPos = transform.position + awayVec;
        transform.position = curPos;

        var newTarget = nowDestVec - curPos;
        // Y is flattened so the overshoot test below compares horizontal headings only.
        newTarget.y = 0;
        newTarget.Normalize();

        // Counts as arrival when the direction to the destination has turned 90 degrees or more,
        // meaning the bullet passed it, or when it is within 1 unit (sqrMagnitude at most 1).
        if (Vector3.Angle(vTargetDirection, newTarget) >= 90 || (nowDestVec - transform.position).sqrMagnitude <= 1)
        {
            transform.position = nowDestVec;
            EndHandle();
        }
        Vector3 look = nowDestVec;
        transform.LookAt(look);
    }
    
    public void EndHandle()
    {
        // onEndEvent is cleared after its call, so it fires once per bullet, while onHitEvent
        // fires on every arrival, bounces included.
        if (onEndEvent != null)
        {
            onEndEvent();
            onEndEvent = null;
        }
        if (onHitEvent != null)
        {
            onHitEvent();
        }

        RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
        if (refSkillEffect.HitTargetPhase != string.Empty)
        {
            GameObject hitGameObject;
            BaseObject BaseObjectTarget = null;
            var heightTarget = 0f;
            if (destActor != null)
            {
                BaseObjectTarget = Singleton<ObjectViewMgr>.Instance.GetObject(destActor.sid);
            }
            // For fixed-point settling, the effect is raised by the target object's height above
            // the bullet.
            if (continuePosType == SettlePos.Fix && BaseObjectTarget != null)
            {
                heightTarget = BaseObjectTarget.position.y - gameObject.transform.position.y;
            }
            // Attaches the hit effect to the target's object only when one is found and settling
            // is not fixed; otherwise it plays at the bullet with its yaw zeroed.
            if (BaseObjectTarget != null && continuePosType != SettlePos.Fix)
            {
                hitGameObject = BaseObjectTarget.gameObject;
            }
            else
            {
                hitGameObject = gameObject;
                hitGameObject.transform.eulerAngles = hitGameObject.transform.eulerAngles.SetY(0);
            }
            Singleton<GFXPlay>.Instance.PlayInPos(hitGameObject, refSkillEffect.HitTargetPhase, string.Empty, -1, heightTarget, 1f);
        }

        if (skillActualInfo.refSkillInfo.RangeType == RangeType.Eject)
        {
            // With MaxHit 3: arrivals one and two each retarget, and the third gives 3, which is
            // not below 3, so the bullet is destroyed.
            curEjectNum += 1;
            if (curEjectNum < skillActualInfo.refSkillInfo.MaxHit)
            {
                // Searches around the point just reached, with radius RangeParamOne times
                // FixCastDisFactor divided by damping, skipping the excluded sids.
                destActor = Singleton<ObjectControlMgr>.Instance.GetSkillSelect(caster, skillActualInfo.refSkillInfo, nowDestVec, GetExceptList(), skillActualInfo.refSkillInfo.RangeParamOne * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor / damping, false);
                skillActualInfo.target = destActor;
                if (destActor!=null)
                {
                    destVec = destActor.position;
                    // Returning keeps the bullet alive; later Ticks fly toward the new destVec.
                    return;
                }
            }
        }
        // Reached when bouncing is off, the limit is hit, or no new target was found.
        Singleton<GFXPlay>.Instance.Stop(gameObject, projectileName);
        UnityEngineExtends.Destroy(gameObject);
    }
    /// <summary>
    /// Excludes actors whose hit count reached SingleMaxHit (0 means no limit) plus the current
    /// target. For example, SingleMaxHit 2, counts {7:2, 9:1} and target 9 give [7, 9].
    /// </summary>
    private List<int> GetExceptList()
    {
        List<int> result = new List<int>();
        foreach (var item in skillActualInfo.singleHitCount)
        {
            if (item.Value >= skillActualInfo.refSkillInfo.SingleMaxHit && skillActualInfo.refSkillInfo.SingleMaxHit != 0)
            {
                result.Add(item.Key);
            }
        }
        if (skillActualInfo.target!=null && !result.Contains(skillActualInfo.target.sid))
        {
            result.Add(skillActualInfo.target.sid);
        }
        return result;
    }
    /// <summary>
    /// Drops the actor and callback references held by the destroyed bullet.
    /// </summary>
    private void OnDestroy()
    {
        destActor = null;
        onEndEvent = null;
        onHitEvent = null;
    }
}
