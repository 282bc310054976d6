using UnityEngine;

public class TowerGate : Actor
{
    public static TowerGate Create(int _sid, int _dataID)
    {
        TowerGate actor = BaseObject.Create<TowerGate>(_sid, _dataID);
        actor.gameObject.layer = Layer.TeamMember;
        // Gates are typed and named as players, so checks on ObjectType.Player also match them.
        actor.objectType = ObjectType.Player;
        actor.gameObject.name = "Player_" + _sid;

        return actor;
    }

    public override void InitActorView()
    {
        actorView = new GateView(gameObject, this);
    }
}
