using UnityEngine;

/// <summary>
/// Base of the objects that stay with an actor (head-up labels, life bars, focus marks): after
/// the actors have moved each frame (LateUpdate) it runs UpdateFollow. Subclasses use OnAwake and
/// OnDestroy for their own set-up and clean-up.
/// </summary>
public class FollowGameObject : MonoBehaviour
{
    /// <summary>
    /// The object followed; nothing moves while it is null.
    /// </summary>
    public GameObject followObj;

    /// <summary>
    /// Offset from the followed object, in world units.
    /// </summary>
    public Vector3 offset = Vector3.zero;

    /// <summary>
    /// Offset added after placing, in the object's parent space (UI units for NGUI widgets).
    /// </summary>
    public Vector3 localOffset = Vector3.zero;

    void Awake()
    {
        OnAwake();
    }

    void LateUpdate()
    {
        UpdateFollow();
    }

    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// Starts following _obj (null stops following).
    /// </summary>
    public void SetFollowObject(GameObject _obj)
    {
        followObj = _obj;
    }

    /// <summary>
    /// Places the object at the followed object's position plus offset, then moves it by
    /// localOffset.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (followObj != null)
        {
            transform.position = followObj.transform.position + offset;
            transform.localPosition += localOffset;
        }
    }

    protected virtual void OnDestroy()
    {
    }
}
