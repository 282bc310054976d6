/*
 * Wraps a Unity GameObject as a game actor. Init sizes a capsule collider from the object's scale,
 * copies that size into a NavMeshAgent, shows a life bar, takes the first child Animation and
 * builds an animation state machine over it. MoveTo snaps a goal to the nav mesh and may remember
 * an object to follow. While the BaseObject reports a move, Tick either ends it or re-aims at that
 * object. PlayAnim and StopAnim turn state names into state machine calls, and head buff effects
 * are laid out from a key list that AddBuff and RemoveBuff share. Init must run before the other
 * calls, because the collider, agent and state machine are only set there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActorView {
	private const int BaseAcceleration = 100;
	private const int BaseAngularSpeed = 450;
	private const int BaseMoveSpeed = 10;
	/// <summary>
	/// Default capsule size, used only when the object has no collider of its own, before scaling.
	/// </summary>
	private const float Radius = 0.32f;
	private const float Height = 2f;

	public LifeBar lifeBar;
	public GameObject groupRing;// 群攻代表
	public GameObject headBuffGo;
	public GameObject runDust; // 跑尘特效

	/// <summary>
	/// Buff effect keys in the order they were added; the newest key gets the first display slot.
	/// </summary>
	private List<string> headBuffList = new List<string>();
	private GameObject gameObject;
	protected BaseObject baseObject;
	private CapsuleCollider collider;
	private NavMeshAgent navAgent;
	/// <summary>
	/// Sid of the object being followed during a move; 0 means nothing is followed.
	/// </summary>
	private int trackSid;
	/// <summary>
	/// Set by MoveTo together with changePosRotation, and read by TraceTarget to aim partners at a
	/// stand position.
	/// </summary>
	private bool changePositionByStandId;
	private Quaternion changePosRotation;
	protected ActorAnimFSM animFsm;
	protected Animation animation;

	/// <summary>
	/// Creates an empty child object at the actor's local origin to carry the head buff effects.
	/// </summary>
	public ActorView(GameObject _gameObject, BaseObject _baseObject) {
		this.gameObject = _gameObject;
		this.baseObject = _baseObject;
		this.headBuffGo = new GameObject();
		this.headBuffGo.name = "headBuffGo";
		this.headBuffGo.transform.parent = this.gameObject.transform;
		this.headBuffGo.transform.localPosition = Vector3.zero;
	}

	// 移除无用的动作
	protected virtual void RemoveUnuseAnim() {
		// With no Animation found in the children, there are no clips to strip.
		if (this.animation == null) {
			return;
		}
		var victoryClip = this.animation.GetClip("Victory_1");
		if (victoryClip != null) {
			this.animation.RemoveClip(victoryClip);
		}
		var charGenClip = this.animation.GetClip("CharGen_1");
		if (charGenClip != null) {
			this.animation.RemoveClip(charGenClip);
		}
	}

	// 在点击的时候, collider 会变大。  这个是用来校正网络传输中的一些错位(非java 测)
	private void ResetCollider() {
		// Enlarges the radius for clicking, e.g. radius 0.32 with ClickAddPer 0.5 and ClickAddFix
		// 0.1 becomes 0.32*1.5+0.1 = 0.58. This runs after InitNavMeshAgent, so the agent keeps
		// the radius from before enlarging.
		collider.radius = collider.radius*(1 + PluginSingleton<GeneralDefine>.Instance.ClickAddPer) + PluginSingleton<GeneralDefine>.Instance.ClickAddFix;
	}

	/// <summary>
	/// The order matters: the agent copies the collider's size, the state machine needs the
	/// animation found just before it, and the click enlargement comes last so it does not reach
	/// the agent.
	/// </summary>
	public void Init(string _name) {
		this.InitCollider();
		this.InitNavMeshAgent();
		this.InitLifeBar();
		this.InitAnimation();
		this.InitAnimFsm();
		RemoveUnuseAnim();
		this.ResetCollider();
		// Appends the instance ID in brackets, so "Orc" becomes "Orc[12345]".
		this.gameObject.name = string.Format("{0}[{1}]", this.gameObject.name, this.GetInstanceID());
	}

	public int GetInstanceID() {
		return this.gameObject.GetInstanceID();
	}

	/// <summary>
	/// Agent values equal the scaled collider size from before the click enlargement.
	/// </summary>
	public float GetHeight() {
		return this.navAgent.height;
	}

	public float GetRadius() {
		return this.navAgent.radius;
	}

	/// <summary>
	/// Value is in hundredths: 250 gives speed 2.5 and acceleration 2.5*10 = 25.
	/// </summary>
	public void SetSpeed(int value) {
		this.navAgent.speed = value / 100.0f;
		this.navAgent.acceleration = value / 100.0f * BaseMoveSpeed;
	}

	public void SetSpeedUp(float value) {
		Unity.ChangeAnimationSpeed(this.animation, this.animFsm.runName, value);
	}

	public Animation GetAnim() {
		return this.animation;
	}

	public NavMeshAgent GetNavMeshAgent() {
		return this.navAgent;
	}

	/// <summary>
	/// Places the life bar at the agent's height above the actor.
	/// </summary>
	public void SetHeadUpHeight() {
		this.lifeBar.ResetOffset(new Vector3(0f, GetHeight(),0f));
	}

	/// <summary>
	/// Virtual so subclasses can build their own state machine type over the same animation.
	/// </summary>
	protected virtual void InitAnimFsm() {
		this.animFsm = new ActorAnimFSM(this.animation);
	}

	public Animation GetAnimation() {
		return this.animation;
	}

	private void InitCollider() {
		this.collider = this.gameObject.GetComponent<CapsuleCollider>();
		if (null == this.collider) {
			// Defaults apply only to a newly added collider; an existing one keeps its own size
			// before scaling.
			this.collider = this.gameObject.AddComponent<CapsuleCollider>() as CapsuleCollider;
			this.collider.height = Height;
			this.collider.radius = Radius;
		}
		// Both cases are scaled, e.g. scaleValue 1.5 and ModelScale 2 turn height 2 into 6 and
		// radius 0.32 into 0.96.
		this.collider.height *= this.baseObject.scaleValue * PluginSingleton<GeneralDefine>.Instance.ModelScale;
		this.collider.radius *= this.baseObject.scaleValue * PluginSingleton<GeneralDefine>.Instance.ModelScale;
		// Half the height as center y puts the capsule's bottom at the object's origin.
		this.collider.center = Unity.SetY(this.collider.center, this.collider.height/2);
	}

	private void InitNavMeshAgent() {
		this.navAgent = this.gameObject.GetComponent<NavMeshAgent>();
		if (null == this.navAgent) {
			this.navAgent = this.gameObject.AddComponent<NavMeshAgent>() as NavMeshAgent;
			this.navAgent.acceleration = BaseAcceleration;
			this.navAgent.angularSpeed = BaseAngularSpeed;
			// SetSpeed(10) gives speed 0.1 and acceleration 1, which replaces the 100 set two
			// lines above.
			this.SetSpeed(BaseMoveSpeed);
		}
		// The agent size follows the scaled collider, so it must run after InitCollider.
		this.navAgent.radius = this.collider.radius;
		this.navAgent.height = this.collider.height;
		// 设置避开其他障碍物的等级
		this.navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
	}

	private void InitLifeBar() {
		this.lifeBar = LifeBarMgr.ShowActorLifeBar(this.baseObject);
		BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetObject(baseObject.sid);
		// Without a matching control object, the bar is kept but never filled from HP.
		if (obj == null)
			return;
		this.RefreshLifeBar((int)obj.CurHP, (int)obj.MaxHP);
		this.lifeBar.ShowLifeBar(false);
	}

	public void RefreshLifeBar(int curHp, int maxHp) {
		if(this.lifeBar == null){
			return;
		}
		this.lifeBar.SetMaxLenth(maxHp);
		this.lifeBar.SetLenth(curHp);
	}

	private void InitAnimation() {
		// GetComponentsInChildren includes the object itself; only the first match is used, and
		// with none, animation stays null.
		var list = this.gameObject.GetComponentsInChildren<Animation>();
		if (list.Length > 0) {
			this.animation = list[0];
		}
	}

	/// <summary>
	/// Returns the life bar and hides run dust; buff keys are cleared without hiding their effects.
	/// </summary>
	public void OnDestroy() {
		HideLifeBar();
		headBuffList.Clear();
		if(runDust != null) {
			ActorProjectorMgr.HideRunDust(runDust);
		}
	}

	public void HideLifeBar() {
		if (this.lifeBar != null) {
			LifeBarMgr.Recycle(this.lifeBar);
			// Clearing the field makes a second call do nothing.
			this.lifeBar = null;
		}
	}

	public void Tick() {
		if (this.animFsm != null) {
			this.animFsm.Tick();
		}
		// Arrival is checked only while the BaseObject reports a normal or forced move; clearing
		// trackSid stops any retargeting before OnMoveEnd.
		if (this.baseObject.inMove || this.baseObject.inForceMove) {
			if (this.CheckMoveEnd()) {
				this.trackSid = 0;
				this.baseObject.OnMoveEnd();
			}
		}
	}

	private bool CheckMoveEnd() {
		// In a test-entered normal dungeon, an infinite remaining distance ends the move at once
		// with an error log instead of waiting.
		if(Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Normal 
			&& ((NormalDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).isTestEnter && float.IsInfinity(navAgent.remainingDistance)) {
			Debug.LogError("navmesh 异常 请检查是否在navmesh网格上");
			return true;
		}
		// Arrival needs a computed path, the remaining distance within the stopping distance, and
		// either no path or zero velocity; otherwise the goal is re-aimed at the followed object
		// each tick.
		if (!this.navAgent.pathPending) {
			if (this.navAgent.remainingDistance <= this.navAgent.stoppingDistance) {
				if (!this.navAgent.hasPath || this.navAgent.velocity.sqrMagnitude == 0.0f) {
					return true;
				}
			}
			this.TraceTarget();
		}
		return false;
	}

	private void TraceTarget() {
		// Without a followed object the agent keeps its current destination.
		if (trackSid == 0)
			return;
		BaseObject baseObj = Singleton<ObjectViewMgr>.Instance.GetObject(trackSid);
		if (baseObj == null) {
			// A followed object that no longer exists ends following but not the move.
			this.trackSid = 0;
			return;
		}

		Vector3 targetPos = baseObj.position;
		// Outside the arena, partners moved with the stand-id flag whose standIndex is at most 2
		// and whose attack range is within ArcherNeedDis head for a stand slot. The slot is worked
		// out from the target's position and the rotation saved in MoveTo, not the target itself.
		if (baseObject.GetObjectType() == ObjectType.Partner && changePositionByStandId
			&& !Singleton<DungeonMgr>.Instance.IsArena()) {
			PlayerFightObj player = (PlayerFightObj)Singleton<ObjectControlMgr>.Instance.GetObject(baseObject.sid);
			// 与围攻时，显示bug, 可能会找不到目标。
			if (player == null)
				return;
			if (player.standIndex <= 2 && player.attackRange <= PluginSingleton<GeneralDefine>.Instance.ArcherNeedDis) {
				targetPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(baseObj.position, changePosRotation, player.standIndex, player.attackRange);
			}
		}
		// The goal is snapped to the nav mesh from the actor's own position before it is handed to
		// the agent.
		targetPos = SkillUtility.GetNavMeshNearestPos(baseObject.position, targetPos, false);
		this.navAgent.SetDestination(targetPos);
	}

	#region MouseOption

	public ActorView SetPosX(float x) {
		this.gameObject.transform.position = Unity.SetX(this.gameObject.transform.position, x);
		return this;
	}

	public ActorView SetPosY(float y) {
		this.gameObject.transform.position = Unity.SetY(this.gameObject.transform.position, y);
		return this;
	}

	public ActorView SetPosZ(float z) {
		this.gameObject.transform.position = Unity.SetZ(this.gameObject.transform.position, z);
		return this;
	}

	public void MoveTo(Vector3 pos, float stopDis, int _trackSid = 0, bool _changePositionByStandId = false) {
		pos = SkillUtility.GetNavMeshNearestPos(baseObject.position, pos, false);
		this.navAgent.stoppingDistance = stopDis;
		// The old path is dropped first, so no stale path is left while the new one is pending.
		this.navAgent.ResetPath();
		this.navAgent.SetDestination(pos);
		this.trackSid = _trackSid;
		changePositionByStandId = _changePositionByStandId;
		if (changePositionByStandId) {
			// The rotation looks from the goal toward the actor on the ground plane, with both y
			// values set to 0.
			changePosRotation = Quaternion.LookRotation(Unity.SetY(baseObject.position, 0f) - Unity.SetY(pos, 0f));
		}
		// An exact match with the current position ends the move at once, without waiting for
		// Tick.
		if (pos == this.gameObject.transform.position) {
			this.baseObject.OnMoveEnd();
		}
	}

	public void SetNextPosition(Vector3 pos) {
		this.navAgent.SetDestination(pos);
		// Besides setting the destination, moves the agent's simulated position straight to pos.
		this.navAgent.nextPosition = pos;
	}

	public void FaceTo(Transform _target, bool _horizontal = true) {
		Vector3 targetPos = _target.position;
		FaceTo(targetPos, _horizontal);
	}

	public void FaceTo(Vector3 targetPos, bool _horizontal = true) {
		if (_horizontal) {
			// Using the actor's own height turns it only around the vertical axis.
			targetPos.y = this.gameObject.transform.position.y;
		}
		this.gameObject.transform.LookAt(targetPos);
	}

	public void FaceTo(Quaternion _rotation) {
		this.gameObject.transform.rotation = _rotation;
	}

	#endregion

	#region BusinessDependency

	public void PlaySpecAtk() {
		if (this.animFsm == null) {
			return;
		}
		this.animFsm.Attack(1);
	}

    public void PlayThreeAtk()
    {
        if (this.animFsm == null)
        {
            return;
        }
        this.animFsm.Attack(2);
    }

	public void PlayExtraSkill() {
		if (this.animFsm == null) {
			return;
		}
		this.animFsm.CastSkill(1);
	}

	/// <summary>
	/// States not listed here are ignored; subclasses add their own after calling this.
	/// </summary>
	public virtual void PlayAnim(StateName _state) {
		if (this.animFsm == null) {
			return;
		}
		switch (_state) {
			case StateName.attack:
				this.animFsm.Attack();
				break;
			case StateName.castSkill:
				this.animFsm.CastSkill();
				break;
			case StateName.Crit:
				this.animFsm.Critical();
				break;
			case StateName.death:
				this.animFsm.SetDeath(true);
				break;
			case StateName.injury:
				// A hit reaction is played only from idle, so it never breaks into an attack,
				// skill or other state.
				if (animFsm.GetCurStateName() == StateName.idle) {
                    this.animFsm.Injury();
				}
				break;
			case StateName.knockBack:
				this.animFsm.SetKnockBack(true);
				break;
			case StateName.knockDown:
				this.animFsm.SetKnockDown(true);
				break;
			case StateName.run:
				this.animFsm.SetRun(true);
				break;
		}
	}

	public virtual void StopAnim(StateName _state) {
		if (this.animFsm == null) {
			return;
		}
		switch (_state) {
			case StateName.attack:
				this.animFsm.StopAttack();
				break;
			// A crit is stopped the same way as a normal attack.
			case StateName.Crit:
				this.animFsm.StopAttack();
				break;
			case StateName.injury:
				this.animFsm.CancelInjury();
				break;
			case StateName.death:
				this.animFsm.SetDeath(false);
				break;
			case StateName.knockBack:
				this.animFsm.SetKnockBack(false);
				break;
			case StateName.knockDown:
				this.animFsm.SetKnockDown(false);
				break;
			case StateName.run:
				this.animFsm.SetRun(false);
				break;
		}
	}

	/// <summary>
	/// Sets only the return-to-idle trigger of the current state; in any other state nothing
	/// happens.
	/// </summary>
	public void CastToIdle() {
		if (this.animFsm == null) {
			return;
		}
		if (animFsm.GetCurStateName() == StateName.castSkill) {
			this.animFsm.castToIdle.trigger = true;
		} else if (animFsm.GetCurStateName() == StateName.attack) {
			this.animFsm.attackToIdle.trigger = true;
		} else if (animFsm.GetCurStateName() == StateName.Crit) {
			this.animFsm.critToIdle.trigger = true;
		}
	}

	public void AddBuff(string buffKey) {
		// Duplicate keys are kept, and RemoveBuff drops only the first occurrence.
		this.headBuffList.Add(buffKey);
		ResetHeadBuff();
	}

	public void RemoveBuff(string buffKey) {
		if (this.headBuffList.Contains(buffKey)) {
			this.headBuffList.Remove(buffKey);
			ResetHeadBuff();
		}
	}

	/// <summary>
	/// Keys whose effect GFXPlay no longer reports as shown are dropped first. The rest are walked
	/// newest first, and only three get a slot: with one key the offset is 0, with two it is 0.5
	/// and -0.5, with three or more it is 1, -1 and 0. With keys A,B,C,D, D goes to 1, C to -1, B
	/// to 0 and A is hidden.
	/// </summary>
	private void ResetHeadBuff() {
		if (this.headBuffGo == null) {
			return;
		}
		this.headBuffList.RemoveAll(Predicate);
		var buffCount = this.headBuffList.Count;
		var realShowCount = 0;
		for (int i = this.headBuffList.Count - 1; i >= 0; i--) {
			var buffKey = this.headBuffList[i];
			var origin = 0f;
			if (realShowCount < 3) {
				
				switch (buffCount) {
				case 1:
					origin = 0f;
					break;
				case 2:
					if (realShowCount == 0)
						origin = 0.5f;
					else
						origin = -0.5f;
					break;
				default:
					if (realShowCount == 0)
						origin = 1f;
					else if (realShowCount == 1)
						origin = -1f;
					else
						origin = 0f;
					break;
				}
				Singleton<GFXPlay>.Instance.ShowEffect(buffKey, true, this.headBuffGo, origin);
			} else {
				Singleton<GFXPlay>.Instance.ShowEffect(buffKey, false, this.headBuffGo, 0f);
			}
			realShowCount++;
		}
	}

	/// <summary>
	/// Hides the effects but keeps the keys in headBuffList.
	/// </summary>
	public void HideAllHeadBuff()
	{
		foreach(var buffKey in headBuffList)
		{
			Singleton<GFXPlay>.Instance.ShowEffect(buffKey, false, this.headBuffGo, 0f);
		}
	}

	/// <summary>
	/// With no state machine, the actor counts as idle, and GetIsInInjury also returns true.
	/// </summary>
	public bool GetIsInIdle() {
		if(this.animFsm == null){
			return true;
		}
		return this.animFsm.GetIsInIdle();
	}

	public bool GetIsInInjury() {
		if(this.animFsm == null){
			return true;
		}
		return this.animFsm.GetIsInInjury();
	}

	/// <summary>
	/// Used by RemoveAll: true for keys whose effect is not shown.
	/// </summary>
	private bool Predicate(string buffKey) {
		return !Singleton<GFXPlay>.Instance.IsShow(buffKey);
	}

	#endregion
}
