/*
 * Holds the shared combat logic of one fighter. It watches for enemies inside the owner's warning
 * range, tracks battle state and battle time, queues commands on the owner's command manager and
 * keeps a hatred table keyed by sid. Process runs the ally-help step. ProcessEveryTime runs the
 * range check, then attack handling, then battle-time accumulation. The three target properties
 * share one rule: a value from the owner's own fight group is refused. Subclasses override the
 * virtual steps, and HatredInfo stores and decays one hatred entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseAI
{
    /// <summary>
    /// The fighter this AI drives. Every range, command and skill query goes through it.
    /// </summary>
    protected BaseFightObj obj;

    /// <summary>
    /// Read by the subclass attack handling to cast the active skill instead of the normal attack.
    /// The base AttackHandle ignores it.
    /// </summary>
    public bool autoCastSkill = false;
    /// <summary>
    /// PlayerAI's notice handling checks this to decide whether to queue a short stop when it first
    /// sights an enemy.
    /// </summary>
    public bool needNotice = true;
    /// <summary>
    /// 自动帮助被攻击目标
    /// </summary>
    public bool helpAttackTarget = true;

    /// <summary>
    /// 存储仇恨列表
    /// </summary>
    protected Dictionary<int, HatredInfo> hatredList = new Dictionary<int, HatredInfo>();

    /// <summary>
    /// When false, AttackHandle returns before casting anything, although targets and battle state
    /// still update.
    /// </summary>
    public bool canAtk = true;

    public BaseAI(BaseFightObj _obj)
    {
        obj = _obj;
    }

    private BaseFightObj _selectTarget;
    /// <summary>
    /// 主动选中的目标
    /// </summary>
    public BaseFightObj selectTarget
    {
        get { return _selectTarget; }

        set
        {
            // Assigning an ally is logged and ignored, and the previous target is kept. Null is
            // accepted and clears the target.
            if(value != null && value.fightGroupType == obj.fightGroupType)
            {
                Debug.LogError("妖秀啊，自己人打自己人了");
                return;
            }
            _selectTarget = value;
        }
    }

    private BaseFightObj _lockTarget;
    /// <summary>
    /// 被动锁定的目标( 策划称仇恨目标）
    /// </summary>
    public BaseFightObj lockTarget
    {
        get { return _lockTarget; }
        set
        {
            // The same ally guard as selectTarget: an ally value leaves the current lock
            // unchanged.
            if (value != null && value.fightGroupType == obj.fightGroupType)
            {
                Debug.LogError("妖秀啊，自己人打自己人了");
                return;
            }
            _lockTarget = value;
        }
    }


    private BaseFightObj _attackTarget;
    /// <summary>
    /// 攻击目标，（如果锁定了目标以目标优先，否则自动选择范围内最近的）
    /// </summary>
    public BaseFightObj attackTarget
    {
        get
        {
            return _attackTarget;
        }

        set
        {
            // Unlike the other two setters, this one drops an ally silently, without logging.
            if(value != null && value.fightGroupType == obj.fightGroupType)
            {
                return;
            }           
            _attackTarget = value;
        }

    }

    public int moveToTargetSid = 0;

    public bool inNotice;
    /// <summary>
    /// CheckWarningRange and IntoBattle set this. They call BattleStateChange only on a transition,
    /// so listeners get one message per change.
    /// </summary>
    public bool inBattle = false;
    /// <summary>
    /// 危险总时间
    /// </summary>
    public float battleTime;

    /// <summary>
    /// 统计攻击次数
    /// </summary>
    public int attackCount;

    /// <summary>
    /// 每帧执行
    /// </summary>
    public virtual void Process()
    {
        HelpAttackTarget();
    }

    /// <summary>
    /// 每逻辑更新执行
    /// </summary>
    public virtual void ProcessEveryTime()
    {
        //检测是否有敌人进入自己得作战范围
        CheckWarningRange();

        //敌人进入作战范围后需要继续做的事情
        AttackHandle();
        // Runs last, so time is counted only after this update's range check has settled inBattle.
        AddBattleTime();
    }

    /// <summary>
    /// 攻击成功后调用
    /// </summary>
    public void AddCount()
    {
        attackCount ++;
    }

    protected void AddBattleTime()
    {
        // Time is not counted while a buff controls the owner, nor while the owner is out of
        // battle.
        if (obj.buffMgr.IsCurBeControlled())
        {
            return;
        }
        if(!inBattle)
        {
            return;
        }
        // Adds the frame time, so 30 updates at 0.02 s add 0.6 s.
        battleTime += Time.deltaTime;
    }

    /// <summary>
    /// 检查作战范围
    /// </summary>
    protected virtual void CheckWarningRange()
    {
        // A living target keeps the AI on it. The nearest-enemy search runs only when there is no
        // target or the target has died.
        if (attackTarget != null && !attackTarget.IsDeath())
        {
            return;
        }

        Dictionary<int, BaseFightObj> _enemyList = Singleton<ObjectControlMgr>.Instance.GetEnemyList(obj.fightGroupType);
        if (_enemyList == null)
        {
            return;
        }
        // Picks an enemy from that list within the owner's warningRange. A null result is treated
        // below as no enemy in range.
        BaseFightObj enemy = SkillUtility.GetNearestObj(obj, _enemyList, obj.warningRange);

        if (enemy != null)
        {  
            // Notice handling and the battle-start message run only on the first sighting, not on
            // every update spent in battle.
            if(!inBattle)
            {
                NoticeHanle(enemy);
                BattleStateChange(true);
            }

            inBattle = true;
        }
        else
        {
            if(inBattle)
            {
                BattleStateChange(false);
            }
            inBattle = false;
        }
        // Assigned even when null, so losing every enemy also clears attackTarget.
        attackTarget = enemy;
    }

    /// <summary>
    /// 强制进入战斗状态
    /// </summary>
    /// <param name="attacker"></param>
    public virtual void IntoBattle(BaseFightObj attacker)
    {
        // Enters battle and targets the attacker directly, bypassing the warning range. The ally
        // guard in the setter still applies.
        if(!inBattle)
        {
            BattleStateChange(true);
        }
        inBattle = true;
        attackTarget = attacker;
    }

    protected virtual void BattleStateChange(bool inBattle)
    {
        // Broadcasts the new state before the skill manager reacts to it.
        Send.SendMsg(SendType.BattleStateChange, inBattle);

        obj.skillInfoMng.BattleStateChange(inBattle); 
    }

    /// <summary>
    /// 发现敌人时的处理过程
    /// </summary>
    /// <param name="target"></param>
    protected virtual void NoticeHanle(BaseFightObj target)
    {
        //如果在移动途中 删除移动命令  使移动可终止
        bool isMoving = obj.InMove;

        // The move flag is read before the current command is removed, so the choice below
        // reflects what the owner was doing when the enemy appeared.
        Command.Detail.CommandBase curCommand = obj.commandMng.RemoveCurrent();
        if (curCommand != null)
        {
            //如果在移动
            if(isMoving)
            {
                // In arrow-defense dungeons, attackers replace the interrupted move with a sped-up
                // chase, and everyone else gets a plain move. Both stop at attackRange plus the
                // target's radius, for example 2 + 0.5 = 2.5 units.
                if(DungeonType.ArrowDefense == Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType &&
                    obj.fightGroupType == FightGroupType.Attacker)
                {
                    obj.commandMng.PushFront(new Command.SpeedUpMove(target.position, PluginSingleton<GeneralDefine>.Instance.NoticeSpeedUp, obj.attackRange + target.radius, target.sid, true));
                }
                else
                {
                    obj.commandMng.PushFront(new Command.Move(target.position, obj.attackRange + target.radius, target.sid, true));
                }
                
            }
            else
            {
                // A command that is not a move goes back to the front with started reset, so the
                // command manager treats it as not yet started.
                curCommand.started = false;
                obj.commandMng.PushFront(curCommand);
            }         
        }
        // Each sighting adds a fixed hatred amount, chosen by the target's combat type.
        AddHatred(target.sid, PluginSingleton<GeneralDefine>.Instance.GetNoticeHarted(target.combatType));
    }

    /// <summary>
    /// 遇到敌人进入战斗范围需要做的事情
    /// </summary>
    protected virtual void AttackHandle()
    {
        if(!canAtk)
        {
            return;
        }
        // Casting is skipped while the command manager has any command, so the normal attack never
        // cuts into a move or skill already queued.
        if (attackTarget == null || attackTarget.IsDeath() || obj.commandMng.hasCommand)
        {
            return;
        }

        // The base AI uses the normal attack here. Subclasses override this step to pick other
        // skills.
        Singleton<ObjectControlMgr>.Instance.CastChooseTarget(obj, obj.normalAttackId);
    }

    /// <summary>
    /// 帮助被攻击目标
    /// </summary>
    protected virtual void HelpAttackTarget()
    {
        // Only an idle fighter helps: helping must be on, the fighter must be out of battle, and
        // it must have no living target and no command.
        if(!helpAttackTarget || inBattle || (attackTarget != null && !attackTarget.IsDeath() || obj.commandMng.hasCommand))
        {
            return;
        }

        // The first group member with a living target wins. The owner moves to where that target
        // stands now, with a stop radius of 0.
        foreach (BaseFightObj fightObj in GetGroup())
        {
            if (fightObj.ai.attackTarget != null && !fightObj.ai.attackTarget.IsDeath())
            {
                obj.commandMng.Push(new Command.Move(fightObj.ai.attackTarget.position, 0, fightObj.ai.attackTarget.sid));
                break;
            }
        }
    }


    /// <summary>
    /// 获取组内对象
    /// </summary>
    /// <returns></returns>
    protected virtual List<BaseFightObj> GetGroup()
    {

        // The base AI has no group, so helping does nothing unless a subclass supplies one.
        return new List<BaseFightObj>();
    }

    /// <summary>
    /// 增加仇恨
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="value"></param>
    public void AddHatred(int sid, float value)
    {
        // The first hatred from a sid creates a new entry, and its timestamps start now.
        if (!hatredList.ContainsKey(sid))
        {
            hatredList.Add(sid, new HatredInfo());
        }
        hatredList[sid].AddHarted(value);
    }

    /// <summary>
    /// 获取最大仇恨
    /// </summary>
    /// <returns></returns>
    public float GetMaxHatred()
    {
        // Starts at 0, so an empty table, or one with only negative values, returns 0.
        float max = 0;
        foreach (HatredInfo info in hatredList.Values)
        {
            max = Mathf.Max(max, info.value);
        }
        return max;
    }

    public float GetHatred(int sid)
    {
        if (hatredList.ContainsKey(sid))
        {
            return hatredList[sid].value;
        }
        // An unknown sid reads as 0 hatred.
        return 0;
    }

    /// <summary>
    /// 怪物选择被攻击目标
    /// </summary>
    public void HatredChoose()
    {
        //锁定期内且没有才去仇恨列表
        if (selectTarget != null && !selectTarget.IsDeath())
        {
            // The priority order is selectTarget, then lockTarget, then the highest hatred. A dead
            // select or lock target falls through to the next choice.
            attackTarget = selectTarget;
            return;
        }

        //被动目标是最优先的其次是仇恨  找到之后不用往下执行了
        if (lockTarget != null && !lockTarget.IsDeath())
        {
            attackTarget = lockTarget;
            return;
        }

        //如果仇恨列表数量小于2  
        if(hatredList.Count < 2)
        {
            // With fewer than two entries there is nothing to compare, and the current
            // attackTarget stays as it is.
            return;
        }

        float maxHatredValue = 0;
        // Iterates a copy because missing or dead entries are removed from hatredList inside the
        // loop.
        Dictionary<int, HatredInfo> _hatredList = new Dictionary<int, HatredInfo>(hatredList);
        foreach(KeyValuePair<int, HatredInfo> pair in _hatredList)
        {
            BaseFightObj hartedTarget = Singleton<ObjectControlMgr>.Instance.GetObject(pair.Key);
            if(hartedTarget == null || (hartedTarget != null && hartedTarget.IsDeath()))
            {
                hatredList.Remove(pair.Key);
                continue;
            }


            // A strict comparison keeps the first of tied entries in enumeration order, so values
            // 3, 5, 5 pick the first 5. Because the maximum starts at 0, an entry of 0 or less
            // never becomes the target.
            if(pair.Value.value > maxHatredValue)
            {
                maxHatredValue = pair.Value.value;
                attackTarget = hartedTarget;
            }
        }
    }

}

/// <summary>
/// One attacker's hatred value, with the Time.time of its last increase and its last decay.
/// </summary>
public class HatredInfo
{
    /// <summary>
    /// 仇恨值
    /// </summary>
    public float value = 0;

    /// <summary>
    /// 最后增加仇恨时间
    /// </summary>
    public float lastAddTime;

    /// <summary>
    /// 最后减少仇恨时间
    /// </summary>
    public float lastDeleteTime;

    public HatredInfo()
    {
        //数据初始化保证其不呗立即删除了；
        lastAddTime = Time.time;
        lastDeleteTime = Time.time;
    }

    public void AddHarted(float _value)
    {
        // Refreshes lastAddTime, which restarts the keep period during which no decay happens.
        value += _value;
        lastAddTime = Time.time;
    }

    /// <summary>
    /// 检查仇恨减少
    /// </summary>
    public void CheckHartedDelete(float minValue)
    {
        float curTime = Time.time;
        // Decay needs all three conditions: nothing added for longer than HatredKeepTime, at least
        // HatredReduceInterval since the last decay, and a value not below minValue.
        if (curTime - lastAddTime > PluginSingleton<GeneralDefine>.Instance.HatredKeepTime && curTime - lastDeleteTime > PluginSingleton<GeneralDefine>.Instance.HatredReduceInterval && value >= minValue)
        {
            lastDeleteTime = Time.time;
            // Removes a percentage and then a fixed amount, with minValue as the floor. For
            // example, 100 with a 10% cut and a fixed 5 becomes 100 * 0.9 - 5 = 85.
            value = Mathf.Max(minValue, value * (1- PluginSingleton<GeneralDefine>.Instance.HatredReducePer) - PluginSingleton<GeneralDefine>.Instance.HatredReduceFix);
        }
        
    }


}
