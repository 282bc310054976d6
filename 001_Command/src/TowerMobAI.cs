/*
 * Drives a tower-defense monster: it walks through a list of waypoints until a hero claims it
 * through SetTarget, then attacks that hero. Process drops a dead target and advances along the
 * waypoints; ProcessEveryTime attacks and adds battle time.
 */
using UnityEngine;
using System.Collections.Generic;
using Command;
using core;
using core.ProtoEnum;

/// <summary>
/// 怪物AI
/// </summary>
public class TowerMobAI : MobAI
{
    /// <summary>
    /// Remaining waypoints; index 0 is the current one.
    /// </summary>
    private List<Vector3> movePosList = new List<Vector3>();

    public TowerMobAI(TowerMobFightObj _obj)
        : base(_obj)
    {
        autoCastSkill = true;
    }

    public void SetMovePos(List<Vector3> _movePosList)
    {
        movePosList = new List<Vector3>(_movePosList);
    }

    /// <summary>
    /// AI处理
    /// </summary>
    public override void Process()
    {
        CheckWarningRange();
        CheckMove();
    }

    public override void ProcessEveryTime()
    {
        AttackHandle();
        AddBattleTime();
    }

    /// <summary>
    /// 检查警戒
    /// </summary>
    protected override void CheckWarningRange()
    {
        // A lost or dead target ends battle, and this AI never picks a new target itself; only
        // SetTarget gives it one.
        if (selectTarget == null || selectTarget.IsDeath())
        {
            selectTarget = null;
            if (inBattle)
            {
                BattleStateChange(false);
                inBattle = false;
            }
            return;
        }
    }

    private void CheckMove()
    {
        if (movePosList.Count == 0) { return; }
        // A waypoint counts as reached within 0.1 units on the horizontal plane; reached waypoints
        // are dropped even during battle, but walking resumes only outside battle.
        if (Vector3.Distance(obj.position.SetY(0), movePosList[0].SetY(0)) < 0.1f)
        {
            movePosList.RemoveAt(0);
        }
        if (inBattle) { return; }
        if (obj.commandMng.hasCommand) { return; }
        if (movePosList.Count == 0) { return; }
        // A move is pushed only when the command queue is empty, so one move command is queued per
        // waypoint.
        obj.commandMng.Push(new Move(movePosList[0], 0, 0, true, false));
    }

    /// <summary>
    /// 攻击处理
    /// </summary>
    protected override void AttackHandle()
    {
        if (!canAtk) { return; }
        if (selectTarget == null || selectTarget.IsDeath() || obj.commandMng.hasCommand) { return; }
        // The active skill replaces the normal attack whenever it is enabled, set and ready.
        int skillId = obj.normalAttackId;
        if (autoCastSkill && obj.activeSkillId != 0 && obj.skillInfoMng.CanCast(obj.activeSkillId))
        {
            skillId = obj.activeSkillId;
        }
        ObjectControlMgr.Instance.CastChooseTarget(obj, skillId);
    }

    public void SetTarget(BaseFightObj _target)
    {
        selectTarget = _target;
        // The first call enters battle and clears queued commands, stopping the walk; later calls
        // only swap the target.
        if (!inBattle)
        {
            BattleStateChange(true);
            inBattle = true;
            obj.commandMng.Clear();
        }
    }
}
