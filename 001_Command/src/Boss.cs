/*
 * Creates boss actors on the mob layer with a BossView. When an animation ends, the view's loop
 * effect plays.
 */
using UnityEngine;

public class Boss : Actor
{
    public static Boss Create(int _sid, int _dataID)
    {
        Boss actor = BaseObject.Create<Boss>(_sid, _dataID);
        actor.gameObject.layer = Layer.MobLayer;
        actor.objectType = ObjectType.Boss;

        return actor;
    }

    public override void InitActorView()
    {
        actorView = new BossView(gameObject, this);
    }

    /// <summary>
    /// This assumes actorView is a BossView, which InitActorView ensures.
    /// </summary>
    protected override void AnimEndHandle()
    {
        (actorView as BossView).PlayLoopEffect();
    }
}
