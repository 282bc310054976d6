using UnityEngine;

/// <summary>
/// View of the gate a tower-defence team guards: a building with a life bar. A gate model without
/// an Animation gets no animation state machine, so the animation calls leave it alone.
/// </summary>
public class GateView : ActorView
{
    public GateView(GameObject _gameObject, BaseObject _baseObject) : base(_gameObject, _baseObject)
    {
    }

    protected override void InitAnimFsm()
    {
        if (this.animation != null)
        {
            base.InitAnimFsm();
        }
    }

    protected override void RemoveUnuseAnim()
    {
        if (this.animation != null)
        {
            base.RemoveUnuseAnim();
        }
    }
}
