/*
 * Connects an actor's animation, movement and bullet-time callbacks to messages and scene state,
 * mostly through the view object `actorView` and messages keyed by the actor's `sid`.
 * `OnAnimStart`, `OnCast` and `OnAnimEnd` run one-shot effect actions, mark the object as
 * pre-casting, and send cast or animation-end requests. Bullet-time start and end are mirror
 * images: start shows the effect camera, hides health bars and pauses the dungeon, and end undoes
 * each step. Move calls drive the nav mesh agent, and the `warningRange` field holds a range
 * marker between its show and hide calls.
 */
using System;
using UnityEngine;

public class Actor : BaseObject
{
    protected int lv;
    [NonSerialized] public float SpeedUpRate = 1f;
    private GameObject warningRange;
    protected bool isAlive = true;

    public void OnAnimStart()
    {
        // `effectPlayAction` is one-shot: it is cleared after running, so a later start does not
        // replay the effect until something assigns it again.
        if (effectPlayAction != null)
        {
            effectPlayAction();
            effectPlayAction = null;
        }
        // If no object is registered under this `sid`, the method returns without setting the
        // pre-cast flag.
        var obj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if (obj == null)
        {
            return;
        }
        obj.inPreCast = true;
    }

    public void OnCast()
    {
        Req.SendMsg(ReqType.SkillCast, sid);
    }

    public void OnAnimEnd()
    {
        // A dead actor only sends a frame-index change; it neither requests `AnimEndEvent` nor
        // runs `AnimEndHandle`.
        if (isDead)
        {
            Send.SendMsg(SendType.FrameIndexChange, sid);
            return;
        }
        Req.SendMsg(ReqType.AnimEndEvent, sid);
        AnimEndHandle();
    }

    public void OnBulletTimeStart(float _timer)
    {
        // The cast assumes the current stage is a `DungeonStage`; any other stage type throws
        // `InvalidCastException` here.
        var stage = (DungeonStage)Singleton<StageMgr>.Instance.inst;
        stage.GetEffectCamera().SetActive(true);
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("CameraEffect"));
        Send.SendMsg(SendType.BulletTimeStart, sid, _timer);
        HeadUpBloodMgr.ToggleBloodDisplay(false);
        Singleton<DungeonMgr>.Instance.CurDungeon.Pause();
    }

    public void OnBulletTimeEnd()
    {
        var stage = (DungeonStage)Singleton<StageMgr>.Instance.inst;
        stage.GetEffectCamera().SetActive(false);
        // The layer is set to `Layer.TeamMember`, whatever layer the object had before bullet time
        // started.
        NGUITools.SetLayer(gameObject, Layer.TeamMember);
        Send.SendMsg(SendType.BulletTimeEnd);

        HeadUpBloodMgr.ToggleBloodDisplay(true);
        Singleton<DungeonMgr>.Instance.CurDungeon.ReStart();
    }

    /// <summary>
    /// Hook for subclasses, reached only from `OnAnimEnd` when the actor is not dead.
    /// </summary>
    protected virtual void AnimEndHandle()
    {
    }

    /// <summary>
    /// The value is added to 1 and applied to each of the three attack clips that exist; missing
    /// clips are skipped. For example, 0.25 gives speed 1.25 and stores `atkSpeedRate` = 1.25.
    /// </summary>
    public void SetAtkAnimSpeed(float value)
    {
        atkSpeedRate = 1f + value;
        if (actorView.GetAnimation()["Attack_1"] != null)
        {
            Unity.ChangeAnimationSpeed(actorView.GetAnimation(), "Attack_1", 1f + value);
        }
        if (actorView.GetAnimation()["Attack_2"] != null)
        {
            Unity.ChangeAnimationSpeed(actorView.GetAnimation(), "Attack_2", 1f + value);
        }
        if (actorView.GetAnimation()["Critical_1"] != null)
        {
            Unity.ChangeAnimationSpeed(actorView.GetAnimation(), "Critical_1", 1f + value);
        }
    }

    public void SetWarningRange(float range)
    {
        // The marker is stored in warningRange so HideWarningRange can remove it later.
        warningRange = ActorProjectorMgr.SetWarningRange(gameObject, range);
    }

    public void HideWarningRange()
    {
        if (warningRange != null)
        {
            ActorProjectorMgr.HideWarningRange(warningRange);
            // Clearing the reference makes a second hide call do nothing.
            warningRange = null;
        }
    }

    public override void OnMoveEnd()
    {
        base.OnMoveEnd();
        // `forceStopEvent` is also one-shot and runs before the path is reset and the walk
        // animation stops.
        if (forceStopEvent != null)
        {
            forceStopEvent();
            forceStopEvent = null;
        }
        actorView.GetNavMeshAgent().ResetPath();
        actorView.StopAnim(StateName.Walk);
        Req.SendMsg(ReqType.MoveBackStartPos, sid);
    }

    public void PlayMoveTo(Vector3 pos, float stopDis, int trackSid, bool _changePositionByStandId)
    {
        actorView.PlayAnim(StateName.Walk);
        actorView.MoveTo(pos, stopDis, trackSid, _changePositionByStandId);
        inMove = true;
        // Rotation follows the agent only while walking; `PlayStopMove` turns it off again.
        actorView.GetNavMeshAgent().updateRotation = true;
        ShowRunEffect();
    }

    public void PlayStopMove()
    {
        actorView.GetNavMeshAgent().updateRotation = false;
        // Stops by moving to the current position with a tiny stop distance and track sid 0,
        // instead of clearing the path; `inMove` is not changed here.
        actorView.MoveTo(transform.position, 0.01f, 0, false);
    }

    public void PlayAnim(StateName state)
    {
        actorView.PlayAnim(state);
    }

    public void PlaySpecAtk()
    {
        actorView.PlaySpecAtk();
    }

    public void PlayExtraSkill()
    {
        actorView.PlayExtraSkill();
    }

    public void PlayAttackThree()
    {
        actorView.PlayThreeAtk();
    }
}
