/*
 * Guide arrow that sits near followTarget and points along the navmesh path to pointTarget. Init
 * places the arrow, orients it and fades it in. Update eases the rotation every frame, and every
 * updateFace seconds it recomputes the path. PickUpPos then takes the path segment that leaves a
 * circle of GuideArrowDistance around the follower and springs the arrow to where that segment
 * crosses the circle. Hide fades the arrow out and deactivates it.
 */
using UnityEngine;
public class PointToTarget : MonoBehaviour 
{
	public Renderer render;


	private float updateFace = 0.1f;

	private NavMeshPath path = new NavMeshPath();

	private Quaternion endRotation;
	private Vector3 endPos;

	private GameObject followTarget = null;
	private GameObject pointTarget = null;

	private float curTime = 0f;
	/// <summary>
	/// This stays true while the arrow is shown, so repeated Init calls do not restart the fade-in.
	/// </summary>
	private bool lastState = false;


    void Awake()
    {
		render = gameObject.GetChildControl<Renderer>("Arrow");
    }

    public void Init(GameObject _followTarget, GameObject _pointTarget)
	{
		followTarget = _followTarget;
		pointTarget = _pointTarget;
		
		gameObject.transform.position = followTarget.transform.position;

		endPos = followTarget.transform.position;

		// -1 as the area mask allows all navmesh areas.
		NavMesh.CalculatePath(followTarget.transform.position, pointTarget.transform.position, -1, path);
		if (path != null && path.status == NavMeshPathStatus.PathComplete)
		{
			// The arrow faces from the follower toward the second path corner, the first turn
			// after the start.
			endRotation = Quaternion.LookRotation(path.corners[1] - followTarget.transform.position);
			gameObject.transform.rotation = endRotation;
		}

		gameObject.SetActive(true);

		if (!lastState)
		{
			ShowEffect();
		}

		lastState = true;
	}

	public void Hide()
	{
		lastState = false;

		HideEffect();
	}

	void Update () 
	{
		if (followTarget != null && pointTarget != null)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, endRotation, 5f * Time.deltaTime);

			curTime += Time.deltaTime;

			if (curTime > updateFace)
			{
				curTime = 0;
				NavMesh.CalculatePath(followTarget.transform.position, pointTarget.transform.position, -1, path);
				if (path != null && path.status == NavMeshPathStatus.PathComplete)
				{
					PickUpPos();

					// A spring toward endPos starts only when the arrow is at least 0.01 away from
					// it.
					if ((transform.position - endPos).magnitude >= 0.01f)
					{
						SpringPosition.Begin(gameObject, endPos, 5f);
					}
				}
			}
		}
	}

	void PickUpPos()
	{
		if(path.corners.Length < 2){
            return;
        }

		Vector3 linePointA = path.corners[0];
		Vector3 linePointB = path.corners[1];
		Vector3 circlePoint = followTarget.transform.position.SetY(0);

		// Finds the first corner farther than GuideArrowDistance on the horizontal plane and takes
		// the segment ending there. If no corner is that far, the first segment is kept.
		for (int i = 0; i < path.corners.Length; ++i)
		{
			Vector3 curPoint = path.corners[i];
			if (Vector3.Distance(curPoint.SetY(0), circlePoint) > PluginSingleton<GeneralDefine>.Instance.GuideArrowDistance)
			{
				linePointA = (i > 0) ? path.corners[i - 1] : curPoint;
				linePointB = curPoint;

				break;
			}
		}

		endPos = GetPos(linePointA, linePointB, followTarget.transform.position, PluginSingleton<GeneralDefine>.Instance.GuideArrowDistance);
		endRotation = Quaternion.LookRotation(linePointB - linePointA);
	}

	/// <summary>
	///  Line and Circle Cross point(Closest point)
	/// </summary>
	Vector3 GetPos(Vector3 linePosA, Vector3 linePosB, Vector3 circlePos, float radius)
	{
		// The height is the average of the two segment ends, while the crossing itself is solved
		// in the x-z plane.
		float yPos = (linePosA.y + linePosB.y) / 2f;

		linePosA = linePosA.SetY(0);
		linePosB = linePosB.SetY(0);
		circlePos = circlePos.SetY(0);

		Vector2 newPos = LineInterCircle(new Vector2(linePosA.x, linePosA.z), new Vector2(linePosB.x, linePosB.z), new Vector2(circlePos.x, circlePos.z), radius);
		return new Vector3(newPos.x, yPos, newPos.y);
    }

    /// <summary>
    /// Intersection of a line with a circle.
    /// </summary>
    Vector2 LineInterCircle(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, float Radius2)
    {
        //求得交点坐标
        Vector2 AB = ptStart - ptEnd;
        Vector2 AP = ptCenter - ptEnd;
        float ba = AB.magnitude;
        float bp = AP.magnitude;
        float dot = Vector2.Dot(AB, AP);
        // t is the cosine of the angle between AB and AP, so t * bp is AP projected onto AB, and
        // nX is the foot of the perpendicular from the center to the line.
        float t = dot / (ba * bp);
        Vector2 nX = ptEnd + t * bp * AB.normalized;

        float distance = (nX - ptCenter).magnitude;
        // realR is half the chord. Stepping it from nX toward ptEnd gives the crossing on the end
        // side. For example, start (0,0), end (10,0), center (0,0) and radius 3 give nX (0,0) and
        // pt1 (3,0).
        float realR = Mathf.Sqrt(Radius2 * Radius2 - distance * distance);
        Vector2 pt1 = nX - AB.normalized * realR;

        return pt1;
    }

    void ShowEffect()
    {
		if (render == null)
		{
			Debug.LogError("null");
			return;
		}

        // The curve callback writes the alpha of _echoRGBA on every material of render; HideEffect
        // passes the two end values in the opposite order.
        GuiCurve.StartCurve("fadeout", "RaidalBlurFadeout", 0.2f,1f, 0.0f,
            delegate(float _value)
            {
				if (render == null)
				{
					return;
				}

                foreach (var material in render.materials)
                {
                    material.SetVector("_echoRGBA", new Vector4(1, 1, 1, _value));
                }
            },
            delegate()
            {
            });
    }

	void HideEffect()
	{
		if (render == null)
		{
			gameObject.SetActive(false);
			Debug.LogError("null");
			
			return;
		}

		GuiCurve.StartCurve("fadeout", "RaidalBlurFadeout", 0.2f,0f, 1f,
		    delegate(float _value)
		    {
				if (render == null)
				{
					return;
				}

		        foreach (var material in render.materials)
		        {
		            material.SetVector("_echoRGBA", new Vector4(1, 1, 1, _value));
		        }
		    },
			delegate()
			{
				// Deactivation waits for the fade to finish; when render is null it happens
				// immediately above.
				gameObject.SetActive(false);
		    });
	}
}
