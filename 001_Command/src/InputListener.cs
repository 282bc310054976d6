/*
 * Base for handling clicks in the world: subclasses override OnClick_Ground and OnClick_Object and
 * receive the hit point of a ray cast from the camera through the mouse position. Each frame skips
 * the raycast during multi-touch, while a stage is loading, or when NGUI's last hit was a UI
 * collider, so UI elements take input before the world does.
 */
using UnityEngine;

public class InputListener : MonoBehaviour
{
    public Camera mainCamera;

	protected void Start ()
	{
		if (null == mainCamera)
		{
			mainCamera = Camera.main;
		}
	}

    private void Update()
    {
		OnTest();
        
		//multitouch cheat.
		if (Input.touchCount > 1) return;
		//logic cheat.
		if (Singleton<StageMgr>.Instance.isLoading) return;

		//check ui first.
		if (null != UICamera.lastHit.collider) return;

		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit;
        
        if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, Layer.InteractiveLayerMask))
        {
			var layer = raycastHit.transform.gameObject.layer;
			if (layer == Layer.Ground)
            {
                OnClick_Ground(raycastHit.point);
            }
            else if (layer == Layer.MobLayer || layer == Layer.TeamMember)
            {
				OnClick_Object(raycastHit.transform.gameObject, raycastHit.point);
			}
		}
    }
    protected virtual void OnTest()
    {

    }
    protected virtual void OnClick_Ground(Vector3 _dest)
    {

    }
    protected virtual void OnClick_Object(GameObject _object, Vector3 _dest)
    {

    }
}
