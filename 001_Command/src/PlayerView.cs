using UnityEngine;

/// <summary>
/// View of a player's card in a fight: unlike the base view it keeps the Victory clip, and plays it
/// through PlayerAnimFSM when the fight is won.
/// </summary>
public class PlayerView : ActorView
{
    public PlayerView(GameObject _gameObject, BaseObject _baseObject) : base(_gameObject, _baseObject)
    {
    }

    protected override void InitAnimFsm()
    {
        this.animFsm = new PlayerAnimFSM(this.animation);
    }

    protected override void RemoveUnuseAnim()
    {
        var charGenClip = this.animation.GetClip("CharGen_1");
        if (charGenClip != null)
        {
            this.animation.RemoveClip(charGenClip);
        }
    }

    public override void PlayAnim(StateName _state)
    {
        base.PlayAnim(_state);
        if (_state == StateName.victory && this.animFsm != null)
        {
            (this.animFsm as PlayerAnimFSM).Victory();
        }
    }
}
