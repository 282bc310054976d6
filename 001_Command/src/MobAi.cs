/*
 * Specializes the base AI for monsters. It casts the active skill whenever it is ready, wanders
 * near its birth position after five idle seconds, helps defenders in its own group, and decays
 * hatred toward the lowest entry on every Process call. A boss-flagged monster also announces the
 * encounter when it enters battle. SetBirthPos must be called before patrolling, or the patrol
 * centre is the zero vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobAI : BaseAI
{
    public bool canPatrol = true;
    private Vector3 birthPos;
    private float lastRecordPatrolTime;
    private float recordPatrolTimeCount;

    //开始巡逻所需时间
    private const float PATROL_START_TIME = 5f;

    //巡逻半径
    private const float PATROL_RANGE = 3f;
   
    public MobAI(MobFightObj _obj) : base(_obj)
    {
        // Monsters cast their active skill automatically whenever CanCast allows it.
        autoCastSkill = true;
    }

    private MobFightObj mobObj
    {
        get { return (MobFightObj) obj; }
    }

    public void SetBirthPos(Vector3 _birthPos)
    {
        birthPos = _birthPos;
    }

    public override void Process()
    {
        HelpAttackTarget();

        //每帧检测是否满足巡逻条件
        CheckPatrol();

        CheckHartedDelete();
    }

    protected override void AttackHandle()
    {
        if(!canAtk)
        {
            return;
        }
        if (attackTarget == null || attackTarget.IsDeath() || obj.commandMng.hasCommand)
        {
            return;
        }

        int chooseSkillId = obj.normalAttackId;

        // The active skill replaces the normal attack when one is set and CanCast allows it.
        if (autoCastSkill && mobObj.activeSkillId != 0 && mobObj.skillInfoMng.CanCast(mobObj.activeSkillId))
        {
            chooseSkillId = mobObj.activeSkillId;
        }

        Singleton<ObjectControlMgr>.Instance.CastChooseTarget(obj, chooseSkillId);
    }

    /// <summary>
    /// 巡逻的方式是当前处在空闲状态持续空闲5秒钟 才开始巡逻
    /// </summary>
    private void CheckPatrol()
    {
        if(!canPatrol)
        {
            return;
        }
        // Any activity resets the idle timer, so a patrol needs an unbroken idle period.
        if (inBattle || (attackTarget != null && !attackTarget.IsDeath() || obj.commandMng.hasCommand))
        {
            lastRecordPatrolTime = Time.time;
            recordPatrolTimeCount = 0;
            return;
        }

        // Adds the real time since the last call, so the count does not depend on the call rate.
        // With calls 0.5 s apart, it reaches 5 s after ten idle calls.
        recordPatrolTimeCount += Time.time - lastRecordPatrolTime;
        lastRecordPatrolTime = Time.time;
        if (recordPatrolTimeCount >= PATROL_START_TIME)
        {
            PatrolHandle();
            // After the reset, the next patrol comes only after another 5 idle seconds. The patrol
            // move's own command keeps resetting the timer until that move finishes.
            recordPatrolTimeCount = 0;
        }
    }

    /// <summary>
    /// 巡逻处理
    /// </summary>
    private void PatrolHandle()
    {
        // Picks a point in a 6 by 6 square centred on birthPos and keeps its height. Float
        // Random.Range includes both ends.
        float xValue = Random.Range(birthPos.x - PATROL_RANGE,birthPos.x + PATROL_RANGE);

        float zValue = Random.Range(birthPos.z - PATROL_RANGE, birthPos.z + PATROL_RANGE);
        Vector3 patrolPos = new Vector3(xValue, birthPos.y, zValue);

        mobObj.commandMng.Push(new Command.Move(patrolPos));

    }


    protected override List<BaseFightObj> GetGroup()
    {
        List<BaseFightObj> groupList = new List<BaseFightObj>();
        // The group is every defender that shares this monster's group value, including the
        // monster itself.
        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            if (fightObj != null && fightObj.group == mobObj.group)
            {
                groupList.Add(fightObj);
            }
        }
        return groupList;
    }

    protected override void BattleStateChange(bool inBattle)
    {
        base.BattleStateChange(inBattle);

        // A boss flagged monster also sends RoleGotoBattle when it enters battle, and its level's
        // boss story and guide steps begin.
        if(((MobFightObj)obj).isBoss &&  inBattle)
        {
            Send.SendMsg(SendType.RoleGotoBattle, obj.sid);
            WinMsg.SendMsg(WinMsgType.MeetBoss, Singleton<DungeonMgr>.Instance.CurDungeon.dungeonId);
        }
    }

    private void CheckHartedDelete()
    {
        // Finds the smallest hatred value. With an empty table, both loops do nothing.
        float minValue = 0;
        int count = hatredList.Count;
        List<HatredInfo> hatreds = new List<HatredInfo>(hatredList.Values);
        for (int i = 0; i < count; i++)
        {
            HatredInfo hatredInfo = hatreds[i];
            if(i == 0)
            {
                minValue = hatredInfo.value;
            }
            minValue = Mathf.Min(minValue, hatredInfo.value);
        }

        for (int i = 0; i < count; i++)
        {
            HatredInfo hatredInfo = hatreds[i];
            // Each entry decays toward that minimum, so the lowest entry stays where it is and the
            // others close in on it.
            hatredInfo.CheckHartedDelete(minValue);
        }
    }
}
