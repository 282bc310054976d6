/*
 * Snaps this object to the world position of followObj on each follow update while followObj is
 * set.
 */
using UnityEngine;

public class NormalFollowObject : FollowGameObject
{
    protected override void UpdateFollow()
    {
        if (followObj != null)
        {
            transform.position = followObj.transform.position;
        }

    }
}
