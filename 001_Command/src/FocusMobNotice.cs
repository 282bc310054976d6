/*
 * Floats an exclamation-mark UI prefab over an actor. CreateFocusNotice builds it, Init binds the
 * actor and height, and Hide deactivates it.
 */
using UnityEngine;

public class FocusMobNotice : FollowGameObject 
{
	
	private const float IMAGE_OFFSET_HEIGHT = 1.15f;
	
	public static FocusMobNotice CreateFocusNotice()
    {
        FocusMobNotice retFocusNotice = null;
		// If the asset fails to load, the method returns null, so callers must check the result
		// before calling Init.
		GameObject turgetMark = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_ExclamationMark",false,true);
		
		if(null != turgetMark)
		{
			GameObject newTurgetMark = GameObject.Instantiate(turgetMark) as GameObject;
	        retFocusNotice = NGUITools.AddMissingComponent<FocusMobNotice>(newTurgetMark);
		}
		
        return retFocusNotice;
    }
	
	public void Init(BaseObject _baseObj)
    {
        followObj = _baseObj.gameObject;
        // Places the mark 1.15 above the actor's reported height.
        offset.y = _baseObj.actorView.GetHeight() + IMAGE_OFFSET_HEIGHT;
    }
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	protected override void OnAwake()
    {
    }
	
	protected override void OnDestroy()
    {
		Hide();
    }
	
	protected override void UpdateFollow()
    {
        base.UpdateFollow();
    }
	
}
