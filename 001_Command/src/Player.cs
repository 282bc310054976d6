/*
 * Creates player actors on the team-member layer, named after their sid, with a PlayerView.
 * OnDestroy defers entirely to Actor.
 */
using UnityEngine;

public class Player : Actor
{
    [System.NonSerialized]
    public string teamSpriteName = "10010";

    private void OnDestroy()
    {
        base.OnDestroy();
    }

    public static Player Create(int _sid, int _dataID)
    {
        Player actor = BaseObject.Create<Player>(_sid, _dataID);
        actor.gameObject.layer = Layer.TeamMember;
        actor.objectType = ObjectType.Player;
        // For example, sid 12 gives the name "Player_12".
        actor.gameObject.name = "Player_" + _sid;

        return actor;
    }

    public override void InitActorView()
    {
        actorView = new PlayerView(gameObject, this);
    }
}
