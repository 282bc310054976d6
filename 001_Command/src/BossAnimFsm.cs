/*
 * Extends the actor animation state machine with two boss skills, each a chain of start clip,
 * looping middle clip and finishing clip. A skill starts from idle when CastSkillOnePre or
 * CastSkillTwoPre sets its start trigger, and these also play a start effect. The start clip
 * passes to the loop after(1), and the loop holds until CastSkillOne or CastSkillTwo sets the
 * finish trigger; the finishing clip then returns to idle after(1). Every stage can go to death
 * once the death flag is set.
 */
using UnityEngine;
using fsm;

public class BossAnimFsm : ActorAnimFSM {
	private AnimState skillOne;
	private AnimState skillOnePre;
	private AnimState skillOneLoop;

	private AnimState skillTwo;
	private AnimState skillTwoPre;
	private AnimState skillTwoLoop;

	private AnimTransition toSkillOne;
	private AnimTransition toSkillOnePre;
	/// <summary>
	/// Name of the effect for the skill now starting; an empty name means no effect, which BossView
	/// also checks.
	/// </summary>
	public string preSkillName = string.Empty;

	private AnimTransition toSkillTwo;
	private AnimTransition toSkillTwoPre;

	private string skillOneName = "Skill_2_F";
	private string skillOnePreName = "Skill_2_S";
	private string skillOneLoopName = "Skill_2_M";

	private string skillTwoName = "Skill_3_F";
	private string skillTwoPreName = "Skill_3_S";
	private string skillTwoLoopName = "Skill_3_M";

	/// <summary>
	/// C# runs field initialisers before the base constructor, so the clip names are set even if
	/// base construction calls the overridden setup methods.
	/// </summary>
	public BossAnimFsm(Animation _animation):base(_animation) {
		this.animation[this.skillOneLoopName].wrapMode = WrapMode.Loop;
		this.animation[this.skillTwoLoopName].wrapMode = WrapMode.Loop;
	}

	protected override void InitStateMachine() {
		// Shared states come first; the six skill states are added to the same state machine.
		base.InitStateMachine();
		this.skillOne = new AnimState(this.skillOneName, this.animation, this.stateMachine);
		this.skillOnePre = new AnimState(this.skillOnePreName, this.animation, this.stateMachine);
		this.skillOneLoop = new AnimState(this.skillOneLoopName, this.animation, this.stateMachine);

		this.skillTwo = new AnimState(this.skillTwoName, this.animation, this.stateMachine);
		this.skillTwoPre = new AnimState(this.skillTwoPreName, this.animation, this.stateMachine);
		this.skillTwoLoop = new AnimState(this.skillTwoLoopName, this.animation, this.stateMachine);
	}

	protected override void InitTransiTion() {
		base.InitTransiTion();

		this.toSkillOnePre = this.idle.to(this.skillOnePre, ANIM_CHANGE_DURATION);
		// A skill requested while resting or injured first goes back to idle, where the start
		// transition with that trigger leads on.
		this.rest.to(this.idle, ANIM_CHANGE_DURATION).when(() => this.toSkillOnePre.trigger);
		this.injury.to(this.idle, ANIM_CHANGE_DURATION).when(() => this.toSkillOnePre.trigger);
		this.skillOnePre.to(this.skillOneLoop, ANIM_CHANGE_DURATION).after(1);
		// The loop leaves only through this finish trigger or through death.
		this.toSkillOne = this.skillOneLoop.to(this.skillOne, ANIM_CHANGE_DURATION);
		this.skillOne.to(this.idle, ANIM_CHANGE_DURATION).after(1);

		this.toSkillTwoPre = this.idle.to(this.skillTwoPre, ANIM_CHANGE_DURATION);
		this.rest.to(this.idle, ANIM_CHANGE_DURATION).when(() => this.toSkillTwoPre.trigger);
		this.injury.to(this.idle, ANIM_CHANGE_DURATION).when(() => this.toSkillTwoPre.trigger);
		this.skillTwoPre.to(this.skillTwoLoop, ANIM_CHANGE_DURATION).after(1);
		this.toSkillTwo = this.skillTwoLoop.to(this.skillTwo, ANIM_CHANGE_DURATION);
		this.skillTwo.to(this.idle, ANIM_CHANGE_DURATION).after(1);

		this.skillOnePre.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
		this.skillOneLoop.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
		this.skillOne.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
		this.skillTwoPre.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
		this.skillTwoLoop.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
		this.skillTwo.to(this.death, ANIM_CHANGE_DURATION).when(() => this.toDeath);
	}

	public void CastSkillOne() {
		this.toSkillOne.trigger = true;
	}

	/// <summary>
	/// The effect played is the name plus "_S", e.g. "Fire" gives "Fire_S"; an empty name only sets
	/// the trigger.
	/// </summary>
	public void CastSkillOnePre(GameObject gameObj, string _preSkillName) {
		this.preSkillName = _preSkillName;
		this.toSkillOnePre.trigger = true;
		if(preSkillName != string.Empty){
			Singleton<GFXPlay>.Instance.Play(gameObj, this.preSkillName + "_S");
		}
	}



	public void CastSkillTwo() {
		this.toSkillTwo.trigger = true;
	}

	public void CastSkillTwoPre(GameObject gameObj, string _preSkillName) {
		this.preSkillName = _preSkillName;
		this.toSkillTwoPre.trigger = true;
		if(preSkillName != string.Empty){
			Singleton<GFXPlay>.Instance.Play(gameObj, this.preSkillName + "_S");
		}
	}
}
