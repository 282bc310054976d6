/*
 * Each frame places this object on followTarget and turns it toward pointTarget on the horizontal
 * plane, ignoring any height difference; it does nothing while either target is null.
 */
using UnityEngine;

public class PointToBoss : MonoBehaviour 
{
	public GameObject followTarget = null;
	public GameObject pointTarget = null;
	
	void Update () 
	{
		if (followTarget != null && pointTarget != null)
		{
            gameObject.transform.position = followTarget.transform.position;
            gameObject.transform.rotation = Quaternion.LookRotation(pointTarget.transform.position.SetY(0) - followTarget.transform.position.SetY(0));
        }
	}
}
