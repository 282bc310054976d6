using UnityEngine;

/// <summary>
/// auto focus on monster.
/// </summary>
public class FocusMobTarget : FollowGameObject
{
    private const float OFFSET_HEIGHT = 1.35f;
		
	/// <summary>
	/// Returns null when the converge asset fails to load; callers must handle that.
	/// </summary>
	public static FocusMobTarget CreateFocusObject()
    {
        FocusMobTarget retFocus = null;
		GameObject foucsInUIRes = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Converge",false,true);
		
		if(null != foucsInUIRes)
		{
			GameObject newFocus = GameObject.Instantiate(foucsInUIRes) as GameObject;
	        retFocus = NGUITools.AddMissingComponent<FocusMobTarget>(newFocus);
		}
		
        return retFocus;
    }
	
    public void Init(BaseObject _baseObj)
    {
        // Only the follow target is set here; the height offset is added once in OnAwake and does
        // not depend on this actor.
        followObj = _baseObj.gameObject;
    }

	/// <summary>
	/// Awake of the object. cant use Awake function name, it will be treated as MonoBehaviours own function
	/// </summary>
    protected override void OnAwake()
    {
        // Adds to the existing offset rather than assigning it, so whatever offset the prefab or
        // base class set is kept.
        offset.y += OFFSET_HEIGHT;
    }

	protected override void OnDestroy()
    {
    }

	/// <summary>
	/// update realy.
	/// </summary>
    protected override void UpdateFollow()
    {
        base.UpdateFollow();
    }
}
