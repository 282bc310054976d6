/*
 * Keeps the units of the current fight in a dictionary keyed by sid and turns input and fight
 * requests into queued commands for them. Every unit sits in allObjList and in the attack or
 * defend side list, and side lookups hand back copies of those dictionaries so callers can filter
 * them freely. Requests such as move, double-click and skill buttons arrive as object arrays
 * through Req; each handler picks units, chooses targets through GetSkillTarget and
 * GetSkillSelect, and pushes commands into each unit's commandMng. Notifications about stopping
 * and skill end update unit state, also for units kept in the dungeon's extraObjList. Team skill
 * ids and levels are stored per side for other code to read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Command;

public class ObjectControlMgr : Singleton<ObjectControlMgr> 
{
	#region 魂骨属性信息

	/// <summary>
	/// Team skill id for each side, written by SetTeamSkillId, read by GetTeamSkillId and set back
	/// to 0 by Clear.
	/// </summary>
	private int attackTeamSkillId;
	private int defendTeamSkillId;
	
	#endregion
	
	#region 数据缓存

	/// <summary>
	/// Every unit added through AddObj is keyed here by sid and also sits in attackObjList or
	/// defendObjList, as chosen by the group passed in.
	/// </summary>
	public Dictionary<int, BaseFightObj> allObjList = new Dictionary<int, BaseFightObj>();
	public Dictionary<int, BaseFightObj> attackObjList = new Dictionary<int, BaseFightObj>();
	public Dictionary<int, BaseFightObj> defendObjList = new Dictionary<int, BaseFightObj>();
	
	/// <summary>
	/// Team skill levels start at 1 and change only through SetTeamSkillId; Clear leaves them as
	/// they are.
	/// </summary>
	private int attackTeamSkillLv = 1;
	private int defendTeamSkillLv = 1;
	
	#endregion

	#region 初始化

	public ObjectControlMgr()
	{
		// Handlers are registered once, when the singleton instance is built, so they stay bound
		// to this instance.
		InitReq();
	}
	
	// 注册需求
	private void InitReq()
	{
		Req.RegisterMsg(ReqType.Move, OnReqMove);
		Req.RegisterMsg(ReqType.DoubleClick, OnReqDoubleClick);
		Req.RegisterMsg(ReqType.MouseCastSkill, OnReqMouseCastSkill);
		Req.RegisterMsg(ReqType.ButtonCastSkill, OnReqButtonCastSkill);
		Req.RegisterMsg(ReqType.GetBloodHeal, OnReqGetBloodHeal);
		Req.RegisterMsg(ReqType.GetEnergyRecovery, OnReqGetEnergyRecovery);
		Req.RegisterMsg(ReqType.GuideStop, OnReqGuideStop);

		// Switching the leader also writes the new leader into the current dungeon's
		// playerFightObj.
		Req.RegisterMsg(ReqType.SwitchLeader, OnSwitchLeader);
		
		// 停止
		Req.RegisterMsg(ReqType.NotifyStop, OnNotifyStop);
		// 有人攻击成功
		Req.RegisterMsg(ReqType.NotifyCastSkillSuccess, OnNotifyCastSkillSuccess);
		// 多重伤害
		Req.RegisterMsg(ReqType.NotifyMultiCast, OnNotifyMultiCast);
		// 放技能结束
		Req.RegisterMsg(ReqType.NotifyCastSkillEnd, OnNotifyCastSkillEnd);
	}

	#endregion

	#region 基础方法
	
	// 清除
	public void Clear()
	{
		// Empties the three unit dictionaries and the team skill ids, ready for the next fight.
		allObjList.Clear();
		attackObjList.Clear();
		defendObjList.Clear();
		attackTeamSkillId = 0;
		defendTeamSkillId = 0;
	}
	
	// 获得所有克隆体
	public List<BaseFightObj> GetAllCloneList()
	{
		// Builds a fresh list, so callers can change it without touching allObjList; null entries
		// are skipped.
		List<BaseFightObj> list = new List<BaseFightObj>();
		foreach (var member in allObjList.Values)
		{
			if (member != null)
			{
				list.Add(member);
			}
		}

		return list;
	}

	public BaseFightObj GetAttackerLeader()
	{
		// Returns the first attacker flagged IsLeader; each attacker is cast to PlayerFightObj, so
		// a unit of any other type on this side would throw here.
		foreach (var tryLeader in attackObjList.Values)
		{
			if (((PlayerFightObj)tryLeader).IsLeader)
			{
				return tryLeader;
			}
		}
		
		Debug.LogError("no attacker leader");
		return null;
	}
	#endregion
	
	#region 单位管理

	// 增加单位
	public void AddObj(BaseFightObj _obj, FightGroupType _groupType, bool isAddCheck = true)
	{
		// A repeated sid is logged and the whole add is dropped, so the earlier unit stays in
		// place and its side is not changed.
		if (allObjList.ContainsKey(_obj.sid))
		{
			Debug.LogError("code has error!!! allObjList repeat sid :"+_obj.sid);
			return;
		}
		
		AddToAll(_obj);

		// The group is stamped on the unit before it is filed, since the side lookups and target
		// filters read fightGroupType.
		_obj.fightGroupType = _groupType;
		
		// 把他加入到相应的列表中
		if (_groupType == FightGroupType.Attack)
		{
			attackObjList.Add(_obj.sid, _obj);

            // 抽卡之后记录
            if (Singleton<DungeonMgr>.Instance.CurDungeon != null && _groupType == FightGroupType.Attack && isAddCheck)
            {
                // Attackers are reported to the current dungeon with card, team type, attack and
                // max HP, unless isAddCheck is false or no dungeon is loaded.
                Singleton<DungeonMgr>.Instance.CurDungeon.AddOnePlayerCheck(((PlayerFightObj)_obj).cardInfo, ((PlayerFightObj)_obj).teamType, _obj.CurAtk, (int)_obj.MaxHP);
            }
		}
		else
		{
			defendObjList.Add(_obj.sid, _obj);
		}
		
		// Local HP copies start equal to the unit's real current and max HP.
		_obj.localCurHp = _obj.CurHP;
		_obj.localMaxHp = _obj.MaxHP;
		
		// Runs after the unit is in its side list, so the combination check already sees it as a
		// friend.
		CheckExtraSkillList(_obj);
	}

	private void AddToAll(BaseFightObj _obj)
	{
		// Checks again, so AddToAll stays safe when called on its own.
		if (allObjList.ContainsKey(_obj.sid))
		{
			Debug.LogError("code has error!!! allObjList repeat sid :"+_obj.sid);
			return;
		}
		
		allObjList.Add(_obj.sid, _obj);
	}

	// 移除单位
	public void RemoveObject(int _sid)
	{
        // An unknown sid is logged, but the side lists are still searched and cleaned.
        if (allObjList.ContainsKey(_sid))
        {
		    allObjList.Remove(_sid);
        }
        else
        {
            Debug.LogError("无效的SID: " + _sid);
        }
		
		if (attackObjList.ContainsKey(_sid))
		{
			attackObjList.Remove(_sid);
		}
		
		if (defendObjList.ContainsKey(_sid))
		{
			defendObjList.Remove(_sid);
		}
	}
	
	// 获得单位
	public BaseFightObj GetObject(int _sid)
	{
		BaseFightObj fightObj;
		// Returns null for an unknown sid rather than throwing.
		if (allObjList.TryGetValue(_sid, out fightObj))
		{
			return fightObj;
		}

		return null;
	}

	public BaseFightObj GetAtkObjectByCardSid(long _cardSid)
	{
		// Linear scan of attackers for the first player whose card sId matches; units that are not
		// PlayerFightObj or have no cardInfo are skipped.
		foreach (var item in attackObjList.Values)
		{
			if (item == null || !(item is PlayerFightObj) || ((PlayerFightObj)item).cardInfo == null)
			{
				continue;
			}
			
			if (((PlayerFightObj)item).cardInfo.sId == _cardSid)
			{
				return item;
			}
		}

		return null;
	}
	
	public BaseFightObj GetDefObjectByCardSid(long _cardSid)
	{
		// Same card sId lookup as above, over the defending side.
		foreach (var item in defendObjList.Values)
		{
			if (item == null || !(item is PlayerFightObj) || ((PlayerFightObj)item).cardInfo == null)
			{
				continue;
			}
			
			if (((PlayerFightObj)item).cardInfo.sId == _cardSid)
			{
				return item;
			}
		}

		return null;
	}

	public T GetObject<T> (int _sid) where T : BaseFightObj
	{
		BaseFightObj fightObj;
		if (allObjList.TryGetValue(_sid, out fightObj))
		{
			// The as cast gives null both for a missing sid and for a unit of another type.
			T t = fightObj as T;
			if (t != null)
			{
				return t;
			}
		}
		
		return null;
	}

	public List<T> GetObjects<T>() where T : BaseFightObj
	{
		List<T> netList = new List<T>();
		// Collects every unit whose runtime type is T or derives from it, in dictionary order.
		foreach (var fightObj in allObjList.Values)
		{
			T t = fightObj as T;
			if(t != null) 
				netList.Add(t);
		}
        
		return netList;
	}

	#endregion

	#region 控制指令

	// 队伍移动
	private void OnReqMove(object[] _objs)
	{
		// 目标点
		Vector3 targetPos = (Vector3)_objs[0];
		
		NavMeshHit hit_;
		// Snaps the clicked point to the Default navmesh layer within MaxRange; with no navmesh
		// nearby the whole move is abandoned.
		if (NavMesh.SamplePosition(targetPos, out hit_, PluginSingleton<GeneralDefine>.Instance.MaxRange, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
		{
			targetPos = hit_.position;
		}
		else
		{
			Debug.LogError("not find navmesh pos");
			return;
		}
		
		// The focused actor is taken as the leader; if its sid is not a unit here, nothing moves.
		Actor centerAct = Singleton<FocusActor>.Instance.Target;
        PlayerFightObj leader = (PlayerFightObj)GetObject(centerAct.sid);
		if (leader == null)
		{
			return;
		}
		
		// The formation faces from the leader toward the target; the center is offset so the
		// leader's own slot lands on the snapped point.
		Quaternion rotation = GetStandRotation(centerAct.position, targetPos);
		Vector3 selectStandPos = GetStandCenterPos(targetPos, rotation, leader.standIndex);
		
		// 我和我的克隆体和队友全体移动
		foreach (var target in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
		{
			// A non-leader that has stopped following and is fighting keeps fighting and ignores
			// the move.
			if (((PlayerAI) target.ai).followLeader == false && target.ai.inBattle == true && !((PlayerFightObj) target).IsLeader)
			{
				continue;
			}
			
			// Controlled units, units in an untimed check, dead units and units that refuse
			// commands are left alone.
			if (target.InBeControlled || target.skillInfoMng.inUntimeCheck || target.IsDeath() || !target.revCommand)
			{
				continue;
			}

			// The attack target is kept only when the unit is in battle with auto select on;
			// otherwise the move drops it.
			if (!((PlayerAI) target.ai).inBattle || !((PlayerAI) target.ai).autoSelect)
			{
				target.ai.attackTarget = null;
			}
                        
			// An attacker partway through an active skill keeps its cast and queue; the new move
			// is only appended after them.
			if (target.fightGroupType == FightGroupType.Attack
			    && target.InAttack
			    && target.IsActiveSkill(target.skillInfoMng.castSkillId))
			{
				Debug.LogWarning("正在放大招 取消会出事哦");
			}
			else
			{
				target.skillInfoMng.CastStop();

				// A running double-click move keeps its queued commands; otherwise the queue is
				// emptied before the new move.
				if (!target.inDoubleClickMove)
				{
					target.commandMng.Clear();
				}
			}

			// Each unit goes to its own slot around the formation center, one StandRadius away in
			// the direction set by its standIndex.
			Vector3 standPos = GetStandPos(selectStandPos, rotation, ((PlayerFightObj) target).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
					
			// The move time is based on the leader-to-target distance, so every member gets the
			// same distance value whatever its own start point.
			target.commandMng.Push(new FixedTimeMove(standPos, Vector3.Distance(centerAct.position, targetPos)));
		}
	}

	private void OnNotifyStop(object[] _objs)
	{
		// Clears the moving flag on the unit with this sid and, if the dungeon holds one, on the
		// extra object with the same sid.
		int targetSid = (int) _objs[0];
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(targetSid);
		if (fightObj != null)
		{
			fightObj.InMove = false;
		}

		// Without a dungeon or with no extra objects there is nothing more to update.
		if (Singleton<DungeonMgr>.Instance.CurDungeon == null || Singleton<DungeonMgr>.Instance.CurDungeon.extraObjList.Count == 0)
        {
            return;
        }

        BaseFightObj extraObj = null;
        Singleton<DungeonMgr>.Instance.CurDungeon.extraObjList.TryGetValue(targetSid, out extraObj);
        if (extraObj != null)
        {
            extraObj.InMove = false;
        }
	}
	
	// 双击-4个人向一个点移动
	private void OnReqDoubleClick(object[] _objs)
	{
		Vector3 targetPos = (Vector3)_objs[0];
	
		// Double-click movement is handled only in normal scenes, and only while the dungeon's
		// player unit is out of battle.
		if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.NormalScene)
		{
			return;
		}

		BaseFightObj leader = ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).playerFightObj;
		if (leader == null)
		{
			return;
		}

		if (leader.ai.inBattle)
		{
			return;
		}
		
		// 计算目标点
		targetPos = (targetPos - leader.position).normalized *
		            PluginSingleton<GeneralDefine>.Instance.DoubleClickMoveDistance + leader.position;
		
        NavMeshHit hit_;
        if (NavMesh.SamplePosition(targetPos, out hit_, PluginSingleton<GeneralDefine>.Instance.MaxRange, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
        {
            targetPos = hit_.position;
        }
        else
        {
            Debug.LogError("not find navmesh pos");
            return;
        }
		
		Quaternion rotation = GetStandRotation(leader.position, targetPos);
		// Same formation as OnReqMove, but centered on the double-click point.
		Vector3 selectStandPos = GetStandCenterPos(targetPos, rotation, ((PlayerFightObj) leader).standIndex);

		// 全体移动
		foreach (var target in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
		{
			if (((PlayerAI) target.ai).followLeader == false && target.ai.inBattle == true && !((PlayerFightObj) target).IsLeader)
			{
				continue;
			}

			if (target.InBeControlled || target.skillInfoMng.inUntimeCheck || target.IsDeath() || !target.revCommand)
			{
				continue;
			}

			if (!((PlayerAI) target.ai).inBattle || !((PlayerAI) target.ai).autoSelect)
			{
				target.ai.attackTarget = null;
			}
                        
			if (target.fightGroupType == FightGroupType.Attack
			    && target.InAttack
			    && target.IsActiveSkill(target.skillInfoMng.castSkillId))
			{
				Debug.LogWarning("正在放大招 取消会出事哦");
			}
			else
			{
				target.skillInfoMng.CastStop();

				if (!target.inDoubleClickMove)
				{
					target.commandMng.Clear();
				}
			}
			

			// The leader runs straight to the point at the double-click speed rate, while the
			// others take normal moves to their formation slots.
			if (((PlayerFightObj) target).IsLeader)
			{
				target.commandMng.Push(new DoubleClickMove(targetPos, PluginSingleton<GeneralDefine>.Instance.DoubleClickSpeedRate));
			}
			else
			{
				Vector3 standPos = GetStandPos(selectStandPos, rotation, ((PlayerFightObj) target).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
				target.commandMng.Push(new Move(standPos));
			}
		}
	}

	// 鼠标技能攻击
	private void OnReqMouseCastSkill(object[] _objs)
	{
		BaseFightObj target = GetObject((int) _objs[0]);
		// Clicks on a missing, dead or attacking-side unit are ignored.
		if (target == null || target.IsDeath() || target.fightGroupType == FightGroupType.Attack)
		{
			return;
		}

		foreach (var attacker in attackObjList.Values)
		{
			if (attacker.IsDeath() || !attacker.revCommand)
			{
				continue;
			}

			// Every living attacker that takes commands gets the click as its chosen target and
			// tries its normal attack, which GetSkillTarget then picks up first.
			attacker.ai.selectTarget = target;
			CastChooseTarget(attacker, attacker.normalAttackId);
		}
	}

	// 伙伴技能攻击
	private void OnReqButtonCastSkill(object[] _objs)
	{
		int targetSid = (int) _objs[0];
		int skillId = (int) _objs[1];
		
		// The first argument is the caster's sid, not the enemy's.
		BaseFightObj cast = GetObject<BaseFightObj>(targetSid);
		if (cast == null || cast.IsDeath())
		{
			return;
		}

		// 如果被控制 或者 被沉默 那么不能使用技能
		if (cast.InBeControlled || cast.InSilence)
		{
			return;
		}
		
		// 如果是主动技能 并且技能有额外战魂技能触发 那么使用额外战魂技能
		if (cast.IsActiveSkill(skillId))
		{
			// For an active skill, a non-zero extraActiveSkillId set by CheckExtraSkillAwake
			// replaces the requested id.
			skillId = cast.extraActiveSkillId == 0 ? skillId : cast.extraActiveSkillId;
		}

		CastChooseTarget(cast, skillId);
		
		// 返回目标 - 如果没有打中敌方目标
		if(cast.ai.attackTarget == null)
		{
			// With no enemy chosen, partners out of battle under auto select get a move to where
			// they stand, which replaces their queued commands.
			if (cast.ai.inBattle == false && ((PlayerAI) cast.ai).autoSelect == true)
			{
				foreach (var attacker in attackObjList.Values)
				{
					if (cast.sid == attacker.sid || attacker.ai.inBattle || attacker.IsDeath())
					{
						continue;
					}
					
					attacker.commandMng.Clear();
					attacker.commandMng.Push(new Move(attacker.position, 0, 0, true));
				}
			}

			return;
		}
		
		// 其他伙伴做出动作
		foreach (var attacker in attackObjList.Values)
		{
			if (cast.sid == attacker.sid || attacker.ai.inBattle || attacker.IsDeath())
			{
				continue;
			}
			
			attacker.commandMng.Clear();
			// Partners out of battle rush to the caster's target at AutoBattleSpeedUp, stopping at
			// their own attack range plus the target's radius; PushFront puts this ahead of
			// anything queued.
			attacker.commandMng.PushFront(new SpeedUpMove(cast.ai.attackTarget.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, attacker.attackRange + cast.ai.attackTarget.radius, cast.ai.attackTarget.sid, false, true));
		}
	}

	// 增加我方集火血量百分比 paramA-万分比值
	private void OnReqGetBloodHeal(object[] _objs)
	{
		int paramA = (int) _objs[0];
		
		foreach (var target in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
		{
			if (target == null || target.IsDeath())
			{
				continue;
			}
			
			// paramA is in ten-thousandths of max HP; for example, MaxHP 8000 and paramA 2500 give
			// 8000 * 2500 / 10000 = 2000 healed.
			target.Heal((int)(target.MaxHP * paramA / 10000.0f), true);
		}
	}
	
	// 增加我方怒气百分比 paramA-万分比值
	private void OnReqGetEnergyRecovery(object[] _objs)
	{
		var paramA = (int) _objs[0];
		
		foreach (var target in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
		{
			if (target == null || target.IsDeath())
			{
				continue;
			}

			// paramA is divided by 100; for example, 2500 passes 25.0 to AddEnergy, and a refresh
			// message is sent for each living attacker.
			target.AddEnergy(paramA / 100.0f);
			Send.SendMsg(SendType.RefreshEnergy, target.sid);
		}
	}
	
	// 换队长
	private void OnSwitchLeader(object[] _objs)
	{
		var sid = (int)_objs[0];
		BaseFightObj leader = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
		// The new leader must be a living player unit; otherwise the switch is logged and dropped
		// with no change.
		if (leader == null || !(leader is PlayerFightObj) || leader.IsDeath())
		{
			Debug.LogError("需要切换的队长不符需求");
			return;
		}

		// The old leader gives up the flag first, so at most one unit is leader after the switch.
		if (Singleton<DungeonMgr>.Instance.CurDungeon.playerFightObj != null)
		{
			((PlayerFightObj)Singleton<DungeonMgr>.Instance.CurDungeon.playerFightObj).CancelLeader();
		}
		((PlayerFightObj)leader).SetLeader();
		Singleton<DungeonMgr>.Instance.CurDungeon.playerFightObj = leader;
	}
	
	// 暂停场景跟继续(true-暂停 false-继续)
	private void OnReqGuideStop(object[] _objs)
	{
		// true pauses and false resumes; the health and energy bars are set to the opposite state.
		bool _isStop = (bool)_objs[0];
			
		if (_isStop == true)
		{
			PauseActor();
		}
		else
		{
			ResumeActor();
		}

		foreach (var blood in ActorProjectorMgr.bloodList)
		{
			BloodCtrl bloodCtrl = blood.GetComponent<BloodCtrl>();
			if (bloodCtrl != null)
			{
				bloodCtrl.SetStart(!_isStop);
			}
		}
		
		foreach (var blood in ActorProjectorMgr.energyList)
		{
			BloodCtrl bloodCtrl = blood.GetComponent<BloodCtrl>();
			if (bloodCtrl != null)
			{
				bloodCtrl.SetStart(!_isStop);
			}
		}
	}
	
	// 暂停角色行为
	public void PauseActor()
	{
		foreach (var target in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
		{
			if (target.IsDeath())
			{
				continue;
			}
			
			// Turning off startAI stops decisions, and the stop-move message halts the current
			// movement.
			target.startAI = false;
			
			Send.SendMsg(SendType.CmdStopMove, target.sid);  // 中断移动被技能

			// 如果此时持有命令，那么认为他已停顿，那么也暂停 持有的命令
			if (!target.InAttack)
			{
				// Units in the middle of an attack keep their queue, so the attack in progress is
				// not cut off; all others lose their queued commands.
				target.commandMng.Clear();
			}
		}
	}
	
	// 恢复角色行为
	public void ResumeActor()
	{
		foreach (var target in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
		{
			if (target.IsDeath())
			{
				continue;
			}
			
			// Resume only switches the AI back on; commands cleared by the pause are not restored.
			target.startAI = true;
		}
	}
	
	// 选择目标
	public void CastChooseTarget(BaseFightObj cast, int skillId)
	{
		if (cast == null)
		{
			return;
		}
		// 如果伙伴站的位置超过了攻击范围 那么无视
		if (cast.inAttackLimit)
		{
			return;
		}
		
		RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(skillId);
		if (skillInfo == null)
		{
			return;
		}

		// 取到具体目标
		BaseFightObj target = GetSkillTarget(cast, skillInfo);
		if (target == null)
		{
			return;
		}
		
		// 设置攻击目标
		if (skillInfo.CastTarget == CastTarget.Enemy)
		{
			// Only enemy-targeted skills set attackTarget; friendly or self skills leave the
			// current target alone.
			cast.ai.attackTarget = target;
		}

		// 内部推入指令 - 放技能
		TryCastSkill(cast.sid, target.sid, skillId);
	}

	// 拿到目标单位-站位为目标站位
	public BaseFightObj GetSkillTarget(BaseFightObj caster, RefSkillInfo skillInfo)
	{
		CastTarget castTarget = skillInfo.CastTarget;
		
		// 如果选中的有效目标存在 - 那么1个目标
		if (castTarget == CastTarget.Enemy && caster.ai.selectTarget != null && !caster.ai.selectTarget.IsDeath())
		{
			return caster.ai.selectTarget;
		}
		
		// 拿到锁定目标
		if (castTarget == CastTarget.Enemy && caster.ai.lockTarget != null && !caster.ai.lockTarget.IsDeath())
		{
			return caster.ai.lockTarget;
		}

		// 随机优先使用战术攻击仇恨表
		return GetSkillSelect(caster, skillInfo, caster.position);
	}

	// 拿到目标单位-传入站位
	public BaseFightObj GetSkillSelect(BaseFightObj caster, RefSkillInfo skillInfo, Vector3 _position, List<int> exceptList = null, float _selectRange = 0.0f, bool _needDefault = true)
	{
		CastTarget castTarget = skillInfo.CastTarget;
		
		// 如果站位信息超出矩阵则不打 那么寻找范围内最近距离
		float selectRange = _selectRange != 0.0f ? _selectRange : skillInfo.CastDistance / 100.0f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor;

		BaseFightObj castDefault = null;

		// 拿到列表
		Dictionary<int, BaseFightObj> list = null;
		// Each branch works on a new dictionary, so removing units below does not change the
		// manager's own lists.
		if (castTarget == CastTarget.SideUnit) // 队友1
		{
			list = GetFriendList(caster.fightGroupType);
		}
		else if (castTarget == CastTarget.Self) // 自己 
		{
			// For Self, a summon with an owner targets that owner at once; other casters reach the
			// fallback with no candidate list.
			if (caster is SummonFightObj && ((SummonFightObj) caster).owenerObj != null)
			{
				return ((SummonFightObj) caster).owenerObj;
			}
		}
		else if (castTarget == CastTarget.SideDist) // 队友2
		{
			list = GetFriendNotSelfList(caster.fightGroupType, caster.group, caster.sid);
		}
		else if (castTarget == CastTarget.All) // 全体
		{
			list = new Dictionary<int, BaseFightObj>(allObjList);
		}
		else
		{
			list = GetEnemyList(caster.fightGroupType); // 1敌方单体
		}

		if (exceptList != null)
		{
			// Values are copied to a list first, because removing from a dictionary while
			// enumerating it throws in .NET.
			List<BaseFightObj> targetList = new List<BaseFightObj>(list.Values);
			for (int targetIndex = 0; targetIndex < targetList.Count; targetIndex++)
			{
				BaseFightObj target = targetList[targetIndex];
				if (target == null)
				{
					continue;
				}
			
				foreach (int except in exceptList)
				{
					if (except == target.sid)
					{
						list.Remove(target.sid);
						break;
					}
				}
			}
		}

		// Single-target skills other than the normal attack skip non-person units such as summons
		// when UseIgnoreSummon is 1.
		if (skillInfo.RangeType == RangeType.Single && skillInfo.SkillId != caster.normalAttackId && PluginSingleton<GeneralDefine>.Instance.UseIgnoreSummon == 1)
		{
			List<BaseFightObj> targetList = new List<BaseFightObj>(list.Values);
			for (int targetIndex = 0; targetIndex < targetList.Count; targetIndex++)
			{
				BaseFightObj target = targetList[targetIndex];
				if (target == null)
				{
					continue;
				}
			
				if (target.roleType != RoleType.Person)
				{
					list.Remove(target.sid);
				}
			}
		}

		switch (skillInfo.SelectConditions)
		{
			case SelectConditions.RondomTaunt:
			case SelectConditions.Null:
				// 只有一个敌人时必定选中此目标
				if (skillInfo.RangeType == RangeType.RandomNExtend && exceptList != null)
				{
					castDefault = SkillUtility.GetNearestObj(_position, list, selectRange);
				}
				else if (castTarget == CastTarget.Enemy) // 使用仇恨表
				{
					caster.ai.HatredChoose();
					castDefault = caster.ai.attackTarget;
				}
				break;
			case SelectConditions.MinHp:
				// The attribute and distance cases each pass the filtered list and selectRange to
				// the matching SkillUtility helper.
				castDefault = SkillUtility.GetAttributeMinObj(_position, AttributeType.HP, list, selectRange);
				break;
			case SelectConditions.MaxHp:
				castDefault = SkillUtility.GetAttributeMaxObj(_position, AttributeType.HP, list, selectRange);
				break;
			case SelectConditions.MinAth:
				castDefault = SkillUtility.GetAttributeMinObj(_position, AttributeType.Atk, list, selectRange);
				break;
			case SelectConditions.MaxAth:
				castDefault = SkillUtility.GetAttributeMaxObj(_position, AttributeType.Atk, list, selectRange);
				break;
			case SelectConditions.MinLevel:
				castDefault = SkillUtility.GetAttributeMinObj(_position, AttributeType.Lv, list, selectRange);
				break;
			case SelectConditions.MaxLevel:
				castDefault = SkillUtility.GetAttributeMaxObj(_position, AttributeType.Lv, list, selectRange);
				break;
			case SelectConditions.MinStar:
				castDefault = SkillUtility.GetAttributeMinObj(_position, AttributeType.Star, list, selectRange);
				break;
			case SelectConditions.MaxStar:
				castDefault = SkillUtility.GetAttributeMaxObj(_position, AttributeType.Star, list, selectRange);
				break;
			case SelectConditions.MinSpeed:
				castDefault = SkillUtility.GetAttributeMinObj(_position, AttributeType.Speed, list, selectRange);
				break;
			case SelectConditions.MaxSpeed:
				castDefault = SkillUtility.GetAttributeMaxObj(_position, AttributeType.Speed, list, selectRange);
				break;
			case SelectConditions.Nearest:
				castDefault = SkillUtility.GetNearestObj(_position, list, selectRange);
				break;
			case SelectConditions.Furthest:
				castDefault = SkillUtility.GetFurthestObj(_position, list, selectRange);
				break;
			case SelectConditions.Random:
				castDefault = SkillUtility.GetRandomObj(_position, list, selectRange);
				break;
			case SelectConditions.MaxDamege:
				castDefault = SkillUtility.GetDamageMaxObj(_position, list, selectRange);
				break;
			case SelectConditions.MinDamage:
				castDefault = SkillUtility.GetDamageMinObj(_position, list, selectRange);
				break;
			default:
				break;
		}

		// If nothing was found and _needDefault is set, friendly skills fall back to the caster;
		// enemy skills keep the current attack target or else take the nearest enemy within
		// MaxRange.
		if (castDefault == null && _needDefault)
		{
			if (castTarget != CastTarget.Enemy)
			{
				castDefault = caster;
			}
			else
			{
				if (caster.ai.attackTarget != null)
				{
					castDefault = caster.ai.attackTarget;
				}
				else
				{
					castDefault = SkillUtility.GetNearestObj(_position, list,
						PluginSingleton<GeneralDefine>.Instance.MaxRange);
				}
			}
		}

		return castDefault;
	}

	// 放技能
	public void TryCastSkill(int castSid, int targetSid, int skillId)
	{
		BaseFightObj cast = GetObject<BaseFightObj>(castSid);
		BaseFightObj target = GetObject<BaseFightObj>(targetSid);
		// Either sid missing, or an unknown skill id, ends the request without change.
		if (cast == null || target == null)
		{
			return;
		}
		
		RefSkillInfo skillInfo = RefSkillInfo.GetRefSkillInfo(skillId);
		if (skillInfo == null)
		{
			return;
		}
		
		// Controlled casters, casters in an untimed check and casters already in a continued cast
		// take no new skill.
		if (cast.InBeControlled || cast.skillInfoMng.inUntimeCheck || cast.InContinuedCast)
		{
			return;
		}

		// A caster mid active skill keeps its queue; otherwise queued commands are dropped so the
		// new skill comes next.
		if (cast.fightGroupType == FightGroupType.Attack
		    && cast.InAttack
		    && cast.IsActiveSkill(cast.skillInfoMng.castSkillId)) {
			Debug.LogError("正在放大招 取消会出事哦");
		}
		else
		{
			cast.commandMng.Clear();
		}

		// 换算施法距离
		float distance = GetRealCastDistance(target, skillInfo.CastDistance / 100.0f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor);
		
		// 不在攻击范围时
		if (!SkillUtility.WithinTheRange(cast.position, target.position, distance))
		{
			// 如果是主动技能释放中 也强制矫正位置 否则怎么会超范围 ~~''
			
			if (cast.IsActiveSkill(skillId) && cast is PlayerFightObj)
			{
				// A player casting an active skill closes in at AutoBattleSpeedUp; all others use
				// a normal move that stops at the cast distance.
				cast.commandMng.Push(new SpeedUpMove(target.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, distance, target.sid, true, false));
			}
			else
			{
				cast.commandMng.Push(new Move(target.position, distance, target.sid, true));
			}
		}
		else if (cast.attackRange >= PluginSingleton<GeneralDefine>.Instance.ArcherNeedDis && !cast.IsActiveSkill(skillId) && cast.Speed > 0)
		{
			SetNearestArcherPos(cast, target);
		}
		
		// The range move is queued even when the skill cannot be cast now; only the Attack command
		// is held back.
		if (!cast.skillInfoMng.CanCast(skillId))
		{
			return;
		}

		// The attack is pushed after any move above, so the caster closes in first and then casts.
		cast.commandMng.Push(new Attack(skillId, target));
	}

	private void SetNearestArcherPos(BaseFightObj attacker, BaseFightObj defender)
	{
		// 冒险 副本不调距离 守护掠夺无所谓
		if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Expedition
		    || attacker is BossFightObj || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Bet)
		{
			return;
		}
		
		float attackDistance = GetRealCastDistance(defender, attacker.attackRange);
		float minDistance = PluginSingleton<GeneralDefine>.Instance.ArcherMinDis;
		// The retreat distance is capped at ArcherMoveMaxDis and at the attacker's reach from the
		// defender's edge.
		float moveDistance = Mathf.Min(PluginSingleton<GeneralDefine>.Instance.ArcherMoveMaxDis, attackDistance);

		// Heights are set to 0 so only the distance on the ground counts.
		Vector3 attackerPos = Unity.SetY(attacker.position, 0);
		Vector3 defenderPos = Unity.SetY(defender.position, 0);
		float distance = Vector3.Distance(attackerPos, defenderPos);
		
		// 不在太近范围
		if (distance >= minDistance)
		{
			return;
		}

		Vector3 retreatPos = Vector3.zero;
		
		if (attacker is PlayerFightObj)
		{
			Vector3 centerPos = Vector3.zero;
			foreach (var member in attackObjList.Values)
			{
				centerPos += member.position;
			}
			// The team center is the average of all attacker positions.
			centerPos /= attackObjList.Count;
			centerPos = Unity.SetY(centerPos, 0);

			// An archer far from the team center falls back along the line from the defender
			// toward the center, to rejoin the group; otherwise it backs straight away from the
			// defender.
			if (Vector3.Distance(centerPos, attackerPos) >= PluginSingleton<GeneralDefine>.Instance.ArcherNeedDis)
			{
				retreatPos = (centerPos - defenderPos).normalized * moveDistance + defenderPos;
			}
			else
			{
				retreatPos = (attackerPos - defenderPos).normalized * moveDistance + defenderPos;
			}
		}
		else
		{
			retreatPos = (attackerPos - defenderPos).normalized * moveDistance + defenderPos;
		}

		// The retreat point is put back at the attacker's height and moved to the nearest navmesh
		// point.
		retreatPos = SkillUtility.GetNavMeshNearestPos(attacker.position, Unity.SetY(retreatPos, attacker.position.y), true);

		if (attacker.attackCount >= PluginSingleton<GeneralDefine>.Instance.ArcherMoveNeedNum)
		{
			// Retreat happens only after ArcherMoveNeedNum attacks and then with chance
			// ArcherMoveChange; for example, 0.3 needs Random.value of at least 0.7.
			if (UnityEngine.Random.value >= 1 - PluginSingleton<GeneralDefine>.Instance.ArcherMoveChange)
			{
				attacker.commandMng.Push(new Move(retreatPos, 0, 0, true));
			}

			// The counter is reset after each check, whether or not the unit moved.
			attacker.attackCount = 0;
		}
	}

	// 获得施法距离
	public float GetRealCastDistance(BaseFightObj _target, float _castDistance)
	{
		// Adds the target's radius to a range, so reach is measured from the target's edge.
		return _target.radius + _castDistance;
	}

	#endregion

	#region 回调指令

	private void OnNotifyCastSkillSuccess(object[] _objs)
	{
		int targetSid = (int) _objs[0];
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject<BaseFightObj>(targetSid);
		if (fightObj != null)
		{
			// The sid in each notification names the caster whose skill state is updated.
			fightObj.skillInfoMng.CastSuccess();	
		}
	}
	
	// 多段伤害
	private void OnNotifyMultiCast(object[] _objs)
	{
		int targetSid = (int) _objs[0];
		int triggerCount = (int) _objs[1];
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject<BaseFightObj>(targetSid);
		if (fightObj != null)
		{
			// Forwards the hit count of a multi-hit skill to the caster's skill manager.
			fightObj.skillInfoMng.MultiCheckHit(triggerCount);
		}
	}
	
	// 放技能结束
	private void OnNotifyCastSkillEnd(object[] _objs)
	{
		int targetSid = (int) _objs[0];
		BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject<BaseFightObj>(targetSid);
		if (fightObj != null)
		{
			// The attack flag is cleared before CastEnd runs.
			fightObj.InAttack = false;

			fightObj.skillInfoMng.CastEnd();
		}
		else if (Singleton<DungeonMgr>.Instance.CurDungeon != null && !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
		{
			Debug.LogError("OnNotifyCastSkillEnd is null:" + targetSid);
		}

		if (Singleton<DungeonMgr>.Instance.CurDungeon == null || Singleton<DungeonMgr>.Instance.CurDungeon.extraObjList.Count == 0)
        {
            return;
        }

        BaseFightObj extraObj = null;
        Singleton<DungeonMgr>.Instance.CurDungeon.extraObjList.TryGetValue(targetSid, out extraObj);
        if (extraObj != null)
        {
            extraObj.InAttack = false;

            extraObj.skillInfoMng.CastEnd();
        }
    }
	
	// 检测战魂星罗技能之类的
	private void CheckExtraSkillList(BaseFightObj addTarget)
	{
		// 为空不处理
		if (addTarget == null)
		{
			return;
		}
		
		//临时显示的怪物则不处理
		if (!(addTarget is PlayerFightObj))
		{
			return;
		}
		
		// 召唤物不处理
		if (addTarget.roleType != RoleType.Person)
		{
			return;
		}
		
		// A new player may complete a combination for teammates already present, so every friend,
		// the new unit included, is checked again.
		List<BaseFightObj> targetList = new List<BaseFightObj>(GetFriendList(addTarget.fightGroupType).Values);
		for (int targetIndex = 0; targetIndex < targetList.Count; targetIndex++)
		{
			BaseFightObj target = targetList[targetIndex];
			if (target == null)
			{
				continue;
			}
			
			CheckExtraSkillAwake(target);
		}
	}
	
	// 检测战魂星罗技能之类的
	public void CheckExtraSkillAwake(BaseFightObj checkTarget)
	{
		// 为空不处理
		if (checkTarget == null)
		{
			return;
		}

		//临时显示的怪物则不处理
		if (!(checkTarget is PlayerFightObj))
		{
			return;
		}

		// 召唤物不处理
		if (checkTarget.roleType != RoleType.Person)
		{
			return;
		}

		// First pass gathers the card ids of living person players on the same side, leaving out
		// the unit itself.
		List<BaseFightObj> targetList = new List<BaseFightObj>(GetFriendList(checkTarget.fightGroupType).Values);
		List<int> hasSidList = new List<int>();
		for (int targetIndex = 0; targetIndex < targetList.Count; targetIndex++)
		{
			BaseFightObj target = targetList[targetIndex];
			if (target == null)
			{
				continue;
			}

			if (target.IsDeath())
			{
				continue;
			}

			if (target.sid == checkTarget.sid)
			{
				continue;
			}
			
			//临时显示的怪物则不处理
			if (!(target is PlayerFightObj))
			{
				continue;
			}
		
			// 召唤物不处理
			if (target.roleType != RoleType.Person)
			{
				continue;
			}
			
			hasSidList.Add(target.cardId);
		}
		
		// A return of 0 means no combination is met, so any extra active skill is removed.
		int fireSkillId = ((PlayerFightObj) checkTarget).cardInfo.CheckFireConvergenceSkill(hasSidList, false);
		if (fireSkillId == 0)
		{
			checkTarget.RemoveExtraActiveSkill();
			return;
		}

		int extraSid = 0;
		for (int targetIndex = 0; targetIndex < targetList.Count; targetIndex++)
		{
			BaseFightObj target = targetList[targetIndex];
			if (target == null)
			{
				continue;
			}

			if (target.IsDeath())
			{
				continue;
			}

			//临时显示的怪物则不处理
			if (!(target is PlayerFightObj))
			{
				continue;
			}
		
			// 召唤物不处理
			if (target.roleType != RoleType.Person)
			{
				continue;
			}
			
			RefCard cardData = RefCard.GetCardData(target.cardId);
			if (cardData == null)
			{
				continue;
			}
			
			// Awakened cards are matched by ConnectionID, others by their own ID, against the id
			// returned above.
			int checkCardId = cardData.IsAwaken ? cardData.ConnectionID : cardData.ID;
			if (fireSkillId != checkCardId)
			{
				continue;
			}
			
			// The first living person player that matches is the partner; if none does, extraSid
			// stays 0.
			extraSid = target.sid;
			break;
		}
		
		// Grants the convergence skill at the unit's active skill level and links the partner's
		// sid to it.
		checkTarget.AddExtraActiveSkill(((PlayerFightObj) checkTarget).cardInfo.starLangInfo.convergenceSkillID, ((PlayerFightObj) checkTarget).cardInfo.activeSkillLv, extraSid);
	}

	#endregion

	#region 基础方法
	
	// 根据队伍ID拿到单位SID
	public int GetTeamIndexSid(int teamIndex)
	{
		// Returns the first attacker at this team index, or 0 when none matches.
		foreach (var member in attackObjList.Values)
		{
			if (member != null && ((PlayerFightObj) member).teamIndex == teamIndex)
			{
				return member.sid;
			}
		}
		
		return 0;
	}

	// 拿到5个敌方单位
	public Dictionary<int, BaseFightObj> GetEnemyList(FightGroupType type)
	{
		switch (type)
		{
			case FightGroupType.Attack:
				// Copies of the other side's dictionary, so callers can filter them.
				return new Dictionary<int, BaseFightObj>(defendObjList);
			default:
				return new Dictionary<int, BaseFightObj>(attackObjList);
		}
	}

	// 拿到5个友方单位
	public Dictionary<int, BaseFightObj> GetFriendList(FightGroupType type)
	{
		switch (type)
		{
			case FightGroupType.Attack:
				// Copies of the unit's own side's dictionary.
				return new Dictionary<int, BaseFightObj>(attackObjList);
			default:
				return new Dictionary<int, BaseFightObj>(defendObjList);
		}
	}
	
	// 拿到5个友方单位(不是自身)
	public Dictionary<int, BaseFightObj> GetFriendNotSelfList(FightGroupType type, int group, int sid)
	{
		Dictionary<int, BaseFightObj> sourceDic = null;
		switch (type)
		{
			case FightGroupType.Attack:
				sourceDic = new Dictionary<int, BaseFightObj>(attackObjList);
				break;
			default:
				sourceDic = new Dictionary<int, BaseFightObj>(defendObjList);
				break;
		}

		// Values are copied before the copy is cleared and refilled with same-group units other
		// than the caller.
		List<BaseFightObj> list = new List<BaseFightObj>(sourceDic.Values);
		sourceDic.Clear();

		foreach (var item in list)
		{
			if (item.group == group && sid != item.sid)
			{
				sourceDic.Add(item.sid, item);
			}
		}
		
		return sourceDic;
	}

	// 拿到站位
	public Vector3 GetStandPos(Vector3 _startPos, Quaternion _rotaion, int _standId, float _standRadius)
	{
		Vector3 posOffset;
		// Slots 0, 1 and 2 sit forward, left and right of the center; any other index goes behind.
		switch (_standId)
		{
			case 0:
				posOffset = Vector3.forward;
				break;
			case 1:
				posOffset = Vector3.left;
				break;
			case 2:
				posOffset = Vector3.right;
				break;
			default:
				posOffset = Vector3.back;
				break;
		}

		// The offset is turned into the formation's facing and scaled by the radius.
		Vector3 targetPos = _startPos + _rotaion * posOffset * _standRadius;
		return targetPos;
	}
	
	
	// 拿到站位中心 - 朝向为与目标点的方向
	public Vector3 GetStandCenterPos(Vector3 _targetPos, Quaternion _rotaion, int _standId)
	{
		Vector3 posOffset;
		// Each offset here is the opposite of GetStandPos, so the unit with this index lands on
		// _targetPos; for example, index 1 gives center = target + right * R and slot = center +
		// left * R = target.
		switch (_standId)
		{
			case 0:
				posOffset = Vector3.back;
				break;
			case 1:
				posOffset = Vector3.right;
				break;
			case 2:
				posOffset = Vector3.left;
				break;
			default:
				posOffset = Vector3.forward;
				break;
		}

		Vector3 targetPos = _targetPos + _rotaion * posOffset * PluginSingleton<GeneralDefine>.Instance.StandRadius;
		return targetPos;
	}

	public Quaternion GetStandRotation(Vector3 startPos, Vector3 targetPos)
	{
		// Heights are zeroed so the facing turns only around the vertical axis.
		return Quaternion.LookRotation(Unity.SetY(targetPos, 0.0f) - Unity.SetY(startPos, 0.0f));
	}

	// 拿到队伍精魂技能
	public int GetTeamSkillId(FightGroupType _type)
	{
		// Any side other than Attack reads the defending values.
		return _type == FightGroupType.Attack ? attackTeamSkillId : defendTeamSkillId;
	}
	
	// 拿到队伍精魂技能的等级
	public int GetTeamSkillLv(FightGroupType _type)
	{
		return _type == FightGroupType.Attack ? attackTeamSkillLv : defendTeamSkillLv;
	}

	public int GetFriendTeamSkillId(FightGroupType _type)
	{
		// A friend leader skill applies only to the attacking side, and only when the version
		// allows friend leaders.
		if (_type != FightGroupType.Attack)
		{
			return 0;
		}

		if (PluginSingleton<VersionMgr>.Instance.CanOpenFriendLeader == false)
		{
			return 0;
		}

		FriendMercenaryCard friend = PluginSingleton<CardTeamMgr>.Instance.normalTeam.IsExistFriendCard();
		if (friend == null)
		{
			return 0;
		}

		CardInfo leader = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[0];
		// If the first card recorded for battle has the same card data ID as the friend card, no
		// extra leader skill is added.
		if (leader.cardData.ID == ((CardInfo) friend).cardData.ID) // 我队上正好是佣兵 那么不用带
		{
			return 0;
		}

		// Otherwise the friend card's leader skill id is returned.
		return ((CardInfo) friend).cardData.LeaderSkillID;
	}
	
	// 设置队伍技能
	public void SetTeamSkillId(FightGroupType _type, int _skillId, int _skillLv)
	{
		// Stores the skill id and level for the given side; non-attack types write the defending
		// values.
		if (_type == FightGroupType.Attack)
		{
			attackTeamSkillId = _skillId;
			attackTeamSkillLv = _skillLv;
		}
		else
		{
			defendTeamSkillId = _skillId;
			defendTeamSkillLv = _skillLv;
		}
	}
	
	#endregion
}
