// Stand-in for the NGUI toolkit: SpringPosition, which glides an object to a local position.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public OnFinished onFinished;

    void Update()
    {
        Transform t = transform;
        // Always local position and unscaled time; NGUI's class also offers world space and scaled
        // time.
        Vector3 after = NGUIMath.SpringLerp(t.localPosition, target, strength, RealTime.deltaTime);
        bool done = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            done = true;
        }
        t.localPosition = after;
        if (done && onFinished != null) onFinished();
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = NGUITools.AddMissingComponent<SpringPosition>(go);
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
