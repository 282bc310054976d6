/*
 * Drives a boss through a scripted list of RefBossAI entries, loaded from the card's paramOne, in
 * place of the base range-and-attack loop. Before battle it only watches for attackers in range.
 * Once in battle, each update advances a timer; when the owner has no command, it takes the next
 * entry, builds a command from it and wraps to the start after the last one. A PreWarning entry
 * records a position that a later DirectorySelect Cast can aim at, so entry order matters.
 * ReplaceCommand swaps in a whole new script and restarts it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss AI
/// </summary>
public class BossAI : BaseAI
{
    /// <summary>
    /// Index of the next script entry to run, kept inside the list by modulo.
    /// </summary>
    private int commandIndex = 0;

    /// <summary>
    /// The target used by the script, separate from the base attackTarget.
    /// </summary>
    private BaseFightObj curAttackTarget;

    private RefBossAI curCommand;
    private List<RefBossAI> bossAIList = new List<RefBossAI>();

    /// <summary>
    /// 预警时选择的方向
    /// </summary>
    private Vector3 prePos;

    /// <summary>
    /// Holds the commandIndex recorded just after an entry started, or -1. StartCommand uses it to
    /// apply that entry's delay once.
    /// </summary>
    private float waitIndex = -1;
    /// <summary>
    /// Time accumulated since the last wait began, compared against needCumulativeTime before the
    /// script may continue.
    /// </summary>
    private float cumulativeTime = 0;
    private float needCumulativeTime = 0;

    public BossAI(BaseFightObj _obj): base(_obj)
    {
        bossAIList.Clear();
        RefCard refCard = RefCard.GetCardData(obj.cardId);
        // A card without a script leaves the list empty, and every script step then returns early.
        if (refCard.paramOne == string.Empty)
        {
            Debug.LogError("此boss没有Ai：" + obj.cardId);
            return;
        }
        // int.Parse throws if paramOne is not a whole number.
        bossAIList = RefBossAI.GetBossAIList(int.Parse(refCard.paramOne));
    }

    /// <summary>
    /// An empty override, so a boss never runs the base ally-help step.
    /// </summary>
    public override void Process()
    {
        //boss无需额外处理
    }

    public override void ProcessEveryTime()
    {
        //boss只执行这一套逻辑
        if (inBattle)
        {
            StartCommand();
        }
        else
        {
            CheckWarningRange();
        }
        AddBattleTime();
    }

    protected override void CheckWarningRange()
    {
        //已经进入攻击状态  不做检检测因为附近的小怪可能已经被攻击过了  不该主动进入攻击状态了
        if (inBattle)
        {
            return;
        }
        // Scans attackObjList directly rather than the enemy list for the boss's own group.
        BaseFightObj enemy = SkillUtility.GetNearestObj(obj, Singleton<ObjectControlMgr>.Instance.attackObjList, obj.warningRange);

        if (enemy != null)
        {
            IntoBattle(enemy);
        }
    }

    /// <summary>
    /// 强制进入战斗状态
    /// </summary>
    /// <param name="attacker"></param>
    public override void IntoBattle(BaseFightObj attacker)
    {
        // Unlike the base version, this neither calls BattleStateChange nor sets attackTarget.
        // Battle is marked before the empty-script check, so a boss with no script still counts as
        // in battle.
        inBattle = true;

        if (bossAIList.Count == 0)
        {
            Debug.LogError("bossAI is null");
            return;
        }

        Send.SendMsg(SendType.RoleGotoBattle, obj.sid);

        // Restarts the script at its first entry.
        cumulativeTime = 0;
        commandIndex = 0;
    }

    private void StartCommand()
    {
        if (bossAIList.Count == 0)
        {
            return;
        }
        // Waits until needCumulativeTime seconds have built up. For example, after an entry starts
        // it waits 1 s before considering the next one.
        cumulativeTime += Time.deltaTime;
        if(cumulativeTime < needCumulativeTime)
        {
            return;
        }
        needCumulativeTime = 0;
        // Nothing new starts while the previous entry's command is still in the command manager.
        if (!obj.commandMng.hasCommand)
        {
            if (curCommand != null && curCommand.nextCommandDelay != 0)
            {
                // waitIndex equals commandIndex only on the first idle check after an entry
                // started, so that entry's nextCommandDelay, in milliseconds, is applied once. For
                // example, 1500 adds a further 1.5 s pause, then waitIndex resets and the
                // following call starts the next entry.
                if (waitIndex == commandIndex)
                {
                    cumulativeTime = 0;
                    needCumulativeTime = curCommand.nextCommandDelay / 1000f;
                    waitIndex = -1;
                    return;
                }
            }

            curCommand = bossAIList[commandIndex];
            commandIndex++;
            // Wraps to 0 after the last entry, so the script repeats.
            commandIndex = commandIndex % bossAIList.Count;
            CheckCommand();

            cumulativeTime = 0;
            // A fixed 1 s gap follows every started entry, and it is counted before the
            // empty-command check.
            needCumulativeTime = 1;
            waitIndex = commandIndex;
        }
    }

    /// <summary>
    /// 检查命令 并开始
    /// </summary>
    private void CheckCommand()
    {
        if (obj == null)
        {
            return;
        }

        switch (curCommand.commandType)
        {
            case CommmandType.Wait:
                {
                    // For Wait, paramOne is in milliseconds, so 2000 stops the boss for 2 s.
                    obj.commandMng.Push(new Command.Stop(curCommand.paramOne / 1000f));
                    break;
                }

            case CommmandType.Cast:
                {

                    // Target selection runs first even for DirectorySelect, where it changes
                    // nothing.
                    SelectAttackTarget();
                    int skillId = GetSkillId();                  
                    if (skillId == 0)
                    {
                        // A skill id of 0 marks an out-of-range skill index. The entry is skipped
                        // and the script moves on.
                        return;
                    }
                    // Every mode except DirectorySelect needs a non-null target and casts at it by
                    // sid.
                    if((TargetSelect)System.Enum.Parse(typeof(TargetSelect), curCommand.paramTwo) != TargetSelect.DirectorySelect)
                    {
                        if (curAttackTarget == null)
                        {
                            return;
                        }
                        Singleton<ObjectControlMgr>.Instance.TryCastSkill(obj.sid, curAttackTarget.sid, skillId);
                    }
                    else
                    {
                        // DirectorySelect aims at a position instead. A skill that settles on
                        // ground or target and does not move the actor strikes at the boss's own
                        // position; every other skill strikes at prePos from the last PreWarning.
                        AttackType attackType = GetAttackType(skillId);
                        // Requires the skill to have an entry in skillActualInfoList.
                        RefSkillInfo refSkillInfo = obj.skillInfoMng.skillActualInfoList[skillId].refSkillInfo;
                        if (refSkillInfo.SettlePos == SettlePos.Ground || refSkillInfo.SettlePos == SettlePos.Target)
                        {
                            if(refSkillInfo.MoveActor == 0)
                            {
                                obj.commandMng.Push(new Command.AttackInPos(skillId, obj.position, attackType));
                            }
                            else
                            {
                                obj.commandMng.Push(new Command.AttackInPos(skillId, prePos, attackType));
                            }
                        }
                        else
                        {
                            obj.commandMng.Push(new Command.AttackInPos(skillId, prePos, attackType));
                        }
                       
                    }
                    
                    break;
                }
            case CommmandType.PreWarning:
                {
                    SelectAttackTarget();
                    if (curAttackTarget == null)
                    {
                        return;
                    }
                    // Records the target's position now, so the warning and any later
                    // DirectorySelect cast land where the target stood, not where it moves to.
                    prePos = curAttackTarget.position;
                    int skillId = GetSkillId();
                    if (!obj.skillInfoMng.CanCast(skillId))
                    {
                        Debug.LogError("cd 没好 不得预警 跳过此技能");
                        // A skill still on cooldown skips the warning and also advances past the
                        // next entry, on top of the advance StartCommand already made.
                        commandIndex++;
                        commandIndex = commandIndex % bossAIList.Count;
                        return;
                    }
                    AttackType attackType = GetAttackType(skillId);
                    // Duration is converted from milliseconds, and the alert scale is divided by
                    // 10000, so 15000 becomes 1.5.
                    obj.commandMng.Push(new Command.PreAttack(attackType, curCommand.Duration/1000f,
                                                    curCommand.EffectName, curCommand.AlertEffectName,
                                                    curCommand.AlertEffectPos, curCommand.AlertEffectScale / 10000f,
                                                    prePos, curCommand.SkillAudio));
                    break;
                }
            case CommmandType.NextStep:
                {
                    //客户端发送Boss下一步命令
                    Send.SendMsg(SendType.BossNextStep);
                    break;
                }
            default:
                Debug.LogError("未知的命令 创建命令失败 ：" + curCommand.commandType);
                break;
        }
    }

    /// <summary>
    /// 获取技能ID
    /// </summary>
    /// <returns></returns>
    private int GetSkillId()
    {
        // paramOne is a 1-based position in skillIdList, so 1 gives the first skill. A value above
        // the count logs an error and returns 0.
        if ((int)curCommand.paramOne > obj.skillIdList.Count)
        {
            Debug.LogError("技能索引超过上限:" + curCommand.paramOne);
            return 0;
        }
        return obj.skillIdList[(int)curCommand.paramOne - 1];
    }

    /// <summary>
    /// 通过技能获取攻击类型
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    private AttackType GetAttackType(int _skillId)
    {        
        AttackType attackType;
        // Compares the id with the owner's skill slots in order. Any id that matches none of them
        // falls back to ExtraSkillTwo.
        if (_skillId == obj.normalAttackId)
        {
            attackType = AttackType.NormalAttack;
        }
        else if (_skillId == obj.specAttackId)
        {
            attackType = AttackType.SpecAttack;
        }
        else if (_skillId == obj.activeSkillId)
        {
            attackType = AttackType.ActiveSkill;
        }
        else if (_skillId == obj.extraActiveSkillId)
        {
            attackType = AttackType.ExtraActiveSkill;
        }
        else if (_skillId == obj.extraSkillOne)
        {
            attackType = AttackType.ExtraSkillOne;
        }
        else
        {
            attackType = AttackType.ExtraSkillTwo;
        }
        return attackType;
    }

    /// <summary>
    /// 选择攻击目标
    /// </summary>
    private void SelectAttackTarget()
    {
        switch ((TargetSelect)System.Enum.Parse(typeof(TargetSelect), curCommand.paramTwo))
        {
            case TargetSelect.NearestEnemy:
                {
                    // NearestEnemy keeps the current target while it lives.
                    // CirculatingNearestEnemy picks the nearest again on every call.
                    if (curAttackTarget == null || curAttackTarget.IsDeath())
                    {
                        // The search radius is MaxRange, not the warning range.
                        curAttackTarget = SkillUtility.GetNearestObj(obj, Singleton<ObjectControlMgr>.Instance.attackObjList, PluginSingleton<GeneralDefine>.Instance.MaxRange);
                    }
                    break;
                }
            case TargetSelect.CirculatingNearestEnemy:
                {
                    curAttackTarget = SkillUtility.GetNearestObj(obj, Singleton<ObjectControlMgr>.Instance.attackObjList, PluginSingleton<GeneralDefine>.Instance.MaxRange);
                    break;
                }
            case TargetSelect.AttackerLeader:
                {
                    curAttackTarget = Singleton<ObjectControlMgr>.Instance.GetAttackerLeader();
                    break;
                }
            case TargetSelect.SkillTarget:
                {
                    int skillId = GetSkillId();
                    RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(skillId);
                    if(refSkillInfo == null)
                    {
                        // An unknown skill leaves the previous curAttackTarget in place.
                        return;
                    }
                    curAttackTarget = Singleton<ObjectControlMgr>.Instance.GetSkillTarget(obj, refSkillInfo);
                    break;
                }
            case TargetSelect.DirectorySelect:
                {
                    break;
                }
            default:
                Debug.LogError("未知的 TargetSelect ");
                break;
        }
    }

    /// <summary>
    /// 目前只使用于替换第二阶段的BossAI 二阶段会将完整的BossAI集合替换第一阶段的 
    /// </summary>
    public void ReplaceCommand(List<RefBossAI> newBossAIList)
    {
        // Restarts from the first entry and clears queued commands, so nothing from the old script
        // finishes.
        cumulativeTime = 0;
        commandIndex = 0;
        curCommand = null;
        obj.commandMng.Clear();
        bossAIList.Clear();
        // The given list is stored as the script directly, not copied.
        bossAIList = newBossAIList;
    }
}
