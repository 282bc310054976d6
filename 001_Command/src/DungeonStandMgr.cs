/*
 * Keeps allied fighters from piling onto one another in two situations. CheckRunOverlap acts only
 * while every attacker is moving and out of battle. It finds fighters whose ground circles
 * overlap, orders them by distance to their move target, and sends each one a speed adjustment
 * that alternates between +RunAdjustRate and -RunAdjustRate. CheckStandChange acts while the
 * focused player stands still. It scores how deeply each object near that player overlaps the
 * others, and sends the worst-overlapping melee fighters that no enemy targets to a free spot
 * around their own attack target. The three lists are reused across calls and are cleared at the
 * start of each CheckStandChange pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonStandMgr : Singleton<DungeonStandMgr>
{
    /// <summary>
    /// 队友防冲突检测存储的List
    /// </summary>
    List<ActorStruct> checkList = new List<ActorStruct>();

    /// <summary>
    /// 发现撞位的Actor存储的List
    /// </summary>
    List<ActorStruct> changeList = new List<ActorStruct>();

    /// <summary>
    /// Spots already handed out in the current CheckStandChange pass, so that two fighters are not
    /// sent to the same place.
    /// </summary>
    List<NextPositonStruct> nextPositonList = new List<NextPositonStruct>();

    /// <summary>
    /// Eight candidate directions in the fighter's local frame, tried in this order: back first,
    /// then the back diagonals, the sides, the front diagonals, and forward last.
    /// </summary>
    Vector3[] newPositionFaceList = new Vector3[] { Vector3.back, (Vector3.back + Vector3.left).normalized, (Vector3.back + Vector3.right).normalized, Vector3.left, Vector3.right, (Vector3.forward + Vector3.left).normalized, (Vector3.forward + Vector3.right).normalized, Vector3.forward };


    /// <summary>
    /// 跑动中检测队友重合
    /// </summary>
    public void CheckRunOverlap()
    {
        // Returns as soon as any attacker is in battle or standing still, so speeds are adjusted
        // only while the whole team is running.
        foreach(BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            if (fightObj.ai.inBattle)                
                return;
            if (!fightObj.InMove)
                return;
        }
        // Keyed by sid, so a fighter that overlaps several others is added once.
        Dictionary<int, BaseFightObj> overlapFightList = new Dictionary<int, BaseFightObj>();

        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            foreach (BaseFightObj target in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
            {
                if (fightObj.sid == target.sid)
                    continue;
                // Compares ground distance only, since Y is zeroed on both points; with radii 0.5
                // and 0.5 and a flat distance of 0.8, 0.8 < 1.0 and both fighters are marked.
                float distance = Vector3.Distance(Unity.SetY(fightObj.position, 0), Unity.SetY(target.position, 0));
                if (distance < (fightObj.radius + target.radius))
                {
                    if (!overlapFightList.ContainsKey(fightObj.sid))
                        overlapFightList.Add(fightObj.sid, fightObj);
                    if (!overlapFightList.ContainsKey(target.sid))
                        overlapFightList.Add(target.sid, target);
                    // One overlap is enough to mark fightObj, so the break moves on to the next
                    // fighter.
                    break;
                }
            }
        }

        List<BaseFightObj> sortList = new List<BaseFightObj>(overlapFightList.Values);
        // SortByDistance puts the fighter nearest its move target first.
        sortList.Sort(SortByDistance);
        for (int i = 0; i < sortList.Count; i++)
        {
            BaseFightObj fightObj = sortList[i];
            // Alternating signs split neighbours apart: for three sorted fighters, indices 0, 1
            // and 2 get +rate, -rate and +rate.
            float adjustRate = i % 2 == 0 ? PluginSingleton<GeneralDefine>.Instance.RunAdjustRate : -PluginSingleton<GeneralDefine>.Instance.RunAdjustRate;
            Send.SendMsg(SendType.SetSpeedBuffID, fightObj.sid, adjustRate);
        }
    }

    /// <summary>
    /// Compares straight-line distance from each fighter to the object named by its
    /// moveToTargetSid, nearest first; a null fighter, or one whose target can't be found, sorts
    /// after the other.
    /// </summary>
    protected int SortByDistance(BaseFightObj a, BaseFightObj b)
    {
        if (a == null)
            return 1;
        BaseFightObj targetA = Singleton<ObjectControlMgr>.Instance.GetObject(a.ai.moveToTargetSid);
        if (targetA == null)
            return 1;
        if (b == null)
            return -1;
        BaseFightObj targetB = Singleton<ObjectControlMgr>.Instance.GetObject(b.ai.moveToTargetSid);
        if (targetB == null)
            return -1;
        float distanceA = Vector3.Distance(a.position, targetA.position);
        float distanceB = Vector3.Distance(b.position, targetB.position);
        return distanceA.CompareTo(distanceB);
    }

    /// <summary>
    /// 重合度检查，撞则换位置
    /// </summary>
    public void CheckStandChange()
    {
        #region Actor拥挤度检查
        checkList.Clear();
        changeList.Clear();
        nextPositonList.Clear();

        // Works only around the focused player, and only while that player is not moving and not
        // in notice state; its warningRange sets the search radius.
        Actor focusMainActor = Singleton<FocusActor>.Instance.Target;
        if (focusMainActor == null)
            return;

        BaseFightObj focusMainFightObj = Singleton<ObjectControlMgr>.Instance.GetObject(focusMainActor.sid);
        if (focusMainFightObj == null || focusMainFightObj.InMove || focusMainFightObj.ai.inNotice)
            return;

        float warningRange = focusMainFightObj.warningRange;

        // Collects every view object within warningRange of the focused player that has a matching
        // fight object, each starting with zero overlap.
        foreach (BaseObject baseObj in Singleton<ObjectViewMgr>.Instance.objectViewList.Values)
        {
            if (SkillUtility.WithinTheRange(focusMainActor.position, baseObj.position, warningRange))
            {
                BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(baseObj.sid);
                if (fightObj == null)
                    continue;

                ActorStruct item = new ActorStruct();
                item.obj = baseObj;
                item.fightObj = fightObj;

                item.coincidenceFactor = 0f;
                checkList.Add(item);
                // If any nearby fighter is still moving, the whole pass stops here and no one is
                // repositioned.
                if(fightObj.InMove)
                {
                    return;
                }
            }
        }

        int num = checkList.Count;

        // A single object has nothing to overlap.
        if (num <= 1)
            return;

        // For each object, coincidenceFactor sums how far it sinks into every other object; radii
        // 0.5 and 0.5 at distance 0.6 add 0.4. ActorStruct is a class, so the += updates the entry
        // held in checkList.
        for (int i = 0; i < num; i++)
        {
            ActorStruct aitem = checkList[i];
            float aitemRadius = aitem.obj.actorView.GetNavMeshAgent().radius;
            for (int j = 0; j < num; j++)
            {
                ActorStruct bitem = checkList[j];
                if (i == j)
                    continue;
                float bitemRadius = bitem.obj.actorView.GetNavMeshAgent().radius;
                float distance = Vector3.Distance(aitem.obj.position, bitem.obj.position);
                if (distance < (aitemRadius + bitemRadius))
                {
                    aitem.coincidenceFactor += aitemRadius + bitemRadius - distance;
                }
            }

            // An object is marked for moving once its total overlap exceeds half its own radius;
            // with radius 0.5 the threshold is 0.25.
            if (aitem.coincidenceFactor > aitemRadius / 2)
            {
                changeList.Add(aitem);
            }
        }

        int failedCount = changeList.Count;
        if (failedCount <= 0)
            return;

        #endregion

        #region 被选中为攻击目标数量统计
        // For each marked object, counts how many enemies of its fight group currently have it as
        // their attack target, updating the stored entry in place.
        for (int i = 0; i < failedCount; i++)
        {
            ActorStruct item = changeList[i];

            Dictionary<int, BaseFightObj> fightObjList = Singleton<ObjectControlMgr>.Instance.GetEnemyList(item.fightObj.fightGroupType);
            foreach(BaseFightObj fightObj in fightObjList.Values)
            {
                if (fightObj.ai.attackTarget != null && fightObj.ai.attackTarget.sid == item.fightObj.sid)
                    item.beAttackCount++;
            }
        }
        // Puts the most-targeted objects first.
        changeList.Sort(sortByBeAttack);
        #endregion

        #region 计算新的抗重合位置
        foreach (ActorStruct item in changeList)
        {
            // Only fighters that no enemy targets and that have a target of their own are moved;
            // the focused player and ranged fighters (attack range at least ArcherNeedDis) stay
            // where they are.
            if (item.beAttackCount > 0 || item.fightObj.ai.attackTarget == null)
                continue;
            if (item.fightObj.sid == Singleton<FocusActor>.Instance.Target.sid)//主玩家不参与
                continue;
            if(item.fightObj.attackRange >= PluginSingleton<GeneralDefine>.Instance.ArcherNeedDis)
                continue;

            foreach (Vector3 faceVector in newPositionFaceList)
            {
                bool valid = true;
                // The candidate spot is the attack target's position plus the direction rotated by
                // the fighter's own rotation and scaled by its attack range, so the target stays
                // in reach. With attackRange 2 and direction back, the spot lies 2 units from the
                // target along the fighter's backward axis. The spot is then snapped onto the
                // NavMesh.
                Vector3 newPostion = item.fightObj.ai.attackTarget.position + item.obj.transform.rotation * faceVector * item.fightObj.attackRange;
                newPostion = SkillUtility.GetNavMeshNearestPos(item.obj.transform.position, newPostion, true);
                // 检测新位置与最新小兵的位置有无碰撞
                foreach(ActorStruct actor in checkList)
                {
                    // checkList includes the fighter itself, so a spot that overlaps its current
                    // position is rejected as well.
                    if (SkillUtility.WithinTheRange(newPostion, actor.obj.position, item.obj.actorView.GetNavMeshAgent().radius + actor.obj.actorView.GetNavMeshAgent().radius))
                    {
                        valid = false;
                    }
                } 
                // 检测新位置与上次小兵的位置有无碰撞
                foreach (NextPositonStruct next in nextPositonList)
                {
                    if (SkillUtility.WithinTheRange(newPostion, next.nextPosition, item.obj.actorView.GetNavMeshAgent().radius + next.obj.actorView.GetNavMeshAgent().radius))
                    {
                        valid = false;
                    }
                }
                if (valid)
                {
                    // The first spot that passes both checks is taken: a Move command is queued
                    // and the spot is recorded so later fighters in this pass avoid it.
                    item.fightObj.commandMng.Push(new Command.Move(newPostion, 0, 0, true));
                    NextPositonStruct nextPositonStruct = new NextPositonStruct();
                    nextPositonStruct.obj = item.obj;
                    nextPositonStruct.nextPosition = newPostion;
                    nextPositonList.Add(nextPositonStruct);
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Sorts in descending order of beAttackCount; equal counts return 1.
    /// </summary>
    private int sortByBeAttack(ActorStruct structA, ActorStruct structB)
    {
        if (structA.beAttackCount > structB.beAttackCount)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}

/// <summary>
/// Working record for one CheckStandChange pass; being a class, its fields can be changed in place
/// while it sits in a list.
/// </summary>
public class ActorStruct
{
    /// <summary>
    /// 表现层
    /// </summary>
    public BaseObject obj;
    /// <summary>
    /// 逻辑层
    /// </summary>
    public BaseFightObj fightObj;
    /// <summary>
    /// 重合度系数
    /// </summary>
    public float coincidenceFactor;
    /// <summary>
    /// 会被选中为目标的数量
    /// </summary>
    public int beAttackCount;

}

public class NextPositonStruct
{
    /// <summary>
    /// 表现层
    /// </summary>
    public BaseObject obj;
    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 nextPosition;
}
