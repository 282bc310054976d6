/*
 * Holds one fighter's active buffs in buffList, plus category lists that the damage and heal paths
 * query: shields, immunities, dedication, delayed damage or heal, and control-time cuts. AddBuff
 * rolls immunity first and runs purify types instead of storing them. It fires mark triggers on
 * every fighter, then refreshes a buff with the same id, or applies coverage priority and creates
 * a new BuffObj. Removal goes through RemoveBuff(BuffObj), which calls OnDelete and makes the
 * target re-check its skills. Process drops buffs whose IsOver reports true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffMgr
{
	public List<BuffObj> holyShieldList = new List<BuffObj>();

	public List<BuffObj> holyShieldAndHealList = new List<BuffObj>();

	public List<BuffObj> shieldList = new List<BuffObj>();

	public List<BuffObj> immuneList = new List<BuffObj>();

	public List<BuffObj> elementImmuityList = new List<BuffObj>();

	public List<BuffObj> dedicationList = new List<BuffObj>();

	public List<BuffObj> buffList = new List<BuffObj>();

	public List<BuffObj> returnDamageList = new List<BuffObj>();

	public List<BuffObj> delayAddDamageList = new List<BuffObj>();

	public List<BuffObj> delayAddHealList = new List<BuffObj>();

	public List<BuffObj> delayAttackHealList = new List<BuffObj>();

	public List<BuffObj> speedList = new List<BuffObj>();

	public List<BuffObj> silenceList = new List<BuffObj>();

	public List<BuffObj> controlTimeCutList = new List<BuffObj>();

	/// <summary>
	/// Buff types that count as hard control for IsCurBeControlled; filled once in the constructor.
	/// </summary>
	private List<BuffType> beControlledTypeList = new List<BuffType>();

	public BuffMgr()
	{
		beControlledTypeList.Clear();
		beControlledTypeList.Add(BuffType.STUN);
		beControlledTypeList.Add(BuffType.FREEZE);
		beControlledTypeList.Add(BuffType.SLEEP);
		beControlledTypeList.Add(BuffType.PETRIFY);
		beControlledTypeList.Add(BuffType.FEAR);
		beControlledTypeList.Add(BuffType.CHARM);
		beControlledTypeList.Add(BuffType.TAUNT);
		beControlledTypeList.Add(BuffType.KNOCK_UP);
		beControlledTypeList.Add(BuffType.KNOCK_BACK);
		beControlledTypeList.Add(BuffType.BIND);
		beControlledTypeList.Add(BuffType.TIME_STOP);
	}

	public void AddBuff(int castSid, int targetSid, int _buffId, int _buffLevel, int layers = 1, bool checkLayers = false)
	{
		RefBuffInfo refBuffInfo = RefBuffInfo.GetRefBuffInfo(_buffId);
		if (refBuffInfo == null)
		{
			return;
		}
		BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
		// An immunity roll that succeeds adds nothing and sends an Immue_Control injury message
		// with value 0; beAttackSid is -1 when the target sid does not resolve.
		if (CheckHasImmune(refBuffInfo))
		{
			AttackResultInfo attackResultInfo = default(AttackResultInfo);
			attackResultInfo.result = AttackResult.Immue_Control;
			attackResultInfo.resultValue = 0;
			attackResultInfo.attackerSid = castSid;
			attackResultInfo.beAttackSid = ((@object != null) ? @object.sid : (-1));
			AttackResultInfo resultInfo = attackResultInfo;
			Send.SendMsg(SendType.CmdInjury, targetSid, resultInfo, false);
			return;
		}
		if (refBuffInfo.BuffType == BuffType.PURIFY)
		{
			PurifyHandle(refBuffInfo, _buffLevel);
			return;
		}
		if (refBuffInfo.BuffType == BuffType.PURIFY_ID)
		{
			PurifyIDHandle(refBuffInfo);
			return;
		}
		// Every fighter gets a WITH_BUFF check for the mark; when the target resolves, each
		// fighter also gets an ALLY_BUFF or ENEMY_BUFF check, chosen by whether its group matches
		// the target's.
		if (refBuffInfo.MarkType != 0)
		{
			List<BaseFightObj> list = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.allObjList.Values);
			for (int i = 0; i < list.Count; i++)
			{
				BaseFightObj baseFightObj = list[i];
				baseFightObj.skillInfoMng.CheckBuffChanceTrigger(targetSid, refBuffInfo.MarkType, CastConditions.WITH_BUFF);
				if (@object != null)
				{
					if (baseFightObj.fightGroupType == @object.fightGroupType)
					{
						baseFightObj.skillInfoMng.CheckBuffChanceTrigger(targetSid, refBuffInfo.MarkType, CastConditions.ALLY_BUFF);
					}
					else
					{
						baseFightObj.skillInfoMng.CheckBuffChanceTrigger(targetSid, refBuffInfo.MarkType, CastConditions.ENEMY_BUFF);
					}
				}
			}
		}
		// A buff with the same id is refreshed rather than stacked, and the method returns so no
		// second copy is made. With checkLayers the layer count is passed to the refresh.
		foreach (BuffObj buff in buffList)
		{
			if (buff == null || buff.refBuffInfo.BuffId != _buffId)
			{
				continue;
			}
			// A DEDICATION buff is refreshed only when the dedication list holds one from this
			// caster; otherwise the loop goes on, and with no match a new buff is created, so
			// different casters each get their own.
			if (buff.refBuffInfo.BuffType == BuffType.DEDICATION)
			{
				bool flag = false;
				for (int j = 0; j < dedicationList.Count; j++)
				{
					BuffObj buffObj = dedicationList[j];
					if (buffObj.GetCasterSid() == castSid)
					{
						flag = true;
					}
				}
				if (!flag)
				{
					continue;
				}
			}
			if (checkLayers)
			{
				buff.RefreshDurationTime(layers);
			}
			else
			{
				buff.RefreshDurationTime();
			}
			if (refBuffInfo.BuffType == BuffType.LAYER_STACK && @object != null)
			{
				@object.skillInfoMng.CheckHasBuff(buff.GetCurLayer());
			}
			return;
		}
		// Only the first buff with the same coverage type is compared. If the incoming
		// CoverageValue is lower, the new buff is discarded; if it is equal or higher, the old one
		// is removed. Example: existing 3, incoming 5 replaces it; incoming 2 is dropped.
		if (refBuffInfo.CoverageType != 0)
		{
			foreach (BuffObj buff2 in buffList)
			{
				if (buff2 != null && refBuffInfo.CoverageType == buff2.refBuffInfo.CoverageType)
				{
					if (refBuffInfo.CoverageValue < buff2.refBuffInfo.CoverageValue)
					{
						return;
					}
					RemoveBuff(buff2);
					break;
				}
			}
		}
		BuffObj item = new BuffObj(castSid, targetSid, refBuffInfo, layers, _buffLevel);
		buffList.Add(item);
		if (refBuffInfo.BuffType == BuffType.LAYER_STACK && @object != null)
		{
			@object.skillInfoMng.CheckHasBuff(item.GetCurLayer());
		}
	}

	private void AddSwordBuff(int _layers)
	{
	}

	/// <summary>
	/// Central removal path. CheckSkill is passed on to OnDelete, and the target's skills re-check
	/// their buff condition with layer 0.
	/// </summary>
	public void RemoveBuff(BuffObj obj, bool CheckSkill = true)
	{
		buffList.Remove(obj);
		obj.OnDelete(CheckSkill);
		BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(obj.GetTargetSid());
		if (@object != null)
		{
			@object.skillInfoMng.CheckHasBuff(0);
		}
	}

	public void RemoveBuff(int buffId)
	{
		// Removes only the first buff with this id; the break also stops the foreach, which would
		// throw on its next step after the list changed.
		foreach (BuffObj buff in buffList)
		{
			if (buff.refBuffInfo.BuffId == buffId)
			{
				RemoveBuff(buff);
				break;
			}
		}
	}

	public bool IsCurBeControlled()
	{
		foreach (BuffObj buff in buffList)
		{
			foreach (BuffType beControlledType in beControlledTypeList)
			{
				if (beControlledType == buff.refBuffInfo.BuffType)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void RemoveBuff(BuffType _buffType)
	{
		// Iterates a copy so RemoveBuff can change buffList, and every buff of the type is
		// removed.
		List<BuffObj> list = new List<BuffObj>(buffList);
		foreach (BuffObj item in list)
		{
			if (item.refBuffInfo.BuffType == _buffType)
			{
				RemoveBuff(item);
			}
		}
	}

	public void RemoveBuff(MarkType _markType)
	{
		List<BuffObj> list = new List<BuffObj>(buffList);
		foreach (BuffObj item in list)
		{
			if (item.refBuffInfo.MarkType == _markType)
			{
				RemoveBuff(item);
			}
		}
	}

	public void ClearAllBuff()
	{
		int count = buffList.Count;
		// Passes false so OnDelete skips the skill check for each removed buff.
		List<BuffObj> list = new List<BuffObj>(buffList);
		for (int i = 0; i < list.Count; i++)
		{
			BuffObj buffObj = list[i];
			if (buffObj != null)
			{
				RemoveBuff(buffObj, false);
			}
		}
	}

	public bool HasMark(MarkType markType)
	{
		foreach (BuffObj buff in buffList)
		{
			if (buff.refBuffInfo.MarkType == markType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only the first absorption shield in the list counts: value*proportion/10000 + fixed.
	/// Example: value 1000, proportion 2000, fixed 50 returns 250. Returns 0 when there is none.
	/// </summary>
	public float CheckAbsorptionShield(float value)
	{
		int count = buffList.Count;
		for (int i = 0; i < count; i++)
		{
			BuffObj buffObj = buffList[i];
			if (buffObj.refBuffInfo.BuffType == BuffType.ABSORPTION_SHIELD)
			{
				return value * (float)buffObj.refBuffInfo.GetProportion(buffObj.buffLevel) / 10000f + (float)buffObj.refBuffInfo.GetFixedValue(buffObj.buffLevel);
			}
		}
		return 0f;
	}

	/// <summary>
	/// Removes buffs whose BuffLevel does not exceed the purifier's and whose effect type matches,
	/// or any type when the purifier is ALL. A nonzero fixed value caps the count: fixed 2 removes
	/// at most two.
	/// </summary>
	private void PurifyHandle(RefBuffInfo refBuffInfo, int _buffLevel)
	{
		int num = 0;
		List<BuffObj> list = new List<BuffObj>(buffList);
		for (int i = 0; i < list.Count; i++)
		{
			BuffObj buffObj = list[i];
			if (buffObj == null)
			{
				buffList.Remove(buffObj);
			}
			if (refBuffInfo.BuffLevel < buffObj.refBuffInfo.BuffLevel || (refBuffInfo.EffectType != EffectType.ALL && refBuffInfo.EffectType != buffObj.refBuffInfo.EffectType) || (refBuffInfo.GetFixedValue(_buffLevel) != 0 && num >= refBuffInfo.GetFixedValue(_buffLevel)))
			{
				continue;
			}
			RemoveBuff(buffObj, false);
			num++;
		}
	}

	/// <summary>
	/// Walks backwards and removes every buff whose id equals the purifier's raw FixedValue field,
	/// which is not level-scaled.
	/// </summary>
	private void PurifyIDHandle(RefBuffInfo refBuffInfo)
	{
		int count = buffList.Count;
		for (int num = count - 1; num >= 0; num--)
		{
			BuffObj buffObj = buffList[num];
			if (buffObj == null)
			{
				buffList.Remove(buffObj);
			}
			if (refBuffInfo.FixedValue == buffObj.refBuffInfo.BuffId)
			{
				RemoveBuff(buffObj, false);
			}
		}
	}

	/// <summary>
	/// Each immunity buff matches by buff type or by mark, when its effect type is ALL or differs
	/// from the incoming one. Each match rolls its own chance of proportion/10000 +
	/// fixed/(10000+fixed). Example: proportion 3000 with fixed 0 gives 0.3, and proportion 0 with
	/// fixed 10000 gives 0.5.
	/// </summary>
	private bool CheckHasImmune(RefBuffInfo buffInfo)
	{
		foreach (BuffObj immune in immuneList)
		{
			foreach (BuffType immune2 in immune.refBuffInfo.ImmuneList)
			{
				if (immune2 == buffInfo.BuffType && (immune.refBuffInfo.EffectType == EffectType.ALL || immune.refBuffInfo.EffectType != buffInfo.EffectType) && UnityEngine.Random.value <= (float)immune.refBuffInfo.GetProportion(immune.buffLevel) / 10000f + (float)immune.refBuffInfo.GetFixedValue(immune.buffLevel) / (float)(10000 + immune.refBuffInfo.GetFixedValue(immune.buffLevel)))
				{
					return true;
				}
			}
			foreach (MarkType immuneMark in immune.refBuffInfo.ImmuneMarkList)
			{
				if (immuneMark == buffInfo.MarkType && (immune.refBuffInfo.EffectType == EffectType.ALL || immune.refBuffInfo.EffectType != buffInfo.EffectType) && UnityEngine.Random.value <= (float)immune.refBuffInfo.GetProportion(immune.buffLevel) / 10000f + (float)immune.refBuffInfo.GetFixedValue(immune.buffLevel) / (float)(10000 + immune.refBuffInfo.GetFixedValue(immune.buffLevel)))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool CheckHasElementImmuity(ElementType _type)
	{
		foreach (BuffObj elementImmuity in elementImmuityList)
		{
			if (elementImmuity.refBuffInfo.ElementType == _type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// First prunes dedications whose caster is gone or dead. Each living caster then takes
	/// proportion/10000 of the original damage, not of what remains, and the rest is returned
	/// floored at 0. Example: 1000 damage with shares 3000 and 8000 sends 300 and 800 and returns
	/// 0.
	/// </summary>
	public float CheckDedication(float _damageValue, int _atkSid)
	{
		if (dedicationList.Count == 0)
		{
			return _damageValue;
		}
		RemoveUnuseDedication();
		float num = _damageValue;
		List<BuffObj> list = new List<BuffObj>(dedicationList);
		for (int i = 0; i < list.Count; i++)
		{
			BuffObj buffObj = list[i];
			if (buffObj == null)
			{
				continue;
			}
			BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(buffObj.GetCasterSid());
			if (@object != null && !@object.IsDeath())
			{
				float num2 = _damageValue * (float)buffObj.refBuffInfo.GetProportion(buffObj.buffLevel) / 10000f;
				AttackResultInfo attackResultInfo = default(AttackResultInfo);
				attackResultInfo.attackerSid = _atkSid;
				attackResultInfo.result = AttackResult.SKILL_DAMAGE;
				attackResultInfo.resultValue = (int)num2;
				attackResultInfo.beAttackSid = @object.sid;
				@object.Injured(attackResultInfo);
				num -= num2;
			}
		}
		return Mathf.Max(num, 0f);
	}

	/// <summary>
	/// Only the first return-damage buff is used. The attacker is injured by
	/// damage*proportion/10000 + fixed, with attackerSid set to the attacker itself and beAttackSid
	/// to this buff's target.
	/// </summary>
	public void CheckReturnDamage(float _damageValue, int _atkSid)
	{
		if (returnDamageList.Count != 0)
		{
			BuffObj buffObj = returnDamageList[0];
			BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(_atkSid);
			if (@object != null && buffObj != null)
			{
				float num = _damageValue * (float)buffObj.refBuffInfo.GetProportion(buffObj.buffLevel) / 10000f + (float)buffObj.refBuffInfo.GetFixedValue(buffObj.buffLevel);
				AttackResultInfo attackResultInfo = default(AttackResultInfo);
				attackResultInfo.attackerSid = _atkSid;
				attackResultInfo.result = AttackResult.SKILL_DAMAGE;
				attackResultInfo.resultValue = (int)num;
				attackResultInfo.beAttackSid = buffObj.GetTargetSid();
				@object.Injured(attackResultInfo);
			}
		}
	}

	/// <summary>
	/// Drops dedication buffs whose caster no longer resolves or is dead.
	/// </summary>
	private void RemoveUnuseDedication()
	{
		List<BuffObj> list = new List<BuffObj>(dedicationList);
		for (int i = 0; i < list.Count; i++)
		{
			BuffObj buffObj = list[i];
			if (buffObj != null)
			{
				BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(buffObj.GetCasterSid());
				if (@object == null || @object.IsDeath())
				{
					RemoveBuff(buffObj);
				}
			}
		}
	}

	/// <summary>
	/// The first holy shield with charges left spends one and blocks the hit. At zero it leaves
	/// both lists. Returning right away keeps the foreach from going on after the list changed.
	/// </summary>
	public bool CheckAndRemoveHolyShield()
	{
		foreach (BuffObj holyShield in holyShieldList)
		{
			if (holyShield.remainNum > 0)
			{
				holyShield.remainNum--;
				if (holyShield.remainNum <= 0)
				{
					holyShieldList.Remove(holyShield);
					RemoveBuff(holyShield);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Consumes only the first entry. The heal is MaxHP*extra/10000, capped at nowDamage and raised
	/// to at least 1. Example: MaxHP 5000, extra 1000, nowDamage 300 heals 300.
	/// </summary>
	public bool CheckAndRemoveHolyShieldAndHeal(BaseFightObj _target, int nowDamage)
	{
		foreach (BuffObj holyShieldAndHeal in holyShieldAndHealList)
		{
			int num = (int)((float)_target.MaxHP * (float)holyShieldAndHeal.refBuffInfo.GetExtraProportion(holyShieldAndHeal.buffLevel) / 10000f);
			num = Mathf.Min(nowDamage, num);
			num = Mathf.Max(num, 1);
			_target.Heal(num, false);
			holyShieldAndHealList.Remove(holyShieldAndHeal);
			RemoveBuff(holyShieldAndHeal);
			return true;
		}
		return false;
	}

	/// <summary>
	/// remainNum is each shield's remaining pool. Shields in a copy of the list absorb in order,
	/// and broken or empty shields are removed. Returns the damage that is left. Example: shields
	/// 100 and 50 against 120 break the first and leave the second at 30, returning 0.
	/// </summary>
	public int CheckShield(int totalDamage)
	{
		List<BuffObj> list = new List<BuffObj>(shieldList);
		foreach (BuffObj item in list)
		{
			if (item.remainNum > 0)
			{
				int num = 0;
				if (totalDamage >= item.remainNum)
				{
					num = item.remainNum;
					totalDamage -= item.remainNum;
					item.remainNum = 0;
					shieldList.Remove(item);
					RemoveBuff(item);
				}
				else
				{
					item.remainNum -= totalDamage;
					num = totalDamage;
					totalDamage = 0;
				}
				// A diffusion shield passes the absorbed amount, minus the extra proportion, to
				// its caster if alive. Example: 100 absorbed with extra 2000 deals 80.
				if (item.refBuffInfo.BuffType == BuffType.DAMAGE_DIFFUSION)
				{
					num = (int)((float)num - (float)num * (float)item.refBuffInfo.GetExtraProportion(item.buffLevel) / 10000f);
					BaseFightObj @object = Singleton<ObjectControlMgr>.Instance.GetObject(item.GetCasterSid());
					if (@object != null && !@object.IsDeath())
					{
						AttackResultInfo attackResultInfo = default(AttackResultInfo);
						attackResultInfo.result = AttackResult.SKILL_DAMAGE;
						attackResultInfo.resultValue = num;
						@object.Injured(attackResultInfo, false, true);
					}
				}
			}
			else
			{
				shieldList.Remove(item);
				RemoveBuff(item);
			}
		}
		return totalDamage;
	}

	public void Process()
	{
		// Iterates a copy so expired buffs can be removed from buffList during the loop.
		int count = buffList.Count;
		List<BuffObj> list = new List<BuffObj>(buffList);
		for (int i = 0; i < list.Count; i++)
		{
			BuffObj buffObj = list[i];
			if (buffObj == null)
			{
				buffList.Remove(buffObj);
			}
			if (buffObj.IsOver())
			{
				RemoveBuff(buffObj);
			}
		}
	}

	/// <summary>
	/// ATTACK selects the attack side, any other group the defend side; returns that side's
	/// fighters flagged inSoulLink.
	/// </summary>
	public List<BaseFightObj> GetSoulLink(FightGroupType _fightGroupType)
	{
		List<BaseFightObj> list = null;
		list = ((_fightGroupType != FightGroupType.ATTACK) ? new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values) : new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values));
		List<BaseFightObj> list2 = new List<BaseFightObj>();
		for (int i = 0; i < list.Count; i++)
		{
			BaseFightObj baseFightObj = list[i];
			if (baseFightObj.inSoulLink)
			{
				list2.Add(baseFightObj);
			}
		}
		return list2;
	}

	public void CheckSoulLink(List<BaseFightObj> linkList, int linkDamage, int injurySid, int attackSid)
	{
		for (int i = 0; i < linkList.Count; i++)
		{
			BaseFightObj baseFightObj = linkList[i];
			if (baseFightObj.sid == injurySid)
			{
				continue;
			}
			// Link damage is capped so the target keeps at least 1 HP, and only values above 1 are
			// applied. Example: CurHP 50 with linkDamage 80 takes 49; CurHP 1 takes nothing.
			int num = (((int)baseFightObj.CurHP - linkDamage > 0) ? linkDamage : ((int)baseFightObj.CurHP - 1));
			if (num > 1)
			{
				AttackResultInfo attackResultInfo = default(AttackResultInfo);
				attackResultInfo.attackerSid = attackSid;
				attackResultInfo.resultValue = num;
				attackResultInfo.result = AttackResult.SKILL_DAMAGE;
				attackResultInfo.elementResult = ElementResult.NORMAL;
				AttackResultInfo resultInfo = attackResultInfo;
				baseFightObj.Injured(resultInfo);
			}
		}
	}

	public void CheckDamageLink(float injurySid, float damageValue, FightGroupType fightGroupType)
	{
		List<BaseFightObj> list = null;
		list = ((fightGroupType != FightGroupType.ATTACK) ? new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values) : new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values));
		int num = 0;
		// The caster sid comes from the last DAMAGE_LINK buff in the list. A result of 0 means
		// none was found, and the method logs an error and returns.
		foreach (BuffObj buff in buffList)
		{
			if (buff != null && buff.refBuffInfo.BuffType == BuffType.DAMAGE_LINK)
			{
				num = buff.GetCasterSid();
			}
		}
		if (num == 0)
		{
			Debug.LogError("找不到释放者");
			return;
		}
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			BaseFightObj baseFightObj = list[i];
			// Each living fighter on the side, other than the injured one, takes damageValue times
			// its DamageLinkPer, truncated. Example: 500 * 0.2 = 100, and a result of 0 is
			// skipped.
			if (baseFightObj != null && !baseFightObj.IsDeath() && baseFightObj.DamageLinkPer != 0f && baseFightObj.sid != injurySid)
			{
				int num2 = (int)(damageValue * baseFightObj.DamageLinkPer);
				if (num2 != 0)
				{
					AttackResultInfo attackResultInfo = default(AttackResultInfo);
					attackResultInfo.attackerSid = num;
					attackResultInfo.resultValue = num2;
					attackResultInfo.result = AttackResult.SKILL_DAMAGE;
					attackResultInfo.elementResult = ElementResult.NORMAL;
					AttackResultInfo resultInfo = attackResultInfo;
					baseFightObj.Injured(resultInfo);
				}
			}
		}
	}

	/// <summary>
	/// Every delayed damage and delayed heal entry adds this damage to its remainNum; the method
	/// returns early when both lists are empty.
	/// </summary>
	public void CheckAddDamage(int damageValue)
	{
		if (delayAddDamageList.Count == 0 && delayAddHealList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < delayAddDamageList.Count; i++)
		{
			BuffObj buffObj = delayAddDamageList[i];
			if (buffObj != null)
			{
				buffObj.remainNum += damageValue;
			}
		}
		for (int j = 0; j < delayAddHealList.Count; j++)
		{
			BuffObj buffObj2 = delayAddHealList[j];
			if (buffObj2 != null)
			{
				buffObj2.remainNum += damageValue;
			}
		}
	}

	/// <summary>
	/// Every delayed attack-heal entry adds the damage to its remainNum.
	/// </summary>
	public void CheckAttackDamage(int damageValue)
	{
		if (delayAttackHealList.Count != 0)
		{
			for (int i = 0; i < delayAttackHealList.Count; i++)
			{
				BuffObj buffObj = delayAttackHealList[i];
				if (buffObj != null)
				{
					buffObj.remainNum += damageValue;
				}
			}
		}
	}

	/// <summary>
	/// Converts a control duration from ms to seconds. Cut buffs whose ImmuneList holds the type
	/// add their fixed value, of which only the largest is subtracted, and their proportion, each
	/// of which multiplies the time. Example: 3000 ms, fixed 500, proportions 2000 and 5000 give
	/// 2500*0.8*0.5/1000 = 1.0 s, never below 0.1 s.
	/// </summary>
	public float GetAfterCutTime(BuffType targetType, int preTime)
	{
		int num = 0;
		List<int> list = new List<int>();
		for (int i = 0; i < controlTimeCutList.Count; i++)
		{
			BuffObj buffObj = controlTimeCutList[i];
			if (buffObj == null)
			{
				continue;
			}
			foreach (BuffType immune in buffObj.refBuffInfo.ImmuneList)
			{
				if (immune == targetType)
				{
					num = Mathf.Max(num, buffObj.refBuffInfo.GetFixedValue(buffObj.buffLevel));
					list.Add(buffObj.refBuffInfo.GetProportion(buffObj.buffLevel));
					break;
				}
			}
		}
		if (num == 0 && list.Count == 0)
		{
			return (float)preTime / 1000f;
		}
		float num2 = 1f;
		for (int j = 0; j < list.Count; j++)
		{
			num2 *= (float)(10000 - list[j]) / 10000f;
		}
		return Mathf.Max(0.1f, (float)(preTime - num) * num2 / 1000f);
	}
}
