using UnityEngine;

/// <summary>
/// A component that owns one state machine. Init builds it (subclasses add their states after
/// base.Init), RestartFSM runs it again from its initial state; the subclass ticks it.
/// </summary>
public class FSMBase : MonoBehaviour
{
    protected fsm.StateMachine stateMachine;

    public virtual void Init()
    {
        stateMachine = new fsm.StateMachine(GetType().Name);
    }

    public void RestartFSM()
    {
        if (stateMachine == null)
        {
            Init();
        }
        stateMachine.Restart();
    }
}
