/// <summary>
/// Holds the actor in focus. Setting a non-null target points the orbit camera at it, unless the
/// current dungeon is tower defense. A null target only clears the stored value.
/// </summary>
public class FocusActor : Singleton<FocusActor>
{
    private Actor target = null;

    public Actor Target
    {
        get
        {
            return target;
        }
        set
        {
            SetTarget(value);
        }
    }

    public void SetTarget(Actor _target)
    {
        target = _target;

        if (target == null)
        {
            return;
        }

        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && 
            Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DE_TowerDefense)
        {
            return;
        }

        OrbitFollowCameraCtrl.inst.SetTraceTarget(_target.transform, true);
    }
}
