/*
 * Manages the skills of one fighter: it builds skill instances from table rows, tracks when each
 * is ready by cooldown, into-battle delay and energy, and runs a cast from target choice to hit
 * settlement. CastSkill fixes the attack result and either settles at once or hands the cast to
 * the view through Send messages. The view then completes it through CastSuccess, CastStop and
 * CastEnd, which find the skill by castSkillId. Settlement runs instantly, through bullets,
 * through charges or through coroutines, and each pass goes through OnceCheckHit, which picks
 * targets with GetHitList and sizes hits in GetAttackResult. The Check* hooks fire passive skills
 * whose condition flag is set in containSkillList.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// One instance belongs to one caster, which the constructor receives. Every method reads or
/// changes that caster's state.
/// </summary>
public class SkillInfoMng
{
	/// <summary>
	/// Holds the skill whose settlement is deferred. The one-time branches of StartCheckHit and
	/// StartUntimeCheckHit set it, and so does the bullet path of CastSuccess. MultiCheckHit reads
	/// it.
	/// </summary>
	public SkillActualInfo curSkillInfo;
	/// <summary>
	/// Id of the skill whose cast is waiting on the view; 0 means none. When it is 0, the
	/// parameterless CastSuccess and CastStop skip the skill lookup. CastEnd and CastStop reset it
	/// to 0.
	/// </summary>
	public int castSkillId;
	BaseFightObj caster;
	
	/// <summary>
	/// Skill instances keyed by skill id. AddOneSkill refuses duplicates, so each id has a single
	/// instance whose cooldown, counters and hit state carry over between casts.
	/// </summary>
	public Dictionary<int, SkillActualInfo> skillActualInfoList;
	
	/// <summary>
	/// Guard for charge skills (MoveActor 1). It is set when a charge starts and cleared by
	/// StopUntimeCheckHit. While it is true, a second charge is refused and StartUntimeCheckHit
	/// keeps looping.
	/// </summary>
	public bool inUntimeCheck;
	
	/// <summary>
	/// One flag per CastConditions value, true once any added skill uses that condition. The Check*
	/// hooks test it first so they can skip scanning the dictionary. Only AddOneSkill writes it,
	/// and only to true.
	/// </summary>
	public Dictionary<CastConditions,bool>  containSkillList ;

    public bool isEnElementBoss;  // 是否是元素BOSS炼炉(海外特供)

	/// <summary>
	/// One-shot callback that CastEnd runs and then clears.
	/// </summary>
	public Action castEndCallBack;

	public SkillInfoMng(BaseFightObj _caster)
	{
		caster = _caster;
		skillActualInfoList = new Dictionary<int, SkillActualInfo>();
		containSkillList = new Dictionary<CastConditions, bool>();
		// Pre-fills each enum value with false, so the indexer reads in the Check* hooks never
		// throw KeyNotFoundException for a defined condition.
		foreach (CastConditions condition in Enum.GetValues(typeof(CastConditions)))
		{
			containSkillList[condition] = false;
		}
	}

    #region  技能添加与移除
    public void AddOneSkill(int skillId, int lv)
	{
		// An id with no table row is ignored without a log, while a duplicate id is logged. In
		// both cases nothing is added and no condition flag changes.
		RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(skillId);
		if (refSkillInfo == null)
		{
			return;
		}
		
		if(skillActualInfoList.ContainsKey(skillId))
		{
			Debug.LogError("重复的技能id:" + skillId);
			return;
		}
		
		containSkillList[refSkillInfo.CastConditions] = true;
		
		SkillActualInfo skill = new SkillActualInfo(refSkillInfo, lv);
		// Skills with no rage cost start castable. The others wait until RefreshCanCast sees an
		// elapsed cooldown and enough energy.
		if(refSkillInfo.RageCost ==0)
		{
			skill.CanCast = true;
		}
		skillActualInfoList.Add(skillId, skill);
	}

	public void RemoveOneSkill(int skillId)
	{
		if(skillActualInfoList.ContainsKey(skillId))
		{
			// Only the instance is dropped. The flags in containSkillList stay as they were, so
			// the Check* hooks still scan and simply find no matching skill.
			skillActualInfoList.Remove(skillId);
		}
		else
		{
			Debug.LogError("not find:"+skillId);
		}
	}
	#endregion
	/// <summary>
	/// Rolls birth buffs right after a skill is added. Only SkillBirth skills qualify, and both the
	/// main and the extra buff list are rolled onto the caster at level lv.
	/// </summary>
	public void CreatBrithBuff(int skillId, int lv, bool isBirth)
	{
		if(!skillActualInfoList.ContainsKey(skillId))
		{
			return;
		}
		SkillActualInfo skill = skillActualInfoList[skillId];
		if(skill.refSkillInfo.CastConditions == CastConditions.SkillBirth)
		{
			AddBuffCheck(caster, lv, skill.refSkillInfo.BuffIdList, skill.refSkillInfo.GetBuffChanceList(skill.level), skill.refSkillInfo.BuffRandomNum, isBirth);
			AddBuffCheck(caster, lv, skill.refSkillInfo.ExtraBuffIdList, skill.refSkillInfo.GetExtraBuffChanceList(skill.level), skill.refSkillInfo.BuffRandomNum, isBirth);
		}
	}
	
	public void AddSkillList(List<int> skillIdList,List<int> skillLvList, bool isBirth = false)
	{
		// skillLvList is read at the same index as skillIdList, so it needs at least as many
		// entries. Each id is added and then gets its chance at birth buffs straight away.
		int length = skillIdList.Count;
		for(int i=0; i<length; i++)
		{
			int skillId = skillIdList[i];
			int lv = skillLvList[i];
			AddOneSkill(skillId,lv);
			CreatBrithBuff(skillId, lv, isBirth);
		}
	}
	
	/// <summary>
	/// Rolls birth buffs for all SkillBirth skills already added, each at its own level. isPlayer
	/// is passed on as the isBirth flag of AddBuffCheck.
	/// </summary>
	public void AddBirthBuff(bool isPlayer)
	{
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(skill.refSkillInfo.CastConditions != CastConditions.SkillBirth)
			{
				continue;
			}
			// An empty check string maps to enum value 0. A non-empty string must name a member,
			// otherwise Enum.Parse throws.
			ElementType atkElementType = (ElementType)(string.IsNullOrEmpty(skill.refSkillInfo.AtkCheckType)?0:Enum.Parse(typeof(ElementType), skill.refSkillInfo.AtkCheckType));
			CampType atkCampType = (CampType)(string.IsNullOrEmpty( skill.refSkillInfo.AtkCheckParam )? 0: Enum.Parse(typeof(CampType), skill.refSkillInfo.AtkCheckParam));
			// A player's team skill is skipped only when the player's card matches neither the
			// required element nor the required camp.
			if(caster is PlayerFightObj && ((PlayerFightObj)caster).teamSkillId == skill.refSkillInfo.SkillId && !((PlayerFightObj)caster).cardInfo.cardData.IsElement(atkElementType) && !((PlayerFightObj)caster).cardInfo.cardData.IsCampType(atkCampType))
			{
				continue;
			}
			AddBuffCheck(caster, skill.level, skill.refSkillInfo.BuffIdList, skill.refSkillInfo.GetBuffChanceList(skill.level), skill.refSkillInfo.BuffRandomNum, isPlayer);
			AddBuffCheck(caster, skill.level, skill.refSkillInfo.ExtraBuffIdList, skill.refSkillInfo.GetExtraBuffChanceList(skill.level), skill.refSkillInfo.BuffRandomNum, isPlayer);
		}
	}
	
	/// <summary>
	/// Recomputes the cooldown of the normal and special attacks from milliseconds, scaled by
	/// current attack speed. For example, Skillcd 1500 with CurAtkSpeed 0.8 gives 1.2 seconds. Call
	/// it after attack speed changes.
	/// </summary>
	public void RefreshBaseSkillCd()
	{
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(skill.refSkillInfo.SkillId == caster.normalAttackId || skill.refSkillInfo.SkillId == caster.specAttackId)
			{
				skill.curCd = skill.refSkillInfo.Skillcd / 1000f * caster.CurAtkSpeed;
			}
		}
	}

    /// <summary>
    /// Per-frame entry point; all it does is refresh readiness.
    /// </summary>
    public void Tick()
    {
        RefreshCanCast();
    }
	#region 技能释放
	/// <summary>
	/// Recomputes CanCast for each skill. Skills that are already castable keep their flag, and
	/// UnAttackTrigger or AttackTrigger skills among them are fired through CastPassiveSkill. Such
	/// triggers therefore fire on each refresh in which they are ready.
	/// </summary>
	public void RefreshCanCast()
	{
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(skill.CanCast)
			{
				if(skill.refSkillInfo.CastConditions == CastConditions.UnAttackTrigger
					|| skill.refSkillInfo.CastConditions == CastConditions.AttackTrigger)
				{
					CastPassiveSkill(skill.refSkillInfo.SkillId, null);
				}
				continue;
			}
			
			// A skill is ready only when both the cooldown since its last cast and the delay since
			// entering battle have passed. A skill with an into-battle delay stays blocked while
			// the caster is out of battle, and energy must also cover RageCost. Any failed test
			// falls through to false.
			if ((Time.time - skill.lastCastTime) > skill.curCd
				&& (Time.time - skill.lastIntoBattleTime) >= skill.intoBattleCd)
			{
				if (skill.intoBattleCd > 0 && caster.inBattle == false)
				{
					skill.CanCast = false;
					continue;
				}
				else
				{
					if (skill.refSkillInfo.RageCost <= caster.CurEnergy)
					{
						skill.CanCast = true;
						continue;
					}
				}
				
			}
			skill.CanCast = false;
		}
	}
	
	public bool CanCast(int _skillId)
	{
		// Refreshes first so the answer reflects the current time and energy. An unknown id logs
		// and returns false, and silence blocks active skills only.
		RefreshCanCast();
		
		SkillActualInfo skillActualInfo = null;
		skillActualInfoList.TryGetValue(_skillId, out skillActualInfo);
		if(skillActualInfo == null)
		{
			Debug.LogError("技能ID不存在:"+_skillId);
			return false;
		}
		
		if ( caster.IsActiveSkill(_skillId) && caster.InSilence)
		{
			return false;
		}
		return skillActualInfo.CanCast;
	}
	
	/// <summary>
	/// Entering battle restarts the into-battle delay of each skill and clears CanCast for skills
	/// that have a delay. Leaving battle only updates caster.inBattle.
	/// </summary>
	public void BattleStateChange(bool isInBattle)
	{
		caster.inBattle = isInBattle;
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(isInBattle)
			{
				skill.lastIntoBattleTime = Time.time;
				if(skill.intoBattleCd != 0)
				{
					skill.CanCast = false;
				}
			}
		}
	}
	
	/// <summary>
	/// AttackerPrioritySelection skills aim at the attacker and are dropped when none is given.
	/// Other skills ask ObjectControlMgr for a target. The cast then goes through CastSkill as
	/// CastPassive, which still checks CanCast.
	/// </summary>
	public void CastPassiveSkill(int _skillId, BaseFightObj _attacker)
	{
		RefSkillInfo refSkillInfo = RefSkillInfo.GetRefSkillInfo(_skillId);
		if (refSkillInfo == null)
		{
			return;
		}
		
		BaseFightObj castTarget = null;
		if (refSkillInfo.SelectConditions == SelectConditions.AttackerPrioritySelection)
		{
			if (_attacker == null)
			{
				return;
			}
			castTarget = _attacker;
		}
		else
		{
			castTarget = ObjectControlMgr.Instance.GetSkillTarget(caster, refSkillInfo);
		}
		
		CastSkill(_skillId, castTarget, AttackType.CastPassive);
	}
	
	/// <summary>
	/// Main cast path, where order matters. The active-skill trigger fires first, then readiness
	/// and target checks run, then cooldown flags and energy change. The attack result is fixed
	/// once for the cast. Finally the cast settles immediately or is sent to the view and completed
	/// later by CastSuccess().
	/// </summary>
	public void CastSkill(int _skillId, BaseFightObj _castTarget, AttackType _attackType)
	{
		if (caster.IsActiveSkill(_skillId))
		{
			CheckChanceTrigger(caster.sid, CastConditions.ActiveSkillTrigger);
		}
		
		SkillActualInfo skillActualInfo = skillActualInfoList[_skillId];
		if(skillActualInfo == null)
		{
			Debug.LogError("技能ID不存在:"+_skillId);
			return;
		}
		
		if (! skillActualInfo.CanCast)
		{
			return;
		}
		
		if(_castTarget == null)
		{
			return;
		}
		
		// SpecialSettle skills do not settle themselves; they cycle through the ids listed in
		// ExtraParameter, using extraHealValue as a counter. With "101;102;103" and a counter of
		// 4, index 4 % 3 = 1 picks 102 and the counter becomes 5. The chosen skill is then cast
		// passively on the same target.
		if(skillActualInfo.refSkillInfo.SettleType == SettleType.SpecialSettle)
		{
			if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.NormalAttackTrigger)
			{
				caster.InAttack = false;
			}
			string[] exSplit = skillActualInfo.refSkillInfo.ExtraParameter.Split(';');
			int index = ((int)skillActualInfo.extraHealValue) % exSplit.Length;
			skillActualInfo.extraHealValue ++;
			
			// The wrapper skill is put on cooldown here because the early return skips the common
			// cooldown code below.
			skillActualInfo.CanCast = false;
			skillActualInfo.lastCastTime = Time.time;
			CastSkill(int.Parse(exSplit[index]), _castTarget, AttackType.CastPassive);
			return;
		}
		
		//基础规则 ======
		//如果攻击技能使用 则不能使用攻击技能
		if(_skillId==caster.normalAttackId || _skillId == caster.specAttackId )
		{
			// Casting either basic attack blocks both. normalAttackId is indexed directly, so it
			// must be in the dictionary, while specAttackId is checked first.
			skillActualInfoList[caster.normalAttackId].CanCast = false;
			if(skillActualInfoList.ContainsKey(caster.specAttackId))
			{
				skillActualInfoList[caster.specAttackId].CanCast =  false;
			}
		}
		// Active skills lock both active slots. AtkSuccess skills stay castable only when IsNoCD
		// holds for their level, and any other skill goes on cooldown.
		if (caster.IsActiveSkill(_skillId))
		{
			if(skillActualInfoList.ContainsKey(caster.activeSkillId))
			{
				skillActualInfoList[caster.activeSkillId].CanCast =  false;
			}
			if(skillActualInfoList.ContainsKey(caster.extraActiveSkillId))
			{
				skillActualInfoList[caster.extraActiveSkillId].CanCast =  false;
			}
		}
		else if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.AtkSuccess)
		{
			skillActualInfo.CanCast = skillActualInfo.refSkillInfo.IsNoCD(skillActualInfo.level)? true : false;
		}
		else
		{
			skillActualInfo.CanCast = false;
		}
		//=============
		
		if(skillActualInfo.refSkillInfo.RageCost != 0)
		{
			caster.AddEnergy(-skillActualInfo.refSkillInfo.RageCost);
			
			if(_skillId == caster.extraActiveSkillId)
			{
				Send.SendMsg(SendType.ShowExtraSkillEffect, caster.sid, caster.extraLinkSid);
			}
		}
		
		// Snapshot of target, position, facing and rotation at cast time. The GetRangeBeginPos
		// family reads it for Target and CastTarget settle positions, so the area stays where it
		// was cast while a bullet or delay runs.
		skillActualInfo.lastCastTime = Time.time;
		skillActualInfo.target = _castTarget;
		// CastTarget and NearestTarget anchor the area at the target; any other settle position
		// anchors it at the caster.
		skillActualInfo.castPos = (skillActualInfo.refSkillInfo.SettlePos == SettlePos.CastTarget 
			|| skillActualInfo.refSkillInfo.SettlePos == SettlePos.NearestTarget) ? _castTarget.position : caster.position;
		skillActualInfo.castForward = caster.forward;
		skillActualInfo.castRotation = caster.rotation;
		skillActualInfo.attackType = _attackType;
		// The result is rolled once here. OnceCheckHit reuses it for NormalAttack casts and rolls
		// again per target for other attack types.
		skillActualInfo.attackResultInfo = this.GetAttackResult(_castTarget, skillActualInfo);

		if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.UnAttackTrigger 
			|| skillActualInfo.refSkillInfo.CastConditions == CastConditions.AttackTrigger)
		{
			// Trigger skills are forced to Normal, which also keeps the crit attack phase from
			// being chosen for them below.
			skillActualInfo.attackResultInfo.result = AttackResult.Normal;
		}
		
		RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
		
		if (refSkillEffect != null && refSkillEffect.AttackPhase != string.Empty )
		{
			string attackPhase = refSkillEffect.AttackPhase;
			if(skillActualInfo.attackResultInfo.result == AttackResult.Crit && refSkillEffect.CritAttackPhase != string.Empty)
			{
				attackPhase = refSkillEffect.CritAttackPhase;
			}
			// Passive casts that do not replace a normal attack play their effect instantly; the
			// rest play with normal timing.
			EffectPlayType playtype = _attackType == AttackType.CastPassive && skillActualInfo.refSkillInfo.CastConditions != CastConditions.NormalAttackTrigger? EffectPlayType.InstantCast : EffectPlayType.Normal;
			if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.AttackTrigger)
			{
				// AttackTrigger skills play their attack effect only while hasCast is false. After
				// the first play they stay silent until hasCast is cleared.
				if(!skillActualInfo.hasCast)
				{
					skillActualInfo.hasCast = true;
					Send.SendMsg(SendType.PlayEffect, caster.sid, attackPhase, playtype, refSkillEffect.AttackPhaseFollow);
				}
			}
			else
			{
				Send.SendMsg(SendType.PlayEffect, caster.sid, attackPhase, playtype, refSkillEffect.AttackPhaseFollow);
			}
		}
		
		if(refSkillEffect != null && refSkillEffect.SkillAudio != string.Empty)
            SoundManager.instance.PlaySceneSound(refSkillEffect.SkillAudio);
		
		// A passive cast that replaces no normal attack settles immediately. A NormalAttackTrigger
		// cast and each non-passive cast instead record castSkillId and wait for the view to call
		// CastSuccess().
		if(_attackType == AttackType.CastPassive)
		{
			if(skillActualInfo.refSkillInfo.CastConditions != CastConditions.NormalAttackTrigger)
			{
				CastSuccess(skillActualInfo);
			}
			else
			{
				castSkillId = _skillId;
				Send.SendMsg(SendType.CastCharacterSkill, caster.sid, _skillId);
			}
		}
		else
		{
			castSkillId = _skillId;
			Send.SendMsg(SendType.CmdCastSkill, caster.sid, _castTarget.sid, _attackType, skillActualInfo.attackResultInfo.result);
		}
		
	}
	
	/// <summary>
	/// Ground-targeted cast with no target. The attack result is not recomputed, so the crit check
	/// and the message reuse the result stored by this skill's previous cast, and target sid 0 is
	/// sent.
	/// </summary>
	public void CastSkillInPos(Vector3 _castPos, int _skillId, AttackType _attackType)
	{
		SkillActualInfo skillActualInfo = skillActualInfoList[_skillId];
		if(skillActualInfo == null)
		{
			Debug.LogError("技能ID不存在:"+_skillId);
			return;
		}
		
		if (! skillActualInfo.CanCast)
		{
			return;
		}

		skillActualInfo.CanCast = false;
		
		if(skillActualInfo.refSkillInfo.RageCost != 0)
		{
			caster.AddEnergy(-skillActualInfo.refSkillInfo.RageCost);
		}
		
		skillActualInfo.lastCastTime = Time.time;
		skillActualInfo.target = null;
		skillActualInfo.castPos = _castPos;
		skillActualInfo.castForward = caster.forward;
		skillActualInfo.castRotation = caster.rotation;
		
		castSkillId = _skillId;
		
		RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
		
		if (refSkillEffect != null && refSkillEffect.AttackPhase != string.Empty )
		{
			string attackPhase = refSkillEffect.AttackPhase;
			if(skillActualInfo.attackResultInfo.result == AttackResult.Crit && refSkillEffect.CritAttackPhase != string.Empty)
			{
				attackPhase = refSkillEffect.CritAttackPhase;
			}
			Send.SendMsg(SendType.PlayEffect, caster.sid, attackPhase, EffectPlayType.Normal, refSkillEffect.AttackPhaseFollow);
		}
		
		Send.SendMsg(SendType.CmdCastSkill, caster.sid, 0, _attackType, skillActualInfo.attackResultInfo.result);
	}
	
	/// <summary>
	/// Completion callback for casts handed to the view. It settles the pending skill and grants
	/// attack energy only for normal and special attacks. It also shakes the camera when configured
	/// and clears inPreCast. castSkillId is left for CastEnd to clear.
	/// </summary>
	public void CastSuccess()
	{
		if(castSkillId != 0)
		{
			SkillActualInfo skillActualInfo = skillActualInfoList[castSkillId];
			CastSuccess(skillActualInfo);
			if(skillActualInfo.attackType == AttackType.NormalAttack || skillActualInfo.attackType == AttackType.SpecialAttack)
			{
				CheckAttackEnergyRecovery();
			}
			RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
            if (refSkillEffect == null)
            {
                return;
            }
			if(refSkillEffect.ShakeCameraName != string.Empty)
			{
                OrbitFollowCameraCtrl.inst.ShakeCamera(refSkillEffect.ShakeCameraName);
            }
        }
		caster.inPreCast = false;
	}

    public void CastEnd()
    {
        // The callback is cleared after it runs, so each assignment fires at most once.
        castSkillId = 0;
        if (castEndCallBack != null)
        {
            castEndCallBack();
            castEndCallBack = null;
        }
    }

	private void CheckAttackEnergyRecovery()
	{
		caster.AddEnergy((int)GeneralDefine.Instance.EnergyRecoveryAttack);
	}
	
	/// <summary>
	/// Interruption path. It stops the attack effect when AttackPhaseNeedStop is set and refunds
	/// energy when a player's active skill is cut during pre-cast. It also clears castSkillId.
	/// Unlike CastEnd, it does not run castEndCallBack.
	/// </summary>
	public void CastStop()
	{
		if(castSkillId != 0)
		{
			SkillActualInfo skillActualInfo = skillActualInfoList[castSkillId];
			RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
			if(refSkillEffect != null && refSkillEffect.AttackPhase != string.Empty && refSkillEffect.AttackPhaseNeedStop)
			{
				Send.SendMsg(SendType.StopEffect, caster.sid, refSkillEffect.AttackPhase);
			}

			// inPreCast is read here before the final line of the method resets it, so the refund
			// depends on this order.
			if(caster.IsActiveSkill(castSkillId) && caster.inPreCast && caster is PlayerFightObj)
			{
				CheckActiveSkillBreak();
			}

			castSkillId = 0;
		}
		caster.inPreCast = false;
	}

	private void CheckActiveSkillBreak()
	{
		caster.CurEnergy += GeneralDefine.Instance.AcitiveSkillBreakEnergy;
	}
	
	/// <summary>
	/// Settles a cast. First come friendly hatred, active-skill hooks, attack-success hooks and
	/// buff consumption. Then one of three delivery paths runs: a charge (MoveActor 1), instant
	/// settlement (FlySpeed 0) or a bullet. AtkSuccessTrigger must run before settlement because it
	/// fills extraDamagePer and extraHandle, which GetAttackResult and OnceCheckHit read.
	/// </summary>
	public void CastSuccess(SkillActualInfo skillActualInfo)
	{
		CreatFriendHatred(skillActualInfo);
		
		RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(skillActualInfo.refSkillInfo.EffectId);
		
		if(skillActualInfo.attackType == AttackType.ExtraActiveSkill
		  || skillActualInfo.attackType == AttackType.ActiveSkill)
		{
			CheckActiveSkillCast();
		}
		
		AtkSuccessTrigger(skillActualInfo);
		
		if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.SuccessCheckCast)
		{
			CheckBuffAdd(skillActualInfo);
		}
		
		//持续施法
		if(skillActualInfo.refSkillInfo.CastConditions == CastConditions.Continued)
		{
			caster.InContinuedCast = true;
		}
		
		// ByTarget charges settle once when the charge ends. Other charges start
		// StartUntimeCheckHit, which keeps hitting until StopUntimeCheckHit, passed as the
		// cast-end event, clears inUntimeCheck.
		if(skillActualInfo.refSkillInfo.MoveActor == 1)
		{
			if(inUntimeCheck)
			{
				Debug.LogWarning("在移动监测中 不能再次启动");
				return;
			}
			inUntimeCheck = true;
			Action onEndEvent = null;
			Action onCastEndEvent = StopUntimeCheckHit;
			
			if(skillActualInfo.refSkillInfo.RangeType == RangeType.ByTarget)
			{
				onEndEvent = () =>{ this.OnceCheckHit(skillActualInfo, true, refSkillEffect); };
			}
			else
			{
				Launch.Coroutine(StartUntimeCheckHit(skillActualInfo,refSkillEffect));
			}
			
			Send.SendMsg(SendType.CmdCharge, caster.sid, caster.CurSpeed, skillActualInfo, onEndEvent, onCastEndEvent);
		} 
		else if(skillActualInfo.refSkillInfo.FlySpeed == 0)
		{
			/*施放的同时结算技能*/
			// 如果施放即结算伤害 就一次性全部计算
			CheckHit(skillActualInfo, refSkillEffect);
			if(refSkillEffect != null && refSkillEffect.HitTargetPhase != string.Empty && skillActualInfo.target != null)
			{
				BaseObject targetObject = ObjectViewMgr.Instance.GetObject(skillActualInfo.target.sid);
				if(targetObject != null)
					GFXPlay.Instance.PlayInPos(targetObject.gameObject, refSkillEffect.HitTargetPhase, string.Empty, -1, 0f, 1f);
			}
		}
		else
		{
			// The bullet works on a copy, so a new cast of the same skill cannot overwrite its
			// target, position or hit counts mid-flight. On a crit, phase and audio change only
			// when a crit variant is configured.
			SkillActualInfo copyInfo = skillActualInfo.CopyInfo();
			string flyPhase = refSkillEffect != null ? refSkillEffect.FlyPhase : string.Empty;
			string flyAudio = refSkillEffect != null ? refSkillEffect.FlyAudio : string.Empty;
			if(refSkillEffect != null && skillActualInfo.attackResultInfo.result == AttackResult.Crit)
			{
				if(refSkillEffect.CritFlyPhase != string.Empty)
				{
					flyPhase = refSkillEffect.CritFlyPhase;
				}
				if(refSkillEffect.CritFlyAudio != string.Empty)
				{
					flyAudio = refSkillEffect.CritFlyAudio;
				}
			}
			//计算飞行距离结算
			if(skillActualInfo.refSkillInfo.RangeType == RangeType.DrectionHit)
			{
				CreatBullet(flyPhase, copyInfo, () => { CheckFlyHit(copyInfo); }, () => {this.OnceCheckHit(copyInfo, true, refSkillEffect);});
			}
			else
			{
				CreatBullet(flyPhase, copyInfo, () => { this.CheckHit(copyInfo, refSkillEffect); });
			}

			if(flyAudio != string.Empty)
			{
				SoundManager.instance.PlaySoundWithName(flyAudio);
			}
			
			// The original instance, not the copy, is stored for MultiCheckHit.
			curSkillInfo = skillActualInfo;
		}
	}
	
	private void StopUntimeCheckHit()
	{
		caster.InAttack = false;
		inUntimeCheck = false;
	}
	
	/// <summary>
	/// Chooses the skill for the next normal attack. The first castable NormalAttackTrigger skill
	/// in dictionary order whose roll succeeds replaces the plain attack. ConditionsParam is in
	/// ten-thousandths, so 2500 means a 25% chance. Silence keeps the plain attack.
	/// </summary>
	public int CheckNormalAtkTrigger()
	{
		if(!containSkillList[CastConditions.NormalAttackTrigger])
		{
			return caster.normalAttackId;
		}
		if(caster.InSilence)
		{
			return caster.normalAttackId;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(!skill.CanCast || skill.refSkillInfo.CastConditions != CastConditions.NormalAttackTrigger)
			{
				continue;
			}
			if(UnityEngine.Random.value < skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
			{
				return skill.refSkillInfo.SkillId;
			}
		}
		return caster.normalAttackId;
	}
	
	/// <summary>
	/// Each castable skill with this condition rolls independently, so one event can fire several
	/// of them. The object for sid is passed as the attacker, which AttackerPrioritySelection
	/// skills then target.
	/// </summary>
	public void CheckChanceTrigger(int sid, CastConditions conditionType)
	{
		if(!containSkillList[conditionType])
		{
			return;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(!skill.CanCast || skill.refSkillInfo.CastConditions != conditionType)
			{
				continue;
			}
			if(UnityEngine.Random.value <= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
			{
				BaseFightObj tempObj = ObjectControlMgr.Instance.GetObject(sid);
				CastPassiveSkill(skill.refSkillInfo.SkillId, tempObj);
			}
		}
	}
	
	//BUFF触发类
	public void CheckBuffChanceTrigger(int sid, MarkType markType, CastConditions conditionType)
	{
		// AtkCheckType must name a MarkType. Only skills whose mark equals markType get to roll.
		if(!containSkillList[conditionType])
		{
			return;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(!skill.CanCast || skill.refSkillInfo.CastConditions != conditionType)
			{
				continue;
			}
			MarkType castMarkType = (MarkType)Enum.Parse(typeof(MarkType), skill.refSkillInfo.AtkCheckType);
			if(markType != castMarkType)
			{
				continue;
			}
			if(UnityEngine.Random.value <= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
			{
				BaseFightObj tempObj = ObjectControlMgr.Instance.GetObject(sid);
				CastPassiveSkill(skill.refSkillInfo.SkillId, tempObj);
			}
		}
	}
	
	/// <summary>
	/// Mirrors a buff layer count onto the caster. Positive layers add each listed buff with that
	/// many layers; zero or fewer removes them. CanCast is not checked.
	/// </summary>
	public void CheckHasBuff(int layers)
	{
		if(!containSkillList[CastConditions.HasBuff])
		{
			return;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(skill.refSkillInfo.CastConditions == CastConditions.HasBuff)
			{
				if(layers > 0)
				{
					for(int i = 0; i < skill.refSkillInfo.BuffIdList.Count; i++)
					{
						caster.buffMgr.AddBuff(	caster.sid, caster.sid, skill.refSkillInfo.BuffIdList[i], skill.level, layers, true);
					}
				}
				else
				{
					for(int i = 0; i < skill.refSkillInfo.BuffIdList.Count; i++)
					{
						caster.buffMgr.RemoveBuff(skill.refSkillInfo.BuffIdList[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the objects in the whole fight, on any side, whose gender matches AtkCheckType, and
	/// adds the listed buffs with that many layers. A count of 0 still calls AddBuff.
	/// </summary>
	public void CheckAliveBuff()
	{
		if(!containSkillList[CastConditions.LocationAlive])
		{
			return;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(skill.refSkillInfo.CastConditions == CastConditions.LocationAlive)
			{
				int layers = 0;
				GenderType checkType = (GenderType)Enum.Parse(typeof(GenderType), skill.refSkillInfo.AtkCheckType);
				foreach(BaseFightObj tempObj in ObjectControlMgr.Instance.allObjList.Values)
				{
					if(tempObj.genderType == checkType)
					{
						layers ++;
					}
				}
				for(int i = 0; i < skill.refSkillInfo.BuffIdList.Count; i++)
				{
					caster.buffMgr.AddBuff(	caster.sid, caster.sid, skill.refSkillInfo.BuffIdList[i], skill.level, layers, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Zero damage is ignored. A successful roll stores the damage in extraHealValue, which
	/// GetHealResult reads as the SpecialValue source, and casts the skill on the caster itself.
	/// </summary>
	public void CheckCauseDamageTrigger(float _damageValue)
	{
		if(_damageValue == 0)
		{
			return;
		}
		if(!this.containSkillList[CastConditions.CauseDamage])
		{
			return;
		}
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(!skill.CanCast || skill.refSkillInfo.CastConditions != CastConditions.CauseDamage)
			{
				continue;
			}
			if(UnityEngine.Random.value <= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
			{
				skill.extraHealValue = _damageValue;
				CastPassiveSkill(skill.refSkillInfo.SkillId, caster);
			}
		}
	}
	
	//一次攻击 超过的角色血量比例增伤
	public float CheckDamageMore(float _damageValue, int _attackerSid)
	{
		if(!containSkillList[CastConditions.DamageMore])
		{
			return 1;
		}
		
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(! skill.CanCast || skill.refSkillInfo.CastConditions != CastConditions.DamageMore )
			{
				continue;
			}
			
			if( string.IsNullOrEmpty(skill.refSkillInfo.AtkCheckType) )
			{
				float val = 0;
				if(skill.refSkillInfo.SourceType == SourceType.CasterMaxHp)
				{
					val = _damageValue / caster.MaxHP;
				}
				else
				{
					val = _damageValue / caster.CurHP;
				}
				if( val >= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f )
				{
					return 1 - skill.refSkillInfo.GetExtraDamagePer(skill.level) / 10000f;
				}
			}
			else
			{
				AtkCheckType checkType = (AtkCheckType)Enum.Parse(typeof(AtkCheckType), skill.refSkillInfo.AtkCheckType);
				switch (checkType)
				{
					case AtkCheckType.CheckSelfTargetCurHp:
					{
						BaseFightObj attacker = ObjectControlMgr.Instance.GetObject(_attackerSid);
						if (attacker == null)
						{
							return 1;
						}
						// AtkCheckParam above 0 requires the caster's HP ratio to be higher than
						// the attacker's; 0 or below requires it to be lower.
						int flag = int.Parse(skill.refSkillInfo.AtkCheckParam);
						if (flag > 0)
						{
							if (caster.CurHP / caster.MaxHP > attacker.CurHP / attacker.MaxHP)
							{
								return 1 - skill.refSkillInfo.GetExtraDamagePer(skill.level) / 10000f;
							}
						}
						else
						{
							if (caster.CurHP / caster.MaxHP < attacker.CurHP / attacker.MaxHP)
							{
								return 1 - skill.refSkillInfo.GetExtraDamagePer(skill.level) / 10000f;
							}
						}
					}
					break;
					
					default:
						Debug.LogError("未处理的枚举：" + checkType);
						break;
				}
			}
		}
		
		return 1;
	}
	
	//一次攻击 扣除固定血量
	public void CheckDamageMoreCast(float _damageValue)
	{
		if(!containSkillList[CastConditions.DamageMoreCast])
		{
			return;
		}
		
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(! skill.CanCast || skill.refSkillInfo.CastConditions != CastConditions.DamageMoreCast )
			{
				continue;
			}
			float val = 0;
			if(skill.refSkillInfo.SourceType == SourceType.CasterMaxHp)
			{
				val = _damageValue / caster.MaxHP;
			}
			else
			{
				val = _damageValue / caster.CurHP;
			}
			if(val >= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
			{
				CastPassiveSkill(skill.refSkillInfo.SkillId, caster);
			}
		}
	}
	
	/// <summary>
	/// Intercepts death with the first castable SelfDead skill: it sends CmdDie with false, puts
	/// the skill on cooldown and schedules ReBirth. Returns true when death was intercepted and
	/// false when no such skill is ready.
	/// </summary>
	public bool CheckSelfDeadTrigger()
	{
		if(!this.containSkillList[CastConditions.SelfDead])
		{
			return false;
		}
		
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(!skill.CanCast || skill.refSkillInfo.CastConditions != CastConditions.SelfDead)
			{
				continue;
			}
			Send.SendMsg(SendType.CmdDie, caster.sid, false);
			skill.CanCast = false;
			skill.lastCastTime = Time.time;
			Launch.Coroutine(ReBirth(skill));
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Waits ConditionsParam milliseconds, then revives only if a dungeon is still running. Revive
	/// HP is OnceFactor/10000 of max HP plus the fixed value; factor 3000, max HP 10000 and fixed
	/// 500 give 3500. Buffs and control are cleared before CmdDie true is sent.
	/// </summary>
	IEnumerator ReBirth(SkillActualInfo _info)
	{
		yield return new WaitForSeconds(_info.refSkillInfo.GetConditionsParam(_info.level) / 1000f);
		
		if(DungeonMgr.Instance.CurDungeon != null && DungeonMgr.Instance.CurDungeon.IsEnd() == false)
		{
			float reBirthHpValue = _info.refSkillInfo.GetOnceFactor(_info.level) / 10000f * caster.MaxHP +
				_info.refSkillInfo.GetOnceFixedValue(_info.level);
			caster.CurHP = reBirthHpValue;
			caster.buffMgr.ClearAllBuff();
			caster.InBeControlled = false;
			
			Send.SendMsg(SendType.CmdDie, caster.sid, true);
			
			RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(_info.refSkillInfo.EffectId);
			
			if (refSkillEffect != null && refSkillEffect.AttackPhase != string.Empty )
			{
				Send.SendMsg(SendType.PlayEffect, caster.sid, refSkillEffect.AttackPhase, EffectPlayType.InstantCast, refSkillEffect.AttackPhaseFollow);
			}
		}
	}
	
	/// <summary>
	/// Call after HP changes. LessHp fires while the HP ratio is at or below the threshold and
	/// hasCast is false. LockLessHp fires once on dropping below and, when HP rises back above,
	/// rearms and strips its buffs. LostHp keeps buff layers in step with missing HP.
	/// </summary>
	public void CheckHpTrigger()
	{
		if(!containSkillList[CastConditions.LessHp] && !containSkillList[CastConditions.LockLessHp] && !this.containSkillList[CastConditions.LostHp]) 
		{
			return;
		}
		
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(! skill.CanCast)
			{
				continue;
			}
			if(skill.refSkillInfo.CastConditions == CastConditions.LessHp)
			{
				if( caster.CurHP / caster.MaxHP <= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f && ! skill.hasCast)
				{
					CastPassiveSkill(skill.refSkillInfo.SkillId, null);
				}
			}
			
			if(skill.refSkillInfo.CastConditions == CastConditions.LockLessHp)
			{
				if( caster.CurHP / caster.MaxHP <= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f)
				{
					if(! skill.hasCast)
					{
						skill.hasCast = true;
						CastPassiveSkill(skill.refSkillInfo.SkillId, null);
					}
				}
				else if(skill.hasCast && skill.refSkillInfo.BuffIdList.Count>0)
				{
					skill.hasCast = false;
					foreach(int buffId in skill.refSkillInfo.BuffIdList)
					{
						caster.buffMgr.RemoveBuff(buffId);
					}
				}
			}
			if(skill.refSkillInfo.CastConditions == CastConditions.LostHp)
			{
				float per = skill.refSkillInfo.GetConditionsParam(skill.level)/10000f;
				float curLostHpPer = caster.CurHP / caster.MaxHP;
				// One layer per full step of missing HP. ConditionsParam 1000 gives steps of 0.1,
				// so at 65% HP (0.35 missing) layers is 3. lastLayers stops the same count from
				// being applied twice.
				int layers = (int)((1 - curLostHpPer) / per);
				if(skill.lastLayers == layers)
				{
					continue;
				}
				skill.lastLayers = layers;
				if(layers > 0)
				{
					foreach(int buffId in skill.refSkillInfo.BuffIdList)
					{
                        caster.buffMgr.AddBuff(caster.sid, caster.sid, buffId, skill.level, layers, true);
					}
				}
				else
				{
					foreach(int buffId in skill.refSkillInfo.BuffIdList)
					{
						caster.buffMgr.RemoveBuff(buffId);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds damage taken to castFixValue until it reaches a flat amount (FixHpReduce) or a share of
	/// max HP in ten-thousandths (PerHpReduce), then casts and resets. Damage taken while the skill
	/// is not castable is not counted.
	/// </summary>
	public void CheckFixHpReduce(int damageValue)
	{
		if(!this.containSkillList[CastConditions.FixHpReduce] && !this.containSkillList[CastConditions.PerHpReduce])
		{
			return;
		}
		
		foreach(SkillActualInfo skill in this.skillActualInfoList.Values)
		{
			if(! skill.CanCast)
			{
				continue;
			}
			if(skill.refSkillInfo.CastConditions == CastConditions.FixHpReduce)
			{
				skill.castFixValue += damageValue;
				
				if( skill.castFixValue >= skill.refSkillInfo.GetConditionsParam(skill.level) )
				{
					CastPassiveSkill(skill.refSkillInfo.SkillId, null);
					skill.castFixValue = 0;
				}
			}
			if(skill.refSkillInfo.CastConditions == CastConditions.PerHpReduce)
			{
				skill.castFixValue += damageValue;
				
				if( skill.castFixValue / caster.MaxHP >= skill.refSkillInfo.GetConditionsParam(skill.level)/10000f )
				{
					CastPassiveSkill(skill.refSkillInfo.SkillId, null);
					skill.castFixValue = 0;
				}
			}
		}
	}
	
	private void CheckActiveSkillCast() 
	{
		if(!this.containSkillList[CastConditions.ActiveSkillCast])
		{
			return;
		}
		
		// Iterates over a snapshot of the values, so nothing the passive casts do to the
		// dictionary affects this loop.
		List<SkillActualInfo> cacheL = new List<SkillActualInfo>( skillActualInfoList.Values );
		for (int i= cacheL.Count -1 ; i>= 0; i-- )
		{
			SkillActualInfo skill = cacheL[i];
			if(skill == null)
			{
				continue;
			}
			if(!skill.CanCast)
			{
				continue;
			}
			if(skill.refSkillInfo.CastConditions == CastConditions.ActiveSkillCast)
			{
				this.CastPassiveSkill(skill.refSkillInfo.SkillId, null);
			}
		}
	}
	
	///攻击命中后触发 
	private void AtkSuccessTrigger( SkillActualInfo _skillActualInfo )
	{
		if(_skillActualInfo.attackType == AttackType.CastPassive)
		{
			return;
		}
		
		if(! containSkillList[CastConditions.AtkSuccess] )
		{
			return;
		}
		
		_skillActualInfo.extraDamagePer = 0f;
		for (int i= 0 ; i< _skillActualInfo.extraHandle.Count; i++ )
		{
			_skillActualInfo.extraHandle[i] = null;
		}
		_skillActualInfo.extraHandle.Clear();
		
		foreach(SkillActualInfo skill in skillActualInfoList.Values)
		{
			if(skill.refSkillInfo.CastConditions != CastConditions.AtkSuccess)
			{
				continue;
			}
			
			AtkCheckType checkType = (AtkCheckType)Enum.Parse(typeof(AtkCheckType), skill.refSkillInfo.AtkCheckType);
			
			// Each check except CheckSelfCurHp needs a target.
			if(_skillActualInfo.target == null && checkType != AtkCheckType.CheckSelfCurHp)
			{
				continue;
			}
			
			bool meetCondition = false;
			int flag = 0;
			bool meetCondition2 = false; 
			switch(checkType)
			{
				case AtkCheckType.CheckBuff:
					MarkType markType = (MarkType)Enum.Parse(typeof(MarkType), skill.refSkillInfo.AtkCheckParam);
					// Cc matches any of five control marks on the target.
					if(markType == MarkType.Cc)
					{
						meetCondition = _skillActualInfo.target.buffMgr.HasMark(MarkType.Vertigo)
						|| _skillActualInfo.target.buffMgr.HasMark(MarkType.Imprisonment)
						|| _skillActualInfo.target.buffMgr.HasMark(MarkType.Silence)
						|| _skillActualInfo.target.buffMgr.HasMark(MarkType.Fettered)
						|| _skillActualInfo.target.buffMgr.HasMark(MarkType.Blinding);
					}
					else
					{
						meetCondition = _skillActualInfo.target.buffMgr.HasMark(markType);
					}
					break;
				case AtkCheckType.CheckSelfCurHp:
					meetCondition2 = caster.CurHP / caster.MaxHP > skill.refSkillInfo.GetConditionsParam(skill.level) / 10000f;
					break;
				case AtkCheckType.CheckTargetCurHp:
					meetCondition2 = _skillActualInfo.target.CurHP / _skillActualInfo.target.MaxHP > skill.refSkillInfo.GetConditionsParam(skill.level) / 10000f;
					break;
				case AtkCheckType.CheckSelfTargetCurHp:
					meetCondition2 = caster.CurHP / caster.MaxHP > _skillActualInfo.target.CurHP / _skillActualInfo.target.MaxHP;
					break;
			}
			
			switch(checkType)
			{
				case AtkCheckType.CheckSelfCurHp:
				case AtkCheckType.CheckTargetCurHp:
				case AtkCheckType.CheckSelfTargetCurHp:
					// For the HP checks, AtkCheckParam above 0 means the comparison must hold, and
					// 0 or below means it must fail.
					flag = int.Parse(skill.refSkillInfo.AtkCheckParam);
					if (flag > 0)
					{
						if (meetCondition2)
						{
							meetCondition = true;
						}
					}
					else	
					{
						if (!meetCondition2)
						{
							meetCondition = true;
						}
					}
					break;
			}
			
			if(meetCondition)
			{
				_skillActualInfo.extraDamagePer += skill.refSkillInfo.GetExtraDamagePer(skill.level)/10000f;
				int extraLevel = skill.level;
				int randomNum = skill.refSkillInfo.BuffRandomNum;
				// The queued closures capture copies of the lists and level made here.
				// Enemy-target skills put the main buffs on the hit target and the extra buffs on
				// the caster; otherwise both go on the caster.
				List<int> extraBuffIdList = new List<int>(skill.refSkillInfo.BuffIdList);
				List<int> extraBuffChanceList = new List<int>(skill.refSkillInfo.GetBuffChanceList(skill.level));
                List<int> extraExtraBuffIdList = new List<int>(skill.refSkillInfo.ExtraBuffIdList);
                List<int> extraExtraBuffChanceList = new List<int>(skill.refSkillInfo.GetExtraBuffChanceList(extraLevel));
                if (skill.refSkillInfo.CastTarget == CastTarget.Enemy)
				{
					_skillActualInfo.extraHandle.Add( () => {
                        AddBuffCheck(_skillActualInfo.target, extraLevel, extraBuffIdList, extraBuffChanceList, randomNum); 
						AddBuffCheck(caster, extraLevel, extraExtraBuffIdList, extraExtraBuffChanceList, randomNum); 
                    } );
				} 
				else
				{
					_skillActualInfo.extraHandle.Add( () => {
						AddBuffCheck(caster, extraLevel, extraBuffIdList, extraBuffChanceList, randomNum); 
                        AddBuffCheck(caster, extraLevel, extraExtraBuffIdList, extraExtraBuffChanceList, randomNum);
                    } );
				}
				
			}
		}
	}
	
	/// <summary>
	/// Consumes the caster's buffs whose BuffType matches AtkCheckType, adding
	/// ConditionsParam/10000 per layer to extraDamagePer; param 500 with 3 layers adds 0.15. It
	/// iterates over a copy because RemoveBuff changes the live list.
	/// </summary>
	private void CheckBuffAdd(SkillActualInfo _skillActualInfo)
	{
		_skillActualInfo.extraDamagePer = 0f;
		for (int i= 0 ; i< _skillActualInfo.extraHandle.Count; i++ )
		{
			_skillActualInfo.extraHandle[i] = null;
		}
		_skillActualInfo.extraHandle.Clear();
		
		BuffType buffType = (BuffType)Enum.Parse(typeof(BuffType), _skillActualInfo.refSkillInfo.AtkCheckType);
		
		List<BuffObj> buffList = new List<BuffObj>(caster.buffMgr.buffList);
		for(int i=0; i<buffList.Count; i++)
		{
			BuffObj buff = buffList[i];
			if(buff.refBuffInfo.BuffType == buffType)
			{
				_skillActualInfo.extraDamagePer += (_skillActualInfo.refSkillInfo.GetConditionsParam(_skillActualInfo.level)/10000f*buff.GetCurLayer());
				caster.buffMgr.RemoveBuff(buff, true);
			}
		}
	}

	private void CreatBullet(string _prefabName, SkillActualInfo _skillActualInfo , Action _onEndEvent, Action _onHitEvent = null)
	{
		Send.SendMsg(SendType.CreatBullet, _prefabName, _skillActualInfo, caster.sid, _onEndEvent, _onHitEvent);
	}
	
	/// <summary>
	/// Settlement entry for instant casts and arriving bullets. It fires CatImpact triggers and
	/// handles ReplaceHp directly. Otherwise it applies parry counter damage when the result was
	/// Parry and then starts StartCheckHit.
	/// </summary>
	private void CheckHit(SkillActualInfo _skillActualInfo, RefSkillEffect _refSkillEffect)
	{
		CheckChanceTrigger(caster.sid, CastConditions.CatImpact);
		
		if(_skillActualInfo.refSkillInfo.SettleType == SettleType.ReplaceHp)
		{
			if(_skillActualInfo.target == null)
			{
				Debug.LogError("换血技能无目标");
				return;
			}
			
			if(caster.IsDeath())
			{
				Debug.LogError("释放者已死亡");
				return;
			}

			// Example with the caster at 0.3, the target at 0.8 and ExtraDamagePer 6000. hpPer is
			// min(0.8, 0.6) = 0.6, so the caster gains 0.3 of its max HP. The target loses 0.5 of
			// its own max HP, capped at the caster's max HP. Nothing happens when the target's
			// ratio is lower than the caster's.
			float casterHpPer = caster.CurHP / caster.MaxHP;
			float targetHpPer = _skillActualInfo.target.CurHP / _skillActualInfo.target.MaxHP;
			
			if(targetHpPer < casterHpPer)
			{
				return;
			}
			
			float replaceHpPer = _skillActualInfo.refSkillInfo.GetExtraDamagePer(_skillActualInfo.level) / 10000f;
			float hpPer = Mathf.Min( targetHpPer, replaceHpPer );
			
			int casterAddHp = (int) ( (hpPer - casterHpPer) *  caster.MaxHP );
			caster.CurHP += casterAddHp;
			
			Send.SendMsg(SendType.CmdHeal, caster.sid, casterAddHp, false);
			
			if(_skillActualInfo.target.IsDeath())
			{
				Debug.LogError("目标已死亡");
				return;
			}

			int targetReducedHp = Mathf.Min((int)((targetHpPer - casterHpPer) *  _skillActualInfo.target.MaxHP), (int)caster.MaxHP);
			
			AttackResultInfo attackResultInfo = new AttackResultInfo();
            attackResultInfo.result = AttackResult.Normal;
			attackResultInfo.resultValue = targetReducedHp;
			attackResultInfo.attackerSid = caster.sid;
			attackResultInfo.beAttackSid = _skillActualInfo.target.sid;
			attackResultInfo.elementResult = ElementResult.eqs;
			
			_skillActualInfo.target.beAttackedCount ++;
			_skillActualInfo.target.hpReducedCount += targetReducedHp;
			_skillActualInfo.target.CurHP -= targetReducedHp;
			
			Send.SendMsg(SendType.CmdInjury, _skillActualInfo.target.sid, attackResultInfo, false);
			
			if(_refSkillEffect != null && _refSkillEffect.HitPhase != string.Empty)
			{
				Send.SendMsg(SendType.PlayEffect, _skillActualInfo.target.sid, _refSkillEffect.HitPhase, EffectPlayType.InstantCast, _refSkillEffect.HitPhaseFollow);
			}
			return;
		}

		if(_skillActualInfo.attackResultInfo.result == AttackResult.Parry && _skillActualInfo.target != null)
		{
			ParryDamage(_skillActualInfo.target, _skillActualInfo);
		} 
		Launch.Coroutine(StartCheckHit(_skillActualInfo,_refSkillEffect));
	}
	
	/// <summary>
	/// End event of a direction bullet. It fires CatImpact triggers, applies parry counter damage
	/// and clears the copy's per-target hit counts.
	/// </summary>
	private void CheckFlyHit(SkillActualInfo _skillActualInfo)
	{
		CheckChanceTrigger(caster.sid, CastConditions.CatImpact);
		
		if(_skillActualInfo.attackResultInfo.result == AttackResult.Parry && _skillActualInfo.target != null)
		{
			ParryDamage(_skillActualInfo.target, _skillActualInfo);
		}
		
		_skillActualInfo.singleHitCount.Clear();
	}
	
	/// <summary>
	/// Drives repeated settlement. With a positive interval and SettleCount 1, it waits one
	/// interval first. SettleInterval -1 defers to MultiCheckHit through curSkillInfo. Otherwise it
	/// hits SettleCount times, one interval apart, only after the dungeon has started. It stops
	/// when the dungeon is gone or ended, the caster belongs to another dungeon, or a continued
	/// cast ends.
	/// </summary>
	IEnumerator StartCheckHit(SkillActualInfo _skillActualInfo,RefSkillEffect _refSkillEffect)
	{
		_skillActualInfo.singleHitCount.Clear();
		
		if(_skillActualInfo.refSkillInfo.SettleInterval != -1 && _skillActualInfo.refSkillInfo.SettleInterval != 0
			&& _skillActualInfo.refSkillInfo.SettleCount == 1)
		{
			yield return new WaitForSeconds(_skillActualInfo.refSkillInfo.SettleInterval / 1000f);
		}
		
		if(_skillActualInfo.refSkillInfo.SettleInterval == -1 && _skillActualInfo.refSkillInfo.SettleInterval != 1)
		{
			//一次性判定
			curSkillInfo = _skillActualInfo;
			yield break;
		}
		
		// Only the first hit of the loop passes isCheckTrigger, and passive casts never do.
		bool isCheckTrigger = _skillActualInfo.attackType == AttackType.CastPassive ? false: true;
		
		while (true)
		{
			if(DungeonMgr.Instance.CurDungeon == null)
			{
				Debug.LogError("副本不存在 强制终结进程");
				yield break;
			}
			
			if(DungeonMgr.Instance.CurDungeon.IsEnd())
			{
				yield break;
			}
			
			if(caster == null)
			{
				Debug.LogError("释放者不存在 终结");
				yield break;
			}
			
			if(DungeonMgr.Instance.CurDungeon.sid != caster.dungeonSid)
			{
				Debug.LogError("副本SID不匹配：" + caster.dungeonSid + "/" +  DungeonMgr.Instance.CurDungeon.sid );
				yield break;
			}
			
			if(_skillActualInfo.refSkillInfo.CastConditions == CastConditions.Continued)
			{
				if(!caster.InContinuedCast)
				{
					StopContinuedCastHandle(_skillActualInfo);
					yield break;
				}
				
				// Continued casts on a single target end, and return the caster to idle, once the
				// target is gone or dead.
				if(_skillActualInfo.refSkillInfo.RangeType == RangeType.ByTarget)
				{
					if(_skillActualInfo.target == null ||  _skillActualInfo.target.IsDeath())
					{
						caster.InContinuedCast = false;
						Send.SendMsg(SendType.CmdCastToIdle, caster.sid);
						StopContinuedCastHandle(_skillActualInfo);
						yield break;
					}
				}
			}
			
			if(DungeonMgr.Instance.CurDungeon.IsStart())
			{
				if(_skillActualInfo.hitCount >= _skillActualInfo.refSkillInfo.SettleCount)
				{
                    // After the last hit the instance is reset, and a continued cast is marked
                    // finished.
                    _skillActualInfo.reSet();
					if(_skillActualInfo.refSkillInfo.CastConditions == CastConditions.Continued)
					{
						caster.InContinuedCast = false;
					}
					yield break;
				}
				
				_skillActualInfo.hitCount ++;
				OnceCheckHit(_skillActualInfo, isCheckTrigger, _refSkillEffect);
				isCheckTrigger = false;
				yield return new WaitForSeconds(_skillActualInfo.refSkillInfo.SettleInterval / 1000f);
			}
			else
			{
				// Before the dungeon starts, it waits one frame without counting a hit.
				yield return null;
			}
		}
	}

	/// <summary>
	/// Reads the target sid before reSet runs, then stops the caster's attack effect and the
	/// target's hit effect; the sid is 0 when there was no target.
	/// </summary>
	private void StopContinuedCastHandle(SkillActualInfo _skillActualInfo)
	{
		int targetSid = _skillActualInfo.target != null ? _skillActualInfo.target.sid : 0;
		
		_skillActualInfo.reSet();
		
		RefSkillEffect refSkillEffect = RefSkillEffect.GetSkillEffect(_skillActualInfo.refSkillInfo.EffectId);
		
		if(refSkillEffect == null)
		{
			return;
		}
		
		Send.SendMsg(SendType.StopEffect, caster.sid, refSkillEffect.AttackPhase);
		Send.SendMsg(SendType.StopEffect, targetSid, refSkillEffect.HitTargetPhase);
	}
	
	/// <summary>
	/// Repeats OnceCheckHit with isCheckTrigger set on each pass while inUntimeCheck stays true. It
	/// waits SettleInterval milliseconds between passes, or one frame when that is 0 or less.
	/// singleHitCount is cleared only once at the start, so SingleMaxHit limits hits per target
	/// across the whole charge.
	/// </summary>
	IEnumerator StartUntimeCheckHit(SkillActualInfo _skillActualInfo,RefSkillEffect _refSkillEffect)
	{
		_skillActualInfo.singleHitCount.Clear();
		
		if(_skillActualInfo.refSkillInfo.SettleInterval == -1 && _skillActualInfo.refSkillInfo.SettleInterval != 1)
		{
			//一次性判定
			curSkillInfo = _skillActualInfo;
			yield break;
		}
		
		while (inUntimeCheck)
		{
			if(DungeonMgr.Instance.CurDungeon == null)
			{
				Debug.LogError("副本不存在 强制终结进程");
				yield break;
			}
			
			if(DungeonMgr.Instance.CurDungeon.IsEnd())
			{
				yield break;
			}
			
			if(caster == null)
			{
				Debug.LogError("释放者不存在 终结");
				yield break;
			}
			
			if(DungeonMgr.Instance.CurDungeon.sid != caster.dungeonSid)
			{
				Debug.LogError("副本SID不匹配：" + caster.dungeonSid + "/" +  DungeonMgr.Instance.CurDungeon.sid );
				yield break;
			}
			
			if(DungeonMgr.Instance.CurDungeon != null 
				&& DungeonMgr.Instance.CurDungeon.IsStart())
			{
				OnceCheckHit(_skillActualInfo, true, _refSkillEffect);

			}
			
			if(_skillActualInfo.refSkillInfo.SettleInterval > 0)
			{
				yield return new WaitForSeconds(_skillActualInfo.refSkillInfo.SettleInterval / 1000f);
			}
			else
			{
				yield return null;
			}
		}
		yield break;
	}
	
	//一次性判定的处理方法
	public void MultiCheckHit(int index)
	{
        if(curSkillInfo == null)
        {
            return;
        }
		bool needCheckTrigger = true;
		//创建子弹飞行结算
		if(DungeonMgr.Instance.CurDungeon != null && DungeonMgr.Instance.CurDungeon.IsStart() == true)
		{
			RefSkillEffect _refSkillEffect = RefSkillEffect.GetSkillEffect(curSkillInfo.refSkillInfo.EffectId);
			if(curSkillInfo.refSkillInfo.MoveActor != 1 && curSkillInfo.refSkillInfo.FlySpeed != 0)
			{
				SkillActualInfo copyInfo = curSkillInfo.CopyInfo();
				string flyPhase = _refSkillEffect.FlyPhase;
				if(curSkillInfo.attackResultInfo.result == AttackResult.Crit && _refSkillEffect.CritFlyPhase != string.Empty)
				{
					flyPhase = _refSkillEffect.CritFlyPhase;
				}
				CreatBullet(flyPhase, copyInfo, () => { this.CheckHit(copyInfo, _refSkillEffect); });
			}
			else
			{
				OnceCheckHit(curSkillInfo, needCheckTrigger, _refSkillEffect);
			}
		}
	}
	
	///单次判定
	private void OnceCheckHit(SkillActualInfo _skillActualInfo, bool isCheckTrigger, RefSkillEffect _refSkillEffect)
	{
		if(_skillActualInfo.refSkillInfo.SettleType != SettleType.SameCamp)
		{
			AddBuffCheck(caster, _skillActualInfo.level, _skillActualInfo.refSkillInfo.ExtraBuffIdList, _skillActualInfo.refSkillInfo.GetExtraBuffChanceList(_skillActualInfo.level), _skillActualInfo.refSkillInfo.BuffRandomNum);
		}
		
		//计算作用列表
		List<BaseFightObj> hitList = GetHitList(_skillActualInfo,true);
		
		int casterHpLeechValue = 0;
		int casterHpLeechCount = 0;
		int actuallyHealTargetCount = 0;
		
		foreach(BaseFightObj hitTarget in hitList)
		{
			bool isFirstHit = false;
			hitTarget.hitSkillPos = _skillActualInfo.castPos;
			
			// SingleMaxHit 0 means unlimited hits per target; otherwise a target this instance has
			// already hit that many times is skipped. isFirstHit makes hatred apply once per
			// target per instance.
			if(_skillActualInfo.singleHitCount.ContainsKey(hitTarget.sid))
			{ 
				if(_skillActualInfo.singleHitCount[hitTarget.sid] >= _skillActualInfo.refSkillInfo.SingleMaxHit
					&& _skillActualInfo.refSkillInfo.SingleMaxHit != 0)
				{
					continue;
				}
				_skillActualInfo.singleHitCount[hitTarget.sid] ++;
			}
			else
			{
				_skillActualInfo.singleHitCount.Add(hitTarget.sid, 1);
				isFirstHit = true;
			}

			AttackResultInfo hitResultInfo;
			if (_skillActualInfo.attackType == AttackType.NormalAttack)
			{
				hitResultInfo = _skillActualInfo.attackResultInfo;
			}
			else
			{
				hitResultInfo = GetAttackResult(hitTarget, _skillActualInfo);
			}
			if(isFirstHit)
			{
				CreatEnemyHatred(_skillActualInfo, hitTarget);
			}
			
			string hitPhase = _refSkillEffect.HitPhase;
			if(hitResultInfo.result == AttackResult.Crit && _refSkillEffect.CritHitPhase != string.Empty)
			{
				hitPhase = _refSkillEffect.CritHitPhase;
			}
			if(hitPhase != string.Empty)
			{
				Send.SendMsg(SendType.PlayEffect, hitTarget.sid, hitPhase, EffectPlayType.InstantCast, _refSkillEffect.HitPhaseFollow);
			}
			
			// A crit with no crit audio falls back to the normal hit audio.
			string hitAudio = hitResultInfo.result == AttackResult.Crit?_refSkillEffect.CritHitAudio : _refSkillEffect.HitAudio;

            if (hitAudio == string.Empty)
            {
                hitAudio = _refSkillEffect.HitAudio;
            }

            if (hitAudio != string.Empty)
            {
                SoundManager.instance.PlaySoundWithName(hitAudio);
            }
			
			// Missed and resisted hits get no buffs. For SameCamp, allies get the extra buffs and
			// enemies the main buffs.
			if(hitResultInfo.result != AttackResult.Missed && hitResultInfo.result != AttackResult.Resistance)
			{
				if(_skillActualInfo.refSkillInfo.SettleType == SettleType.SameCamp)
				{
					if(hitTarget.fightGroupType == caster.fightGroupType)
					{
						AddBuffCheck(hitTarget, _skillActualInfo.level, _skillActualInfo.refSkillInfo.ExtraBuffIdList, _skillActualInfo.refSkillInfo.GetExtraBuffChanceList(_skillActualInfo.level), _skillActualInfo.refSkillInfo.BuffRandomNum);
					}
					else
					{
						AddBuffCheck(hitTarget, _skillActualInfo.level, _skillActualInfo.refSkillInfo.BuffIdList, _skillActualInfo.refSkillInfo.GetBuffChanceList(_skillActualInfo.level), _skillActualInfo.refSkillInfo.BuffRandomNum);
					}
				}
				else
				{
					AddBuffCheck(hitTarget, _skillActualInfo.level, _skillActualInfo.refSkillInfo.BuffIdList, _skillActualInfo.refSkillInfo.GetBuffChanceList(_skillActualInfo.level), _skillActualInfo.refSkillInfo.BuffRandomNum);
				}
			}
			
			if(IsDamage(_skillActualInfo.refSkillInfo.SettleType, hitTarget.fightGroupType))
			{
				hitTarget.Injured(hitResultInfo, isCheckTrigger, true);
				// Leech collects damage only from non-active skills, and only for hits counted
				// under the HpLeechLimit check.
				if(hitResultInfo.result != AttackResult.Missed 
				   && hitResultInfo.result != AttackResult.Resistance 
				   && !caster.IsActiveSkill(_skillActualInfo.refSkillInfo.SkillId) 
				   && casterHpLeechCount <= GeneralDefine.Instance.HpLeechLimit)
				{
					casterHpLeechValue += hitResultInfo.resultValue;
					casterHpLeechCount ++;
				}
				if(hitResultInfo.result != AttackResult.Missed && hitResultInfo.result != AttackResult.Resistance )
				{
					actuallyHealTargetCount ++;
				}
			}
			else
			{
				hitTarget.Heal(hitResultInfo.resultValue, false);
			}
		}
		
		///吸血、给自己加血
		if(!caster.IsActiveSkill(_skillActualInfo.refSkillInfo.SkillId))
		{
			// The leech heal is the summed damage times hpLeechPer plus hpLeechNum, then scaled by
			// healedPer and healedNum. For example, 1000 damage with 0.1 and 0 gives 100, and
			// healedPer 0.2 makes it 120. The raw sum also feeds CauseDamage triggers.
			float casterHealValue = casterHpLeechValue * caster.hpLeechPer + caster.hpLeechNum;
			casterHealValue = casterHealValue * (1 + caster.healedPer) + caster.healedNum;
			if(casterHealValue != 0)
			{
				caster.Heal((int)casterHealValue, false);
			}
			CheckCauseDamageTrigger(casterHpLeechValue);
		}
		
		if(actuallyHealTargetCount > 0 )
		{
			float time = 0;
			// ExtraParameter is read as a cap on counted targets; text that does not parse leaves
			// it 0, making the reward 0 and logging. Example: DamageRage with ExtraDamagePer 500,
			// three targets hit and a cap of 2 adds 0.05 * 2 = 0.1 energy.
			float.TryParse(_skillActualInfo.refSkillInfo.ExtraParameter, out time);
			if(_skillActualInfo.refSkillInfo.SettleType == SettleType.DamageEnergy)
			{
				int healValue = (int)(_skillActualInfo.refSkillInfo.GetExtraDamagePer(_skillActualInfo.level)/10000f * GetSourceValue(SourceType.CasterMaxHp, caster, 0f, false) 
				            * Mathf.Min(actuallyHealTargetCount, time));
				if(healValue > 0)
				{
					caster.Heal(healValue, false);
				}
				else
				{
					Debug.LogError("治疗量为0：" + actuallyHealTargetCount + "/" + time);
				}
			}
			else if(_skillActualInfo.refSkillInfo.SettleType == SettleType.DamageRage)
			{
				float rageValue = _skillActualInfo.refSkillInfo.GetExtraDamagePer(_skillActualInfo.level)/10000f
			            	* Mathf.Min(actuallyHealTargetCount, time);
				if(rageValue > 0)
				{
					caster.CurEnergy += rageValue;
				}
				else
				{
					Debug.LogError("回怒量为0：" + actuallyHealTargetCount + "/" + time);
				}
			}
		}
		
		// Queued AtkSuccess actions run once after the hits and are then cleared, so later passes
		// of a multi-hit cast do not repeat them.
		if(_skillActualInfo.extraHandle.Count != 0)
		{
			for (int i= 0 ; i< _skillActualInfo.extraHandle.Count; i++ )
			{
				_skillActualInfo.extraHandle[i]();
				_skillActualInfo.extraHandle[i] = null;
			}
			_skillActualInfo.extraHandle.Clear();
		}
		
		if(_skillActualInfo.refSkillInfo.SettleType == SettleType.CallForSingle 
			|| _skillActualInfo.refSkillInfo.SettleType == SettleType.CallForAll)
		{
			CreatSummon(_skillActualInfo);
		}
	}

    /// <summary>
    /// Spawns one summon near the cast position. CallForSingle takes the card id from
    /// ExtraDamagePer, CallForAll reuses the caster's card, and 0 falls back to the caster's card.
    /// Each SummonerConfigSkill of the caster gives the summon the skill ids in its ExtraParameter
    /// at that skill's level, plus an attribute bonus of OnceFactor/10000.
    /// </summary>
    private void CreatSummon(SkillActualInfo _skillActualInfo)
    {
        int callCardId = _skillActualInfo.refSkillInfo.SettleType == SettleType.CallForSingle? _skillActualInfo.refSkillInfo.GetExtraDamagePer(_skillActualInfo.level) : caster.cardId;
            
        if(callCardId == 0)
        {
            Debug.LogError("没填召唤Id, 临时召唤自己");
            callCardId = caster.cardId;
        }

        SummonFightObj summon = new SummonFightObj(caster, _skillActualInfo.refSkillInfo, _skillActualInfo.level);
        summon.Init(SidCreatMgr.Instance.GetSid(), callCardId, 5);
        summon.group = caster.group;
        summon.standIndex = 0;

        // The stand position is computed before the summon is registered. The view is told to
        // create it only after its skills are added.
        Vector3 pos = ObjectControlMgr.Instance.GetStandPos(_skillActualInfo.castPos, caster.rotation, summon.standIndex, GeneralDefine.Instance.StandRadius);

        ObjectControlMgr.Instance.AddObj(summon, caster.fightGroupType, false);

        List<int> skillIdList = new List<int>();
        List<int> skillLvList = new List<int>();

        foreach (SkillActualInfo skill in this.skillActualInfoList.Values)
        {
            if (skill.refSkillInfo.CastConditions != CastConditions.SummonerConfigSkill)
            {
                continue;
            }

            string[] splitList = skill.refSkillInfo.ExtraParameter.Split(';');

            for (int j = 0; j < splitList.Length; j++)
            {
                int extraSkillId = 0;
                // Entries that are not numbers, or are zero, are skipped.
                int.TryParse(splitList[j], out extraSkillId);

                if (extraSkillId == 0)
                {
                    continue;
                }

                skillIdList.Add(extraSkillId);
                skillLvList.Add(skill.level);
            }
            summon.AttributeAdd(skill.refSkillInfo.GetOnceFactor(skill.level) / 10000f);
        }

        summon.skillInfoMng.AddSkillList(skillIdList, skillLvList);

        Send.SendMsg(SendType.CreatPlayer, summon.sid, summon.cardId, summon.teamIndex, pos, caster.fightGroupType, caster.eulerAngles);
    }
	
	/// <summary>
	/// Damage settle types return true and Cure returns false. SameCamp and the summon types damage
	/// other groups and heal the caster's own group. Unlisted types count as healing.
	/// </summary>
	private bool IsDamage(SettleType settleType, FightGroupType targetGroupType)
	{
		switch(settleType)
		{
			case SettleType.Damage:
			case SettleType.DamageEnergy:
			case SettleType.DamageRage:
				return true;
			case SettleType.Cure:
				return false;
			case SettleType.SameCamp:
			case SettleType.CallForSingle:
			case SettleType.CallForAll:
                return caster.fightGroupType != targetGroupType;
			default:
				return false;
		}
	}
	#endregion
	#region 状态生成
	/// <summary>
	/// Chances are in ten-thousandths, and _buffChanceList must line up with _buffIdList by index.
	/// randomNum 0, or at least the list size, applies the whole list; otherwise that many distinct
	/// entries are picked without replacement, for example 2 of 3. Each selected buff then rolls on
	/// its own and is added with one layer.
	/// </summary>
	private void AddBuffCheck(BaseFightObj _hitTarget, int _lv, List<int> _buffIdList, List<int> _buffChanceList, int randomNum, bool isBirth = false)
	{
		int length = _buffIdList.Count;
		
		List<int> buffIdList = new List<int>();
		List<int> buffChanceList = new List<int>();
		if(randomNum == 0 || randomNum >= length)
		{
			buffIdList = _buffIdList;
			buffChanceList = _buffChanceList;
		}
		else
		{
			List<int> randomBuffIdList = new List<int>(_buffIdList);
			List<int> randomBuffChanceList = new List<int>(_buffChanceList);
			for(int i=0; i<randomNum; i++)
			{
				int index = UnityEngine.Random.Range(0, randomBuffIdList.Count);
				buffIdList.Add(randomBuffIdList[index]);
				buffChanceList.Add(randomBuffChanceList[index]);
				randomBuffIdList.RemoveAt(index);
				randomBuffChanceList.RemoveAt(index);
			}
		}
		
		length = buffIdList.Count;
		
		for(int i = 0; i < length; i ++)
		{
			int buffId = buffIdList[i];
			float chance = buffChanceList[i] / 10000f;
			
			if(UnityEngine.Random.value < chance)
			{ 
				// In birth mode, the listed stat and control buff types only play their visual
				// effect; other types are added as buffs.
				if(isBirth)
				{
					RefBuffInfo refBuffInfo = RefBuffInfo.GetRefBuffInfo(buffId);
					if(refBuffInfo == null)
					{
						continue;
					}
					switch(refBuffInfo.BuffType)
					{
						case BuffType.AtkAdd:
						case BuffType.DefAdd:
						case BuffType.HpAdd:
						case BuffType.CritAdd:
						case BuffType.DodgeAdd:
						case BuffType.ParryAdd:
						case BuffType.SpeedAdd:
						case BuffType.HealAdd:
						case BuffType.Vertigo:
						case BuffType.Imprisonment:
						case BuffType.Silence:
							if(refBuffInfo.EffectName != string.Empty)
							{
								Send.SendMsg(SendType.PlayBuffEffect, _hitTarget.sid, refBuffInfo.EffectName, refBuffInfo.EffectPos, refBuffInfo.BuffId);
							}
							break;
						default:
                            _hitTarget.buffMgr.AddBuff(caster.sid, _hitTarget.sid, buffId, _lv, 1, false);
							break;
					}
				}
				else
				{
					_hitTarget.buffMgr.AddBuff(caster.sid, _hitTarget.sid, buffId, _lv, 1, false);
				}
			}
		}
	}
	#endregion
	#region 仇恨值
	/// <summary>
	/// Friendly or summon-owner casts draw hatred from each enemy whose warningRange contains the
	/// caster.
	/// </summary>
	private void CreatFriendHatred(SkillActualInfo _skillActualInfo)
	{
		if(_skillActualInfo.refSkillInfo.CastTarget != CastTarget.Friend
			&& _skillActualInfo.refSkillInfo.CastTarget != CastTarget.FriendNotSelf
			&& _skillActualInfo.refSkillInfo.CastTarget != CastTarget.CardSummon)
		{
			return;
		}
		
		foreach(BaseFightObj enemyObj in ObjectControlMgr.Instance.GetEnemyList(caster.fightGroupType).Values)
		{
			if(!SkillUtility.WithinTheRange(enemyObj.position, caster.position, enemyObj.warningRange))
			{
				continue;
			}
			enemyObj.ai.AddHatred(caster.sid, _skillActualInfo.refSkillInfo.Hatred);
		}
	}
	
	/// <summary>
	/// Base hatred goes to the hit enemy. Normal attacks add extra hatred for damage above
	/// ExtraHartedStartPer of the target's max HP; a ratio of 0.3, a start of 0.1 and an add value
	/// of 5 give (0.2 * 100 * 5) = 100. Living allies of the target within its warningRange receive
	/// the total times ShareHartedPer.
	/// </summary>
	private void CreatEnemyHatred(SkillActualInfo _info, BaseFightObj _target)
	{
		if(caster.fightGroupType == _target.fightGroupType)
		{
			return;
		}
		
		_target.ai.AddHatred(caster.sid, _info.refSkillInfo.Hatred);
		
		if(_info.attackType != AttackType.NormalAttack)
		{
			return;
		}
		
		int addHatred = _info.refSkillInfo.Hatred;
		
		int addHartedValue = _info.attackResultInfo.resultValue;
		if(_info.refSkillInfo.SettleInterval == -1)
		{
			// For one-time settlement the single result is multiplied by SettleCount to count all
			// of its hits.
			addHartedValue *= _info.refSkillInfo.SettleCount;
		}
		float addHartedPer = addHartedValue / _target.MaxHP;
		
		if(addHartedPer > GeneralDefine.Instance.ExtraHartedStartPer)
		{
			//多余的伤害百分比造成额外的仇恨值
			int extraHarted = (int)((addHartedPer - GeneralDefine.Instance.ExtraHartedStartPer) * 100
					* GeneralDefine.Instance.ExtraHartedAddValue);			
			_target.ai.AddHatred(caster.sid, extraHarted);	
			addHatred += extraHarted;
		}
		
		List<BaseFightObj> sameGroupList = new List<BaseFightObj>(
			ObjectControlMgr.Instance.GetFriendNotSelfList(_target.fightGroupType, _target.group, _target.sid).Values);
		
		for (int i = 0 ; i < sameGroupList.Count; i ++ )
		{
			BaseFightObj friendObj = sameGroupList[i];
			if(friendObj == null || friendObj.IsDeath())
			{
				continue;
			}
			if(!SkillUtility.WithinTheRange(friendObj.position, _target.position, _target.warningRange))
			{
				continue;
			}
			friendObj.ai.AddHatred(
				caster.sid, (int)(addHatred* GeneralDefine.Instance.ShareHartedPer));
		}		
	}
	
	#endregion
	#region 伤害计算
	
	///获取攻击结果
	public AttackResultInfo GetAttackResult(BaseFightObj _target, SkillActualInfo _skillActualInfo)
	{
		AttackResultInfo resultInfo = new AttackResultInfo();
		
		if(_target == null)
		{
			resultInfo.result = AttackResult.Missed;
			resultInfo.resultValue = 0;
			return resultInfo;
		}
		
		///目标死亡判定
		if (_target != null && _target.IsDeath())
		{
			resultInfo.result = AttackResult.Missed;
			resultInfo.resultValue = 0;
			return resultInfo;
		}
		
		if(_skillActualInfo.refSkillInfo.SkillId == caster.normalAttackId || _skillActualInfo.refSkillInfo.SkillId == caster.specAttackId)
		{
			if (caster.InBlinding)
			{
				resultInfo.result = AttackResult.Resistance;
				resultInfo.resultValue = 0;
				resultInfo.attackerSid = caster.sid;
				resultInfo.beAttackSid = _target.sid;
				return resultInfo;
			}
		}
		
		if(!IsDamage(_skillActualInfo.refSkillInfo.SettleType, _target.fightGroupType))
		{
			return GetHealResult(_target, _skillActualInfo.refSkillInfo.SourceType, _skillActualInfo.refSkillInfo.GetOnceFactor(_skillActualInfo.level),
								_skillActualInfo.refSkillInfo.GetOnceFixedValue(_skillActualInfo.level), _skillActualInfo.extraHealValue);
		}
		
		///闪避与命中判定
		float critRate = Mathf.Max((caster.critRate - _target.critResistRate + (caster.critLevel /caster.level - _target.critResistLevel /_target.level ) / 100f), 0);
		
		float percisionlRate = (_target.doDgeLevel /_target.level - caster.percisionLevel /caster.level) / 100f;
		percisionlRate =  percisionlRate<0 ? percisionlRate : percisionlRate/(1 + percisionlRate);		
		float doDge = Mathf.Max((_target.doDge - caster.percision +  + percisionlRate), 0);
		doDge = _target.InImprisonment ? doDge * GeneralDefine.Instance.ImprisonmentReduceDodge : doDge;
		
		float breakParryRate = (_target.parryLevel / _target.level - caster.breakParryLevel / caster.level) / 100f;
		breakParryRate = breakParryRate < 0?breakParryRate : breakParryRate / (1 + breakParryRate);
		float parry = Mathf.Max((_target.parry - caster.breakParry + breakParryRate), 0);
		parry = _target.ScaleDown ? parry * GeneralDefine.Instance.ScaleDownReduceParry : parry;
		
		float critFactor = 1;
		
		// When crit, dodge and parry add up past ProbabilitySumFactor, they are scaled down
		// proportionally. For example, 0.5, 0.3 and 0.4 with a factor of 1 become about 0.417,
		// 0.25 and 0.333.
		float total = critRate + doDge + parry;
		if((critRate + doDge + parry) > GeneralDefine.Instance.ProbabilitySumFactor)
		{
			critRate = critRate / total * GeneralDefine.Instance.ProbabilitySumFactor;
			doDge = doDge / total * GeneralDefine.Instance.ProbabilitySumFactor;
			parry = parry / total * GeneralDefine.Instance.ProbabilitySumFactor;
		}
		
		// One roll is compared against cumulative bands: dodge first, then crit, then parry.
		float rand = UnityEngine.Random.value;
		if(rand <= doDge)
		{
			resultInfo.result = AttackResult.Resistance;
			resultInfo.resultValue = 0;
			resultInfo.attackerSid = caster.sid;
			resultInfo.beAttackSid = _target.sid;
			return resultInfo;
		}
		else if(rand <= doDge + critRate)
		{
			resultInfo.result = AttackResult.Crit;
			// Crit damage is 1 plus critDamage reduced by critDamageDefense/(1+critDamageDefense),
			// with MinCriticalDamageFactor as its floor.
			critFactor = Mathf.Max(
							(1 + caster.critDamage * (1 - _target.critDamageDefense / (1 + _target.critDamageDefense)))
							, GeneralDefine.Instance.MinCriticalDamageFactor);
		}
		else if(rand <= doDge + critRate + parry)
		{
			resultInfo.result = AttackResult.Parry;
			critFactor = 1 - _target.parryReduceRate;
		}
		else
		{
			resultInfo.result = AttackResult.Normal;
			critFactor = 1;
		}
		
		// Source value minus defense, floored at MinAttackDamageFactor of the source. It is then
		// scaled by OnceFactor/10000 plus the fixed value, the crit or parry factor, enhancement
		// plus extraDamagePer and the random spread. Matchup bonuses, level-capped HP damage, the
		// element factor, final modifiers and the arena factor follow, and the result is at least
		// 1.
		float sourceValue = GetSourceValue(_skillActualInfo.refSkillInfo.SourceType, _target, _skillActualInfo.extraDamagePer);
		float defense = _target.baseDef * (1 + _target.defPer) * (1 - caster.sunderPer) - caster.sunder;
		float finalValue = Mathf.Max(sourceValue - defense, sourceValue * GeneralDefine.Instance.MinAttackDamageFactor);	
		
		float randomFactor = UnityEngine.Random.Range( 1 - GeneralDefine.Instance.DamageRangeFactor, 1 + GeneralDefine.Instance.DamageRangeFactor);
		
		// Positive DefensePer reduces by DefensePer/(1+DefensePer), so 0.25 removes 20%; zero or
		// negative values are subtracted directly.
		float damageEnhanceFactor = (_target.DefensePer > 0) ? (1 + caster.damagePer) * (1 - _target.DefensePer / (1 + _target.DefensePer)) : (1 + caster.damagePer - _target.DefensePer);
		finalValue = ( finalValue * _skillActualInfo.refSkillInfo.GetOnceFactor(_skillActualInfo.level) / 10000f +  _skillActualInfo.refSkillInfo.GetOnceFixedValue(_skillActualInfo.level) )
			* critFactor * (damageEnhanceFactor + _skillActualInfo.extraDamagePer) * randomFactor;
		
		finalValue *= GetOtherDmgPer(_target, _skillActualInfo);
		
		// The HP-based extra damage is the smaller of the target-HP amount and a cap from the
		// caster's level times the configured factors.
		finalValue += Mathf.Min(caster.maxHpDamagePer * _target.MaxHP + caster.curHpDamagePer * _target.CurHP,
			caster.maxHpDamagePer * caster.level * GeneralDefine.Instance.MaxHealthDamageFactor + caster.curHpDamagePer * caster.level * GeneralDefine.Instance.CurrentHealthDamageFactor);
		
		float elementResult = GetElementResule(_target);
		finalValue *= elementResult;

#region 最终伤害过程伤害加深计算, 改为最后一步运算
        finalValue = (finalValue + caster.finalDamage - _target.finalDefense) * ((1 + caster.finalDamagePer) * (1 - _target.finalDefensePer / (1 + _target.finalDefensePer))); // 最终伤害计算
        
#endregion


        #region NEW 战场伤害修正
        finalValue *= (1 + caster.arenaDamagePer);
        #endregion

        resultInfo.resultValue = Mathf.Max((int)finalValue, 1);
		resultInfo.attackerSid = caster.sid;
		resultInfo.beAttackSid = _target.sid;
		// A factor above 1 is reported as Restrain, exactly 1 as eqs, and below 1 as RestraintBy.
		if(elementResult > 1)
		{
			resultInfo.elementResult = ElementResult.Restrain;
		}
		else if(elementResult == 1)
		{
			resultInfo.elementResult = ElementResult.eqs;
		}
		else
		{
			resultInfo.elementResult = ElementResult.RestraintBy;
		}
		
		// A skill with neither factor nor fixed value deals nothing and is marked Buff. Dodged
		// rolls have already returned Resistance before this point.
		if(_skillActualInfo.refSkillInfo.GetOnceFactor(_skillActualInfo.level) == 0 &&  _skillActualInfo.refSkillInfo.GetOnceFixedValue(_skillActualInfo.level) == 0)
		{
			resultInfo.result = AttackResult.Buff;
			resultInfo.resultValue = 0;
		}
		return resultInfo;
	}

    /// 普通反击伤害, 无视穿透和非伤害加深
    public void ParryDamage(BaseFightObj _target, SkillActualInfo _skillActualInfo)
    {
        float onceFactor = _skillActualInfo.refSkillInfo.GetOnceFactor(_skillActualInfo.level);
        int onceFixedValue = _skillActualInfo.refSkillInfo.GetOnceFixedValue(_skillActualInfo.level);
        float elementResult = GetElementResule(_skillActualInfo.target);


        AttackResultInfo resultInfo = new AttackResultInfo();
        resultInfo.result = AttackResult.ParryBack;

        float sourceValue = caster.CurAtk;
        float defense = _target.baseDef * (1 + _target.defPer) * (1 - caster.sunderPer) - caster.sunder;
        float finalValue = Mathf.Max(sourceValue - defense, sourceValue * GeneralDefine.Instance.MinAttackDamageFactor);
        float damageEnhanceFactor = (_target.DefensePer > 0) ? (1 + caster.damagePer) * (1 - _target.DefensePer / (1 + _target.DefensePer)) : (1 + caster.damagePer - _target.DefensePer);
        float randomFactor = UnityEngine.Random.Range(1 - GeneralDefine.Instance.DamageRangeFactor, 1 + GeneralDefine.Instance.DamageRangeFactor);
        finalValue = (finalValue * onceFactor / 10000f + onceFixedValue) * _target.parryBackRate * damageEnhanceFactor * randomFactor;

        finalValue *= GetOtherDmgPer(_target, _skillActualInfo);

        finalValue *= elementResult;

        finalValue = (finalValue + caster.finalDamage - _target.finalDefense) * ((1 + caster.finalDamagePer) * (1 - _target.finalDefensePer / (1 + _target.finalDefensePer))); // 最终伤害计算

        #region NEW 战场伤害修正
        finalValue *= (1 + caster.arenaDamagePer);
        #endregion

        resultInfo.resultValue = Mathf.Max((int)finalValue,0);

        resultInfo.attackerSid = _target.sid;
        resultInfo.beAttackSid = caster.sid;

        caster.Injured(resultInfo, false, true);
    }

	/// <summary>
	/// Sums the caster's bonuses against the target's camp, element, range class, gender, combat
	/// role and skill kind, and the target's reductions against the caster's. A positive reduction
	/// uses diminishing form: add 0.2 and reduce 0.25 give 1.2 * 0.8 = 0.96. Otherwise the result
	/// is 1 + add - reduce.
	/// </summary>
	private float GetOtherDmgPer(BaseFightObj _target, SkillActualInfo _skillActualInfo)
	{
		//加成
		float damageAddPer = 0;
		float damageReducePer = 0;
		
		switch(_target.campType)
		{
			case CampType.Blizzard:
				damageAddPer += caster.blizzardDmgPer;
				break;
			case CampType.West:
				damageAddPer += caster.westernDmgPer;
				break;
			case CampType.East:
				damageAddPer += caster.easternDmgPer;
				break;
			case CampType.Kingdoms:
				damageAddPer += caster.kingdomsDmgPer;
				break;
			default:
				break;
		}

		switch(caster.campType)
		{
			case CampType.Blizzard:
				damageReducePer += _target.blizzardDefPer;
				break;
			case CampType.West:
				damageReducePer += _target.westernDefPer;
				break;
			case CampType.East:
				damageReducePer += _target.easternDefPer;
				break;
			case CampType.Kingdoms:
				damageReducePer += _target.kingdomsDefPer;
				break;
			default:
				break;
		}
		
		switch(_target.elementType)
		{
			case ElementType.Non:
				damageAddPer += caster.noneDamagePer;
				break;
			case ElementType.Earth:
			case ElementType.Light:
				damageAddPer += caster.earthDamagePer;
				break;
			case ElementType.Water:
			case ElementType.Water_active:
				damageAddPer += caster.waterDamagePer;
				break;
			case ElementType.Fire:
			case ElementType.Fire_active:
				damageAddPer += caster.fireDamgagePer;
				break;
			case ElementType.Wind:
			case ElementType.Wind_active:
				damageAddPer += caster.windDamagePer;
				break;
			default:
				break;
		}

		switch(caster.elementType)
		{
			case ElementType.Non:
				damageReducePer += _target.noneDefPer;
				break;
			case ElementType.Earth:
			case ElementType.Light:
				damageReducePer += _target.earthDefPer;
				break;
			case ElementType.Water:
			case ElementType.Water_active:
				damageReducePer += _target.waterDefPer;
				break;
			case ElementType.Fire:
			case ElementType.Fire_active:
				damageReducePer += _target.fireDefPer;
				break;
			case ElementType.Wind:
			case ElementType.Wind_active:
				damageReducePer += _target.windDefPer;
				break;
			default:
				break;
		}

		// Units whose attackRange reaches ArcherNeedDis count as long-range.
		if(_target.attackRange >= GeneralDefine.Instance.ArcherNeedDis)
		{
			damageAddPer += caster.longDmgPer;
		}
		else
		{
			damageAddPer += caster.shortDmgPer;
		}

		if(caster.attackRange >= GeneralDefine.Instance.ArcherNeedDis)
		{
			damageReducePer += _target.longDefPer;
		}
		else
		{
			damageReducePer += _target.shortDefPer;
		}

		// Any gender other than Male takes the female bonus or reduction.
		if(_target.genderType == GenderType.Male)
		{
			damageAddPer += caster.maleDmgPer;
		}
		else
		{
			damageAddPer += caster.femaleDmgPer;
		}
		if(caster.genderType == GenderType.Male)
		{
			damageReducePer += _target.maleDefPer;
		}
		else
		{
			damageReducePer += _target.femaleDefPer;
		}

		switch(_target.combatType)
		{
			case CombatType.health:
			case CombatType.focus:
				damageAddPer += caster.supportDmgPer;
				break;
			case CombatType.attack:
				damageAddPer += caster.atkDmgPer;
				break;
			case CombatType.def:
				damageAddPer += caster.defDmgPer;
				break;
			default:
				break;
		}
		switch(caster.combatType)
		{
			case CombatType.health:
			case CombatType.focus:
				damageReducePer += _target.supportDefPer;
				break;
			case CombatType.attack:
				damageReducePer += _target.atkDefPer;
				break;
			case CombatType.def:
				damageReducePer += _target.defDefPer;
				break;
			default:
				break;
		}

		if(caster.IsCastActiveSkill(_skillActualInfo.refSkillInfo.SkillId))
		{
			damageAddPer += caster.activeSkillDmgPer;
			damageReducePer += _target.activeSkillDefPer;
		}
		else
		{
			damageAddPer += caster.normalSkillDmgPer;
			damageReducePer += _target.normalSkillDefPer ;
		}

        // 此处改为最后一步运算
        if (damageReducePer > 0)
		{
			return (1f + damageAddPer) * (1f - damageReducePer / (1f + damageReducePer));
		}
		else
		{
			return 1f + damageAddPer - damageReducePer;
		}
	}
	
	/// <summary>
	/// Buff ticks skip hit rolls, defense and matchup modifiers. Damage is source times
	/// proportion/10000 plus the fixed value, times the element factor, truncated to int.
	/// Non-damage buffs heal through GetHealResult.
	/// </summary>
	public AttackResultInfo GetBuffResult(BaseFightObj _target, RefBuffInfo _refBuffInfo, int buffLevel, bool isDamage, float _specialValue = 0)
	{
		AttackResultInfo resultInfo = new AttackResultInfo();
		///目标死亡判定
		if (_target != null && _target.IsDeath())
		{
			resultInfo.result = AttackResult.Missed;
			resultInfo.resultValue = 0;
			return resultInfo;
		}
		
		if(!isDamage)
		{
			return GetHealResult(_target, _refBuffInfo.SourceType, _refBuffInfo.GetProportion(buffLevel),
								_refBuffInfo.GetFixedValue(buffLevel), _specialValue);
		}
		
		resultInfo.result = AttackResult.Normal;
		
		resultInfo.resultValue = (int) ( (GetSourceValue(_refBuffInfo.SourceType, _target, _specialValue) * _refBuffInfo.GetProportion(buffLevel) / 10000f 
				+ _refBuffInfo.GetFixedValue(buffLevel)) 
				* GetElementResule(_target) );
		resultInfo.attackerSid = caster.sid;
		resultInfo.beAttackSid = _target.sid;
		return resultInfo;
	}
	
	/// <summary>
	/// HP-based sources are scaled by hpSourcePer and capped by caster level times a factor that
	/// differs for damage and healing. For example, max HP 50000, hpSourcePer 1, level 60 and
	/// factor 500 give min(50000, 30000) = 30000. Unlisted types give 0.
	/// </summary>
	public float GetSourceValue(SourceType sourceType, BaseFightObj _target, float _specialValue, bool isDamage = true)
	{
		float value = 0;
		switch (sourceType)
		{
			case SourceType.CasterAttack:
				value = caster.CurAtk;
				break;
			case SourceType.CasterDefence:
				value = caster.CurDef;
				break;
			case SourceType.TargetAttack:
				value = _target.CurAtk;
				break;
			case SourceType.TargetDefence:
				value = _target.CurDef;
				break;
			case SourceType.CasterMaxHp:
				if(isDamage)
				{
					value = Mathf.Min(caster.MaxHP * caster.hpSourcePer, caster.level * GeneralDefine.Instance.MaxHealthDamageFactor);
				}
				else
				{
					value = Mathf.Min(caster.MaxHP * caster.hpSourcePer, caster.level * GeneralDefine.Instance.MaxHealthHealFactor);
				}
				break;
			case SourceType.TargetMaxHp:
				if(isDamage)
				{
					value = Mathf.Min(_target.MaxHP * _target.hpSourcePer, caster.level * GeneralDefine.Instance.MaxHealthDamageFactor);
				}
				else
				{
					value = Mathf.Min(_target.MaxHP * _target.hpSourcePer, caster.level * GeneralDefine.Instance.MaxHealthHealFactor);
				}
				break;
			case SourceType.CasterHp:
				if(isDamage)
				{
					value = Mathf.Min(caster.CurHP * caster.hpSourcePer, caster.level * GeneralDefine.Instance.CurrentHealthDamageFactor);
				}
				else
				{
					value = Mathf.Min(caster.CurHP * caster.hpSourcePer, caster.level * GeneralDefine.Instance.CurrentHealthHealFactor);
				}
				break;
			case SourceType.TargetHp:
				if(isDamage)
				{
					value =  Mathf.Min(_target.CurHP * _target.hpSourcePer, caster.level * GeneralDefine.Instance.CurrentHealthDamageFactor);
				}
				else
				{
					value =  Mathf.Min(_target.CurHP * _target.hpSourcePer, caster.level * GeneralDefine.Instance.CurrentHealthHealFactor);
				}
				break;
			case SourceType.SpecialValue:
				value = _specialValue;
				break;
		}

		return value;
	}

	/// <summary>
	/// The heal is source times factor/10000 plus fixed, times the random spread, times (1 + caster
	/// healPer + target healedPer). Both flat bonuses are then added and the arena factor applied.
	/// It is truncated to int with no minimum.
	/// </summary>
	private AttackResultInfo GetHealResult(BaseFightObj _target, SourceType _sourceType, float onceFactor, int onceFixedValue, 
		float _specialValue)
	{
		AttackResultInfo resultInfo = new AttackResultInfo();
		///目标死亡判定
		if (_target != null && _target.IsDeath())
		{
			resultInfo.result = AttackResult.Missed;
			resultInfo.resultValue = 0;
			return resultInfo;
		}
		resultInfo.result = AttackResult.Recover;
		resultInfo.attackerSid = caster.sid;
		resultInfo.beAttackSid = _target.sid;
		
		float randomFactor = UnityEngine.Random.Range( 1 - GeneralDefine.Instance.HealRangeFactor, 1 + GeneralDefine.Instance.HealRangeFactor);
		float finalValue = GetSourceValue(_sourceType, _target, _specialValue, false) * onceFactor / 10000f + onceFixedValue;
		finalValue = finalValue * randomFactor * (1 + caster.healPer + _target.healedPer) + (caster.healNum + _target.healedNum) ;

        finalValue *= (1 + caster.arenaDamagePer); // 战场修正

        resultInfo.resultValue = (int)finalValue;
		
		return resultInfo;
	}

	/// <summary>
	/// Starts from RefElementRestrain's multiplier and stretches its distance from 1 by the
	/// target's elementPer: 1.5 with elementPer 0.2 becomes 1.6, and 0.8 becomes 0.76. Two region
	/// switches can then lower it for disadvantaged element bosses or set it to 0 for flagged tower
	/// monsters.
	/// </summary>
	private float GetElementResule(BaseFightObj _target)
	{
		ElementType defendType = _target.elementType;

		float elementResult = RefElementRestrain.GetValue(caster.elementType, defendType);
		
		//钻石和元素属性抵消
		float finalValue = (elementResult - 1) * (_target.elementPer + 1) + 1;
		
		if(VersionMgr.Instance.enElementBossDamageFactor)
		{
			//海外炼炉BOSS被克制减伤
			if(_target.GetType() == typeof(MobFightObj))
			{
				MobFightObj mobObj = (MobFightObj)_target;
				if(finalValue < 1 &&  mobObj.isElementBoss)
				{
					float factor = 1f;
					// elementdiff 1 to 4 selects a reduction factor; other values keep the factor
					// at 1.
					switch(mobObj.elementdiff)
					{
						case 1:
							factor = 1f - GeneralDefine.Instance.enElementBossEasyFactor;
							break;
						case 2:
							factor = 1f - GeneralDefine.Instance.enElementBossNomalFactor;
							break;
						case 3:
							factor = 1f - GeneralDefine.Instance.enElementBossHardFactor;
							break;
						case 4:
							factor = 1f - GeneralDefine.Instance.enElementBossExpertFactor;
							break;
					}
					finalValue = GetElementResuleCheck(finalValue, factor);
				}
			}
		}
		
		if(VersionMgr.Instance.enActivityTowerBossImmunity)
		{
			//海外豪华酒店杀手免疫
			if(_target.GetType() == typeof(MobFightObj))
			{
				MobFightObj mobObj = (MobFightObj)_target;
				if(typeof(EndlessDungeon).IsAssignableFrom(DungeonMgr.Instance.CurDungeon.GetType())
				   && ((EndlessDungeon)DungeonMgr.Instance.CurDungeon).entrance == TowerEntranceType.Activity)
				{
					// level is the next tower floor modulo 10, so currentLevel 12 gives 3.
					// Immunity applies only when it is between 1 and 4 and the element is at a
					// disadvantage.
					int level = ActivityTowerMgr.Instance.progressInfo.data.currentLevel + 1;
					level %= 10;
					if(finalValue < 1 && mobObj.isActivityTowerMonster && level <= 4 && level >= 1)
					{
						finalValue = 0;
					}
				}
			}
		}
		
		return finalValue;
	}
	
	public float GetElementResuleCheck(float value, float factor)
	{
		return value * factor;
	}
	#endregion
	#region 作用目标
	/// <summary>
	/// ByTarget skills, and DrectionHit skills with no ExtraParameter, hit only their live target.
	/// Other skills filter the candidates from GetEffectList by shape. MaxHit 0 returns all hits
	/// unsorted; otherwise the sorted list is cut to MaxHit, skipping targets that reached
	/// SingleMaxHit.
	/// </summary>
	private List<BaseFightObj> GetHitList(SkillActualInfo _skillActualInfo, bool needDraw = false)
	{
		RefSkillInfo refSkillInfo = _skillActualInfo.refSkillInfo;
		List<BaseFightObj> hitList = new List<BaseFightObj>();
		if(refSkillInfo.RangeType == RangeType.ByTarget || (refSkillInfo.RangeType == RangeType.DrectionHit 
				&& refSkillInfo.ExtraParameter == string.Empty))
		{
			if(_skillActualInfo.target != null && !_skillActualInfo.target.IsDeath())
			{
				hitList.Add(_skillActualInfo.target);
			}
			return hitList;
		}
		
		Dictionary<int, BaseFightObj> allList = GetEffectList(caster.fightGroupType, caster.group, caster.sid, _skillActualInfo.refSkillInfo.CastTarget);

		Vector3 castPos = GetRangeBeginPos(_skillActualInfo);
		Vector3 castForward = GetCastForward(_skillActualInfo);
		Quaternion castRotation = GetCastRotation(_skillActualInfo);
		
		if(needDraw)
		{
			// RangeParamTwo must parse as an integer here, while the shape checks below parse it
			// as a float.
			Send.SendMsg(SendType.DrawSkillRange, caster.sid, refSkillInfo.RangeType, castPos, castForward, castRotation,
			             refSkillInfo.RangeParamOne, int.Parse(refSkillInfo.RangeParamTwo));
		}
		
		foreach(BaseFightObj _objAttr in allList.Values)
		{
			bool isNewHit = false;
			switch(refSkillInfo.RangeType)
			{
				case RangeType.CircleRange:
					// Range parameters are in hundredths scaled by FixCastDisFactor, while the
					// DrectionHit radius is ExtraParameter in ten-thousandths. Sector and line
					// lengths add the object's radius, so large bodies at the edge still count.
					isNewHit = SkillUtility.CheckCircleRange(_objAttr, castPos, 
						refSkillInfo.RangeParamOne / 100f * GeneralDefine.Instance.FixCastDisFactor,
						float.Parse(refSkillInfo.RangeParamTwo) / 100f * GeneralDefine.Instance.FixCastDisFactor);
					break;
				case RangeType.DrectionHit:
					isNewHit = SkillUtility.CheckCircleRange(_objAttr, castPos,
						float.Parse(refSkillInfo.ExtraParameter) / 10000f * GeneralDefine.Instance.FixCastDisFactor,
						0);
					break;
				case RangeType.SectorRange:
				isNewHit = SkillUtility.CheckSectorRange(_objAttr, castPos, castForward,
							refSkillInfo.RangeParamOne / 100f * GeneralDefine.Instance.FixCastDisFactor + _objAttr.radius,
							float.Parse(refSkillInfo.RangeParamTwo));
					break;
				case RangeType.LineRange:
					isNewHit = SkillUtility.CheckLineRange(_objAttr, castPos, castRotation,
							float.Parse(refSkillInfo.RangeParamTwo) / 100f * GeneralDefine.Instance.FixCastDisFactor + _objAttr.radius,
							refSkillInfo.RangeParamOne / 100f * GeneralDefine.Instance.FixCastDisFactor  + _objAttr.radius);
					break;
				default:
					Debug.LogError("未处理的类型"+refSkillInfo.RangeType);
					break;
			}

			if(isNewHit && !_objAttr.IsDeath())
			{
				hitList.Add(_objAttr);
			}
		}
		if(refSkillInfo.MaxHit == 0)
		{
			return hitList;
		}
		hitList = GetSortList(hitList, refSkillInfo.SelectConditions, refSkillInfo.CastTarget);
		
		int currentHitCount = 0;
		List<BaseFightObj> hitListNew = new List<BaseFightObj>();
		foreach(BaseFightObj _objAttr in hitList)
		{
			if(currentHitCount >= refSkillInfo.MaxHit)
				break;
			if(_skillActualInfo.singleHitCount.ContainsKey(_objAttr.sid)
				&&_skillActualInfo.singleHitCount[_objAttr.sid] >= _skillActualInfo.refSkillInfo.SingleMaxHit
				&& _skillActualInfo.refSkillInfo.SingleMaxHit != 0)
			{
				continue;
			}
			hitListNew.Add(_objAttr);
			currentHitCount ++;
		}
		return hitListNew;
	}
	
	/// <summary>
	/// Sorts the list in place and returns it. Distance and None reorder enemies only: the selected
	/// target first, then the locked target, then higher hatred. Random uses a Fisher–Yates
	/// shuffle.
	/// </summary>
	private List<BaseFightObj> GetSortList(List<BaseFightObj> rangeList, SelectConditions selectConditions, CastTarget castTarget)
	{
		switch(selectConditions)
		{
			case SelectConditions.Distance:
			case SelectConditions.None:
				if(castTarget == CastTarget.Enemy)
				{
					rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
						if(caster.ai.selectTarget != null 
							&& !caster.ai.selectTarget.IsDeath() 
							&& caster.ai.selectTarget.sid == objA.sid)
						{
							return -1;
						}
						if(caster.ai.selectTarget != null 
							&& !caster.ai.selectTarget.IsDeath() 
							&& caster.ai.selectTarget.sid == objB.sid)
						{
							return 1;
						}
						if(caster.ai.lockTarget != null 
							&& !caster.ai.lockTarget.IsDeath() 
							&& caster.ai.lockTarget.sid == objA.sid)
						{
							return -1;
						}
						if(caster.ai.lockTarget != null 
							&& !caster.ai.lockTarget.IsDeath() 
							&& caster.ai.lockTarget.sid == objB.sid)
						{
							return 1;
						}
						return caster.ai.GetHatred(objB.sid).CompareTo(caster.ai.GetHatred(objA.sid));
					});
				}
				break;
			case SelectConditions.CurrentHpLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objA.CurHP.CompareTo(objB.CurHP);
				});
				break;
			case SelectConditions.CurrentHpBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objB.CurHP.CompareTo(objA.CurHP);
				});
				break;
			case SelectConditions.PerHpLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return (objA.CurHP / objA.MaxHP).CompareTo(objB.CurHP / objB.MaxHP);
				});
				break;
			case SelectConditions.PerHpBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return (objB.CurHP / objB.MaxHP).CompareTo(objA.CurHP / objA.MaxHP);
				});
				break;
			case SelectConditions.MaxHpLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objA.MaxHP.CompareTo(objB.MaxHP);
				});
				break;
			case SelectConditions.MaxHpBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objB.MaxHP.CompareTo(objA.MaxHP);
				});
				break;
			case SelectConditions.AtkLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objA.CurAtk.CompareTo(objB.CurAtk);
				});
				break;
			case SelectConditions.AtkBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objB.CurAtk.CompareTo(objA.CurAtk);
				});
				break;
			case SelectConditions.DefLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objA.CurDef.CompareTo(objB.CurDef);
				});
				break;
			case SelectConditions.DefBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objB.CurDef.CompareTo(objA.CurDef);
				});
				break;
			case SelectConditions.EnergyLess:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objA.CurEnergy.CompareTo(objB.CurEnergy);
				});
				break;
			case SelectConditions.EnergyBig:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					return objB.CurEnergy.CompareTo(objA.CurEnergy);
				});
				break;
			case SelectConditions.Near:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					float dis1 = Vector3.Distance(objA.position.SetY(0), caster.position.SetY(0));
					float dis2 = Vector3.Distance(objB.position.SetY(0), caster.position.SetY(0));
					return dis1.CompareTo(dis2);
				});
				break;
			case SelectConditions.Far:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					float dis1 = Vector3.Distance(objA.position.SetY(0), caster.position.SetY(0));
					float dis2 = Vector3.Distance(objB.position.SetY(0), caster.position.SetY(0));
					return dis2.CompareTo(dis1);
				});
				break;
			case SelectConditions.Random:
				for(int i = rangeList.Count - 1; i > 0; i--)
				{
					int j = UnityEngine.Random.Range(0, i + 1);
					BaseFightObj tmp = rangeList[i];
					rangeList[i] = rangeList[j];
					rangeList[j] = tmp;
				}
				break;
			case SelectConditions.AtkBigger:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					// AtkBigger puts the lowest recorded damage first; AtkLesser puts the highest
					// first.
					float objADamage = DungeonMgr.Instance.GetDamageValue(objA.sid);
					float objBDamage = DungeonMgr.Instance.GetDamageValue(objB.sid);
					return objADamage.CompareTo(objBDamage);
				});
				break;
			case SelectConditions.AtkLesser:
				rangeList.Sort(delegate (BaseFightObj objA, BaseFightObj objB) {
					float objADamage = DungeonMgr.Instance.GetDamageValue(objA.sid);
					float objBDamage = DungeonMgr.Instance.GetDamageValue(objB.sid);
					return objBDamage.CompareTo(objADamage);
				});
				break;
			default:
				break;
		}
		return rangeList;
	}
	
	/// <summary>
	/// ALL copies the master object list. CardSummon yields only the owner when the caster is a
	/// summon, and otherwise nothing. Unlisted targets yield an empty dictionary.
	/// </summary>
	private Dictionary<int,BaseFightObj> GetEffectList(FightGroupType castGroup, int group, 
	                                                   int casterSid, CastTarget castTarget)
	{
		Dictionary<int, BaseFightObj> allList = new Dictionary<int, BaseFightObj>();
		switch(castTarget)
		{
			case CastTarget.Enemy:
				allList = ObjectControlMgr.Instance.GetEnemyList(castGroup);
				break;
			case CastTarget.Friend:
				allList = ObjectControlMgr.Instance.GetFriendList(castGroup);
				break;
			case CastTarget.CardSummon:
				if(caster is SummonFightObj && ((SummonFightObj)caster).owenerObj != null)
				{
					allList.Add(((SummonFightObj)caster).owenerObj.sid, ((SummonFightObj)caster).owenerObj);
				}
				break;
			case CastTarget.ALL:
				allList = new Dictionary<int, BaseFightObj>(ObjectControlMgr.Instance.allObjList);
				break;
			case CastTarget.FriendNotSelf:
				allList = ObjectControlMgr.Instance.GetFriendNotSelfList(castGroup, group, casterSid);
                break;
		}
        return allList;
	}
	
	/// <summary>
	/// Target and CastTarget use the position captured at cast time. NearestTarget follows the
	/// target's live position, falling back to the caster when there is no target, and Self uses
	/// the caster's live position.
	/// </summary>
	private Vector3 GetRangeBeginPos(SkillActualInfo _skillActualInfo)
	{
		switch(_skillActualInfo.refSkillInfo.SettlePos)
		{
			case SettlePos.Target:
			case SettlePos.CastTarget:
				return _skillActualInfo.castPos;
			case SettlePos.NearestTarget:
				if(_skillActualInfo.target == null)
				{
					return caster.position;
				}
				return _skillActualInfo.target.position;
			case SettlePos.Self:
				return caster.position;
			default:
				Debug.LogError("错误的作用起始位置 + skillId:" + _skillActualInfo.refSkillInfo.SkillId);
				return new Vector3(0, 0, 0);
		}
	}
	
	/// <summary>
	/// Facing and rotation follow the same split: the cast-time snapshot for Target and CastTarget,
	/// and the caster's live values otherwise.
	/// </summary>
	private Vector3 GetCastForward(SkillActualInfo _skillActualInfo)
	{
		switch(_skillActualInfo.refSkillInfo.SettlePos)
		{
			case SettlePos.Target:
			case SettlePos.CastTarget:
				return _skillActualInfo.castForward;
			case SettlePos.NearestTarget:
			case SettlePos.Self:
				return caster.forward;
			default:
				Debug.LogError("错误的释放方向 + skillId:" + _skillActualInfo.refSkillInfo.SkillId);
				return caster.forward;
		}
	}
	
	private Quaternion GetCastRotation(SkillActualInfo _skillActualInfo)
	{
		switch(_skillActualInfo.refSkillInfo.SettlePos)
		{
			case SettlePos.Target:
			case SettlePos.CastTarget:
				return _skillActualInfo.castRotation;
			case SettlePos.NearestTarget:
			case SettlePos.Self:
				return caster.rotation;
			default:
				Debug.LogError("错误的释放角度 + skillId:" + _skillActualInfo.refSkillInfo.SkillId);
				return caster.rotation;
		}
	}
	#endregion
}
