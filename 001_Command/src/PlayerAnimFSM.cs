/*
 * Adds a looping victory animation state to the actor animation machine, reached from idle once
 * Victory sets its transition trigger.
 */
using UnityEngine;
using fsm;

public class PlayerAnimFSM : ActorAnimFSM
{
    AnimState victory;
    AnimTransition toVictory;

    string victoryName = "Victory_1";

    public PlayerAnimFSM(Animation _animation)
    : base(_animation)
    {
        // The wrap mode is set only if the clip exists, but the state is created either way.
        if (animation[victoryName] != null)
        {
            animation[victoryName].wrapMode = WrapMode.Loop;
        }
    }

    protected override void InitStateMachine()
    {
        base.InitStateMachine();
        victory = new AnimState(victoryName, animation, stateMachine);
    }

    protected override void InitTransiTion()
    {
        toVictory = idle.to(victory, ANIM_CHANGE_DURATION);

        AddStateInfo(victoryName, StateName.victory, victory, () => { return toVictory.trigger; });
        base.InitTransiTion();
    }

    public void Victory()
    {
        toVictory.trigger = true;
    }
}
