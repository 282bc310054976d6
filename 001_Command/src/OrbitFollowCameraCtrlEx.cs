/*
 * Adds nothing to OrbitFollowCameraCtrl and behaves exactly like it.
 */
using UnityEngine;

public class OrbitFollowCameraCtrlEx : OrbitFollowCameraCtrl
{
}
