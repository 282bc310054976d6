/*
 * Runs a per-actor queue of commands one at a time, where each command is a small state object for
 * attacking, casting, moving, pausing, celebrating or dying. The manager owns the list and treats
 * index 0 as the running command. Tick gives the head the actor, starts it once, then ticks it on
 * every call until it reports done, after which End runs and the command leaves the queue. Push
 * and PushFront add commands, while Clear and RemoveCurrent drop them and call Cancel instead of
 * End. Several commands work by setting actor flags such as InAttack or InMove and sending
 * messages through Send, and they finish once those flags are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Command.Detail;

public class CommandMng
{
    /// <summary>
    /// Index 0 is the running command and the rest wait in order. A command can sit here started
    /// but not at the head if PushFront put another before it. When it comes back to the front it
    /// resumes with Tick alone.
    /// </summary>
    List<CommandBase> cmdList = new List<CommandBase>();
    BaseFightObj obj = null;
    public CommandBase current
    {
        get
        {
            // Null on an empty queue, which makes Tick do nothing.
            return cmdList.Count > 0 ? cmdList[0] : null;
        }
    }

    public bool hasCommand
    {
        get
        {
            return cmdList.Count > 0;
        }
    }

    public CommandMng(BaseFightObj _actor)
    {
        obj = _actor;
    }

    /// <summary>
    /// Drives the head command one step. On the first call for a command, Start and the first Tick
    /// run in the same call. A command whose Tick returns true at once, such as one using the base
    /// Tick, is therefore started, ended and removed in a single call.
    /// </summary>
    public void Tick()
    {
        CommandBase cur = current;
        if(cur != null)
        {
            if(!cur.started)
            {
                // Start overrides read actor, so it is assigned before Start runs.
                cur.actor = obj;
                cur.Start();
                cur.started = true;
            }
            if (cur.Tick())
            {
                cur.End();
                // Start, Tick or End may have changed the queue. After a Clear it is empty and
                // nothing is removed here, and RemoveCurrent or PushFront can move cur away from
                // index 0.
                if (cmdList.Count > 0)
                {
                    // hasChanged is true when cur is still at the head, so it is removed by index.
                    // Otherwise a command was pushed in front or the head was removed, and cur is
                    // removed by reference if it is still in the list.
                    var hasChanged = ReferenceEquals(current, cur);
                    if (hasChanged)
                        cmdList.RemoveAt(0);
                    else
                        cmdList.Remove(cur);
                }
            }
        }
    }

    public void Clear()
    {
        // On an empty queue no message is sent and nothing is cancelled.
        if (cmdList.Count > 0)
        {
            // The clear message carries the owner's sid and goes out before any Cancel runs.
            Send.SendMsg(SendType.CommandClear, obj.sid);
            // Only a started command is cancelled; queued ones that never ran are simply dropped.
            // A started command can sit behind the head when PushFront put another in front of it.
            foreach (CommandBase cmd in cmdList)
            {
                if (cmd.started)
                {
                    cmd.Cancel();
                }
            }
            cmdList.Clear();
        }
    }

    /// <summary>
    /// Appends to the back, so the command starts only after everything ahead of it has finished or
    /// been removed.
    /// </summary>
    public void Push(CommandBase _cmd)
    {
        cmdList.Add(_cmd);
    }

    public void PushFront(CommandBase _cmd)
    {
        // The displaced head is neither cancelled nor ended. If it was started it later continues
        // from Tick without a second Start.
        cmdList.Insert(0, _cmd);
    }

    /// <summary>
    /// Cancels and drops the head and returns it, or returns null on an empty queue. End is not
    /// called. Cancel runs whether or not the head was ever started, so actor may still be null.
    /// The Cancel overrides below check actor for null, and Stop logs an error in that case.
    /// </summary>
    public CommandBase RemoveCurrent()
    {
        if (cmdList.Count > 0)
        {
            CommandBase result = cmdList[0];
            result.Cancel();
            cmdList.RemoveAt(0);
            return result;
        }

        return null;
    }
}

namespace Command.Detail
{
    /// <summary>
    /// Base of every queued command, with a lifecycle driven by CommandMng. The manager assigns
    /// actor, runs Start once, and runs Tick each step until it returns true, then runs End once.
    /// Cancel takes the place of End when the command is cleared or removed, and started is set by
    /// the manager once Start has run.
    /// </summary>
    public class CommandBase
    {
        //状态
        public BaseFightObj actor;
        public bool started = false;

        public CommandBase()
        {

        }

        public virtual void Start() { }

        /// <summary>
        /// Reports done at once, so a subclass that overrides only Start, like Victory and Dead,
        /// lasts a single Tick.
        /// </summary>
        public virtual bool Tick() 
        {
            return true;
        }

        public virtual void End() { }

        public virtual void Cancel() { 
        }

        public virtual string GetDebugInfo(){
            return "cmd-unnamed";
        }
    }
}

namespace Command
{
    /// <summary>
    /// Uses a skill on one target and waits until the actor's attack is over. It also has two timed
    /// exits, one for a gone target and one for a stalled attack.
    /// </summary>
    public class Attack : CommandBase
    {
        /// <summary>
        /// Seconds between checks of the actor's view for an idle or injury pose.
        /// </summary>
        const float CheckAttackStateInterval = 2;
        /// <summary>
        /// Seconds a missing or dead target is tolerated while the attack flag stays raised.
        /// </summary>
        const float protectTime = 1;
        BaseFightObj target;
        int skillId;

        /// <summary>
        /// Zero means the gone-target timer has not started yet.
        /// </summary>
        float protectStartTime = 0;
        float lastAttackStateCheckTime;

        public Attack(int _skillId, BaseFightObj _target)
        {
            target = _target;
            skillId = _skillId;
            protectStartTime = 0;
        }

        public override void Start()
        {
            // Without a live target nothing is cast and InAttack is cleared, so Tick finishes on
            // its first call unless an untimed check is running.
            if (target == null || (target != null && target.IsDeath()))
            {
                actor.InAttack = false;
                return;
            }
            // AddCount runs before the range check, so it counts an attempt even when the target
            // turns out to be out of range.
            actor.ai.AddCount();

            protectStartTime = 0;
            lastAttackStateCheckTime = Time.time;
            RefSkillInfo skill = RefSkillInfo.GetRefSkillInfo(skillId);
            // Range is the table distance divided by 100 and scaled by FixCastDisFactor, then
            // adjusted by GetRealCastDistance for the target, plus a 0.1 margin. For example,
            // CastDistance 300 with factor 1 passes 3, and if that comes back unchanged the range
            // is 3.1.
            float leastDis = Singleton<ObjectControlMgr>.Instance.GetRealCastDistance(target, skill.CastDistance / 100.0f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor);
            leastDis = leastDis + 0.1f;
            // Out of range the command returns without attacking and leaves InAttack as it was.
            // Tick then ends as soon as InAttack is false and no untimed check runs.
            if (!SkillUtility.WithinTheRange(actor.position, target.position, leastDis))
            {
                return;
            }

            // The outline and lock are applied only when the actor is the group A leader in a PvE
            // dungeon and the target is in group B with both a control and a view object. The cast
            // assumes such an actor is a PlayerFightObj.
            if (actor.fightGroupType == FightGroupType.A && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.PvE &&
                ((PlayerFightObj)actor).IsLeader)
            {
                var attackObj = Singleton<ObjectControlMgr>.Instance.GetObject(target.sid);
                var attackBaseObj = Singleton<ObjectViewMgr>.Instance.GetObject(target.sid);
                if (attackBaseObj != null && attackObj != null && target.fightGroupType == FightGroupType.B)
                {
                    ActorProjectorMgr.SetTargetOutLine(attackBaseObj);
                    ActorProjectorMgr.SetTargetLock(attackBaseObj);
                }
            }
            actor.InAttack = true;
            // The facing direction has Y zeroed, so the actor turns only about the vertical axis.
            // Equal positions skip the turn because there is no direction to face.
            if (target.position != actor.position)
            {
                Send.SendMsg(SendType.CmdSetRotation, actor.sid, Quaternion.LookRotation(target.position.SetY(0f) - actor.position.SetY(0f)));
            }
            actor.DoAttack(target, skillId);
            // attackCount counts every attack started here, and activitySkillCount counts only
            // those whose skill IsActiveSkill reports as active.
            actor.attackCount++;
            if (actor.IsActiveSkill(skillId))
            {
                actor.activitySkillCount++;
            }
        }

        public override bool Tick()
        {
            if (target == null || (target != null && target.IsDeath()))
            {
                // The timer starts on the first Tick that sees the target gone. Once more than
                // protectTime has passed, the flag is cleared and the command ends. Before that,
                // Tick falls through to the checks below, which end it at once if InAttack is
                // already false.
                if (!actor.skillInfoMng.inUntimeCheck)
                {
                    if (protectStartTime == 0)
                    {
                        protectStartTime = Time.time;
                    }
                    if (Time.time - protectStartTime > protectTime)
                    {
                        actor.InAttack = false;
                        return true;
                    }
                }
            }
            // lastAttackStateCheckTime is set in Start, so the first pose check comes at least 2
            // seconds in. An idle or injury pose then counts as the end of the attack unless an
            // untimed check runs.
            if (Time.time - lastAttackStateCheckTime > CheckAttackStateInterval)
            {
                lastAttackStateCheckTime = Time.time;
                var temObj = Singleton<ObjectViewMgr>.Instance.GetObject(actor.sid);
                if (temObj != null)
                {
                    if (temObj.actorView.GetIsInIdle() || temObj.actorView.GetIsInInjury())
                    {
                        if (!actor.skillInfoMng.inUntimeCheck)
                        {
                            actor.InAttack = false;
                            return true;
                        }
                    }
                }
            }
            return !actor.InAttack && !actor.skillInfoMng.inUntimeCheck;
        }
        /// <summary>
        /// Only the InAttack flag is cleared here.
        /// </summary>
        public override void Cancel()
        {
            if (actor != null && actor.InAttack)
            {
                actor.InAttack = false;
            }
        }
    }

    /// <summary>
    /// Casts a skill at a ground position and waits, like Attack, until InAttack is false and no
    /// untimed check runs. It has no range, target or timeout checks.
    /// </summary>
    public class AttackInPos : CommandBase
    {
        Vector3 castPos;
        int skillId;
        AttackType attackType;
        public AttackInPos(int _skillId, Vector3 _castPos, AttackType _attackType)
        {
            castPos = _castPos;
            skillId = _skillId;
            attackType = _attackType;
        }

        public override void Start()
        {
            // InAttack is raised before the cast so Tick does not finish at once.
            actor.InAttack = true;
            actor.ai.AddCount();
            if (castPos != actor.position)
            {
                Send.SendMsg(SendType.CmdSetRotation, actor.sid, Quaternion.LookRotation(castPos.SetY(0f) - actor.position.SetY(0f)));
            }
            actor.skillInfoMng.CastSkillInPos(castPos, skillId, attackType);
        }
        public override bool Tick()
        {
            return !actor.InAttack && !actor.skillInfoMng.inUntimeCheck;
        }

        public override void Cancel()
        {
            if (actor != null && actor.InAttack)
            {
                actor.InAttack = false;
            }
        }
    }

    /// <summary>
    /// Plays a wind-up before a skill. It faces prePos, sends the pre-skill state and effects, and
    /// holds for preTime seconds.
    /// </summary>
    public class PreAttack : CommandBase
    {
        AttackType preAttackType;
        float preTime;
        float cumulativeTime;
        string effectName;
        string alertEffectName;
        AlertEffectPos alertEffectPos;
        float alertEffectScale;
        Vector3 prePos;
        bool inStop;
        string skillAudio; //技能音效
        public PreAttack(AttackType _preAttackType, float _preTime, string _effectName, string _alertEffectName, AlertEffectPos _alertEffectPos, float _alertEffectScale, Vector3 _prePos, string _skillAudio)
        {
            preAttackType = _preAttackType;
            preTime = _preTime;
            cumulativeTime = 0f;
            effectName = _effectName;
            alertEffectName = _alertEffectName;
            alertEffectPos = _alertEffectPos;
            alertEffectScale = _alertEffectScale;
            prePos = _prePos;
            skillAudio = _skillAudio;
        }

        public override void Start()
        {
            if (prePos != actor.position)
            {
                Send.SendMsg(SendType.CmdSetRotation, actor.sid, Quaternion.LookRotation(prePos.SetY(0f) - actor.position.SetY(0f)));
            }
            // SingularPreAttack uses the Skill state, and every other type uses Skill2.
            StateName stateName = preAttackType == AttackType.SingularPreAttack ? StateName.Skill : StateName.Skill2;
            Send.SendMsg(SendType.CmdPreSkill, actor.sid, stateName, effectName, alertEffectName, alertEffectPos, alertEffectScale, prePos);

            //播放技能音效
            if (!string.IsNullOrEmpty(skillAudio))
                SoundManager.instance.PlaySceneSound(skillAudio);

            inStop = true;
        }
        /// <summary>
        /// Time.deltaTime is summed from the frame of Start on, and the command ends on the first
        /// Tick where the sum exceeds preTime. With preTime 0.5 and 0.2-second frames the sums are
        /// 0.2, 0.4 and 0.6, so the third Tick ends it.
        /// </summary>
        public override bool Tick()
        {
            cumulativeTime += Time.deltaTime;
            if (cumulativeTime > preTime)
            {
                inStop = false;
            }
            return !inStop;
        }
        /// <summary>
        /// Only End sends this message. PreAttack has no Cancel override, so a cancelled wind-up
        /// does not send it.
        /// </summary>
        public override void End()
        {
            Send.SendMsg(SendType.FightUpdownEffect, actor.sid, alertEffectName);
        }
    }

    /// <summary>
    /// Moves the actor to dest, optionally tracking the object with trackSid. It ends when InMove
    /// is cleared or the actor comes under control.
    /// </summary>
    public class Move : CommandBase
    {
        protected Vector3 dest;
        float stopDis = 0f;
        int trackSid = 0;
        bool needDoCancel = false;
        bool changePositionByStandId;
        public Move(Vector3 _dest, float _stopDis = 0f, int _trackSid = 0, bool _needDoCancel = true, bool _changePositionByStandId = false)
        {
            dest = _dest;
            // The stop distance is never below MinMoveStopDistance; asking for 0.2 with a minimum
            // of 0.5 gives 0.5.
            stopDis = Mathf.Max(_stopDis, PluginSingleton<GeneralDefine>.Instance.MinMoveStopDistance);
            trackSid = _trackSid;
            needDoCancel = _needDoCancel;
            changePositionByStandId = _changePositionByStandId;
        }

        public override void Start()
        {
            // A controlled or imprisoned actor is not moved and InMove is left as it was. Tick
            // then ends at once while the actor is controlled, and otherwise when InMove is false.
            if (actor.InBeControlled || actor.InImprisonment)
            {
                return;
            }

            actor.ai.moveToTargetSid = trackSid;
            actor.InMove = true;
            Send.SendMsg(SendType.CmdMoveTo, actor.sid, dest, stopDis, trackSid, changePositionByStandId);
        }

        public override bool Tick()
        {
            if (actor.InBeControlled)
            {
                return true;
            }
            return !actor.InMove;
        }

        public override void End()
        {
            base.End();
            // For a player that does not pick targets automatically, the attack target is dropped
            // when the move ends. The cast assumes a player's ai is a PlayerAI.
            if (actor is PlayerFightObj && !((PlayerAI)actor.ai).autoSelect)
            {
                actor.ai.attackTarget = null;
            }
        }

        public override void Cancel()
        {
            // The move is stopped only if it is still running and needDoCancel is true, which is
            // the constructor's default.
            if (actor != null && actor.InMove && needDoCancel)
            {
                actor.InMove = false;
                Send.SendMsg(SendType.CmdStopMove, actor.sid);
            }
        }
    }


    /// <summary>
    /// Move whose speed rate is scaled so that, before clamping, the current distance takes as long
    /// as totalDistance would at normal speed.
    /// </summary>
    public class FixedTimeMove : Move
    {
        private float totalDistance;
        private float speedUpRate;

        public FixedTimeMove(Vector3 _dest, float _totalDistance, float _stopDis = 0f, int _trackSid = 0, bool _needDoCancel = true, bool _changePositionByStandId = false)
            : base(_dest, _stopDis, _trackSid, _needDoCancel, _changePositionByStandId)
        {
            totalDistance = _totalDistance;
        }

        public override void Start()
        {
            // base.Start may skip the move for a controlled actor, but the speed rate is still
            // sent.
            base.Start();

            float dis = Vector3.Distance(dest, actor.position);
            // The rate is distance over totalDistance, clamped to between AdjustTeamMaxSpeedUp and
            // 1, so the move is never slowed. For example, 6 over 3 gives 2, cut to 1.5 if that is
            // the cap, and 2 over 3 gives 0.67, raised to 1. A totalDistance of 0 makes this
            // Infinity or NaN, and Mathf.Min then returns the cap.
            speedUpRate = dis / totalDistance;
            speedUpRate = Mathf.Min(speedUpRate, PluginSingleton<GeneralDefine>.Instance.AdjustTeamMaxSpeedUp);
            speedUpRate = Mathf.Max(speedUpRate, 1);
            Send.SendMsg(SendType.SpeedUp, actor.sid, speedUpRate);
        }

        /// <summary>
        /// Speed goes back to 1 in both End and Cancel.
        /// </summary>
        public override void End()
        {
            base.End();
            Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
        }

        public override void Cancel()
        {
            base.Cancel();
            if (actor == null)
            {
                return;
            }
            Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
        }
    }

    /// <summary>
    /// Move at a fixed speed rate that also marks the actor with inDoubleClickMove. End and Cancel
    /// restore speed 1 and clear the mark.
    /// </summary>
    public class DoubleClickMove : Move
    {
        private float speedUpRate;

        public DoubleClickMove(Vector3 _dest, float _speedUpRate, float _stopDis = 0f, int _trackSid = 0, bool _needDoCancel = true, bool _changePositionByStandId = false)
            : base(_dest, _stopDis, _trackSid, _needDoCancel, _changePositionByStandId)
        {
            speedUpRate = _speedUpRate;
        }

        public override void Start()
        {
            base.Start();
            Send.SendMsg(SendType.SpeedUp, actor.sid, speedUpRate);
            actor.inDoubleClickMove = true;
        }

        public override void End()
        {
            base.End();
            Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
            actor.inDoubleClickMove = false;
        }

        public override void Cancel()
        {
            base.Cancel();
            if (actor != null)
            {
                Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
                actor.inDoubleClickMove = false;
            }
        }
    }

    /// <summary>
    /// Move at a fixed speed rate. In PvE, when the actor is the dungeon's own player object, it
    /// also turns the camera's auto-battle mode on while the move runs.
    /// </summary>
    public class SpeedUpMove : Move
    {
        private float speedUpRate;

        public SpeedUpMove(Vector3 _dest, float _speedUpRate, float _stopDis = 0f, int _trackSid = 0, bool _needDoCancel = true, bool _changePositionByStandId = false)
            : base(_dest, _stopDis, _trackSid, _needDoCancel, _changePositionByStandId)
        {
            speedUpRate = _speedUpRate;
        }

        public override void Start()
        {
            base.Start();
            // The cast assumes a PvE dungeon is a NormalDungeon. Start and End read CurDungeon
            // directly, while Cancel first checks it for null.
            if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.PvE
                && ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj.sid == actor.sid)
            {
                OrbitFollowCameraCtrl.inst.isInAutoBattle = true;
            }
            Send.SendMsg(SendType.SpeedUp, actor.sid, speedUpRate);
        }

        public override void End()
        {
            base.End();
            if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.PvE
                && ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj.sid == actor.sid)
            {
                OrbitFollowCameraCtrl.inst.isInAutoBattle = false;
            }
            Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
        }
        public override void Cancel()
        {
            base.Cancel();
            if (actor == null)
            {
                return;
            }

            if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.PvE
                && ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj.sid == actor.sid)
            {
                OrbitFollowCameraCtrl.inst.isInAutoBattle = false;
            }
            Send.SendMsg(SendType.SpeedUp, actor.sid, 1f);
        }
    }

    /// <summary>
    /// Pauses the actor for stopTime seconds with the AI's inNotice flag raised, and a coroutine
    /// clears both flags after the wait.
    /// </summary>
    public class Stop : CommandBase
    {
        float stopTime = 0;
        bool inStop = false;
        public Stop(float _stopTime)
        {
            stopTime = _stopTime;
        }

        public override void Start()
        {
            actor.ai.inNotice = true;
            inStop = true;
            // The coroutine is neither kept nor stopped, so after a Cancel it still runs to the
            // end of the wait and clears inNotice then.
            Launch.Coroutine(ResetStop(stopTime));
        }

        public override bool Tick()
        {
            return !inStop;
        }

        public override void Cancel()
        {
            if (actor != null)
            {
                actor.ai.inNotice = false;
            }
            else
            {
                Debug.LogError("stop command cancel actor is null ");
            }

            inStop = false;
        }

        IEnumerator ResetStop(float stopTime)
        {
            yield return new WaitForSeconds(stopTime);
            actor.ai.inNotice = false;
            inStop = false;
        }
    }

    /// <summary>
    /// Turns the actor to the given rotation and sends FightStateChange. With the base Tick it ends
    /// on the same step.
    /// </summary>
    public class Victory : CommandBase
    {
        Quaternion rotation;
        public Victory(Quaternion _rotation)
        {
            rotation = _rotation;
        }

        public override void Start()
        {
            Send.SendMsg(SendType.CmdSetRotation, actor.sid, rotation);
            Send.SendMsg(SendType.FightStateChange, actor.sid);
        }
    }

    /// <summary>
    /// Handles an actor's death in one step. It clears buffs, stops movement, fires death triggers
    /// and the win or loss check, and in PvE drops gold for a group B enemy.
    /// </summary>
    public class Dead : CommandBase
    {
        public Dead()
        {

        }

        public override void Start()
        {
            if (actor == null)
            {
                Debug.LogError("actor = null ， 有错");
                return;
            }

            actor.buffMgr.ClearAllBuff();

            Send.SendMsg(SendType.CmdStopMove, actor.sid);

            // When the dying actor's own death trigger fires, the teammate and enemy death
            // triggers and CheckDie are all skipped.
            if (!actor.skillInfoMng.CheckSelfDeadTrigger())
            {
                // BeTeammateDead is checked on every object in allObjList, and BeEnemyDead on the
                // enemy list of the actor's group.
                foreach (var obj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
                {
                    obj.skillInfoMng.CheckChanceTrigger(actor.sid, CastConditions.BeTeammateDead);
                }
                foreach (var obj in Singleton<ObjectControlMgr>.Instance.GetEnemyList(actor.fightGroupType).Values)
                {
                    obj.skillInfoMng.CheckChanceTrigger(actor.sid, CastConditions.BeEnemyDead);
                }
                
                //检测胜负
                Singleton<DungeonMgr>.Instance.CurDungeon.CheckDie(actor);
            }

            //打死敌人掉金币
            if (actor.fightGroupType != FightGroupType.B || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.PvE)
            {
                return;
            }
            var refCard = RefCard.GetCardData(actor.cardId);
            if (refCard == null)
            {
                return;
            }
            // Random.Range with int arguments excludes the maximum, so the coin count runs from
            // DropGoldRandomMin to DropGoldRandomMax minus 1.
            int goldNum = UnityEngine.Random.Range(PluginSingleton<GeneralDefine>.Instance.DropGoldRandomMin, PluginSingleton<GeneralDefine>.Instance.DropGoldRandomMax);
            // Integer division splits the gold per coin and drops the remainder: 100 over 3 coins
            // gives 33 each, 99 in all. A coin count of 0 throws DivideByZeroException.
            int onceGold = ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).OneFactorGold / goldNum;
            // Passed along with ShowGoldCoin, whose receiver decides when to invoke it; each
            // invocation sends onceGold as BattleGetGold.
            Action addGold = () =>
            {
                Send.SendMsg(SendType.BattleGetGold, onceGold);
            };
            Send.SendMsg(SendType.ShowGoldCoin, actor.sid, goldNum, actor.position, addGold);
        }
    }
}
