using UnityEngine;

public class PlaneBlobShadow : MonoBehaviour 
{
	Transform pivot;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Follows the pivot on x and z only; the shadow keeps its own height.
		if(pivot != null)
		{
			transform.position = new Vector3(pivot.position.x, transform.position.y, pivot.position.z);
		}
	}

	public void SetPivot(Transform _pivot)
	{
		pivot = _pivot;
	}

	//!!!!!! parent relotive scale
	public void SetSize(Vector3 _size)
	{
		transform.localScale = _size;
	}
}
