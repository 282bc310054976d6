/*
 * Floats a triangle-mark UI prefab above an actor. CreateFocusArrow builds the instance and
 * attaches this follower, and Init must then set the target and height before it has anything to
 * follow.
 */
using UnityEngine;

/// <summary>
/// 关注的敌人的上层箭头
/// </summary>
public class FocusMobArrow : FollowGameObject
{
    private const float ARROW_UP_OFFSET = 1.8f;
    public void Init(BaseObject _baseObj)
    {
        followObj = _baseObj.gameObject;
        // Places the mark 1.8 above the actor's reported height, so a height of 2.0 gives an
        // offset of 3.8.
        offset.y = _baseObj.actorView.GetHeight() + ARROW_UP_OFFSET;
    }

    public static FocusMobArrow CreateFocusArrow()
    {
        FocusMobArrow retFocusArrow = null;
		GameObject turgetMark = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_TriangleMark",false,true);
		
		if(null != turgetMark)
		{
			GameObject newTurgetMark = GameObject.Instantiate(turgetMark) as GameObject;
	        retFocusArrow = NGUITools.AddMissingComponent<FocusMobArrow>(newTurgetMark);
		}
		
        return retFocusArrow;
    }

    protected override void OnAwake()
    {
    }

    protected override void UpdateFollow()
    {
        base.UpdateFollow();
    }
}
