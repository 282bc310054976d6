/*
 * Builds an animation state machine for one actor over a Unity Animation. Each state plays one
 * named clip, and the edges between states fire either on one-shot triggers (attack, skill,
 * critical, injury and their returns) or on held flags (run, death, knock back, knock down). The
 * constructor creates the states, then the edges, then starts in idle; this order matters because
 * the edges reference the states. Callers set triggers and flags through the public methods and
 * call Tick each frame, which advances the machine and clears stale return triggers once idle is
 * reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fsm;

/// <summary>
/// The animation state machine of one actor: idle, rest, run, three attacks, critical, two
/// skills, injury, death, knock back and knock down, each playing its clip. ActorView drives it
/// with the Play/Stop calls below and ticks it every frame.
/// </summary>
public class ActorAnimFSM
{
    /// <summary>
    /// Blend time passed to every edge built below.
    /// </summary>
    protected const float ANIM_CHANGE_DURATION = 0.1f;

    public string idleName = "Idle_1";
    public string restName = "Rest_1";
    public string runName = "Run_1";
    public string criticalName = "Critical_1";
    public string injuryName = "Hit_1";
    public string deathName = "Die_1";
    public string knockBackName = "KnockBack_1";
    public string knockDownName = "KnockDown_1";
    public string[] attackNames = new string[] { "Attack_1", "Attack_2", "Attack_3" };
    public string[] skillNames = new string[] { "Skill_1", "Skill_2" };

    protected Animation animation;
    protected StateMachine stateMachine;

    protected AnimState idle;
    protected AnimState rest;
    protected AnimState run;
    protected AnimState[] attacks;
    protected AnimState critical;
    protected AnimState[] castSkills;
    protected AnimState injury;
    protected AnimState death;
    protected AnimState knockBack;
    protected AnimState knockDown;

    public AnimTransition attackToIdle;
    public AnimTransition castToIdle;
    public AnimTransition critToIdle;
    protected AnimTransition[] toAttacks;
    protected AnimTransition[] toCastSkills;
    protected AnimTransition toCritical;
    protected AnimTransition toInjury;
    protected AnimTransition injuryToIdle;

    protected bool toDeath;
    protected bool toRun;
    protected bool toKnockBack;
    protected bool toKnockDown;

    /// <summary>
    /// Read by GetCurStateName, which returns the first entry whose state is current, and by
    /// InitTransiTion to wire the death and knock edges.
    /// </summary>
    protected List<StateInfo> stateInfoList = new List<StateInfo>();

    public ActorAnimFSM(Animation _animation)
    {
        animation = _animation;
        SetLoop(idleName);
        SetLoop(runName);
        // The machine must exist before InitStateMachine runs, since every AnimState is built with
        // it.
        stateMachine = new StateMachine("ActorAnimFSM");
        InitStateMachine();
        InitTransiTion();
        stateMachine.initState = idle;
        stateMachine.Start();
    }

    /// <summary>
    /// A null Animation, or a clip missing from it, is left alone, so an actor without a Run clip
    /// still builds.
    /// </summary>
    void SetLoop(string _name)
    {
        if (animation != null && animation[_name] != null)
        {
            animation[_name].wrapMode = WrapMode.Loop;
        }
    }

    /// <summary>
    /// This is virtual and called from the base constructor, so an override runs before the
    /// subclass constructor body. Any clip-name fields it reads must already be set, for example by
    /// field initializers.
    /// </summary>
    protected virtual void InitStateMachine()
    {
        idle = new AnimState(idleName, animation, stateMachine);
        rest = new AnimState(restName, animation, stateMachine);
        run = new AnimState(runName, animation, stateMachine);
        // There is one state per name: with the default three names, attacks has three entries,
        // and toAttacks later matches that length.
        attacks = new AnimState[attackNames.Length];
        for (int i = 0; i < attackNames.Length; i++)
        {
            attacks[i] = new AnimState(attackNames[i], animation, stateMachine);
        }
        critical = new AnimState(criticalName, animation, stateMachine);
        castSkills = new AnimState[skillNames.Length];
        for (int i = 0; i < skillNames.Length; i++)
        {
            castSkills[i] = new AnimState(skillNames[i], animation, stateMachine);
        }
        injury = new AnimState(injuryName, animation, stateMachine);
        death = new AnimState(deathName, animation, stateMachine);
        knockBack = new AnimState(knockBackName, animation, stateMachine);
        knockDown = new AnimState(knockDownName, animation, stateMachine);
    }

    /// <summary>
    /// Records which StateName an animation state stands for; _transitionFunc tells when the
    /// state is asked for. Every state recorded before the base transitions are built can go to
    /// death and to the knock states.
    /// </summary>
    protected void AddStateInfo(string _animName, StateName _stateName, AnimState _animState, Func<bool> _transitionFunc)
    {
        StateInfo info = new StateInfo();
        info.animName = _animName;
        info.stateName = _stateName;
        info.animState = _animState;
        info.animTransitonFunc = _transitionFunc;
        stateInfoList.Add(info);
    }

    protected virtual void InitTransiTion()
    {
        AddStateInfo(idleName, StateName.idle, idle, null);
        AddStateInfo(restName, StateName.rest, rest, null);
        AddStateInfo(runName, StateName.run, run, () => toRun);
        for (int i = 0; i < attacks.Length; i++)
        {
            AddStateInfo(attackNames[i], StateName.attack, attacks[i], null);
        }
        AddStateInfo(criticalName, StateName.Crit, critical, null);
        for (int i = 0; i < castSkills.Length; i++)
        {
            AddStateInfo(skillNames[i], StateName.castSkill, castSkills[i], null);
        }
        AddStateInfo(injuryName, StateName.injury, injury, null);

        // Attacks, criticals and skills start from idle or run and go back to idle when told to,
        // or once their clip has played.
        toAttacks = new AnimTransition[attacks.Length];
        for (int i = 0; i < attacks.Length; i++)
        {
            toAttacks[i] = idle.to(attacks[i], ANIM_CHANGE_DURATION);
            // Copy to a local so each lambda captures its own transition. Capturing i would read
            // the shared loop variable, which equals attacks.Length when the lambda runs, and
            // index past the array.
            AnimTransition t = toAttacks[i];
            // The run edge fires on the same trigger, so one Attack call works whether the actor
            // is idle or running.
            run.to(attacks[i], ANIM_CHANGE_DURATION).when(() => t.trigger);
            AnimTransition back = attacks[i].to(idle, ANIM_CHANGE_DURATION).after(1);
            if (i == 0)
            {
                attackToIdle = back;
            }
            else
            {
                // Later attacks share the first back edge's trigger, so StopAttack ends whichever
                // attack is playing. After Attack(2), setting attackToIdle.trigger also fires
                // Attack_3's edge to idle.
                back.when(() => attackToIdle.trigger);
            }
        }
        toCritical = idle.to(critical, ANIM_CHANGE_DURATION);
        run.to(critical, ANIM_CHANGE_DURATION).when(() => toCritical.trigger);
        critToIdle = critical.to(idle, ANIM_CHANGE_DURATION).after(1);

        toCastSkills = new AnimTransition[castSkills.Length];
        for (int i = 0; i < castSkills.Length; i++)
        {
            toCastSkills[i] = idle.to(castSkills[i], ANIM_CHANGE_DURATION);
            AnimTransition t = toCastSkills[i];
            run.to(castSkills[i], ANIM_CHANGE_DURATION).when(() => t.trigger);
            AnimTransition back = castSkills[i].to(idle, ANIM_CHANGE_DURATION).after(1);
            if (i == 0)
            {
                castToIdle = back;
            }
            else
            {
                // Skills share their back trigger the same way: setting castToIdle.trigger, a
                // public field, ends any skill.
                back.when(() => castToIdle.trigger);
            }
        }

        // Injury is entered only from idle; no attack, skill or run state has an edge to it.
        toInjury = idle.to(injury, ANIM_CHANGE_DURATION);
        injuryToIdle = injury.to(idle, ANIM_CHANGE_DURATION).after(1);

        idle.to(run, ANIM_CHANGE_DURATION).when(() => toRun);
        // Run is held by the toRun flag rather than a trigger, so running lasts until
        // SetRun(false).
        run.to(idle, ANIM_CHANGE_DURATION).when(() => !toRun);
        rest.to(idle, ANIM_CHANGE_DURATION).after(1);
        rest.to(run, ANIM_CHANGE_DURATION).when(() => toRun);
        injury.to(run, ANIM_CHANGE_DURATION).when(() => toRun);
        // Idle drifts into rest only when the actor has a Rest clip.
        if (animation != null && animation[restName] != null)
        {
            idle.to(rest, ANIM_CHANGE_DURATION).after(5);
        }

        // Every recorded state can fall dead or be knocked; a state asked for (a trigger set
        // while resting or hit) first goes back to idle, where its own edge starts.
        for (int i = 0; i < stateInfoList.Count; i++)
        {
            AnimState state = stateInfoList[i].animState;
            state.to(death, ANIM_CHANGE_DURATION).when(() => toDeath);
            state.to(knockDown, ANIM_CHANGE_DURATION).when(() => toKnockDown);
            state.to(knockBack, ANIM_CHANGE_DURATION).when(() => toKnockBack);
            Func<bool> func = stateInfoList[i].animTransitonFunc;
            if (func != null && state != idle && state != run)
            {
                rest.to(idle, ANIM_CHANGE_DURATION).when(func);
                injury.to(idle, ANIM_CHANGE_DURATION).when(func);
            }
        }
        // These three are recorded after the loop so they get no edges to themselves, yet
        // GetCurStateName can still name them.
        AddStateInfo(deathName, StateName.death, death, () => toDeath);
        AddStateInfo(knockBackName, StateName.knockBack, knockBack, () => toKnockBack);
        AddStateInfo(knockDownName, StateName.knockDown, knockDown, () => toKnockDown);

        // Death is left only when SetDeath(false) clears the flag; the knocked states fall to
        // death while toDeath is set.
        death.to(idle, ANIM_CHANGE_DURATION).when(() => !toDeath);
        knockDown.to(death, ANIM_CHANGE_DURATION).when(() => toDeath);
        knockBack.to(death, ANIM_CHANGE_DURATION).when(() => toDeath);
        knockDown.to(idle, ANIM_CHANGE_DURATION).when(() => !toKnockDown);
        knockBack.to(idle, ANIM_CHANGE_DURATION).when(() => !toKnockBack);
    }

    public void Tick()
    {
        stateMachine.Tick();
        // Back in idle: requests to leave a state that is already left are void.
        if (stateMachine.currentState == idle)
        {
            // Example: StopAttack while already idle sets attackToIdle.trigger; clearing it here
            // keeps the next Attack from being cut off at once.
            attackToIdle.trigger = false;
            castToIdle.trigger = false;
            critToIdle.trigger = false;
            injuryToIdle.trigger = false;
        }
    }

    public void Attack(int _index = 0)
    {
        // Out-of-range indexes fall back to the first: Attack(5) or Attack(-1) with three names
        // plays Attack_1.
        if (_index < 0 || _index >= toAttacks.Length)
        {
            _index = 0;
        }
        toAttacks[_index].trigger = true;
    }

    /// <summary>
    /// Ends an attack or a critical; skills are not affected.
    /// </summary>
    public void StopAttack()
    {
        attackToIdle.trigger = true;
        critToIdle.trigger = true;
    }

    public void CastSkill(int _index = 0)
    {
        if (_index < 0 || _index >= toCastSkills.Length)
        {
            _index = 0;
        }
        toCastSkills[_index].trigger = true;
    }

    public void Critical()
    {
        toCritical.trigger = true;
    }

    public void Injury()
    {
        toInjury.trigger = true;
    }

    public void CancelInjury()
    {
        toInjury.trigger = false;
        // Drops a pending hit request and ends a playing injury in the same call.
        injuryToIdle.trigger = true;
    }

    /// <summary>
    /// Unlike triggers, these flags stay set until cleared, so each state they hold lasts until the
    /// matching Set call passes false.
    /// </summary>
    public void SetDeath(bool _value)
    {
        toDeath = _value;
    }

    public void SetRun(bool _value)
    {
        toRun = _value;
    }

    public void SetKnockBack(bool _value)
    {
        toKnockBack = _value;
    }

    public void SetKnockDown(bool _value)
    {
        toKnockDown = _value;
    }

    /// <summary>
    /// Linear search. All attacks report StateName.attack and all skills report castSkill, and a
    /// state not recorded in stateInfoList gives StateName.none.
    /// </summary>
    public StateName GetCurStateName()
    {
        State cur = stateMachine.currentState;
        for (int i = 0; i < stateInfoList.Count; i++)
        {
            if (stateInfoList[i].animState == cur)
            {
                return stateInfoList[i].stateName;
            }
        }
        return StateName.none;
    }

    /// <summary>
    /// Rest counts as not idle here.
    /// </summary>
    public bool GetIsInIdle()
    {
        return stateMachine.currentState == idle;
    }

    public bool GetIsInInjury()
    {
        return stateMachine.currentState == injury;
    }
}
