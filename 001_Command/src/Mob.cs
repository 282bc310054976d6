/*
 * Creates mob actors on the mob layer with the mob object type. OnDestroy defers entirely to
 * Actor.
 */
using UnityEngine;

public class Mob : Actor
{
    [System.NonSerialized]
    public string teamSpriteName = "10011";

    public static Mob Create(int _sid, int _dataID)
    {
        Mob actor = BaseObject.Create<Mob>(_sid, _dataID);
        actor.gameObject.layer = Layer.MobLayer;
        actor.objectType = ObjectType.Mob;

        return actor;
    }

    protected void OnDestroy()
    {
        base.OnDestroy();
    }
}
