/*
 * Specializes the base AI for player fighters. With auto-battle on, it leads the whole friendly
 * team toward the nearest enemy, first regrouping the formation when a member other than index 0
 * stands closest. When battle ends outside the arena, it sends the fighter back to its slot around
 * the focused actor. Sighting an enemy moves the fighter to its slot beside that enemy and can add
 * a brief stop. hasTryResetFormation, set on every friend, makes a regroup happen once before the
 * team advances.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAI : BaseAI
{
    /// <summary>
    /// 主角自动战斗 每帧从多个目标中选择一个以一定速度跑动过去
    /// 优化处理  在自动战斗模式下允许主角自动切换AI目标，
    /// 可切换的判断条件是当前目标死亡且需求自动切换目标
    /// 需求自动切换目标的判断条件为 距离上一次切换时间超过1秒钟或者检测所属于目标被其他队伍选择
    /// 如果该条件满足则会切换成这个目标，如果该目标 为空则按照范围最大选择
    /// </summary>
    public bool autoSelect = false;

    public bool followLeader = false;

    /// <summary>
    /// Set on every friend when a regroup is issued and cleared as each friend advances, so one
    /// regroup is tried per approach.
    /// </summary>
    public bool hasTryResetFormation = false;

    public PlayerAI(PlayerFightObj _obj): base(_obj)
    {
       
    }

    private PlayerFightObj playerObj
    {
        get
        {
            return (PlayerFightObj)obj;
        }
    }

    public override void Process()
    {
        HelpAttackTarget();
    }

    /// <summary>
    /// 每逻辑更新执行
    /// </summary>
    public override void ProcessEveryTime()
    {
        //检测是否有敌人进入自己得作战范围
        CheckWarningRange();

        //敌人进入作战范围后需要继续做的事情
        AttackHandle();

        // Auto movement runs after attack handling, so it sees any command issued this update.
        if (autoSelect)
        {
            MoveToNearestEnemy();
        }
        AddBattleTime();
    }

    private void MoveToNearestEnemy()
    {
        Dictionary<int, BaseFightObj> friendList = Singleton<ObjectControlMgr>.Instance.GetFriendList(obj.fightGroupType); ;
        // Auto movement waits for the whole team. Any member in battle, with a living target, with
        // a command, or unable to move stops it.
        foreach (BaseFightObj fightObj in friendList.Values)
        {
            if (fightObj.ai.inBattle || (fightObj.ai.attackTarget != null && !fightObj.ai.attackTarget.IsDeath() || fightObj.commandMng.hasCommand || !fightObj.CanMove()))
            {
                return;
            }
        }

        Dictionary<int, BaseFightObj> _enemyList = Singleton<ObjectControlMgr>.Instance.GetEnemyList(obj.fightGroupType);
        if (_enemyList == null)
        {
            return;
        }
        // Searches the full MaxRange, not the warning range.
        BaseFightObj enemy = SkillUtility.GetNearestObj(obj, _enemyList, PluginSingleton<GeneralDefine>.Instance.MaxRange);
        if(enemy == null)
        {
            return;
        }
        

        //步骤一检查己方是否满足站位需求 
        float checkRange = PluginSingleton<GeneralDefine>.Instance.MaxRange;
        // Stays -1 if no friend is closer than MaxRange, which the check below also treats as not
        // index 0.
        int indexMin = -1;
        Vector3 resetBattlePos = Vector3.zero;
        //检查当前最近敌人在哪个方位 
        foreach (BaseFightObj fightObj in friendList.Values)
        {

            // Keeps the friend nearest the enemy, along with its stand index and position. With
            // friends at distances 8 and 5, the one at 5 is kept.
            float dis = Vector3.Distance(fightObj.position, enemy.position);
            if (dis < checkRange)
            {
                checkRange = dis;
                indexMin = ((PlayerFightObj)fightObj).standIndex;
                resetBattlePos = fightObj.position;
            }
        }
        //如果当前队伍不是最小Index 则需要重新布置战斗阵型
        if (indexMin != 0 && !hasTryResetFormation && !Singleton<DungeonMgr>.Instance.IsArena())
        {
            // Y is flattened so the facing stays horizontal.
            Quaternion lookPos = Quaternion.LookRotation(enemy.position.SetY(0) - resetBattlePos.SetY(0));
            Vector3 moveCenterPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(resetBattlePos, lookPos, indexMin);
           
            foreach (BaseFightObj fightObj in friendList.Values)
            {
                if (enemy != null)
                {
                    // A lone fighter moves to the centre itself instead of to a slot.
                    if (friendList.Count == 1)
                    {
                        fightObj.commandMng.PushFront(new Command.SpeedUpMove(moveCenterPos, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, 0, 0));
                    }
                    else
                    {
                        fightObj.commandMng.PushFront(new Command.SpeedUpMove(Singleton<ObjectControlMgr>.Instance.GetStandPos(moveCenterPos, lookPos, ((PlayerFightObj)fightObj).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius), PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, 0, 0));
                    }
                }

                ((PlayerAI)fightObj.ai).hasTryResetFormation = true;
            }

            // Returns so the advance comes on a later update, once everyone is idle again and
            // hasTryResetFormation is set.
            return;
        }
        


        //步骤2
        foreach (BaseFightObj fightObj in friendList.Values)
        {
            if (enemy != null)
            {
                // Every friend charges the enemy at AutoBattleSpeedUp and stops at its own attack
                // range plus the enemy's radius.
                fightObj.commandMng.PushFront(new Command.SpeedUpMove(enemy.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, fightObj.attackRange + enemy.radius, enemy.sid, false, true));
              
                ((PlayerAI)fightObj.ai).hasTryResetFormation = false;
            }
        }
    }

    protected override void BattleStateChange(bool inBattle)
    {
        base.BattleStateChange(inBattle);

        //战斗状态改变的时候是否需要展示箭头状态
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.ArrowDefense &&
            playerObj.IsLeader && !autoSelect)
        {
            ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).ShowArrow(!inBattle);
        }

        //战斗状态改变的时候进行出阵型处理
        if (inBattle)
        {
            // Only leaving battle triggers the regroup below.
            return;
        }


        if (!inBattle)
        {
            //如果是竞技场模式 不需要检查
            if (Singleton<DungeonMgr>.Instance.IsArena())
            {
                return;
            }

            //检查周边是否还有怪物
            Dictionary<int, BaseFightObj> enemys = Singleton<ObjectControlMgr>.Instance.GetEnemyList(obj.fightGroupType);
            if (enemys == null)
            {
                return;
            }
            // A nearby enemy turns the formation to face it. Otherwise the focused actor's own
            // rotation is kept.
            BaseFightObj enemy = SkillUtility.GetNearestObj(obj, enemys, PluginSingleton<GeneralDefine>.Instance.MaxRange);

            //以Focus 的其实朝向作为标准 如果怪物存在的话基于怪物的朝向 计算 战斗状态下的阵型朝向
            Actor focusActor = Singleton<FocusActor>.Instance.Target;
            if (focusActor == null)
            {
                return;
            }

            Quaternion centerRot = focusActor.transform.rotation;
            if (enemy != null)
            {
                centerRot = Quaternion.LookRotation(enemy.position.SetY(0) - focusActor.position.SetY(0));
            }

            PlayerFightObj curPlayerFightObj = (PlayerFightObj)Singleton<ObjectControlMgr>.Instance.GetObject(focusActor.sid);

            if (curPlayerFightObj == null)
            {
                return;
            }
            // The centre comes from the focused actor's stand index, so each member computes its
            // own slot around the same centre.
            Vector3 moveCenterPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(focusActor.position, centerRot, curPlayerFightObj.standIndex);

            //围绕阵型中心的正确位置跑过去
            obj.commandMng.Push(new Command.SpeedUpMove(Singleton<ObjectControlMgr>.Instance.GetStandPos(moveCenterPos, centerRot, ((PlayerFightObj)obj).standIndex,  PluginSingleton<GeneralDefine>.Instance.StandRadius), PluginSingleton<GeneralDefine>.Instance.NoticeSpeedUp, 0, 0));

        }
    }

    protected override List<BaseFightObj> GetGroup()
    {

        // Attackers help any attacker. Defenders help only those sharing this fighter's group, and
        // null entries are skipped.
        if (playerObj.fightGroupType == FightGroupType.Attacker)
        {
            return new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
        }
        else
        {
            List<BaseFightObj> groupList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);

            List<BaseFightObj> _real = new List<BaseFightObj>();
            for (int i = 0; i < groupList.Count; i++)
            {
                BaseFightObj fightObj = groupList[i];
                if (fightObj == null)
                {
                    continue;
                }
                if (fightObj.group == obj.group)
                {
                    _real.Add(fightObj);
                }
            }
            return _real;
        }
    }

    protected override void AttackHandle()
    {
        if (!canAtk)
        {
            return;
        }
        if (attackTarget == null || attackTarget.IsDeath() || obj.commandMng.hasCommand)
        {
            return;
        }

        int chooseSkillId = obj.normalAttackId;

        // When the active skill is ready, the extra active skill is cast in its place if one is
        // set. Readiness is checked only on the active skill.
        if (autoCastSkill && obj.activeSkillId != 0 && obj.skillInfoMng.CanCast(obj.activeSkillId))
        {
            chooseSkillId = obj.extraActiveSkillId == 0 ? obj.activeSkillId : obj.extraActiveSkillId; ;
        }

        Singleton<ObjectControlMgr>.Instance.CastChooseTarget(obj, chooseSkillId);
    }

    /// <summary>
    /// 发现敌人时的处理过程
    /// </summary>
    /// <param name="target"></param>
    protected override void NoticeHanle(BaseFightObj target)
    {
        //如果在移动途中 删除移动命令  使移动可终止
        bool isMoving = obj.InMove;

        Command.Detail.CommandBase curCommand = obj.commandMng.RemoveCurrent();
        if (curCommand != null)
        {

            if (isMoving)
            {
                //需要移动到敌人的正确位置上
                PlayerFightObj myObj = (PlayerFightObj)Singleton<ObjectControlMgr>.Instance.GetObject(playerObj.sid);
                // Heads for this fighter's formation slot around the enemy, using the enemy's
                // rotation, rather than for the enemy itself.
                Vector3 right = Singleton<ObjectControlMgr>.Instance.GetStandPos(target.position, target.rotation, myObj.standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
                float stopRadius = obj.attackRange + target.radius;
                if (DungeonType.ArrowDefense == Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType &&
                    obj.fightGroupType == FightGroupType.Attacker)
                {
                    obj.commandMng.PushFront(new Command.SpeedUpMove(right, PluginSingleton<GeneralDefine>.Instance.NoticeSpeedUp, stopRadius, target.sid, false, true));
                }
                else
                {
                    obj.commandMng.PushFront(new Command.Move(right, stopRadius, target.sid, false, true));
                }
            }
            else
            {
                curCommand.started = false;
                obj.commandMng.PushFront(curCommand);
            }

        }
        // Pushed to the front after the move, so the stop runs first. The def combat type uses
        // DefendNoticeTime, and every other type uses NormalNoticeTime.
        if (needNotice)
        {
            float noticeTime = obj.combatType == CombatType.def ? PluginSingleton<GeneralDefine>.Instance.DefendNoticeTime : PluginSingleton<GeneralDefine>.Instance.NormalNoticeTime;
            obj.commandMng.PushFront(new Command.Stop(noticeTime));
        }

        AddHatred(target.sid, PluginSingleton<GeneralDefine>.Instance.GetNoticeHarted(target.combatType));
    }

    /// <summary>
    /// 帮助被攻击目标
    /// </summary>
    protected override void HelpAttackTarget()
    {
        //自动战斗的时候 必须允许也只能执行自动战斗那套逻辑
        if (!helpAttackTarget && !autoSelect || (inBattle || (attackTarget != null && !attackTarget.IsDeath() || obj.commandMng.hasCommand)))
        {
            return;
        }

        // Helping runs when either helpAttackTarget or autoSelect is on, and only for an idle
        // fighter out of battle.
        foreach (BaseFightObj fightObj in GetGroup())
        {
            if (fightObj.ai.attackTarget != null && !fightObj.ai.attackTarget.IsDeath())
            {
                obj.commandMng.Push(new Command.Move(fightObj.ai.attackTarget.position, 0, fightObj.ai.attackTarget.sid));
                break;
            }
        }
    }
}
