// Stand-in for the NGUI toolkit: TweenTransform, which moves, turns and scales its object from one
// transform's place to another's.
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;

    public Transform to;

    Vector3 mPos;
    Quaternion mRot;
    Vector3 mScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (from == null)
        {
            from = new GameObject(name + " From").transform;
            from.position = t.position;
            from.rotation = t.rotation;
            from.localScale = t.localScale;
        }
        mPos = from.position * (1f - factor) + to.position * factor;
        mRot = Quaternion.Slerp(from.rotation, to.rotation, factor);
        mScale = from.localScale * (1f - factor) + to.localScale * factor;
        t.position = mPos;
        t.rotation = mRot;
        t.localScale = mScale;
    }
}
