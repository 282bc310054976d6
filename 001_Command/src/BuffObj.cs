/*
 * Manages one buff that a caster, known only by sid, places on a target: it turns a RefBuffInfo
 * config row into stat changes, state flags, entries in the target's buffMgr lists, visual
 * messages and movement commands, and reverses them on removal. The constructor first works out
 * the duration. It then either applies values once through AddValue or starts the
 * StartContinuedCheck coroutine, which runs OnceCheck every Interval. Stacking goes through the
 * two RefreshDurationTime overloads, which take off the old layer count with RemoveValue before
 * applying the new one, since every numeric change is scaled by layers. Expiry is polled through
 * IsOver and GetLeftTime, and OnDelete reverses the buff and may cast an end skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Caster and target are held as sids and looked up in ObjectControlMgr when needed, so most
/// methods look them up again and return early on a null result instead of holding object
/// references.
/// </summary>
public class BuffObj
{
    /// <summary>
    /// Config row this buff reads for its type, timing, effect names, layer cap and per-level fixed
    /// and proportional values.
    /// </summary>
    public RefBuffInfo refBuffInfo;

    /// <summary>
    /// Level passed to every per-level lookup (GetFixedValue, GetProportion, GetBuffResult) and to
    /// the duration formula; changing it between AddValue and RemoveValue would make the undo
    /// differ from what was applied.
    /// </summary>
    public int buffLevel;

    int castSid; // buff施加者sid
    int targetSid; // buff被施加者sid

    /// <summary>
    /// Time.time at the last GetLeftTime call; the gap from it to now is what advances curTime.
    /// </summary>
    float lastRecordTime;
    /// <summary>
    /// Grows only when GetLeftTime runs, so the buff ages only while something polls it.
    /// </summary>
    float curTime; //持续时间计时
    /// <summary>
    /// A value of zero or less makes IsOver never report expiry.
    /// </summary>
    float durationTime; //持续时间
    /// <summary>
    /// Cleared by OnDelete; the periodic coroutine checks it to stop ticking.
    /// </summary>
    bool inDuration; //在持续中

    /// <summary>
    /// Multiplier for every stacked effect; AddValue and RemoveValue both read its current value,
    /// so it may only change between a RemoveValue and the next AddValue.
    /// </summary>
    int layers = 1; //buff叠加层数

    /// <summary>
    /// Within this class it holds a shield amount for the two Absorb shield types and a hit count
    /// for AbsorbAnyInjured, and it is zeroed on the first DelayAddDamage application; OnceCheck
    /// passes it to GetBuffResult for the delayed types.
    /// </summary>
    public int remainNum; //剩余量

    /// <summary>
    /// Lets the DelayAddDamage reset of remainNum happen only on the first AddValue, so re-stacking
    /// keeps the amount already stored.
    /// </summary>
    bool firstAdd = true;

    public BuffObj(int _castSid, int _targetSid, RefBuffInfo _refBuffInfo, int _layers, int _buffLevel)
    {
        castSid = _castSid;
        targetSid = _targetSid;
        refBuffInfo = _refBuffInfo;
        // Starting the clock here makes the first GetLeftTime measure from the moment the buff was
        // created.
        lastRecordTime = Time.time;
        curTime = 0;
        buffLevel = _buffLevel;

        // Duration must be known before AddBuffPerformance, because a Pull command is built with
        // durationTime; it does not depend on layers, so running before layers is set is fine.
        DurationTimeHandle();

        layers = _layers;

        // Marks the buff as live for the periodic loop; OnDelete is the only place in this class
        // that clears it.
        inDuration = true;

        // A non-zero Interval selects a ticking effect run by the coroutine, and then the
        // constructor never calls AddValue; OnDelete mirrors this by calling RemoveValue only when
        // Interval is zero, so apply and undo stay paired.
        if (refBuffInfo.Interval != 0)
        {
            Launch.Coroutine(StartContinuedCheck());
        }
        else
        {
            AddValue();
        }

        // Visuals and displacement commands run for both ticking and one-shot buffs, using the
        // starting layer count.
        AddBuffPerformance(_layers);
    }

    public int GetCasterSid()
    {
        return castSid;
    }

    public int GetTargetSid()
    {
        return targetSid;
    }

    /// <summary>
    /// Tears the buff down: it stops ticking, undoes one-shot values, clears visuals and, when
    /// CheckSkill is true, casts the config's end skill on the target. Passing false skips both the
    /// end skill and the DelayAddDamage settlement inside RemoveValue.
    /// </summary>
    public void OnDelete(bool CheckSkill = true)
    {
        // The coroutine reads this after its current wait, so no tick runs once deletion has
        // happened.
        inDuration = false;

        if (refBuffInfo.Interval == 0)
        {
            // CheckSkill is passed on so a removed DelayAddDamage buff deals its stored amount
            // only on a normal deletion.
            RemoveValue(CheckSkill);
        }

        RemoveBuffPerformance();

        if (!CheckSkill)
        {
            return;
        }
        // Zero means no end skill is configured.
        if (refBuffInfo.EndTriggerSkill == 0)
        {
            return;
        }
        //----------- 施法
        BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        if (targetObj == null)
        {
            return;
        }

        RefSkillInfo rs = RefSkillInfo.GetRefSkillInfo(refBuffInfo.EndTriggerSkill);
        if (rs == null)
        {
            return;
        }

        // While the target's current cast skill is active, an end skill whose MoveActor is 1 is
        // dropped with an error log instead of being cast.
        if (targetObj.IsActiveSkill(targetObj.skillInfoMng.castSkillId) && rs.MoveActor == 1)
        {
            Debug.LogError("大招期间无法由buff触发位移, QA无视这条报错");
            return;
        }

        // The end skill is built at the buff's own level, marked castable and aimed at the target,
        // then handed to the target's own skillInfoMng, so the target both casts it and receives
        // it.
        SkillActualInfo skillActualInfo = new SkillActualInfo(rs, buffLevel);
        skillActualInfo.CanCast = true;
        skillActualInfo.target = targetObj;
        targetObj.skillInfoMng.CastSuccess(skillActualInfo);
    }

    /// <summary>
    /// Total duration is the base plus one DurationTimeUp for each level above 1; for example
    /// DurationTime 3000 and DurationTimeUp 500 at level 3 give 3000 + 2 * 500 = 4000.
    /// </summary>
    void DurationTimeHandle()
    {
        BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        // With no live target there is no buffMgr to adjust the time, so the raw total is divided
        // by 1000, turning 4000 into 4.
        if (targetObj == null || targetObj.IsDeath())
        {
            durationTime = (refBuffInfo.DurationTime + (buffLevel-1) * refBuffInfo.DurationTimeUp) / 1000f;
            return;
        }
        // For a live target the raw total and the buff type go to GetAfterCutTime, and its result
        // is stored as the duration unchanged.
        durationTime = targetObj.buffMgr.GetAfterCutTime(refBuffInfo.BuffType, refBuffInfo.DurationTime + (buffLevel-1) * refBuffInfo.DurationTimeUp);
    }

    /// <summary>
    /// Sends the messages and pushes the commands that show the buff on the target; the layers
    /// argument is used only by the Projector message.
    /// </summary>
    void AddBuffPerformance(int layers = 1)
    {
        BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        // Nothing is shown for a missing or dead target.
        if (targetObj == null || targetObj.IsDeath())
        {
            return;
        }
 
        // PlayBuffEffect is given the name and BuffId separately, while RemoveBuffPerformance
        // removes the effect with the two joined into one string, so both sides must keep using
        // the same name and id.
        if (refBuffInfo.EffectName != string.Empty)
        {
            Send.SendMsg(SendType.PlayBuffEffect, targetSid, refBuffInfo.EffectName, refBuffInfo.EffectPos, refBuffInfo.BuffId);
        }

        switch (refBuffInfo.BuffType)
        {
            case BuffType.Projector:
                Send.SendMsg(SendType.Projector, targetSid, layers);
                break;
            case BuffType.FixationWithStone: //石化
                Send.SendMsg(SendType.ReplaceMat, targetSid, ActorProjectorMgr.StoneMat);
                break;
            case BuffType.FixationWithIce: //冰冻
                Send.SendMsg(SendType.ReplaceMat, targetSid, ActorProjectorMgr.IceMat);
                break;
            case BuffType.KnockBack://击退
                // Knock-back needs the caster's position as the push origin, so it is skipped when
                // the caster is gone.
                BaseFightObj castObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                if (targetObj != null && castObj != null)
                {
                    // Clearing the command queue first makes the displacement replace whatever the
                    // target was doing. Both parameters are stored scaled by 10000, so 15000
                    // becomes 1.5.
                    targetObj.commandMng.Clear();
                    targetObj.commandMng.Push(new Command.KnockBack(refBuffInfo.PerforParamOne / 10000f, refBuffInfo.PerforParamTwo / 10000f, castObj.position));
                }
                break;
            case BuffType.Pull://牵引
                if (targetObj != null)
                {
                    targetObj.commandMng.Clear();
                    // Pull moves the target using its hitSkillPos and runs for the buff's whole
                    // duration, with PerforParamOne scaled down by 10000.
                    targetObj.commandMng.Push(new Command.Pull(targetObj.hitSkillPos, refBuffInfo.PerforParamOne / 10000f, durationTime));
                }
                break;
            case BuffType.KnockFly:
                BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
                if (fightObj != null)
                {
                    fightObj.commandMng.Clear();
                    // Knock-fly takes three parameters, each divided by 10000 in the same way.
                    fightObj.commandMng.Push(new Command.KnockFly(refBuffInfo.PerforParamOne / 10000f, refBuffInfo.PerforParamTwo / 10000f, refBuffInfo.PerforParamThree / 10000f));
                }
                break;
        }
    }

    /// <summary>
    /// Undoes the visuals of AddBuffPerformance without looking up the target, so the messages are
    /// sent even if the target is gone. The three displacement types have nothing to undo here;
    /// their state flags are cleared in RemoveValue.
    /// </summary>
    void RemoveBuffPerformance()
    {
        if (refBuffInfo.EffectName != string.Empty)
        {
            Send.SendMsg(SendType.RemoveEffect, targetSid, refBuffInfo.EffectName + refBuffInfo.BuffId);
        }

        switch (refBuffInfo.BuffType)
        {
            case BuffType.Projector:
                // A projector count of 0 clears the projector that was drawn for the buff's
                // layers.
                Send.SendMsg(SendType.Projector, targetSid, 0);
                break;
            case BuffType.FixationWithStone://石化
                // Sending null as the material ends the replacement set when stone or ice was
                // added.
                Send.SendMsg(SendType.ReplaceMat, targetSid, null);
                break;
            case BuffType.FixationWithIce://冰冻
                Send.SendMsg(SendType.ReplaceMat, targetSid, null);
                break;
            case BuffType.KnockBack://击退
                break;
            case BuffType.Pull://牵引
                break;
            case BuffType.KnockFly:
                break;
        }
    }

    public int GetCurLayer()
    {
        return layers;
    }

    //叠加层数
    public void RefreshDurationTime(int _layers)
    {
        // Sets the stack to a given count: the timer restarts in every case, and if the count
        // differs the request is capped at MaxLayers and values are re-applied. The equality check
        // runs before the cap, so asking for 5 while already at a cap of 4 still does a
        // remove-and-add at 4, which leaves numeric stats unchanged.
        curTime = 0;
        if(layers == _layers)
        {
            return;
        }
   
        // Example: layers 2, a request of 6 and MaxLayers 4 give 4.
        _layers = Mathf.Min(_layers, refBuffInfo.MaxLayers);

        //把之前计算的去掉
        RemoveValue();

        // RemoveValue has just subtracted value * old layers, so the count may only change now; in
        // the example 2 layers come off and AddValue then adds 4. That RemoveValue runs with
        // CheckSkill false, so a DelayAddDamage buff does not settle, but the two delayed heal
        // types do, since they ignore the flag.
        layers = _layers;

        AddValue();
    }

    //刷新持续时间的同时叠加层数   击中叠加层数   //回合结束叠加层数
    public void RefreshDurationTime()
    {
        // Called on a repeated hit: restarts the timer, replays some effects, and adds one layer
        // unless that would go past MaxLayers.
        curTime = 0;

        //回合结束表现 击中叠加不处理
        if (refBuffInfo.BuffType == BuffType.KnockBack || refBuffInfo.BuffType == BuffType.KnockFly || refBuffInfo.BuffType == BuffType.Pull)
        {
            // Displacement buffs replay their movement command with one layer on every refresh,
            // even when the stack is already full.
            AddBuffPerformance(1);
        }

        if (refBuffInfo.BuffType == BuffType.MockControl)
        {
            // MockControl re-locks the caster onto the target on each refresh; this happens before
            // the cap check, and AddValue runs again below if a layer is added.
            AddValue();
        }

        var layer = layers + 1;
        // Example: MaxLayers 3 and layers 3 give 4, so only the timer reset and the replays above
        // take effect.
        if (layer > refBuffInfo.MaxLayers)
        {
            return;
        }

        //把之前计算的去掉
        RemoveValue();

        // Set only after RemoveValue has taken off the old count, so AddValue applies the new one
        // in full; with 2 layers of a fixed 50 attack, 100 comes off and 150 goes on.
        layers = layer;

        AddValue();

        if (refBuffInfo.BuffType == BuffType.Projector)
        {
            // Projector redraws with the new count; no other visual is replayed on stacking.
            AddBuffPerformance(layers);
        }
    }

    public bool IsOver()
    {
        // A duration of zero or less never expires here, whatever time has passed.
        if(durationTime <= 0)
        {
            return false;
        }

        // Because GetLeftTime is what moves the clock, polling IsOver regularly is what makes the
        // buff age.
        return GetLeftTime() <= 0;
    }

    //获取剩余时间
    public float GetLeftTime()
    {
        // 由于光限制了HandleRoundBegin和HandleRoundEnd前后的帧率，而没有限制时间，所以
        // 这里做一下特殊处理，使得间隔过大时时的Interval不超过普通Interval
        this.curTime += Mathf.Min(Time.time - lastRecordTime, BaseDungeon.Interval);
        // Recorded after each poll so the next gap is measured from here.
        lastRecordTime = Time.time;

        // Clamped at zero, so callers see 0 rather than a negative remainder once time is up.
        return Mathf.Max(0, durationTime - curTime);
    }

    //持续伤害 可叠加 结算到角色的transform attackResult
    IEnumerator StartContinuedCheck()
    {
        // Only the three ongoing types may tick; any other type with a non-zero Interval logs an
        // error and the coroutine ends, and since the constructor skipped AddValue, such a buff
        // changes no values at all.
        switch(refBuffInfo.BuffType)
        {
            case BuffType.Poison:
            case BuffType.SustainHealNum:
            case BuffType.SustainFillEnergy:
                break;
            default:
                Debug.LogError("请检查类型是否填错，属性变化一般不可持续生效：" + refBuffInfo.BuffId);
                yield break;
        }

        //第一次触发在持续时间的<时间--interval>
        yield return new WaitForSeconds(refBuffInfo.Interval / 1000f);

        // Interval is divided by 1000 to give seconds for WaitForSeconds, so 1000 waits about a
        // second before the first tick, and the loop stops once OnDelete clears inDuration.
        while (inDuration)
        {
            // Ticks only while a dungeon exists and has started; otherwise it waits one frame at a
            // time without ticking and without losing the buff.
            if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.IsStart())
            {
                BaseFightObj castObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);

                // If either object has gone, ticking stops for good, even though the buff itself
                // is not deleted here.
                if(castObj == null || targetObj == null)
                {
                    yield break;
                }

                OnceCheck(castObj, targetObj);
               
                // The wait follows the tick, so ticks are one Interval apart while the dungeon
                // runs.
                yield return new WaitForSeconds(refBuffInfo.Interval / 1000f);
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Applies one tick of an ongoing or delayed effect; it is reached from the coroutine, from
    /// AddValue's default case for instant buffs, and from RemoveValue for the delayed types.
    /// </summary>
    void OnceCheck(BaseFightObj castObj, BaseFightObj targetObj)
    {
        switch(refBuffInfo.BuffType)
        {
            case BuffType.Poison:
                AttackResultInfo attackResult = castObj.skillInfoMng.GetBuffResult(targetObj, refBuffInfo, buffLevel, true); //此处的伤害变化需要与叠加次数乘积 
                // Each tick's damage is scaled by the stack, so a result of 120 at 3 layers deals
                // 360.
                attackResult.resultValue = attackResult.resultValue * layers;

                targetObj.Injured(attackResult);
                break;
            case BuffType.SustainHealNum:
                attackResult = castObj.skillInfoMng.GetBuffResult(targetObj, refBuffInfo, buffLevel, false);//计算治疗
                // Healing is scaled by layers in the same way as poison.
                attackResult.resultValue = attackResult.resultValue * layers;

                targetObj.Heal(attackResult.resultValue, false);
                break;
            case BuffType.SustainFillEnergy:
                // Energy is a share of the target's MaxEnergy plus a fixed amount: MaxEnergy 1000,
                // proportion 500 and fixed 20 give 1000 * 0.05 + 20 = 70, doubled to 140 at 2
                // layers.
                float energy = targetObj.MaxEnergy * refBuffInfo.GetProportion(buffLevel) / 10000f + refBuffInfo.GetFixedValue(buffLevel);
                energy = energy * layers;
                targetObj.AddEnergy(energy);
                break;
            case BuffType.DelayAddDamage://剩余时间伤害
                // Delayed damage passes the stored remainNum into GetBuffResult and is not scaled
                // by layers; a result of 0 or less deals nothing.
                attackResult = castObj.skillInfoMng.GetBuffResult(targetObj, refBuffInfo, buffLevel, true, remainNum);
                if (attackResult.resultValue > 0)
                {
                    targetObj.Injured(attackResult);
                }
                break;
            case BuffType.DelayAddHeal://剩余时间治疗
            case BuffType.DelayAttackHeal://剩余时间治疗
                // Delayed heals also use remainNum but heal whatever the result is, with no check
                // for a positive value.
                attackResult = castObj.skillInfoMng.GetBuffResult(targetObj, refBuffInfo, buffLevel, false, remainNum);
                targetObj.Heal(attackResult.resultValue, false);
                break;
            default:

                // Any other type only logs an error, including instant buffs from AddValue's
                // default case whose type has no entry here.
                Debug.LogError("未知的buff类型：" + refBuffInfo.BuffType + "/ buffId:" + refBuffInfo.BuffId);
                break;
        }
    }
    
    //第一次添加数值changeNum
    void AddValue()
    {
        // Applies this buff's stacked effect to the target. Numeric cases add value * layers and
        // RemoveValue subtracts the same product, so the two cancel only if buffLevel, layers and
        // the config are unchanged in between. Flag and list cases set state or register this
        // object in a buffMgr list for other systems to consult.
        BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        // A missing or dead target gets nothing, not even its mark.
        if (targetObj == null || targetObj.IsDeath())
        {
            return;
        }

        // The mark flag is set before the type switch, whatever the buff type.
        AddMark(targetObj);

        float fixedValueChangeNum = refBuffInfo.GetFixedValue(buffLevel);
        // Proportions are stored as parts of 10000, so 1200 becomes 0.12; with a fixed 50 at 3
        // layers, baseAtk gains 150 and atkPer gains 0.36.
        float proportionChangeNum = refBuffInfo.GetProportion(buffLevel) / 10000f;

        switch (refBuffInfo.BuffType)
        {
            case BuffType.MaxHpNum:
                targetObj.BaseMaxHp += fixedValueChangeNum * layers;
                targetObj.MaxHpPer += proportionChangeNum * layers;
                break;
            case BuffType.MaxEnergy:
                targetObj.MaxEnergy += fixedValueChangeNum * layers;
                break;
            case BuffType.AtkValueNum:
                targetObj.baseAtk += fixedValueChangeNum * layers;
                targetObj.atkPer += proportionChangeNum * layers;
                break;
            case BuffType.DefenseNum:
                targetObj.baseDef += fixedValueChangeNum * layers;
                targetObj.defPer += proportionChangeNum * layers;
                break;
            case BuffType.Speed:
                // Speed buffs do not add up: this object joins the list first, and CheckSpeed then
                // recomputes the result from every entry.
                targetObj.buffMgr.speedList.Add(this);
                CheckSpeed(targetObj);
                break;
            case BuffType.AtkSpeed:
                targetObj.AtkSpeed += proportionChangeNum * layers;
                break;
            case BuffType.AtkSpeedDown:
                targetObj.AtkSpeedDown += proportionChangeNum * layers;
                break;
            case BuffType.Hide:
                break;
            case BuffType.AbsorbDamageFixVlaue:
            case BuffType.AbsorbDamagePer:
                BaseFightObj castObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                if (castObj != null)
                {
                    // Shield size is the fixed value plus a caster source value times the
                    // proportion, truncated to int and not scaled by layers: 200 + 5000 * 0.1 =
                    // 700. If the caster is gone, remainNum keeps its previous value, though the
                    // shield is still registered.
                    float dataBase = castObj.skillInfoMng.GetSourceValue(refBuffInfo.SourceType, targetObj, 0f);
                    remainNum = (int)(fixedValueChangeNum + dataBase * proportionChangeNum);
                }
                targetObj.buffMgr.shieldList.Add(this);
                break;
            case BuffType.CritLevelUpNum:
                targetObj.critLevel += fixedValueChangeNum * layers;
                targetObj.critRate += proportionChangeNum * layers;
                break;
            case BuffType.CritDamageUpPer:
                targetObj.critDamage += proportionChangeNum * layers;
                break;
            case BuffType.CritResistLevelUpNum:
                targetObj.critResistLevel += fixedValueChangeNum * layers;
                targetObj.critResistRate += proportionChangeNum * layers;
                break;
            case BuffType.CritDamageDefPer:
                targetObj.critDamageDefense += proportionChangeNum * layers;
                break;
            case BuffType.DodgeLevelUpNum:
                targetObj.doDgeLevel += fixedValueChangeNum * layers;
                targetObj.doDge += proportionChangeNum * layers;
                break;
            case BuffType.HitLevelUpNum:
                targetObj.percisionLevel += fixedValueChangeNum * layers;
                targetObj.percision += proportionChangeNum * layers;
                break;
            case BuffType.BreakDefenseLevelUpNum:
                targetObj.parryLevel += fixedValueChangeNum * layers;
                targetObj.parry += proportionChangeNum * layers;
                break;
            case BuffType.DefenseLevelUpNum:
                targetObj.breakParryLevel += fixedValueChangeNum * layers;
                targetObj.breakParry += proportionChangeNum * layers;
                break;
            case BuffType.FinalDamageNum:
                targetObj.finalDamage += fixedValueChangeNum * layers;
                targetObj.finalDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.FinalDefNum:
                targetObj.finalDefense += fixedValueChangeNum * layers;
                targetObj.finalDefensePer += proportionChangeNum * layers;
                break;
            case BuffType.DamagePer:
                targetObj.damagePer += proportionChangeNum * layers;
                break;
            case BuffType.DefensePer:
                targetObj.DefensePer += proportionChangeNum * layers;
                break;
            case BuffType.MaxHpDamagePer:
                targetObj.maxHpDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.CurHpDamagePer:
                targetObj.curHpDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.HealUpNum:
                targetObj.healNum += fixedValueChangeNum * layers;
                targetObj.healPer += proportionChangeNum * layers;
                break;
            case BuffType.HealedUpNum:
                targetObj.healedNum += fixedValueChangeNum * layers;
                targetObj.healedPer += proportionChangeNum * layers;
                break;
            case BuffType.SunderArmorNum:
                targetObj.sunder += fixedValueChangeNum * layers;
                targetObj.sunderPer += proportionChangeNum * layers;
                break;
            case BuffType.HpLeech:
                targetObj.hpLeechNum += fixedValueChangeNum * layers;
                targetObj.hpLeechPer += proportionChangeNum * layers;
                break;
            case BuffType.AbsorbInjured:
                // This and the following control flags are plain booleans rather than counts, so
                // removing any one buff of the type clears the flag; Silence differs, kept in a
                // list and cleared only when that list is empty.
                targetObj.inDamageImmunity = true;
                break;
            case BuffType.AbsorbElementInjured:
                targetObj.buffMgr.elementImmuityList.Add(this);
                break;
            case BuffType.FixationWithChain:
                targetObj.InBeControlled = true;
                // Hard controls send SkillInterrupt on add to break off the target's current cast.
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.Stun:
                targetObj.InBeControlled = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.KnockDown:
                targetObj.InKnockDown = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.FixationWithStone:
            case BuffType.FixationWithIce:
                // Stone and ice send no interrupt here; RemoveValue sends it when they end.
                targetObj.InBeControlled = true;
                break;
            case BuffType.Pull:
                targetObj.InPull = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.KnockBack:
                targetObj.InKnockBack = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.KnockFly:
                targetObj.InKnockFly = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.Imprisonment:
                targetObj.InImprisonment = true;
                break;
            case BuffType.Silence:
                targetObj.buffMgr.silenceList.Add(this);
                targetObj.InSilence = true;
                break;
            case BuffType.Charm:
                targetObj.InCharm = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.Taunt:
                targetObj.InTaunt = true;
                BaseFightObj casterObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                if (casterObj != null)
                {
                    // The caster's hatred is raised by one and a half times the current maximum,
                    // truncated, so a maximum of 400 adds 600, and the AI is also pointed straight
                    // at the caster.
                    targetObj.ai.AddHatred(casterObj.sid, (int)(targetObj.ai.GetMaxHatred() * 1.5f));
                    targetObj.ai.attackTarget = casterObj;
                }
                break;
            case BuffType.Fear:
                targetObj.InFear = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.Blind:
                targetObj.InBlinding = true;
                break;
            case BuffType.Hypnosis:
                targetObj.InHypnosis = true;
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                break;
            case BuffType.NoReplyEnergy:
                targetObj.InNoReplyEnergy = true;
                break;
            case BuffType.MockControl:
                BaseFightObj controlObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                if (controlObj != null)
                {
                    // MockControl changes the caster, not the target: the caster's AI is locked
                    // onto the target.
                    controlObj.ai.lockTarget = targetObj;
                }
                break;
            case BuffType.NoImmune:
                // A negative proportion sets ScaleDown and lowers damagePer by the shared
                // ScaleDownReduceDamage setting, which RemoveValue gives back. The scale message
                // carries proportion * layers / 10000, so -2000 at one layer sends -0.2.
                if (refBuffInfo.GetProportion(buffLevel) < 0)
                {
                    targetObj.ScaleDown = true;
                    targetObj.damagePer -= PluginSingleton<GeneralDefine>.Instance.ScaleDownReduceDamage;
                }
                Send.SendMsg(SendType.ScaleChange, targetObj.sid, refBuffInfo.GetProportion(buffLevel) * (float)layers / 10000f);
                break;
            case BuffType.ControlImmune:
                targetObj.buffMgr.immuneList.Add(this);
                break;
            case BuffType.ImmuneAndRemove:
                targetObj.buffMgr.immuneList.Add(this);
                //移除身上的负面buff
                for (int i = 0; i < refBuffInfo.ImmuneList.Count; i++)
                {
                    // Listed buffs on the target are removed by id; the ImmuneMarkList ids go
                    // through the same RemoveBuff call.
                    targetObj.buffMgr.RemoveBuff(refBuffInfo.ImmuneList[i]);
                }
                //移除身上的负面buffMark
                for (int i = 0; i < refBuffInfo.ImmuneMarkList.Count; i++)
                {
                    targetObj.buffMgr.RemoveBuff(refBuffInfo.ImmuneMarkList[i]);
                }
                break;
            case BuffType.AbsorbAnyInjured:
                // Here the raw proportion is used as a count, not divided by 10000, with a floor
                // of 1, so 0 gives 1 and 3 gives 3.
                remainNum = Mathf.Max(refBuffInfo.GetProportion(buffLevel) , 1);
                targetObj.buffMgr.holyShieldList.Add(this);
                break;
            case BuffType.AbsorAnyInjuredAndHeal:
                targetObj.buffMgr.holyShieldAndHealList.Add(this);
                break;
            case BuffType.LimitAddHeal://限制加血  消除购免疫buff
            case BuffType.Projector:
                break;
            case BuffType.ShareInjured:
                // Assigned rather than added, so the last ShareInjured buff applied sets the
                // value, and any removal resets it to 0.
                targetObj.DamageLinkPer = refBuffInfo.GetProportion(buffLevel) * (float)layers / 10000f;
                break;
            case BuffType.OnDedication:
                targetObj.buffMgr.dedicationList.Add(this);
                break;
            case BuffType.ReturnHealth:
                targetObj.buffMgr.returnDamageList.Add(this);
                break;
            case BuffType.LongDamagePer:
                targetObj.longDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.LongDefensePer:
                targetObj.longDefPer += proportionChangeNum * layers;
                break;
            case BuffType.ShortDamagePer:
                targetObj.shortDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.ShortDefensePer:
                targetObj.shortDefPer += proportionChangeNum * layers;
                break;
            case BuffType.MaleDamagePer:
                targetObj.maleDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.MaleDefensePer:
                targetObj.maleDefPer += proportionChangeNum * layers;
                break;
            case BuffType.FemaleDamagePer:
                targetObj.femaleDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.FemaleDefensePer:
                targetObj.femaleDefPer += proportionChangeNum * layers;
                break;
            case BuffType.SupportDamagePer:
                targetObj.supportDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.SupportDefensePer:
                targetObj.supportDefPer += proportionChangeNum * layers;
                break;
            case BuffType.AtkDamagePer:
                targetObj.atkDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.AtkDefensePer:
                targetObj.atkDefPer += proportionChangeNum * layers;
                break;
            case BuffType.DefDamagePer:
                targetObj.defDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.DefDmgDefPer:
                targetObj.defDefPer += proportionChangeNum * layers;
                break;
            case BuffType.ActiveSkillDmgPer:
                targetObj.activeSkillDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.ActiveSkillDefPer:
                targetObj.activeSkillDefPer += proportionChangeNum * layers;
                break;
            case BuffType.NormalSkillDmgPer:
                targetObj.normalSkillDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.NormalSkillDefPer:
                targetObj.normalSkillDefPer += proportionChangeNum * layers;
                break;
            case BuffType.EasternDmgPer:
                targetObj.easternDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.EasternDefPer:
                targetObj.easternDefPer += proportionChangeNum * layers;
                break;
            case BuffType.WesternDmgPer:
                targetObj.westernDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.WesternDefPer:
                targetObj.westernDefPer += proportionChangeNum * layers;
                break;
            case BuffType.KingdomsDmgPer:
                targetObj.kingdomsDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.KingdomsDefPer:
                targetObj.kingdomsDefPer += proportionChangeNum * layers;
                break;
            case BuffType.BlizzardDmgPer:
                targetObj.blizzardDmgPer += proportionChangeNum * layers;
                break;
            case BuffType.BlizzardDefPer:
                targetObj.blizzardDefPer += proportionChangeNum * layers;
                break;
            case BuffType.NoneDamagePer:
                targetObj.noneDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.NoneDefPer:
                targetObj.noneDefPer += proportionChangeNum * layers;
                break;
            case BuffType.EarthDmgPer:
                targetObj.earthDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.EarthDefPer:
                targetObj.earthDefPer += proportionChangeNum * layers;
                break;
            case BuffType.WaterDmgPer:
                targetObj.waterDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.WaterDefPer:
                targetObj.waterDefPer += proportionChangeNum * layers;
                break;
            case BuffType.FireDmgPer:
                targetObj.fireDamgagePer += proportionChangeNum * layers;
                break;
            case BuffType.FireDefPer:
                targetObj.fireDefPer += proportionChangeNum * layers;
                break;
            case BuffType.WindDmgPer:
                targetObj.windDamagePer += proportionChangeNum * layers;
                break;
            case BuffType.WindDefPer:
                targetObj.windDefPer += proportionChangeNum * layers;
                break;
            case BuffType.ParryBackRate:
                targetObj.parryBackRate += proportionChangeNum * layers;
                break;
            case BuffType.ParryReduceRate:
                targetObj.parryReduceRate += proportionChangeNum * layers;
                break;
            case BuffType.DelayAddDamage://剩余时间伤害
                targetObj.buffMgr.delayAddDamageList.Add(this);
                // remainNum is zeroed only on the first application; later AddValue calls from
                // re-stacking keep the amount already stored.
                if (firstAdd)
                {
                    firstAdd = false;
                    remainNum = 0;//第一次添加是没有记录的
                }
                break;
            case BuffType.DelayAddHeal://剩余时间治疗
                targetObj.buffMgr.delayAddHealList.Add(this);
                break;
            case BuffType.DelayAttackHeal://剩余时间治疗
                targetObj.buffMgr.delayAttackHealList.Add(this);
                break;
            case BuffType.SoulLink:
                targetObj.inSoulLink = true;
                break;
            case BuffType.InAttackLimit:
                targetObj.inAttackLimit = true;
                break;
            case BuffType.ControlTimeCut:
                targetObj.buffMgr.controlTimeCutList.Add(this);
                break;
            case BuffType.EnergyRate:
                targetObj.energyRate += proportionChangeNum * layers;
                break;
            case BuffType.HpSourcePer:
                targetObj.hpSourcePer += proportionChangeNum * layers;
                break;
            default:
                // Types not listed are treated as instant: with both objects present, OnceCheck
                // runs once now and nothing is stored to undo, since RemoveValue's default case
                // does nothing.
                BaseFightObj obj1 = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                BaseFightObj obj2 = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
                if (obj1 != null && obj2 != null)
                {
                    //瞬时
                    OnceCheck(obj1, obj2);
                }
                break;
        }
    }

    void AddMark(BaseFightObj targetObj)
    {
        // Sets the one flag matching the config's MarkType; other mark types set nothing.
        switch(refBuffInfo.MarkType)
        {
            case MarkType.Injured:
                targetObj.inInjured = true;
                break;
            case MarkType.SunderArmor:
                targetObj.inSunderArmor = true;
                break;
            case MarkType.Poisoning:
                targetObj.inPoisoning = true;
                break;
            case MarkType.Frost:
                targetObj.inFrost = true;
                break;
            case MarkType.Burn:
                targetObj.inBurn = true;
                break;
        }
    }

    void RemoveValue(bool _CheckSkill = false)
    {
        // Reverses AddValue using the current layers and level. Unlike AddValue it still runs on a
        // dead target, so stat changes are rolled back as long as the object can be found;
        // _CheckSkill decides whether DelayAddDamage settles.
        BaseFightObj targetObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
        if (targetObj == null)
        {
            return;
        }
        // The mark goes first, and removeMark keeps it while buffMgr still reports one.
        removeMark(targetObj);

        float fixedValueChangeNum = refBuffInfo.GetFixedValue(buffLevel);
        float proportionChangeNum = refBuffInfo.GetProportion(buffLevel) / 10000f;

        switch (refBuffInfo.BuffType)
        {
            case BuffType.MaxHpNum:
                targetObj.BaseMaxHp -= fixedValueChangeNum * layers;
                targetObj.MaxHpPer -= proportionChangeNum * layers;
                break;
            case BuffType.MaxEnergy:
                targetObj.MaxEnergy -= fixedValueChangeNum * layers;
                break;
            case BuffType.AtkValueNum:
                targetObj.baseAtk -= fixedValueChangeNum * layers;
                targetObj.atkPer -= proportionChangeNum * layers;
                break;
            case BuffType.DefenseNum:
                targetObj.baseDef -= fixedValueChangeNum * layers;
                targetObj.defPer -= proportionChangeNum * layers;
                break;
            case BuffType.Speed:
                // Removed before CheckSpeed, so the recompute no longer counts this buff.
                targetObj.buffMgr.speedList.Remove(this);
                CheckSpeed(targetObj);
                break;
            case BuffType.AtkSpeed:
                // AtkSpeed alone is left unchanged on a dead target.
                if (!targetObj.IsDeath())
                {
                    targetObj.AtkSpeed -= proportionChangeNum * layers;
                }
                break;
            case BuffType.AtkSpeedDown:
                targetObj.AtkSpeedDown -= proportionChangeNum * layers;
                break;
            case BuffType.Hide:
                break;
            case BuffType.AbsorbDamageFixVlaue:
            case BuffType.AbsorbDamagePer:
                // Only the registration is dropped; remainNum is not reset for these shields.
                targetObj.buffMgr.shieldList.Remove(this);
                break;
            case BuffType.CritLevelUpNum:
                targetObj.critLevel -= fixedValueChangeNum * layers;
                targetObj.critRate -= proportionChangeNum * layers;
                break;
            case BuffType.CritDamageUpPer:
                targetObj.critDamage -= proportionChangeNum * layers;
                break;
            case BuffType.CritResistLevelUpNum:
                targetObj.critResistLevel -= fixedValueChangeNum * layers;
                targetObj.critResistRate -= proportionChangeNum * layers;
                break;
            case BuffType.CritDamageDefPer:
                targetObj.critDamageDefense -= proportionChangeNum * layers;
                break;
            case BuffType.DodgeLevelUpNum:
                targetObj.doDgeLevel -= fixedValueChangeNum * layers;
                targetObj.doDge -= proportionChangeNum * layers;
                break;
            case BuffType.HitLevelUpNum:
                targetObj.percisionLevel -= fixedValueChangeNum * layers;
                targetObj.percision -= proportionChangeNum * layers;
                break;
            case BuffType.BreakDefenseLevelUpNum:
                targetObj.parryLevel -= fixedValueChangeNum * layers;
                targetObj.parry -= proportionChangeNum * layers;
                break;
            case BuffType.DefenseLevelUpNum:
                targetObj.breakParryLevel -= fixedValueChangeNum * layers;
                targetObj.breakParry -= proportionChangeNum * layers;
                break;
            case BuffType.FinalDamageNum:
                targetObj.finalDamage -= fixedValueChangeNum * layers;
                targetObj.finalDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.FinalDefNum:
                targetObj.finalDefense -= fixedValueChangeNum * layers;
                targetObj.finalDefensePer -= proportionChangeNum * layers;
                break;
            case BuffType.DamagePer:
                targetObj.damagePer -= proportionChangeNum * layers;
                break;
            case BuffType.DefensePer:
                targetObj.DefensePer -= proportionChangeNum * layers;
                break;
            case BuffType.MaxHpDamagePer:
                targetObj.maxHpDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.CurHpDamagePer:
                targetObj.curHpDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.HealUpNum:
                targetObj.healNum -= fixedValueChangeNum * layers;
                targetObj.healPer -= proportionChangeNum * layers;
                break;
            case BuffType.HealedUpNum:
                targetObj.healedNum -= fixedValueChangeNum * layers;
                targetObj.healedPer -= proportionChangeNum * layers;
                break;
            case BuffType.SunderArmorNum:
                targetObj.sunder -= fixedValueChangeNum * layers;
                targetObj.sunderPer -= proportionChangeNum * layers;
                break;
            case BuffType.HpLeech:
                targetObj.hpLeechNum -= fixedValueChangeNum * layers;
                targetObj.hpLeechPer -= proportionChangeNum * layers;
                break;
            case BuffType.AbsorbInjured:
                targetObj.inDamageImmunity = false;
                break;
            case BuffType.AbsorbElementInjured:
                targetObj.buffMgr.elementImmuityList.Remove(this);
                break;
            case BuffType.FixationWithChain:
                targetObj.InBeControlled = false;
                break;
            case BuffType.Stun:
                targetObj.InBeControlled = false;
                break;
            case BuffType.KnockDown:
                targetObj.InKnockDown = false;
                break;
            case BuffType.FixationWithStone:
            case BuffType.FixationWithIce:
                // Stone and ice interrupt the target's cast on removal rather than on add.
                Send.SendMsg(SendType.SkillInterrupt, targetSid);
                targetObj.InBeControlled = false;
                break;
            case BuffType.Pull:
                targetObj.InPull = false;
                break;
            case BuffType.KnockBack:
                targetObj.InKnockBack = false;
                break;
            case BuffType.KnockFly:
                targetObj.InKnockFly = false;
                break;
            case BuffType.Imprisonment:
                targetObj.InImprisonment = false;
                break;
            case BuffType.Silence:
                targetObj.buffMgr.silenceList.Remove(this);
                // Silence is cleared only when no silence buff is left in the list, so overlapping
                // silences stay in force until the last one ends.
                if (targetObj.buffMgr.silenceList.Count == 0)
                {
                    targetObj.InSilence = false;
                }
                break;
            case BuffType.Charm:
                targetObj.InCharm = false;
                break;
            case BuffType.Taunt:
                targetObj.InTaunt = false;
                break;
            case BuffType.Fear:
                targetObj.InFear = false;
                break;
            case BuffType.Blind:
                targetObj.InBlinding = false;
                break;
            case BuffType.Hypnosis:
                targetObj.InHypnosis = false;
                break;
            case BuffType.NoReplyEnergy:
                targetObj.InNoReplyEnergy = false;
                break;
            case BuffType.MockControl:
                BaseFightObj controlObj = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                if (controlObj != null)
                {
                    controlObj.ai.lockTarget = null;
                }
                break;
            case BuffType.NoImmune:
                if (refBuffInfo.GetProportion(buffLevel) < 0)
                {
                    targetObj.ScaleDown = false;
                    // Gives back what the matching AddValue took off, since the same
                    // negative-proportion check chooses both.
                    targetObj.damagePer += PluginSingleton<GeneralDefine>.Instance.ScaleDownReduceDamage;
                }
                // Sending 0 resets the scale change, whatever the layer count was.
                Send.SendMsg(SendType.ScaleChange, targetSid, 0f);
                break;
            case BuffType.ControlImmune:
                targetObj.buffMgr.immuneList.Remove(this);
                break;
            case BuffType.ImmuneAndRemove:
                targetObj.buffMgr.immuneList.Remove(this);
                break;
            case BuffType.AbsorbAnyInjured:
                // Zeroes the remaining hit count before the shield is unregistered.
                remainNum = 0;
                targetObj.buffMgr.holyShieldList.Remove(this);
                break;
            case BuffType.AbsorAnyInjuredAndHeal:
                if (targetObj.buffMgr.holyShieldAndHealList.Contains(this))
                {
                    targetObj.buffMgr.holyShieldAndHealList.Remove(this);
                }
                break;
            case BuffType.LimitAddHeal://限制加血  消除购免疫buff
            case BuffType.Projector:
                break;
            case BuffType.ShareInjured:
                targetObj.DamageLinkPer = 0;
                break;
            case BuffType.OnDedication:
                targetObj.buffMgr.dedicationList.Remove(this);
                break;
            case BuffType.ReturnHealth:
                targetObj.buffMgr.returnDamageList.Remove(this);
                break;
            case BuffType.LongDamagePer:
                targetObj.longDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.LongDefensePer:
                targetObj.longDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.ShortDamagePer:
                targetObj.shortDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.ShortDefensePer:
                targetObj.shortDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.MaleDamagePer:
                targetObj.maleDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.MaleDefensePer:
                targetObj.maleDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.FemaleDamagePer:
                targetObj.femaleDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.FemaleDefensePer:
                targetObj.femaleDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.SupportDamagePer:
                targetObj.supportDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.SupportDefensePer:
                targetObj.supportDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.AtkDamagePer:
                targetObj.atkDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.AtkDefensePer:
                targetObj.atkDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.DefDamagePer:
                targetObj.defDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.DefDmgDefPer:
                targetObj.defDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.ActiveSkillDmgPer:
                targetObj.activeSkillDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.ActiveSkillDefPer:
                targetObj.activeSkillDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.NormalSkillDmgPer:
                targetObj.normalSkillDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.NormalSkillDefPer:
                targetObj.normalSkillDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.EasternDmgPer:
                targetObj.easternDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.EasternDefPer:
                targetObj.easternDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.WesternDmgPer:
                targetObj.westernDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.WesternDefPer:
                targetObj.westernDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.KingdomsDmgPer:
                targetObj.kingdomsDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.KingdomsDefPer:
                targetObj.kingdomsDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.BlizzardDmgPer:
                targetObj.blizzardDmgPer -= proportionChangeNum * layers;
                break;
            case BuffType.BlizzardDefPer:
                targetObj.blizzardDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.NoneDamagePer:
                targetObj.noneDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.NoneDefPer:
                targetObj.noneDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.EarthDmgPer:
                targetObj.earthDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.EarthDefPer:
                targetObj.earthDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.WaterDmgPer:
                targetObj.waterDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.WaterDefPer:
                targetObj.waterDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.FireDmgPer:
                targetObj.fireDamgagePer -= proportionChangeNum * layers;
                break;
            case BuffType.FireDefPer:
                targetObj.fireDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.WindDmgPer:
                targetObj.windDamagePer -= proportionChangeNum * layers;
                break;
            case BuffType.WindDefPer:
                targetObj.windDefPer -= proportionChangeNum * layers;
                break;
            case BuffType.ParryBackRate:
                targetObj.parryBackRate -= proportionChangeNum * layers;
                break;
            case BuffType.ParryReduceRate:
                targetObj.parryReduceRate -= proportionChangeNum * layers;
                break;
            case BuffType.DelayAddDamage://剩余时间伤害
                targetObj.buffMgr.delayAddDamageList.Remove(this);
                // Settles the stored damage once, only if the target is alive and _CheckSkill is
                // true; re-stacking passes false, so no damage is dealt then.
                if (!targetObj.IsDeath() && _CheckSkill)
                {
                    //瞬时
                    BaseFightObj castObject = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                    BaseFightObj targetObject = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
                    if (castObject != null && targetObject != null)
                    {
                        OnceCheck(castObject, targetObject);
                    }
                }
                break;
            case BuffType.DelayAddHeal://剩余时间治疗
                targetObj.buffMgr.delayAddHealList.Remove(this);
                // The delayed heals settle whenever RemoveValue runs on a live target, whatever
                // _CheckSkill is, which includes each re-stack through RefreshDurationTime.
                if (!targetObj.IsDeath())
                {
                    //瞬时
                    BaseFightObj castObject = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                    BaseFightObj targetObject = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
                    if (castObject != null && targetObject != null)
                    {
                        OnceCheck(castObject, targetObject);
                    }
                }
                break;
            case BuffType.DelayAttackHeal://剩余时间治疗
                targetObj.buffMgr.delayAttackHealList.Remove(this);
                if (!targetObj.IsDeath())
                {
                    //瞬时
                    BaseFightObj castObject = Singleton<ObjectControlMgr>.Instance.GetObject(castSid);
                    BaseFightObj targetObject = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
                    if (castObject != null && targetObject != null)
                    {
                        OnceCheck(castObject, targetObject);
                    }
                }
                break;
            case BuffType.SoulLink:
                targetObj.inSoulLink = false;
                break;
            case BuffType.InAttackLimit:
                targetObj.inAttackLimit = false;
                break;
            case BuffType.ControlTimeCut:
                targetObj.buffMgr.controlTimeCutList.Remove(this);
                break;
            case BuffType.EnergyRate:
                targetObj.energyRate -= proportionChangeNum * layers;
                break;
            case BuffType.HpSourcePer:
                targetObj.hpSourcePer -= proportionChangeNum * layers;
                break;
            // Instant types from AddValue's default case have nothing to undo.
            default:
                break;
        }
    }

    void CheckSpeed(BaseFightObj targetObj)
    {
        // Recomputes speed from every speed buff on the target instead of adding this one: the
        // largest bonus and the most negative penalty are kept separately, each starting at 0, for
        // both the fixed and the proportional part.
        float spdValue = 0;
        float downValue = 0;
        float spdPer = 0;
        float downPer = 0;
        for(int i = 0; i < targetObj.buffMgr.speedList.Count; i++)
        {
            BuffObj buffObj = targetObj.buffMgr.speedList[i];
            float curValue = buffObj.refBuffInfo.GetFixedValue(buffObj.buffLevel) * (float)buffObj.layers;
            float curDic = buffObj.refBuffInfo.GetProportion(buffObj.buffLevel)/ 10000f * buffObj.layers;
            // Example: fixed values of +30, +50 and -20 give spdValue 50 and downValue -20, so
            // Speed becomes baseSpeed + 30; two slows of -20 and -40 count only as -40.
            spdValue = Mathf.Max(spdValue, curValue);
            downValue = Mathf.Min(downValue, curValue);

            spdPer = Mathf.Max(spdPer, curDic);
            downPer = Mathf.Min(downPer, curDic);
        }
        
        // Speed is rebuilt from baseSpeed each time, so nothing carries over from earlier calls.
        targetObj.Speed = targetObj.baseSpeed + spdValue + downValue;

        // SpeedPer is set outright in the same way.
        targetObj.SpeedPer = spdPer + downPer;
    }

    void removeMark(BaseFightObj targetObj)
    {
        // The flag is cleared only when buffMgr.HasMark reports no holder of this mark type, so a
        // shared mark stays while HasMark still reports it.
        if(targetObj.buffMgr.HasMark(refBuffInfo.MarkType))
        {
            return;
        }
        switch (refBuffInfo.MarkType)
        {
            case MarkType.Injured:
                targetObj.inInjured = false;
                break;
            case MarkType.SunderArmor:
                targetObj.inSunderArmor = false;
                break;
            case MarkType.Poisoning:
                targetObj.inPoisoning = false;
                break;
            case MarkType.Frost:
                targetObj.inFrost = false;
                break;
            case MarkType.Burn:
                targetObj.inBurn = false;
                break;
        }
    }
}
